/*
 * Shows a timed wave tip and runs a callback when it ends. View cancels any tip still playing,
 * stores the new tip and callback, clears isEnd and shows the text. Play waits in real time, so a
 * timeScale of 0 does not stall it, then clears the text, sets isEnd and calls the callback once.
 * The Json2Vo overloads turn a tip type or a configured string into a WaveTipVo.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 波次提示：下一波、BOSS 警告、偷袭
/// </summary>
public class FightWaveTip : BaseISingleton<FightWaveTip>
{
    public Text txtTip;

    public bool isEnd = true;
    public WaveTipVo curVo;
    private Action _callBack;

    public static WaveTipVo Json2Vo(WaveTipType type)
    {
        WaveTipVo vo = new WaveTipVo();
        vo.type = type;
        return vo;
    }

    /// <summary>
    /// 配置中的 appearTip：类型名或提示语
    /// </summary>
    public static WaveTipVo Json2Vo(string s)
    {
        WaveTipVo vo = new WaveTipVo();
        WaveTipType type;
        // IsDefined checks the string as a member name. TryParse alone would also accept a numeric
        // string such as "3", so here "3" becomes a Warning with the text "3".
        if (Enum.IsDefined(typeof(WaveTipType), s) && Enum.TryParse(s, out type))
            vo.type = type;
        else
        {
            vo.type = WaveTipType.Warning;
            vo.text = s;
        }
        return vo;
    }

    public void View(WaveTipVo vo, Action callBack)
    {
        // Stopping the earlier coroutine drops the earlier tip's callback; that callback is then
        // overwritten and never called.
        StopAllCoroutines();
        curVo = vo;
        _callBack = callBack;
        isEnd = false;
        gameObject.SetActive(true);
        if (txtTip != null)
            txtTip.text = vo.Text;
        StartCoroutine(Play(vo));
    }

    private IEnumerator Play(WaveTipVo vo)
    {
        yield return new WaitForSecondsRealtime(vo.time);
        if (txtTip != null)
            txtTip.text = string.Empty;
        isEnd = true;
        // The field is cleared before the call, so a callback that calls View again keeps the new
        // callback it registers.
        Action cb = _callBack;
        _callBack = null;
        if (cb != null)
            cb();
    }
}
