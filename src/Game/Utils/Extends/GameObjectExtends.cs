using UnityEngine;

namespace Game.Utils.Extends
{
    public static class GameObjectExtends
    {
        /// <summary>
        /// The object's T, added when it has none.
        /// </summary>
        public static T AddComponentOnce<T>(this GameObject obj) where T : Component
        {
            T c = obj.GetComponent<T>();
            if (c == null)
            {
                c = obj.AddComponent<T>();
            }
            // AddComponentOnce always returns a component: the existing one if present, otherwise
            // the one it adds. DelComponent does nothing when none is present.
            return c;
        }

        public static void DelComponent<T>(this GameObject obj) where T : Component
        {
            T c = obj.GetComponent<T>();
            if (c != null)
            {
                // Unity defers Destroy to the end of the frame, so GetComponent can still find the
                // component for the rest of this frame.
                Object.Destroy(c);
            }
        }
    }
}
