using System.Collections.Generic;
using UnityEngine;

namespace Battle
{
    /// <summary>
    /// 判定框的共用部分：自带（或借子物体的）触发器，记下碰到的受击框
    /// </summary>
    public abstract class TriggerTestController : MonoBehaviour, IOnTriggerTest
    {
        protected Dictionary<IHit, OnTriggerTest> _hitTargets = new Dictionary<IHit, OnTriggerTest>();
        protected Dictionary<IHit, OnTriggerTest> _blockableTargets = new Dictionary<IHit, OnTriggerTest>();

        public Transform m_Transform { get; protected set; }
        public Dictionary<IHit, OnTriggerTest> hitTargets { get { return _hitTargets; } }
        public Dictionary<IHit, OnTriggerTest> blockableTargets { get { return _blockableTargets; } }

        protected virtual void Awake()
        {
            m_Transform = transform;
            if (GetComponentInChildren<OnTriggerTest>(true) == null)
                gameObject.AddComponent<OnTriggerTest>();
            if (GetComponentInChildren<Collider2D>(true) == null)
                gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        }

        IHit TargetOf(Component other)
        {
            HurtTrigger hurt = other.GetComponent<HurtTrigger>();
            if (hurt != null)
                return hurt.owner;
            return other.GetComponentInParent<BattleStageObject>();
        }

        void Enter(OnTriggerTest trigger, Component other)
        {
            IHit t = TargetOf(other);
            if (t != null)
                _hitTargets[t] = trigger;
        }

        void Exit(Component other)
        {
            IHit t = TargetOf(other);
            if (t != null)
                _hitTargets.Remove(t);
        }

        public void OnTriggerTestEnter(OnTriggerTest trigger, Collider other)
        {
            Enter(trigger, other);
        }

        public void OnTriggerTestStay(OnTriggerTest trigger, Collider other)
        {
            Enter(trigger, other);
        }

        public void OnTriggerTestExit(OnTriggerTest trigger, Collider other)
        {
            Exit(other);
        }

        public void OnTriggerTestEnter2D(OnTriggerTest trigger, Collider2D other)
        {
            Enter(trigger, other);
        }

        public void OnTriggerTestStay2D(OnTriggerTest trigger, Collider2D other)
        {
            Enter(trigger, other);
        }

        public void OnTriggerTestExit2D(OnTriggerTest trigger, Collider2D other)
        {
            Exit(other);
        }
    }
}
