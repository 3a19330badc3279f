namespace Battle
{
    /// <summary>
    /// 战斗中：角色、AI、波次各自按帧运行，结束由 FightEndManager 处理
    /// </summary>
    public class State_InGame_Battle : State<InGameManager>
    {
    }
}
