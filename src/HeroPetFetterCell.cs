/*
 * Fills one list cell from a HeroPetFetterData record and the user's pet. SetContent clears the
 * texts, then for type 0 shows the level, current and next property values, the next-level
 * requirement and a status image, and for other types shows a prefixed name and info text. It then
 * sets a per-cell callback that greys or colours the member cells, and passes the list an id
 * string with the viewed pet's pid moved first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class HeroPetFetterCell : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Text txtName;
    [SerializeField]
    private UnityEngine.UI.Text txtNextNeed;
    [SerializeField]
    private UnityEngine.UI.Text txtProperty;
    [SerializeField]
    private UnityEngine.UI.Text txtPropertyNext;
    [SerializeField]
    private UnityEngine.UI.Text txtInfo;
    [SerializeField]
    private CellItemList cellHeroList;
    [SerializeField]
    private GameObject objGrey;
    /// <summary>
    /// Two images: index 0 is shown for status 0 and index 1 for status 1.
    /// </summary>
    [SerializeField]
    private Image[] imgActivity;
    [SerializeField]
    private Image imgBg;
    /// <summary>
    /// Index 0 is the background for type 0 entries and index 1 for all other types.
    /// </summary>
    [SerializeField]
    private Sprite[] sprBg;

    /// <summary>
    /// Both fields are set by SetContent; the cell callback reads heroPetFetterData when it runs,
    /// and userPet supplies the pid used for ordering.
    /// </summary>
    private HeroPetFetterData heroPetFetterData;
    private User_pet userPet;

    /// <summary>
    /// type 0 is a bond with levels; any other type is a counter entry that only shows its name and
    /// info.
    /// </summary>
    public void SetContent(HeroPetFetterData _heroPetFetterData, User_pet _userPet)
    {
        heroPetFetterData = _heroPetFetterData;
        userPet = _userPet;
        txtProperty.text = string.Empty;
        txtPropertyNext.text = string.Empty;
        txtNextNeed.text = string.Empty;
        txtInfo.text = string.Empty;

        #region 羁绊信息
        if (heroPetFetterData.type == 0)
        {
            txtName.text = (heroPetFetterData.name + Language.Get(15022) + heroPetFetterData.lv);
            // At level 0 or below there is no current property, so the base values are shown
            // whole-numbered and without a plus sign.
            if (heroPetFetterData.lv <= 0)
            {
                Property proStart = new Property();
                proStart.InitValueFromJson(heroPetFetterData.baseFetters.prop, "%", true);
                // The trailing "%" ends the last entry, since the separator only follows the ones
                // before it.
                txtProperty.text = proStart.ToStringArrayF(":", false, "f0").ToString("%\n") + "%";
            }
            else
            {
                txtProperty.text = heroPetFetterData.property.ToStringArrayF(":+", false, "f2").ToString("%\n") + "%";
            }

            if (heroPetFetterData.propertyNext != null)
            {
                // Every next-value entry is opened with Language.Get(13039) and closed with "%)".
                txtPropertyNext.text = Language.Get(13039) + heroPetFetterData.propertyNext.ToStringArrayF(":+", false, "f2").ToString("%)\n" + Language.Get(13039)) + "%)";
            }

            // Any status other than 0 or 1 shows neither image.
            imgActivity[0].gameObject.SetActive(heroPetFetterData.status == 0);
            imgActivity[1].gameObject.SetActive(heroPetFetterData.status == 1);

            // lvup holds one requirement per level, indexed by the current level. When lv reaches
            // the end of the list, no next requirement is shown.
            string[] _str = heroPetFetterData.lvup.ToArray(',', true, true);
            // Example: lvup "a,b,c" at lv 2 shows "c"; at lv 3 the text stays empty.
            if (_str.Length > heroPetFetterData.lv)
            {
                txtNextNeed.text = Language.Get(13040, DataPort.pet.GetStarInfo(_str[heroPetFetterData.lv]));
            }
            imgBg.sprite = sprBg[0];
        }
        #endregion
        #region 压制信息
        else
        {
            txtName.text = Language.Get(13041) + heroPetFetterData.name;
            txtInfo.text = heroPetFetterData.info;
            imgActivity[0].gameObject.SetActive(false);
            imgActivity[1].gameObject.SetActive(false);
            imgBg.sprite = sprBg[1];
        }
        #endregion


        cellHeroList.OnUpdateCommonCell = (int i, CommonCell petItem) =>
        {
            petItem.setDefaultBg(false);
            petItem.setStar(false);
            if (heroPetFetterData.type == 0)
            {
                // Only a pet the user owns at level above 0 is coloured; it also takes that pet's
                // grow value before the cell redraws.
                User_pet ownedPet = DataPort.pet.GetUserPetPID(petItem.Data.baseId);
                if (ownedPet != null && ownedPet.lv > 0)
                {
                    petItem.setGrey(false, true);
                    petItem.Data.grow = ownedPet.grow;
                    petItem.UpdateUI();
                }
                else
                {
                    petItem.setGrey(true, false);
                }
            }
            else
            {
                // Entries that are not type 0 never grey their members.
                petItem.setGrey(false, true);
            }
        };
        // Moves the viewed hero to the front of the list. This only works when its pid is not
        // already first, because the match needs a leading comma.
        string _temp = heroPetFetterData.heros;
        // The added comma lets the last pid match too: heros "3,5,7" with pid 7 becomes "3,5,"
        // after the replace, "3,5" after trimming, then "7,3,5".
        string _wrapped = _temp + ",";
        if (_wrapped.Contains("," + userPet.pid + ","))
        {
            _temp = _wrapped.Replace("," + userPet.pid + ",", ",").TrimEnd(',');
            _temp = userPet.pid + "," + _temp;
        }
        string[] _strArray = _temp.ToArray(',', true, true);
        // The string is reset so it can be rebuilt as the list data.
        _temp = string.Empty;
        for (int i = 0, length = _strArray.Length; i < length; i++)
        {
            // Builds "p_<id>:0" entries joined by commas, the format setData parses.
            _temp = _temp == string.Empty ? ("p_" + _strArray[i] + ":0") : (_temp + ",p_" + _strArray[i] + ":0");
        }
        cellHeroList.setData(_temp, ',', false, true);
    }


    private void OnDestroy()
    {
    }
}
