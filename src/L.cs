/// <summary>
/// Text ids (Language.Get) of the guild science.
/// </summary>
public static class L
{
	// "#" is the guild level the next science level asks
	public const int LanguageKeyScienceGuildscienceNextLvGuildLv = 23272;
	// "#" is what the next science level adds
	public const int LanguageKeyScienceGuildscienceNextLv = 23273;
}
