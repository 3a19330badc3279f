/*
 * Lays out one chat message inside a bubble: the sender header string is split into name, time,
 * user id and avatar data, then the message is walked character by character. Text goes into Text
 * cells, and a '/' followed by a four-character key becomes an emoji image when ChatList resolves
 * the key. A cursor (curX, curY) moves right along each line and wraps back to initX one line
 * lower when widthMax would be passed, adding height each time. ChatList pools bubbles, so reset
 * must run before a bubble is filled again; it destroys the generated cells and restores the
 * height recorded by the previous CreateChatBubble.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ChatBubble : MonoBehaviour
{
    #region Unity
    [SerializeField]
    private ChatList chatList;//聊天泡泡所属频道
    [SerializeField]
    private Text txtName;//名字
    [SerializeField]
    private Text txtTime;//时间
    [SerializeField]
    private GameObject textCell;//文字cell预设
    [SerializeField]
    private GameObject iconCell;//表情cell预设
    [SerializeField]
    public GameObject headIcon;//头像cell预设
    [SerializeField]
    private RectTransform traBg;//baickround
    [SerializeField]
    private GameObject txtJumpCell;
    [SerializeField]
    public Transform position;
    [SerializeField]
    public Image imgNote;
    #endregion

    private char[] msgText;//消息列表
    /// <summary>
    /// Text cell currently being extended one character at a time; null means the next character
    /// opens a new cell at the cursor.
    /// </summary>
    private Text curText = null;//当前文本框
    private Text jumpText;
    private Image curIcon;//当前表情
    private Sprite icon = null;//当前表情

    private bool isNewLine = false;//当前文本框是否折行
    private bool LastIsText = true;//最后一个是文本

    /// <summary>
    /// Preferred width the current cell had after its previous character, so only the newly added
    /// width moves the cursor.
    /// </summary>
    private float curTextWidth;//当前文本框的长度

    /// <summary>
    /// Cursor for the next cell; starts at initX and grows by each cell's width plus 0.5.
    /// </summary>
    private float curX;//当前*表情的距离
    private float curY;//当前*表情的距离

    private ChatMsgType type;
    private int jump = 0;

    private float curPrivateX;
    private float curPrivateY;
    private bool isSetCurPrivate;

    [SerializeField]
    private float curHeight = 65f;//当前气泡高度
    [SerializeField]
    private float initX = 133f;//初始X轴偏移量
    [SerializeField]
    private float initY = -35f;//*初始Y轴偏移量
    [SerializeField]
    private float ySpacing = 30f;//换行*Y间距
    [SerializeField]
    private float hegihtSpacing = 32f;//换行高度增加
    [SerializeField]
    private float widthMax = 580f;//换行宽度

    private StringBuilder iconKey = new StringBuilder();

    private int clearIndex = 5;

    void Awake()
    {
        // Children present at Awake are kept by reset; every child added after them is a generated
        // cell that reset destroys.
        clearIndex = transform.childCount;
    }


    #region Chat
    /// <summary>
    /// 消息传入
    /// </summary>
    /// <param name="_name">发送者名字</param>
    /// <param name="_msg">消息</param>
    /// <param name="_type">消息类型</param>
    /// <param name="_isPrivate">是否是私聊</param>
    /// <param name="_jump">是否跳转 0 1</param>
    public void CreateChatBubble(string _name, string _msg, ChatMsgType _type, bool _isPrivate = false, int _jump = 0)
    {
        type = _type;
        isPrivate = _isPrivate;     
        jump = _jump;
        
        // The cursor restarts on the first line for every message, and the current height is
        // recorded so reset can restore it before the bubble is reused.
        curX = initX;
        curY = initY;
        recordCurHeight = curHeight;
        SetName(_name ,curX, curY);
        msgText = _msg.ToCharArray();       

        // Newline characters are dropped; lines wrap only on width.
        for (int i = 0; i < msgText.Length; i++)
        {
            if (!string.IsNullOrEmpty(msgText[i].ToString()) && msgText[i] != '\n')
            {
                if (msgText[i] == '/')
                {
                    // A '/' needs four more characters after it to form a key: for "/abc" (length
                    // 4), 0 + 4 < 4 fails and the '/' is drawn as text.
                    if (i + 4 < msgText.Length)
                    {
                        iconKey.Append(msgText[i + 1])
                            .Append(msgText[i + 2])
                            .Append(msgText[i + 3])
                            .Append(msgText[i + 4]);
                        icon = chatList.GetIcon(iconKey.ToString());
                        if (icon != null)
                        {
                            // Skips the four key characters; the loop's ++i then moves past the
                            // last one.
                            i += 4;
                            SetIcon(icon);
                        }
                        else
                        {
                            // Unknown key: only the '/' is written, and the following characters
                            // are laid out as ordinary text.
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
                // Cleared after every character so a partial key never carries over to the next
                // '/'.
                iconKey.Remove(0, iconKey.Length);        
            }
        }

        if (jump != 0 && txtJumpCell != null)
        {
            SetJump();
        }

        // Layout height is at least 90, plus 15 padding: a one-line bubble (65) gets 105, and one
        // wrapped twice with the default spacing (65 + 2 × 32 = 129) gets 144.
        transform.GetComponent<LayoutElement>().preferredHeight = (curHeight < 90 ? 90 : curHeight) + 15;
        this.transform.GetComponent<Image>().color = new Color(0, 0, 0, 0.0044444446f);
        traBg.SetHeight(curHeight);
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void reset()
    {
        curText = null;
        isNewLine = false;
        LastIsText = true;
        // Restores the height recorded by the last CreateChatBubble, undoing the growth from its
        // wrapped lines.
        curHeight = recordCurHeight;

        // Destroy is deferred to the end of the frame, so childCount does not shrink while this
        // loop runs.
        for (int i = clearIndex; i < transform.childCount; ++i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 检测是否需要换行
    /// </summary>
    /// <param name="add">需要增加的长度</param>
    private void CheckNewLine(float add)
    {
        // Example with the defaults: curX 560 plus 25 exceeds 580, so the cursor returns to 133,
        // moves 30 down, and the bubble grows by 32.
        if (curX + add > widthMax)
        {
            curX = initX;
            curY -= ySpacing;
            curHeight += hegihtSpacing;
            isNewLine = true;
        }
        else 
        {
            isNewLine = false;
        }
    }

    /// <summary>
    /// 设置名字 （分割效率更高）
    /// </summary>
    /// <param name="_name">名字</param>
    /// <param name="_x">对齐方式-X</param>
    /// <param name="_y">对齐方式-Y</param>
    private void SetName(string _name, float _x, float _y)
    {
        // Header parts are name, time, then an optional user id, avatar data and VIP level; at
        // least two parts are expected.
        string[] array = _name.ToArray(',', true, true);
        int length = array.Length;
        txtName.text = array[0];
        txtTime.text = array[1];
        if (length > 2) uid = array[2];

        if (length > 3 && headIcon != null)
        {
            // The avatar cell is created and subscribed once, then reused across pooled messages.
            if (commonCell == null)
            {
                commonCell = CommonCell.Create(headIcon.transform);
                commonCell.onPointerClick += OnPointerClick;
            }

            CommonCellData data = new CommonCellData(array[3], 0);
            data.isHideStar = true;
            if (length > 4) data.vip = int.Parse(array[4]);

            commonCell.Data = data;
        }
    }

    #region 头像系统

    private CommonCell commonCell;
    private string uid;

    private void OnPointerClick(CommonCell obj)
    {
        // Clicking one's own avatar does nothing.
        if (uid != DataPort.user.data.uid.ToString())
        {
            TipMenuData data = new TipMenuData();
            data.uid = uid;
            data.positionTranform = position;
            data.isLeftPivot = false;

            DataPort.tip.ViewTipMenu(data);
        }
    }
    #endregion

    /// <summary>
    /// 添加文字
    /// </summary>
    private void SetText(string msg)
    {
        if (curText == null)
        {
            curText = Instantiate(textCell).GetComponent<Text>();
            curText.color = chatList.GetBubbleColor(type);
            curText.gameObject.transform.SetParent(this.transform, false);
            curText.gameObject.SetActive(true);
            curText.text = msg;
            curText.rectTransform().SetLocalPositionX(curX);
            curText.rectTransform().SetLocalPositionY(curY);
            // A new cell is positioned before the wrap check, so a wrap leaves this character on
            // the old line and only moves where the next cell starts.
            CheckNewLine(curText.preferredWidth);
            curTextWidth = 0;

            // Rich text is turned on only when the cell's first character is '<'.
            if (msg.Contains("<"))
            {
                curText.supportRichText = true;
            }
        }
        else
        {
            curText.text += msg;
            // Once the cell holds this colour tag, no wrap check is made, so isNewLine stays false
            // and the cell keeps growing on its line.
            if (!curText.text.Contains("<color=#0000ff>"))
            {
                CheckNewLine(curText.preferredWidth - curTextWidth);
            }
        }

        if (isNewLine)
        {
            curText = null;
        }
        else
        {
            // Only the added width moves the cursor: a cell going from 20 to 30 wide advances curX
            // by 10.5.
            curX += curText.preferredWidth - curTextWidth + 0.5f;
            curTextWidth = curText.preferredWidth;
        }
        LastIsText = true;
    }

    /// <summary>
    /// 添加表情
    /// </summary>
    private void SetIcon(Sprite _icon)
    {
        curIcon = Instantiate(iconCell).GetComponent<Image>();
        curIcon.gameObject.SetActive(true);
        curIcon.gameObject.transform.SetParent(this.transform, false);
        curIcon.sprite = _icon;
        // Unlike text, an icon is wrap-checked before it is placed, so it moves itself onto the
        // new line.
        CheckNewLine(curIcon.rectTransform().sizeDelta.x);
        curIcon.rectTransform().SetLocalPositionX(curX);
        curIcon.rectTransform().SetLocalPositionY(curY);
        curX += curIcon.rectTransform().sizeDelta.x + 0.5f;
        // Text after an icon starts a fresh cell to the icon's right.
        curText = null;
        LastIsText = false;
    }

    #endregion

    private void SetJump()
    {
        jumpText = Instantiate(txtJumpCell).GetComponent<Text>();
        jumpText.text = Language.Get(15012, null, '#');
        jumpText.gameObject.transform.SetParent(this.transform, false);
        jumpText.gameObject.SetActive(true);
        // The jump link sits 10 units after the last content on the current line, with no wrap
        // check.
        curX += 10f;
        jumpText.rectTransform.SetLocalPositionX(curX);
        jumpText.rectTransform.SetLocalPositionY(curY);
    }

    public void OnClickJump()
    {
        switch (jump)
        {
            case 1://召唤龙王

                JsonData json = new JsonData();
                json["fid"] = uid;

                // uid comes from the header's third part and must parse as an integer in the
                // callback.
                SocketController.api("WorldBoss.accept_check", json, d =>
                {
                    WorldBossReadyFightData data = new WorldBossReadyFightData();
                    data.fid = int.Parse(uid);
                    MainController.OpenUI("WorldBossReadyFight", MainController.ContainerTop, data);
                }, true);
                break;
        }
    }

    bool isPrivate;
    private float recordCurHeight;

    void OnDestroy()
    {

        // Destroys the generated cells before releasing the avatar cell.
        reset();

        iconKey.Remove(0, iconKey.Length);
        iconKey = null;

        if (commonCell != null)
        {
            commonCell.Clear();
        }

        commonCell = null;
    }
}
