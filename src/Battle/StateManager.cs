using System;
using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// 状态机：编号 → 状态，切换时退出旧状态、进入新状态
    /// </summary>
    public class StateManager<T, TNo> where T : MonoBehaviour
    {
        private T owner;
        private Dictionary<TNo, State<T>> states = new Dictionary<TNo, State<T>>();
        private State<T> current;

        public TNo CurrentStateNo { get; private set; }

        public StateManager(T owner, TNo start)
        {
            this.owner = owner;
            CurrentStateNo = start;
        }

        public void Add<TState>(TNo no) where TState : State<T>
        {
            TState state = owner.gameObject.AddComponent<TState>();
            state.Owner = owner;
            state.enabled = false;
            states[no] = state;
        }

        public void Change(TNo no)
        {
            if (current != null)
            {
                current.OnExit();
                current.enabled = false;
            }
            CurrentStateNo = no;
            states.TryGetValue(no, out current);
            if (current != null)
            {
                current.enabled = true;
                current.OnEnter();
            }
        }
    }
}
