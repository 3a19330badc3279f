/*
 * A Text that holds back its content until a delay has passed. TweenTo stores and clears the text
 * and disables the Animator, and StartPlayAnim restores both. AnimComp runs the completion
 * callback before destroying the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Maid
{
    public class MaidTweenTxt : Text
    {
        private Animator anim;
        private Action compCB;
        private string t_txt = string.Empty;
        public void TweenTo(float delayTime, float timeNum, float endY, Action _compCB)
        {
            compCB = _compCB;
            // Needs an Animator on the same object.
            anim = gameObject.GetComponent<Animator>();
            anim.enabled = false;
            t_txt = text;
            text = string.Empty;
            Invoke("StartPlayAnim", delayTime);
        }
        void StartPlayAnim()
        {
            text = t_txt;
            anim.enabled = true;
        }
        public void AnimComp()
        {
            if (compCB != null)
            {
                compCB();
            }
            Destroy(gameObject);
        }
        private void onStart()
        {
            if (transform)
            {
                transform.SetSiblingIndex(transform.parent.GetSiblingIndex());
            }
        }
        private void moveToEnd()
        {
            Destroy(gameObject);
        }
        protected override void OnDestroy()
        {
            compCB = null;
            // Cancels a pending start so it does not run after destruction; base.OnDestroy keeps
            // the Text's own cleanup.
            CancelInvoke("StartPlayAnim");
            base.OnDestroy();
        }
    }
}
