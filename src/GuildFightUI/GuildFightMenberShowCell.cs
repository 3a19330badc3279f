/*
 * Draws one member row of the end result with name, score, rank, a pet icon from the icon JSON
 * and, on the own side, a like button. The button is hidden on the user's own row and on enemy
 * rows. It is greyed and disabled when vip.thumbs is not above the current member's num, or when
 * this member's thumbs list already holds the user's uid. Clicking it sends GuildFight.thumbs and,
 * on reply, asks GuildFightList to reload the fight data.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace GuildFightUI
{
    public class GuildFightMenberShowCell : MonoBehaviour
    {
        [SerializeField]
        GameObject bgBlue;
        [SerializeField]
        GameObject bgRed;
        [SerializeField]
        Text txtName;
        [SerializeField]
        Text txtFightNum;
        [SerializeField]
        Text txtRank;
        [SerializeField]
        Text txtScore;
        [SerializeField]
        GuildFightPetCell iconParent;
        [SerializeField]
        Image imgRankBG;
        [SerializeField]
        Transform goodBtn;
        User_guild_member data;
        bool isMy;
        int rank;
        bool isWin;
        Base_vip vip;
        JsonData iconData;
        void Start()
        {

        }

        public void setData(User_guild_member _data, bool _isMy,int _rank,bool _isWin,JsonData _iconData)
        {
            this.isWin = _isWin;
            this.data = _data;
            this.isMy = _isMy;
            this.rank = _rank;
            this.iconData = _iconData;
            // The VIP row is looked up on the first setData only and reused by later redraws of
            // this cell.
            if (vip == null)
            {
                vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
            }
            updataUI();
        }

        void updataUI()
        {
            if (data == null)
                return;
            if (isMy)
            {
                if (data.uid == DataPort.user.data.uid)
                {
                    goodBtn.SetLocalScaleX(0);
                }
                else
                {
                    goodBtn.SetLocalScaleX(1);
                    // Example: vip.thumbs 3 with num 3 disables the button; with num 2 the thumbs
                    // list decides.
                    if (vip.thumbs <= DataPort.guild.GetMyMember().num)
                    {
                        goodBtn.gameObject.SetGrey(true, true);
                        goodBtn.GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        // thumbs is a comma list of uids compared as strings.
                        string[] thuns = data.thumbs.ToArray(',', true, true);
                        if (thuns.Contains(DataPort.user.data.uid.ToString()))
                        {
                            goodBtn.gameObject.SetGrey(true, true);
                            goodBtn.GetComponent<Button>().interactable = false;
                        }
                        else
                        {
                            goodBtn.gameObject.SetGrey(false, true);
                            goodBtn.GetComponent<Button>().interactable = true;
                        }
                    }
                }
                bgRed.transform.SetLocalScaleX(0);
                bgBlue.transform.SetLocalScaleX(1);
            }
            else
            {
                goodBtn.SetLocalScaleX(0);
                bgRed.transform.SetLocalScaleX(1);
                bgBlue.transform.SetLocalScaleX(0);
            }
            txtName.text =data.name;
            txtScore.text = Language.Get(23231) + "\n" + data.scoreShow;
            // Commas in score are shown as slashes, so 12,30 becomes 12/30.
            txtFightNum.text = data.score.Replace(",", "/");
            txtRank.text = rank.ToString();
            // Only rank 1 shows the rank background, greyed when isWin is false.
            if (rank == 1)
            {
                imgRankBG.transform.SetLocalScaleX(1);
                imgRankBG.gameObject.SetGrey(!isWin, true);
            }
            else
            {
                imgRankBG.transform.SetLocalScaleX(0);
            }
            // iconData must carry pid, lv and grow values that parse as integers; -1 is passed for
            // blood.
            iconParent.setData(int.Parse(iconData["pid"].ToString()), int.Parse(iconData["lv"].ToString()), int.Parse(iconData["grow"].ToString()), -1);
            
        }

        public void onClickGood()
        {
            if (data.uid == DataPort.user.data.uid)
            {
                DataPort.tip.ViewSys(Language.Get(23232));
                return;
            }
            // Repeats the button's quota check with a fresh VIP lookup instead of the cached one.
            Base_vip vip = DataPort.vip.SelectFirstBase(DataPort.user.data.vip);
            if (vip.thumbs <= DataPort.guild.GetMyMember().num)
            {
                DataPort.tip.ViewSys(Language.Get(23233));
                return;
            }
            JsonData sendData = new JsonData();
            sendData["eid"] = data.uid;
            SocketController.api("GuildFight.thumbs", sendData, (p) =>
            {
                DataPort.tip.ViewSys(Language.Get(23234));
                // Uses the list window's static instance without a check, so that window must be
                // open; the reload runs through its openCB.
                GuildFightList.instance.toOpen();
            });
        }

    }

}
