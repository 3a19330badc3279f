/*
 * Singleton auto-battle button. It shows an auto or manual icon, and a lock overlay in PvP or
 * tutorial fights. The view is recomputed from GameInfo on Start and on each click; this class
 * only reads GameInfo.isAuto. ViewTip is a coroutine that shows a three-second auto-battle
 * teaching tip, once per user id, on one specific copy. It loads the needed bundles first and
 * waits for the load callback.
 */
using Battle;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIAutoButton : BaseISingleton<UIAutoButton>
{
    [SerializeField]
    private Image icon;

    [SerializeField]
    private Sprite auto;

    [SerializeField]
    private Sprite handle;

    [SerializeField]
    private GameObject locker;

    /// <summary>
    /// 使用自动战斗
    /// </summary>
    private bool isAuto;

    private bool end;

    /// <summary>
    /// True in PvP or tutorial fights; it drives the locker overlay.
    /// </summary>
    public bool _lock
    {
        get
        {
            return GameInfo.fightSType.isPvp || FightTeachManager.isTeach;
        }
    }

    // 初始化
    void Start()
    {
        UpdateView();
        // Subscribed here and removed again in OnDestroy.
        GameInfo.onStartControl += OnStartControl;
    }

    private void SetData()
    {
        // PvP always counts as auto, whatever GameInfo.isAuto holds.
        isAuto = GameInfo.fightSType.isPvp || GameInfo.isAuto;
    }

    void View()
    {
        if (isAuto)
        {
            icon.sprite = auto;
        }
        else
        {
            icon.sprite = handle;
        }
        locker.SetActive(_lock);
    }

    private void OnStartControl()
    {
        //受控状态时
    }

    /// <summary>
    /// Shows the tip only when auto is off, this user's flag is unset, the fight is a copy,
    /// fs.isAct is false and the copy id is 2021. The flag is written before the tip appears, so it
    /// does not show again for that uid.
    /// </summary>
    public IEnumerator ViewTip()
    {
        if (isAuto)
        {
            yield break;
        }
        // uid stays 0 when no user data is loaded, so all such sessions share one flag key.
        int uid = 0;
        if (DataPort.user != null && DataPort.user.data != null)
        {
            uid = DataPort.user.data.uid;
        }
        var tiped = PlayerPrefs.GetInt(GamePrefs.AutoTiped + uid.ToString(), 0);
        if (tiped == 1)
        {
            yield break;
        }
        if (!GameInfo.fightSType.isCopy)
        {
            yield break;
        }
        FightStartCommon fs = GameInfo.fightSType.fightStartCommon;
        if (fs.isAct)
        {
            yield break;
        }

        User_copy copy = fs.data as User_copy;
        if (copy.copyID == 2021)
        {
            PlayerPrefs.SetInt(GamePrefs.AutoTiped + uid.ToString(), 1);
            yield return StartCoroutine(ViewTipGobj());
        }
    }

    IEnumerator ViewTipGobj()
    {
        TeachTip tip = null;
        AppLoad.LoadAsset(new string[] { "town/ui", "fight/ui" }, "Fight", () =>
        {
            // end is set at the start of the load callback, so the waiting loop resumes on the
            // frame after the callback runs.
            end = true;
            var bottom = LoadManager.GetBundleAsset<GameObject>("fight/eff", "fx_skill");
            if (bottom != null)
            {
                bottom = Object.Instantiate(bottom);
                bottom.transform.SetParent(transform, false);
            }
            // SetData is applied to the prefab's component; the prefab is then instantiated under
            // the fight HUD's transform.
            tip = LoadManager.GetBundleAsset<GameObject>("fight/ui", "TipTeach").GetComponent<TeachTip>();
            if (tip != null)
            {
                tip.SetData(TeachTipType.Auto);
                tip = Instantiate(tip);
                tip.transform.SetParent(InGameManager.I.fightEntrance.fightUI.transform, false);
            }
        });
        // Polls once per frame until the callback has run, then keeps the tip for three seconds
        // before destroying it.
        while (!end) { yield return null; }
        yield return new WaitForSeconds(3f);
        Destroy(tip.gameObject);
    }

    private void UpdateView()
    {
        SetData();
        View();
    }

    public void OnClick()
    {
        UpdateView();
    }

    // 当物体即将被销毁时调用
    protected override void OnDestroy()
    {
        // Unsubscribes before the base singleton teardown.
        GameInfo.onStartControl -= OnStartControl;
        base.OnDestroy();
    }
}
