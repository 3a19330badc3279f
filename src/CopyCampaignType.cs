/// <summary>
/// 活动副本; User_copyActNum.chapter
/// </summary>
public enum CopyCampaignType
{
    Journey = 1,
    Fragment = 2,
    Visite = 3,
}
