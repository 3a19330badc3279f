/*
 * Controls the ring of lights around the wheel. lightA and lightB are merged into one list, which
 * the other methods index by position. That list can show a set of positions, light only the one
 * nearest an angle, blink one light a set number of times, or alternate the two groups with a
 * callback at a chosen tick. Blinking and alternating run through InvokeRepeating, and every start
 * and stop calls CancelInvoke, so only one animation runs at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DiscLightManage : MonoBehaviour {

    /// <summary>
    /// Interval in seconds between the alternating steps of StartFlashAll.
    /// </summary>
    [SerializeField]
    private float times = 0.25f;

    private int angleNum = 8;

    [SerializeField]
    private Image[] lightA;

    [SerializeField]
    private Image[] lightB;

    // 灯光集合 当前集合
    private List<Image> lightAll;

    /// <summary>
    /// A value of 0 means flash() never ends on its own, only through StopFlashAll or another
    /// start.
    /// </summary>
    [SerializeField]
    private uint flashNumMax;// 闪烁次数最大值

    // 角度集合
    private List<int> angleList;

    private bool isFlashListA = true;// 是否现实ListA

    /// <summary>
    /// Tick count at which pointCB fires; StartFlashAll and StopFlashAll reset it.
    /// </summary>
    private int flashNumToCB = 7;

    private float maxAnge;
    private int flashNumCurr;

    private System.Action pointCB;// 指针回调
    private System.Action completeCB;//结束回调

    private int flashOneNumMax;
    private int flashOneNumCurr;

    private Image currOneLight;

    private System.Action flashOneCB;

    void Awake()
    {
        // Angle from which the nearest sector wraps back to 0: with 8 sectors, 360 - 45 * 0.5 =
        // 337.5.
        this.maxAnge = 360f - 360f / this.angleNum * 0.5f;

        // Sector angles 0, 45, ... 315 for 8 sectors.
        int angleSpace = 360 / angleNum;
        angleList = new List<int>();
        for (int i = 0; i < angleNum; i++)
        {
            angleList.Add(angleSpace * i);
        }
    }

    // Use this for initialization
    void Start()
    {
        int first = 0;
        int sencond = 0;
        int max = this.lightA.Length;
        lightAll = new List<Image>();
        // Interleaves the lights as A0, B0, A1, B1 ..., so lightB must be at least as long as
        // lightA. The list exists only after Start, so the public methods need Start to have run.
        for (int i = 0; i < max; i++)
        {
            this.lightAll.Add(this.lightA[first]);
            this.lightAll.Add(this.lightB[sencond]);
            first++;
            sencond++;
        }

        for (int i = 0; i < lightAll.Count; i++)
        {
            lightAll[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 仅仅显示选中状态
    /// </summary>
    /// <param name="indexList"></param>
    public void setLightBuyIndexs(List<int> indexList)
    {
        int isIndex = -1;
        for (int i = 0; i < lightAll.Count; i++)
        {
            // Light i is on only when i appears in the list; indexes beyond the lights are
            // ignored.
            isIndex = indexList.IndexOf(i);
            lightAll[i].gameObject.SetActive(isIndex == -1 ? false : true);
        }
    }


    //------------------ 当个

    public void StartFlashOneBuyAngle(float _angle, int num,System.Action _flashOneCB)
    {
        this.flashOneCB = _flashOneCB;       
        this.StopFlashOne();
        // The callback is stored before StopFlashOne, which does not clear it, so it survives the
        // restart.
        this.currOneLight = this.lightAll[this.getCurrIndex(_angle)];
        flashOneNumMax = num;
        flashOneNumCurr = 0;
        this.InvokeRepeating("flashBuyIndex", 0, 0.5f);
    }
    public void StartFlashOneBuyIndex(int _index, int num, System.Action _flashOneCB)
    {
        this.flashOneCB = _flashOneCB;
        // Out-of-range indexes are clamped to the first or last light instead of failing.
        if (_index > this.lightAll.Count-1)
        {
            _index = this.lightAll.Count-1;
        }
        if (_index < 0)
        {
            _index = 0;
        }        
        this.StopFlashOne();
        this.currOneLight = this.lightAll[_index];
        this.flashOneNumMax = num;
        this.flashOneNumCurr = 0;
        this.InvokeRepeating("flashBuyIndex", 0, 0.5f);
    }

    public void StopFlashOne()
    {
        this.CancelInvoke();
        if (currOneLight != null)
        {
            this.currOneLight.gameObject.SetActive(false);
            currOneLight = null;
        }
    }

    private void flashBuyIndex()
    {
        // A count of 0 never ends and blinks until StopFlashOne. Example: a count of 3 toggles on
        // ticks 0 to 3, every 0.5 s. The fifth tick then turns all lights off and runs the
        // callback once.
        if (flashOneNumMax > 0 && flashOneNumCurr > flashOneNumMax)
        {
            this.CancelInvoke();
            for (int i = 0; i < lightAll.Count; i++)
            {
                lightAll[i].gameObject.SetActive(false);
            }
            if (this.flashOneCB != null)
            {
                this.flashOneCB();
                this.flashOneCB = null;
            }
            this.currOneLight = null;
            return;
        }
        else
        {
            if (this.currOneLight != null)
            {
                this.currOneLight.gameObject.SetActive(!this.currOneLight.gameObject.activeSelf);
            }
        }
        flashOneNumCurr++;
    }

    //---------------------- 全部闪烁动画，定点回调

    /// <summary>
    /// 开始闪烁动画
    /// </summary>
    /// <param name="_flashNumToCB">当闪烁次数到指定数的时候调用pointCB方法</param>
    /// <param name="_pointCB">到指定点位的时候回调</param>
    /// <param name="_completeCB">指定最大值为0时为无效</param>
    public void StartFlashAll(int _flashNumToCB, System.Action _pointCB = null, System.Action _completeCB = null)
    {
        // Stops any single-light blink first, since both animations share this component's invoke
        // queue.
        this.CancelInvoke();
        this.flashNumToCB = _flashNumToCB;
        this.pointCB = _pointCB;
        this.completeCB = _completeCB;

        flashNumCurr = 0;
        InvokeRepeating("flash", 0, times);
    }

    public void StopFlashAll()
    {
        this.flashNumToCB = 0;
        this.pointCB = null;
        this.completeCB = null;

        flashNumCurr = 0;
        this.CancelInvoke();
        for (int i = 0; i < lightAll.Count; i++)
        {
            lightAll[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 灯光闪烁控制器
    /// </summary>
    private void flash()
    {
        // Ends only when flashNumMax is above 0 and the tick count exceeds it; the completion
        // callback runs once.
        if (flashNumMax > 0 && flashNumCurr > flashNumMax)
        {
            this.CancelInvoke();
            if (this.completeCB != null)
            {
                this.completeCB();
            }
            this.completeCB = null;
            return;
        }
        else
        {
            // Example: a flashNumToCB of 7 with the default 0.25 s interval fires pointCB on the
            // eighth tick, about 1.75 s in, and then clears it.
            if (flashNumCurr == this.flashNumToCB)
            {
                if (this.pointCB != null)
                {
                    this.pointCB();
                }
                this.pointCB = null;
            }
            for (int i = 0; i < lightA.Length; i++)
            {
                lightA[i].gameObject.SetActive(isFlashListA);
            }
            for (int i = 0; i < lightB.Length; i++)
            {
                lightB[i].gameObject.SetActive(!isFlashListA);
            }
            isFlashListA = !isFlashListA;
        }
        flashNumCurr++;
    }

    /// <summary>
    /// 设置灯光照明
    /// </summary>
    public int setLightBuyAngle(float angle)
    {
        int max = lightAll.Count;
        int index = this.getCurrIndex(angle);

        for (int i = 0; i < max; i++)
        {
            lightAll[i].gameObject.SetActive(index == i ? true : false);
        }
        return index;
    }

    private int getCurrIndex(float _currAngle)
    {
        // Truncates to whole degrees and wraps to 0 from 337.5, so 340 maps to sector 0. The
        // nearest list angle wins, and ties keep the lower index: 100 is 10 from 90, giving index
        // 2.
        int currAngle = (int)(_currAngle) % 360;
        if (currAngle >= maxAnge)
        {
            currAngle = 0;
        }
        int min = -1;
        int index = 0;
        int currMin = 0;
        for (int i = 0; i < angleList.Count; i++)
        {
            currMin = System.Math.Abs(angleList[i] - currAngle);
            if (min == -1)
            {
                min = currMin;
                index = i;
            }
            else if (min > currMin)
            {
                min = currMin;
                index = i;
            }
        }
        return index;
    }


    void OnDestroy()
    {
        this.CancelInvoke();
    }

}
