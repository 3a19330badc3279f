/*
 * Drives the farm's bottom panel and title bar. It switches between three tabs (warehouse, friend
 * list, seed shop), shows the remaining water and first-visit counts, and handles visiting a
 * friend's farm and harvesting all ready plots at once. Awake subscribes to the farm and social
 * change events and OnDestroy removes them; farm changes quietly refresh the warehouse and
 * re-check the gather-all button. curGotoFriendId is the shared state for a friend visit: the
 * visit reply sets it, and while it is non-null the gather-all button stays hidden. Server calls
 * go through SocketController.api, and their callbacks re-read DataPort before redrawing.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using LitJson;

using DarkTonic.MasterAudio;

public class FarmPlant : MonoBehaviour
{
    [SerializeField]
    private Button warehouse;
    [SerializeField]
    private Button gotoFriend;
    [SerializeField]
    private Button buySeeds;
    [SerializeField]
    private Button btnAllGather;
    [SerializeField]
    private WarehouseAndSeeds warehouseAndSeeds;
    [SerializeField]
    private GotoFriends gotoFrends;
    [SerializeField]
    private FarmSeedsShop farmSeedsShop;
    [SerializeField]
    private FarmTitle farmTitle;
    [SerializeField]
    private RectTransform prefabItemCell;
    [SerializeField]
    private RectTransform prefabFriendCell;
    [SerializeField]
    private Font[] fonts;
    [SerializeField]
    private Text[] txtBtns;
    [SerializeField]
    private GameObject inFriend;
    [SerializeField]
    private Text waterNum, firstNum;

    [SerializeField]
    private GameObject initPrizePos, endPrizePos;

    /// <summary>
    /// The friend whose farm is shown, or null on the player's own farm. gotoFriends sets it inside
    /// the server callback. checkShowAllGatherBtn and FarmScene.Gather read it through
    /// Farm.instance.farmPlant.
    /// </summary>
    public Friend curGotoFriendId;
    /// <summary>
    /// Rows loaded from base_corner with filter "1". Index 0 supplies the water cap and index 1 the
    /// first-visit cap, so the list needs at least two rows.
    /// </summary>
    private List<base_corner> baseCornerList;

    void Awake()
    {
        curGotoFriendId = null;
        DataPort.farm.onValueChanged += changeFarmLand;
        DataPort.social.onValueChanged += changeUserSocial;
        // Starts in own-farm mode: the friend panel is hidden, the buy-seeds button is shown and
        // the counters are filled.
        setInFriend(false);
        baseCornerList = Singleton.Instance.DBH.SelectDB<base_corner>("base_corner", "1");
        btnAllGather.gameObject.SetActive(false);
    }

    private void changeUserSocial(user_social obj)
    {
        if (baseCornerList != null)
        {
            // Shows what is left, cap minus used; for example, max 10 with waterNum 3 shows 7.
            waterNum.text = (baseCornerList[0].max - DataPort.social.uSocial.waterNum).ToString();
            firstNum.text = (baseCornerList[1].max - DataPort.social.uSocial.firstVisitNum).ToString();
        }
    }

    /// <summary>
    /// Opens the warehouse tab and asks the server for visit records. setFarmTitle runs on the
    /// reply to fill the title list.
    /// </summary>
    public void setPro()
    {
        selectTab(1);
        LitJson.JsonData _js = new LitJson.JsonData();
        SocketController.api("Farm.GetAllVisitInfo", _js, setFarmTitle);
    }

    private void changeFarmLand(int obj)
    {
        // Redraws the warehouse only while it is visible, and without the slide-to-top animation,
        // so a data change does not jump the list.
        if (warehouseAndSeeds.gameObject.active)
        {
            setWarehouse(false);
        }
        checkShowAllGatherBtn();
    }

    /// <summary>
    /// Tab 1 is the warehouse, 2 the friends list and 3 the seed shop. All three panels are hidden
    /// first so one of them stays open for those values; any other value leaves all three hidden.
    /// </summary>
    public void selectTab(int _type)
    {
        warehouseAndSeeds.gameObject.SetActive(false);
        gotoFrends.gameObject.SetActive(false);
        farmSeedsShop.gameObject.SetActive(false);

        if (_type == 1)
        {
            warehouseAndSeeds.gameObject.SetActive(true);
            setWarehouse();
        }
        else if (_type == 2)
        {
            WeakTip.NextStep("XXOOa",false);
            gotoFrends.gameObject.SetActive(true);
            setGotoFriend();
        }
        else if (_type == 3)
        {
            WeakTip.NextStep("XXOOa", false);
            farmSeedsShop.gameObject.SetActive(true);
            setSeedsShop();
        }
    }

    /// <summary>
    /// Callback for Farm.GetAllVisitInfo. The reply itself is ignored and the visit list is read
    /// back from DataPort. The title is then reset to the own-farm heading. _js defaults to null,
    /// so it can also be called directly.
    /// </summary>
    public void setFarmTitle(JsonData _js = null)
    {
        farmTitle.dataList = DataPort.farm.GetAllUserSocialVisit();
        farmTitle.Reload();
        setFarmTtileName(string.Empty);
      
    }

    /// <summary>
    /// _btn is not read. An empty name makes FarmTitle show the own-farm heading.
    /// </summary>
    public void setFarmTtileName(string _name = "", bool _btn = true)
    {
        farmTitle.setFarmName(_name);
    }

    /// <summary>
    /// Showing the title also re-checks the gather-all button, which may have changed while it was
    /// hidden.
    /// </summary>
    public void setFarmTitleShowHide(bool _type)
    {
        farmTitle.gameObject.SetActive(_type);
        if (_type)
            checkShowAllGatherBtn();
    }

    /// <summary>
    /// Switches the panel to friend mode before the request so the UI changes at once. The callback
    /// then loads the friend's plots into FarmScene, sets curGotoFriendId, hides the land tips and
    /// swaps the close and record buttons.
    /// </summary>
    public void gotoFriends(Friend _friend)
    {
        setInFriend(true);
        JsonData _js = new JsonData();
        _js["fid"] = _friend.uid;
        SocketController.api("Farm.VisitOneFriend", _js, delegate(JsonData obj)
        {
            List<User_farm> _list = DataPort.farm.GetFriendFarms();

            Farm.instance.farmPlant.curGotoFriendId = _friend;
            setFarmTtileName(Farm.instance.farmPlant.curGotoFriendId.name, false);
            Farm.instance.setFarmLandTip(false);

            FarmScene.instance.setFarmLands(_list);
            DataPort.tip.ViewSys("进来噜",false);

            // A visit reply can carry an award string. It drops from initPrizePos to endPrizePos
            // and is also shown as a list.
            if (obj.Contains("addWards"))
            {
                TipAwardsDropVO Vo = new TipAwardsDropVO();
                Vo.awards = obj["addWards"].ToString();
                Vo.transSpawn = initPrizePos.transform;
                Vo.transGround = endPrizePos.transform;
                DataPort.tip.ViewAwardsDrop(Vo);
                DataPort.tip.ViewAwardList(Vo.awards);
            }

            Farm.instance.setBtnCloseF(true);
            Farm.instance.setBtnRecord(false);
            // curGotoFriendId is set by this point, so the check hides the gather-all button.
            checkShowAllGatherBtn();
        });
    }

    /// <summary>
    /// Hidden by default. It is shown only when DataPort reports something to harvest and the
    /// player is on their own farm.
    /// </summary>
    public void checkShowAllGatherBtn()
    {
        btnAllGather.gameObject.SetActive(false);
        if (DataPort.farm.isCanGaher() && Farm.instance.farmPlant.curGotoFriendId == null)
        {
            btnAllGather.gameObject.SetActive(true);
        }
    }

    public void allGather()
    {
        JsonData _js = new JsonData();
        SocketController.api("Farm.TotalGather", _js, totalGather, true);
    }

    /// <summary>
    /// Runs the harvest replay as a coroutine so each plot animates in turn.
    /// </summary>
    private void totalGather(JsonData obj)
    {
        StartCoroutine(totalGatherS(obj));
    }

    /// <summary>
    /// Each status entry names a plot by a 1-based farmid, and subtracting 1 gives the FarmScene
    /// index, so farmid 3 refreshes farmLands[2]. Entries play 0.3 s apart, so five plots take 1.5
    /// s, and the combined award list appears once after the loop.
    /// </summary>
    private IEnumerator totalGatherS(JsonData obj)
    {
        if (obj.Contains("status"))
        {
            int statusCount = obj["status"].Count;
            string _award = string.Empty;
            int _farmid = 0;
            for (int i = 0; i < statusCount; i++)
            {
                _award = obj["status"][i]["award"].ToString();
                _farmid = int.Parse(obj["status"][i]["farmid"].ToString()) - 1;
                Debug.Log("_farmid:" + _farmid);
                FarmScene.instance.refreshUserLand(_farmid);
                Farm.instance.showGetPrizeAni(_award, _farmid);
                MasterAudio.PlaySound("Gather");
                yield return new WaitForSeconds(0.3f);
            }
            DataPort.tip.ViewAwardList(obj["addWards"].ToString());
        }
    }

    /// <summary>
    /// Called with true on entering a friend's farm. It also recomputes the counters the same way
    /// changeUserSocial does.
    /// </summary>
    public void setInFriend(bool _type)
    {
        inFriend.gameObject.SetActive(_type);
        buySeeds.gameObject.SetActive(!_type);
        if (baseCornerList != null)
        {
            waterNum.text = (baseCornerList[0].max - DataPort.social.uSocial.waterNum).ToString();
            firstNum.text = (baseCornerList[1].max - DataPort.social.uSocial.firstVisitNum).ToString();
        }
    }

    /// <summary>
    /// Lists user items of type 4, the same type the seed shop queries. An empty list turns on the
    /// seed tip. _isSliding chooses the animated reload-to-top over a plain reload.
    /// </summary>
    private void setWarehouse(bool _isSliding = true)
    {
        warehouseAndSeeds.dataList = DataPort.item.GetAllUserByType(new[] { 4 });
        warehouseAndSeeds.setSeedTip(false);
        if (warehouseAndSeeds.dataList.Count <= 0) warehouseAndSeeds.setSeedTip(true);
        if (_isSliding) warehouseAndSeeds.ReloadToTopWithAnimation();
        else warehouseAndSeeds.Reload();
    }

    /// <summary>
    /// Requests the friend farm data first. The list is read from DataPort inside the callback, so
    /// it reflects the reply.
    /// </summary>
    private void setGotoFriend()
    {
        LitJson.JsonData _js = new LitJson.JsonData();
        SocketController.api("Farm.VisitFriendFarm", _js, delegate(LitJson.JsonData j)
        {
            gotoFrends.dataList = DataPort.farm.GetAllUserFarmFriends();
            gotoFrends.setNoFriendsTip(false);
            if (gotoFrends.dataList.Count <= 0) gotoFrends.setNoFriendsTip(true);
            gotoFrends.ReloadToTopWithAnimation();
        });
    }

    private void setSeedsShop()
    {
        farmSeedsShop.dataList = changeObj();
        farmSeedsShop.ReloadToTopWithAnimation();
    }

    /// <summary>
    /// Keeps only type-4 base items whose isCanBuy property parses to 1. int.Parse throws if that
    /// value is not an integer.
    /// </summary>
    private List<Base_item> changeObj()
    {
        List<Base_item> _list = new List<Base_item>();

        List<Base_item> _list2 = Singleton.Instance.DBH.SelectDB<Base_item>("base_item", "type = 4");
        for (int i = 0, j = _list2.Count; i < j; i++)
        {
            if (int.Parse(_list2[i].propertyData["isCanBuy"].ToString()) == 1)
            {
                Base_item _vo = _list2[i];
                _list.Add(_vo);
            }
        }

        return _list;
    }

    /// <summary>
    /// Unsubscribes from the DataPort events so they stop calling into a destroyed component.
    /// </summary>
    void OnDestroy()
    {
        DataPort.farm.onValueChanged -= changeFarmLand;
        DataPort.social.onValueChanged -= changeUserSocial;
    }
}
