/// <summary>
/// 新手引导的动作码, passed to Teach.StepNext and matched against a step's currBefor.
/// </summary>
public static class StepType
{
    /// <summary>
    /// The main button sends 0 (MainToNpcTalk waits for it twice).
    /// </summary>
    public const int 进行主线任务 = 0;
    public const int 点击角色启动按钮 = 11;
}
