using UnityEngine;

/// <summary>
/// One message of the MsgSender: lays its name button, text runs and emote images out left to
/// right, wrapping at the sender's width (wrapped lines start newLinePosOffset in), and keeps
/// itself under the previous panel of its channel.
/// </summary>
public class MsgPanel : MonoBehaviour
{
    /// <summary>
    /// Padding MsgSender leaves at the panel's sides.
    /// </summary>
    private const float widthOffset = 38f;

    public float newLinePosOffset;
    public int channelId;
    public MsgType type;
    public RectTransform sender;
    /// <summary>
    /// The template position of the channel: where its first panel sits.
    /// </summary>
    public RectTransform panelPos;
    public RectTransform contentSize;
    public MsgPanel lastPanel;
    public float height;

    private RectTransform rt;

    void Awake()
    {
        rt = GetComponent<RectTransform>();
    }

    void LateUpdate()
    {
        Layout();
        // A panel whose previous one was trimmed becomes the first and moves to the template.
        if (lastPanel)
        {
            rt.anchoredPosition3D = lastPanel.GetComponent<RectTransform>().anchoredPosition3D - new Vector3(0f, lastPanel.height);
        }
        else if (panelPos != null)
        {
            rt.anchoredPosition3D = panelPos.anchoredPosition3D;
        }
        // The newest panel sizes the content down to its bottom.
        if (contentSize != null && panelPos != null && transform.GetSiblingIndex() == transform.parent.childCount - 1)
        {
            float bottom = panelPos.anchoredPosition.y - rt.anchoredPosition.y + height;
            contentSize.sizeDelta = new Vector2(contentSize.sizeDelta.x, bottom);
        }
    }

    private void Layout()
    {
        float width = (sender != null ? sender.sizeDelta.x : rt.sizeDelta.x) - widthOffset;
        float x = 0f, y = 0f, lineHeight = 0f;
        for (int i = 0; i < transform.childCount; i++)
        {
            RectTransform child = transform.GetChild(i) as RectTransform;
            if (child == null || !child.gameObject.activeSelf)
            {
                continue;
            }
            Vector2 size = child.sizeDelta;
            if (x > 0f && x + size.x > width)
            {
                y += lineHeight;
                x = newLinePosOffset;
                lineHeight = 0f;
            }
            Vector3 pos = child.anchoredPosition3D;
            child.anchoredPosition3D = new Vector3(x, -y, pos.z);
            x += size.x;
            lineHeight = Mathf.Max(lineHeight, size.y);
        }
        height = y + lineHeight;
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, height);
    }
}
