/*
 * Displays a quality indicator. Setting Quality stores the index and refreshes the UI: index 4
 * shows ssr, index 5 shows sssr, and any other index shows the matching sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityImage : MonoBehaviour {

    [SerializeField]
    private Sprite[] qualityIconSpr;

    [SerializeField]
    private Image qualityIcon;

    [SerializeField]
    private GameObject ssr;

    [SerializeField]
    private GameObject sssr;

    private int qualityIndex = -1;

    public int Quality
    {
        set { qualityIndex = value; UpdateUI(); }
    }

    private void UpdateUI()
    {
        // Everything is hidden first, so only one indicator shows after each change, and index -1
        // leaves all hidden.
        qualityIcon.gameObject.SetActive(false);
        ssr.SetActive(false);
        sssr.SetActive(false);

        if (qualityIndex == -1)
        {
            return;
        }

        switch (qualityIndex)
            {
                case (4):
                    ssr.SetActive(true);
                    break;
                case (5):
                    sssr.SetActive(true);
                    break;
                default:
                    qualityIcon.gameObject.SetActive(true);
                    // For example, index 2 shows qualityIconSpr[2], so the index must lie within
                    // the array.
                    qualityIcon.sprite = qualityIconSpr[qualityIndex];
                    qualityIcon.SetNativeSize();
                    break;
            }
    }
}
