/*
 * Skill button for the aoyi, with a ready glow and a click effect. The glow tracks the cooldown
 * mask. OnSkill hides the glow, restarts the click particle and plays a sound. Update then
 * advances that particle by hand until its duration passes, and hides the click effect.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

public class UIAoyiButton : UISkillButton
{
    [SerializeField]
    private GameObject canEff;
    [SerializeField]
    private GameObject clickEff;

    [SerializeField]
    AudioClip acAoyi;

    private ParticleSystem particle;

    void Awake()
    {
        canEff.SetActive(false);
        clickEff.SetActive(false);
        particle = clickEff.GetComponentInChildren<ParticleSystem>();
    }

    protected override void ViewCd(bool mustView = false)
    {
        base.ViewCd(mustView);
        // The glow shows only when the mask is fully cleared, that is, fillAmount 0.
        canEff.SetActive(mask.fillAmount == 0);
    }

    float timer;

    protected override void Update()
    {
        base.Update();
        // A fixed 0.025 step per frame, not the frame time, so the effect's pace follows the frame
        // rate.
        UpdateEffect(0.025f);
    }

    public void OnSkill()
    {
        timer = 0;
        canEff.SetActive(false);
        clickEff.SetActive(true);
        particle.Clear();
        particle.Play(false);
        SoundManager.I.PlayKeySound2D(acAoyi);
    }

    /// <summary>
    /// 曲線エフェクト用
    /// </summary>
    public void UpdateEffect(float deltaTime)
    {
        if (clickEff.activeSelf)
        {
            timer += deltaTime;
            particle.Simulate(deltaTime, false, false);
            // Example: at 0.025 per frame, a particle with a 1-second duration hides the effect
            // after 40 frames.
            if (particle.duration <= timer)
            {
                clickEff.SetActive(false);
            }
        }
    }
}
