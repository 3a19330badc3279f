/*
 * Drives the local player's role: each frame it reads the NavMeshAgent's velocity to switch
 * between idle and run animations, flip the sprite toward the direction of travel, and handle
 * arrival at a chosen NPC or treasure chest. It also turns mouse presses and drags into agent
 * destinations. The shared localData object collects facing, position, velocity and the user's
 * pet, ride and dress. SendMoveData and InitMoveData broadcast it through WalkServerAPI, with the
 * position field replaced by the destination. A GhostRole is fed the same data, and whenever
 * localData.IsOutLimit reports drift from the ghost's moveData during a walk, a fresh broadcast is
 * sent.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using DORVILIO.Walk.Net;

namespace DORVILIO.Walk
{
    /// <summary>
    /// 角色自动移动
    /// </summary>
    public class NavMove : MonoBehaviour
    {
        public UnityEngine.NavMeshAgent agent;
        [HideInInspector]
        public Camera screenCamera;
        public PersonModel personModel;

        [HideInInspector]
        public RendererOrder order;
        /// <summary>
        /// 杂色
        /// </summary>
        public Transform dust;

        [HideInInspector]
        public LocalRoleCreater creater;
        [HideInInspector]
        public RemoteRoleCreater remoteCreater;
        public BodyPart body;


        /// <summary>
        /// Set from UIBlockRay.isEnter on each press and on each release; while true, holding the
        /// button does not steer the role.
        /// </summary>
        bool isBlock;
        public bool isWalking;
        /// <summary>
        /// True from a press that hits an NPC until the button is released, so dragging after such
        /// a click does not replace the NPC destination with ground points.
        /// </summary>
        private bool npclock;


        /// <summary>
        /// 是不是自动寻路前往NPC
        /// </summary>
        [HideInInspector]
        public bool isTargetNPC;

        /// <summary>
        /// 目标NPC
        /// </summary>
        public NPCCtrl target_npc;
        /// <summary>
        /// 任务宝箱
        /// </summary>
        public GulfTreasureChest target_chest;

        /// <summary>
        /// Whichever of the chest's two open positions was nearer at click time; used to turn the
        /// role on arrival.
        /// </summary>
        private Transform curChestRolePos;

        /// <summary>
        /// Together with isTargetNPC, decides whether arrival opens the NpcTalkV2 dialog; both are
        /// set by an NPC click and cleared by any press that hits no NPC.
        /// </summary>
        private bool isTargetNpcTalk;
        /// <summary>
        /// 鼠标目标点
        /// </summary>
        private Vector3 targetPos;
        /// <summary>
        /// Last destination broadcast by SendMoveData or InitMoveData; it starts at Vector3.zero,
        /// so SendMoveData sends nothing while targetPos is exactly the origin.
        /// </summary>
        private Vector3 preTarget;
        [SerializeField]
        private GameObject targetArrow;

        /// <summary>
        /// Radius within which the role counts as already at a target: NPC or chest clicks inside
        /// it act at once, and ground points inside it are ignored. Start resets it to 0.4,
        /// overriding any Inspector value.
        /// </summary>
        public float limitMinDistance = 0.4f;

        /// <summary>
        /// One WalkData instance reused for every broadcast and returned by walk_data, so holders
        /// of walk_data see later changes to it.
        /// </summary>
        WalkData localData = new WalkData();
        GhostRole ghostRole = new GhostRole();

        /// <summary>
        /// Refreshes localData from the scale sign (-1 when scale.x is negative, else 1), world
        /// position, agent velocity and the user's pet, ride and dress, then returns that same
        /// object.
        /// </summary>
        public WalkData walk_data
        {
            get
            {
                localData.direction = transform.localScale.x < 0 ? -1 : 1;
                localData.position = transform.position;
                localData.velocity = agent.velocity;
                localData.pet = DataPort.user.data.pet;
                localData.ride = DataPort.user.data.ride;
                localData.dress = DataPort.user.data.dress;
                return localData;
            }
        }

        void Awake()
        {
        }

        void Start()
        {
            limitMinDistance = 0.4f;
            dust.gameObject.SetActive(false);
            DustDir();
            localData.direction = transform.localScale.x < 0 ? -1 : 1;
            localData.position = transform.position;
            localData.velocity = agent.velocity;
            localData.pet = DataPort.user.data.pet;
            localData.ride = DataPort.user.data.ride;
            localData.dress = DataPort.user.data.dress;
            // The ghost is seeded with the starting state before the first broadcast.
            ghostRole.InitData(localData);

            // With targetPos at the spawn point, the first broadcast announces where the role
            // stands; if that point is the origin it matches preTarget's default and nothing is
            // sent.
            targetPos = transform.position;
            SendMoveData();
        }

        void CreateTargetArrow(Vector3 pos)
        {
            if (targetArrow)
            {

                GameObject go = GameObject.Instantiate(targetArrow) as GameObject;
                // Raised 0.2 units above the hit point and parented to the role's parent rather
                // than the role, so the marker does not follow the role.
                go.transform.position = pos + Vector3.up * 0.2f;
                go.transform.SetParent(this.transform.parent);

                go.AddComponent<DelayAniDestroy>();
            }
        }

        /// <summary>
        /// Points the dust effect along the role's facing: yaw 180 when scale.x is negative, 0
        /// otherwise, keeping the other Euler angles.
        /// </summary>
        void DustDir()
        {
            Vector3 angle = dust.rotation.eulerAngles;
            if (transform.localScale.x < 0)
            {
                angle.y = 180;
            }
            else
            {
                angle.y = 0;
            }
            dust.rotation = Quaternion.Euler(angle);
        }

        void Update()
        {
            // Zero speed counts as stopped; isWalking holds the previous frame's state, so the
            // idle and run branches below fire only on transitions.
            if (agent.velocity.magnitude <= 0)
            {
                if (isWalking)
                {
                    isWalking = false;
                    personModel.SetAction("Idle");
                    dust.gameObject.SetActive(false);
                    //到 NPC 那里去
                    if (isTargetNPC && target_npc != null)
                    {
                        //到达NPC
                        Debug.Log ("NPC Target arrive");
                        // The role is turned relative to the NPC's own facing before any dialog
                        // opens.
                        SetArriveDir(target_npc.transform);
                        if (creater)
                        {
                            LocalRoleCreater.singleton.clearNpcData(false);
                            if (target_npc.npc_name == LocalRoleCreater.npcCopy)
                            {
                                LocalRoleCreater.singleton.isNpcCopy = true;
                            }
                            if (LocalRoleCreater.singleton.isInitRoleCopyPos)
                            {
                                LocalRoleCreater.singleton.isInitRoleCopyPos = false;
                            }
                        }
                        
                        // A talkInfo of "none" or empty means there is no dialog, so arrival just
                        // stops the role there.
                        if (isTargetNpcTalk && target_npc.BaseNpc.talkInfo != "none" && target_npc.BaseNpc.talkInfo != string.Empty)
                        {
                            MainController.OpenUI("NpcTalkV2", null, target_npc.BaseNpc);
                        }

                        
                        
                    }
                    //收集宝箱
                    if (target_chest)
                    {
                        if (GulfTreasureChestContorller.instance)
                            GulfTreasureChestContorller.instance.ArriveChest(target_chest, personModel.GetTopProPosition(), personModel);
                        // curChestRolePos was chosen when the chest was clicked.
                        SetArriveDir(curChestRolePos);

                        target_chest = null;
                    }

                    // A single broadcast on stopping, after arrival handling may have changed the
                    // facing in localData.
                    SendMoveData();
                }
            }
            else
            {
                if (!isWalking)
                {
                    isWalking = true;
                    personModel.SetAction("Run");
                    // Dust shows only when the model is not mounted.
                    dust.gameObject.SetActive(!personModel.isUpRide);
                    SendMoveData();
                }


                Vector3 scale = transform.localScale;

                // The product is negative when travel and facing disagree; e.g. scale.x 1 and
                // velocity.x -2 give -2, so scale.x becomes -1 and the dust and top prop are
                // turned to match.
                if (agent.velocity.x * scale.x < 0)
                {
                    scale.x *= -1;
                    transform.localScale = scale;
                    DustDir();

                    personModel.SetTopProDir();
                }

                // Updated on every moving frame so the next broadcast carries the current facing.
                localData.direction = scale.x < 0 ? -1 : 1;
            }


            if (isWalking && creater)
            {
                creater.UpdateBornPos();
            }

            localData.position = transform.position;

            // The ghost is advanced after position is refreshed; comparing against its moveData
            // decides when a walking role needs a corrective broadcast.
            ghostRole.Update();
            if (isWalking)
            {
                if (localData.IsOutLimit(ghostRole.moveData))
                {
                    SendMoveData();
                }
            }


            // Input is ignored while the pointer is over UI, but the movement bookkeeping above
            // has already run this frame.
            if (UIController.instance != null && UIController.instance.CheckGuiRaycastObjects())
            {
                return;
            }

            if (ControllerNode.inUI())
            {
                return;
            }


            if (Input.GetMouseButtonDown(0))
            {

                if (UIBlockRay.isEnter)
                {
                    isBlock = true;
                }
                else
                {
                    isBlock = false;
                }

                // Any new press clears the creater's stored NPC data, whatever it hits.
                if (creater != null && LocalRoleCreater.singleton != null)
                {
                    LocalRoleCreater.singleton.clearNpcData();
                }




                if (!isBlock)
                {
                    if (screenCamera == null)
                    {
                        return;
                    }

                    if (personModel != null)
                    {
                        personModel.SetShowAutoMove(false);
                    }
                    Ray ray = screenCamera.ScreenPointToRay(Input.mousePosition);
                    // All colliders along the ray are scanned; the first one in the array named
                    // npc or chest decides the click and ends the scan.
                    RaycastHit[] hits = Physics.RaycastAll(ray);
                    if (hits.Length > 0)
                    {
                        bool isNpc = true;
                        int count = hits.Length;
                        bool isChestNull = true;
                        for (int i = 0; i < count; i++)
                        {
                            

                            if (hits[i].collider.name.Equals("npc"))
                            {
                                // npclock keeps the drag handling below from redirecting the
                                // agent, both on this frame and until release.
                                npclock = true;
                                isNpc = false;
                                isTargetNPC = true;
                                isTargetNpcTalk = true;
                                target_npc = hits[i].collider.gameObject.transform.parent.GetComponent<NPCCtrl>();
                                
                                agent.SetDestination(target_npc.talkTarget.position);
                                targetPos = target_npc.talkTarget.position;
                                // Already within limitMinDistance of the talk point the agent
                                // barely moves, so no run-to-idle transition would fire; the
                                // dialog opens here instead.
                                if (Vector3.Distance(target_npc.talkTarget.position, agent.transform.position) < limitMinDistance)
                                {
                                    if (target_npc.BaseNpc.talkInfo != "none" && target_npc.BaseNpc.talkInfo != string.Empty)
                                    {
                                        MainController.OpenUI("NpcTalkV2", null, target_npc.BaseNpc);
                                    }


                                }

                                break;
                            }
                            else if (hits[i].collider.name.Equals("chest"))
                            {
                                isChestNull = false;
                                target_chest = hits[i].collider.gameObject.transform.parent.GetComponent<GulfTreasureChest>();
                                float disLeft = Vector3.Distance(target_chest.openPos.position, agent.transform.position);
                                float disRight = Vector3.Distance(target_chest.openPosLeft.position, agent.transform.position);
                                // The nearer open position is chosen; on a tie openPosLeft wins.
                                if (disLeft < disRight)
                                {
                                    agent.SetDestination(target_chest.openPos.position);
                                    curChestRolePos = target_chest.openPos;
                                }
                                else
                                {
                                    agent.SetDestination(target_chest.openPosLeft.position);
                                    curChestRolePos = target_chest.openPosLeft;
                                }
                                // Same immediate-arrival case as for NPCs: the chest is handed to
                                // the controller and the target cleared here.
                                if (Vector3.Distance(curChestRolePos.position, agent.transform.position) < limitMinDistance)
                                {
                                    if (GulfTreasureChestContorller.instance)
                                        GulfTreasureChestContorller.instance.ArriveChest(target_chest, personModel.GetTopProPosition(), personModel);
                                    SetArriveDir(curChestRolePos);

                                    target_chest = null;
                                }

                                break;
                            }
                        }

                        // A press that hits no NPC drops any NPC target; one that hits no chest
                        // cancels a pending chest opening.
                        if (isNpc)
                        {
                            isTargetNPC = false;
                            isTargetNpcTalk = false;
                            target_npc = null;
                        }
                        if (isChestNull)
                        {
                            if (GulfTreasureChestContorller.instance)
                                GulfTreasureChestContorller.instance.CancelOpenChest();
                            target_chest = null;
                        }
                    }

                }
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (UIBlockRay.isEnter)
                {
                    isBlock = true;
                }
                else
                {
                    isBlock = false;
                }

                // Releasing ends the NPC lock so the next hold can steer again.
                npclock = false;
            }

            if (Input.GetMouseButton(0) && !isBlock && !npclock)
            {
                if (!screenCamera)
                {
                    return;
                }
                Ray ray = screenCamera.ScreenPointToRay(Input.mousePosition);
                Debug.DrawRay(ray.origin, ray.direction * 300, Color.yellow);
                RaycastHit hitSample;
                
                // Physics.Raycast yields only the nearest hit, and the role is steered only when
                // that collider is named walk and the point lies beyond limitMinDistance; e.g.
                // with 0.4, a point 0.3 away is ignored.
                if (Physics.Raycast(ray, out hitSample) && Vector3.Distance(hitSample.point, transform.position) > limitMinDistance
                && (hitSample.collider.name.Equals("walk")))
                {
                    agent.SetDestination(hitSample.point);
                    targetPos = hitSample.point;
                    Debug.DrawRay(hitSample.point, Vector3.up * 10, Color.blue);
                    // While held, the destination follows the cursor every frame, but the marker
                    // arrow appears only on the frame of the press.
                    if (Input.GetMouseButtonDown(0))
                    {
                        CreateTargetArrow(hitSample.point);
                    }

                    // Steering onto the ground abandons a chest target.
                    if (target_chest != null)
                    {
                        if (GulfTreasureChestContorller.instance)
                            GulfTreasureChestContorller.instance.CancelOpenChest();
                        target_chest = null;
                    }
                }
            }
        }

        void SetArriveDir(Transform _transform)
        {
            Vector3 scale = transform.localScale;
            // The role is flipped when its scale.x has the same sign as the target's, so it ends
            // with the opposite sign; e.g. role 1 and target 1 give a product of 1, and the role
            // becomes -1.
            if (scale.x * _transform.localScale.x > 0)
            {
                scale.x *= -1;
                transform.localScale = scale;
                DustDir();
                personModel.SetTopProDir();
            }

            localData.direction = scale.x < 0 ? -1 : 1;
        }

        /// <summary>
        /// 向服务器发送 移动数据
        /// </summary>
        void SendMoveData()
        {
            // Broadcasts only when a remote role creater is linked and the destination changed
            // since the last send.
            if (remoteCreater)
            {
                if (preTarget.Equals (targetPos))
                    return;
                

                // Order matters: the ghost is handed localData first, then position is overwritten
                // with the destination, which is what the broadcast carries and what preTarget
                // remembers.
                localData.velocity = agent.velocity;
                ghostRole.SetData(localData);

                localData.position = targetPos;
                preTarget = targetPos;

                WalkServerAPI.BroadcastMoveData(localData);
            }
        }

        /// <summary>
        /// 添加来自服务器的角色时，客户端本身要主动将自己的移动数据发送出去
        /// </summary>
        public void InitMoveData()
        {
            // Same steps as SendMoveData without the unchanged-destination check, so the current
            // destination is broadcast even if it was already sent.
            if (remoteCreater)
            {
                
                localData.velocity = agent.velocity;
                ghostRole.SetData(localData);

                localData.position = targetPos;
                preTarget = targetPos;

                WalkServerAPI.BroadcastMoveData(localData);
            }
        }

        public void Remove()
        {
            personModel.SetAction("Idle");
            // Setting the destination to the current position halts the agent; only this component
            // is destroyed, leaving the role's GameObject in place.
            agent.SetDestination(transform.position);
            GameObject.Destroy(this);
        }
    }
}
