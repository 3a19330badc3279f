/// <summary>
/// 播放时机
/// </summary>
public enum SoundPlayType
{
    Awake,
    OnEnable,
    OnDisable,
}
