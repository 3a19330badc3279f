/// <summary>
/// 语言; the default value is English. Each language has the names the screens use for it.
/// </summary>
public enum LanguageType
{
    EN = 0,
    English = 0,
    ZH = 1,
    zh_cn = 1,
    CH = 1,
    Chinese_Simple = 1,
    TW = 2,
    zh_hant = 2,
    Thai = 3,
}
