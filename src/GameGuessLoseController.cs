/*
 * Fills a result panel from the dictionary in Data. Two bools toggle the round and target images,
 * an int picks the result sprite, an int total fills the text, and the "awards" string fills the
 * first cell list. When "addAwards" is present, the second list gets that string with its
 * "#0"/"#1" suffixes removed. That list's new-cell callback re-reads the raw entries so each
 * cell's suffix picks its caption. The background height follows how many lists are shown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameGuessLoseController : UIViewController<Dictionary<string, object>>
{
    [SerializeField]
    private Image img_round;
    [SerializeField]
    private Image img_target;
    [SerializeField]
    private Image img_reuslt;
    [SerializeField]
    private Text txt_result;
    [SerializeField]
    private Sprite[] spr_reuslt;
    [SerializeField]
    private CellItemList[] listItem;
    [SerializeField]
    private RectTransform transformBg;
    [SerializeField]
    private AudioClip[] sounds;

    protected override void Awake()
    {
        base.Awake();
        // Registered in Awake, so every cell these lists create afterwards passes through these
        // callbacks.
        listItem[0].newObjCB += OnCellNewObjectCalllBackUp;
        listItem[1].newObjCB += OnCellNewObjectCalllBack;
    }
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// Runs for each cell of the first list; the empty lambdas replace any pointer handlers, so
    /// these cells ignore presses and clicks.
    /// </summary>
    private void OnCellNewObjectCalllBackUp(GameObject arg1, CommonCell comCell, int arg3)
    {
        comCell.onPointerDown = (_dObj) => { };
        comCell.onPointerUp = (_dObj) => { };
        comCell.onPointerExit = (_dObj) => { };
        comCell.onPointerClick = (_dObj) => { };
    }
    /// <summary>
    /// Runs for each cell of the second list; num is the cell's index and lines up with the same
    /// position in the comma-split raw "addAwards" string.
    /// </summary>
    private void OnCellNewObjectCalllBack(GameObject _parent, CommonCell comCell, int num)
    {
        comCell.onPointerDown = (_dObj) => { };
        comCell.onPointerUp = (_dObj) => { };
        comCell.onPointerExit = (_dObj) => { };
        comCell.onPointerClick = (_dObj) => { };
        // worldPositionStays is false, so the cell takes the local layout of the "contParent"
        // child.
        comCell.transform.SetParent(_parent.transform.FindChild("contParent"), false);
        GameObject txt = _parent.transform.Find("contTxt").gameObject;
        Text txtTarget = txt.GetComponentInChildren<Text>();
        if (Data.ContainsKey("addAwards"))
        {
            string txts = (string)Data["addAwards"];
            // Example: "a#0,b#1" splits to ["a#0","b#1"]; for num 1 param1 is "1", so the caption
            // becomes text 23155.
            string[] result = txts.ToArray(',', true, true);
            if (num < result.Length)
            {
                string param = result[num];
                string style = param.Split('#')[0];
                string param1 = param.Split('#')[1];
                // A suffix other than "0" or "1" leaves the caption as it was.
                if (param1 == "0")
                {
                    txtTarget.text = Language.Get(23154);
                }
                else if (param1 == "1")
                {
                    txtTarget.text = Language.Get(23155);
                }
            }

        }

    }
    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
    }
    public override void UpdateUI()
    {
        base.UpdateUI();
        Common.SoundManager.I.PlayKeySound2D(sounds[0]);
        // Data must hold bools under "round" and "keep", ints under "result" and "total", and a
        // string under "awards"; a missing key or another type throws here.
        img_round.gameObject.SetActive((bool)(Data["round"]));
        img_target.gameObject.SetActive((bool)(Data["keep"]));
        // "result" indexes spr_reuslt directly, so it must be below the array length.
        img_reuslt.sprite = spr_reuslt[(int)(Data["result"])];
        txt_result.text = Language.Get(23156, new string[] { ((int)(Data["total"])).ToString() });
        listItem[0].setData((string)Data["awards"], ',', true, true, true);
        if (Data.ContainsKey("addAwards"))
        {
            // The suffixes are stripped only for the list's own parsing; the cell callback still
            // reads them from the raw Data entry.
            string addAwards = DecodeAward((string)Data["addAwards"]);
            listItem[1].gameObject.SetActive(true);
            listItem[1].setData(addAwards, ',', true, true, true);
            SetBgTransform(2);
        }
        else
        {
            listItem[1].gameObject.SetActive(false);
            SetBgTransform(1);
        }
    }

    private string DecodeAward(string v)
    {
        // Example: "a#0,b#1" becomes "a,b".
        v = v.Replace("#0", string.Empty);
        v = v.Replace("#1", string.Empty);

        return v;
    }

    private void SetBgTransform(int row)
    {
        Vector2 size=transformBg.sizeDelta;
        // Example: one row gives 130+140 = 270, two rows give 410; the width is kept.
        size.y = 130+row*140;
        transformBg.sizeDelta = size;
    }
}
