/*
 * Declares action data (a delay range, a clip name and an update callback) and a component that
 * passes an empty callback to TimeHelper.LoopFrame when it starts.
 */
using Game.Utils.Extends;
using System;
using UnityEngine;
using TimeHelper = Game.Utils.Extends.MonoBehaviourExtends;

namespace DORVILIO.Walk
{
    [System.Serializable]
    public class ActionData
    {
        Vector2 actionTimeDelayRange;
        string actionClipName;
        System.Action actionUpdate;
    }

    public class RunAction : MonoBehaviour
    {
        ActionData[] actions;
        static Action cry;
        void Start()
        {
            TimeHelper.LoopFrame(this, () => 
            {
                
            });
        }

        void Update()
        {

        }

        void animation(string name)
        {
        }
    }
}
