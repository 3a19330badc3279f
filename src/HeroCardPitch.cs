/*
 * Shows an owned pet as a card: a pet at position 0 is drawn in full colour and can be dragged,
 * with the on-board flag hidden; any other position greys the card, shows the flag and disables
 * dragging.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroCardPitch : UIDataController<User_pet>
{
    [SerializeField] private GameObject objFlagOnBoard;
    [SerializeField] public HeroCard card;

    public override void UpdateUI()
    {
        base.UpdateUI();

        card.UserPet = data;

        FollowObjDrag fod = GetComponent<FollowObjDrag>();
        if (data.position == 0)
        {
            //회색이미지 비활성화
            card.SetGrey(false);

            objFlagOnBoard.SetActive(false);
            if (fod != null) fod.dragEnable = true;
        }
        else
        {
            //회색이미지 활성화
            card.SetGrey(true);

            objFlagOnBoard.SetActive(true);
            if (fod != null) fod.dragEnable = false;
        }
    }
}
