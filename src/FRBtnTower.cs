/*
 * Shows a countdown panel after a tower fight, hidden until Reset. NextSecond updates txtTip each
 * second through Language.Get(44017). Once _time drops below zero, it hides the panel and invokes
 * onNextTower. OnClick stops the countdown, hides the panel and invokes onCancel instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FRBtnTower : FRBtn
{
    private const int TIME_HOLD = 5;
    [SerializeField]
    private Text txtTip;

    private int _time;
    public System.Action onNextTower; // 下一层 回调
    public System.Action onCancel; // 自动跳转取消
    
    public override void Init(FightEndVo _vo)
    {
        base.Init(_vo);
        // _time is set only here, so a Reset without a fresh Init continues from whatever count
        // remains.
        _time = TIME_HOLD;
        gameObject.SetActive(false);
    }

    public override void Reset(FightEndVo _vo)
    {
        base.Reset(_vo);
        gameObject.SetActive(true);
        coroNextSecond = StartCoroutine(NextSecond());
    }

    Coroutine coroNextSecond;
    private IEnumerator NextSecond()
    {
        if (_time < 0)
        {
            OnTimeEnd();
            yield break;
        }

        txtTip.text = Language.Get(44017, new string[] { _time.ToString() });
        yield return new WaitForSeconds(1f);
        _time--;
        coroNextSecond = StartCoroutine(NextSecond());
    }

    private void OnTimeEnd()
    {
        gameObject.SetActive(false);

        if (onNextTower != null)
        {
            onNextTower();
        }
    }

    public void OnClick()
    {
        StopCoroutine(coroNextSecond);
        gameObject.SetActive(false);

        if (onCancel != null)
        {
            onCancel();
        }
    }

    private void OnDestroy()
    {
        onNextTower = null;
        onCancel = null;
    }
}
