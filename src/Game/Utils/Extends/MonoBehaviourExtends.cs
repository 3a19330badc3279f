using System;
using System.Collections;
using UnityEngine;

namespace Game.Utils.Extends
{
    public static class MonoBehaviourExtends
    {
        /// <summary>
        /// Calls action once a frame for as long as mono lives.
        /// </summary>
        public static Coroutine LoopFrame(this MonoBehaviour mono, Action action)
        {
            return mono.StartCoroutine(Loop(action));
        }

        private static IEnumerator Loop(Action action)
        {
            while (true)
            {
                action();
                yield return null;
            }
        }

        /// <summary>
        /// Calls action after a wait of minTime to maxTime seconds (random each time), again and
        /// again until it returns true.
        /// </summary>
        public static Coroutine Loop(this MonoBehaviour mono, float minTime, float maxTime, Func<bool> action)
        {
            return mono.StartCoroutine(LoopRandom(minTime, maxTime, action));
        }

        private static IEnumerator LoopRandom(float minTime, float maxTime, Func<bool> action)
        {
            while (true)
            {
                yield return new WaitForSeconds(UnityEngine.Random.Range(minTime, maxTime));
                if (action()) yield break;
            }
        }
    }
}
