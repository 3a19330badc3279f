using UnityEngine;

/// <summary>
/// Asks before gear is decomposed: shows what comes back (the gems set in it) and runs OnConfirm on
/// the player's yes.
/// </summary>
public class TipForgeDecomposeConfirmController : UIViewController<TipForgeDecomposeConfirmVo>
{
    [SerializeField]
    Transform cellContainer;

    public override void UpdateUI()
    {
        base.UpdateUI();
        for (int i = 0; i < Data.data.Count; i++)
        {
            CommonCell.Create(cellContainer, Data.data[i]);
        }
    }

    public void OnClickConfirm()
    {
        if (Data.OnConfirm != null)
        {
            Data.OnConfirm();
        }
        MainController.CloseUI("TipForgeDecomposeConfirm");
    }
}
