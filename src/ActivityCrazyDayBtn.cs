/*
 * Drives one day selector. SetStatus locks or unlocks it and picks its status sprite, a press on a
 * locked day shows a notice, and turning the toggle on asks the controller to select this day.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ActivityCrazyDayBtn : MonoBehaviour , IPointerDownHandler
{
    [SerializeField]
    private int index;

    [SerializeField]
    private Image imgCover;

    [SerializeField]
    private Toggle toggle;

    [SerializeField]
    private Image imgStatus;

    [SerializeField]
    private Sprite[] sprStatus;

    public ActivityCrazyController activityCrazyController;

    public void SetStatus(bool type)
    {
        toggle.interactable = type;
        imgCover.gameObject.SetActive(!type);

        // Event end takes precedence over lock state: sprite 2 after the end, otherwise sprite 1
        // when unlocked and sprite 0 when locked.
        if (DataPort.seven.sevenActEndTime < Singleton.Instance.curServerTime)
        {
            imgStatus.sprite = sprStatus[2];
        }
        else if (type)
        {
            imgStatus.sprite = sprStatus[1];
        }
        else
        {
            imgStatus.sprite = sprStatus[0];
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!toggle.interactable)
        {
            DataPort.tip.ViewSys(Language.Get(168), false);
        }
    }

    public void OnChangeDay(bool type)
    {
        // Only switching on selects the day; switching off does nothing.
        if (type)
        {
            activityCrazyController.SelectDay(index);
        }
    }

    public void SetToggle()
    {
        toggle.isOn = true;
    }
}
