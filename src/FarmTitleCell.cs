/*
 * Formats one visit record as a line of text. Type 0 and any other type use two different fixed
 * sentences, each with the name and the elapsed time, server time minus visitime, formatted by
 * Func.dateFormat.
 */
using UnityEngine;
using UnityEngine.UI;

public class FarmTitleCell : MonoBehaviour
{
    [SerializeField]
    private Text infoText;

    private User_social_visit userSocialVisit;

    public User_social_visit UserSocialVisit
    {
        get
        {
            return userSocialVisit;
        }
        set
        {
            userSocialVisit = value;
        }
    }

    public void setPro()
    {
        if (userSocialVisit.type == 0)
        {
            infoText.text = userSocialVisit.name + "拜访了你的庄园（" + Func.dateFormat("about", Singleton.Instance.curServerTime - userSocialVisit.visitime) + ")";
        }
        else
        {
            infoText.text = userSocialVisit.name + "帮你庄园浇水了（" + Func.dateFormat("about", Singleton.Instance.curServerTime - userSocialVisit.visitime) + ")";
        }
    }
}
