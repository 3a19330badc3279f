/*
 * Runs the equipment decomposition panel: a row of selected-material slots, a one-key-add button
 * and a decompose button. The selection lives in materialDataList, which is handed by reference to
 * MaterialInterface; that panel appends to the same list and then calls back into resert, which
 * redraws the slots from it. Decomposing turns the list into a comma-separated id string for
 * DataPort.composite.Decomposite and raises the shared FurnaceSys.isOperating flag until the reply
 * is handled. On success it plays the per-slot and result animations before clearing and
 * redrawing. Init must run first, since it sets the display type and binds the buttons.
 */
using System.Collections;
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class DecompositionInterface : MonoBehaviour
{
    [SerializeField]
    MaterialInterface interface_material;
    [SerializeField]
    Transform trans_result;
    [SerializeField]
    List<ItemLayer> topMaterialList;
    [SerializeField]
    List<Text> topMaterialTextList;
    [SerializeField]
    Button btn_rule;
    [SerializeField]
    Rule rule;
    [SerializeField]
    Button btn_oneKeyAdd;
    [SerializeField]
    Button btn_composite;
    [SerializeField]
    Image decompositeImg;
    [SerializeField]
    Sprite greySprite;
    [SerializeField]
    Animator resultAni;
    /// <summary>
    /// Indexed in step with the slots; the animation loops touch indices 0 to 3 unconditionally, so
    /// this list needs at least four entries and at least as many as there are selected materials.
    /// </summary>
    [SerializeField]
    List<Animator> ani;
    /// <summary>
    /// Shared with MaterialInterface by reference, which appends to it directly; resert(false) and
    /// resertTop swap in a new empty instance.
    /// </summary>
    List<ItemData> materialDataList = new List<ItemData>();

    EnumType.DisplayType type;
    Coroutine coroutine;
    int luckVal = 0;

    /// <summary>
    /// Slot i shows materialDataList[i] with its placeholder text hidden, or is emptied with the
    /// text shown when the list is shorter; with four slots and two materials, slots 0 and 1 are
    /// filled and 2 and 3 show text. Passing false discards the current selection first.
    /// topMaterialTextList must be at least as long as topMaterialList.
    /// </summary>
    void resert(bool isSameType = true)
    {
        int i;
        int listNum = topMaterialList.Count;
        if (!isSameType)
        {
            materialDataList = new List<ItemData>();
        }
        listNum = topMaterialList.Count;
        int dataNum = materialDataList.Count;

        for (i = 0; i < listNum; i++)
        {
            if (i >= dataNum)
            {
                topMaterialList[i].Data = null;
                if (!topMaterialTextList[i].gameObject.activeSelf)
                {
                    topMaterialTextList[i].gameObject.SetActive(true);
                }
            }
            else
            {
                topMaterialList[i].Data = materialDataList[i];
                if (topMaterialTextList[i].gameObject.activeSelf)
                {
                    topMaterialTextList[i].gameObject.SetActive(false);
                }
            }
            topMaterialList[i].HiddenTxtAmount();
            topMaterialList[i].SetTip(false, true);
            topMaterialList[i].delegateOnClick = Click;
        }
        // Listeners are cleared before adding because resert runs after every picker close and
        // one-key add; without the removal each click would fire once per earlier redraw.
        btn_rule.onClick.RemoveAllListeners();
        btn_rule.onClick.AddListener(showRule);
        btn_oneKeyAdd.onClick.RemoveAllListeners();
        btn_oneKeyAdd.onClick.AddListener(oneKeyAdd);
        btn_composite.onClick.RemoveAllListeners();
        btn_composite.onClick.AddListener(decomposite);
        chkConRight();
        setTopInfo();
    }

    /// <summary>
    /// Plays each selected slot's animator for the length of ani[0]'s first clip, then hides them
    /// and their parents. It then shows the result animator for the length of its current clip,
    /// restores the four parents and finally runs ac. If ani[0] is null the slot stage is skipped.
    /// </summary>
    IEnumerator PlayDeComposite(Action ac)
    {
        float pt = 0;
        int i;
        if (ani[0] != null)
        {
            pt = ani[0].runtimeAnimatorController.animationClips[0].length;
            for (i = 0; i < materialDataList.Count; i++)
            {
                ani[i].transform.gameObject.SetActive(true);
                ani[i].Play(0);
            }
            yield return new WaitForSeconds(pt);
            for (i = 0; i < 4; i++)
            {
                if (i < materialDataList.Count)
                {
                    ani[i].transform.gameObject.SetActive(false);
                    ani[i].Stop();
                }
                ani[i].transform.parent.gameObject.SetActive(false);
            }
        }
        resultAni.transform.gameObject.SetActive(true);
        pt = resultAni.runtimeAnimatorController.animationClips[0].length;
        pt = resultAni.GetCurrentAnimatorClipInfo(0)[0].clip.length;
        yield return new WaitForSeconds(pt);
        resultAni.transform.gameObject.SetActive(false);
        resultAni.Play(0);
        for (i = 0; i < 4; i++)
        {
            ani[i].transform.parent.gameObject.SetActive(true);
        }
        ac();
    }

    /// <summary>
    /// Only an Equip panel with no selection fails; every other display type passes.
    /// </summary>
    bool chkConRight(bool isShowTip=false)
    {
        bool isConRright = true;
        if (type == EnumType.DisplayType.Equip)
        {
            if (materialDataList.Count == 0)
            {
                isConRright = false;
            }
        }
        return isConRright;
    }

    void decomposite()
    {

        // The same flag is checked by FurnaceSys's tab buttons, so tabs stay locked while a
        // request is pending.
        if (FurnaceSys.isOperating)
        {
            return;
        }
        if (!chkConRight(true))
        {
            return;
        }
        // Each material becomes one token, "ue_<id>:1" for equipment or "i_<iid>:1" for items; an
        // equip with id 12 and an item with iid 3 give "ue_12:1,i_3:1". The type test is exact, so
        // subclasses and other origin types add no token.
        List<string> subIdList = new List<string>();
        for (int i = 0; i < materialDataList.Count; i++)
        {
            if (materialDataList[i].originData.GetType() == typeof(User_equip))
            {
                User_equip equip = materialDataList[i].originData as User_equip;
                subIdList.Add("ue_" + equip.id+":1");
            }
            else if (materialDataList[i].originData.GetType() == typeof(User_item))
            {
                User_item item = materialDataList[i].originData as User_item;
                subIdList.Add("i_" + item.iid + ":1");
            }
        }

        Debug.Log("subIdList.ToArray()):" + string.Join(",", subIdList.ToArray()));
        FurnaceSys.isOperating = true;
        DataPort.composite.Decomposite(string.Join(",", subIdList.ToArray()), (JsonData j) => {
            Debug.Log(" j.ToJson():" + j.ToJson());
            if (j.Keys.Contains("Tips"))
            {
            }
            // Only a reason value parsing to 1 counts as success; any other reply, or one without
            // reason, skips the animations and unlocks at once.
            if (j.Keys.Contains("reason") && int.Parse(j["reason"].ToString()) == 1)
            {
                // Runs after the animations finish: the slots are emptied only when the reply has
                // addWards, then the flag is cleared so tabs and this button work again.
                Action ac = () => {
                    if (j.Keys.Contains("addWards"))
                    {
                        resertTop();
                    }
                    if (coroutine != null)
                    {
                        StopCoroutine(coroutine);
                        coroutine = null;
                    }
                    setTopInfo();
                    FurnaceSys.isOperating = false;
                    chkConRight();
                };
                coroutine = StartCoroutine(PlayDeComposite(ac));
            }
            else
            {
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                    coroutine = null;
                }
                setTopInfo();
                FurnaceSys.isOperating = false;
                chkConRight();
            }
        });
    }

    void showRule()
    {

    }

    /// <summary>
    /// The callback only runs when OneKeyAddMaterial reaches its end, so a full or still-empty
    /// selection returns without a redraw.
    /// </summary>
    void oneKeyAdd()
    {
        interface_material.OneKeyAddMaterial(type, materialDataList, () => {
            resert();
        });
    }

    /// <summary>
    /// FurnaceSys calls this each time the decomposition tab is shown; resert(false) drops the
    /// previous selection before binding buttons.
    /// </summary>
    public void Init(EnumType.DisplayType _type)
    {
        type = _type;
        resert(false);
    }

    /// <summary>
    /// Empties every slot, shows its placeholder text and replaces the list, without touching
    /// button listeners.
    /// </summary>
    void resertTop()
    {
        int num = topMaterialList.Count;
        for (int i = 0; i < num; i++)
        {
            topMaterialList[i].Data = null;
            if (!topMaterialTextList[i].gameObject.activeSelf)
            {
                topMaterialTextList[i].gameObject.SetActive(true);
            }
        }
        materialDataList = new List<ItemData>();
    }

    void setTopInfo()
    {
    }

    /// <summary>
    /// Slot clicks open the picker for Equip only; the picker stores the callback and runs it from
    /// Back, which redraws the slots from the list it filled.
    /// </summary>
    void Click(ItemCell item)
    {
        if (type == EnumType.DisplayType.Equip)
        {
            interface_material.gameObject.SetActive(true);
            interface_material.displayTypeList(type, materialDataList, () =>{
                resert();
            });
        }
    }
}
