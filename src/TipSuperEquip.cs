/*
 * Shows an artifact reward effect, then flies its icon toward the equipment button. Show loads the
 * prefab from "town/ui", skips if a tip already exists, hides WeakTip, and calls setData before
 * placing the tip under the front canvas. setData picks an index from the button type and applies
 * the matching sprite and title texture to the effect that Awake created. onClickClose swaps the
 * effect for a tween object with the same sprite, enlarges the container, and after half a second
 * shrinks it and moves it to the "BtnEquip_Click" point. The object is destroyed 0.2 s after the
 * move ends.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class TipSuperEquip : MonoBehaviour
{
    [SerializeField]
    UnityEngine.UI.Image closeBG;

    [SerializeField]
    GameObject eggFxRES;

    [SerializeField]
    GameObject eggFxCont;

    [SerializeField]
    GameObject eggTweenRES;

    [SerializeField]
    Transform eggTweenCont;

    [SerializeField]
    Sprite[] spartArr;

    [SerializeField]
    Texture[] titleArr;

    GameObject eggFX;
    GameObject eggTween;
    Vector2 pointTo;

    static TipSuperEquip instance;
    public int currid;

    void Awake()
    {
        instance = this;
        if (eggFX == null)
            eggFX = GameObject.Instantiate(eggFxRES);
    }

    void Start()
    {
       
    }
    void setData(BtnFuncCellType imgid)
    {
        // mis神器 through mis神器4 map to indexes 0 to 3, and any other type keeps 1; the index is
        // used for both spartArr and titleArr, so each needs an entry at it.
        currid =1;
            if (imgid == BtnFuncCellType.mis神器)
            {
            currid = 0;
            }
            else if (imgid == BtnFuncCellType.mis神器2)
            {
            currid = 1;
            }
            else if (imgid == BtnFuncCellType.mis神器3)
            {
            currid = 2;
            }
            else if (imgid == BtnFuncCellType.mis神器4)
            {
            currid = 3;
            }
        // Awake has already run when Show calls setData right after instantiating, so the effect
        // object exists here.
        if (eggFX)
        {
            eggFX.transform.SetParent(eggFxCont.transform, false);
            eggFX.transform.localPosition = new Vector3(0, 0, 0);
            eggFX.transform.localScale = new Vector3(71, 71, 22);
            Func.SetGameObjectLayer(eggFX, 12);
            // Each child is looked up by path, and a missing child is skipped instead of failing.
            Transform img = eggFX.transform.FindChild("Icon/Icon1/IconCont");
            if (img != null) {
                img.GetComponent<SpriteRenderer>().sprite = spartArr[currid];
            }
            Transform tex = eggFX.transform.FindChild("神器");
            if (tex != null) {
                // Reading .material gives this renderer its own material copy, so the texture
                // change does not affect other objects that share the material.
                tex.GetComponent<Renderer>().material.mainTexture = titleArr[currid];
            }
              
        }
    }
    public void onClickClose()
    {
        if (eggTween)
            return;
        Destroy(eggFX.gameObject);
        eggTween = GameObject.Instantiate(eggTweenRES);
        eggTween.transform.localPosition = new Vector3(0f, 0f, 0f);
        UnityEngine.UI.Image img = eggTween.GetComponent<UnityEngine.UI.Image>();
        if (img != null) {
            // The flying image gets the same sprite as the effect, so the icon that leaves matches
            // the one that was shown.
            img.sprite = spartArr[currid];
        }
        eggTween.transform.SetParent(eggTweenCont, false);
        Func.SetGameObjectLayer(eggTween, 12);
        RectTransform parent = eggTweenCont.GetComponent<RectTransform>();

        pointTo = MainPoints.instances.getPoint("BtnEquip_Click");
        print(pointTo);
        // The container starts at 1.8 and tweenTo scales it to 0.7 during the move.
        eggTweenCont.localScale = new Vector3(1.8f, 1.8f, 1f);
        Invoke("tweenTo", 0.5f);


    }
    void tweenTo()
    {
        RectTransform parent = eggTweenCont.GetComponent<RectTransform>();
        parent.DOScale(new Vector3(0.7f, 0.7f, 1), 1.5f);
        parent.DOLocalMove(pointTo, 1.5f).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            moveToEnd();
        });
    }
    void moveToEnd()
    {
        Invoke("remove", 0.2f);
    }
    void remove()
    {
        Destroy(gameObject);
    }
    void OnDestroy()
    {
        instance = null;
        if (WeakTip.instances)
            WeakTip.instances.setVisible(true);
    }

    public static void Show(BtnFuncCellType type)
    {
        string str = "TipSuperEquip";
        AppLoad.LoadAsset("town/ui", str, () =>
        {
            if (instance)
                return;
            if (WeakTip.instances)
                WeakTip.instances.setVisible(false);
            GameObject obj = LoadManager.GetBundleAsset<GameObject>("town/ui", str);
            obj = GameObject.Instantiate(obj);
            obj.GetComponent<TipSuperEquip>().setData(type);
            obj.transform.SetParent(UIController.instance.canvasFront.transform, false);
        });
    }
}
