using System.Collections.Generic;
using System.Text;

/// <summary>
/// 多语言文字: the base_language table, read once by Init, by id.
/// </summary>
public static class Language
{
    private static Dictionary<int, string> texts = new Dictionary<int, string>();

    public static void Init()
    {
        Dictionary<int, string> dic = new Dictionary<int, string>();
        List<Base_language> list = Singleton.Instance.DBH.SelectDB<Base_language>("base_language");
        for (int i = 0; i < list.Count; i++)
        {
            // A row with no translation shows its ch text.
            dic[list[i].id] = string.IsNullOrEmpty(list[i].language) ? list[i].ch : list[i].language;
        }
        texts = dic;
        LanguageKit.SetLabels(list);
    }

    public static string Get(int id, string replace)
    {
        return Get(id, new string[] { replace });
    }

    public static string Get(int id, string replace, string replace2)
    {
        return Get(id, new string[] { replace, replace2 });
    }

    /// <summary>
    /// The text of a string key: the key read as a label (LanguageKit), with replace put in at
    /// the first '#'.
    /// </summary>
    public static string Get(string key, string replace = null)
    {
        string text = LanguageKit.GetLabel(key);
        int at = text == null || replace == null ? -1 : text.IndexOf('#');
        if (at == -1)
        {
            return text;
        }
        return text.Substring(0, at) + replace + text.Substring(at + 1);
    }

    /// <summary>
    /// The text of id; each split char in it takes the next of replace, and where replace has
    /// none left, a line break. An id not in the table gives the id.
    /// </summary>
    public static string Get(int id, string[] replace = null, char split = '#')
    {
        string text;
        if (!texts.TryGetValue(id, out text) || text == null)
        {
            return id.ToString();
        }
        if (text.IndexOf(split) == -1)
        {
            return text;
        }
        string[] parts = text.Split(split);
        StringBuilder sb = new StringBuilder(parts[0]);
        for (int i = 1; i < parts.Length; i++)
        {
            if (replace != null && i - 1 < replace.Length)
                sb.Append(replace[i - 1]);
            else
                sb.Append('\n');
            sb.Append(parts[i]);
        }
        return sb.ToString();
    }
}
