/// <summary>
/// The tables of Number2String.
/// </summary>
public enum ENumber2String
{
    CAREER,
    CAREER_NAME,
    QUALITY,
    QUALITY_CH,
    RANK_LIST_INFO
}
