/*
 * Fills a result panel from the dictionary in Data. Bools toggle the round and target images, an
 * int picks the result sprite, a total fills the text, and the "awards" string fills the first
 * cell list. If "addAwards" exists, the second list shows it with "#0"/"#1" suffixes removed. Its
 * per-cell callback reads the unstripped entries so each suffix selects that cell's caption. The
 * background is resized for one or two rows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameGuessSucceedController : UIViewController<Dictionary<string, object>>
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
        listItem[0].newObjCB += OnCellNewObjectCalllBackUp;
        // Both callbacks are attached in Awake so that cells created by later setData calls
        // receive them.
        listItem[1].newObjCB += OnCellNewObjectCalllBack;
    }
    /// <summary>
    /// Runs for each first-list cell; assigning empty lambdas overwrites any pointer handlers, so
    /// these cells react to nothing.
    /// </summary>
    private void OnCellNewObjectCalllBackUp(GameObject arg1, CommonCell comCell, int arg3)
    {
        comCell.onPointerDown = (_dObj) => { };
        comCell.onPointerUp = (_dObj) => { };
        comCell.onPointerExit = (_dObj) => { };
        comCell.onPointerClick = (_dObj) => { };
    }
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Runs for each second-list cell; num matches the entry's position in the comma-split raw
    /// "addAwards" value.
    /// </summary>
    private void OnCellNewObjectCalllBack(GameObject _parent, CommonCell comCell, int num)
    {
        comCell.onPointerDown = (_dObj) => { };
        comCell.onPointerUp = (_dObj) => { };
        comCell.onPointerExit = (_dObj) => { };
        comCell.onPointerClick = (_dObj) => { };
        // With worldPositionStays false the cell adopts the local layout under "contParent".
        comCell.transform.SetParent(_parent.transform.FindChild("contParent"), false);
        GameObject txt = _parent.transform.Find("contTxt").gameObject;
        Text txtTarget = txt.GetComponentInChildren<Text>();
        if (Data.ContainsKey("addAwards"))
        {
            string txts = (string)Data["addAwards"];
            // Example: "x#1,y#0" gives ["x#1","y#0"]; num 0 reads suffix "1", so the caption is
            // text 23155.
            string[] result = txts.ToArray(',', true, true);
            if (num < result.Length)
            {
                string param = result[num];
                string style = param.Split('#')[0];
                string param1 = param.Split('#')[1];
                // Any suffix other than "0" or "1" leaves the caption untouched.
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
        // Data must contain an int under "isWin"; the cast throws if the key is missing or holds
        // another type.
        int isWin =(int)Data["isWin"];
        Common.SoundManager.I.PlayKeySound2D(sounds[0]);
        // "round" and "keep" must be bools, "result" and "total" ints, "awards" a string, or these
        // casts throw.
        img_round.gameObject.SetActive((bool)(Data["round"]));
        img_target.gameObject.SetActive((bool)(Data["keep"]));
        // "result" is used as an index into spr_reuslt and must be within its length.
        img_reuslt.sprite = spr_reuslt[(int)(Data["result"])];
        txt_result.text = Language.Get(23156, new string[] { ((int)(Data["total"])).ToString() });
        listItem[0].setData((string)Data["awards"], ',', true, true, true);
        if (Data.ContainsKey("addAwards"))
        {
            // Stripping happens only on the copy passed to the list; the cell callback still sees
            // the suffixes in Data.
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
        // Example: "x#1,y#0" becomes "x,y".
        v = v.Replace("#0", string.Empty);
        v = v.Replace("#1", string.Empty);

        return v;
    }

    private void SetBgTransform(int row)
    {
        Vector2 size = transformBg.sizeDelta;
        // Example: row 2 gives 130+2*140 = 410, row 1 gives 270; the width is unchanged.
        size.y = 130 + row * 140;
        transformBg.sizeDelta = size;
    }
}
