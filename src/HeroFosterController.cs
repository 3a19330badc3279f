/*
 * Shows a pet's current grow stage next to a preview of the next one, lists what the next stage
 * costs, and sends the upgrade request. UpdateUI looks up the Base_grow row whose grow is one
 * above the pet's and splits its material string into a gold cost and one MaterialExpend row per
 * item. It also sets the level-limit text, the button label and the "full" reminder. OnFoster
 * relies on bGrowNext, goldCost and lsMat as the last UpdateUI left them. It checks level, gold
 * and every material before calling "Pet.Upgrow", then rebuilds the view.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using System.Linq;
using System.Collections.Generic;

using LitJson;

public class HeroFosterController : UIViewController<User_pet>
{
    [SerializeField]
    private HeroModel[] models;

    [SerializeField]
    private StarImage[] stars;

    [SerializeField]
    private Transform matCon;

    [SerializeField]
    private Text txtGold; 
    
    [SerializeField]
    private GameObject prefabMaterial;

    [SerializeField]
    private Button btnFoster;

    [SerializeField]
    private Text txtLvLimit;

    [SerializeField]
    private GameObject objFullReminder; 

    /// <summary>
    /// Material rows built by the last UpdateUI; OnFoster refuses to send while any row reports
    /// isNumEnough false.
    /// </summary>
    private List<MaterialExpend> lsMat = new List<MaterialExpend>();

    /// <summary>
    /// Row for grow + 1, or null when no such row exists, which UpdateUI treats as fully grown.
    /// </summary>
    private Base_grow bGrowNext;

    /// <summary>
    /// Assigned in Awake and cleared in OnDestroy, so it is null whenever no instance is alive.
    /// </summary>
    public static HeroFosterController Instance;

    private int goldCost;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
        goldCost = 0;
    }

    public override void UpdateUI()
    {
        // A copy, so the grow++ preview below never changes data itself; models[1] and stars[1]
        // show this copy.
        User_pet uPet = data.Copy();

        // Both the list and the container are emptied so rows from an earlier pet or stage do not
        // stay on screen.
        lsMat.Clear();
        matCon.Clear();

        // 升级后的数据
        bGrowNext = DataPort.pet.ListBaseGrow.Find(d => d.grow == this.data.grow + 1);
        if (bGrowNext != null) {
            uPet.grow++;

            // 培养所需材料
            string[] materials = bGrowNext.material.ToArray(',');
            goldCost = 0;
            txtGold.text = "0";
            for (int i = 0; i < materials.Length; i++) {
                if (materials[i].Contains("gold")) {
                    txtGold.text = Func.NumbStr2String(materials[i].ToArray(':')[1], -1);
                    // goldCost is reset before the loop, so a stage that lists no gold costs
                    // nothing.
                    goldCost = int.Parse(materials[i].ToArray(':')[1]);
                    continue;
                }

                string id = materials[i];
                // 道具id处理
                if (id.Contains("pf"))
                    id = materials[i].Insert(2, "_" + data.pid + (data.BGrow.phase > 1 ? "_" + data.BGrow.phase : string.Empty));

                MaterialExpend materialExpend = GameObject.Instantiate(prefabMaterial).GetComponent<MaterialExpend>();
                materialExpend.Data = id;
                lsMat.Add(materialExpend);

                Transform me = materialExpend.transform;
                // Setting parent keeps the world transform, so the local scale is reset to one
                // afterwards.
                me.parent = matCon;
                me.SetLocalPositionZ();
                me.localScale = Vector3.one;

            }

            // 判断是否超过等级限制
            if (data.lv >= bGrowNext.lvLimit) {
                txtLvLimit.gameObject.SetActive(false);
            } else {
                txtLvLimit.gameObject.SetActive(true);
                txtLvLimit.text = Language.Get(12026, new string[] { bGrowNext.lvLimit.ToString() });
            }

            objFullReminder.SetActive(false);
            btnFoster.gameObject.SetActive(true);
            txtGold.transform.parent.gameObject.SetActive(true);

            LanguageLabel text = btnFoster.GetComponentInChildren<LanguageLabel>();
 
            // The label and its offset differ depending on whether the next stage starts a new
            // phase.
            if (bGrowNext.phase != data.BGrow.phase) {
                text.text = Language.Get(12027);
                text.transform.SetLocalPositionY(-17.53f);
            } else {
                text.text = Language.Get(12028);
                text.transform.SetLocalPositionY(-14.4f);
            } 
        } else {
            txtGold.text = "0";
            btnFoster.gameObject.SetActive(false);
            txtLvLimit.gameObject.SetActive(false);
            txtGold.transform.parent.gameObject.SetActive(false); 
            objFullReminder.SetActive(true); 
        }

        // A second copy for the current-stage model; for the role, both copies get empty dress
        // lists, so neither model shows dresses.
        User_pet upet = data.Copy();
        if (upet.IsRole()) {
            upet.UserDresses = new List<User_dress>();
            uPet.UserDresses = new List<User_dress>(); 
        }

        models[0].Data = upet;
        models[1].Data = uPet;

        stars[0].Grow = upet.grow;
        stars[1].Grow = uPet.grow;
    }

    /// <summary>
    /// 红点
    /// </summary>
    private void RedMessageActivity()
    {
        User_pet pet = Data;

        if (HeroUpgrade.instance != null) {
        }
    }

    public void OnFoster()
    {
        // Requires a non-null bGrowNext from UpdateUI; the button is hidden when there is none.
        if (data.lv < bGrowNext.lvLimit) {
            // 英雄等级达到xx后才能进行培养
            DataPort.tip.ViewSys(Language.Get(12029), false);
            return;
        }

        int goldNumb = goldCost;
        if (goldNumb > DataPort.user.data.gold) {
            DataPort.tip.ViewSys(Language.Get(12013), false);
            return;
        }

        // 材料数目判断
        foreach (MaterialExpend mat in lsMat) {
            if (!mat.isNumEnough) {
                // 材料数目不足
                DataPort.tip.ViewSys(Language.Get(12030), false);
                return;
            }
        }

        // Grow is captured before the request, so the callback opens the success view only when
        // data.grow differs after the response.
        int proGrow = data.grow;
        JsonData jsonData = new JsonData();
        jsonData.SetJsonType(JsonType.Object);
        jsonData["pid"] = data.pid;

        SocketController.api("Pet.Upgrow", jsonData, (j) => {
            // Rebuilds materials and models for the new stage before the success view opens.
            UpdateUI();

            if (proGrow != data.grow)
                UIViewSwitcher.LoadToState(UIController.instance.canvasFront.transform, "HeroUpFosterSucceed", ViewState.Show, data, true);


            // 穿戴属性刷新
            HeroPetProperty me = HeroPetProperty.instance;
            if (me != null)
                me.UpdateUIData();
        });
    }

    protected override void OnBeforeShow()
    {
        WeakTip.NextStep("XXOOa", false);

        base.OnBeforeShow();

        // Falls back through three pipeline entries in this order; the first non-null one is used.
        if (Data == null)
            Data = (User_pet)UIViewPipeline.Get("HeroUpgrade", false);

        if (Data == null)
            Data = (User_pet)UIViewPipeline.Get("HeroUpgradeMainRole", false);

        if (Data == null)
            Data = (User_pet)UIViewPipeline.Get("HeroPetFoster", false);
    }

    protected override void OnAfterShow()
    {
        base.OnAfterShow();

        // Paired with OnBeforeHideFosterController, which turns the same models off again.
        foreach (HeroModel m in models)
            m.gameObject.SetActive(true);
    }

    public void OnBeforeHideFosterController()
    {
        foreach (HeroModel m in models)
            m.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
