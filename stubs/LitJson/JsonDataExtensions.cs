// Stand-in for the game's LitJSON copy: JsonData.Contains(key), which the NuGet LitJson lacks.
namespace LitJson
{
	public static class JsonDataExtensions
	{
		/// <summary>Whether the data is a JSON object holding the key.</summary>
		public static bool Contains(this JsonData data, string key)
		{
			return data != null && data.IsObject && data.ContainsKey(key);
		}
	}
}
