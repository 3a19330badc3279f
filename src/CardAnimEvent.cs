using UnityEngine;

/// <summary>
/// 抽卡动画事件交互
/// </summary>
public class CardAnimEvent : MonoBehaviour 
{
    /// <summary>
    /// 英雄动画交互脚本
    /// </summary>
    [SerializeField]
    private CardAnimHeroEff cev;

    /// <summary>
    /// 装备动画交互脚本
    /// </summary>
    [SerializeField]
	private CardAnimEquipEff cevEquip;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// 生成英雄模型
    /// </summary>
    public void birthHeroEvent()
	{
        // Called from animation events. Passes null to birthHero.
        cev.birthHero(null);
	}

    /// <summary>
    /// 展示卡牌正面
    /// </summary>
	public void showCardEvent()
    {
        // The card face is shown before the hero leaves, in the order the animation event expects.
        cev.showCard();
        cev.heroGo();
	}

    public void showQualityEff()
    {
        cev.showQualityEff();
    }
    /// <summary>
    /// 隐藏按钮的显示
    /// </summary>
    public void hideBtnEvent()
    {
        cev.hideBtn();
    }
    /// <summary>
    /// 英雄待机动作
    /// </summary>
    public void heroIdleEvent()
    {
        cev.heroIdle();
    }

    /// <summary>
    /// 装备盒子的动画展示
    /// </summary>
    public void EquipBoxShow()
    {
		cevEquip.playShowEquipBox();
    }

    /// <summary>
    /// 装备盒子打开
    /// </summary>
    public void EquipOpenBoxFirst()
    {
        cevEquip.openBoxFirst();
    }

    public void sound_KnowDoor()
    {
        CardAnimManager.instance.playSound("ChouCardKnockDoor");
    }

    public void sound_CardShow()
    {
        // Stops earlier card sounds so the show sound does not overlap them.
        DarkTonic.MasterAudio.MasterAudio.StopBus("card");
        CardAnimManager.instance.playSound("ChouCardShow");
    }
}
