/*
 * Hosts the social panel with four sub-panels (friends, add friends, notices, block list) and a
 * tab bar. Start requests the social data and, in its callback, opens the friends list, sets the
 * notice badge count and then applies the jump type that BeforeEnterShow read from the view
 * pipeline. SocialJump either switches to a sub-panel and its tab or opens the separate flower
 * record view, passing the jump type along.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialFD : MonoBehaviour
{
	[SerializeField]
	private Social_MyFriends s_myFriends;

	[SerializeField]
	private Social_AddMyFriends s_addMyFriends;

	[SerializeField]
	private Social_Notice s_notice;

	[SerializeField]
	private Social_Black s_black;

	[SerializeField]
	private Text txt_notice_amount;

	[SerializeField]
	private TabController tabController;

	/// <summary>
	/// Set by BeforeEnterShow. Start's data callback applies whatever value this holds when it
	/// runs, so without a pipeline value the jump stays at the enum's default.
	/// </summary>
	private SocialJumpType curJumpTpe;

	private CanvasGroup canvasGroup;

	private void Start()
	{
		DataPort.social.Get(delegate
		{
            // The friends list is activated and loaded only if it is not already showing, so a
            // list that is already open is not loaded again here.
            if (!s_myFriends.transform.gameObject.activeSelf)
            {
                s_myFriends.transform.gameObject.SetActive(true);
                s_myFriends.StartLs();
            }
            setRedTipPoint();
            s_notice.setRedTipPoint(DataPort.social.GetSocialNoticeNum());
            // Runs last, so a jump to another panel replaces the friends list that was just
            // opened.
            SocialJump(curJumpTpe);
        });
    }

    public void BeforeEnterShow()
    {
        object obj = UIViewPipeline.Get("Social", false);
        if (obj != null)
        {
            // The pipeline value arrives as a boxed int and is cast to the jump enum.
            curJumpTpe = (SocialJumpType)((int)obj);
        }
    }

    private void setRedTipPoint()
    {
    }

    /// <summary>
    /// Type 1 shows the friends list, 2 add friends, 3 notices and 4 the block list; any other
    /// value leaves all four hidden. Every panel is deactivated first, so the activeSelf check that
    /// follows always passes and the chosen panel's display method runs on every call.
    /// </summary>
    public void display(int type)
    {
        s_myFriends.gameObject.SetActive(false);
        s_addMyFriends.gameObject.SetActive(false);
        s_notice.gameObject.SetActive(false);
        s_black.gameObject.SetActive(false);
        int num = type;
        if (num != 1)
        {
            if (num != 2)
            {
                if (num != 3)
                {
                    if (num == 4)
                    {
                        if (!s_black.transform.gameObject.activeSelf)
                        {
                            s_black.transform.gameObject.SetActive(true);
                            s_black.display();
                        }
                        WeakTip.NextStep("XXOOa", false);
                    }
                }
                else
                {
                    if (!s_notice.transform.gameObject.activeSelf)
                    {
                        s_notice.transform.gameObject.SetActive(true);
                        s_notice.display();
                    }
                    WeakTip.NextStep("XXOOa", false);
                }
            }
            else
            {
                if (!s_addMyFriends.transform.gameObject.activeSelf)
                {
                    s_addMyFriends.transform.gameObject.SetActive(true);
                    s_addMyFriends.display(false);
                }
                WeakTip.NextStep("addFriend", false);
            }
        }
        else
        {
            if (!s_myFriends.transform.gameObject.activeSelf)
            {
                s_myFriends.transform.gameObject.SetActive(true);
                s_myFriends.display();
            }
            WeakTip.NextStep("XXOOa", false);
        }
    }

    public void OnClickChat()
    {
    }

    public void Close()
    {
        MainController.CloseUI("Social", false);
    }

    public void OnClickExplain()
    {
        DataPort.tip.ViewExplain(6);
    }

    public void OnDestroy()
    {
    }

    private void alpha(float val)
    {
        if (canvasGroup == null)
        {
            canvasGroup = base.gameObject.GetComponent<CanvasGroup>();
        }
        if (canvasGroup != null && val == 0f)
        {
            base.gameObject.SetActive(false);
            OnDestroy();
        }
    }

    public void SocialJump(SocialJumpType _socialJumpType)
    {
        switch (_socialJumpType)
        {
            // Tab indices are one less than display types: add friends is display 2 and tab 1,
            // notices is display 3 and tab 2.
            case SocialJumpType.ADDFRIEND:
                display(2);
                tabController.OnSwitchTab(1);
                break;
            case SocialJumpType.NOTICE:
                display(3);
                tabController.OnSwitchTab(2);
                break;
            case SocialJumpType.FLOWERRECOEDONE:
                MainController.OpenUI("SocialFlowerRecord", null, _socialJumpType, true, false, null);
                break;
            case SocialJumpType.FLOWERRECOEDTWO:
                MainController.OpenUI("SocialFlowerRecord", null, _socialJumpType, true, false, null);
                break;
            default:
                break;
        }
    }
}
