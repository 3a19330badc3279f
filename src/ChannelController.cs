using UnityEngine;

/// <summary>
/// One chat channel of the MsgSender: its scroll view, the content the panels go in and the
/// template position of its first panel. notice() marks new messages while another channel is
/// shown; the mark goes when this channel is the one shown.
/// </summary>
public class ChannelController : MonoBehaviour
{
    public int id;
    public GameObject scrollView;
    public RectTransform panelPos;
    public RectTransform contentSize;
    [SerializeField]
    private GameObject noticeMark;

    private MsgSender msgSender;

    void Awake()
    {
        msgSender = GetComponentInParent<MsgSender>();
    }

    public void notice()
    {
        if (noticeMark != null)
        {
            noticeMark.SetActive(true);
        }
    }

    void Update()
    {
        if (noticeMark != null && noticeMark.activeSelf && msgSender != null && msgSender.channelIdNow == id)
        {
            noticeMark.SetActive(false);
        }
    }
}
