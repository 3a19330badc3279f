/*
 * Tracks the in-fight tutorial as an index into a fixed sequence of expected player actions. Init
 * stores the tutorial id and rewinds to step 0. OnTarget advances the index only when the reported
 * action is the one the current step expects, while End skips past the last step at once. isTeach
 * stays true only while the id is Fight1011 and some step remains.
 */
using UnityEngine;

/// <summary>
/// 战斗内引导：新手关 1011 按步骤等玩家完成操作
/// </summary>
public class FightTeachManager : BaseISingleton<FightTeachManager>
{
    private static readonly FightTeachType[] steps1011 =
    {
        FightTeachType.Start,
        FightTeachType.StartControl,
        FightTeachType.Successmove,
        FightTeachType.Atk,
        FightTeachType.Sprint,
        FightTeachType.ClickSkill1,
        FightTeachType.ClickSkill2,
        FightTeachType.ClickAoyi,
        FightTeachType.End,
    };

    public int id;
    public int curStep;

    public static bool isTeach
    {
        get { return IsValid() && I.id == FightTeachId.Fight1011 && I.curStep < steps1011.Length; }
    }

    public static void Init(int teachId)
    {
        I.id = teachId;
        I.curStep = 0;
    }

    /// <summary>
    /// 完成当前步骤要求的操作时进入下一步
    /// </summary>
    public static void OnTarget(FightTeachType type, RoleBase role = null, bool isHandle = true)
    {
        if (!isTeach)
            return;
        if (type == FightTeachType.End)
        {
            I.curStep = steps1011.Length;
            return;
        }
        // A report that is out of order is ignored: at step 3 (Atk), reporting Sprint leaves
        // curStep at 3 until an Atk report arrives.
        if (steps1011[I.curStep] == type)
        {
            I.curStep++;
        }
    }
}
