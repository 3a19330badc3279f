/// <summary>
/// 语言设置: the language this client is set to.
/// </summary>
public static class LanguageConfig
{
    public static LanguageType ID = LanguageType.zh_hant;
}
