/*
 * Gives lazy access to the two scene cut components. When a serialized field is empty, the first
 * matching child, inactive ones included, is found and cached in that field for later calls.
 */
using UnityEngine;

namespace DORVILIO.Walk
{
    /// <summary>
    /// Root of the tutorial scene cuts loaded from "town/scene".
    /// </summary>
    public class SceneAnimationManager : MonoBehaviour
    {
        public FirstInScene firstInScene;
        public FirstInSceneTwo firstInSceneTwo;

        public FirstInScene GetFirstInScene()
        {
            if (firstInScene == null)
                firstInScene = GetComponentInChildren<FirstInScene>(true);
            return firstInScene;
        }

        public FirstInSceneTwo GetFirstInSceneTwo()
        {
            if (firstInSceneTwo == null)
                firstInSceneTwo = GetComponentInChildren<FirstInSceneTwo>(true);
            return firstInSceneTwo;
        }
    }
}
