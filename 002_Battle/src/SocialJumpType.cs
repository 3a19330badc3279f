/// <summary>
/// 社交界面打开的页
/// </summary>
public enum SocialJumpType
{
    ADDFRIEND,
    NOTICE,
    FLOWERRECOEDONE,
    FLOWERRECOEDTWO,
}
