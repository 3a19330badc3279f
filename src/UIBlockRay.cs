using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On a UI area over the town: while the pointer is on it, taps do not make the role walk.
/// </summary>
public class UIBlockRay : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public static bool isEnter = false;

    public void OnPointerEnter(PointerEventData eventData)
    {
        isEnter = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isEnter = false;
    }

    void OnDisable()
    {
        isEnter = false;
    }
}
