/*
 * Animates a spin toward a target sector, producing an angle on each step and reporting it through
 * a callback. setData resets the state and sets Complete, and Update steps only while Complete is
 * set, running Rate steps per frame. Each step follows phases: speed up to speedMax, then hold
 * that speed until runMax laps are counted and an offset position comes near the target. After
 * that it slows down, then creeps at speedEnd until the whole-degree angle equals the target. On
 * stopping it reports the exact target angle, calls Complete and clears it, which halts Update.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TurnTable : MonoBehaviour {

    // 减速度
    /// <summary>
    /// 减速度
    /// </summary>
    [SerializeField]
    private float speedSub = 0.1f;
    [SerializeField]
    private float speedEnd = 0.2f;
    [SerializeField]
    private float speedMax = 15;


    [SerializeField]
    private float runMax = 5;

    /// <summary>
    /// Clamped to 1 to 5 in Update; higher values run more steps per frame, so the spin plays
    /// faster.
    /// </summary>
    [SerializeField]
    private uint Rate = 1;// 时间帧的除数

    // 角度的数量
    private int angleNum = 8;

    private float speedCurr;// 当前速度
    private float angleCurr;// 当前角度
    private float runCurr;// 当前转圈的次数
    private List<int> angleList;// 角度列表
    
    private Action<float> updateCB;
    public Action Complete;

    //角度总共是360度
    //玩家设置 每格的角度设置

    private int status = 0;// 0 增加  1表示匀速 2 减速 3表示停止
    /// <summary>
    /// Sum of speeds during the speed-up phase; it is added to the angle only when checking when to
    /// start slowing down.
    /// </summary>
    private float addAngle;
    private int stopAngle;

    // 运行的次数达到初始数值 开始计算
    // 如果角度到达值 就停止
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_currAngle">运行的角度、</param>
    /// <param name="_angleNum">角度数量  角度列表都不一样</param>
    /// <param name="_runMax">跑几圈，当小于等于0的时候，使用已设置的值</param>
    /// <param name="_stopIndex">停止点</param>
    /// <param name="_updateCB">进行转动调用的方法</param>
    /// <param name="_Complete">完成后的回调</param>
    public void setData(float _currAngle, int _angleNum,
        int _runMax, int _stopIndex, 
        Action<float> _updateCB,
        Action _Complete)
    {
        this.angleNum = _angleNum;
        // Integer division, so 8 sectors give 0, 45, ... 315.
        int angleSpace = 360 / angleNum;
        angleList = new List<int>();
        for (int i = 0; i < angleNum; i++)
        {
            angleList.Add(angleSpace * i);
        }

        // Zero or less keeps the lap count set in the Inspector or by an earlier call.
        if (_runMax > 0)
        {
            this.runMax = _runMax;
        }
        
        updateCB = _updateCB;
        Complete = _Complete;
        speedCurr = 0;
        status = 0;
        runCurr = 0;
        addAngle = 0;
        // The start angle snaps to the nearest sector angle, with ties going to the lower index;
        // _stopIndex must be inside the list.
        this.setCurrAngle(_currAngle);
        this.stopAngle = angleList[_stopIndex];
    }

    private void setCurrAngle(float _currAngle)
    {
        int min = -1;
        int index = 0;
        int currMin = 0;
        for (int i = 0; i < angleList.Count; i++)
        {
            currMin =(int) Math.Abs(angleList[i] - _currAngle);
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
        this.angleCurr = angleList[index];
    }


    void Start()
    {
        print("帧数:" + Application.targetFrameRate);
    }

	// Update is called once per frame
	void Update () {

        // Idle until setData sets Complete; it is cleared again when the spin stops.
        if (this.Complete == null)
        {
            return;
        }        
        
        if (Rate > 5)
        {
            Rate = 5;
        }
        if (Rate < 1)
        {
            Rate = 1;
        }
        for (int i = 0; i < (int)Rate; i++)
        {            
            if (this.Complete == null)
            {
                break;
            }
            this.runing();
        }
    }

    private void runing()
    {
        if (this.status == 0)
        {// 加速阶段
            // With the defaults of 0.1 and 15, the speed passes the cap after about 150 steps and
            // then holds there.
            this.speedCurr = this.speedCurr + this.speedSub;
            if (this.speedCurr > this.speedMax)
            {
                this.speedCurr = this.speedMax;
                this.status = 1;
            }
            addAngle += speedCurr;
        }
        else if (this.status == 1)
        {// 匀速阶段

        }
        else if (this.status == 2)
        {// 减速阶段
            this.speedCurr = this.speedCurr - this.speedSub;

            // Below speedEnd the wheel keeps creeping at speedEnd. It stops only when the integer
            // angle is within speedEnd of stopAngle, which with the default 0.2 means equal to it.
            if (this.speedCurr <= this.speedEnd)
            {
                // 当速度为0的时候 如果 角度是想要的角度则停止运行
                int currAngle = (int)this.angleCurr % 360;
                if (currAngle < (this.stopAngle + this.speedEnd)
                    && currAngle > (this.stopAngle - this.speedEnd))
                {
                    this.speedCurr = 0;
                    this.status = 3;
                }
                else
                {
                    this.speedCurr = this.speedEnd;
                }
            }
        }
        if (this.status == 3)
        {// 表示停止
            if (this.updateCB != null)
            {
                // Reports the exact stop angle instead of the last stepped value.
                this.updateCB((float)this.stopAngle);
            }
            this.Complete();
            this.Complete = null;
        }
        else
        {
            this.angleCurr = this.angleCurr + this.speedCurr;
            // In the steady phase a lap is counted whenever a step lands within speedMax degrees
            // past a multiple of 360.
            if (this.status == 1)
            {
                // 如果当前角度结合原有角度相同
                if ((this.angleCurr % 360) <= this.speedMax)
                {
                    this.runCurr++;
                }
            }
            if (this.status == 1 && this.runCurr >= this.runMax)
            {
                
                // Slowing down starts once the laps are done and the angle plus addAngle falls
                // within speedMax of the target.
                float angle = this.addAngle + this.angleCurr;
                int currAngle = (int)angle % 360;
                if (currAngle <= this.stopAngle + this.speedMax
                    && currAngle >= this.stopAngle - this.speedMax)
                {
                    this.status = 2;
                }
            }

            if (this.updateCB != null)
            {                
                this.updateCB(this.angleCurr);
            }
        }
    }
}
