/// <summary>
/// PlayerPrefs keys, used by their names.
/// </summary>
public enum GamePrefs
{
    GameAccount,
    GamePassword,
    KeepPassword,
    AccountHistory,
    OpenId,
    SessionKey,
    NoticeShow,
    NoticeShowNew,
    NoticeTodayTime,
    RoleEff,
    AutoTiped,
    Notes
}
