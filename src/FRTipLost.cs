/*
 * Loss banner. Awake hides the boar0 objects. Reset stops all MasterAudio playlists, plays acLose
 * through the sound manager and shows boar0 only for a wild boar copy fight. The click handlers
 * show a localized tip while teaching is active. Otherwise they dispatch Card, Hero, Pet or Shop
 * to FightResult.OnResultBtn.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class FRTipLost : FRTip
{
    #region ui
    [SerializeField]
    private GameObject[] boar0;
    [SerializeField]
    private AudioClip acLose;
    #endregion

    private void Awake()
    {
        foreach (var obj in boar0)
        {
            obj.SetActive(false);
        }
    }

    public override void Reset(FightEndVo _vo)
    {
        base.Reset(_vo);
        // Playlists are stopped before the clip starts, so background music does not play under
        // the loss sound.
        DarkTonic.MasterAudio.MasterAudio.StopAllPlaylists();
        // 胜负音效
        BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(acLose);
        ViewOthers();
    }

    private void ViewOthers()
    {
        // 拯救勇者失败
        if (GameInfo.fightSType.isWildBoarCopy)
        {
            foreach (var obj in boar0)
            {
                obj.SetActive(true);
            }
        }
    }
    
    

    // 前往获取武将(仓库)
    public void OnClickGetHero()
    {
        if (TeachStepManage.IsTeach())
        {
             
             DataPort.tip.ViewSys(Language.Get(44028),false);
            return;
        }
       
        FightResult.OnResultBtn(ResultBtnState.Card);
    }
    // 前往提升装备
    public void OnClickEquip()
    {
        if (TeachStepManage.IsTeach())
        {
             
             DataPort.tip.ViewSys(Language.Get(44029),false);
            return;
        }
       
        // This sends Hero, and OnClickHero below sends Pet. The state passed, not the method name,
        // decides where the player goes.
        FightResult.OnResultBtn(ResultBtnState.Hero);
    }
    // 玩家提升英雄等级
    public void OnClickHero()
    {
        if (TeachStepManage.IsTeach())
        {
             
             DataPort.tip.ViewSys(Language.Get(44030),false);
            return;
        }
       
        FightResult.OnResultBtn(ResultBtnState.Pet);
    }
    // 前往商城
    public void OnClickShop()
    {
        if (TeachStepManage.IsTeach())
        {
             
             DataPort.tip.ViewSys(Language.Get(44031),false);
            return;
        }
       
        FightResult.OnResultBtn(ResultBtnState.Shop);
    }
}
