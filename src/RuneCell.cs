/*
 * Draws one rune slot for a pet: a quality frame, the worn rune's icon, or an add arrow when the
 * slot is empty. The caller sets userPet, index, quailtyIndex and both sprite arrays before
 * calling UpdateUI. UpdateUI finds the slot's rune in the next-upgrade row and checks ownership
 * against the required count. colorIndex records the arrow state for GetColorIndex: -1 for none, 0
 * when enough runes are owned, 1 when the rune's source copy is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class RuneCell : MonoBehaviour 
{
    [SerializeField]
    private Image runeIcon;
    [SerializeField]
    private Image addIcon;
    [SerializeField]
    private Image quailtyIcon;

    User_rune userRune;
    [HideInInspector]
    public User_pet userPet;
    [HideInInspector]
    public int quailtyIndex;
    [HideInInspector]
    public Base_rune baseRune;
    [HideInInspector]
    public int index;
    [HideInInspector]
    public Sprite[] addSprites;
    [HideInInspector]
    public Sprite[] qualityIconSpr;
    int addIndex;//向上箭头背景颜色类型：绿色0，蓝色1；

    int colorIndex; // 0 绿色，1 紫色
    int needNum;
    Base_runeUpgrade baseRuneUpgrade;
    bool isEnoughNum;

    public void UpdateUI() 
	{
        // Reset on each call, so a filled slot or a null pet reports -1.
        colorIndex = -1;
        quailtyIcon.sprite = qualityIconSpr[quailtyIndex];
        addIcon.gameObject.SetActive(false);
        if (userPet != null)
        {
            baseRuneUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(userPet.upgrade + 1, userPet.BasePet.type);
            baseRune = DataPort.rune.SelectFirstBase(baseRuneUpgrade.runeIdList[index]);
            userRune = baseRune == null ? null : DataPort.rune.getUserRune(baseRune.id);
            // "0" marks an empty slot; only empty slots can show the arrow.
            if (userPet.rune[index] == "0")
            {
                needNum = DataPort.rune.GetNeedRuneNum(index, userPet);
                isEnoughNum = false;
                Color myColor = addIcon.color;
                myColor.a = 1;
                // Enough means at least one owned and at least the required number: owning 3 with
                // 2 needed qualifies.
                if (userRune != null && userRune.num > 0 && needNum <= userRune.num)
                {
                    isEnoughNum = true;
                }
                if (isEnoughNum)
                {
                    addIcon.gameObject.SetActive(true);
                    addIndex = 0;
                    colorIndex = 0;
                }
                else if (baseRune != null && DataPort.getWay.GetDataOpenCopy("f_" + baseRune.id))
                {
                    addIcon.gameObject.SetActive(true);
                    addIndex = 1;
                    colorIndex = 1;
                }
                addIcon.color = myColor;

            }
            // addIndex keeps its last value when no arrow is shown, and starts at 0.
            addIcon.sprite = addSprites[addIndex];

            // The icon is loaded from the rune bundle only for a filled slot; empty slots get no
            // sprite.
            runeIcon.sprite = userPet.rune[index] == "0" ? null : LoadManager.GetBundleAsset<Sprite>("icon/rune", baseRune.urlPic);

        }
        // The icon object is hidden whenever no sprite is set.
        runeIcon.gameObject.SetActive(runeIcon.sprite != null);
    }

    public int GetColorIndex ()
    {
        return colorIndex;
    }

    private void OnDestroy()
    {
        baseRune = null;
        baseRuneUpgrade = null;
        runeIcon.sprite = null;
    }
}
