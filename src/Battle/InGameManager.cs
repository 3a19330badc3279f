/*
 * A singleton that runs the battle scene. Awake registers the initialize, normal-battle and battle
 * states and creates a dedicated AssetBundleUpdate. Start finds the FightEntrance if none is
 * assigned and enters the initialize state. AddCommonRole takes a role from RolePool, tags, places
 * and initialises it, and wires its skill callback to the fight screen. It registers the role in
 * GameInfo and with the camera, and can start it. The remaining members are presentation helpers:
 * camera shake, timed callbacks for special skills, blackout ownership, the main role's skill
 * buttons and floating damage numbers.
 */
using System;
using System.Collections;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;

namespace Battle
{
    /// <summary>
    /// 战斗场景的总管：加载 → 布阵 → 战斗 三个状态；生成角色；镜头震动、技能演出
    /// </summary>
    public class InGameManager : BaseISingleton<InGameManager>
    {
        public enum State
        {
            NONE,
            INITIALIZE,
            NORMALBATTLE,
            BATTLE,
        }

        public const float TIME_AOYI = 1f;
        public const float TIME_HURT_NUM = 1f;

        public static bool _EditorTest;
        public static bool networkDownload = true;
        public static LoadingProgressUI loadProgressUI;
        public static LoadingProgressInfo loadProgressInfo;

        /// <summary>
        /// The same singleton as I, under a lowercase name.
        /// </summary>
        public static InGameManager instance { get { return I; } }

        public StateManager<InGameManager, State> m_StateManager;
        public FightEntrance fightEntrance;
        public AssetBundleUpdate assetBundleUpdate;
        public GameObject fixedMirrorOwner;
        public bool fixedMirrorOver;

        protected override void Awake()
        {
            base.Awake();
            // NONE is the starting state, so nothing runs until Start changes to INITIALIZE.
            m_StateManager = new StateManager<InGameManager, State>(this, State.NONE);
            m_StateManager.Add<State_InGame_Initialize>(State.INITIALIZE);
            m_StateManager.Add<State_InGame_NormalBattle>(State.NORMALBATTLE);
            m_StateManager.Add<State_InGame_Battle>(State.BATTLE);
            assetBundleUpdate = new GameObject("FightAssetBundleUpdate").AddComponent<AssetBundleUpdate>();
        }

        void Start()
        {
            if (fightEntrance == null)
                fightEntrance = FindObjectOfType<FightEntrance>();
            // Start runs after the scene objects' Awake calls, so the search can find a
            // FightEntrance loaded in the same scene.
            m_StateManager.Change(State.INITIALIZE);
        }

        /// <summary>
        /// 下载过一次后不再询问
        /// </summary>
        public static void CheckNetWorkDownload(AssetBundleUpdate update)
        {
            // Only clears the static flag; nothing shown here sets it back to true.
            networkDownload = false;
        }

        /// <summary>
        /// 生成一个角色并放到场上
        /// </summary>
        public RoleBase AddCommonRole(FightRoleVo vo, string tag, bool isStart, Vector3 position, bool addShowTarget = true, bool isAppear = true)
        {
            RoleBase role = BaseISingleton<RolePool>.I.Pop(vo.assetBundle, vo.name);
            role.gameObject.tag = tag;
            role.m_tag = tag;
            role.transform.position = position;
            role.InitData(vo);
            // the fight's screen shows each skill a fighter casts (its name, a mount's entry)
            if (fightEntrance != null)
                role.onSkill = fightEntrance.OnSkill;
            GameInfo.AddRoleInAll(role);
            // Passing addShowTarget false keeps the role out of the camera's framing targets.
            if (addShowTarget && fightEntrance != null && fightEntrance.cameraManager != null)
                fightEntrance.cameraManager.AddShowTarget(role);
            // A role made with isStart false is placed but stays unstarted until something calls
            // StartSelet on it.
            if (isStart)
                role.StartSelet(isAppear);
            return role;
        }

        public void CloseMainCamera()
        {
            if (Camera.main != null)
                Camera.main.enabled = false;
        }

        public void ViewUIPanel(bool isView)
        {
            if (fightEntrance != null && fightEntrance.fightUI != null)
                fightEntrance.fightUI.gameObject.SetActive(isView);
        }

        public void CameraShake(float time, float y)
        {
            if (Camera.main != null)
                StartCoroutine(Shake(Camera.main.transform, time, y));
        }

        IEnumerator Shake(Transform camera, float time, float y)
        {
            Vector3 start = camera.localPosition;
            float t = 0;
            while (t < time)
            {
                // Each frame moves only the local y, by a random amount within ±y; for example, y
                // 0.1 gives offsets between -0.1 and 0.1.
                camera.localPosition = start + new Vector3(0, UnityEngine.Random.Range(-y, y), 0);
                t += Time.deltaTime;
                yield return null;
            }
            // Puts the camera back at the position it had when this shake began.
            camera.localPosition = start;
        }

        /// <summary>
        /// 奥义演出后放招
        /// </summary>
        public void ShowAoYiSkillEffect(string roleName, Action onEnd)
        {
            // onEnd fires after TIME_AOYI seconds of scaled time, so slow motion delays it and it
            // never fires while timeScale is 0.
            StartCoroutine(WaitThen(TIME_AOYI, onEnd));
        }

        IEnumerator WaitThen(float time, Action onEnd)
        {
            yield return new WaitForSeconds(time);
            if (onEnd != null)
                onEnd();
        }

        public void ShowSkillEffect(RoleBase role)
        {
            fixedMirrorOwner = role.gameObject;
            fixedMirrorOver = false;
        }

        /// <summary>
        /// 技能黑屏：开始时记下放招者，结束时标记结束
        /// </summary>
        public void ShowBlackEffect(GameObject owner, bool isShow)
        {
            // Only the object that started the blackout can end it. An end from any other object
            // is ignored, so an older skill cannot close a newer blackout.
            if (isShow)
            {
                fixedMirrorOwner = owner;
                fixedMirrorOver = false;
            }
            else if (fixedMirrorOwner == owner)
            {
                fixedMirrorOver = true;
            }
        }

        public void OnSkill(RoleBase role)
        {
            // Only the main role refreshes the skill buttons.
            if (role.IsMainRole && fightEntrance != null && fightEntrance.fightUI != null)
                fightEntrance.fightUI.SetSkillButtonData(role);
        }

        /// <summary>
        /// 飘字
        /// </summary>
        public void ShowHurtNum(string num, Vector3 position, GameInfo.HurtType type, bool boomRecover)
        {
            // Looked up in the fight/ui bundle on every call; if the prefab isn't available, the
            // number is skipped.
            GameObject prefab = LoadManager.GetBundleAsset<GameObject>("fight/ui", "hurtNum");
            if (prefab == null)
                return;
            GameObject go = Instantiate(prefab);
            go.transform.position = position;
            Text text = go.GetComponentInChildren<Text>();
            if (text != null)
                text.text = type == GameInfo.HurtType.Miss ? "Miss" : num;
            // Each number destroys itself after TIME_HURT_NUM seconds.
            Destroy(go, TIME_HURT_NUM);
        }
    }
}
