/*
 * Victory banner. Reset stops MasterAudio playlists, plays acWin and starts the star animation.
 * Update polls the active Animator according to anState and stops it at a point set by the star
 * count in vo. anState moves from ViewVictory to HoldVictory and from ViewStar to HoldStar only
 * through Update, and the Hold states do nothing further.
 */
using UnityEngine;
using UnityEngine.Experimental.Director;

using DarkTonic.MasterAudio;

public class FRTipWin : FRTip
{
    #region ui
    [SerializeField]
    private Animator victory;
    [SerializeField]
    private Animator star;
    [SerializeField]
    private AudioClip acWin;
    #endregion

    #region 动画
    /// <summary>
    /// 动画状态
    /// </summary>
    private enum WinAnimatorState
    {
        Null,
        ViewVictory,
        HoldVictory,
        ViewStar,
        HoldStar
    }
    /// <summary>
    /// Starts as Null, in which Update does nothing.
    /// </summary>
    private WinAnimatorState anState;

    /// <summary>
    /// 显示victory动画
    /// </summary>
    private void ViewVictory()
    {
        anState = WinAnimatorState.ViewVictory;
        victory.gameObject.SetActive(true);
    }

    /// <summary>
    /// victory动画执行完成停住
    /// </summary>
    private void HoldVictory()
    {
        anState = WinAnimatorState.HoldVictory;
    }

    /// <summary>
    /// 隐藏victory动画
    /// 显示star动画
    /// </summary>
    private void ViewStar()
    {
        anState = WinAnimatorState.ViewStar;
        victory.gameObject.SetActive(false);
        star.gameObject.SetActive(true);
    }

    private const int StarFrameTotal = 40;
    private const int StarFrame1 = 26;
    private const int StarFrame2 = 31;
    /// <summary>
    /// 根据星级停顿
    /// </summary>
    private void HoldStar()
    {
        anState = WinAnimatorState.HoldStar;
        star.Stop();
    }

    private void Update()
    {
        switch (anState)
        {
            case WinAnimatorState.ViewVictory:
                AnimatorStateInfo info = victory.GetCurrentAnimatorStateInfo(0);
                if (info.normalizedTime >= 1)
                {
                    HoldVictory();
                }
                break;
            case WinAnimatorState.ViewStar:
                info = star.GetCurrentAnimatorStateInfo(0);
                // Stops the star clip at a fraction chosen by vo.star: 0.65 for one star, 0.775
                // for two and the full clip for three or more. These equal 26/40 and 31/40 from
                // the StarFrame constants. With vo.star below 1 nothing matches, and anState stays
                // ViewStar.
                if ((vo.star == 1 && info.normalizedTime >= 0.65f)
                || (vo.star == 2 && info.normalizedTime >= 0.775f)
                || (vo.star >= 3 && info.normalizedTime >= 1)
                )
                {
                    HoldStar();
                }
                break;
            default:
                break;
        }
    }
    #endregion

    private void Awake()
    {
        star.gameObject.SetActive(false);
        victory.gameObject.SetActive(false);
    }

    public override void Reset(FightEndVo _vo)
    {
        base.Init(_vo);

        DarkTonic.MasterAudio.MasterAudio.StopAllPlaylists();
        // 胜负音效
        BaseISingleton<Common.SoundManager>.I.PlayKeySound2D(acWin);

        // Goes straight to ViewStar, which hides victory and shows star.
        ViewStar();
    }
}
