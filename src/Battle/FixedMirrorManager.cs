/*
 * Holds one global slow-motion state. FixedMirror sets Time.timeScale to a given speed and
 * switches the owner's Animator to unscaled time, so the owner keeps animating while scaled time
 * slows. Only one owner holds the state at a time. ResetFixedMirror restores time scale 1, the
 * animators, and the effects registered through CheckFixedOwnerEffect.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Battle
{
    public class FixedMirrorManager : BaseISingleton<FixedMirrorManager>
    {
        public bool fixedOwnerEffect = false;
        public Object Owner;
        public Animator ownerAnimator;
        public List<GameObject> FixedMirrorEffect = new List<GameObject>();

        public bool isFixedMirror { get; set; }
        public float fixedMirrorSpeed { get; set; }
        public float fixedEffectSpeed { get; set; }
        public float animationSpeed { get; set; }

        protected override void Awake()
        {
            base.Awake();
            fixedMirrorSpeed = 1f;
            fixedEffectSpeed = 1f;
        }

        public bool FixedMirror( Object owner, Animator anim, float speed, float fixedMirrorSpeed )
        {
            // Passes no action, so the state lasts until something calls ResetFixedMirror.
            return FixedMirror( owner, anim, speed, fixedMirrorSpeed, 0f, true, DelayedActionType.None, null );
        }

        public bool FixedMirror( Object owner, Animator anim, float speed, float fixedMirrorSpeed, float duration, DelayedActionType actionType = DelayedActionType.None )
        {
            // Schedules ResetFixedMirror(anim) after duration, measured in unscaled time.
            return FixedMirror( owner, anim, speed, fixedMirrorSpeed, duration, true, actionType, () =>
            {
                ResetFixedMirror( anim );
            } );
        }

        public bool FixedMirror( Object owner, Animator anim, float speed, float fixedMirrorSpeed, float duration, bool unscaledTime, DelayedActionType actionType, System.Action action )
        {
            // While a freeze is active, only the current owner may restart it. If the stored owner
            // is null or destroyed (Unity's == treats a destroyed object as null), every caller is
            // refused.
            if( isFixedMirror )
            {
                if( Owner == null || Owner != owner )
                {
                    return false;
                }
            }

            // Clears the previous state first, restoring the old owner animator before the new one
            // is applied.
            ResetFixedMirror( (Animator)null );

            isFixedMirror = true;
            this.fixedMirrorSpeed = fixedMirrorSpeed;
            if( anim != null )
            {
                anim.speed = speed;
                anim.updateMode = AnimatorUpdateMode.UnscaledTime;
            }
            if( action != null )
            {
                DelayActionManager.I.DelayAction( actionType, action, duration, unscaledTime );
            }
            // For example, fixedMirrorSpeed 0.0001 makes Time.timeScale 0.0001, while an animator
            // with speed 1 in UnscaledTime mode still plays at its normal rate.
            Time.timeScale = this.fixedMirrorSpeed;
            Owner = owner;
            ownerAnimator = anim;
            return true;
        }

        public void ResetFixedMirror( Object obj )
        {
            // Resets only when obj is the current owner. With no freeze active, Owner is null, so
            // a null obj matches but the inner call does nothing.
            if( obj == Owner )
            {
                ResetFixedMirror( obj, (Animator)null );
            }
        }

        public void ResetFixedMirror( Object obj, Animator animator )
        {
            if( obj == Owner )
            {
                ResetFixedMirror( animator );
            }
        }

        public void ResetFixedMirror( Animator animator = null )
        {
            if( isFixedMirror )
            {
                if( ownerAnimator != null )
                {
                    ownerAnimator.updateMode = AnimatorUpdateMode.AnimatePhysics;
                    ownerAnimator.speed = 1f;
                }
                // The extra animator is also restored unless it is the owner animator handled
                // above.
                if( animator && ownerAnimator != animator )
                {
                    animator.updateMode = AnimatorUpdateMode.AnimatePhysics;
                    animator.speed = 1f;
                }

                ownerAnimator = null;


                fixedMirrorSpeed = 1f;
                isFixedMirror = false;
                Owner = null;
                fixedOwnerEffect = false;
                Time.timeScale = fixedMirrorSpeed;

                for( int i = 0; i < FixedMirrorEffect.Count; i++ )
                {
                    if( FixedMirrorEffect[i] != null )
                    {
                        global::Effect.EffectController controller = FixedMirrorEffect[i].GetComponent<global::Effect.EffectController>();
                        controller.SetUnScaleTime( false, 1f );
                    }
                }
            }
        }

        public void CheckFixedOwnerEffect( UnityEngine.Object owner, GameObject obj )
        {
            if( !isFixedMirror || Owner == null || owner != Owner )
            {
                return;
            }
            global::Effect.EffectController controller = obj.GetComponent<global::Effect.EffectController>();
            if( controller != null )
            {
                // Passes true for the unscaled flag when fixedOwnerEffect is false, with
                // fixedEffectSpeed as the speed. The object is kept in FixedMirrorEffect so that
                // the reset can restore it.
                controller.SetUnScaleTime( !fixedOwnerEffect, fixedEffectSpeed );
                FixedMirrorEffect.Add( obj );
            }
        }

        public void CheckFixedOwnerSound( UnityEngine.Object owner )
        {

        }
    }
}
