/*
 * Draws a row of progress points for the tower. Setting CurLayer recomputes the layer number each
 * point shows and marks points below the current layer as passed. It also highlights the current
 * point with the effect objects and sets the slider fill from that point's index. The numbers are
 * derived from layerInterval, so the row shows the block of layers around the current layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerProgress : MonoBehaviour
{
    [SerializeField] private Sprite[] pointIcon;
    [SerializeField] private Font[] fonts;
    [SerializeField] private GameObject[] effectObj;
    [SerializeField] private UISliderController uiSliderController;
    [SerializeField] private Image[] pointImg;
    [SerializeField] private Text[] pointTxt;
    public int layerMax = 100;
    public int layerInterval = 5;
    private int curLayer = 1;

    public int CurLayer
    {
        get { return curLayer; }
        set
        {
            curLayer = value;
            UpdateUI();
        }
    }

    /// <summary>
    /// With layerInterval 5 and six points: curLayer 12 gives numbers 10 to 15, so point 2 is
    /// current and the fill is 0.4. curLayer 10 has no remainder, so the block steps back to 5 to
    /// 10; point 5 is current and the fill is 1.
    /// </summary>
    private void UpdateUI()
    {
        int i;
        int cnt = pointImg.Length;
        int intervalNum = curLayer / layerInterval;
        int layerMod = curLayer % layerInterval;
        int layerIndex = 0;
        int num = 0;
        for (i = 0; i < cnt; i++)
        {
            num = intervalNum * layerInterval + i;
            if (layerMod == 0)
            {
                num = (intervalNum - 1) * layerInterval + i;
            }

            // Layers up to layerInterval show the fixed labels 1, 2, and so on, with the last
            // label reaching to 100. Otherwise the first label reads from 1 and the last reads to
            // 100. Near the top the last label is a plain number.
            if (curLayer < layerInterval + 1)
            {
                pointTxt[i].text = i == cnt - 1 ? i + 1 + "-100" : (i + 1).ToString();
                num = i + 1;
            }
            else if (curLayer >= (layerMax - layerInterval))
            {
                pointTxt[i].text = i == 0 ? "1-" + num : num.ToString();
            }
            else if (i == 0)
            {
                pointTxt[i].text = "1-" + num;
            }
            else if (i == cnt - 1)
            {
                pointTxt[i].text = num + "-100";
            }
            else
            {
                pointTxt[i].text = num.ToString();
            }

            pointTxt[i].font = fonts[1];
            if (curLayer > num)
            {
                pointImg[i].enabled = true;
                pointImg[i].sprite = pointIcon[0];
                pointTxt[i].font = fonts[0];
            }
            else if (curLayer == num)
            {
                layerIndex = i;
                pointImg[i].enabled = true;
                // At layerMax the current point is drawn as passed; otherwise its image is hidden
                // and only the effects mark it.
                if (curLayer == layerMax)
                {
                    pointImg[i].sprite = pointIcon[0];
                    pointTxt[i].font = fonts[0];
                }
                else
                {
                    pointImg[i].enabled = false;
                    pointImg[i].sprite = pointIcon[1];
                }

                SetEffect(pointImg[i].transform);
            }
            else
            {
                pointImg[i].enabled = false;
            }
        }

        uiSliderController.fillAmount = (layerIndex * 0.2f) >= 1 ? 1 : layerIndex * 0.2f;
    }

    private void SetEffect(Transform _transform)
    {
        int i;
        int count = 2;
        for (i = 0; i < count; i++)
        {
            // Only the first two effectObj entries are used. At layerMax the first is hidden and
            // only the second is moved onto the point.
            if (curLayer == layerMax && i == 0)
            {
                effectObj[i].SetActive(false);
                continue;
            }

            effectObj[i].SetActive(true);
            effectObj[i].transform.SetParent(_transform);
            effectObj[i].transform.localPosition = Vector3.zero;
            effectObj[i].transform.localScale = Vector3.one;
        }
    }
}
