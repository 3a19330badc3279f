/*
 * Plays a crit multiplier badge. TweenTo picks the digit sprite, hides the image, digit and
 * animator, and switches them back on after delayTime. AnimComp runs the completion callback and
 * destroys the object; moveToEnd cancels a pending start and destroys it without the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Maid
{
    public class MaidTweenCrit : MonoBehaviour
    {
        [SerializeField]
        private Image imgNum;
        [SerializeField]
        private Sprite[] imgs;
        [SerializeField]
        private Animator anim;
        private Action compCB;
        private Image imgThis;
        public void TweenTo(int num, float delayTime, float time, Action _compCB)
        {
            compCB = _compCB;
            // The Image on this object is looked up here, so StartPlayAnim needs TweenTo to have
            // run first.
            imgThis = gameObject.GetComponent<Image>();
            imgThis.enabled = false;
            imgNum.enabled = false;
            anim.enabled = false;

            int mum = 0;

            // Maps multipliers 2 to 5 onto imgs[0..3]; any other value falls back to imgs[0], so
            // imgs needs at least four sprites.
            if (num == 2)
            { mum = 0; }
            else if (num == 3)
            { mum = 1; }
            else if (num == 4)
            { mum = 2; }
            else if (num == 5)
            { mum = 3; }

            this.imgNum.sprite = imgs[mum];
            Invoke("StartPlayAnim", delayTime);
        }
        void StartPlayAnim()
        {
            imgThis.enabled = true;
            imgNum.enabled = true;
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
            CancelInvoke("StartPlayAnim");
            Destroy(gameObject);
        }

        void OnDestroy()
        {
            compCB = null;
        }
    }
}
