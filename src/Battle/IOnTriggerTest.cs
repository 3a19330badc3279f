/*
 * Receives 3D and 2D trigger enter, stay and exit calls, each naming the OnTriggerTest that fired,
 * and exposes two IHit-keyed maps of targets.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    public interface IOnTriggerTest
    {
        /// <summary>
        /// The properties are get-only, but callers can still change the dictionaries' contents.
        /// </summary>
        Dictionary<IHit, OnTriggerTest> hitTargets { get;}
        Dictionary<IHit, OnTriggerTest> blockableTargets { get;  }

        void OnTriggerTestEnter(OnTriggerTest owner, Collider other);
        void OnTriggerTestStay(OnTriggerTest owner, Collider other);
        void OnTriggerTestExit(OnTriggerTest owner, Collider other);


        void OnTriggerTestEnter2D(OnTriggerTest owner, Collider2D other);
        void OnTriggerTestStay2D(OnTriggerTest owner, Collider2D other);
        void OnTriggerTestExit2D(OnTriggerTest owner, Collider2D other);
    }
}
