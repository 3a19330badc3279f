/// <summary>
/// 送花跳转
/// </summary>
public enum SocialFlowerJumpType
{
    SOCIALFLOWERONE,
    SOCIALFLOWERTWO,
    SOCIALNOTICE,
}
