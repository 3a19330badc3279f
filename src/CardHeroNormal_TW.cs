/*
 * Shows one hero card at a time from the base_cardShow rows, and the player pages through them
 * with the left and right buttons or a horizontal swipe. Awake loads the rows and picks a random
 * start index. Start and every page change call setVo, which looks up the pet, updates the quality
 * effects and card art, and replaces the 3D model. The model loads asynchronously, so heroModel
 * stays null until complete runs, and heroWin does nothing before then. The static instances field
 * refers to this component from Awake until OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI-HeroWindow
/// </summary>
public class CardHeroNormal_TW : MonoBehaviour, UnityEngine.EventSystems.IBeginDragHandler, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IEndDragHandler
{
    #region 图片部分
    [SerializeField]
    HeroCard cardHero;
    [SerializeField]
    UnityEngine.UI.Image cardImgBG;
    [SerializeField]
    Animator animCardReturn;
    [SerializeField]
    GameObject StandPoint;
    [SerializeField]
    GameObject StandLight;
    [SerializeField]
    Animator goStandAnim;
    [SerializeField]
    UnityEngine.UI.Button btnLeft;
    [SerializeField]
    UnityEngine.UI.Button btnRight;
    [SerializeField]
    QualityImage ssr;
    [SerializeField]
    GameObject[] StandLightEffs;
    #endregion

    Base_pet vo;
    PersonModel heroModel;
    List<Base_cardShow> listPIDS;
    int currID;

    void Awake()
    {
        instances = this;
        listPIDS = Singleton<SimpleSqlite>.Instance.DBH.SelectDB<Base_cardShow>("base_cardShow", "1", string.Empty);
        // Random.Range with int bounds excludes the upper bound, so with 5 rows the start index is
        // 0 to 3.
        currID = Random.Range(0, listPIDS.Count - 1);
        ssr.Quality = -1;
        setStandEff(-1);
    }


    void Start()
    {
        cardHero.GetComponent<FollowObjDrag>().enabled = false;
        setVo();
    }

    void OnDisable()
    {
		if(heroModel != null) {
			heroModel.StopPetWinSound();
		}
        ssr.Quality = -1;
    }

    void setVo()
    {
        if (listPIDS == null || listPIDS.Count == 0)
        {
            return;
        }
        print("cardID" + currID);
        Base_pet _vo = DataPort.pet.SelectFirstBase(listPIDS[currID].pid);
        if (_vo == null)
        {
            return;
        }
        // The previous model's win sound is stopped and the model destroyed before the new one is
        // requested, so only one model stands on StandPoint.
        if (heroModel != null)
        {
            ssr.Quality = -1;
            heroModel.StopPetWinSound();
            GameObject.Destroy(heroModel.gameObject);
            heroModel = null;
        }
        
        vo = _vo;
        // Each quality effect array needs at least two entries. Quality 4 shows the orange
        // effects, quality 5 shows the QualityReadEffs, and any other quality hides both.
        for (int i = 0; i < 2; i++)
        {
            QualityOrangeEffs[i].gameObject.SetActive(false);
            QualityReadEffs[i].gameObject.SetActive(false);
            if (vo.quality == 4)
            {
                QualityOrangeEffs[i].gameObject.SetActive(true);
                QualityReadEffs[i].gameObject.SetActive(false);
            }
            else if (vo.quality == 5)
            {
                QualityOrangeEffs[i].gameObject.SetActive(false);
                QualityReadEffs[i].gameObject.SetActive(true);
            }
        }
        cardHero.BasePet = _vo;
        cardImgBG.sprite = LoadManager.GetBundleAsset<Sprite>("icon/hero", vo.urlPic);
        dloadHero();
        animCardReturn.PlayInFixedTime("fx_卡牌旋转");
    }

    void dloadHero()
    {
        // The model asset name is urlSwf with "_1" appended. The complete callback receives the
        // loaded model.
        PersonModel.CreatePersonModel(vo.urlSwf + "_1", string.Empty, true, StandPoint.transform, complete, false);
    }
    void complete(PersonModel _heroModel)
    {
        heroModel = _heroModel;
        // The negative X scale mirrors the model horizontally. Layer 5 is Unity's built-in UI
        // layer, and it is applied recursively so child renderers draw with the UI camera too.
        heroModel.transform.localScale = new Vector3(-80, 80, 80);
        heroModel.gameObject.layer = 5;
        heroModel.gameObject.SetLayerRecursively(heroModel.gameObject.layer);
        goStandAnim.PlayInFixedTime("cardGoStand");
        heroModel.SetAction("Run", false);
    }

    public void onVisible()
    {
        if (heroModel != null)
        {
            heroModel.SetAction("Idle", false);
            heroModel.SetAction("Run", false);
        }
        setStandEff(-1);
    }

    public void OnClickLeft()
    {
        if (listPIDS == null)
        {
            return;
        }
        if (listPIDS.Count == 0)
        {
            return;
        }
        // Wraps backwards: with 5 rows, index 0 becomes 5 and the decrement below makes it 4.
        if (currID <= 0)
        {
            currID = listPIDS.Count;
        }
        setStandEff(-1);
        currID--;
        setVo();
    }

    public void OnClickRight()
    {
        if (listPIDS == null)
        {
            return;
        }
        if (listPIDS.Count == 0)
        {
            return;
        }
        // Wraps forwards: with 5 rows, index 4 becomes -1 and the increment below makes it 0.
        if (currID >= listPIDS.Count - 1)
        {
            currID = -1;
        }
        setStandEff(-1);
        currID++;
        setVo();
    }

    /// <summary>
    /// Turns on only the entry at index and turns all the others off. Passing -1 turns every stand
    /// light off.
    /// </summary>
    void setStandEff(int index)
    {
        for (int i = 0; i < StandLightEffs.Length; i++)
        {
            if (i == index)
            {
                StandLightEffs[i].gameObject.SetActive(true);
            }
            else
            {
                StandLightEffs[i].gameObject.SetActive(false);
            }
        }
    }

    public void heroWin()
    {
        if (heroModel == null)
        {
            return;
        }
        heroModel.AnimationComplete = aninComp;
        heroModel.SetAction("Win", false);
		heroModel.PlayPetWinSound();
        ssr.Quality = vo.quality;
        // The quality picks the stand light, so quality 5 lights StandLightEffs[4].
        setStandEff(vo.quality - 1);
    }
    /// <summary>
    /// Clears the callback once the Win state reports completion, so later animation completions
    /// are not routed here.
    /// </summary>
    void aninComp(PersonModel p, Animator a)
    {
        if (a.GetCurrentAnimatorStateInfo(0).IsName("Win"))
        {
            p.AnimationComplete = null;
        }
    }

    #region 拖动滑屏切换

    [SerializeField]
    GameObject[] QualityReadEffs;
    [SerializeField]
    GameObject[] QualityOrangeEffs;

    private Vector3 beginPos;
    private Vector3 endPos;
    private float dragX;
    /// <summary>
    /// The minimum horizontal travel, in screen pixels, that counts as a swipe.
    /// </summary>
    private float dragXValueOnDrag = 20f;

    private bool candDraw = false;

    /// <summary>
    /// A drag that starts on a button is ignored, so pressing the left or right button does not
    /// also page.
    /// </summary>
    public void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (eventData.pointerPress != null && eventData.pointerPress.GetComponent<UnityEngine.UI.Button>() != null)
        {
            candDraw = false;
        }
        else
        {
            candDraw = true;
            beginPos = Input.mousePosition;
        }
    }

    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!candDraw)
            return;
        endPos = Input.mousePosition;
    }

    // This will be calculated on pointer up
    public void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (!candDraw)
        {
            return;
        }
        candDraw = false;
        endPos = Input.mousePosition;
        // The value is positive when the pointer moved left. For example, begin 300 and end 250
        // give 50, which passes the 20 threshold and pages right.
        dragX = beginPos.x - endPos.x;

        Debug.Log("OnDrag Input.mousePosition:" + dragXValueOnDrag + ",Mathf.Abs(dragX" + Mathf.Abs(dragX));
        if (Mathf.Abs(dragX) < dragXValueOnDrag)
        {
            return;
        }
        if (dragX > 0)
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Paging");

            OnClickRight();
        }
        else
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Paging");

            OnClickLeft();
        }
    }
    #endregion
    /// <summary>
    /// Clears the row list and the static reference so the destroyed component is not reached
    /// through instances.
    /// </summary>
    void OnDestroy()
    {
        if (listPIDS != null)
        {
            listPIDS.Clear();
        }
        listPIDS = null;
        heroModel = null;

        instances = null;
    }

    public static CardHeroNormal_TW instances;
}
