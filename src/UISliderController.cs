using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar drawn by a filled image; fillAmount runs from 0 to 1.
/// </summary>
public class UISliderController : MonoBehaviour
{
    [SerializeField]
    private Image imgFill;

    private float amount = 0f;

    public float fillAmount
    {
        get { return amount; }
        set
        {
            amount = Mathf.Clamp01(value);
            imgFill.fillAmount = amount;
        }
    }
}
