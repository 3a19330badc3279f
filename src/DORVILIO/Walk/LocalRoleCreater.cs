/*
 * Creates and drives the local player's character in a walk scene. It builds the role model,
 * places it at a spawn point chosen by how the scene was entered, and wires it to the camera,
 * navigation and spawn points. It also keeps the role's dress, ride, title, name and pet form in
 * step with DataPort change events. The singleton is set in Awake and cleared in OnDestroy, and
 * most public methods return early while it or the role is null. Tutorial coroutines wait until
 * the role exists, then hide it and the camera for scripted scenes, and gotoNpc walks the role to
 * an NPC, reloading the main scene first when the NPC is elsewhere.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DORVILIO.Walk.Net;

namespace DORVILIO.Walk
{
    public class LocalRoleCreater : BaseRoleCreater
    {
        public static LocalRoleCreater singleton;
        /// <summary>
        /// Set when the scene_1 tutorial changes scene; setRolePro reads it in scene_2 to start the
        /// second tutorial scene, and setNoviceRoleSceneT clears it.
        /// </summary>
        public static bool isActiveSceneTwo = false;
        /// <summary>
        /// Set by gotoNpc when the NPC is not in this scene; the next instance's setRolePro starts
        /// the walk and clears it.
        /// </summary>
        public static bool isChangeSceneGotoNpc = false;

        /// <summary>
        /// The pending target fields are static so they outlive the scene reload that gotoNpc can
        /// trigger.
        /// </summary>
        public static System.Action<object> callBack;
        static NpcMissionVO npcMissionVo;
        static string baseNpcId = string.Empty;
        public static string npcCopy;

        public CameraFollow cameraController;
        public Camera mainCamera;
        public RoleBorn defaultPos;
        public GameObject novicePos;

        public RemoteRoleCreater remoteCreater;

        public string sceneAnimationManagerUrl;

        public NPCCtrl[] npcCtrl;
        RoleBorn[] bornPosList;
        public GameObject copyInPos;
        [HideInInspector] public string TargetBornPosName;
        /// <summary>
        /// Set by gotoNpcT, and clearNpcData does nothing until it is true, so a walk's callback
        /// fires at most once.
        /// </summary>
        bool isClear = false;
        System.Action noviceCallBack = null;
        PersonModel userRole;
        Base_title baseTitle;
        NavMove navMove;

        string userName = string.Empty;
        Dictionary<string, NPCCtrl> npcCtrlAll = new Dictionary<string, NPCCtrl>();

        public bool isNpcCopy = false;
        public bool isInitRoleCopyPos = false;

        FirstInScene firstInScene;
        FirstInSceneTwo firstInSceneTwo;

        SceneAnimationManager sceneAnimationManager;

        void Awake()
        {
            singleton = this;
            DataPort.dress.onValueChanged += changeDress;
            DataPort.ride.onValueChanged += changeRide;
            DataPort.title.onEquipChange += changeTitle;
            DataPort.user.onValueChanged += changeUserName;
            DataPort.pet.onValueChanged += changeRoleUp;

            InitNpcCtrl();

            if (TeachStepManage.IsTeach())
            {
                // During the tutorial the scripted-scene prefab is loaded from the bundle and
                // instantiated, and npcCtrl[1] is given to the first scene, so npcCtrl needs at
                // least two entries then.
                GameObject pf = LoadManager.GetBundleAsset<GameObject>("town/scene", sceneAnimationManagerUrl);
                pf = GameObject.Instantiate(pf);
                sceneAnimationManager = pf.GetComponent<SceneAnimationManager>();

                firstInScene = sceneAnimationManager.GetFirstInScene();
                if (firstInScene != null)
                {
                    firstInScene.SetNpc(npcCtrl[1]);
                }

                firstInSceneTwo = sceneAnimationManager.GetFirstInSceneTwo();
            }
        }
        /// <summary>
        /// 初始化NPC数据
        /// </summary>
        protected virtual void InitNpcCtrl()
        {
            if (npcCtrl == null) return;

            for (int i = 0, imax = npcCtrl.Length; i < imax; i++)
            {
                // Keys are npc_name values, and Dictionary.Add throws on a repeated name.
                npcCtrlAll.Add(npcCtrl[i].npc_name, npcCtrl[i]);
            }
        }
        void changeRoleUp(User_pet obj)
        {

            if (userRole == null) return;
            // Only grown role pets, phase above 1, change the body. The equip url is urlSwf, then
            // "_", then the phase, so phase 3 ends in "_3", and it is reapplied only when it
            // differs from the current one.
            if (obj.BGrow.phase <= 1 || !obj.IsRole()) return;

            if (obj.BasePet.urlSwf + "_" + obj.BGrow.phase != userRole.GetBodyPartEquipUrl())
            {
                userRole.SetBodyPartEquipUrl(obj.BasePet.urlSwf + "_" + obj.BGrow.phase);
                userRole.SetBodyDress(null);
            }
        }
        void changeUserName(User obj)
        {
            if (userRole == null) return;
            if (obj.name != userName)
            {
                userName = obj.name;
                userRole.SetPersonTopProperty(userName);
            }
        }
        void changeTitle(Base_title obj = null)
        {
            if (userRole == null) return;
            setTtile();
        }
        void changeRide(User_ride obj)
        {
            if (userRole == null) return;
            // Debounces ride changes: events that arrive within 0.1 seconds share one pending
            // changeRideT call.
            if (!IsInvoking("changeRideT"))
                Invoke("changeRideT", 0.1f);
        }
        void changeRideT()
        {
            if (userRole == null) return;

            if (DataPort.user.Role.UserRide == null)
                userRole.ChangeRideModel(string.Empty, null);
            else
                userRole.ChangeRideModel(DataPort.user.Role.UserRide.BaseRide.urlSwf, null);

            CancelInvoke("changeRideT");
        }

        void changeDress(User_dress obj)
        {
            if (userRole == null) return;
            // Uses the same 0.1 second debounce as changeRide.
            if (!IsInvoking("changeDressT"))
                Invoke("changeDressT", 0.1f);
        }

        void changeDressT()
        {
            if (userRole == null) return;
            userRole.SetBodyDress();
            CancelInvoke("changeDressT");
        }

        void Start() {
            bornPosList = this.GetComponentsInChildren<RoleBorn>();
            // Every child spawn point is first made a Transform point, and defaultPos is marked
            // Born afterwards, so it stays Born even if it is one of those children.
            foreach (RoleBorn itemPos in bornPosList)
            {
                itemPos.type = BornPosType.Transform;
            }
            defaultPos.type = BornPosType.Born;
            CreateRole();
        }

        /// <summary>
        /// 创建玩家模型
        /// </summary>
        public void CreateRole()
        {
            if (userRole == null)
            {
                // The model is finished through a callback, so userRole stays null until that
                // callback runs, and the coroutines below poll for it.
                PersonModel.CreatePersonModelWalk(DataPort.user.Role, this.transform, false, pm =>
                {
                    userRole = pm;
                    setRolePro();
                });
            }
            else
            {
                setRolePro();
            }
        }
        
        public void sceneMorning(System.Action _noviceCallBack = null)
        {
            noviceCallBack = _noviceCallBack;
            StartCoroutine(SceneMorning());
        }


        IEnumerator SceneMorning()
        {
            // Waits one frame at a time until CreateRole's callback has stored the role.
            while (userRole == null) { yield return null; }
            userRole.transform.position = novicePos.transform.position;
            userRole.transform.rotation = novicePos.transform.rotation;
            userRole.gameObject.SetActive(false);
            mainCamera.enabled = false;
            if (firstInScene != null)
            {
                firstInScene.sceneMorning();
            }
            NPCCreater.Hide();
        }

        public void sceneChange()
        {
            StartCoroutine(SceneChange());
        }

        IEnumerator SceneChange()
        {
            while (userRole == null) { yield return null; }    
            // Acts only in scene_1: it hides the role and both cameras, plays the scene change and
            // flags isActiveSceneTwo for the next scene.
            if (ControllerScene.curSceneType == "scene_1")
            {
                userRole.gameObject.SetActive(false);
                mainCamera.enabled = false;

                firstInScene.changeScene();

                UIController.instance.SetUICameraActive(false);    

                isActiveSceneTwo = true;
                Invoke("DelayChange", 0.1f);
            }
        }

        void DelayChange() {
            NPCCreater.Hide();
            CancelInvoke("DelayChange");
	    }

        public void sceneTwo(System.Action _noviceCallBack = null)
        {
            noviceCallBack = _noviceCallBack;
            StartCoroutine(SceneTwo());
        }
        IEnumerator SceneTwo()
        {
            while (userRole == null) { yield return null; }
            if (ControllerScene.curSceneType == "scene_2")
            {
                userRole.transform.position = novicePos.transform.position;
                userRole.transform.rotation = novicePos.transform.rotation;
                userRole.gameObject.SetActive(false);
                mainCamera.enabled = false;
                firstInSceneTwo.inScene();
                NPCCreater.Hide();
            }
        }

        public void setNoviceRole()
        {
            mainCamera.enabled = true;
            userRole.gameObject.SetActive(true);
            // The callback given to sceneMorning or sceneTwo runs once and is then dropped.
            if (noviceCallBack != null)
            {
                noviceCallBack();
                noviceCallBack = null;
            }
            UIController.instance.SetUICameraActive(true);     
            NPCCreater.Show();
        }

        /// <summary>
        /// 切换场景使用，只用于新手指引
        /// </summary>
        public void setNoviceRoleSceneT()
        {
            mainCamera.enabled = true;
            userRole.gameObject.SetActive(true);

            //人物默认朝向右，如果出生点方向设置不同角度，这里需要反转调整
            Vector3 scale = userRole.transform.localScale;
            // Negating scale.x mirrors the role left to right.
            scale.x *= -1;
            userRole.transform.localScale = scale;

            userRole.SetTopProDir();

            UIController.instance.SetUICameraActive(true);     
            isActiveSceneTwo = false;
            if (noviceCallBack != null)
            {
                noviceCallBack();
                noviceCallBack = null;
            }
            NPCCreater.Show();
        }

        public void UpdateBornPos()
        {
            int i, imax;
            for (i = 0, imax = bornPosList.Length; i < imax; i++)
            {
                bornPosList[i].UpdateRole();
            }
        }

        /// <summary>
        /// 设置玩家模型属性
        /// </summary>
        void setRolePro()
        {
            navMove = userRole.GetComponent<NavMove>();
            navMove.creater = this;
            navMove.remoteCreater = remoteCreater;
            foreach (RoleBorn itemPos in bornPosList)
            {
                itemPos.IsLeave = true;
            }

            // A return from a fight spawns near copyInPos, which defaults to the second spawn
            // point. inCityType is then reset so later loads take the other branches.
            if (MainController.inCityType == InCityType.FIGHT)
            {
                if (copyInPos == null)
                {
                    copyInPos = bornPosList[1].gameObject;
                }
                setRolePos();
                MainController.inCityType = InCityType.NORMAL;
            }
            else if (ControllerScene.curSceneType == "scene_2" ||
                     ControllerScene.curSceneType == "scene_3")
            {
                // In scene_2 and scene_3 the role starts a random 1 to 13.5 units along x from
                // defaultPos, plus that point's x scale: a roll of 5 with scale 1 places it 6
                // units to the right.
                float randpos = UnityEngine.Random.Range(1f, 13.5f);
                Debug.Log(randpos);
                Vector3 pos = new Vector3(randpos + defaultPos.transform.localScale.x, 0, 0);
                userRole.transform.position = defaultPos.transform.position + pos;
            }
            else
            {
                userRole.transform.position = defaultPos.transform.position;
            }

            for (int i = 0, imax = bornPosList.Length; i < imax; i++)
            {
                bornPosList[i].Init(userRole);
                bornPosList[i].creater = this;
            }

            cameraController.targetObject = userRole;
            navMove.screenCamera = mainCamera;
            userRole.SetPersonTopProperty(DataPort.user.data.name);
            setTtile();

            // These steps run last because sceneTwo and gotoNpcT rely on the position and navMove
            // set above.
            if (ControllerScene.curSceneType == "scene_2" && isActiveSceneTwo)
            {
                sceneTwo(() =>
                {
                    MainController.instance.OnClickMainMission(null);
                });
            }
            if (isChangeSceneGotoNpc)
            {
                gotoNpcT();
                isChangeSceneGotoNpc = false;
            }
        }

        public  void setRolePos()
        {
            if (singleton == null)
                return;
            if (singleton.userRole == null)
                return;
            // Runs once per instance, because isInitRoleCopyPos blocks every later call.
            if (isInitRoleCopyPos)
                return;
            // The 1 to 5.5 roll is multiplied by copyInPos's x scale, so a scale of -1 and a roll
            // of 3 place the role 3 units to the left.
            Vector3 pos = new Vector3(UnityEngine.Random.Range(1f, 5.5f) * copyInPos.transform.localScale.x, 0, 0);
            if (userRole != null)
                userRole.transform.position = copyInPos.transform.position + pos;
            isInitRoleCopyPos = true;
        }

        public void SetStopMove()
        {
            userRole.SetAction("Idle", false);
            userRole.SetStopMove();
        }

        void setTtile()
        {
            baseTitle = DataPort.title.GetUserSpecialEquipTitle();
            // When there is no special title, id 0 is sent, as a string.
            int baseTitleId = baseTitle == null ? 0 : baseTitle.id;
			userRole.SetPersonTtile(string.Empty + baseTitleId);
        }

        public void gotoNpc(string _baseNpcId, NpcMissionVO _npcMissionVo = null, System.Action<object> _callBack = null)
        {
            baseNpcId = _baseNpcId;
            npcMissionVo = _npcMissionVo;
            callBack = _callBack;

            int nid;
            // Stops when the id is not an integer or has no base_npc row, with the request already
            // stored in the static fields.
            if (!int.TryParse(baseNpcId, out nid))
                return;
            Base_npc bn = Singleton.Instance.DBH.SelectFirstDB<Base_npc>("base_npc", "nid = " + nid);
            if (bn == null)
                return;

            // An NPC outside this scene switches ControllerMap to its scene and reloads; the
            // static fields and isChangeSceneGotoNpc carry the request over to the new instance.
            if (npcCtrlAll == null || !npcCtrlAll.ContainsKey(baseNpcId))
            {
                isChangeSceneGotoNpc = true;
                ControllerMap.curSence = bn.scene;

                MainController.loadMainScene();
                return;
            }

            if (userRole != null)
            {
                UIView uiView = UIViewManager.FindPanel("RideDressUp");
                // With the RideDressUp panel open the walk starts after 0.5 seconds, otherwise it
                // starts at once; without a role nothing starts here.
                if (uiView != null) {
	                gotoNpc();
				} else {
					gotoNpcT();
            	}
        	}
        }

        public void gotoNpc()
        {
            // Repeated calls within 0.5 seconds share one pending walk.
            if (!IsInvoking("gotoNpcT"))
                Invoke("gotoNpcT", 0.5f);
        }

        /// <summary>
        /// 寻找指定NPC
        /// </summary>
        void gotoNpcT()
        {
            navMove.isTargetNPC = true;

            Vector3 pos = Vector3.zero;
            // npcCtrlAll is indexed directly, so baseNpcId must be a key among this scene's NPCs.
            pos = npcCtrlAll[baseNpcId].talkTarget.position;

            navMove.target_npc = npcCtrlAll[baseNpcId];
                singleton.isClear = true;
            // Being within limitMinDistance already counts as arrival and finishes the request at
            // once; otherwise the agent paths to the NPC's talk target.
            if (Vector3.Distance(pos, navMove.agent.transform.position) < navMove.limitMinDistance)
            {
                clearNpcData();
            }
            else
            {
                userRole.SetShowAutoMove(true);
                navMove.agent.SetDestination(pos);
            }
            navMove.isWalking = false;
        }

        public void initNode()
        {
            if (singleton == null)
                return;
            if (singleton.userRole == null)
                return;
            navMove.InitMoveData();
        }

        public void clearNpcData(bool isInterrupt = false)
        {
            if (singleton == null)
                return;
            // Does nothing unless a walk set isClear, or while isNpcCopy is set. An interrupt
            // drops the request without calling back, while a normal finish calls callBack once
            // with the stored mission.
            if (!isClear)
                return;
            if (isNpcCopy)
                return;
            isClear = false;
            if (isInterrupt)
            {
                callBack = null;
                baseNpcId = string.Empty;
                npcMissionVo = null;
                return;
            }
            if (callBack != null)
            {
                callBack(npcMissionVo);
                callBack = null;
            }
            if (baseNpcId != string.Empty)
                baseNpcId = string.Empty;
            if (npcMissionVo != null)
                npcMissionVo = null;
        }

        /// <summary>
        /// 停止跑动
        /// </summary>
        public void stopUserRole()
        {
            if (singleton == null)
                return;
            if (singleton.userRole == null)
                return;
            clearNpcData(true);
            // Setting the destination to the role's own position halts the agent; this is skipped
            // when the agent is missing, disabled or off the NavMesh.
            if (navMove == null || navMove.agent == null || !navMove.agent.isActiveAndEnabled ||
                !navMove.agent.isOnNavMesh)
                return;
            navMove.agent.SetDestination(userRole.transform.position);
        }

        public void SetShowHidePlayer(bool _type)
        {
            remoteCreater.gameObject.SetActive(_type);
        }

        void OnDestroy()
        {
            DataPort.dress.onValueChanged -= changeDress;
            DataPort.ride.onValueChanged -= changeRide;
            DataPort.title.onEquipChange -= changeTitle;
            DataPort.user.onValueChanged -= changeUserName;
            DataPort.pet.onValueChanged -= changeRoleUp;

            // The handlers are unsubscribed and the singleton cleared, so DataPort keeps no
            // handler on a destroyed instance.
            npcCtrlAll = null;
            singleton = null;
        }
    } 
}
