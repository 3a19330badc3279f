/*
 * Shows the pre-fight panel for snatching another player's maid. It reads a TipKillVo handed over
 * through UIViewPipeline and fills the opponent's name, level, power, pet cells and award texts
 * from the server response. OnBeforEnter must run first: it resets the award deltas, sums the
 * player's own formation power and parses the response. The fight button then passes the formation
 * check and throttles repeat requests; on the server's reply it builds a FightStartMaid and loads
 * the battle scene. oid, userFriend and myPower carry state from the opening step to the fight.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

namespace Maid
{
    /// <summary>
    /// Pairs the target player's id with the raw snatch response so both reach MaidTipKill as one
    /// pipeline object.
    /// </summary>
    public class TipKillVo
    {
        public int ouid;
        public JsonData jsdata;
        public TipKillVo(int _ouid, JsonData _jsdata)
        {
            ouid = _ouid;
            jsdata = _jsdata;
        }
    }
    public class MaidTipKill : MonoBehaviour
    {
        [SerializeField]
        private Text txt_name;
        [SerializeField]
        private Text txt_lv;
        [SerializeField]
        private Text txt_power;
        [SerializeField]
        private Text txt_gold;
        [SerializeField]
        private Text txt_gift;
        [SerializeField]
        private Text txt_box;
        [SerializeField]
        private Text txt_powerMy;
        [SerializeField]
        private GameObject[] contPets;

        /// <summary>
        /// Target player id copied from the TipKillVo; it is sent as "ouid" when the fight starts.
        /// </summary>
        int oid = -1;
        private User_maidOut userFriend;
        /// <summary>
        /// Award change strings from "maidSubAward"; an exact "0" means no change and suppresses
        /// the coloured suffix in updataUI.
        /// </summary>
        string subGold = "0", subGift = "0", subBox = "0";
        string award;
        List<CommonCell> listCell;

        TipKillVo tipVo;

        /// <summary>
        /// curServerTime of the last fight request, used to throttle GoFight.
        /// </summary>
        int currTime;
        /// <summary>
        /// Own formation power summed in OnBeforEnter and passed to the battle as myFight.
        /// </summary>
        private XorInt myPower;
        private void Start()
        {

        }
        public void OnBeforEnter()
        {
            subGold = "0";
            subGift = "0";
            subBox = "0";

            txt_name.text = string.Empty;
            txt_lv.text = string.Empty;
            txt_power.text = string.Empty;
            txt_box.text = string.Empty;
            txt_gift.text = string.Empty;
            txt_gold.text = string.Empty;
            int power = 0;
            // Only pets with a non-zero positionMaid count toward the shown power; e.g. pets of
            // 1,200 and 800 in position plus one of 5,000 out of it give 2,000.
            List<User_pet> data = DataPort.pet.GetAllUserPet();
            for (int i = 0; i < data.Count; i++)
            {
                if (data[i].positionMaid != 0)
                {
                    power += data[i].FightPower;
                }
            }
            myPower = power;
            txt_powerMy.text = Language.Get(31047) + "：" + power.ToString("N0");

            // Relies on the pipeline holding a TipKillVo under this key, as MaidTipManage.ShowKill
            // stores it; any other type makes the cast throw.
            object _tipVo = UIViewPipeline.Get("MaidTipKill");
            tipVo = (TipKillVo)_tipVo;
            oid = tipVo.ouid;

            SnatchMaidCB(tipVo.jsdata);

        }
        private void SnatchMaidCB(JsonData obj)
        {
            // userFriend is only replaced when the response carries "otherUser"; otherwise the
            // earlier value stays, and updataUI needs it to be non-null.
            if (obj.Contains("otherUser"))
            {
                userFriend = new User_maidOut(obj["otherUser"]);
            }
            if (obj.Contains("award"))
            {
                award = (string)obj["award"];
            }
            // Pets are loaded into the user object, so this step must follow the "otherUser" step.
            if (obj.Contains("otherPet") && userFriend != null)
            {
                userFriend.LoadPet(obj["otherPet"]);
            }
            if (obj.Contains("maidSubAward"))
            {
                string sub = obj["maidSubAward"].ToString();
                // The list must have at least three entries, in gold, gift, box order, or the
                // indexing below throws.
                string[] subAward = sub.ToArray(',', true);
                subGold = subAward[0];
                subGift = subAward[1];
                subBox = subAward[2];

                // Only positive values are reformatted through NumbStr2String here; zero and
                // negative values stay as the raw strings, which updataUI parses again.
                if (int.Parse(subGold) > 0)
                {
                    subGold = Func.NumbStr2String(subGold);
                }
                if (int.Parse(subGift) > 0)
                {
                    subGift = Func.NumbStr2String(subGift);
                }
                if (int.Parse(subBox) > 0)
                {
                    subBox = Func.NumbStr2String(subBox);
                }
            }
            updataUI();
        }
        private void updataUI()
        {
            txt_name.text = Language.Get(31048) + "：" + userFriend.name;
            txt_lv.text = Language.Get(47) + userFriend.lv;
            txt_power.text = string.Empty + userFriend.fight.ToString("N0");
            // Cells are created lazily, one per pet container, and kept across openings.
            if (listCell == null)
            {
                listCell = new List<CommonCell>();
            }
            for (int i = 0; i < contPets.Length; i++)
            {
                // Creates a missing cell hidden and lets the branch below decide whether it shows;
                // e.g. with five containers and three pets, cells 0–2 get data and show, while
                // cells 3 and 4 stay hidden.
                if (listCell.Count <= i)
                {
                    CommonCell cell = CommonCell.Create(contPets[i].transform);
                    cell.gameObject.SetActive(false);
                    listCell.Add(cell);
                }
                if (i < userFriend.getPets().Count)
                {
                    CommonCell cell = listCell[i];
                    cell.Data = new CommonCellData(userFriend.getPets()[i]);
                    cell.gameObject.SetActive(true);
                }
                else
                {
                    listCell[i].gameObject.SetActive(false);
                }
            }
            // getAward must return at least three entries, in gold, gift, box order.
            string[] aw = DataPort.maid.getAward(award);
            txt_gold.text = string.Empty + Func.NumbStr2String(aw[0]);
            txt_gift.text = string.Empty + Func.NumbStr2String(aw[1]);
            txt_box.text = string.Empty + Func.NumbStr2String(aw[2]);

            // The check compares strings, so only an exact "0" skips the suffix. A positive delta
            // gets an explicit "+", while a negative one already carries its sign: 300 appends "
            // +300" (formatted) and -300 appends " -300".
            if (!subGold.Equals("0"))
            {
                // Allows a leading sign and thousands separators, since the string may have been
                // reformatted in SnatchMaidCB.
                int sg = int.Parse(subGold, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowThousands);
                if (sg > 0)
                {
                    txt_gold.text += "<color=#ff0000> +" + Func.NumbStr2String(subGold) + "</color>";
                }
                else
                {
                    txt_gold.text += "<color=#ff0000> " + Func.NumbStr2String(subGold) + "</color>";
                }
            }
            if (!subGift.Equals("0"))
            {
                int sg = int.Parse(subGift, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowThousands);
                if (sg > 0)
                {
                    txt_gift.text += "<color=#ff0000> +" + Func.NumbStr2String(subGift) + "</color>";
                }
                else
                {
                    txt_gift.text += "<color=#ff0000> " + Func.NumbStr2String(subGift) + "</color>";
                }
            }
            if (!subBox.Equals("0"))
            {
                int sg = int.Parse(subBox, System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowThousands);
                if (sg > 0)
                {
                    txt_box.text += "<color=#ff0000> +" + Func.NumbStr2String(subBox) + "</color>";
                }
                else
                {
                    txt_box.text += "<color=#ff0000> " + Func.NumbStr2String(subBox) + "</color>";
                }
            }
        }
        public void onClickFight()
        {
            // When the formation check returns true, this method stops and leaves any further step
            // to the ClickFormat and GoFight callbacks passed in; otherwise the fight starts
            // directly.
            if (DataPort.pet.StartFightCheckFormation(FormationType.MAID, ClickFormat, GoFight))
            {
                return;
            }
            GoFight();
        }

        private void ClickFormat()
        {
            // Closes this panel before opening the formation editor on PanelMaidOut.
            OnClickClose();
            PanelMaidOut.instance.onClickFormat();
        }

        private void GoFight()
        {
            if (!PanelMaidOut.isCanFight())
            {
                return;
            }
            // A request less than 6 apart in curServerTime is refused with a tip; e.g. with the
            // last request at 100, a click at 104 is blocked and one at 106 is sent. currTime
            // starts at 0, so the first request passes once server time is 6 or more.
            if (Singleton.Instance.curServerTime - currTime < 6)
            {
                DataPort.tip.ViewSys(Language.Get(10));
                return;
            }

            // Stamped before the request, so a second click during the round trip is also
            // throttled.
            currTime = Singleton.Instance.curServerTime;
            JsonData jsdata = new JsonData();
            jsdata["ouid"] = oid;

            SocketController.api("Maid.MaidFightStart", jsdata, MaidFightStartCB);
        }
        private void MaidFightStartCB(JsonData obj)
        {
            int _outnum = 0;
            if (obj.Contains("outnum"))
            {
                _outnum = (int)obj["outnum"];
            }
            // data stays null only when "players" is missing; an empty list still yields an object
            // and starts the battle.
            FightPlayerVO data = null;
            if (obj.Contains("players"))
            {
                JsonData jsPlayers = obj["players"];
                data = new FightPlayerVO();
                // Every player entry is fed into the same FightPlayerVO.
                for (int i = 0; i < jsPlayers.Count; i++)
                {
                    data.SetData(jsPlayers[i], FightStartTypeEnum.Maid);
                }
            }

            if (data == null)
            {
                DataPort.tip.ViewSys(Language.Get(31049));
                return;
            }
            FightStartMaid vo = new FightStartMaid();
            vo.pets = DataPort.pet.GetUserPetsInPosition(FormationType.MAID);
            vo.pauseTitle = Language.Get(31050);
            vo.mName = DataPort.user.data.name;
            vo.enemyFight = userFriend.fight;
            vo.eName = userFriend.name;
            User_ride ride = DataPort.ride.GetUserRidesInMaid();
            // 0 stands for no ride in the maid formation.
            vo.rid = ride != null ? ride.BaseRide.id : 0;
            vo.enemy = data.listUserPets;
            vo.myFight = myPower;
            vo.outNum = _outnum;
            GameInfo.LoadBattleScene(vo);

        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void OnClickClose()
        {
            UIViewSwitcher.LoadToState(null, "MaidTipKill", ViewState.Hide);
        }
        private void OnDestroy()
        {
            if (listCell != null)
            {
                for (int i = 0; i < listCell.Count; i++)
                {
                    listCell[i].Clear();
                }
                listCell.Clear();
            }
            listCell = null;
        }
    }
}
