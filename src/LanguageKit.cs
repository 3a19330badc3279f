using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 文字、字体、图片的语言版本: a label is the Chinese text, looked up in base_language's ch column.
/// </summary>
public static class LanguageKit
{
    public static string Lang = LanguageConfig.ID.ToString();

    private static Dictionary<string, string> labels = new Dictionary<string, string>();

    public static void SetLabels(List<Base_language> list)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        for (int i = 0; i < list.Count; i++)
        {
            if (string.IsNullOrEmpty(list[i].ch) || string.IsNullOrEmpty(list[i].language)) continue;
            dic[list[i].ch] = list[i].language;
        }
        labels = dic;
    }

    public static IEnumerator Initialize()
    {
        SetLabels(Singleton.Instance.DBH.SelectDB<Base_language>("base_language"));
        yield return null;
    }

    /// <summary>
    /// The text for label in this language; a label with no row is shown as it is.
    /// </summary>
    public static string GetLabel(string label)
    {
        if (label == null) return null;
        string text;
        if (labels.TryGetValue(label, out text)) return text;
        return label;
    }

    public static Font GetFont(string name)
    {
        return Resources.Load<Font>("Font/" + Lang + "/" + name);
    }

    public static Sprite GetSprite(string name)
    {
        return Resources.Load<Sprite>("Lang/" + Lang + "/" + name);
    }
}
