/// <summary>
/// 阵营
/// </summary>
public enum PlayerSide
{
    Friend,
    Enemy,
}
