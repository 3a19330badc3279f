/*
 * Waits, then plays every Animation, the Animator and every child particle system, then closes
 * once they finish. Reset, run from Start and each OnEnable, stops and clears everything and
 * starts the Run coroutine. Update advances m_deltaTime only while running and not paused, so the
 * wait and the play time are measured in unpaused time and divided by m_Speed. Close hides the
 * object or disables the script, depending on m_Remove. A positive RunTime forces Close after that
 * many seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 特效kit 开始
/// </summary>
public class WaitPlay : MonoBehaviour {
    /// <summary>
    /// Delay before playing, divided by m_Speed: 2 seconds at speed 2 waits until m_deltaTime has
    /// grown by 1.
    /// </summary>
    public float m_WaitTime;
    public bool m_Animation;
    public bool m_Particle;
    bool isLoad = false;
    public bool m_Remove = true;
    /// <summary>
    /// When positive, WaitClose calls Close this many seconds after play starts, whatever the
    /// animations are doing. WaitForSeconds counts it, so Pause does not delay it.
    /// </summary>
    public float RunTime = -1;
    /// <summary>
    /// Set when Run begins, and Update counts time only while it is true. Reset clears it so Run
    /// can start again.
    /// </summary>
    bool isRun = false;
    /// <summary>
    /// True from Reset until Close, and exposed as RUN.
    /// </summary>
    protected bool m_bRun = false;
    float m_deltaTime = 0;
    float m_AnimTime = 0;
    float m_Speed = 1.0f;
    bool m_bPause = false;
    bool m_bInitAnim = false;
    Animation[] anims;
    Animator animator;
    /// <summary>
    /// Starts as an empty array so the particle loops have something to walk before InitEmitters
    /// runs.
    /// </summary>
    ParticleSystem[] m_emitters = new ParticleSystem[0];
    void Awake()
    {
        m_Awake();
    }

    protected void m_Awake()
    {
        InitEmitters();
        StopAllAnim();
        CleanAllParticle();
    }

    void OnEnable()
    {
        Reset();
    }

    void Start()
    {
        Reset();
    }

    public void Reset()
    {
        m_bRun = true;
        isRun = false;
        // Turns the script back on after a Close that only disabled it.
        enabled = true;
        m_deltaTime = 0;
        StopAllAnim();
        CleanAllParticle();
        gameObject.SetActive(true);

        StartCoroutine(Run(isLoad));
    }

    IEnumerator Run(bool _load)
    {
        if (!isRun)
        {
            isRun = true;

            if (m_WaitTime > 0)
            {
                // The wait is measured from the m_deltaTime value at this point, which Reset sets
                // to 0.
                float sTime = m_deltaTime;
                while (m_deltaTime < sTime + m_WaitTime / m_Speed)
                {
                    if (_load != isLoad)
                        break;
                    yield return null;
                }
            }

            if (_load == isLoad)
            {
                if (RunTime > 0)
                {
                    StartCoroutine(WaitClose(RunTime));
                }

                if (m_Animation)
                {
                    m_AnimTime = PlayAllAnim(string.Empty);
                }
                if (m_Particle)
                {
                    PlayAllParticle();
                }


                yield return new WaitForSeconds(0.5f);

                // The limit is compared with m_deltaTime counted from Reset, wait and half-second
                // pause included. With no wait, a 3 second clip at speed 1 gives a limit of 2.5.
                while (m_Animation && m_deltaTime < m_AnimTime / m_Speed - 0.5f)
                {
                    if (isLoad != _load)
                        break;
                    yield return null;
                }
                // Holds while any emitter reports itself alive. Each system is checked alone
                // because every child system is already in the array.
                while (m_Particle && CheckIsAlive())
                {
                    if (isLoad != _load)
                        break;
                    yield return null;
                }

                if (isLoad == _load)
                {
                    Close();

                }
            }
        }
    }

    void Update()
    {
        if (m_bRun)
        {
            if ((!m_bPause && isRun))
            {
                m_deltaTime += Time.deltaTime;
            }
        }
    }

    public void Pause()
    {
        m_bPause = true;
    }

    public void Resume()
    {
        m_bPause = false;

    }
    /// <summary>
    /// 设置速度
    /// </summary>
    /// <param name="newSpd"></param>
    public void SetSpeed(float newSpd)
    {
        // Applies to waits and plays that start later; a play time already computed is not
        // changed.
        m_Speed = newSpd;
    }


    IEnumerator WaitClose(float rTime)
    {
        if (rTime > 0)
        {
            yield return new WaitForSeconds(rTime);
        }
        Close();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    protected virtual void Close()
    {
        m_bRun = false;
        // With m_Remove set, the object is deactivated and the next OnEnable runs Reset again.
        // Otherwise only this script is disabled.
        if (m_Remove)
        {
            gameObject.SetActive(false);
        }
        else
        {
            //关闭脚本
            enabled = false;
        }
    }
    /// <summary>
    /// 是否执行中
    /// </summary>
    public bool RUN
    {
        get { return m_bRun; }
    }
    #region Animation
    void InitAnim()
    {
        if (m_bInitAnim)
        {
            return;
        }
        m_bInitAnim = true;
        anims = gameObject.GetComponentsInChildren<Animation>();
        animator = gameObject.GetComponent<Animator>();

    }
    float PlayAllAnim(string animName)
    {

        if (!m_bInitAnim)
        {
            InitAnim();
        }
        float t = 0.0f;

        Animation anim = null;
        for (int i = 0; i < anims.Length; i++)
        {
            anim = anims[i];
            if (anim != null)
            {
                if (animName != string.Empty)
                {
                    anim.Play(animName);
                }
                else
                {
                    anim.Play();
                }
                if (anim.clip != null)
                {
                    // Every clip state gets the current speed, and the longest clip length becomes
                    // the play time.
                    anim[anim.clip.name].speed = m_Speed;
                    if (anim.clip.length > t)
                    {
                        t = anim.clip.length;
                    }
                }
            }
        }
        if (animator)
        {
            animator.speed = 1.0f * m_Speed;
            // The Animator adds the length of its current state on layer 0 if that is longer.
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
            if (info.length > t)
            {
                t = info.length;
            }
        }
        return t;
    }
    public void StopAllAnim()
    {

        if (!m_bInitAnim)
        {
            InitAnim();
        }
        Animation anim = null;
        for (int i = 0; i < anims.Length; i++)
        {
            anim = anims[i];
            if (anim != null)
            {
                // Stops clips from starting on their own before Run plays them.
                anim.playAutomatically = false;
                anim.Stop();
            }
        }

        Animator m_Animator = gameObject.GetComponent<Animator>();
        if (m_Animator)
        {
            // Speed 0 freezes the Animator until PlayAllAnim sets it back to m_Speed.
            m_Animator.speed = 0;
        }
    }
    #endregion
    #region Paerticle
    /// <summary>
    /// 初始化粒子数据
    /// </summary>
    void InitEmitters()
    {
        m_emitters = gameObject.GetComponentsInChildren<ParticleSystem>();
    }
    /// <summary>
    /// 检测是否存活
    /// </summary>
    /// <returns></returns>
    bool CheckIsAlive()
    {
        if (m_emitters == null)
        {
            InitEmitters();
        }
        foreach (ParticleSystem item in m_emitters)
        {
            if (item != null)
            {
                if (item.IsAlive(false))
                    return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 播放所有粒子
    /// </summary>
    void PlayAllParticle()
    {
        if (m_emitters == null)
        {
            InitEmitters();
        }
        foreach (ParticleSystem item in m_emitters)
        {
            if (item != null)
                item.Play(false);
        }
    }
    /// <summary>
    /// 停止粒子
    /// </summary>
    void StopAllParticle()
    {
        if (m_emitters == null)
        {
            InitEmitters();
        }
        foreach (ParticleSystem item in m_emitters)
        {
            if (item != null)
                item.Stop(false);
        }
    }
    /// <summary>
    /// 清除粒子
    /// </summary>
    void CleanAllParticle()
    {
        if (m_emitters == null)
        {
            InitEmitters();
        }
        foreach (ParticleSystem item in m_emitters)
        {
            if (item != null)
            {
                // Clear removes the particles already emitted, and Stop halts new emission.
                item.Clear(false);
                item.Stop();
            }
        }
    }
    #endregion
}
