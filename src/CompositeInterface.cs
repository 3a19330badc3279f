/*
 * Drives a UI panel that combines chosen materials into one result, for the SoulStone and Bible
 * display types only. Init stores the display type and calls resert, which fills the slots from
 * materialDataList, looks up the matching recipe and rebinds the buttons. Slot clicks and the
 * one-key button hand materialDataList to interface_material, and each callback calls resert
 * again. composite checks the recipe rules, sends the server request and plays the effect through
 * a coroutine before clearing the slots. FurnaceSys.isOperating and the coroutine field stop a
 * second request from starting while one is still running.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;
using System;
using DG.Tweening;

public class CompositeInterface : MonoBehaviour {
    [SerializeField]
    private MaterialInterface interface_material;
    [SerializeField]
    private ItemLayer result;
    [SerializeField]
    private Text resultTxt;
    [SerializeField]
    private List<ItemLayer> topMaterialList;
    [SerializeField]
    private List<Text> topMaterialTextList;
    [SerializeField]
    private Button btn_rule;
    [SerializeField]
    private Rule rule;
    [SerializeField]
    private Button btn_oneKeyAdd;
    [SerializeField]
    private Button btn_composite;
    [SerializeField]
    private Image compositeImg;
    [SerializeField]
    private Sprite greySprite;

    private EnumType.DisplayType type;

    [SerializeField]
    private Animator animPart1;
    [SerializeField]
    private GameObject objPart1;


    private Coroutine coroutine;

    [SerializeField]
    private Text txt_cost;
    [SerializeField]
    private Text txt_gold;
    [SerializeField]
    private Text txt_suc;

    /// <summary>
    /// Backing field for the bComposite property. Assign through the property so the cost, gold and
    /// rate labels and the slot visibility refresh.
    /// </summary>
    private Base_composite _bComposite;
    /// <summary>
    /// Materials in slot order. resert copies entry i into slot i, and the recipe lookup reads only
    /// the color of entry 0.
    /// </summary>
    private List<ItemData> materialDataList = new List<ItemData>();


    /// <summary>
    /// With isSameType false (used by Init), the recipe and the material list are both cleared
    /// before the slots are filled. With the default true, the current list is kept and redrawn.
    /// </summary>
    void resert(bool isSameType = true)
    {

        resertParticle();
        result.Data = null;
        if (!isSameType)
        {
            bComposite = null;
            materialDataList = new List<ItemData>();
        }
        result.SetTip(false, true);

        // Slots beyond the material count get null data. For example, with 4 slot prefabs and 2
        // materials, slots 2 and 3 are emptied.
        int preFabMaxNum = topMaterialList.Count;
        int maxNum = materialDataList.Count;
        for (int i = 0; i < preFabMaxNum; i++)
        {
            if (i >= maxNum)
            {
                topMaterialList[i].Data = null;
            }
            else
            {
                topMaterialList[i].Data = materialDataList[i];
            }
            topMaterialList[i].HiddenTxtAmount();
            topMaterialList[i].SetTip(false,true);
            topMaterialList[i].delegateOnClick = Click;
        }

        // The quality passed to the lookup is 0 for SoulStone and 1 for Bible. materialDataList
        // must already be updated here, because the bComposite setter reads its count to build the
        // cost text.
        if(maxNum > 0)
        {
            bComposite = null;
            if (type == EnumType.DisplayType.SoulStone)
            {
                bComposite = DataPort.composite.getBaseByQualityAndType(0, materialDataList[0].color);
            }
            else if (type == EnumType.DisplayType.Bible)
            {
                bComposite = DataPort.composite.getBaseByQualityAndType(1, materialDataList[0].color);
            }
        }
        else
        {
            bComposite = null;
        }
        // Listeners are removed before being added, so repeated resert calls never stack duplicate
        // handlers on a button.
        btn_rule.onClick.RemoveAllListeners();
        btn_rule.onClick.AddListener(showRule);

        btn_oneKeyAdd.onClick.RemoveAllListeners();
        btn_oneKeyAdd.onClick.AddListener(oneKeyAdd);
        btn_composite.onClick.RemoveAllListeners();
        btn_composite.onClick.AddListener(composite);
        // Passing false lets a valid state put a placeholder into the result slot.
        chkConRight(false);
    }
    /// <summary>
    /// Plays the effect state from time 0 and stops it at once, so the animator rests on its first
    /// frame. Also re-shows the grandparent object of every slot.
    /// </summary>
    private void resertParticle()
    {
        animPart1.Play("Base Layer.fx_play", 0, 0f);
        animPart1.Stop();
        for(int i = 0; i < topMaterialList.Count; i++)
        {
            if (!topMaterialList[i].transform.parent.parent.gameObject.activeSelf)
            {
                topMaterialList[i].transform.parent.parent.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Plays the composite effect, waits for it to finish, restores the slots and then calls ac.
    /// </summary>
    private IEnumerator PlayComposite(Action ac)
    {
        objPart1.SetActive(true);
        animPart1.enabled = true;
        animPart1.Play("Base Layer.fx_play", 0, 0f);
        float animTime = animPart1.runtimeAnimatorController.animationClips[0].length;
        float particleTime = objPart1.GetComponent<ParticleSystem>().duration;
        // Waits for whichever is longer. With a 1.2 s clip and a 2 s particle duration, it waits 2
        // s.
        yield return new WaitForSeconds(animTime > particleTime ? animTime : particleTime);
        animPart1.enabled = false;
        objPart1.SetActive(false);
        resertParticle();
        animPart1.enabled = false;
        ac();
    }

    /// <summary>
    /// Rules checked: a recipe must be set, the type must be SoulStone or Bible, the material count
    /// must equal materialNum exactly, and the user's gold must cover need_gold. Any failure makes
    /// the result false.
    /// </summary>
    private bool chkConRight(bool isShowTip = false)
    {
        bool isRight = true;
        if (_bComposite != null)
        {
            if (type == EnumType.DisplayType.SoulStone || type == EnumType.DisplayType.Bible)
            {
                if (materialDataList.Count != _bComposite.materialNum)
                {
                    isRight = false;
                }
            }
            else
            {
                isRight = false;
            }
            if (_bComposite.need_gold > DataPort.user.data.gold)
            {
                isRight = false;
            }
        }
        else
        {
            isRight = false;
        }

        // When isShowTip is true and the check passes, the result slot is left unchanged. On
        // failure it is always cleared and the hint text is shown.
        if (!isShowTip && isRight)
        {
            result.Data = new ItemData();
            if (resultTxt.gameObject.activeSelf)
            {
                resultTxt.gameObject.SetActive(false);
            }
        }
        else if (!isRight)
        {
            result.Data = null;
            if (!resultTxt.gameObject.activeSelf)
            {
                resultTxt.gameObject.SetActive(true);
            }
        }
        return isRight;
    }

    /// <summary>
    /// Request entry point. It leaves early while any operation is running, while the effect
    /// coroutine exists, or when the rules check fails.
    /// </summary>
    void composite()
    {

        if (FurnaceSys.isOperating) return;
        if (coroutine != null) return;
        if (!chkConRight(true)) return;

        int compositeType;
        if (type == EnumType.DisplayType.SoulStone)
        {
            compositeType = 0;
        }
        else if (type == EnumType.DisplayType.Bible)
        {
            compositeType = 1;
        }
        else
        {
            return;
        }

        // Ids are collected only for SoulStone, from the User_pet stored in each material's
        // originData, and are sent joined with commas.
        List<string> ids = new List<string>();
        for (int i = 0; i < materialDataList.Count; i++)
        {
            if (type == EnumType.DisplayType.SoulStone)
            {
                User_pet card = materialDataList[i].originData as User_pet;
                ids.Add(card.id.ToString());
            }
        }
        // The flag is set before the request and cleared in the failure branch or when the effect
        // callback finishes.
        FurnaceSys.isOperating = true;
        DataPort.composite.Composite(compositeType.ToString(), string.Join(",", ids.ToArray()), (j) =>
        {
            Debug.Log(" j.ToJson():" + j.ToJson());
            // A reply counts as success only if "reason" parses to 1. The effect then plays only
            // when "addWards" is also present.
            if (j.Keys.Contains("reason") && int.Parse(j["reason"].ToString()) == 1)
            {
                if (j.Keys.Contains("addWards"))
                {
                    // Runs after the effect ends. It empties the slots and result, then clears the
                    // coroutine and the busy flag so composite can run again.
                    Action ac = () =>
                    {
                        resertTop();
                        result.Data = null;
                        if (!resultTxt.gameObject.activeSelf)
                        {
                            resultTxt.gameObject.SetActive(true);
                        }
                        if (coroutine != null)
                        {
                            StopCoroutine(coroutine);
                            coroutine = null;
                            FurnaceSys.isOperating = false;
                            chkConRight(false);
                        }
                    };
                    coroutine = StartCoroutine(PlayComposite(ac));
                }
            }
            else
            {
                // On failure, the slots are cleared at once with no effect, and the busy flag is
                // released.
                resertTop();
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                    coroutine = null;
                }
                FurnaceSys.isOperating = false;
                chkConRight(false);
            }
        });
    }

    private void showRule()
    {
        Debug.Log("showRule");
    }

    /// <summary>
    /// The callback redraws from materialDataList in whatever state it holds after
    /// interface_material returns.
    /// </summary>
    private void oneKeyAdd()
    {
        interface_material.OneKeyAddMaterial(type, materialDataList, () =>
        {
            resert();
        });
    }

    /// <summary>
    /// Must be called before use, because composite, Click and the recipe lookup all branch on
    /// type.
    /// </summary>
    public void Init(EnumType.DisplayType _type)
    {
        type = _type;
        resert(false);
    }

    /// <summary>
    /// Empties every slot and drops the recipe. The setter runs while the recipe is null, so it
    /// does not depend on the old list.
    /// </summary>
    private void resertTop()
    {
        int c = topMaterialList.Count;
        for (int i = 0; i < c; i++)
        {
            topMaterialList[i].Data = null;
        }
        bComposite = null;
        materialDataList = new List<ItemData>();
    }

    /// <summary>
    /// Hides the panel three levels above the result and opens the material picker with the current
    /// list. The callback redraws the slots and shows the panel again.
    /// </summary>
    void Click(ItemCell item)
    {
        if (type == EnumType.DisplayType.Bible || type == EnumType.DisplayType.SoulStone)
        {
            result.transform.parent.parent.parent.gameObject.SetActive(false);
            interface_material.gameObject.SetActive(true);

            interface_material.displayTypeList(type, materialDataList, () =>
            {
                resert();
                result.transform.parent.parent.parent.gameObject.SetActive(true);
            });
        }
    }

    // 材料要求 appConfig
    private Base_composite bComposite
    {
        get
        {
            return _bComposite;
        }
        // topMaterialTextList needs at least as many entries as topMaterialList, because both are
        // indexed by the same loop.
        set
        {
            _bComposite = value;
            if (_bComposite == null)
            {
                txt_cost.text = "0/4";
                txt_gold.text = "0";
                txt_suc.text = "0";
                for(int i = 0; i < topMaterialList.Count; i++)
                {
                    topMaterialList[i].gameObject.SetActive(true);
                    topMaterialTextList[i].gameObject.SetActive(true);
                }
            }
            else
            {
                // The count is wrapped in a single color when it equals materialNum. Otherwise the
                // current count and the required count get separate colors.
                if (materialDataList.Count == _bComposite.materialNum)
                {
                    txt_cost.text = "<color='#5DFF00FF'>" + materialDataList.Count + "/" + _bComposite.materialNum + "</color>";
                }
                else
                {
                    txt_cost.text = "<color='#FF0000FF'>" + materialDataList.Count + "</color>/<color='#5DFF00FF'>" + _bComposite.materialNum + "</color>";
                }
                txt_gold.text = _bComposite.need_gold.ToString();
                txt_suc.text = _bComposite.rate.ToString();
                // Slots past materialNum are hidden. For example, with materialNum 3, 1 material
                // and 4 slots, slots 0–2 show, the hint shows only on slots 1 and 2, and slot 3 is
                // hidden along with its hint.
                for (int i = 0; i < topMaterialList.Count; i++)
                {
                    if (i < _bComposite.materialNum)
                    {
                        topMaterialList[i].gameObject.SetActive(true);
                        if (i < materialDataList.Count)
                        {
                            topMaterialTextList[i].gameObject.SetActive(false);
                        }
                        else
                        {
                            topMaterialTextList[i].gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        topMaterialList[i].gameObject.SetActive(false);
                        topMaterialTextList[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
