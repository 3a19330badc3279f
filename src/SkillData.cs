/*
 * Cooldown and stat record for one skill, built from a User_skill. timeRecovery is an absolute
 * Time.fixedTime deadline, and cd reports the time left, or a frozen value while paused. UseSkill,
 * Reset, AddCd, Pause and Resume move or freeze that deadline.
 */
using UnityEngine;

[System.Serializable]
public class SkillData
{
    public SkillData(User_skill vo,float _cdRestFirst = 1)
    {
        // us must be set first, because bs reads it.
        us = vo;
        float distanceAtk = bs.distanceAtk;
        // Adds a random 0 to 1 to the base attack distance.
        distanceAtk += UnityEngine.Random.Range(0f, 1f);
        Init(bs.state, us.CD, distanceAtk, us.Atk, us.Atk2);
        id = bs.id;
        name = bs.name;
        cdRestFirst = _cdRestFirst;
    }

    public int id;

    public string name;

    public string state;
    public float timeRecovery;
    public float atk;
    public float atk2;
    public float cdMax;
    public float distance;
    public User_skill us;

    private float percent;
    private float valueD;

    public bool isUsed = false;
    private bool isPause;
    private float cdPause;
    
    public float cdRestFirst = 1f;

    public Base_skill bs
    {
        get { return us.BSkill; }
    }
    
    private void Init(string state, float max, float distance, float atk, float atk2)
    {
        this.state = state;
        this.atk = atk;
        this.atk2 = atk2;
        this.cdMax = max;
        this.distance = distance;
        Reset(1);
    }
    
    /// <summary>
    /// 使用技能
    /// </summary>
    public void UseSkill()
    {
        isUsed = true;
        Reset(1);
    }

    public void Reset(float maxR)
    {
        // Example: cdMax 8 with maxR 1 at fixedTime 100 gives a deadline of 108.
        timeRecovery = cdMax * maxR + Time.fixedTime;
    }

    /// <summary>
    /// 获取冷却值
    /// </summary>
    public float cd
    {
        get 
        {
            if (isPause)
            {
                return this.cdPause;
            }
            // Never negative; past the deadline cd is 0.
            return Mathf.Max (0, timeRecovery - Time.fixedTime); 
        }
    }

    /// <summary>
    /// 按比例和固定值增加冷却时间
    /// </summary>
    /// <param name="_percent">Percent.</param>
    /// <param name="_value">Value.</param>
    public void AddCd(float _percent, float _value)
    {
        // cdMax 8 with _percent 0.5 and _value 1 moves the deadline 5 s later.
        this.timeRecovery += this.cdMax * _percent + _value;
    }

    public void Pause()
    {
        this.cdPause = this.cd;
        isPause = true;
    }

    public void Resume()
    {
        // The remaining time saved by Pause restarts from now.
        this.timeRecovery = this.cdPause + Time.fixedTime;
        isPause = false;
    }
}
