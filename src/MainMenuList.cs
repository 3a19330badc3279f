/*
 * Sizes a menu panel to its active children through Unity's layout callbacks. The container is
 * hidden when nothing is active, on disable and on click, and the card button is set from
 * charge-card data on enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuList : MonoBehaviour, ILayoutGroup, ILayoutController
{
    [SerializeField]
    private RectTransform rect;
    [SerializeField]
    private GameObject ContParent;
    [SerializeField]
    private GameObject btnYueCard;
    [SerializeField]
    int pldHight = 144;

    int childNum = 1;

    public void SetLayoutHorizontal()
    {
        childNum = 0;
        // Only children active in the hierarchy count. With none, the container is hidden and the
        // size is left as it was.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                childNum++;
            }
        }

        if (childNum == 0)
        {
            if (this.ContParent && this.ContParent.activeSelf)
            {
                this.ContParent.SetActive(false);
            }
            return;
        }

        //如果列超出4，则进来2排显示
        if (childNum > 4)
        {
            rect.sizeDelta = new Vector2(540, pldHight * 2);
        }
        else
        {
            // Up to four children fit one row, so 3 children give 20 + 130 × 3 = 410 wide. Five or
            // more use a fixed 540 width and two rows.
            rect.sizeDelta = new Vector2(20 + 130 * childNum, pldHight);
        }
        print(childNum + "    " + rect.sizeDelta.x);
    }

    public void SetLayoutVertical()
    {
    }

    void Awake()
    {
    }

    void OnEnable()
    {
        // Defaults to true, so the button stays hidden when card data is missing. It shows only
        // when no days remain and the extreme card is not bought.
        bool isActive = true;
        if (DataPort.chargeCard != null && DataPort.chargeCard.userChargeCard != null)
        {
            isActive = DataPort.chargeCard.userChargeCard.daysNum > 0 || DataPort.chargeCard.userChargeCard.isBuyExtreme;
        }
        btnYueCard.gameObject.SetActive(!isActive);
    }

    void OnDisable()
    {
        if (this.ContParent && this.ContParent.activeSelf)
        {
            this.ContParent.SetActive(false);
        }
    }

    public void onClick()
    {
        if (this.ContParent && this.ContParent.activeSelf)
        {
            this.ContParent.SetActive(false);
        }
    }
}
