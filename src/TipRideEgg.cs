/*
 * Plays a reward-egg effect, then flies the egg toward the menu button. Show loads the prefab from
 * "town/ui", does nothing if a tip already exists, hides WeakTip and places the tip under the
 * front canvas. Awake creates the effect and Start attaches it. onClickClose swaps the effect for
 * a tween object, enlarges the container, and half a second later tweenTo shrinks it and moves it
 * to the "BtnMenu_Click" point. The object is destroyed 0.2 s after the move ends, and OnDestroy
 * shows WeakTip again.
 */
using UnityEngine;
using DG.Tweening;
using System;
public class TipRideEgg : MonoBehaviour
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


    GameObject eggFX;
    GameObject eggTween;
    Vector2 pointTo;

    static TipRideEgg instance;

    void Awake()
    {
        instance = this;
        if (eggFX == null)
            eggFX = GameObject.Instantiate(eggFxRES);
    }

    void Start()
    {

        if (eggFX)
        {
            eggFX.transform.SetParent(eggFxCont.transform, false);
            eggFX.transform.localPosition = new Vector3(0, 0, 0);
            eggFX.transform.localScale = new Vector3(71, 71, 22);
            Func.SetGameObjectLayer(eggFX, 12);
        }
    }
    public void onClickClose()
    {
        // Once the tween object exists, further close clicks are ignored, so only one fly-out
        // runs.
        if (eggTween)
            return;
        Destroy(eggFX.gameObject);
        eggTween = GameObject.Instantiate(eggTweenRES);
        eggTween.transform.localPosition = new Vector3(0f, 0f, 0f);
        eggTween.transform.SetParent(eggTweenCont, false);
        Func.SetGameObjectLayer(eggTween, 12);
        RectTransform parent = eggTweenCont.GetComponent<RectTransform>();

        pointTo = MainPoints.instances.getPoint("BtnMenu_Click");
        print(pointTo);
        // The container is doubled first, and tweenTo then scales it to 0.9 while it moves, so the
        // egg shrinks as it flies.
        eggTweenCont.localScale = new Vector3(2f, 2f, 1f);
        Invoke("tweenTo", 0.5f);


    }
    void tweenTo()
    {
        RectTransform parent = eggTweenCont.GetComponent<RectTransform>();
        parent.DOScale(new Vector3(0.9f, 0.9f, 1), 1.5f);
        parent.DOLocalMove(pointTo, 1.5f).SetEase(Ease.OutCubic).OnComplete(()=>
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
        // Clearing the static reference lets a later Show create a new tip.
        instance = null;
        if (WeakTip.instances)
            WeakTip.instances.setVisible(true);
    }

    public static void Show()
    {
        string str = "TipRideEgg";
        AppLoad.LoadAsset("town/ui", str, () =>
        {
            // The check runs when the load completes, so a tip that is already open by then stops
            // a second copy.
            if (instance)
                return;
            if (WeakTip.instances)
                WeakTip.instances.setVisible(false);
            GameObject obj = LoadManager.GetBundleAsset<GameObject>("town/ui", str);
            obj = GameObject.Instantiate(obj);
            obj.transform.SetParent(UIController.instance.canvasFront.transform, false);
        });
    }
}
