/*
 * Shows one rune slot of a pet, chosen by index, and handles taps on it. UserPet must be set
 * before BaseRune, because assigning BaseRune redraws through UpdateUI, which reads the pet's rune
 * list. An empty slot, marked "0", is greyed and shows the owned and needed count with an add
 * icon; a tap then prompts levelling, equips through the server, or opens a source view. After an
 * equip, the callback reloads the pet, redraws, plays an effect and a sound, and calls
 * callBackRefresh.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class RunePropertyCell : MonoBehaviour
{
    [SerializeField] Image addIcon;
    [SerializeField] Text num;
    [SerializeField] int index;
    public GameObject cellObj;

    CommonCell commonCell;
    Base_rune baseRune;
    User_rune userRune;
    Base_runeUpgrade baseRuneUpgrade;

    int needNum;
    bool isEnoughNum;
    bool isEnoughLv;
    int addIndex;
    User_pet userPet;
    User_rune userRuneShowTip;

    public System.Action callBackRefresh;

    [HideInInspector] public Sprite[] addSprites;
    [HideInInspector] public HeroPetPropertyController heroPetPropertyController;

    public User_pet UserPet
    {
        get
        {
            return userPet;
        }
        set
        {
            userPet = value;
            // Also looks up the upgrade record for the pet's next upgrade level and type.
            baseRuneUpgrade = DataPort.rune.SelectFirstBaseRuneUpgrade(userPet.upgrade + 1, userPet.BasePet.type);
        }
    }

    public Base_rune BaseRune
    {
        get
        {
            return baseRune;
        }
        set
        {
            baseRune = value;
            UpdateUI();
        }
    }

    void UpdateUI()
    {
        userRuneShowTip = null;

        if (commonCell == null)
        {
            commonCell = CommonCell.Create(cellObj.transform);
            commonCell.onPointerClick = OnClickRune;
        }

        commonCell.Data = new CommonCellData(baseRune);
        num.text = string.Empty;
        isEnoughNum = false;
        isEnoughLv = true;
        addIcon.gameObject.SetActive(false);
        addIndex = 0;

        // Any entry other than "0" means the slot is filled.
        if (userPet.rune[index] == "0")
        {
            userRune = DataPort.rune.getUserRune(baseRune.id);
            needNum = DataPort.rune.GetNeedRuneNum(index, userPet);
            addIcon.gameObject.SetActive(true);

            // With no owned rune record, isEnoughNum stays false and the count shows 0.
            if (userRune != null)
            {
                if (needNum > userRune.num)
                {
                    isEnoughNum = false;
                }
                else
                {
                    isEnoughNum = true;
                }
            }

            if (userPet.lv < BaseRune.lv)
            {
                isEnoughLv = false;
            }

            // addIndex picks the add icon: 1 means enough runes to equip, 2 means too few but an
            // unlocked source exists, and 0 covers the rest. For example, owning 3 of 5 with an
            // open source shows "3/5" plus hint text and sets addIndex 2.
            if (isEnoughNum)
            {
                addIndex = 1;
                num.text = "<color=#00FF16FF>" + (userRune == null ? 0 : userRune.num) + '/' + needNum + '\n' + Language.Get(13054) + "</color>";
            }
            else
            {
                addIndex = DataPort.getWay.GetDataOpenCopy("f_" + baseRune.id) ? 2 : 0;
                if (!isEnoughNum && addIndex == 2)
                {
                    num.text = (userRune == null ? 0 : userRune.num) + "/" + needNum + "\n<color=#ffe519>" + Language.Get(13055) + "</color>";
                }
                else
                {
                    num.text = (userRune == null ? 0 : userRune.num) + "/" + needNum;
                }
            }
            commonCell.setGrey(true);
        }
        else
        {
            commonCell.setGrey(false);
        }

        // addSprites needs at least three entries; a filled slot uses entry 0.
        addIcon.sprite = addSprites[addIndex];
    }

    public void OnClickRune(CommonCell cc)
    {
		WeakTip.onClickBtnNext(gameObject, "Rune");
        #region 符文点击
        if (userPet.rune[index] != "0")
        {
            // The tip record is built once and reset by each UpdateUI.
            if (userRuneShowTip == null)
            {
                userRuneShowTip = new User_rune();
                userRuneShowTip.runeId = baseRune.id;
                userRuneShowTip.num = DataPort.rune.GetNeedRuneNum(index, userPet);
            }

            DataPort.tip.ShowTipAll(userRuneShowTip);
        }
        else
        {
            //弹出升级界面
            if (!isEnoughLv)
            {
                // The level check comes first, so a pet below the rune's level gets the levelling
                // prompt even when it owns enough runes.
                DataPort.tip.ViewAnswer(Language.Get(13056, baseRune.lv.ToString()), () =>
                {
                    heroPetPropertyController.OpenExpAddView();
                });
            }
            else if (addIndex == 1)
            {
                // Asks the server to fill slot index of pet pid; callBackEquipRune handles the
                // reply.
                JsonData jd = new JsonData();
                jd["index"] = index;
                jd["pid"] = userPet.pid;
                SocketController.api("Rune.EquipRune", jd, callBackEquipRune);
            }
            else
            {
                // The source key carries the needed count and is also stored in Raids.awardNeed.
                string s = "f_" + baseRune.id + ":" + DataPort.rune.GetNeedRuneNum(index, userPet);
                DataPort.tip.ViewGetWayTo(s);
                Raids.awardNeed = s;
            }
        }
        #endregion
    }

    void callBackEquipRune(JsonData obj)
    {
        // The reply body is not read. The pet is reloaded by pid, which also refreshes its upgrade
        // record through the setter.
        UserPet = DataPort.pet.GetUserPetPID(userPet.pid);
        UpdateUI();

        GameObject g = ObjectPoolManager.Spawn(HeroPetProperty.instance.preEff[0]);
        g.transform.parent = cellObj.transform;
        g.transform.localPosition = Vector3.zero;
        g.transform.localScale = Vector3.one;
		// The effect goes back to its pool after 1.67 seconds.
		g.AddComponent<ObjectDestroyInPool>().delayTime = 1.67f;

		DarkTonic.MasterAudio.MasterAudio.PlaySound("wearRune");

        if (callBackRefresh != null)
        {
            callBackRefresh();
        }
    }

    public bool IsCanGetRune()
    {
        // Reflects the last UpdateUI, like isCanWearRune.
        return addIndex == 2;
    }

	public bool is3StarCopy()
	{
		// False until BaseRune is assigned.
		if (baseRune == null) {
			return false;
		} else {
			return DataPort.getWay.GetOpenCopy3Star("f_" + baseRune.id);
		}
	}

    public bool isCanWearRune()
    {
        return addIndex == 1;
    }

    void OnDestroy()
    {
        if (commonCell != null)
        {
            commonCell.Clear();
        }
        commonCell = null;
    }
}
