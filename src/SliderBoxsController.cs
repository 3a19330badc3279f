/*
 * Lays out a row of SliderBoxsCell boxes across the width of this object and fills a slider to
 * show progress. SetData takes the award, threshold and status lists either as arrays or as
 * strings, split on '|' for awards and ',' for the other two. UpdateUI creates any missing cells
 * from the prefab and places each by its threshold relative to the last threshold. It also routes
 * their clicks out through OnClickCallback with the cell index. All three lists are read by the
 * same index, so conditionsNum and status need at least as many entries as awards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SliderBoxsController : MonoBehaviour
{
    private string[] awards;
    private string[] conditionsNum;
    private string[] status;
    private int curNum;
    private float curWidth; 

    [SerializeField]
    private UISliderController slider;
    [SerializeField]
    private SliderBoxsCell prefabCell;

    private List<SliderBoxsCell> sliderBoxsCellList = new List<SliderBoxsCell>();

    public Action<int> OnClickCallback;

    void Awake()
    {
        // The width is read once here, so later size changes of this object don't move the boxes.
        curWidth = gameObject.transform.rectTransform().rect.width;
    }

    public void SetData(string _awards, string _conditionsNum, string _status, int _curNum)
    {
        awards = _awards.ToArray('|', true, true);
        conditionsNum = _conditionsNum.ToArray(',', true, true);
        status = _status.ToArray(',', true, true);
        curNum = _curNum;
        UpdateUI();
    }

    public void SetData(string[] _awards, string[] _conditionsNum, string[] _status, int _curNum)
    {
        awards = _awards;
        conditionsNum = _conditionsNum;
        status = _status;
        curNum = _curNum;
        UpdateUI();
    }

    public void UpdateUI()
    {
        int len = awards.Length;
        for (int i = 0; i < len; i++)
        {
            // Cells are only ever added. When a later call has fewer awards, the extra cells are
            // not touched.
            if (sliderBoxsCellList.Count <= i)
            {
                var obj = UnityEngine.Object.Instantiate<SliderBoxsCell>(prefabCell);
                obj.transform.SetParent(this.transform, false);
                sliderBoxsCellList.Add(obj);
            }

            float posX;
            // The last box sits at the right edge, and the others are placed at their threshold
            // over the last threshold. For example, thresholds 50, 100, 200 on width 400 give 100,
            // 200 and 400. Shifted by half the width, these become -100, 0 and 200 from the
            // centre.
            if (i == len - 1)
            {
                posX = curWidth;
            }
            else
            {
                float cur = float.Parse(conditionsNum[i]);
                float max = float.Parse(conditionsNum[len - 1]);
                float progress = cur / max;
                posX = progress * curWidth;
            }
          
            sliderBoxsCellList[i].rectTransform().SetAnchorPositionX(posX - curWidth * 0.5f);
            sliderBoxsCellList[i].SetContent(awards[i], conditionsNum[i], status[i], curNum, i);
            sliderBoxsCellList[i].OnClickCallback = OnClick;
        }

        // The fill is curNum over the last threshold, capped at 1. For example, 150 of 200 gives
        // 0.75, and 300 of 200 gives 1.
        float value = curNum / float.Parse(conditionsNum[conditionsNum.Length - 1]);
        value = value > 1 ? 1 : value;
        slider.fillAmount = value;
    }

    void OnClick(int obj)
    {
        if (OnClickCallback != null)
        {
            OnClickCallback(obj);
        }
    }

    void OnDestroy()
    {
        
    }
}
