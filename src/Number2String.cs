using System.Collections.Generic;

/// <summary>
/// Names of numbers: careers, qualities, ranking lists. The static tables hold the labels,
/// GetData the texts of this language.
/// </summary>
public class Number2String
{
    // by career (1 warrior, 2 mage, 3 archer)
    public static string[] CAREER = new string[] { "", "战士", "法师", "射手" };

    // default role name, by slot of the role choice (slot 0 career 1, slot 1 career 3, slot 2 career 2)
    public static string[] CAREER_NAME = new string[] { "战士", "射手", "法师" };

    // by quality (1 white .. 6 red)
    public static string[] QUALITY = new string[] { "", "白色", "绿色", "蓝色", "紫色", "橙色", "红色" };
    public static string[] QUALITY_CH = new string[] { "", "白", "绿", "蓝", "紫", "橙", "红" };

    // by ranking type
    public static string[] RANK_LIST_INFO = new string[] { "战力排行", "等级排行", "竞技场排行" };

    private Dictionary<ENumber2String, string[]> texts = new Dictionary<ENumber2String, string[]>();

    public void Init()
    {
        if (texts.Count > 0) return;
        texts[ENumber2String.CAREER] = Labels(CAREER);
        texts[ENumber2String.CAREER_NAME] = Labels(CAREER_NAME);
        texts[ENumber2String.QUALITY] = Labels(QUALITY);
        texts[ENumber2String.QUALITY_CH] = Labels(QUALITY_CH);
        texts[ENumber2String.RANK_LIST_INFO] = Labels(RANK_LIST_INFO);
    }

    public void Clear()
    {
        texts.Clear();
    }

    public string GetData(ENumber2String e, int index)
    {
        string[] list;
        if (!texts.TryGetValue(e, out list) || index < 0 || index >= list.Length) return string.Empty;
        return list[index];
    }

    private static string[] Labels(string[] labels)
    {
        string[] list = new string[labels.Length];
        for (int i = 0; i < labels.Length; i++)
        {
            list[i] = LanguageKit.GetLabel(labels[i]);
        }
        return list;
    }
}
