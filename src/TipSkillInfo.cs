/*
 * Skill tooltip. UpdateUI fills in the skill name, level and text, and places the frame at the
 * given position. After 0.05 s a coroutine sizes the frame to its text, keeps it inside the canvas
 * and fades it in. The frame only appears while status is 1, which Show(vo) sets and Hide resets,
 * so a Hide during the delay keeps it hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TipSkillInfo : UIDataController<TipSkillInfoVo>
{
    [SerializeField]
    private GameObject main;
    [SerializeField]
    private Text txtSkillName;
    [SerializeField]
    private Text txtLv;
    [SerializeField]
    private Text txtContent;
    [SerializeField]
    private Text txtNextInfo;
    [SerializeField]
    private RectTransform rectBg;

    private Vector3 posFrame;
    /// <summary>
    /// 0 未显示
    /// 1 显示完成
    /// </summary>
    private int status = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Level 0 shows the unlock level from the type-0 skill-open row with the same sort. A level at
    /// or above the SKILL_LV_DATA config value shows text 12050. Other levels show the role level
    /// needed for the next level, plus the current and next-level info.
    /// </summary>
    public override void UpdateUI()
    {
        base.UpdateUI();
        txtSkillName.text = Data.uSkill.BSkill.name;
        txtLv.text = "L" + Data.uSkill.lv;
        if (Data.uSkill.lv == 0)
        { // 未开启
            Base_skill_open temp = DataPort.pet.ListBaseSkillOpen.Find((d) => { return d.sort == Data.uSkill.BSkill.sort && d.type == 0; });
            
            if (temp != null)
            {
                txtNextInfo.text = "(" + Language.Get(12049, new string[] { temp.lv.ToString() }) + ")";

                User_skill temp2 = Data.uSkill.Copy();
                temp2.lv = 1;

                txtContent.text = Data.uSkill.Info;
            }
        }
        else if (Data.uSkill.lv >= DataPort.gameConfig.GetIntValue(GameConfigName.SKILL_LV_DATA, 0))
        {   // 最高等级
            txtNextInfo.text = Language.Get(12050);
            txtContent.text = Data.uSkill.Info;
        }
        else
        {
            Base_skill_lv temp = DataPort.pet.ListBaseSkillLv.Find((d) => { return d.lv == data.uSkill.lv + 1 && d.sort == Data.uSkill.BSkill.sort; });
            if (temp != null)
            {
                txtNextInfo.text = "(" + Language.Get(12051, new string[] { temp.roleLv.ToString() }) + ")";

                User_skill temp2 = Data.uSkill.Copy();
                ++temp2.lv;

                txtContent.text =Language.Get(12052, new string[] { Data.uSkill.Info, temp2.Info });
            }
        }

        posFrame = data.position;
        rectBg.position = posFrame;

        // Resizing is delayed so the text components have updated their sizes first.
        Invoke("UpdateUIBgRect", 0.05f);
    }

    public void Show()
    {
        this.main.GetComponent<CanvasGroup>().alpha = 1;
    }

    public void Show(TipSkillInfoVo vo)
    {
        status = 1;
        this.Data = vo;
    }

    /// <summary>
    /// Cancels a pending resize, moves the frame far off-screen, hides it and resets status.
    /// </summary>
    public void Hide()
    {
        if (IsInvoking("UpdateUIBgRect"))
            CancelInvoke("UpdateUIBgRect");

        StopCoroutine(UpdateUIBgRect2());
        Vector2 size = rectBg.sizeDelta;
        Canvas canvas = GetComponentInParent<Canvas>();
        Vector2 canvasSize = canvas.transform.rectTransform().sizeDelta;

        rectBg.anchoredPosition = new Vector2(-999, 999);
        this.main.GetComponent<CanvasGroup>().alpha = 0;

        status = 0;
    }

    /// <summary>
    /// 根据文本大小调整底板大小.修改底板大小适应文本
    /// </summary>
    private void UpdateUIBgRect()
    {
        StartCoroutine(UpdateUIBgRect2());
    }

    /// <summary>
    /// Width is the name and level widths plus 100, with a minimum of 350. The coroutine then waits
    /// a frame so the content text can lay out before the height is set to its height plus 150. The
    /// frame is then raised by half that height plus 60.
    /// </summary>
    IEnumerator UpdateUIBgRect2()
    {
        float sizeX = this.txtSkillName.rectTransform.sizeDelta.x + this.txtLv.rectTransform.sizeDelta.x + 100;
        sizeX = sizeX > 350 ? sizeX : 350;
        Vector2 sizeBg = rectBg.sizeDelta;
        sizeBg.x = sizeX;
        this.rectBg.sizeDelta = sizeBg;

        yield return null;

        Vector2 sizeBg1 = rectBg.sizeDelta;
        sizeBg1.y = this.txtContent.rectTransform.sizeDelta.y + 150;
        this.rectBg.sizeDelta = sizeBg1;
        this.rectBg.AddAnchorPositionY(this.rectBg.sizeDelta.y * 0.5f + 60);

        if (status != 0)
        {
            // 避免底框超过画布
            Vector2 v = rectBg.anchoredPosition;
            Canvas canv = GetComponentInParent<Canvas>();
            Vector2 vCanv = canv.transform.rectTransform().sizeDelta;

            // Keeps the frame within half the canvas size on each side. For example, with a
            // 1280-wide canvas, a 400-wide frame at x = -500 is moved to x = -440.
            if (sizeBg.x / 2 - v.x > vCanv.x / 2)
            {
                v.x = sizeBg.x / 2 - vCanv.x / 2;
                rectBg.anchoredPosition = v;
            }
            else if (sizeBg.x / 2 + v.x > vCanv.x / 2)
            {
                v.x = vCanv.x / 2 - sizeBg.x / 2;
                rectBg.anchoredPosition = v;
            }

            if (sizeBg1.y / 2 - v.y > vCanv.y / 2)
            {
                v.y = sizeBg1.y / 2 - vCanv.y / 2;
                rectBg.anchoredPosition = v;
            }
            else if (sizeBg1.y / 2 + v.y > vCanv.y / 2)
            {
                v.y = vCanv.y / 2 - sizeBg1.y / 2;
                rectBg.anchoredPosition = v;
            }

            Show();
        }
    }
}

public class TipSkillInfoVo
{
    /// <summary>
    /// Canvas-space position where the tooltip frame is placed.
    /// </summary>
    public Vector3 position;
    public User_skill uSkill;
}
