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
    }
}
