using UnityEngine;

namespace Battle
{
    /// <summary>
    /// 状态机里的一个状态，挂在拥有者身上
    /// </summary>
    public abstract class State<T> : MonoBehaviour where T : MonoBehaviour
    {
        public T Owner { get; set; }

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
            StopAllCoroutines();
        }
    }
}
