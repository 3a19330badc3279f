/*
 * Fills a missing owner in Awake with the nearest BattleStageObject in the parents, and puts this
 * object on the "Hurt" layer.
 */
using UnityEngine;
using Battle;

namespace Battle
{
    public class HurtTrigger : MonoBehaviour
    {
        public BattleStageObject owner;
        void Awake()
        {
            if (owner == null)
            {
                owner = GetComponentInParent<BattleStageObject>();
            }
            gameObject.layer = LayerMask.NameToLayer("Hurt");
        }
    }
}
