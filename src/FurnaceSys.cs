/*
 * Drives the furnace screen's tabs. Awake wires the soul-stone composite and weapon decomposition
 * buttons, and each click calls displayInterface to show one panel, hide the other and initialise
 * the shown one with its display type. The static isOperating flag is shared with
 * DecompositionInterface, which sets it while a decomposition request and its animations run; tab
 * clicks return early while it is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class FurnaceSys : MonoBehaviour
{
    /// <summary>
    /// Static, so one value spans every instance and outlives this object's destruction in ToBack.
    /// </summary>
    public static bool isOperating = false;
    [SerializeField]
    CompositeInterface interface_composite;
    [SerializeField]
    DecompositionInterface interface_decomposition;

    [SerializeField]
    Button btn_compositeSoulStone;
    [SerializeField]
    Button btn_compositeBible;
    [SerializeField]
    Button btn_decompositionWeapon;
    //imgfont
    [SerializeField]
    Image imgfont_compositeSoulStone;
    [SerializeField]
    Image imgfont_compositeBible;
    [SerializeField]
    Image imgfont_decompositionWeapon;
    [SerializeField]
    Sprite font_compositeSoulStone;
    [SerializeField]
    Sprite font_compositeBible;
    [SerializeField]
    Sprite font_decompositionWeapon;
    //current sprite
    [SerializeField]
    Sprite img_current;
    Image img_compositeSoulStone;
    Image img_compositeBible;
    Image img_decompositionWeapon;

    EnumType.DisplayType initType;
    /// <summary>
    /// Starts as None; the composite panel is re-initialised only when the requested type differs
    /// from this, so reopening the same composite tab keeps its state.
    /// </summary>
    EnumType.DisplayType currentDisplayType;

    public void Awake()
    {
        Open();
    }

    /// <summary>
    /// Each call adds listeners on top of existing ones; Awake, through Open, makes the one call.
    /// </summary>
    public void setPanelInit()
    {
        btn_compositeSoulStone.onClick.AddListener(() => {
                if (isOperating)
                {
                    return;
                }
                displayInterface(EnumType.InterfaceType.Composite, EnumType.DisplayType.SoulStone);

        });
        btn_decompositionWeapon.onClick.AddListener(() => {
            if (isOperating)
            {
                return;
            }
            displayInterface(EnumType.InterfaceType.Decomposition, EnumType.DisplayType.Equip);
        });
    }

    public void Open()
    {
        setPanelInit();
    }

    /// <summary>
    /// Composite shows its panel and hides decomposition. Decomposition acts only while its panel
    /// is hidden and then always re-runs Init, so a second click on an open decomposition tab falls
    /// to the last branch and changes nothing. Material or None hides both panels.
    /// </summary>
    void displayInterface(EnumType.InterfaceType type, EnumType.DisplayType dtype)
    {
        bool composite = false, decomposition = false, material = false;
        switch (type)
        {
            case EnumType.InterfaceType.Composite:
                composite = true;
                break;
            case EnumType.InterfaceType.Decomposition:
                decomposition = true;
                break;
            case EnumType.InterfaceType.Material:
                material = true;
                break;
        }
        if (composite)
        {
            if (!interface_composite.gameObject.activeSelf)
            {
                interface_composite.gameObject.SetActive(true);
            }
            if (interface_decomposition.gameObject.activeSelf)
            {
                interface_decomposition.gameObject.SetActive(false);
            }
            if (currentDisplayType != dtype)
            {
                currentDisplayType = dtype;
                interface_composite.Init(dtype);
            }
        }
        else if (decomposition && !interface_decomposition.gameObject.activeSelf)
        {
            // Recording Equip here means a later switch back to the soul-stone composite tab sees
            // a different type and re-initialises that panel.
            currentDisplayType = dtype;
            if (interface_composite.gameObject.activeSelf)
            {
                interface_composite.gameObject.SetActive(false);
            }
            interface_decomposition.gameObject.SetActive(true);
            interface_decomposition.Init(dtype);
        }
        else
        {
            if (!composite)
            {
                if (interface_composite.gameObject.activeSelf)
                {
                    interface_composite.gameObject.SetActive(false);
                }
            }
            if (!decomposition)
            {
                if (interface_decomposition.gameObject.activeSelf)
                {
                    interface_decomposition.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Destroys the furnace screen's GameObject along with its children.
    /// </summary>
    public void ToBack()
    {
        Destroy(this.gameObject);
    }
}
