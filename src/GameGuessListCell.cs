/*
 * Draws one ranking row: position as "N.", player name, a localized bet-count text and the award
 * as "X<n>".
 */
using UnityEngine;
using UnityEngine.UI;

public class GameGuessListCell : UIViewController<GameGuessListCellVo>
{
    [SerializeField]
    Text txt_No;
    [SerializeField]
    Text txt_name;
    [SerializeField]
    Text txt_time;
    [SerializeField]
    Text txt_award;

    public override void UpdateUI()
    {
        base.UpdateUI();
        txt_No.text = Data.playerNo + ".";
        txt_name.text = Data.name;
        txt_time.text = Language.Get(23153, new string[] { Data.time.ToString() }, '#');
        txt_award.text = "X" + Data.awards;
    }

}
