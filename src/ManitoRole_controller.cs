/*
 * Drives one ranked player slot of the Manito screen. setData fills the name, fight value and rank
 * badge and assigns the player's pet to the hero model, while setNone shows the empty placeholder.
 * Clicks and effects go through Manito_controller.Instance, which also subscribes to onEffectShow
 * to spawn effects under the effects transform.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;

public class ManitoRole_controller : MonoBehaviour
{
    [SerializeField]
    private Text txt_none;
    [SerializeField]
    private Text txt_fight;
    [SerializeField]
    private Text txt_name;
    [SerializeField]
    private Image img_rank;
    [SerializeField]
    private Image img_none;
    [SerializeField]
    private Sprite[] numArr;
    [SerializeField]
    private HeroModel role;

    [SerializeField]
    public GameObject effects;
    [SerializeField]
    public GameObject leftPos;
    [SerializeField]
    public GameObject rightPos;

    [HideInInspector]
    public User_guild_manito uData;
    private int rank;
    public  Action<Transform,bool> onEffectShow;


    public void setData(User_guild_manito data,int num)
    {
        uData = data;
        rank = num;
        txt_name.text = uData.name;
        txt_fight.text = Language.Get(23023, new string[] { uData.fight_show.ToString("N0") });
        // rank doubles as the index into numArr, so it must be below that array's length.
        img_rank.sprite = numArr[rank];
        img_rank.gameObject.SetActive(true);
        if(uData.user_pet!=null)
        {
            // Once the model has data it is kept; later calls still refresh the texts and badge
            // but not the model.
            if(role.Data!=null)
            {
                return;
            }
            if(uData.user_dress!=null)
            {
                // Dress data is attached to the pet before the pet reaches the model.
                uData.user_pet.UserDresses = uData.user_dress;
            }
            role.Data = (uData.user_pet);
            
        }
    }

    public void setNone(bool isShow,int rank)
    {
        img_rank.sprite = numArr[rank];
        img_rank.gameObject.SetActive(isShow);
        txt_none.gameObject.SetActive(isShow);
        img_none.gameObject.SetActive(isShow);
    }
    public void OnClickInfo()
    {
        if (uData == null) return;

        // With no plays left, the click shows a tip and, for another player, a tip menu, instead
        // of the info panel.
        if (DataPort.manito.userData.num >= Manito_controller.Instance.playNum)
        {
            DataPort.tip.ViewSys(Language.Get(23024), false);

            if (uData.uid == DataPort.user.data.uid)
            {
                return;
            }

            //多做一次tip
            TipMenuData tipMenu = new TipMenuData();
            tipMenu.uid = uData.uid.ToString();
            // Ranks 0, 1, 3, 5 and other odd ranks anchor the menu on the right; ranks 2, 4, 6 and
            // other even ranks anchor it on the left.
            if (rank == 0 || rank % 2 == 1)
            {
                tipMenu.positionTranform = rightPos.transform;
            }
            else
            {
                tipMenu.positionTranform = leftPos.transform;
            }
            tipMenu.clickEnterCb = Manito_controller.Instance.OnMenuEnter;
            tipMenu.privateChatCb = Manito_controller.Instance.OnMenuAfter;
            tipMenu.sendFlowerCb = Manito_controller.Instance.OnMenuAfter;
            tipMenu.userInfoFight = uData.fight;
            if (MainController.ContainerFrontTop != null)
            {
                tipMenu.parent = MainController.ContainerFrontTop.transform;
            }
            DataPort.tip.ViewTipMenu(tipMenu);
            return; 
        }

        // The role models and status panel are hidden before the info panel opens over them.
        Manito_controller.Instance.SetStatusActive(false);
        Manito_controller.Instance.SetRoleActive(false);
        Manito_controller.Instance.info.gameObject.SetActive(true);
        Manito_controller.Instance.info.setData(uData, rank);
    }
    ///<summary>
    ///检查是否显示特效
    ///</summary>
    public void effectsShow(bool lucky)
    {
        if (onEffectShow != null)
        {
            onEffectShow(effects.transform,lucky);
        }
        

    }

    
    public void rolePlay()
    {
        role.Play("Win");
    }
    public void visbleRole(bool visble)
    {
        this.role.gameObject.SetActive(visble);
    }

    private void OnDestroy()
    {
        onEffectShow = null;
    }

}
