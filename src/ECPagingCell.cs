/*
 * Toggle for one common-shop page. IsChoose acts only when the state changes; it swaps the chosen
 * and unchosen visuals and, on becoming chosen, switches the parent to its page.
 */
using UnityEngine;

public class ECPagingCell : MonoBehaviour
{
    [SerializeField]
    Exchange Eparent;

    [SerializeField]
    ExchangeCommonCellType paging;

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
                Eparent.SetCommonPaging(paging);
            }
        }
    }
}
