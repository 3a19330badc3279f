
/// <summary>
/// 多场连战：记总场数；一场结束等玩家走到右边再进下一场
/// </summary>
public static class FightTypeFights
{
    public static int maxFight = 1;
    public static int curFight;
    public static bool isWaitNext;

    /// <summary>
    /// Prepares a new series of fights: only count is read, and it becomes the total; the fight
    /// counter and the waiting flag start cleared.
    /// </summary>
    public static void OnInitBaseFight(FightData data, int index, int count)
    {
        maxFight = count;
        curFight = 0;
        isWaitNext = false;
    }

    /// <summary>
    /// From here until OnInitBaseFight runs again, isWaitNext stays true, so both checks below
    /// report that attacks and AI are held.
    /// </summary>
    public static void OnEndOnceFight()
    {
        isWaitNext = true;
        curFight++;
    }

    /// <summary>
    /// 等待下一场时点击不出招
    /// </summary>
    public static bool OnControlRoleAtk()
    {
        return isWaitNext;
    }

    /// <summary>
    /// 等待下一场时 AI 不再选动作
    /// </summary>
    public static bool OnEndHoldAI()
    {
        return isWaitNext;
    }
}
