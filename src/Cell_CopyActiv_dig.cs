/*
 * Drives one tile of a dig grid in an activity copy. setData stores the shared
 * User_copyActivity_dig record and this tile's index, and UpdateUI turns the type and status
 * strings at that index into a cellDigVo that updateCell applies to the tile's objects. A click
 * runs openDigCell, which starts a battle, asks the server for a prize, or sends a dig request. A
 * dig reply is kept in rData while a slider tween plays, and TweenEnd applies it afterwards.
 * Before acting, openDigCell scans Panel_CopyActiv_dig.single.listCopy and refuses while any
 * listed tile has its public isPlay flag set.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;
public class Cell_CopyActiv_dig : MonoBehaviour {

    [SerializeField] GameObject Gameobj;

    [SerializeField]
    GameObject DigBG;
    [SerializeField]
    GameObject noDigBG;
    [SerializeField]
    Image BG;
    [SerializeField]
    Sprite[] arrBG;

    [SerializeField]
    Text txt1;
    [SerializeField]
    Text txt2;

    [SerializeField]
    Transform commonCellTrans;
    /// <summary>
    /// Icon under commonCellTrans, created on first need and afterwards reused by replacing its
    /// Data.
    /// </summary>
    CommonCell cell = null;

    [SerializeField]
    GameObject status;
    [SerializeField]
    GameObject tip;

    [SerializeField]
    User_copyActivity_dig vo;

    [SerializeField]
    GameObject DigPlay;

    [SerializeField]
    UISliderController uisliderController;
    [SerializeField]
    Animator animator;
    [SerializeField]
    ParticleSystem part;
    [SerializeField]
    Animator fx_tudi;
    float time;

    /// <summary>
    /// Position of this tile in the record's statusArr, typeArr, fightArr and awardArr; every
    /// branch indexes them with it.
    /// </summary>
    int idx;
    /// <summary>
    /// Set true when a dig reply arrives and back to false 0.3 seconds after TweenEnd; other tiles
    /// read it to refuse clicks in between.
    /// </summary>
    public bool isPlay = false;
    /// <summary>
    /// Reply of the last goFight call, held until TweenEnd reads it.
    /// </summary>
    JsonData rData;
    /// <summary>
    /// Cleared on a fight click and restored by delaySetBtnClick six seconds later, so further
    /// fight taps in that window only play the click sound.
    /// </summary>
    bool isCanClickFight = true;
    /// <summary>
    /// Replaces record and index and redraws at once; the server callbacks also call it with the
    /// index echoed in the reply.
    /// </summary>
    public void setData(User_copyActivity_dig _vo, int _idx)
    {
        idx = _idx;
        vo = _vo;

        UpdateUI();
    }

    public void onClickDig()
    {
        openDigCell();
    }
    void openDigCell()
    {
        // An opened tile of type "0" has no further action, so only the click sound plays.
        if (vo.statusArr[idx] == "1" && vo.typeArr[idx] == "0")
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Click");
            return;
        }
        // Any animating tile blocks every click that gets past the first check, fights and prizes
        // included, and shows tip 29025.
        if (Panel_CopyActiv_dig.single.listCopy.Count > 0)
        {
            for (int i = 0; i < Panel_CopyActiv_dig.single.listCopy.Count; i++)
            {
                if (Panel_CopyActiv_dig.single.listCopy[i].isPlay == true)
                {
                    DarkTonic.MasterAudio.MasterAudio.PlaySound("Click");
                    DataPort.tip.ViewSys(Language.Get(29025));
                    return;
                }
            }
        }
        // Gold is checked only for unopened tiles (status "0"). Example: with costDig 10 and gold
        // 9, tip 65 shows and nothing is sent.
        if (vo.statusArr[idx] == "0" && DataPort.user.data.gold < vo.baseData.costDig)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Click");
            DataPort.tip.ViewSys(Language.Get(65));
            return;
        }
        // Runs before the branches below, so it fires for fights, prizes and digs alike.
        WeakTip.onClickBtnNext(this, "ClickDig");
        if (vo.statusArr[idx] == "1")
        {
            // Only opened tiles of type "2" or "3" start a battle; opened tiles of type "1" fall
            // through to the dig request further down.
            if (vo.typeArr[idx] == "2" || vo.typeArr[idx] == "3")
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("Click");
                if (!isCanClickFight)
                {
                    return;
                }
                // The flag is cleared and the timer restarted by name before the scene load, so
                // only one reset timer runs.
                isCanClickFight = false;
                StopCoroutine("delaySetBtnClick");
                StartCoroutine("delaySetBtnClick");
                FightStartMine data = new FightStartMine();
                data.copyID = vo.copyID;
                data.index = idx;
                data.enemyFight = vo.baseData.fightAdvice;
                data.pauseTitle = Language.Get(29019);
                // Entries of fightArr are split on ':'; the first part is used as a base_fight id
                // here, the second as a base_enemy id in UpdateUI.
                string[] str = vo.fightArr[idx].Split(':');
                data.fightData = Singleton.Instance.DBH.SelectFirstDB<Base_fight>("base_fight", "id=" + str[0], string.Empty);
                GameInfo.LoadBattleScene(data);
                return;
            }
        }

        // Status "2" sends getCopyPrize; only a reply holding both "ok" and the record rebuilds
        // the tile and shows the award at the echoed index.
        if (vo.statusArr[idx] == "2")
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Click");
            JsonData data = new JsonData();
            data["copyID"] = vo.copyID;
            data["index"] = idx;
            SocketController.api("CopyActivityDig.getCopyPrize", data, (p) =>
            {
                if (((IDictionary)p).Contains("ok") == true && ((IDictionary)p).Contains("user_copyActivityDig") == true)
                {
                    vo = new User_copyActivity_dig(p["user_copyActivityDig"]);
                    setData(vo, (int)p["index"]);
                    DataPort.tip.ViewAwardList(vo.awardArr[(int)p["index"]]);
                }
            });
        }
        else
        {
            // Every remaining case, unopened tiles and opened type "1" tiles among them, sends
            // goFight. The reply is not applied yet: it goes to rData, the tile switches to its
            // dig-play look, and the slider fill is tweened toward 1 through the named callbacks
            // updataTween and TweenEnd.
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Dig");
            JsonData data = new JsonData();
            data["copyID"] = vo.copyID;
            data["index"] = idx;
            SocketController.api("CopyActivityDig.goFight", data, (p) =>
            {
                rData = p;

                cellDigVo cellDig = new cellDigVo();
                cellDig.isDigBG = false;
                cellDig.isNoDigBG = true;
                cellDig.isStatus = true;
                cellDig.isTxt1 = false;
                cellDig.isTxt2 = true;
                cellDig.isBg = false;
                cellDig.isDigPlay = true;
                updateCell(cellDig);

                // Set only once the reply arrives, so between the click and the reply other tiles
                // are not blocked.
                isPlay = true;
                Func.TweenValueTo(gameObject, uisliderController.fillAmount, 1f, 0.4f, 0, "updataTween", "TweenEnd");
            });
        }
    }


    /// <summary>
    /// Started and stopped by name, which lets openDigCell and OnDestroy stop a running instance.
    /// </summary>
    IEnumerator delaySetBtnClick()
    {
        yield return new WaitForSeconds(6f);
        isCanClickFight = true;
    }
    void updataTween(float value)
    {
        // Clamps overshoot so the fill never goes above 1; values below 0 pass through unchanged.
        if (value > 1)
        {
            value = 1;
        }
        uisliderController.fillAmount = value;
    }
    /// <summary>
    /// Applies the stored dig reply once the tween ends. "ok" values -1 and -2 each show their own
    /// tip, and a reply that also carries the record updates DataPort.copyDig and redraws this tile
    /// whatever the ok value; a reply without "ok" changes nothing. The earth effect then plays,
    /// IsDigCB clears isPlay after 0.3 seconds and TweenEndCB hides the effect after 1.2, so other
    /// tiles unlock before the effect ends.
    /// </summary>
    void TweenEnd()
    {
        DigPlay.SetActive(false);

        if (((IDictionary)rData).Contains("ok") == true)
        {
            if ((int)rData["ok"] == -1)
            {
                DataPort.tip.ViewSys(Language.Get(29026));
            }
            if ((int)rData["ok"] == -2)
            {
                DataPort.tip.ViewSys(Language.Get(29027));
            }
            if (((IDictionary)rData).Contains("user_copyActivityDig") == true)
            {
                DataPort.copyDig.Load(rData["user_copyActivityDig"]);
                vo = new User_copyActivity_dig(rData["user_copyActivityDig"]);
                setData(vo, (int)rData["index"]);
            }
        }
        fx_tudi.gameObject.SetActive(true);
        fx_tudi.Play("fx_土块");
        fx_tudi.speed = 1.0f;
        Invoke("TweenEndCB", 1.2f);
        Invoke("IsDigCB", 0.3f);
    }
    void IsDigCB()
    {
        isPlay = false;
    }
    void TweenEndCB()
    {
        fx_tudi.gameObject.SetActive(false);
    }
    /// <summary>
    /// Chooses the look from typeArr and statusArr at idx. For types "0" to "3", status "0" shows
    /// the unopened background. Opened type "0" shows DigBG. Type "1" with status "1" or "2", and
    /// types "2"/"3" with status "2", show the award on arrBG[0]. Types "2"/"3" with status "1"
    /// show the enemy on arrBG[1], type "3" adding text 23126. Anything else hides all three
    /// layers, and a null vo leaves the tile unchanged.
    /// </summary>
    void UpdateUI()
    {

        cellDigVo cellDig = new cellDigVo();
        string str = string.Empty;
        if (vo != null)
        {
            if (vo.typeArr[idx] == "0")
            {
                if (vo.statusArr[idx] == "0")
                {
                    cellDig.isNoDigBG = true;
                    cellDig.isDigBG = false;
                    cellDig.isStatus = false;
                    updateCell(cellDig);
                }
                else
                {
                    cellDig.isNoDigBG = false;
                    cellDig.isDigBG = true;
                    cellDig.isStatus = false;
                    updateCell(cellDig);
                }
            }
            else if (vo.typeArr[idx] == "1")
            {
                if (vo.statusArr[idx] == "0")
                {
                    cellDig.isNoDigBG = true;
                    cellDig.isDigBG = false;
                    cellDig.isStatus = false;
                    updateCell(cellDig);
                }
                else if (vo.statusArr[idx] == "2" || vo.statusArr[idx] == "1")
                {
                    cellDig.isNoDigBG = false;
                    cellDig.isDigBG = false;
                    cellDig.isStatus = true;
                    cellDig.isTxt1 = true;
                    cellDig.txt1 = Language.Get(5);
                    cellDig.isTxt2 = false;
                    cellDig.isBg = true;
                    cellDig.BG = arrBG[0];
                    str = vo.awardArr[idx];
                    if (str != null)
                    {
                        cellDig.cellShow = str;
                    }
                    // The tip marker follows vo.isDouble; only the value 1 turns it on.
                    if (vo.isDouble == 1)
                    {
                        cellDig.isTip = true;
                    }
                    else
                    {
                        cellDig.isTip = false;
                    }
                    updateCell(cellDig);
                }
                else
                {
                    cellDig.isNoDigBG = false;
                    cellDig.isDigBG = false;
                    cellDig.isStatus = false;
                    updateCell(cellDig);
                }
            }
            else if (vo.typeArr[idx] == "2" || vo.typeArr[idx] == "3")
            {
                if (vo.statusArr[idx] == "0")
                {
                    cellDig.isNoDigBG = true;
                    cellDig.isDigBG = false;
                    cellDig.isStatus = false;
                    updateCell(cellDig);
                }
                else if (vo.statusArr[idx] == "1")
                {
                    cellDig.isNoDigBG = false;
                    cellDig.isDigBG = false;
                    cellDig.isStatus = true;
                    if (vo.typeArr[idx] == "3")
                    {
                        cellDig.isTxt1 = true;
                        cellDig.txt1 = Language.Get(23126);
                    }
                    else
                    {
                        cellDig.isTxt1 = false;
                    }
                    cellDig.isTxt2 = false;
                    cellDig.isBg = true;
                    cellDig.BG = arrBG[1];
                    str = vo.fightArr[idx];
                    if (str != null)
                    {
                        // Only the second ':'-separated part is used here, as the base_enemy id
                        // for the icon.
                        string[] idStr = str.Split(':');
                        Base_enemy e = Singleton.Instance.DBH.SelectFirstDB<Base_enemy>("base_enemy", "id=" + idStr[1], string.Empty);
                        cellDig.enemy = e;
                    }
                    if (vo.isDouble == 1)
                    {
                        cellDig.isTip = true;
                    }
                    else
                    {
                        cellDig.isTip = false;
                    }
                    updateCell(cellDig);
                }
                else if (vo.statusArr[idx] == "2")
                {
                    cellDig.isNoDigBG = false;
                    cellDig.isDigBG = false;
                    cellDig.isStatus = true;
                    cellDig.isTxt1 = true;
                    cellDig.txt1 = Language.Get(5);
                    cellDig.isTxt2 = false;
                    cellDig.isBg = true;
                    cellDig.BG = arrBG[0];
                    str = vo.awardArr[idx];
                    if (str != null)
                    {
                        cellDig.cellShow = str;
                    }
                    if (vo.isDouble == 1)
                    {
                        cellDig.isTip = true;
                    }
                    else
                    {
                        cellDig.isTip = false;
                    }
                    updateCell(cellDig);
                }
                else
                {
                    cellDig.isNoDigBG = false;
                    cellDig.isDigBG = false;
                    cellDig.isStatus = false;
                    updateCell(cellDig);
                }
            }
            else
            {
                cellDig.isNoDigBG = false;
                cellDig.isDigBG = false;
                cellDig.isStatus = false;
                updateCell(cellDig);
            }
        }
    }

    /// <summary>
    /// Sets the three layers, image, both texts, dig animation and tip from cellDig on each call.
    /// The icon is updated only when cellShow differs from string.Empty, otherwise when an enemy is
    /// set; if neither holds, an existing icon keeps its old data.
    /// </summary>
    void updateCell(cellDigVo cellDig)
    {
        noDigBG.SetActive(cellDig.isNoDigBG);
        DigBG.SetActive(cellDig.isDigBG);
        status.SetActive(cellDig.isStatus);

        BG.gameObject.SetActive(cellDig.isBg);
        if (cellDig.isBg)
        {
            BG.sprite = cellDig.BG;
        }
        txt1.gameObject.SetActive(cellDig.isTxt1);
        if (cellDig.isTxt1)
        {
            txt1.text = cellDig.txt1;
        }
        txt2.gameObject.SetActive(cellDig.isTxt2);

        if (cellDig.cellShow != string.Empty)
        {
            CommonCellData data = new CommonCellData(cellDig.cellShow);
            data.hideNum = true;
            if (cell == null)
            {
                cell = CommonCell.Create(commonCellTrans, data);
            }
            else
            {
                cell.Data = data;
            }
            // Border, default background and the component's enabled state are reset on reuse as
            // well as on creation.
            cell.SetBoarder(false);
            cell.setDefaultBg(false);
            cell.enabled = false;
        }
        else if (cellDig.enemy != null)
        {
            if (cell == null)
            {
                cell = CommonCell.Create(commonCellTrans, new CommonCellData(cellDig.enemy));
            }
            else
            {
                cell.Data = new CommonCellData(cellDig.enemy);
            }
            cell.SetBoarder(false);
            cell.setDefaultBg(false);
            cell.enabled = false;
        }
        DigPlay.SetActive(cellDig.isDigPlay);
        tip.SetActive(cellDig.isTip);
    }

    /// <summary>
    /// Stops the click-reset coroutine and any pending TweenEndCB or IsDigCB call so none of them
    /// runs against the destroyed tile.
    /// </summary>
    void OnDestroy()
    {
        StopCoroutine("delaySetBtnClick");
        if (IsInvoking("TweenEndCB"))
        {
            CancelInvoke("TweenEndCB");
        }
        if (IsInvoking("IsDigCB"))
        {
            CancelInvoke("IsDigCB");
        }
    }
}
