/// <summary>
/// Keys of the cover texts (LanguageCoverData) that name the guild, the friend and black lists and the
/// gem currency in what is reported to the SDK.
/// </summary>
public partial class Cover
{
    public const int PARTY_GUILD = 77;
    public const int LABEL_SPAR = 78;
    public const int PARTY_FRIEND = 79;
    public const int PARTY_BLACK = 80;
}
