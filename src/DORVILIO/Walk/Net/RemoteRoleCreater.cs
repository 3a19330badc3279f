/*
 * Keeps the other players' roles in the current town, keyed by uid, and updates them from walk
 * messages. Awake wires up the WalkServerAPI listeners and registers the instance with
 * RemoteRoleManager; OnDestroy undoes both. RecvMoveI parses each message and drops those for
 * another room or without a uid. Otherwise it forwards a command, creates a role for a new uid, or
 * passes movement to the existing RemoteRoleCtrl. Models load through a PersonModel callback, so a
 * uid is reserved with a null entry until its model arrives.
 */
using System.Collections.Generic;

using System;
using System.Collections;
using UnityEngine;
using Game.Utils.Extends;

namespace DORVILIO.Walk.Net
{
    /// <summary>
    /// 订阅的消息和分发 远程角色
    /// </summary>
    public class RemoteRoleCreater : BaseRoleCreater
    {
        bool threadStarted = false;

        /// <summary>
        /// A null value marks a uid whose model is still loading or came back null; lookups below
        /// check for it.
        /// </summary>
        Dictionary<string, RemoteRoleCtrl> objects = new Dictionary<string, RemoteRoleCtrl>();

        Queue m_msgs = new Queue();//消息队列


        WalkServerAPI walk = new WalkServerAPI();

        void Awake()
        {
            walk.InitEventListener();
            RemoteRoleManager.remoteRoleCreater = this;
            // isHideAll is static, so Awake clears any hidden state left by an earlier instance.
            isHideAll = false;
        }

        void OnDestroy()
        {
            walk.CleanEventListener();
            RemoteRoleManager.remoteRoleCreater = null;
        }

        public bool Has(string uid)
        {
            if (objects.ContainsKey(uid))
                return true;
            return false;
        }
        /// <summary>
        /// Shared by all instances; roles created while it is true start idle and inactive.
        /// </summary>
        private static bool isHideAll = false;
        public void CreateI(string uid, WalkData data)
        {
            if (!objects.ContainsKey(uid))
            {
                PersonModel role;
                // Reserving the uid before the asynchronous load means later messages for it
                // neither start a second load nor reach a missing controller.
                objects.Add(uid, null);

                string urlSwf = string.Empty;
                if (data.ride != string.Empty)
                {
                    // A ride id that int.Parse rejects, null included, or a lookup that throws
                    // leaves urlSwf empty, so the role loads without a ride.
                    try
                    {
                        Base_ride ride = DataPort.ride.SelectFirstBase(int.Parse(data.ride));
                        urlSwf = ride.urlSwf;
                    }
                    catch (System.Exception)
                    {
                        urlSwf = string.Empty;
                    }
                }
                
                PersonModel.CreatePersonModelWalk(data.pet, urlSwf, false, this.transform, delegate(PersonModel pm)
                {
                    role = pm;
                    if (role != null)
                    {
                        role.transform.SetParent(base.transform);

                        //添加组件
                        RemoteRoleCtrl ctrl = role.gameObject.AddComponentOnce<RemoteRoleCtrl>();
                        NavMove navMove = role.GetComponent<NavMove>();
                        // dust and body are copied from the prefab's NavMove before that component
                        // is stripped, because remote roles are moved by messages through
                        // RemoteRoleCtrl, not by local input.
                        ctrl.dust = navMove.dust;
                        ctrl.body = navMove.body;
                        objects[uid] = ctrl;

                        role.gameObject.DelComponent<NavMove>();
                        role.gameObject.DelComponent<RendererOrder>();

                        ctrl.personModle = role;
                        // The message that triggered creation supplies the starting state.
                        ctrl.InitMoveData(data);
                        if (isHideAll)
                        {
                            ctrl.personModle.SetAction("Idle");
                            ctrl.gameObject.SetActive(false);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Rebuilds a role's model from equieID at the old role's position and scale, swaps the
        /// dictionary entry and destroys the old GameObject; uid must still have a loaded entry
        /// when the callback runs.
        /// </summary>
        void ChangeBody(string uid, string equieID)
        {
            PersonModel role;
            PersonModel.CreatePersonModelWalk(equieID, string.Empty, false, this.transform, delegate(PersonModel pm)
            {
                role = pm;
                if (role != null)
                {
                    RemoteRoleCtrl remote_ctrl = objects[uid];

                    role.transform.position = remote_ctrl.transform.position;
                    role.transform.localScale = remote_ctrl.transform.localScale;

                    //添加组件
                    RemoteRoleCtrl ctrl = role.gameObject.AddComponent<RemoteRoleCtrl>();
                    NavMove ctrl_m = role.GetComponent<NavMove>();


                    ctrl.dust = ctrl_m.dust;
                    ctrl.body = ctrl_m.body;
                    ctrl.FillRemoteCtrl(ctrl);
                    role.transform.SetParent(base.transform);

                    role.gameObject.DelComponent<NavMove>();
                    role.gameObject.DelComponent<RendererOrder>();
                    objects.Remove(uid);
                    GameObject.Destroy(remote_ctrl.gameObject);

                    objects.Add(uid, ctrl);
                }
            });
        }

        public void Delete(string uid)
        {
            if (objects.ContainsKey(uid))
            {
                RemoteRoleCtrl ctrl = objects[uid];
                objects.Remove(uid);
                // Null placeholder entries are only removed from the dictionary.
                if (ctrl != null)
                    GameObject.Destroy(ctrl.gameObject);
            }
        }

        public void HideAll()
        {
            isHideAll = true;
            // Keys are copied first so the loop does not enumerate the dictionary itself.
            List<string> keys = new List<string>(objects.Keys);
            foreach (string key in keys)
            {
                if (objects.ContainsKey(key))
                {
                    RemoteRoleCtrl ctrl = objects[key];
                    if (ctrl != null && ctrl.personModle != null)
                    {
                        ctrl.personModle.SetAction("Idle");
                    }
                    if (ctrl != null)
                    {
                        ctrl.gameObject.SetActive(false);
                    }

                }
            }

        }

        public void ShowAll()
        {
            isHideAll = false;
            List<string> keys = new List<string>(objects.Keys);
            foreach (string key in keys)
            {
                if (objects.ContainsKey(key))
                {
                    RemoteRoleCtrl ctrl = objects[key];
                    if (ctrl != null)
                    {
                        ctrl.gameObject.SetActive(true);
                    }

                }
            }

        }

        public void DeleteAll()
        {
            // Entries are only removed from the dictionary here; this loop destroys no role
            // objects before PersonModel.DeleteRemotes is called.
            List<string> keys = new List<string>(objects.Keys);
            foreach (string key in keys)
            {
                if (objects.ContainsKey(key))
                {
                    RemoteRoleCtrl ctrl = objects[key];
                    objects.Remove(key);
                }
            }

            PersonModel.DeleteRemotes();

        }

        public void RecvMove( string msg )
        {
            RecvMoveI( msg );
        }

        public void RecvMoveI( string msg )
        {
            WalkData data = WalkData.FromMSG( msg );

            // Messages for another room are ignored, so roles appear only for players in
            // ControllerScene.roomId.
            if( data.town != ControllerScene.roomId )
            {
                return;
            }

			if ( data.uid == null )
			{
				return;
			}

            string uid = data.uid;

            // A non-null cmd is an action for an existing, loaded role and never creates one;
            // otherwise the first message for a uid creates the role and later ones update its
            // movement.
            if ( data.cmd != null )
            {
                if (objects.ContainsKey(uid) && objects[uid] != null)
                {
                    objects[uid].ACT(data);
                }
            }
            else if (!objects.ContainsKey(uid))
            {
                CreateI(uid, data);
            }
            else
            {
                if (objects[uid] != null)
                    objects[uid].RecvMoveData( data );
            }
        }


        public void RecvEquie(string uid, EquieData data)
        {

        }
    }
}
