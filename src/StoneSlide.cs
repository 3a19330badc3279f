/*
 * Progress bar for stones toward a target. setData either shows the "new" badge or shows the bar.
 * In bar mode it writes "+changeNum" and "oldCard/grow", and clamps the target fill to 0–1. It
 * then animates the bar's X scale from a start value to that target over 0.5 s with iTween.
 * setDataPF and setDataHasPet run setData first and then replace the tip text. That order matters,
 * because setData itself sets tip 50052.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoneSlide : MonoBehaviour
{

    [SerializeField]
    private GameObject slideObjCont;

    [SerializeField]
    private Image img_new;

    [SerializeField]
    private Image slide;

    [SerializeField]
    private GameObject slideEff;

    [SerializeField]
    private GameObject addStoneEff;

    [SerializeField]
    private Text txt_addStone;

    [SerializeField]
    private Text txt_num;

    [SerializeField]
    private Text txt_Tip;
    
    void Start()
    {
    }
    

    /// <summary>
    /// Same display as setData with _isNew true.
    /// </summary>
    public void setDataNew()
    {
        img_new.gameObject.SetActive(true);
        slideObjCont.gameObject.SetActive(false);
    }

    public void setDataPF(bool isHeroPF, float scale, float oldToTween, int changeNum, int oldCard, int grow)
    {
        // Must run before the tip assignment below, because setData writes its own tip text.
        setData(false, scale, oldToTween, changeNum, oldCard, grow);
        if (isHeroPF)
        {
           //突破
            txt_Tip.text = Language.Get(50051);
        }
        else
        {
            //进化
            txt_Tip.text = Language.Get(50052);
        }
    }

    public void setDataHasPet(float scale, float oldToTween, int changeNum, int oldCard, int grow)
    {
        setData(false, scale, oldToTween, changeNum, oldCard, grow);
        txt_Tip.text = Language.Get(20006);
    }

    public void setData(bool _isNew, float scale, float oldToTween, int changeNum, int oldCard, int grow)
    {
        // In new mode no texts, effects or tween are touched.
        if (_isNew)
        {
            img_new.gameObject.SetActive(true);
            slideObjCont.gameObject.SetActive(false);
            return;
        }
        else
        {
            img_new.gameObject.SetActive(false);
            slideObjCont.gameObject.SetActive(true);
            txt_Tip.text = Language.Get(50052);
        }
        txt_addStone.text = "+" + changeNum;
        txt_num.text = oldCard + "/" + grow;
        if (scale > 1)
        {
            scale = 1;
        }
        if (scale < 0)
        {
            scale = 0;
        }
        // The full-bar effect shows only when the clamped target reaches 1.
        if (scale >= 1)
        {
            slideEff.gameObject.SetActive(true);
        }
        else
        {
            slideEff.gameObject.SetActive(false);
        }

        // The bar never animates backward: old 0.8 with new 0.5 restarts from 0 and tweens to 0.5.
        if (oldToTween >= scale)
        {
            oldToTween = 0;
        }

        addStoneEff.gameObject.SetActive(false);
        // Turning the effect off and on again restarts it on every call.
        addStoneEff.gameObject.SetActive(true);
        // Snaps the bar to the start value so there is no jump before the first tween update.
        tweenValue(oldToTween);
        // iTween calls tweenValue by its string name on this object every frame, so renaming that
        // method stops the bar from moving.
        iTween.ValueTo(slide.gameObject, iTween.Hash("from", oldToTween, "name", "upSlite", "to", scale, "time", 0.5, "onupdate", "tweenValue", "onupdatetarget", this.gameObject));
    }

    private void tweenValue(float value)
    {
        // Only X is scaled, so the bar's pivot decides which side it grows from.
        slide.transform.localScale = new Vector3(value, 1, 1);

    }
}
