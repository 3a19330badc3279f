/*
 * Drives a health bar: SetBlood sets the bar's fill fraction, picks the bar sprite by how low that
 * fraction is, and, when given a pet base, shows that career's icon at native size. SetScaleXOnly
 * is a separate path that leaves fill and sprite unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlideHPTip : MonoBehaviour
{
    [SerializeField] private Image bloodSlider;
    [SerializeField] private Image CareerImage;
    [SerializeField] private Sprite[] CareerArray;
    [SerializeField] private Sprite[] _sprite;

    void Start()
    {
    }

    public void SetBlood(float current,Base_pet _base)
    {
        if (_base != null)
        {
            // career is 1-based, so career 1 uses CareerArray[0].
            Sprite careersprite = CareerArray[_base.career - 1];
            CareerImage.sprite = careersprite;
            CareerImage.SetNativeSize();
        }
        bloodSlider.fillAmount = current;
        // Reads back fillAmount, which Image clamps to 0..1, so current 1.5 selects sprite 0.
        SetIamgeSprite(bloodSlider.fillAmount);
    }

    public void SetScaleXOnly(float current)
    {
        bloodSlider.transform.SetLocalScaleX(current);
    }

    /// <summary>
    /// Bar colour: under 0.1 uses sprite 2, 0.1 to under 0.3 sprite 1, otherwise sprite 0.
    /// </summary>
    private void SetIamgeSprite(float _v)
    { 
        if (_v < 0.1f)
        {
            bloodSlider.sprite = _sprite[2];
        }
        else if (_v >= 0.1f && _v < 0.3f)
        {
            bloodSlider.sprite = _sprite[1];
        }
        else
        {
            bloodSlider.sprite = _sprite[0];
        }
    }
}
