/*
 * Battle state that loads everything a fight needs and then hands control to NORMALBATTLE. OnEnter
 * either runs the full LoadAsset coroutine or, for a chained fight, goes through OnNextFight.
 * LoadAsset builds one bundle request list from GameInfo, loads it and the bundles that outlive
 * the battle, then loads the scene. It then runs SetBg, SetCamera, SetBgm, fighter preparation,
 * pool warm-up, effect prefabs and SetThing in that order. Each phase moves
 * InGameManager.loadProgressInfo.customProgress forward from the shared static startProgress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Effect;
using System.Linq;
using System;
using AssetBundles;

namespace Battle {
    /// <summary>
    /// 加载基本数据
    /// </summary>
    public class State_InGame_Initialize : State<InGameManager>
    {
        private float curTime;

        /// <summary>
        /// Chained fights reuse data already loaded, so they skip every bundle load and only
        /// respawn summoned units.
        /// </summary>
        public override void OnEnter()
        {
            base.OnEnter();
            if (GameInfo.isUseLastData)
            {
                OnNextFight();
            }
            else
            {
                StartCoroutine(LoadAsset());
            }
        }

        private void LogTime(string info)
        {
        }

        /// <summary>
        /// Base of the current progress segment. Each phase copies customProgress into it and adds
        /// its own share. Because it is static, SetThing uses whatever value LoadAsset last stored,
        /// including when it is started from OnNextFight.
        /// </summary>
        private static float startProgress = 0f;

        /// <summary>
        /// Progress bar budget: bundles up to 20, scene to 25, setup to 30, fighters 30 to 45, pool
        /// 50, effects 60, summons 60 to 70.
        /// </summary>
        private IEnumerator LoadAsset()
        {
            // Polls once per frame until AssetBundleUpdate reports it is initialized; no bundle
            // can be requested before that.
            while (!AssetBundleUpdate.IsInitialize)
            {
                yield return null;
            }
            LogTime("LoadAsset Start");
            // Creates the effect manager only when no valid instance exists. The SetActive call
            // below runs whether the instance is new or reused.
            if (!BaseISingleton<EffectManager>.IsValid())
            {
                BaseISingleton<EffectManager>.CreateInstance(false);
            }

            BaseISingleton<EffectManager>.I.gameObject.SetActive(true);

            //碰撞
            int _layerRole = LayerMask.NameToLayer("Role");
            int _layerEnemy = LayerMask.NameToLayer("Enemy");

            // Fighters pass through each other, both within a side and across sides; contact is
            // left to game logic.
            Physics2D.IgnoreLayerCollision(_layerRole, _layerRole);
            Physics2D.IgnoreLayerCollision(_layerRole, _layerEnemy);
            Physics2D.IgnoreLayerCollision(_layerEnemy, _layerEnemy);

            LogTime("IgnoreLayerCollision");

            // Starts from the FightAsset bundle list. The List constructor copies the entries, so
            // the adds below do not touch what GetBundleList returned.
            List<string> requestList = new List<string>(AssetBundleUpdate.GetBundleList("FightAsset"));
            if (InGameManager._EditorTest)
            {
                // The handler is subscribed before LoadAssets and the yield, so it is in place
                // when the bundle list "0" download completes. It then initializes LoadManager,
                // shaders and the database.
                Owner.assetBundleUpdate.OnDownloadCompleted += (arg1, arg2, argKey) =>
                {
                    AssetBundleUpdate.doCachingMakeUsed = true;
                    AssetBundleUpdate.PreloadedShaders();
                    AssetBundleUpdate.IsLoadLoadManager = true;
                    LoadManager.Instance.Init();
                    Singleton.Instance.InitDB(false);
                };
                Owner.assetBundleUpdate.LoadAssets(AssetBundleUpdate.GetBundleList("0"), string.Empty);

                // Waits until the editor-test download coroutine finishes.
                yield return StartCoroutine(Owner.assetBundleUpdate);

                // Creates the loading screen only when none exists, so loadProgressInfo is set
                // before startProgress reads it further down.
                if (InGameManager.loadProgressUI == null)
                {
                    if (BaseISingleton<DefalutBg>.IsValid())
                    {
                        BaseISingleton<DefalutBg>.I.View(true);
                    }
                    InGameManager.loadProgressUI = LoadManager.Instance.LoadSceneUI;
                    InGameManager.loadProgressUI.Begin();
                    InGameManager.loadProgressUI.StartProgress();
                    InGameManager.loadProgressInfo = InGameManager.loadProgressUI.AddHandle(LoadingProgressInfo.ProgressType.Customized);
                }
            }

            // Destroyed on both paths: the download helper is no longer needed once the
            // editor-test setup has finished.
            GameObject.Destroy(Owner.assetBundleUpdate.gameObject);

            // listRole is used without a null check, unlike traps, wave enemies, friend enemies
            // and buildings, so it must be non-null here.
            for (int i = 0; i < GameInfo.listRole.Count; i++)
            {
                var vo = GameInfo.listRole[i];
                requestList.Add(vo.assetBundle);
            }

            if (GameInfo.listTrap != null)
            {
                for (int i = 0; i < GameInfo.listTrap.Count; i++)
                {
                    var vo = GameInfo.listTrap[i];
                    requestList.Add(vo.assetBundle);
                }
            }

            // 怪物SD
            if (GameInfo.fightSType.isWildBoarCopy)
            {
                requestList.Add("fight/ui");
            }

            if (GameInfo._totWaveEmeny != null)
                for (int i = 0; i < GameInfo._totWaveEmeny.Count; i++)
                {
                    var vo = GameInfo._totWaveEmeny[i];
                    requestList.Add(vo.assetBundle);
                    // Every boss adds "fight/ui". B_King, B_Dragon and B_Snow_Castle also add
                    // "fight/role"; any other boss name adds only its own bundle and "fight/ui".
                    if (vo.IsBoss)
                    {
                        if (vo.name == "B_King")
                        {
                            requestList.Add("fight/role");
                        }
                        if (vo.name == "B_Dragon")
                        {
                            requestList.Add("fight/role");
                        }
                        if (vo.name == "B_Snow_Castle")
                        {
                            requestList.Add("fight/role");
                        }
                        requestList.Add("fight/ui");
                    }
                }
            if (GameInfo.listFriendEnemy != null)
                for (int i = 0; i < GameInfo.listFriendEnemy.Count; i++)
                {
                    var vo = GameInfo.listFriendEnemy[i];
                    requestList.Add(vo.assetBundle);
                    // A friend enemy whose name begins with "Mota" also needs "fight/ui", and the
                    // same rule applies to the player's own buildings below.
                    if (vo.name.StartsWith("Mota"))
                    {
                        requestList.Add("fight/ui");
                    }
                }
            if (GameInfo.listSelfBuildings != null)
                for (int i = 0; i < GameInfo.listSelfBuildings.Count; i++)
                {
                    var vo = GameInfo.listSelfBuildings[i];
                    requestList.Add(vo.assetBundle);
                    if (vo.name.StartsWith("Mota"))
                    {
                        requestList.Add("fight/ui");
                    }
                }

            // Filled by earlier setup such as FightSoundManager.AddRole. Names are lowered to
            // match bundle keys.
            for (int i = 0; i < GameInfo.resourcesOthers.Count; i++)
            {
                requestList.Add(GameInfo.resourcesOthers[i].ToLower());
            }

            // The list may repeat keys such as "fight/ui"; LoadAssetBundle is relied on to handle
            // repeats.
            requestList.Add("icon/item");
            requestList.Add("icon/equip");
            requestList.Add("icon/money");
            requestList.Add("fight/ui");

            requestList.Add("fight/role");
            requestList.Add("fight/ui");
            requestList.Add("fight/eff");
            requestList.Add("fight/eff");

            // The scene bundle is requested only when a scene name is set. The same condition
            // gates the scene load after the bundle loads.
            if (!string.IsNullOrEmpty(GameInfo.scene))
            {
                requestList.Add("fight/scene");
            }

            // Bundles for every entry of listRoleStartData. The same dictionary drives fighter
            // preparation and effect prefab loading later.
            foreach (var item in GameInfo.listRoleStartData)
            {
                requestList.Add(item.Value.assetBundle);
            }

            LogTime("requestList");
            // Requires loadProgressInfo to exist already, set by the loading screen or the
            // editor-test branch above.
            startProgress = InGameManager.loadProgressInfo.customProgress;

            // The progress callback maps the cache progress onto 15 points. With startProgress 5
            // and cacheProgress 0.5 the bar shows 12.5. The completion callback sets 20 and passes
            // the update to CheckNetWorkDownload.
            AssetBundleUpdate update = LoadManager.LoadAssetBundle(
                requestList.ToArray(),
                "FightAssetBundleKey",
                UpdateTestingUI.CreateYesDownloadRequestUI(InGameManager.networkDownload),
                null,
                (arg1, arg2) => { InGameManager.loadProgressInfo.customProgress = startProgress + 15f * arg1.cacheProgress; },
                (arg1, arg2) => { InGameManager.loadProgressInfo.customProgress = 20f; InGameManager.CheckNetWorkDownload(arg1); }
                );

            yield return StartCoroutine(update);

            LogTime("LoadAssetBundle");

            // Names are lowered here as well, matching the bundle keys used by resourcesOthers.
            List<string> _requestList = new List<string>();
            for (int i = 0; i < GameInfo.resourcesOthersUnDestroy.Count; i++)
            {
                _requestList.Add(GameInfo.resourcesOthersUnDestroy[i].ToLower());
            }

            // A separate key keeps these bundles apart from the fight bundles so they can outlive
            // the battle.
            update = LoadManager.LoadAssetBundle(
                _requestList.ToArray(),
                "FightUnDestroyAssetBundleKey",
                UpdateTestingUI.CreateYesDownloadRequestUI(InGameManager.networkDownload),
                null,
                null,
                null
                );
            yield return StartCoroutine(update);

            LogTime("resourcesOthersUnDestroy");
            // The second load has no progress callbacks. The scene segment therefore starts from
            // whatever value the first load left.
            startProgress = InGameManager.loadProgressInfo.customProgress;
            if (!string.IsNullOrEmpty(GameInfo.scene))
            {
                // A null operation logs an error and skips the wait loop. The bar still jumps to
                // 25 below.
                AsyncOperation _async = LoadManager.LoadBundleLevelAsync("fight/scene", GameInfo.scene);
                if (_async != null)
                    while (!_async.isDone)
                    {
                        // Scene loading takes 5 points; the bar is then set to 25 even if the load
                        // failed.
                        InGameManager.loadProgressInfo.customProgress = startProgress + 5 * _async.progress;
                        yield return null;
                    }
                else
                {
                    Debug.LogFormat("Load Scene Error {0}:::{1}", "fight/scene", GameInfo.scene);
                }
            }
            InGameManager.loadProgressInfo.customProgress = 25f;
            LogTime("scene");

            // SetBg finds the wall and backdrop objects by tag, so it needs the scene loaded
            // first.
            SetBg();
            LogTime("SetBg");

            SetCamera();
            LogTime("SetCamera");

            // Creates FightSoundManager, which reads audio from bundles loaded above.
            SetBgm();
            LogTime("SetBgm");

            // Sets the milestone and then yields one frame so the bar can update before fighters
            // are prepared.
            InGameManager.loadProgressInfo.customProgress = 30f;
            yield return null;
            startProgress = InGameManager.loadProgressInfo.customProgress;

            // Kept alive while fighters are prepared; only the instantiated copy is used.
            var rolePreparation = LoadManager.GetBundleAsset<GameObject>("fight/role", "_Preparation");
            rolePreparation = GameObject.Instantiate(rolePreparation);
            // _i counts prepared fighters and _j is the total. With an empty dictionary the loop
            // body never runs, so the division by _j is never reached.
            int _i = 0;
            int _j = GameInfo.listRoleStartData.Count;
            foreach (var item in GameInfo.listRoleStartData)
            {
                string assetBundle = item.Value.assetBundle;
                string asset = item.Value.abKey;

                // Takes a fighter from the pool by bundle and key, activates it, and lets
                // RoleEffPreb prepare it with its start data.
                RoleBase role = BaseISingleton<RolePool>.I.Pop(assetBundle, asset);
                role.gameObject.SetActive(true);
                BaseISingleton<RoleEffPreb>.I.RoleBasePrepare(item.Value, role);

                // Integer division before the float add: with 4 fighters the steps are 0, 3, 7,
                // 11, so it never reaches 15 inside the loop.
                InGameManager.loadProgressInfo.customProgress = startProgress + 15 * _i / _j;
                _i++;
                LogTime("resourcesPreparationRole - " + asset);
                yield return null;
            }

            InGameManager.loadProgressInfo.customProgress = 45f;
            yield return null;
            // Pops and returns each fighter so later spawns reuse warmed instances.
            BaseISingleton<RolePool>.I.ToPool();
            InGameManager.loadProgressInfo.customProgress = 50f;
            LogTime("RolePool");
            startProgress = InGameManager.loadProgressInfo.customProgress;
            yield return null;
            // Effect prefabs for all fighters load within one frame with no yield between them.
            // The bar goes from 50 straight to 60.
            foreach (var item in GameInfo.listRoleStartData)
            {
                BaseISingleton<RoleEffPreb>.I.GetRolePreb(item.Value);
                LogTime("RoleEffPreb - " + item.Value.abKey);
            }

            InGameManager.loadProgressInfo.customProgress = 60f;
            yield return null;
            startProgress = InGameManager.loadProgressInfo.customProgress;

            // SetThing advances the bar from 60 by up to 10 points, and 70 is set once it
            // finishes.
            yield return StartCoroutine(SetThing());
            InGameManager.loadProgressInfo.customProgress = 70f;
            LogTime("SetThing");
            yield return null;
            // UI input needs an EventSystem; one is created here only if the scene has none.
            if (UnityEngine.EventSystems.EventSystem.current == null)
            {
                GameObject obj = new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem), typeof(UnityEngine.EventSystems.StandaloneInputModule));
                // Parented under this state's object, so Unity destroys it along with that object.
                obj.transform.SetParent(transform);
            }
            DorpGoods.ProLoading();
            LogTime("DorpGoods");
            // Leaves this state only after everything above has loaded.
            Owner.m_StateManager.Change(InGameManager.State.NORMALBATTLE);
        }

        private void SetBg()
        {
            // FindGameObjectWithTag returns null when no object has the tag. The scene must
            // contain WallL and WallR objects, or .transform throws.
            Transform left = GameObject.FindGameObjectWithTag("WallL").transform;
            Transform right = GameObject.FindGameObjectWithTag("WallR").transform;

            Owner.fightEntrance.cameraManager.SetBorder(left, right);

            // Collects every SceneDepth component in the loaded scenes as the far background
            // layers for the camera.
            Owner.fightEntrance.cameraManager.bgFar = GameObject.FindObjectsOfType<SceneDepth>();

            GameObject obj = GameObject.FindGameObjectWithTag("FightBg");
            // The background is moved to the Bg layer only when LayerManager is valid; otherwise
            // it keeps its scene layer.
            if (LayerM.LayerManager.valid)
            {
                LayerM.LayerManager.I.SetLayer(obj, LayerM.LayerData.Bg);
            }
        }

        private void SetCamera()
        {
            // Both the full load and OnNextFight put the camera in its pre-fight mode.
            Owner.fightEntrance.cameraManager.SetCamera(CameraType.BefortStartFight);
        }

        private void SetBgm()
        {
            FightSoundManager.Init();
        }

        //玩家召唤出的小怪
        IEnumerator SetThing()
        {
            int i = 0;
            // The count is read once. Units added to listThing during the loop are not visited.
            int j = GameInfo.listThing.Count;
            while (i < j)
            {
                FightRoleVo v = GameInfo.listThing[i];
                GameObject obj = LoadManager.GetBundleAsset<GameObject>(v.assetBundle, v.name);
                obj = GameObject.Instantiate(obj) as GameObject;
                // isCall true and isFirst false make the unit appear as a summon. The index i is
                // passed so AppearPos can place each unit differently.
                AppearVo avo = new AppearVo();
                avo.isFirst = false;
                avo.isCall = true;
                obj.transform.localPosition = AppearManager.AppearPos(v, avo, i);
                RoleThing thing = obj.GetComponent<RoleThing>();
                // Data is set before the unit is registered, so AddRoleInAll receives an
                // initialized unit.
                thing.InitData(v);


                GameInfo.AddRoleInAll(thing);

                LogTime("SetThing - " + v.name);
                // Integer division before the float add: with startProgress 60, i 1 and j 4, 10 *
                // 1 / 4 is 2 and the bar shows 62. The null check covers the call from OnNextFight
                // as well.
                if (InGameManager.loadProgressInfo != null)
                    InGameManager.loadProgressInfo.customProgress = startProgress + 10 * i / j;
                yield return null;
                // The index is incremented after the yield, so each summoned unit is created in
                // its own frame.
                i++;
            }
        }

        //进下一个副本直接开始战斗
        public void OnNextFight()
        {
            // Switches state straight after starting SetThing, so summoned units keep appearing
            // during the first frames of the battle.
            SetCamera();
            StartCoroutine(SetThing());
            Owner.m_StateManager.Change(InGameManager.State.NORMALBATTLE);
        }

    }
}
