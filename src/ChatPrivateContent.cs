/*
 * Lays out one private-chat bubble from a sender string and a message. CreateChatBubble fills the
 * head cell and time from the sender string, then walks the message one character at a time. Plain
 * characters are appended to a growing Text cell, and a slash followed by four characters that map
 * to a sprite becomes an icon cell. Every placement goes through CheckNewLine, which moves the
 * shared cursor (curX, curY) to a new row and grows curHeight. The final curHeight sizes the
 * layout element and the background.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ChatPrivateContent : MonoBehaviour
{
    [SerializeField]
    private GameObject textCell;

    [SerializeField]
    private GameObject iconCell;

    [SerializeField]
    private GameObject txtJumpCell;

    [SerializeField]
    private Text txtTime;

    [SerializeField]
    private ChatPrivateController chatPrivateController;

    [SerializeField]
    private GameObject headIcon;

    [SerializeField]
    private RectTransform traBg;

    [SerializeField]
    private bool isLeft = true;

    /// <summary>
    /// Characters of the message being laid out. Indexes past a slash are read ahead when looking
    /// for an icon key.
    /// </summary>
    private char[] msgText;

    /// <summary>
    /// Holds the four characters after a slash while looking up an icon. It is emptied after each
    /// character is handled, so keys never run into each other.
    /// </summary>
    private System.Text.StringBuilder iconKey = new System.Text.StringBuilder();

    /// <summary>
    /// Text cell that is still receiving characters on the current row. It is null when the next
    /// character must start a new cell: at the start, after a wrap and after an icon.
    /// </summary>
    private Text curText;

    private Text jumpText;

    private bool LastIsText = true;

    private ChatMsgType type;

    private int jump;

    /// <summary>
    /// Bubble height in use. It starts from this base and grows by hegihtSpacing on each wrap.
    /// </summary>
    [SerializeField]
    private float curHeight = 60 - 24;

    [SerializeField]
    private float initX = 122;

    [SerializeField]
    private float initY = -5;

    [SerializeField]
    private float ySpacing = 30;
    
    [SerializeField]
    private float hegihtSpacing = 32;
    
    [SerializeField]
    private float widthMax = 580;

    private bool isNewLine = false;

    private float curX;

    private float curY;

    private Image curIcon;

    private Sprite icon;

    /// <summary>
    /// Width of curText that has already been added to curX. It lets each appended character move
    /// the cursor only by the width it added.
    /// </summary>
    private float curTextWidth;

    private CommonCell commonCell;

    private bool isNewLineed;

    private float recordCurHeight;

    /// <summary>
    /// 生成聊天框
    /// </summary>
    public void CreateChatBubble(string _name, string _msg, ChatMsgType _type, int _jump = 0)
    {
        // Type and jump are stored first because SetText, SetJump and OnClickJump read them later.
        type = _type;
        jump = _jump;

        // The cursor starts at (initX, initY), which is (122, -5) with the default values. The
        // starting height is recorded so reset can restore it.
        curX = initX;
        curY = initY;
        recordCurHeight = curHeight;
        
        SetName(_name, curX, curY);

        //读取信息，解析icon和文字判断
        msgText = _msg.ToCharArray();

        for (int i = 0; i < msgText.Length; i++)
        {
            if (!string.IsNullOrEmpty(msgText[i].ToString())
                && msgText[i] != '\n')
            {
                if (msgText[i] == '/')
                {
                    // A slash needs four more characters to form a key. For example, with a slash
                    // at index 0 of a 5-character message, 0 + 4 < 5, so indexes 1 to 4 exist. A
                    // slash nearer the end is shown as text.
                    if (i + 4 < msgText.Length)
                    {

                        iconKey.Append(msgText[i + 1])
                            .Append(msgText[i + 2])
                            .Append(msgText[i + 3])
                            .Append(msgText[i + 4]);

                        icon = chatPrivateController.GetIcon(iconKey.ToString());

                        if (icon != null)
                        {
                            // The four key characters are skipped only when a sprite was found. On
                            // a miss, only the slash is drawn here, and the following characters
                            // are handled as ordinary text on the next passes.
                            i += 4;
                            SetIcon(icon);
                        }
                        else
                        {
                            SetText(msgText[i].ToString());
                        }
                    }
                    else
                    {
                        SetText(msgText[i].ToString());
                    }
                }
                else
                {
                    SetText(msgText[i].ToString());
                }
                iconKey.Remove(0, iconKey.Length);
            }
        }

        // A jump link is added after the message, on the same row.
        if (jump != 0)
        {
            SetJump();
        }

        // The layout element gets 10 units more than the background, so bubbles stacked in a
        // layout group are spaced apart.
        transform.GetComponent<LayoutElement>().preferredHeight = curHeight + 10;
        transform.GetComponent<Image>().color = new Color(0, 0, 0, 0.0044444446f);

        traBg.SetHeight(curHeight);
    }

    /// <summary>
    /// Clears the layout state. The cursor itself is reset in CreateChatBubble. Every child after
    /// the first five is destroyed, and cells created here are added after those five because
    /// SetParent appends them last.
    /// </summary>
    public void reset()
    {
        curText = null;
        isNewLine = false;
        LastIsText = true;
        curTextWidth = 0;
        curHeight = recordCurHeight;
        for (int i = 5; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 检查是否需要换行
    /// </summary>
    private void CheckNewLine(float add)
    {
        //达到换行条件
        if (curX + add > widthMax)
        {
            curX = initX;
            curY -= ySpacing;
            curHeight += hegihtSpacing;
            isNewLine = true;
            isNewLineed = true;
        }
        else
        {
            isNewLine = false;
        }
    }

    private void SetName(string _name, float _x, float _y)
    {
        // The sender string is read by position: element 1 is the time text, element 2 is the
        // head-cell data, and element 3, if present, is the VIP level.
        string[] names = _name.ToArray();
        if (commonCell == null)
        {
            commonCell = CommonCell.Create(headIcon.transform);
            // The head cell is created once and reused across calls.
            commonCell.enabled = false;
        }
        CommonCellData data = new CommonCellData(names[2]);
        data.isHideStar = true;
        if (names.Length > 3)
        {
            // int.Parse throws when element 3 is not a number.
            data.vip = int.Parse(names[3]);
        }
        commonCell.Data = data;
        txtTime.text = names[1];
    }

    /// <summary>
    /// 显示文字
    /// </summary>
    private void SetText(string msg)
    {
        if (curText == null)
        {
            // A new cell is placed at the cursor before it is measured. Its whole width counts as
            // new, so curTextWidth is set to 0.
            curText = Instantiate(textCell).GetComponent<Text>();
            curText.color = chatPrivateController.GetBubbleColor(type);
            curText.gameObject.transform.SetParent(transform, false);
            curText.gameObject.SetActive(true);
            curText.text = msg;
            curText.rectTransform.SetLocalPositionX(curX);
            curText.rectTransform.SetLocalPositionY(curY);
            CheckNewLine(curText.preferredWidth);
            curTextWidth = 0;
        }
        else
        {
            // The character is appended first and then measured. If it crosses the limit, it stays
            // in this cell on the old row, and only the characters after it start at the new row.
            curText.text += msg;
            CheckNewLine(curText.preferredWidth - curTextWidth);
        }

        if (isNewLine)
        {
            // Dropping the cell makes the next character start a fresh Text at the wrapped cursor.
            curText = null;
        }
        else
        {
            // The cursor moves by the width this character added plus a 0.5 gap.
            curX += curText.preferredWidth - curTextWidth + 0.5f;
            curTextWidth = curText.preferredWidth;
        }

        LastIsText = true;
    }

    /// <summary>
    /// 显示图片
    /// </summary>
    private void SetIcon(Sprite _icon)
    {
        curIcon = Instantiate(iconCell).GetComponent<Image>();
        curIcon.gameObject.SetActive(true);
        curIcon.gameObject.transform.SetParent(transform, false);
        curIcon.sprite = _icon;

        // The wrap check runs before positioning, so an icon that does not fit moves whole to the
        // next row.
        CheckNewLine(ComponentExtensions.rectTransform(curIcon).sizeDelta.x);
        curIcon.rectTransform.SetLocalPositionX(curX);
        curIcon.rectTransform.SetLocalPositionY(curY);
        curX += ComponentExtensions.rectTransform(curIcon).sizeDelta.x + 0.5f;

        // Text after an icon starts a new cell to the right of the icon instead of extending the
        // earlier one.
        curText = null;

        LastIsText = false;
    }

    /// <summary>
    /// 跳转链接
    /// </summary>
    private void SetJump()
    {
        // A message type of 0 gets no link.
        if ((int)type == 0) return;

        jumpText = Instantiate(txtJumpCell).GetComponent<Text>();
        jumpText.text = Language.Get(15012);
        jumpText.gameObject.transform.SetParent(transform, false);
        jumpText.gameObject.SetActive(true);

        // The link sits 10 units right of the last item. It is not checked against widthMax.
        curX += 10;
        jumpText.rectTransform.SetLocalPositionX(curX);
        jumpText.rectTransform.SetLocalPositionY(curY);
    }

    public void OnClickJump()
    {
        //type:1宠语力量，2宠语体力，3，4系统通知
        switch (jump)
        {
            case 1:
                DataPort.chat.ChatJump(SocialFlowerJumpType.SOCIALFLOWERONE);
                break;
            case 2:
                DataPort.chat.ChatJump(SocialFlowerJumpType.SOCIALFLOWERTWO);
                break;
            case 3:
            case 4:
                DataPort.chat.ChatJump(SocialFlowerJumpType.SOCIALNOTICE);
                break;
        }
    }

    /// <summary>
    /// reset runs before iconKey is cleared. The head cell is released with Clear.
    /// </summary>
    private void OnDestroy()
    {
        reset();
        iconKey.Remove(0, iconKey.Length);
        iconKey = null;
        if (commonCell != null)
            commonCell.Clear();
        commonCell = null;
    }
}
