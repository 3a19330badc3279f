/*
 * Draws one team row in the fight list, blue for the own side and red for the enemy, with name,
 * formatted fight value, rank and pet icons. Data set before Start is only stored and is drawn
 * when Start runs. In status 2, clicking a pet on an enemy row checks whether the current user has
 * a team that can still fight. If so, it opens GuildFightToFight with this row's team.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GuildFightUI
{
    public class GuildFightMenberCell : MonoBehaviour
    {
        [SerializeField]
        GameObject bgRed;
        [SerializeField]
        GameObject bgBlue;
        [SerializeField]
        Text txtName, txtFight,txtRank;
        [SerializeField]
        GameObject fightEff;
        [SerializeField]
        GuildFightPetCell[] petcells;
        User_guild_fight_team  data;
        bool isMy;
        int rank;

        /// <summary>
        /// True until Start runs; until then setData only stores its arguments.
        /// </summary>
        bool isAwake = true;
        void Awake()
        {
            // Both backgrounds are activated once and are then shown or hidden only by X scale.
            bgRed.gameObject.SetActive(true);
            bgBlue.gameObject.SetActive(true);
            bgRed.transform.SetLocalScaleX(0);
            bgBlue.transform.SetLocalScaleX(0);
        }
        void Start()
        {
            isAwake = false;
            updataUI();
        }

        public void setData(User_guild_fight_team _data, bool _isMy, int _rank)
        {
            this.rank = _rank;
            this.data = _data;
            this.isMy = _isMy;
            if(!isAwake)
                updataUI();
        }

        void updataUI()
        {
            // The fight marker starts hidden and is shown again only in status 2, following
            // data.isfight.
            if(fightEff!=null)
                fightEff.gameObject.SetActive(false);
            // With null data the row keeps whatever it drew last.
            if (data == null)
                return;
            if (isMy)
            {
                bgRed.transform.SetLocalScaleX(0);
                bgBlue.transform.SetLocalScaleX(1);
            }
            else
            {
                bgRed.transform.SetLocalScaleX(1);
                bgBlue.transform.SetLocalScaleX(0);
            }
            if (DataPort.guildFight.statusType == 2 && fightEff != null)
                fightEff.gameObject.SetActive(data.isfight);
            txtName.text = data.name;
            // N0 adds group separators and no decimals; for example 1234567 becomes 1,234,567
            // under an English culture.
            txtFight.text = Language.Get(106) + data.fight.ToString("N0");
            txtRank.text = rank.ToString();
            // formation, lv, grow and blood are parallel comma lists read by the same index, and
            // formation must not list more entries than there are pet cells.
            string[] pets = data.formation.ToArray(',', true, true);
            for (int i = 0; i < petcells.Length; i++)
            {
                petcells[i].Clear();
            }
            string[] grows = data.grow.ToArray(',', true, true);
            string[] lvs =  data.lv.ToArray(',', true, true);
            string[] blood =  data.blood.ToArray(',', true, true);
            for (int i = 0; i < pets.Length; i++)
            {
                // Empty entries and 0 leave the cleared pet cell empty.
                if (!string.IsNullOrEmpty(pets[i]) && !pets[i].Equals("0"))
                {
                    // Only status 2 passes the blood value and hooks the click; otherwise -1 is
                    // passed for blood.
                    if (DataPort.guildFight.statusType == 2)
                    {
                        petcells[i].setData(int.Parse(pets[i]), int.Parse(lvs[i]), int.Parse(grows[i]), int.Parse(blood[i]));
                        petcells[i].onClickCB = onClick;
                    }
                    else
                        petcells[i].setData(int.Parse(pets[i]), int.Parse(lvs[i]), int.Parse(grows[i]), -1);
                }
            }



        }

        public void onClick()
        {
            if (isMy)
                return;
            if (DataPort.guildFight.statusType != 2)
                return;
           
            List<User_guild_fight_team> _list = DataPort.guildFight.ListMyTeam.FindAll((User_guild_fight_team p) => { return p.uid == DataPort.user.data.uid; });
            int all = 0;
            int creat=0;
            // Teams with an empty formation are skipped; creat counts the rest, and all counts
            // those not fully dead. Example: three teams, one empty, one all dead and one alive
            // give creat 2 and all 1, so the window opens.
            if (_list != null && _list.Count > 0)
            {
                for (int i = 0; i < _list.Count; i++)
                {
                    if (_list[i].IsEmptyFormat)
                    {
                        continue;
                    }
                    creat++;
                    all++;
                    if (_list[i].IsAllDie)
                        all--;

                }
            }
            if (all == 0)
            {
                // Having no built team and having no living team show different tips.
                if (creat == 0)
                {
                    DataPort.tip.ViewSys(Language.Get(23229));
                }
                else
                {
                    DataPort.tip.ViewSys(Language.Get(23230));
                }
                return;
            }
            GuildMain.OpenUI("GuildFightToFight", null, data);

        }
    }
}
