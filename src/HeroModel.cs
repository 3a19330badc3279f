/*
 * Displays a character model for a User_pet inside modelContainer and reloads it only when the
 * pet, its grow phase or its worn dresses change. UpdateUI compares the cached petID, phase and a
 * part-to-dress map with the data. On a change it destroys the old PersonModel and asks
 * PersonModel to create a new one. OnLoadPersonComplete then places and scales the result,
 * switches off movement parts for the role and raises onLoadModelComplete. Play, dress and ride
 * calls are forwarded to the loaded person and do nothing before it exists. While the component is
 * enabled and AutoUpdate is set, DataPort.pet.onValueChanged reloads the model when the same pet's
 * phase changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class HeroModel : UIDataController<User_pet>
{

    [SerializeField]
    private Transform modelContainer;
    [SerializeField]
    private bool showRide;
    [SerializeField]
    private bool showShadow;

    [HideInInspector]
    public PersonModel person;

    [SerializeField]
    public HeroLoadType loadType = HeroLoadType.assets;
    /// <summary>
    /// -1 means no pet is loaded, so the next UpdateUI treats any pet as new.
    /// </summary>
    private int petID = -1;
    private int phase;
    /// <summary>
    /// Lets a role with no dresses report exactly one change before its map is compared.
    /// </summary>
    private bool firstEnter;
    private int dressCount;

    public Action<HeroModel> onLoadModelComplete;
    public float personSize = 80;

    /// <summary>
    /// listDressID maps dress parts 1 to 4 to the dress id last loaded, with 0 meaning none; dicKey
    /// is scratch space for rebuilding it.
    /// </summary>
    Dictionary<int, int> listDressID = new Dictionary<int, int>();
    Dictionary<int, int> dicKey = new Dictionary<int, int>();

    bool _autoUpdate = true;

    bool isRole;
    [HideInInspector]
    public string urlId;
    /// <summary>
    /// Static, so one handler serves clicks from every HeroModel.
    /// </summary>
    public static Action<HeroModel> onClickModel = null;

    void Awake()
    {
        // A Button on the same object routes its click through OnPointerClick, the same path as
        // OnMouseDown.
        Button bt = this.GetComponent<Button>();
        if (bt != null) {
            bt.onClick.AddListener(OnPointerClick);
        }
        InitData();
    }

    private void InitData()
    {
        listDressID.Clear();
        for (int i = 0; i < 4; i++) {
            listDressID.Add(1 + i, 0);
        }
    }

    public override void UpdateUI()
    {
        base.UpdateUI();

        isRole = this.Data.IsRole();
        bool isChanged = false;
        // UserPet发生变化
        if (this.petID != this.data.BasePet.id || this.phase != this.data.BGrow.phase) {
            isChanged = CheckForDressChange();

            isChanged = true;
            firstEnter = true;
            petID = this.data.BasePet.id;
            phase = this.data.BGrow.phase;
        }

        // For the same pet and phase, only a dress change triggers a reload.
        if (!isChanged)
            isChanged = CheckForDressChange();

        if (!isChanged)
            return;

        // 清理
        if (person != null)
            UnityEngine.Object.Destroy(person.gameObject);
        person = null;
        // 加载
        LoadPersonModel();

    }

    public override void UpdateUINull()
    {
        base.UpdateUINull();

        // Resetting the cache makes the next UpdateUI reload whatever pet is assigned.
        this.petID = -1;
        phase = -1;

        InitData();
        // 清理
        if (person != null)
            UnityEngine.Object.Destroy(person.gameObject);
        person = null;
    }

    bool CheckForDressChange()
    {
        bool isChange = false;

        // New ids are gathered in dicKey first, because assigning listDressID entries while
        // enumerating its Keys would throw. Example: with all parts at 0 and a part 2 dress with
        // did 15, the result is true and listDressID[2] becomes 15.
        if (isRole) {
            if (this.data.UserDresses.Count != 0) {
                dicKey.Clear();
                foreach (int key in listDressID.Keys) {
                    User_dress ud = this.data.UserDresses.Find(d => d.BaseDress.part == key);
                    if (ud != null) {
                        if (listDressID[key] != ud.did)
                            isChange = true;
                        dicKey.Add(key, ud.did);

                    } else {
                        if (listDressID[key] != 0)
                            isChange = true;
                        dicKey.Add(key, 0);
                    }
                }
                foreach (int key in dicKey.Keys) {
                    listDressID[key] = dicKey[key];
                }
            } else {
                // With no dresses, the first call reports a change; later calls report one only if
                // some part was still nonzero, then reset every part to 0.
                if (!firstEnter) {
                    isChange = true;
                    firstEnter = true;
                } else {
                    foreach (int key in listDressID.Keys) {
                        if (listDressID[key] != 0) {
                            isChange = true;
                            break;
                        }
                    }
                    if (isChange) {
                        listDressID.Clear();
                        for (int i = 0; i < 4; i++) {
                            listDressID.Add(1 + i, 0);
                        }
                    }
                }
            }
        } else {
            // For non-roles only the cached phase against the data's phase matters; dresses are
            // ignored.
            if (phase != this.data.BGrow.phase)
                isChange = true;
        }

        return isChange;
    }


    protected void LoadPersonModel()
    {

        // Only these two load types create a model; any other value leaves person null.
        if (loadType == HeroLoadType.assets) {
            PersonModel.CreatePersonModel(data, modelContainer, true, OnLoadPersonComplete, showRide);

        } else if (loadType == HeroLoadType.spine) {
            PersonModel.CreatePersonModelWalk(data, modelContainer, true, OnLoadPersonComplete, showRide);
        }
    }

    /// <summary>
    /// 加载 Swf 实例化模型只有动作播放功能
    /// </summary>
    /// <param name="urlSwf">Swf文件索引地址</param>
    /// <param name="isRole">是否是角色</param>
    public void UpdateUI(string urlSwf, bool isRole = true, string urlid = "")
    {
        // Loads from a Swf address instead of the data; petID and the dress map are not touched.
        this.phase = 0;
        this.urlId = urlid;
        this.isRole = isRole;
        if (person != null)
            UnityEngine.Object.Destroy(person.gameObject);
        PersonModel.CreatePersonModel(urlSwf, string.Empty, true, modelContainer, OnLoadPersonComplete, true);
    }

    /// <summary>
    /// 播放动作
    /// </summary>
    /// <param name="animation"></param>
    /// <param name="isAction">如果是动作，应该在动作播放过后，恢复到idle或者走动画 false回复到idle， true回复到走</param>
    public void Play(string animation, bool isAction = false)
    {
        // Silently ignored while person is null, for example while loading is still pending.
        if (person != null) {
            person.SetAction(animation, isAction);
        }
    }

    /// <summary>
    /// 当动作完成时调用回调方法 
    /// </summary>
    /// <param name="animationComplete">回调方法</param>
    public void SetModelAnimationComplete(Action<PersonModel, Animator> animationComplete)
    {
        if (person != null) {
            person.AnimationComplete = animationComplete;
        }
    }

    public void Play(string animation, Action<PersonModel, Animator> animationComplete)
    {
        // The completion callback is attached after the action starts.
        Play(animation, false);
        SetModelAnimationComplete(animationComplete);
    }

    /// <summary>
    /// 如果在面板显示情况下，换装，需要手动调用
    /// </summary>
    /// <param name="bDress">时装</param>
    public void SetDress(Base_dress bDress)
    {
        if (person != null) {
            person.SetShowDress(bDress);
        }
    }    /// <summary>
         /// 如果在面板显示情况下，换装，需要手动调用
         /// </summary>
         /// <param name="part">时装部位</param>
    public void SetDress(int part)
    {
        if (person != null) {
            person.SetShowDress(part);
        }
    }

    /// <summary>
    /// 如果在面板显示情况下，换坐骑，需要手动调用
    /// </summary>
    /// <param name="uRide">坐骑</param>
    public void SetRide(User_ride uRide)
    {
        if (person != null) {
            // A null ride is passed as an empty address.
            person.ChangeRideModel(uRide == null ? string.Empty : uRide.BaseRide.urlSwf);
        }
    }    /// <summary>
         /// 如果在面板显示情况下，换坐骑，需要手动调用
         /// </summary>
         /// <param name="bride">坐骑</param>
    public void SetRideByBaseRide(Base_ride bride, Action onComplete)
    {
        if (person != null) {
            person.ChangeRideModel(bride == null ? string.Empty : bride.urlSwf, onComplete);
        }
    }

    public void SetRideByBaseRide(Base_ride b)
    {
        if (person != null) {
            person.ChangeRideModel(b == null ? string.Empty : b.urlSwf);
        }
    }


    void OnMouseDown()
    {
        OnPointerClick();
    }

    /// <summary>
    /// 当点击模型时，执行的操作
    /// </summary>
    public void OnPointerClick()
    {
        // Clicks do nothing without a handler, or while the loader view is active.
        if (onClickModel != null) {
			//如果加载界面还开着，不进行点击操作
			if(LoaderController.instance!=null && LoaderController.instance.gameObject.activeInHierarchy && LoaderController.instance.gameObject.activeSelf)
			{
				return;

			}
            onClickModel(this);
        }
    }

    void OnValueChangeUserPet(User_pet uPet)
    {
        // Reference comparison: only this instance's pet reloads, and only when its phase changed.
        if (this.data == uPet) {
            if (phase != uPet.BGrow.phase)
                UpdateUI();
        }

    }

    /// <summary>
    /// 该模型是否根据UserPet的数据变化自动更新UI
    /// </summary>
    public bool AutoUpdate
    {
        get { return _autoUpdate; }
        set {
            // Subscriptions change only on a real transition, so the handler is never added twice
            // from this setter.
            if (!value) {
                // 解除绑定
                if (_autoUpdate && DataPort.pet != null)
                    DataPort.pet.onValueChanged -= OnValueChangeUserPet;
                _autoUpdate = false;

            } else {
                // 未绑定时才重新绑定
                if (!_autoUpdate) {
                    // 防止已经销毁
                    if (DataPort.pet != null)
                        DataPort.pet.onValueChanged += OnValueChangeUserPet;
                    _autoUpdate = true;
                }

            }
        }
    }

    void OnEnable()
    {
        // OnDisable removes the handler unconditionally; removing a delegate that was never added
        // has no effect in C#.
        if (AutoUpdate)
            DataPort.pet.onValueChanged += OnValueChangeUserPet;
    }

    void OnDisable()
    {
        DataPort.pet.onValueChanged -= OnValueChangeUserPet;
    }

    void OnDestroy()
    {
        onLoadModelComplete = null;

        if (person != null) {
            UnityEngine.Object.Destroy(person.gameObject);
        }
    }
    /// <summary>
    /// 设置model显示与不显示
    /// </summary>
    /// <param name="value">bool值</param>
    public void SetHeroContainer(bool value)
    {
        modelContainer.gameObject.SetActive(value);
    }

    private void OnLoadPersonComplete(PersonModel ps)
    {
        // Stored before the null check, so a failed load leaves person null.
        this.person = ps;
        if (person == null)
            return;

        person.transform.localPosition = Vector3.zero;
        // Scaled uniformly by personSize, 80 by default.
        person.transform.localScale = Vector3.one * personSize;

        person.transform.localEulerAngles = Vector3.zero;
        // Takes this object's layer so the model renders with this UI.
        person.gameObject.SetLayerRecursively(base.gameObject.layer);

        // For the role, the collider, NavMeshAgent and NavMove are disabled so the display copy
        // neither moves nor receives physics hits.
        if (isRole) {
            if (person.gameObject.GetComponent<BoxCollider2D>() != null) {
                person.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            }
            if (person.gameObject.GetComponent<NavMeshAgent>() != null) {
                person.gameObject.GetComponent<NavMeshAgent>().enabled = false;
            }
            if (person.gameObject.GetComponent<DORVILIO.Walk.NavMove>() != null) {
                person.gameObject.GetComponent<DORVILIO.Walk.NavMove>().enabled = false;
            }
        }

        person.SetShadow(showShadow);
        if (onLoadModelComplete != null)
            onLoadModelComplete(this);
    }

    public void DestroyHero()
    {
        this.Data = null;
        if (person != null) {
            UnityEngine.Object.Destroy(person.gameObject);
        }
    }
}
