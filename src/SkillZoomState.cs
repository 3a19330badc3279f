/// <summary>
/// 技能镜头
/// </summary>
public enum SkillZoomState
{
    StartZoom,
    StartHold,
    EndHold,
}
