using UnityEngine;

public partial class Boss_Dragon
{
    /// <summary>
    /// 出场动画用的龙（b_dragoninit），出场结束后销毁
    /// </summary>
    private GameObject bab;
    private Animator anAnimator;
    private bool isInitAppeared;
    private bool isInitAppearEnd;
}
