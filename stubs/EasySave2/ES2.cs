// Stand-in for Easy Save 2 (Moodkie): tagged values kept in files under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// A path is "file?tag=name&amp;..." as in Easy Save; each file holds a JSON object, one entry a tag.
/// The other path settings (encrypt, password) are not applied: the files stay plain.
/// </summary>
public static class ES2
{
	static void Split(string path, out string file, out string tag)
	{
		file = path;
		tag = "";
		int q = path.IndexOf('?');
		if (q < 0)
			return;
		file = path.Substring(0, q);
		foreach (string part in path.Substring(q + 1).Split('&'))
			if (part.StartsWith("tag="))
				tag = part.Substring(4);
	}

	static JsonData Read(string file)
	{
		string full = Path.Combine(Application.persistentDataPath, file);
		if (!File.Exists(full))
			return null;
		JsonData data = JsonMapper.ToObject(File.ReadAllText(full));
		return data != null && data.IsObject ? data : null;
	}

	public static bool Exists(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		JsonData data = Read(file);
		return data != null && data.ContainsKey(tag);
	}

	public static HashSet<T> LoadHashSet<T>(string path)
	{
		string file, tag;
		Split(path, out file, out tag);
		JsonData data = Read(file);
		if (data == null || !data.ContainsKey(tag))
			throw new FileNotFoundException("ES2: no data at " + path);
		return new HashSet<T>(JsonMapper.ToObject<List<T>>(data[tag].ToJson()));
	}
}
