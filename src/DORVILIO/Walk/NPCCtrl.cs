/*
 * Drives an ambient NPC: Awake looks up its Base_npc record by npc_name and shows the name in
 * brackets. Start then runs a loop that, at intervals bounded by timeRange, plays a random entry
 * of ani_action. The last entry is special: playing it calls npcAnimation.startAction and sets a
 * flag, and the next selection of that entry is skipped and clears the flag.
 */
using Game.Utils.Extends;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DORVILIO.Walk
{
    public class NPCCtrl : MonoBehaviour, IPointerDownHandler
    {
        public string npc_name = string.Empty;
        public Transform talkTarget;
        public Animator animator;

        public string ani_idle;
        public string[] ani_action;
        public Vector2 timeRange;
        public GameObject eventBlock;
        public Text ncpName;
        public NpcAnimation npcAnimation;

        /// <summary>
        /// 角色信息
        /// </summary>
        private Base_npc baseNpc;
        public Base_npc BaseNpc
        {
            get { return baseNpc; }
        }

        private bool isIdle2 = false;
        private int actionNum;
        private float timeNow = 0;
        private float timeAction = 0;
        private Coroutine action;

        private void Awake()
        {
            // The lookup runs only when npc_name is set; otherwise baseNpc stays null.
            if (!npc_name.Equals(string.Empty))
            {
                // Queries table base_npc with the condition nid=<npc_name>, taking the first row.
                baseNpc = Singleton.Instance.DBH.SelectFirstDB<Base_npc>("base_npc", "nid=" + npc_name, string.Empty);
                if (ncpName != null)
                {
                    ncpName.text = "[" + baseNpc.name + "]";
                }
            }
            // Used as the exclusive upper bound of Random.Range and to locate the last entry, so
            // ani_action needs at least one element.
            actionNum = ani_action.Length;
        }

        private void Start()
        {
            if (animator != null)
            {
                // The loop is started only when an animator is assigned, and its handle is kept in
                // action.
                action = this.Loop(timeRange.x, timeRange.y, () =>
                {
                    Ani(ani_action[UnityEngine.Random.Range(0, actionNum)]);
                    return false;
                });
            }
        }

        private void Ani(string ani_name)
        {
            if (animator != null)
            {
                // For selections last, walk, last: the first plays and sets the flag, and the
                // third is skipped and clears it.
                if (isIdle2 && ani_name == ani_action[actionNum - 1])
                {
                    isIdle2 = false;
                    return;
                }

                if (ani_name == ani_action[actionNum - 1])
                {
                    isIdle2 = true;
                    if (npcAnimation != null)
                    {
                        npcAnimation.startAction();
                    }
                }
                animator.PlayInFixedTime(ani_name);
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Debug.Log(npc_name + " : " + eventData.position);
        }
    }
}
