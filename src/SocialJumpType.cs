/// <summary>
/// 社交界面打开的页
/// </summary>
public enum SocialJumpType
{
    MYFRIEND,
    ADDFRIEND,
    NOTICE,
    FLOWERRECOEDONE,
    FLOWERRECOEDTWO,
}
