/*
 * Declares the callbacks a character implements so animator state tests can ask it to act. Most
 * interfaces pair a test method, taking Animator, AnimatorStateInfo and layer index like Unity
 * state machine callbacks plus the test data, with a method that creates a hit trigger, effect or
 * projectile, or plays a sound. Camera, pull-in, mirror and property event interfaces instead take
 * one call or a test and exit pair.
 */
using UnityEngine;
using Common;
using Battle;
using Battle.SMBehaviour.Common;

namespace Battle
{
    /// <summary>
    /// Three trigger kinds; Default is 0 and so the default value.
    /// </summary>
    public enum OnTriggerType
    {
        Default,
        Hit,
        Blockable,
    }

    public interface IStateTestHit
    {
        bool ISTestTestHit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestHit stateTest);

        /// <summary>
        /// Because create is out, every implementation must assign it, even when returning false.
        /// </summary>
        bool ISCreateHitTrigger(HitTriggerInfo hitTriggerInfo, out GameObject create);
    }

    public interface IStateTestParticleEffect
    {
        bool ISTestParticleEffect(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestParticleEffect stateTest);

        bool ISCreateEffect(StateParticleEffect effect, out GameObject create);
    }

    public interface IStateTestSoundEffect
    {
        bool ISTestSoundEffect(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestSoundEffect stateTest);

        bool ISPlaySoundEffect(SoundEffect soundEffect);
    }

    public interface IStateTestCamera
    {
        void IStateCameraCreate(StateTestCamera data);
    }


    public interface IStateTestPullIn
    {
        bool ISTestPullIn(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPullIn stateTest);
    }

    /// <summary>
    /// ISTestFixedMirror and ISTestFixedMirrorExit take the same arguments, one for the check and
    /// one for leaving it.
    /// </summary>
    public interface IStateTestFixedMirror
    {
        bool ISTestFixedMirror(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestFixedMirror stateTest);

        bool ISTestFixedMirrorExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestFixedMirror stateTest);
    }

    public interface ITestStatePropertyEvent
    {
        bool ISTestStatePropertyEvent(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPropertyEvent stateTest);

        bool ISTestStatePropertyEventExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestPropertyEvent stateTest);
    }


    public interface IStateTestProjectile
    {
        bool ISTestProjectile(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, StateTestProjectile stateTest);

        bool ISCreateProjectile(Projectile projectile, out GameObject create);
    }
}
