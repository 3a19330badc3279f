/*
 * Shows world chat as a banner that scrolls and then hides itself. Open loads one instance from an
 * asset bundle into the static field, hidden. After that, each world message or horn message
 * restarts the ScrollText coroutine. ScrollText sets a target height one line up every few
 * seconds, and Update eases the content toward it. Horn messages set isHorn, which blocks world
 * messages until the scroll ends or the object is disabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChatWorldScroll : MonoBehaviour
{
    [SerializeField]
    private Text txtName;

    [SerializeField]
    private Text txtContent;

    [SerializeField]
    private Transform traContent;

    [SerializeField]
    private RectTransform rectContent;

    string strContent = string.Empty;

    /// <summary>
    /// Target y for the easing in Update. The value -1 means no move is pending. Real targets start
    /// from initY 14 and go up in steps of 36, so they never reach -1.
    /// </summary>
    float positionY = -1;
    
    float scrollTime = 5f;

    float ySpacing = 36f;

    float initY = 14f;

    int scrollNum;

    bool isHorn = false;

    bool isHide = false;

    /// <summary>
    /// Height of one line, used to count how many scroll steps the content needs.
    /// </summary>
    float initHeight = 34;

    public static ChatWorldScroll instance = null;

    public static void Open()
    {
        if (instance == null)
        {
            // Loading is asynchronous, so instance stays null, and messages are dropped, until the
            // bundle has loaded.
            AppLoad.LoadAsset("town/ui", "ChatworldScroll", () =>
            {
                GameObject obj = LoadManager.GetBundleAsset<GameObject>("town/ui", "ChatworldScroll");
                obj = Instantiate(obj);
                instance = obj.GetComponent<ChatWorldScroll>();
                instance.gameObject.SetActive(false);
                instance.transform.SetParent(UIController.instance.canvasMain.transform, false);
            });
        }
    }
    
    private void Awake()
    {
        DataPort.chat.onReceivedWorld += OnReceivedWorld;
    }

    /// <summary>
    /// 收到消息
    /// </summary>
    void OnReceivedWorld(string _name, string _msg)
    {
        // Messages are dropped while the banner is hidden by SetScrollShowHide, while chat is not
        // open, or while a horn message is showing.
        if (isHide) return;

        if (!OpenFunc.IsOpen(BtnFuncCellType.l聊天))
        {
            return;
        }

        if (isHorn) return;

        if (instance == null) //没有这个对象啊
        {
            return;
        }

        instance.gameObject.SetActive(true);

        if (gameObject != null)
        {
            // Any running scroll is stopped so the new message starts again from the top.
            StopAllCoroutines();
        }

        positionY = -1;
        txtName.text = GetName(_name) + ":";
        txtContent.text = _msg;

        traContent.SetLocalPositionY(initY);
        StartCoroutine(ScrollText());
    }

    public void SetHorn(string _name, string _msg)
    {
        if (isHide) return;

        if (!OpenFunc.IsOpen(BtnFuncCellType.l聊天))
        {
            return;
        }

        if (instance == null) //没有这个对象啊
        {
            return;
        }

        instance.gameObject.SetActive(true);

        isHorn = true;
        if (gameObject != null)
        {
            StopAllCoroutines();
        }

        positionY = -1;
        txtName.text = GetName(_name) + ":";

        // Horn text is wrapped in a colour tag so it stands apart from world messages.
        txtContent.text = "<color=#ffff3a>" + _msg + "</color>";

        traContent.SetLocalPositionY(initY);
        StartCoroutine(ScrollText());
    }

    public void OnShowUserSend(string _name, string _msg)
    {
        OnReceivedWorld(_name, _msg);
    }

    IEnumerator ScrollText()
    {
        // Waits 0.1 s so the content height reflects the new text. Height 110 with line height 34
        // gives 3 steps after truncation.
        yield return new WaitForSeconds(0.1f);
        scrollNum = (int)(rectContent.rect.height / initHeight);

        while (scrollNum > 0)
        {
            // Each step waits scrollTime (5 s) and then sets a target one line (36) higher.
            yield return new WaitForSeconds(scrollTime);
            positionY = traContent.localPosition.y + ySpacing;
            scrollNum--;
        }

        // After the last line has been shown for scrollTime, the horn block is released and the
        // banner hides.
        yield return new WaitForSeconds(scrollTime);
        isHorn = false;

        this.gameObject.SetActive(false);
        yield return null;
    }

    public void SetScrollShowHide(bool _type)
    {

        // While scroll steps remain, the banner follows the requested visibility. Otherwise it can
        // only be hidden. isHide blocks new messages while hidden.
        if (scrollNum > 0)
        {
            this.gameObject.SetActive(_type);
        }
        else if (!_type)
        {
            this.gameObject.SetActive(false);
        }
        isHide = !_type;
    }

    void Update()
    {
        if (positionY > -1)
        {
            // Each frame moves the content by 2 × deltaTime of the remaining distance, and snaps
            // to the target once within 1 unit.
            if (Mathf.Abs(traContent.localPosition.y - positionY) <= 1)
            {
                traContent.SetLocalPositionY(positionY);
                positionY = -1;
            }
            else
            {
                float oriY = traContent.localPosition.y;
                traContent.SetLocalPositionY((positionY - oriY) * 2 * Time.deltaTime + oriY);
            }
        }
    }

    string GetName(string _name)
    {
        // The display name is the last element taken from the sender string.
        string[] strName = _name.ToArray();
        int strNameLength = strName.Length;
        return strName[strNameLength - 1];
    }

    private void OnDisable()
    {
        // Deactivation stops ScrollText, so the horn block is released here.
        isHorn = false;
    }

    private void OnDestroy()
    {
        // The static instance is cleared so a later Open loads a new one.
        StopAllCoroutines();
        DataPort.chat.onReceivedWorld -= OnReceivedWorld;
        instance = null;
    }
}
