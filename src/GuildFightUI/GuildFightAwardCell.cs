/*
 * Shows one award tier: a title for its level range and the comma-separated award list.
 */
using UnityEngine;

//公会赛实力奖励cell
namespace GuildFightUI
{
    public class GuildFightAwardCell : MonoBehaviour
    {
        [SerializeField]
        LanguageLabel txt_title;
        [SerializeField]
        CellItemList viewAward;

        Base_guild_fight_award data;
        void Start()
        {

        }

        public void setData(Base_guild_fight_award _data)
        {
            this.data = _data;
            updataUI();
        }


        void updataUI()
        {
            // Null data leaves the previous display unchanged.
            if (data == null)
                return;
            // Example: minlv 5 and maxlv 5 use the single-level text with one argument; 1 and 5
            // use the range text with both.
            if (data.minlv == data.maxlv)
            {
                txt_title.text = Language.Get(23227, new string[] { data.minlv.ToString() });
            }
            else
            {
                txt_title.text = Language.Get(23228, new string[] { data.minlv.ToString(), data.maxlv.ToString() });
            }
            viewAward.reloadType = 0;
            viewAward.setData(data.award, ',', true, true, true);

            
        }

    }
}
