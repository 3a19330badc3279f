/*
 * Shows the name and icon of one GuildFightPetVO; setData stores it and redraws at once.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GuildFightUI
{
    public class GuidlFightGoodCell : MonoBehaviour
    {
        [SerializeField]
        GuildFightPetCell iconParent;
        [SerializeField]
        Text txtName;
        GuildFightPetVO data;
        void Start()
        {

        }


        public void setData(GuildFightPetVO _data)
        {
            data = _data;
            updataUI();
        }

        void updataUI()
        {
            txtName.text = data.name;
            iconParent.setData(data);
        }
    }
}
