/*
 * Plays a warning particle effect with a repeating sound, as a singleton created on demand. Init
 * builds the instance under a parent only when none is valid, instantiating it inside the
 * asset-load callback. While it exists, playing is true. It destroys itself when the particles
 * reach their duration (after invoking onEnd) or when the fight ends.
 */
using Common;
using UnityEngine;

public class Warning : BaseISingleton<Warning> {
    [SerializeField] private AudioClip acWarning;

    public System.Action onEnd;

    private ParticleSystem particle;

    void Awake() {
        particle = GetComponentInChildren<ParticleSystem>();
        InvokePlaySound();
        playing = true;
        GameInfo.onFightEnd += OnRemove;
    }

    public static bool playing { get; private set; }

    private void InvokePlaySound() {
        // Waits a quarter of the particle duration before each sound.
        Invoke("PlaySound", particle.duration / 4f);
    }

    private void PlaySound() {
        BaseISingleton<SoundManager>.I.PlayKeySound2D(acWarning);
        // Reschedules only while the particle time is below 0.525 of the duration. For example, a
        // duration of 4 gives sounds at about 1, 2 and 3 seconds.
        if (particle.time < particle.duration - particle.duration / 4f * 1.9f) {
            InvokePlaySound();
        }
    }

    /// <summary>
    /// Unsubscribes before destroying so the static fight-end event stops calling this object.
    /// Update also reaches this when the effect finishes.
    /// </summary>
    private void OnRemove() {
        GameInfo.onFightEnd -= OnRemove;
        playing = false;
        Destroy(gameObject);
    }

    void Update() {
        if (particle.time >= particle.duration) {
            if (onEnd != null) {
                onEnd.Invoke();
            }
            OnRemove();
        }
    }

    protected override void OnDestroy() {
        onEnd = null;
        base.OnDestroy();
    }

    public static void Init(Transform parent) {
        if (!IsValid()) {
            AppLoad.LoadAsset("fight/eff", "Fight", delegate(){
                GameObject g = LoadManager.GetBundleAsset<GameObject>("fight/eff", "Warning");
                var w = Instantiate(g).GetComponent<Warning>();
                w.transform.SetParent(parent, false);
            });
        }
    }
}
