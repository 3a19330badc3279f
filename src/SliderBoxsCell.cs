/*
 * One reward box on a progress bar. SetContent stores the box's awards, threshold, status, current
 * progress and index, then picks a look. Sprite 1, with the opening effect and animation running,
 * is used when the threshold is reached and status is 0. Sprite 2 is used when the threshold is
 * reached and status is 1, and sprite 0 otherwise. OnClick passes the index to OnClickCallback
 * only in the first of those states; otherwise it shows the award tip.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SliderBoxsCell : MonoBehaviour
{
    [SerializeField]
    private Text txtNum;
    [SerializeField]
    private Image imgIcon;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private Sprite[] boxStatus;
    [SerializeField]
    private GameObject fxOpens;
    protected string awards;
    protected string conditionsNum;
    protected string status;
    protected int curNum;
    protected int index;

    public Action<int> OnClickCallback;

    public virtual void SetContent(string _awards, string _conditionsNum, string _status, int _curNum, int _index)
    {
        this.gameObject.SetActive(true);

        awards = _awards;
        conditionsNum = _conditionsNum;
        status = _status;
        index = _index;
        curNum = _curNum;

        txtNum.text = conditionsNum;

        int maxIndex = boxStatus.Length;

        // The open animation is started and frozen at speed 0, so it only moves when the box turns
        // out to be claimable below.
        if (animator != null)
        {
            animator.PlayInFixedTime("baoxiang_open");
            animator.speed = 0;
        }
        if (fxOpens != null)
        {
            fxOpens.SetActive(false);
        }
        // conditionsNum and status must be integer strings, since int.Parse throws on anything
        // else. For example, threshold 100 with curNum 120 and status 0 gives the claimable look.
        if (int.Parse(conditionsNum) <= curNum && int.Parse(status) == 0)
        {         
            if (fxOpens != null)
            {
                fxOpens.SetActive(true);
            }
            if (animator != null)
            {
                animator.GetComponent<Animator>().speed = 1;
            }
            // With an empty sprite array, the icon is left unchanged.
            if (maxIndex > 0)
            {
                imgIcon.sprite = boxStatus[1];
                imgIcon.SetNativeSize();
            }
        }
        else if (int.Parse(conditionsNum) <= curNum && int.Parse(status) == 1)
        {
            if (maxIndex > 0)
            {
                imgIcon.sprite = boxStatus[2];
                imgIcon.SetNativeSize();
            }                          
        }
        else
        {
            if (maxIndex > 0)
            {
                imgIcon.sprite = boxStatus[0];
                imgIcon.SetNativeSize();
            }
        }
    }

    public virtual void OnClick()
    {
        // A box whose threshold is not reached, or whose status is anything but 0, only shows the
        // tip with its awards.
        if (int.Parse(conditionsNum) > curNum || int.Parse(status) != 0)
        {
            //上一级条件没有满足
            TipAwardBox.Show(awards, Language.Get(162, null, '#'));
            return;
        }
        if (OnClickCallback != null)
        {
            OnClickCallback(index);
        }
    }

    void OnDestroy()
    {
        OnClickCallback = null;
    }
}
