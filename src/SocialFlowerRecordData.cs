/// <summary>
/// A flower record row; the controller fills only one field per row.
/// </summary>
public class SocialFlowerRecordData
{
    public User_social_flower userSocialFlower;

    public User_social_flower_log userSocialFlowerLog;
}
