/// <summary>
/// 技能名提示的位置：有 Boss 血条时放下面
/// </summary>
public static class SkillNamePos
{
    public const float Up = 200f;
    public const float Down = 100f;
}
