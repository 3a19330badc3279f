/*
 * Toggle for one exchange tab. IsChoose acts only when the state changes; it swaps the chosen and
 * unchosen visuals and, on becoming chosen, tells the parent which cell kind to show.
 */
using UnityEngine;

public class EPagingCell : MonoBehaviour {
    [SerializeField]
    Exchange Eparent;

    [SerializeField]
    ExchangeCellType paging;

    [SerializeField]
    GameObject choose;
    [SerializeField]
    GameObject unChoose;

    bool isChoose;

    public void IsChoose(bool _isChoose)
    {
        if (isChoose != _isChoose)
        {
            isChoose = _isChoose;
            choose.SetActive(isChoose);
            unChoose.SetActive(!isChoose);

            if (isChoose)
            {
                Eparent.IsChoose(paging);
            }
        }
    }
}
