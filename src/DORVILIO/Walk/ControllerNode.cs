/*
 * Tracks which scene nodes and named UI keys are open through static dictionaries that every
 * instance shares, and hides or restores remote players and NPCs around them. Objects whose name
 * starts with "scene_" only set the static current node and type. Other node objects register in
 * Awake and OnEnable and unregister in OnDisable and OnDestroy. list holds every registered
 * object, list2 holds those whose ToString does not start with "Tutorial", and list3 holds keys
 * from onOpenUI. When list2 is empty after a destroy or an onCloseUI, the local role's node is
 * reset and remotes and NPCs are shown again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DORVILIO.Walk
{
    public class ControllerNode : MonoBehaviour {
        public enum nodes
        {
            NoNode,
            Town1,
            Town2,
            Fight1
        };
        public enum types
        {
            NoNode,
            Town,
            Farm,
            Fight
        };
        public nodes nodeID = nodes.NoNode;
        public types nodeType = types.NoNode;
        public static nodes curNode = nodes.NoNode;
        public static types curType = types.NoNode;
        static Dictionary<UnityEngine.Object, UnityEngine.Object> list = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
        static Dictionary<UnityEngine.Object, UnityEngine.Object> list2 = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
        static Dictionary<string, string> list3 = new Dictionary<string, string>();
        /// <summary>
        /// Runs for every node, so the node that wakes last decides curNode and curType.
        /// </summary>
        void Awake()
        {
            curNode = nodeID;
            curType = nodeType;

            if (this.gameObject.name.StartsWith("scene_"))
                return;

            Net.WalkServerAPI.LeaveRoom();
            // OnEnable calls addUI again right after Awake, and the ContainsKey check keeps that
            // second call from adding a duplicate key.
            addUI();

            Net.WalkServerAPI.HideRemotes();
            if (gameObject.ToString().StartsWith("Tutorial") == false)
                NPCCreater.Hide();

        }
        void addUI()
        {
            UnityEngine.Object obj = this.gameObject;
            if (!list.ContainsKey(obj))
            {
                list.Add(obj, obj);
                if (obj.ToString().StartsWith("Tutorial") == false)
                    list2.Add(obj, obj);
            }
        }
        void removeUI()
        {
            UnityEngine.Object obj = this.gameObject;
            if (list.ContainsKey(obj))
            {
                list.Remove(obj);
            }
            if (list2.ContainsKey(obj))
            {
                list2.Remove(obj);
            }
        }
        void Start() {

        }

        void Update() {

        }

        void OnEnable()
        {
            if (this.gameObject.name.StartsWith("scene_") == false)
            {
                addUI();
            }
        }
        void OnDisable()
        {
            if (this.gameObject.name.StartsWith("scene_") == false)
            {
                removeUI();
            }
        }
        void OnDestroy()
        {
            removeUI();
            if (list2.Count <= 0)
            {
                if (LocalRoleCreater.singleton != null)
                    LocalRoleCreater.singleton.initNode();
                Net.WalkServerAPI.ShowRemotes();
                NPCCreater.Show();
            }
        }

        /// <summary>
        /// True while any node object is registered or any onOpenUI key is still open.
        /// </summary>
        public static bool inUI()
        {
            if (list.Count > 0 || list3.Count > 0)
                return true;
            return false;
        }

        public static void onOpenUI(string key)
        {
            if (!list3.ContainsKey(key))
                list3.Add(key, key);
            Net.WalkServerAPI.LeaveRoom(false);
            Net.WalkServerAPI.HideRemotes();
        }

        public static void onCloseUI(string key)
        {
            if (list3.ContainsKey(key))
                list3.Remove(key);
            // Only list2 decides the restore here, so closing one key shows remotes again even
            // while other keys remain in list3.
            if (list2.Count <= 0)
            {
                if (LocalRoleCreater.singleton != null)
                    LocalRoleCreater.singleton.initNode();
                Net.WalkServerAPI.ShowRemotes();
                NPCCreater.Show();
            }
        }
    }
}
