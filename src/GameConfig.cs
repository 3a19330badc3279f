using UnityEngine;

/// <summary>
/// Game-wide settings and the fixed numbers of the rules.
/// </summary>
public static class GameConfig
{
    // Cover: company logo, anti-addiction notice, channel image (meta-data SJSH_LOGO, FangChenMi, CoverSdkImage)
    public static bool playCoverLogo = true;
    public static bool playCoverFangChenMi = false;
    public static string coverSdkImage = string.Empty;

    public static bool canCharge = true;
    public static bool canSuper = true;

    // The channel's own charge is open on the servers listed in GameVO.channelC.
    public static bool canStarCharge
    {
        get { return GameVO.channelC != null && GameVO.channelC.ContainsKey(UserVO.zoneid); }
    }

    public static bool testServer
    {
        get { return GameVO.env != 2; }
    }

    // Player and hero level cap; base_init's maxUserLv replaces it.
    public static int PET_LV_MAX = 100;

    // Equip types in the order the hero's equip slots show them.
    public static int[] SORT_EQUIPS = new int[] { 1, 2, 3, 4, 5, 6 };

    // Refine bars: cumulative share of a rank's exp at the end of each bar, and each bar's span.
    public static float[] EQUIP_REFINE_EXP_TOTAL = new float[] { 0.25f, 0.5f, 0.75f, 1f };
    public static float[] EQUIP_REFINE_EXP_SPAN = new float[] { 0.25f, 0.25f, 0.25f, 0.25f };

    // Hero stone compose: by target quality (1 white .. 6 red), the stones asked (0: not composed into) and the coin cost.
    public static int FORGE_COMPOSE_QUALITY_NUM = 7;
    public static int[] FORGE_COMPOSE_QUALITY_MAT_NUM = new int[] { 0, 0, 4, 4, 4, 4, 4 };
    public static int[] FORGE_COMPOSE_COIN_COST = new int[] { 0, 0, 1000, 5000, 20000, 50000, 100000 };

    // Rage the main role gains: [2] for a kill by its ultimate (Aoyi), [3] for another kill, [4] each RageTime tick.
    public static int[] RageArray = new int[] { 0, 0, 20, 10, 1 };

    // Spar asked for the n-th skill point bought; past the end the last.
    public static int[] SKILL_BUY_COST = new int[] { 20, 50, 100, 200, 500 };

    public static int SOCIAl_ACTION_GET_NUMMAX = 10;

    public static void SetFrame()
    {
        int quality = PlayerPrefs.GetInt("ScreenQuality", 0);
        Application.targetFrameRate = quality == 1 ? 45 : (quality == 2 ? 60 : 30);
    }
}
