/*
 * Displays chat messages for the chat panel. Messages are queued and rendered one per frame, each
 * as a panel of text pieces, emoji images and an optional name button, stacked below the previous
 * panel of its channel. Per-channel counters and first/last panel references let SendMsg2 and
 * LateUpdate drop the oldest panel once a channel holds more than msgMaxCount. LateUpdate also
 * fades the sender after disappearTime seconds without input focus, and holds the scroll bar at 0
 * unless isDragging is set by the scroll controllers. Start builds the four-character sprite table
 * and replays stored world and system chat through the parent Chat component, while OnSendClick
 * filters the input and passes it to Chat instead of rendering it itself.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;

public class MsgSender : MonoBehaviour
{
    #region Define
    public delegate void SelfSendMsg(string msg, int channelId);

    public event SelfSendMsg onSendMessage;
    #endregion

    #region Need setting
    public string selfName = "Player";
    public Color selfNameColor = Color.red;
    public Color selfMsgColor = Color.black;
    public bool useChannel = true;
    public bool useSaveMsg = true;
    public bool useWordShield = true;
    /// <summary>
    /// Substituted for every wordList entry found in outgoing text by OnSendClick.
    /// </summary>
    public string wordOfReplace = "***";
    public string[] wordList;
    /// <summary>
    /// Fade settings: after disappearTime seconds without input focus, alpha eases toward minAlpha,
    /// and touchWhenDisappear decides whether the faded UI still takes raycasts.
    /// </summary>
    public bool canDisappear = true;
    public float disappearTime = 5f;
    public float minAlpha = 0.15f;
    public bool touchWhenDisappear = false;
    #endregion

    #region Define
    /// <summary>
    /// Copied into input.characterLimit every LateUpdate, so changes made at runtime take effect on
    /// the next frame.
    /// </summary>
    public int inputMaxLength = 100;
    /// <summary>
    /// Per-channel panel cap; LateUpdate raises any value below 2 to 2.
    /// </summary>
    public int msgMaxCount = 50;

    /// <summary>
    /// Copied into selfAdaptation in Start. When true, SendMsg2 emits one Text per character with
    /// no width tracking; when false it measures widths and splits text into line-sized chunks.
    /// </summary>
    public bool useSelfAdaptation = true;
    public bool horizontalResizable = false;
    public bool verticalResizable = true;
    public float senderMaxWidth = 600f;
    public float senderMinWidth = 300f;
    public float senderMaxHeight = 400f;
    public float senderMinHeight = 110f;
    /// <summary>
    /// Padding added to the name text's preferred width to size the name button.
    /// </summary>
    public float nameExtraSpace = 25f;
    /// <summary>
    /// Given to every MsgPanel, and also used by SendMsg2 as an extra right margin for every line
    /// after the first wrap.
    /// </summary>
    public float newLineOffset = 4.5f;
    /// <summary>
    /// Margin subtracted from the sender width to get the usable line width during manual wrapping.
    /// </summary>
    private float panelWidthOffset = 38f;
    /// <summary>
    /// When true, imageCode[i] (exactly four characters) keys image[i]; when false, keys are the
    /// array index zero-padded to four digits.
    /// </summary>
    public bool useImageCode = true;
    public string[] imageCode;
    public Sprite[] image;
    public Dictionary<string, Sprite> imageList = new Dictionary<string, Sprite>();
    public GameObject panelPrefab, imagePrefab, nameButtonPrefab, textPrefab;
    #endregion

    #region Define for message buff
    /// <summary>
    /// Channel currently shown; when channels are used, messages for any other slot call notice()
    /// on that channel.
    /// </summary>
    public int channelIdNow = -1;
    /// <summary>
    /// Ten parallel queues filled together by SendMsg and drained together by MsgBuffer; they must
    /// always be enqueued and dequeued in step so the fields of one message stay aligned.
    /// </summary>
    private Queue<string> msgBuffer = new Queue<string>();
    private Queue<Color> colorBuffer = new Queue<Color>();
    private Queue<MsgType> typeBuffer = new Queue<MsgType>();
    private Queue<string> nameBuffer = new Queue<string>();
    private Queue<Color> senderColorBuffer = new Queue<Color>();
    private Queue<int> channelIdBuffer = new Queue<int>();
    private Queue<Font> msgFontBuffer = new Queue<Font>();
    private Queue<FontStyle> msgFontStyleBuffer = new Queue<FontStyle>();
    private Queue<Font> nameFontBuffer = new Queue<Font>();
    private Queue<FontStyle> nameFontStyleBuffer = new Queue<FontStyle>();
    #endregion

    #region Auto assign
    [HideInInspector]
    public GameObject expressionPanel;
    [HideInInspector]
    public RectTransform contentSize;
    [HideInInspector]
    public SenderResize resizeHorizontal, resizeVertical;
    [HideInInspector]
    public ScrollController scrollBar;
    [HideInInspector]
    public RectTransform[] firstOfPanel;
    #endregion
    

    #region Define
    private int loadingCount = 0;
    private bool selfAdaptation = false;
    /// <summary>
    /// Fixed three slots, filled in Awake from children A, B and C.
    /// </summary>
    private ChannelController[] validChannel = new ChannelController[3];
    /// <summary>
    /// lastScrollValue remembers the previous frame's scroll value; timer counts unfocused seconds
    /// toward the fade.
    /// </summary>
    private float lastScrollValue = 0f, timer = 0f;
    private bool isDisappear = false;
    /// <summary>
    /// count, firstOfPanel and lastPanel are indexed by channel slot: live panel count, oldest
    /// removable panel, and newest panel used to place the next one.
    /// </summary>
    private int[] count;
    private Color senderDefaultColor;
    private Image senderImage;
    private InputField input;
    private CanvasGroup alphaAdjust;
    private RectTransform panelPos, anelPos;
    /// <summary>
    /// Set by the scroll controllers; while true, LateUpdate does not force the scroll value.
    /// </summary>
    public bool isDragging = false;
    private RectTransform sender;
    private RectTransform[] lastPanel;
    private Chat pChat;
    #endregion

    #region BuildIn Methods
    void Awake()
    {
        // Components are looked up by fixed hierarchy paths, so renaming or moving these children
        // breaks Awake.
        sender = GetComponent<RectTransform>();
        validChannel[0] = transform.Find("Activity/A").GetComponent<ChannelController>();
        validChannel[1] = transform.Find("Activity/B").GetComponent<ChannelController>();
        validChannel[2] = transform.Find("Activity/C").GetComponent<ChannelController>();
        resizeHorizontal = transform.Find("Activity/ResizeAreaHorizontal").GetComponent<SenderResize>();
        resizeVertical = transform.Find("Activity/ResizeAreaVertical").GetComponent<SenderResize>();
        contentSize = transform.Find("Activity/Scroll View A/Viewport/Content").GetComponent<RectTransform>();
        expressionPanel = transform.Find("ExpressionButton/ExpreesionPanel").gameObject;
        senderImage = GetComponent<Image>();
        input = GetComponentInChildren<InputField>();
        // The first child of the content acts as the template position for the first panel when no
        // channel is given.
        panelPos = contentSize.GetChild(0).GetComponent<RectTransform>();
        alphaAdjust = GetComponentInChildren<CanvasGroup>();
        // Arrays have three slots with channels and one without, so any slot index from a
        // channelId must stay inside that size.
        count = new int[useChannel ? 3 : 1];
        firstOfPanel = new RectTransform[useChannel ? 3 : 1];
        lastPanel = new RectTransform[useChannel ? 3 : 1];

        if (useChannel)
        {
            for (int i = 0; i < 3; i++)
            {
                // Channel ids 0 to 2 match their slot in validChannel.
                validChannel[i].id = i;
            }
        }
    }

    void Start()
    {
        // The coroutine starts here and keeps draining the message queues for the object's
        // lifetime.
        StartCoroutine(MsgBuffer());
        // Captured so the fade can restore the original colour.
        senderDefaultColor = senderImage.color;

        if (useImageCode)
        {
            // Codes that are not exactly four characters, or that repeat, are logged and skipped,
            // because SendMsg2 always reads exactly four characters after a '/'.
            for (int i = 0; i < imageCode.Length; i++)
            {
                if (image[i] != null)
                {
                    if (imageCode[i].Length == 4)
                    {
                        if (!imageList.ContainsKey(imageCode[i]))
                            imageList.Add(imageCode[i], image[i]);
                        else
                            Debug.LogError("Have same Image Code");
                    }
                    else
                        Debug.LogError("Please input 4 character");
                }
            }
        }
        else
        {
            for (int i = 0; i < image.Length; i++)
            {
                if (image[i] != null)
                {
                    // Zero-pads the index to four digits, e.g. 7 gives "0007" and 42 gives "0042";
                    // indices of 10000 or more get no key.
                    if (i < 10)
                        imageList.Add("000" + i, image[i]);
                    else if (i < 100)
                        imageList.Add("00" + i, image[i]);
                    else if (i < 1000)
                        imageList.Add("0" + i, image[i]);
                    else if (i < 10000)
                        imageList.Add("" + i, image[i]);
                }
            }
        }

        selfAdaptation = useSelfAdaptation;
        pChat = transform.parent.GetComponent<Chat>();
		// Chooses one of two placeholder texts depending on whether the user's level exceeds 15.
		input.transform.FindChild("Placeholder").GetComponent<Text>().text = DataPort.user.data.lv > 15 ? "点击输入，上限50字" : "团队达15级后才可发言";

        if (DataPort.chat.worldChat != null && DataPort.chat.worldChat.Count > 0) {
            for (int i = 0; i < DataPort.chat.worldChat.Count; i++) {
                // The stored name is split on commas; element 1 is compared with the user's uid to
                // mark the player's own messages, and the full name string is passed on.
                string[] str3 = DataPort.chat.worldChat[i].name.ToArray(',', true, true);
                pChat.ReceivedWorld(str3[1] == "" + DataPort.user.data.uid, DataPort.chat.worldChat[i].name, DataPort.chat.worldChat[i].msg, true);
            }            
        }

        if (DataPort.chat.sysChat != null && DataPort.chat.sysChat.Count > 0) {
            for (int i = 0; i < DataPort.chat.sysChat.Count; i++) {
                pChat.ReceivedSys(DataPort.chat.sysChat[i].msg);
            }
        }
    }

    void LateUpdate()
    {
        // Keeps the cap at no less than 2.
        if (msgMaxCount <= 1)
        {
            msgMaxCount = 2;
        }

        input.characterLimit = inputMaxLength;

        if (scrollBar != null)
        {
            // Once the scroll value is 0 and no drag is active, it is forced back to 0 every
            // frame, so new panels do not move it; scrolling away gives a nonzero value and
            // releases the hold.
            if (lastScrollValue == 0f && !isDragging)
            {
                scrollBar.scroll.value = 0f;
            }

            lastScrollValue = scrollBar.scroll.value;
        }

        if (isDisappear)
        {
            // Exponential approach: each frame closes 5*deltaTime of the gap, e.g. alpha 1,
            // minAlpha 0.15, deltaTime 0.02 gives 1 + (0.15 - 1) * 0.1 = 0.915.
            alphaAdjust.alpha = Mathf.Lerp(alphaAdjust.alpha, minAlpha, 5f * Time.deltaTime);
            // Only the alpha of the background colour fades; its RGB stays the same.
            senderImage.color = Color.Lerp(senderImage.color, new Color(senderImage.color.r, senderImage.color.g, senderImage.color.b, minAlpha), 5f * Time.deltaTime);
            alphaAdjust.blocksRaycasts = touchWhenDisappear ? true : false;
        }
        else
        {
            // Leaving the faded state restores full opacity at once, with no fade-in.
            alphaAdjust.alpha = 1f;
            senderImage.color = senderDefaultColor;
            alphaAdjust.blocksRaycasts = true;
        }

        if (canDisappear)
        {
            if (!isDisappear && !input.isFocused)
            {
                // The timer runs only while the sender is visible and the input is unfocused.
                timer += Time.deltaTime;

                if (timer >= disappearTime)
                {
                    // Subtracting keeps the overshoot, e.g. disappearTime 5 and timer 5.01 leave
                    // 0.01.
                    timer -= disappearTime;
                    isDisappear = true;
                }
            }
            else if (input.isFocused)
            {
                // Focusing the input cancels the fade and restarts the countdown.
                timer = 0f;
                isDisappear = false;
            }
        }
        else
        {
            // With fading disabled, alpha and colour are held at their defaults every frame.
            timer = 0f;
            alphaAdjust.alpha = 1f;
            senderImage.color = senderDefaultColor;
        }

        if (useChannel)
        {
            for (int i = 0; i < 3; i++)
            {
                // Removes at most one panel per channel per frame, and only while a first-panel
                // reference is held; in this class that reference is set again only when a
                // channel's count is 0 in SendMsg2.
                if (count[i] > msgMaxCount)
                {
                    if (firstOfPanel[i] != null)
                    {
                        // DestroyImmediate removes the object within this frame instead of at the
                        // end of it.
                        DestroyImmediate(firstOfPanel[i].gameObject);
                        firstOfPanel[i] = null;
                        count[i]--;
                    }
                }
            }
        }
        else
        {
            if (count[0] > msgMaxCount)
            {
                if (firstOfPanel[0] != null)
                {
                    DestroyImmediate(firstOfPanel[0].gameObject);
                    firstOfPanel[0] = null;
                    count[0]--;
                }
            }
        }
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Shows or hides the four input-related children together.
    /// </summary>
    public void setInput(bool isShow) {
        if (transform != null) {
            transform.FindChild("InputField").gameObject.SetActive(isShow);
            transform.FindChild("ExpressionButton").gameObject.SetActive(isShow);
            transform.FindChild("SendButton").gameObject.SetActive(isShow);
            transform.FindChild("SendWorld").gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// 发送世界消息
    /// </summary>
    public void OnSendClick()
    {
        // Players below level 15 cannot send; the attempt is only logged.
        if (DataPort.user.data.lv < 15) {
            Debug.Log("团队达15级后才可发言");
            return;
        }
        string msg = input.text;
        if (string.IsNullOrEmpty(msg)) {
            Debug.Log("不能发送空信息");
            return;
        }
        if (useWordShield)
        {
            // Replacements run in wordList order, so text inserted by one entry can be matched by
            // a later entry.
            for (int i = 0; i < wordList.Length; i++)
            {
                msg = msg.Replace(wordList[i], wordOfReplace);
            }
        }

        // The text is only handed to Chat.sendWorld under selfName; it is not rendered here and
        // the input is not cleared.
        pChat.sendWorld(selfName, msg, false, null);
    }

    public void OnInputExpressionClick()
    {
        if (expressionPanel != null)
        {
            // Toggles the emoji panel against its current hierarchy-active state.
            expressionPanel.SetActive(!expressionPanel.activeInHierarchy);
        }
    }

    public bool IsSelfAdaptation()
    {
        return selfAdaptation;
    }
    #endregion

    #region Local Methods

    public void ToActivateField()
    {
        input.ActivateInputField();
    }

    /// <summary>
    /// Restarts the fade countdown and shows the sender again; the scroll controllers call this on
    /// every drag.
    /// </summary>
    public void ActivateMsgSender()
    {
        timer = 0f;
        isDisappear = false;
    }

    /// <summary>
    /// Only queues the message; MsgBuffer renders it later, at most one message per frame.
    /// </summary>
    public void SendMsg(string msg, Color msgColor, MsgType type, string name, Color senderColor, int channelId = -1, Font msgFont = null, FontStyle msgFontStyle = FontStyle.Normal, Font nameFont = null, FontStyle nameFontStyle = FontStyle.Normal)
    {
        msgBuffer.Enqueue(msg);
        colorBuffer.Enqueue(msgColor);
        typeBuffer.Enqueue(type);
        nameBuffer.Enqueue(name);
        senderColorBuffer.Enqueue(senderColor);
        channelIdBuffer.Enqueue(channelId);
        msgFontBuffer.Enqueue(msgFont);
        msgFontStyleBuffer.Enqueue(msgFontStyle);
        nameFontBuffer.Enqueue(nameFont);
        nameFontStyleBuffer.Enqueue(nameFontStyle);
    }

    /// <summary>
    /// Checks the queue and then waits for the end of the frame, so a burst of N messages takes N
    /// frames to display.
    /// </summary>
    private IEnumerator MsgBuffer()
    {
        while (true)
        {
            if (msgBuffer.Count != 0)
            {
                SendMsg2(msgBuffer.Dequeue(), colorBuffer.Dequeue(), typeBuffer.Dequeue(), nameBuffer.Dequeue(), senderColorBuffer.Dequeue(), channelIdBuffer.Dequeue(), msgFontBuffer.Dequeue(), msgFontStyleBuffer.Dequeue(), nameFontBuffer.Dequeue(), nameFontStyleBuffer.Dequeue());
            }
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Builds one message panel: places it below the channel's last panel, trims the channel to
    /// msgMaxCount, then fills the panel with name button, text and emoji pieces.
    /// </summary>
    private void SendMsg2(string msg, Color msgColor, MsgType type, string name, Color senderColor, int channelId = -1, Font msgFont = null, FontStyle msgFontStyle = FontStyle.Normal, Font nameFont = null, FontStyle nameFontStyle = FontStyle.Normal)
    {
        if (!string.IsNullOrEmpty(msg))
        {
            // A channelId of -1 uses slot 0 for counters and panel references.
            int index = channelId == -1 ? 0 : channelId;
            RectTransform tempPos = channelId == -1 ? panelPos : validChannel[channelId].panelPos;
            StringBuilder sb = new StringBuilder();

            // Messages for a slot other than the one shown make that channel call notice().
            if (useChannel && index != channelIdNow)
            {
                validChannel[index].notice();
            }

            RectTransform newPanel = Instantiate(panelPrefab).GetComponent<RectTransform>();
            MsgPanel comp = newPanel.GetComponent<MsgPanel>();

            comp.newLinePosOffset = this.newLineOffset;
            comp.channelId = channelId;
            comp.type = type;
            comp.sender = sender;
            // worldPositionStays is false, so the panel keeps its local layout under the parent;
            // its size is copied from the template position.
            newPanel.SetParent(tempPos.parent, false);
            comp.panelPos = tempPos;
            newPanel.sizeDelta = tempPos.sizeDelta;
            comp.contentSize = channelId == -1 ? contentSize : validChannel[channelId].contentSize;
            // The first panel takes the template's position; each later panel sits below the
            // previous one by that panel's MsgPanel height, e.g. previous at y = -100 with height
            // 40 gives y = -140.
            if (count[index] == 0)
            {
                firstOfPanel[index] = newPanel;
                newPanel.anchoredPosition3D = tempPos.anchoredPosition3D;
            }
            else
            {
                newPanel.anchoredPosition3D = lastPanel[index].anchoredPosition3D - new Vector3(0f, lastPanel[index].GetComponent<MsgPanel>().height);
                comp.lastPanel = lastPanel[index].GetComponent<MsgPanel>();
            }
            // The count is raised before the cap check, so the oldest panel is destroyed the
            // moment the new one pushes the total over msgMaxCount.
            count[index]++;

            if (count[index] > msgMaxCount && firstOfPanel[index] != null)
            {
                DestroyImmediate(firstOfPanel[index].gameObject);
                firstOfPanel[index] = null;
                count[index]--;
            }

            // Recorded after trimming so the next message is placed below this one.
            lastPanel[index] = newPanel;
            
            // mTemp is an unparented Text used only to measure character widths in the message
            // font; it is destroyed after the loop.
            char[] msgChar = msg.ToCharArray();
            float newLineOffset = 0f;
            float posOffset = 0f;
            StringBuilder tempChar = new StringBuilder();
            Text mTemp = Instantiate(textPrefab).GetComponent<Text>();
            if (msgFont != null)
                mTemp.font = msgFont;
            mTemp.fontStyle = msgFontStyle;

            // Only user messages get a name button and a ": " separator; their widths seed
            // posOffset, so the first line wraps earlier.
            if (type == MsgType.UserMsg || type== MsgType.OthersUserMsg)
            {
                // Name button
                posOffset += CreateNameButton(senderColor, name, newPanel, nameFont, nameFontStyle, index).sizeDelta.x;
				posOffset += CreateText (msgColor, ": ", newPanel, null, FontStyle.Normal, index).preferredWidth;
            }
            // Newline characters are skipped: they are neither rendered nor used to start a new
            // line.
            for (int i = 0; i < msgChar.Length; i++)
            {
                if (!string.IsNullOrEmpty(msgChar[i].ToString()))
                {
                    if (msgChar[i] != '\n')
                    {
                        // Self-adapting branch: each character becomes its own Text and emoji
                        // codes become images, with no width tracking.
                        if (selfAdaptation)
                        {
                            if (msgChar[i] == '/')
                            {
                                // Check bounds
                                if (i + 4 < msgChar.Length)
                                {
                                    // The four characters after '/' form the lookup key, e.g.
                                    // "/0007hi" gives "0007"; on a match with a sprite, i skips
                                    // the code and an image is emitted instead.
                                    sb.Append(msgChar[i + 1]).Append(msgChar[i + 2]).Append(msgChar[i + 3]).Append(msgChar[i + 4]);
                                    
                                    if (imageList.ContainsKey(sb.ToString()))
                                    {
                                        Sprite tempSprite;
                                        imageList.TryGetValue(sb.ToString(), out tempSprite);
                                        if (tempSprite != null)
                                        {
                                            i += 4;
                                            CreateImage(tempSprite, newPanel,index);
                                        }
                                    }
                                    else
                                    {
                                        // Unknown codes render only the '/'; the following
                                        // characters are handled by their own iterations.
                                        CreateText(msgColor, msgChar[i], newPanel, msgFont, msgFontStyle, index);
                                    }

                                    // sb is cleared so the next '/' builds a fresh key.
                                    sb.Remove(0, sb.Length);
                                }
                                else
                                {
                                    CreateText(msgColor, msgChar[i], newPanel, msgFont, msgFontStyle, index);
                                }
                            }
                            else
                            {
                                CreateText(msgColor, msgChar[i], newPanel, msgFont, msgFontStyle, index);
                            }
                        }
                        else
                        {
                            // Manual-wrap branch: characters collect in tempChar while posOffset
                            // adds each measured width. When posOffset reaches the sender width
                            // minus (panelWidthOffset + newLineOffset), the pending chunk is
                            // flushed as one Text and posOffset restarts at 0. Example: width 600
                            // breaks the first line at 562 and later lines at 557.5.
                            if (msgChar[i] == '/')
                            {
                                // Check bounds
                                if (i + 4 < msgChar.Length)
                                {
                                    sb.Append(msgChar[i + 1]).Append(msgChar[i + 2]).Append(msgChar[i + 3]).Append(msgChar[i + 4]);
                                    if (imageList.ContainsKey(sb.ToString()))
                                    {
                                        Sprite tempSprite;
                                        imageList.TryGetValue(sb.ToString(), out tempSprite);
                                        if (tempSprite != null)
                                        {
                                            i += 4;
                                            // Pending text is flushed before the image so the
                                            // pieces keep their order.
                                            if (!string.IsNullOrEmpty(tempChar.ToString()))
                                            {
                                                CreateText(msgColor, tempChar.ToString(), newPanel, msgFont, msgFontStyle, index);
                                                tempChar.Remove(0, tempChar.Length);
                                            }

                                            // The image width counts toward the current line like
                                            // text.
                                            posOffset += CreateImage(tempSprite, newPanel, index).sizeDelta.x;

                                            if (posOffset >= sender.sizeDelta.x - (panelWidthOffset + newLineOffset))
                                            {
                                                posOffset = 0f;
                                                newLineOffset = this.newLineOffset;
                                                
                                                // If the image overflowed the line, whatever is
                                                // pending is flushed and the next line starts.
                                                CreateText(msgColor, tempChar.ToString(), newPanel, msgFont, msgFontStyle, index);
                                                tempChar.Remove(0, tempChar.Length);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        mTemp.text = msgChar[i].ToString();
                                        posOffset += mTemp.preferredWidth;

                                        if (posOffset >= sender.sizeDelta.x - (panelWidthOffset + newLineOffset))
                                        {
                                            posOffset = 0f;
                                            newLineOffset = this.newLineOffset;
                                            
                                            CreateText(msgColor, tempChar.ToString(), newPanel, msgFont, msgFontStyle, index);
                                            tempChar.Remove(0, tempChar.Length);
                                        }

                                        // The character that triggered a wrap is appended after
                                        // the flush, so it opens the new chunk.
                                        tempChar.Append(msgChar[i]);
                                    }


                                    sb.Remove(0, sb.Length);
                                }
                                else
                                {
                                    mTemp.text = msgChar[i].ToString();
                                    posOffset += mTemp.preferredWidth;

                                    if (posOffset >= sender.sizeDelta.x - (panelWidthOffset + newLineOffset))
                                    {
                                        posOffset = 0f;
                                        newLineOffset = this.newLineOffset;
                                        
                                        CreateText(msgColor, tempChar.ToString(), newPanel, msgFont, msgFontStyle, index);
                                        tempChar.Remove(0, tempChar.Length);
                                    }

                                    tempChar.Append(msgChar[i]);
                                }
                            }
                            else
                            {
                                mTemp.text = msgChar[i].ToString();
                                posOffset += mTemp.preferredWidth;

                                if (posOffset >= sender.sizeDelta.x - (panelWidthOffset + newLineOffset))
                                {
                                    posOffset = 0f;
                                    newLineOffset = this.newLineOffset;
                                    
                                    CreateText(msgColor, tempChar.ToString(), newPanel, msgFont, msgFontStyle, index);
                                    tempChar.Remove(0, tempChar.Length);
                                }
                                tempChar.Append(msgChar[i]);
                            }
                        }
                    }
                }
            }
            // The measuring Text is no longer needed once all widths have been taken.
            DestroyImmediate(mTemp.gameObject);

            // Flushes the last partial line.
            if (!string.IsNullOrEmpty(tempChar.ToString()))
            {
                CreateText(msgColor, tempChar.ToString(), newPanel, msgFont, msgFontStyle, index);
            }
            
            // Only the player's own messages clear the input field.
            if (type == MsgType.UserMsg)
                input.text = string.Empty;
        }
        
        // Runs even when msg is empty, so the input keeps focus after the player sends.
        if (type == MsgType.UserMsg)
            input.ActivateInputField();
    }
    #endregion

    #region Create Text and Image and NameButton
    /// <summary>
    /// The channel's scroll view is switched on while the Text is created so its preferred size can
    /// be read, then put back to its earlier state.
    /// </summary>
    private Text CreateText(Color msgColor, char msgChar, RectTransform msgPanel, Font font, FontStyle fs, int channelId, bool toParent = true)
    {
        bool isActive = validChannel[channelId].scrollView.activeInHierarchy;
        validChannel[channelId].scrollView.SetActive(true);

        Text newText = Instantiate(textPrefab).GetComponent<Text>();
        if (font != null)
            newText.font = font;
        newText.fontStyle = fs;
        // Font size is fixed at 25, overriding the prefab.
        newText.fontSize = 25;
        newText.color = msgColor;
        newText.text = msgChar.ToString();

        if (toParent)
            newText.transform.SetParent(msgPanel, false);

        Vector2 tempVector = newText.rectTransform.anchoredPosition3D;
        newText.rectTransform.anchoredPosition3D = new Vector3(tempVector.x, tempVector.y, 0f);
        // Each piece is sized exactly to its text, so later pieces and panel heights can rely on
        // its width and height.
        newText.rectTransform.sizeDelta = new Vector2(newText.preferredWidth, newText.preferredHeight);

        validChannel[channelId].scrollView.SetActive(isActive);

        return newText;
    }
    /// <summary>
    /// String overload used for whole chunks, the ": " separator and flushed lines; it behaves the
    /// same as the char overload.
    /// </summary>
    private Text CreateText(Color msgColor, string msgStr, RectTransform msgPanel, Font font, FontStyle fs, int channelId, bool toParent = true)
    {
        bool isActive = validChannel[channelId].scrollView.activeInHierarchy;
        validChannel[channelId].scrollView.SetActive(true);

        Text newText = Instantiate(textPrefab).GetComponent<Text>();
        if (font != null)
            newText.font = font;
        newText.fontStyle = fs;
        newText.fontSize = 25;
        newText.color = msgColor;
        newText.text = msgStr;

        if (toParent)
            newText.transform.SetParent(msgPanel, false);

        Vector2 tempVector = newText.rectTransform.anchoredPosition3D;
        newText.rectTransform.anchoredPosition3D = new Vector3(tempVector.x, tempVector.y, 0f);
        newText.rectTransform.sizeDelta = new Vector2(newText.preferredWidth, newText.preferredHeight);

        validChannel[channelId].scrollView.SetActive(isActive);

        return newText;
    }
    /// <summary>
    /// Creates an emoji image under the panel, with the same temporary activation of the scroll
    /// view as CreateText.
    /// </summary>
    private RectTransform CreateImage(Sprite sprite, RectTransform msgPanel, int channelId)
    {
        bool isActive = validChannel[channelId].scrollView.activeInHierarchy;
        validChannel[channelId].scrollView.SetActive(true);

        GameObject newImage = Instantiate(imagePrefab);
        newImage.transform.SetParent(msgPanel, false);
        Image newImageImage = newImage.GetComponent<Image>();
        newImageImage.sprite = sprite;

        Vector2 tempVector = newImageImage.rectTransform.anchoredPosition3D;
        // The image keeps its x and y but gets a z of 1.
        newImageImage.rectTransform.anchoredPosition3D = new Vector3(tempVector.x, tempVector.y, 1f);
        validChannel[channelId].scrollView.SetActive(isActive);

        return newImageImage.GetComponent<RectTransform>();
    }
    /// <summary>
    /// The name string is split on commas: element 0 is the displayed name and element 1 is the uid
    /// given to the click handler.
    /// </summary>
    private RectTransform CreateNameButton(Color senderColor, string name, RectTransform msgPanel, Font font, FontStyle fs, int channelId)
    {
        string[] temp = name.ToArray(',', true, true);

        bool isActive = validChannel[channelId].scrollView.activeInHierarchy;
        validChannel[channelId].scrollView.SetActive(true);

        Image newButton = Instantiate(nameButtonPrefab).GetComponent<Image>();
        newButton.transform.GetComponent<ChatNameHandler>().uid = temp[1];
        newButton.transform.GetComponent<ChatNameHandler>().tip = pChat.tip;
        newButton.transform.SetParent(msgPanel, false);
        Text newText = newButton.GetComponentInChildren<Text>();
        if (font != null)
            newText.font = font;
        newText.fontStyle = fs;
        newText.fontSize = 25;
        newText.color = senderColor;
        newText.text = temp[0];

        Vector2 tempVector = newText.rectTransform.anchoredPosition3D;
        newButton.rectTransform.anchoredPosition3D = new Vector3(tempVector.x, tempVector.y, 1f);
        // Button width is the text's preferred width plus nameExtraSpace, e.g. 80 + 25 = 105; its
        // height stays as in the prefab.
        newButton.rectTransform.sizeDelta = new Vector2(newText.preferredWidth + nameExtraSpace, newButton.rectTransform.sizeDelta.y);
        // The child text keeps its width but takes its preferred height.
        newButton.transform.FindChild("Text").rectTransform().sizeDelta = new Vector2(newButton.transform.FindChild("Text").rectTransform().sizeDelta.x, newText.preferredHeight);
        validChannel[channelId].scrollView.SetActive(isActive);
        return newButton.GetComponent<RectTransform>();
    }
    #endregion
}
