/*
 * Plays the hero card-draw reveal, one drawn hero at a time, with a summary view for multi-draws.
 * setData turns the drawn User_pet list into CardPetVO entries. It marks each entry as new or a
 * repeat against the shared snapshot from CardAnimManager.getListOld, then sorts the entries by
 * ascending quality. nextHero takes the front entry and asks PersonModel to build its model, which
 * arrives in getHeroModel or getHeroModule2. The public steps (birthHero, showCard, heroGo,
 * heroIdle, hideBtn, showQualityEff) are not called in this file, so their order is set by their
 * callers. The static instance lets chouAgain reset and reuse this object for a repeat draw.
 */
using System;
using System.Collections.Generic;
using Common;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class CardAnimHeroEff : MonoBehaviour
{
    private static string cacheKey = "loadHeroCard";
    [SerializeField] private GameObject chouContainer;
    [SerializeField] private GameObject container3D;
    [SerializeField] private GameObject heroStandBirth;
    [SerializeField] private GameObject heroStandOut;
    [SerializeField] private GameObject boatObj;
    [SerializeField] private GameObject cardObj;
    [SerializeField] private HeroCard heroCard;
    [SerializeField] private GameObject cell_stone; // 碎片进度

    [SerializeField] private GameObject btns1;

    [SerializeField] private GameObject btnAgain;
    [SerializeField] private Button btn_goOn;
    [SerializeField] private Button btn_skip;
    [SerializeField] private Image img_new; // 新英雄
    [SerializeField] private GameObject compAlpha;
    [SerializeField] private Image slide; // 碎片进度
    [SerializeField] private GameObject slideEff;
    [SerializeField] private GameObject addStoneEff;
    [SerializeField] private Text txt_addStone; // 为第几块碎片
    [SerializeField] private Text txt_num; // 碎片进度

    [SerializeField] private CardTenShow cardTenShow;
    [SerializeField] private Camera cameraBack;
    [SerializeField] private Canvas canvasBack;

    [SerializeField] private ParticleSystem[] particlesOneBuyOne;

    [SerializeField] private QualityImage ssr;

    private CardAnimCtrl cardAnimCtrl;
    /// <summary>
    /// Queue of entries still to reveal, in quality order; nextHero removes from the front, so it
    /// is empty once every hero has been shown.
    /// </summary>
    private List<CardPetVO> pets;
    private CardPetVO currPet;
    private PersonModel heroModel;
    /// <summary>
    /// True for any draw of more than one pet, not only ten; it switches the buttons and makes skip
    /// open the summary view.
    /// </summary>
    private bool isTen;
    public static CardAnimHeroEff instance;
    private Action againFunc;
    private Action closeCB;
    /// <summary>
    /// Holds the same CardPetVO objects as pets but is never drained, so the summary receives every
    /// draw, including fragment counts that showCard has already added.
    /// </summary>
    private List<CardPetVO> oldListPet;
    /// <summary>
    /// Set by setData before Start runs, because CardAnimManager calls setData right after
    /// Instantiate; this lets Start jump straight to the end for evolution reveals.
    /// </summary>
    public bool isEvolution;

    private void Awake()
    {
        MasterAudio.StopAllPlaylists();
        cardTenShow.gameObject.SetActive(false);
        btn_skip.gameObject.SetActive(false);
        slideEff.gameObject.SetActive(false);
        addStoneEff.gameObject.SetActive(false);
    }

    /// <summary>
    /// The static instance is assigned here rather than in Awake, so it stays null until this
    /// component's first Start.
    /// </summary>
    private void Start()
    {
        instance = this;
        cardAnimCtrl = GetComponent<CardAnimCtrl>();
        heroCard.gameObject.SetActive(false);
        compAlpha.gameObject.SetActive(false);
        btn_goOn.gameObject.SetActive(false);
        CardAnimManager.instance.playSound("ChouCardBGM", true);
        if (isEvolution)
        {
            onClickSkip();
        }
    }

    private void delayPlaySound()
    {
        CardAnimManager.instance.playSound("ChouCardBGM", true);
    }


    /// <summary>
    /// A null list returns early and leaves the previous draw's state untouched.
    /// </summary>
    public void setData(List<User_pet> _pets, Action _againFunc, bool _isEvolution, Action _closeCB = null)
    {
        if (_pets == null)
        {
            return;
        }

        ssr.Quality = -1;
        closeCB = _closeCB;
        isEvolution = _isEvolution;
        againFunc = _againFunc;
        isTen = false;
        currPet = null;
        if (_pets.Count > 1)
        {
            isTen = true;
        }

        pets = new List<CardPetVO>();

        oldListPet = new List<CardPetVO>();
        // The dictionary is static and owned by CardAnimManager, so ids added below remain for
        // later draws until setListOld or the manager's OnDestroy clears it.
        var oldList = CardAnimManager.getListOld();
        List<int> petId = new List<int>();
        // Example: two copies of an unseen id 7. The first copy gets oldCard 0 and isNew true, and
        // id 7 is added to oldList as {0, lv}. The second copy then finds id 7 in both oldList and
        // petId, so it gets oldCard 0 and isNew false.
        for (var i = 0; i < _pets.Count; i++)
        {
            var petVO = new CardPetVO();
            petVO.pet = _pets[i];
            if (oldList.ContainsKey(_pets[i].BasePet.id))
            {
                if (petId.IndexOf(_pets[i].BasePet.id) == -1)
                {
                    petVO.oldCard = oldList[_pets[i].BasePet.id][0];
                    // For an id already owned, only its first copy in this batch can count as new,
                    // and only when the stored second element is 0.
                    petVO.isNew = oldList[_pets[i].BasePet.id][1] == 0 ? true : false;
                    petId.Add(_pets[i].BasePet.id);
                }
                else
                {
                    petVO.oldCard = oldList[_pets[i].BasePet.id][0];
                    petVO.isNew = false;
                }
            }
            else
            {
                if (petId.IndexOf(_pets[i].BasePet.id) == -1)
                {
                    petVO.oldCard = 0;
                    petVO.isNew = true;
                    petId.Add(_pets[i].BasePet.id);
                }
                else
                {
                    int index = petId.IndexOf(_pets[i].BasePet.id);
                    petVO.oldCard = 0;
                    petVO.isNew = false;
                }

                // Recording the unseen id makes later copies in this batch, and later batches,
                // count as repeats.
                oldList.Add(_pets[i].BasePet.id, new int[] {0, _pets[i].lv});
            }

            pets.Add(petVO);
            oldListPet.Add(petVO);
        }

        petId.Clear();
        petId = null;

        // Sorting ascending means the lowest-quality hero is revealed first and the highest last.
        softPass(pets);
        btn_goOn.gameObject.SetActive(false);
        cardTenShow.gameObject.SetActive(false);
        cameraBack.gameObject.SetActive(false);
        canvasBack.gameObject.SetActive(false);
        // The skip button stays hidden while the tutorial is running.
        if (!TeachStepManage.IsTeach())
        {
            btn_skip.gameObject.SetActive(true);
        }

        CardAnimManager.instance.playSound("ChouCardStart", false);
    }

    /// <summary>
    /// With no parent given, the model spawns under heroStandBirth and stays visible; later heroes
    /// from onClickGoOn spawn hidden instead.
    /// </summary>
    public void birthHero(GameObject _parent = null)
    {
        nextHero(_parent, getHeroModel);
    }

    /// <summary>
    /// The new-hero badge appears only when the entry is new and isFirst is still set. That branch
    /// clears isFirst, so any later showCard for the same entry goes through the fragment path.
    /// </summary>
    public void showCard()
    {
        heroCard.BasePet = currPet.pet.BasePet;
        heroCard.gameObject.SetActive(true);
        ssr.Quality = currPet.pet.BasePet.quality;
        print(currPet.pet.BasePet.name + "  原来有" + currPet.oldCard + "  " + currPet.pet.BasePet.id);

        //卡片进度
        if (!currPet.isNew || !currPet.isFirst)
        {
            // Example: oldCard 8, a maxNum of 10 from getGrow, and card 5. Then last is 0.8, the
            // text reads "+5" and "13/10", curr is 1.3 and is clamped to 1, slideEff turns on, and
            // the bar tweens from 0.8 to 1.
            int maxNum = Convert.ToInt32(getGrow(currPet.pet));
            float last = (float) currPet.oldCard / (float) maxNum;

            int currAdd = currPet.pet.BasePet.card;
            txt_addStone.text = "+" + currAdd.ToString();
            currPet.oldCard += currAdd;

            // currPet has already been removed from pets, so this only raises later queued entries
            // for the same User_pet id; their own reveal then starts from the updated count.
            for (int i = 0; i < pets.Count; i++)
            {
                if (pets[i].pet.id == currPet.pet.id)
                {
                    pets[i].oldCard += currAdd;
                }
            }

            img_new.gameObject.SetActive(false);
            cell_stone.gameObject.SetActive(true);
            txt_num.text = currPet.oldCard + "/" + maxNum;
            float curr = (float) currPet.oldCard / (float) maxNum;
            if (curr > 1f)
            {
                curr = 1f;
            }

            if (curr < 0f)
            {
                curr = 0f;
            }

            if (curr >= 1f)
            {
                slideEff.gameObject.SetActive(true);
            }
            else
            {
                slideEff.gameObject.SetActive(false);
            }

            // Turning the effect off and on again restarts it for each reveal.
            addStoneEff.gameObject.SetActive(false);
            addStoneEff.gameObject.SetActive(true);
            if (last < 1f) // 满了不播缓冲动画
            {
                // iTween calls tweenValue on this object by name for every interpolated value, and
                // that value drives the bar's x scale.
                iTween.ValueTo(slide.gameObject,
                    iTween.Hash("from", last, "name", "upSlite", "to", curr, "time", 0.5f, "onupdate", "tweenValue",
                        "onupdatetarget", gameObject));
            }
        }
        else
        {
            currPet.isFirst = false;
            img_new.gameObject.SetActive(true);
            cell_stone.gameObject.SetActive(false);
        }

        // A single draw shows the result buttons and hides skip; an evolution reveal also hides
        // the again button and re-lays out the remaining ones.
        if (isTen)
        {
            btns1.gameObject.SetActive(false);
        }
        else
        {
            btns1.gameObject.SetActive(true);
            if (isEvolution)
            {
                btnAgain.gameObject.SetActive(false);
                btns1.GetComponent<LayoutMiddleGUI>().setLayVH();
            }

            btn_skip.gameObject.SetActive(false);
        }


        compAlpha.gameObject.SetActive(true);
    }

    /// <summary>
    /// iTween finds this method by its name string, so renaming it stops the progress bar from
    /// animating.
    /// </summary>
    private void tweenValue(float value)
    {
        slide.transform.localScale = new Vector3(value, 1, 1);
    }

    /// <summary>
    /// Quality 1 maps to index 0. A quality of 0, or one beyond the array length, matches no index,
    /// so every effect stays off.
    /// </summary>
    public void showQualityEff()
    {
        for (int i = 0; i < particlesOneBuyOne.Length; i++)
        {
            if (currPet.pet.BasePet.quality - 1 == i)
            {
                particlesOneBuyOne[currPet.pet.BasePet.quality - 1].gameObject.SetActive(true);
            }
            else
            {
                particlesOneBuyOne[i].gameObject.SetActive(false);
            }
        }
    }

    public void hideAllQualityEff()
    {
        for (int i = 0; i < particlesOneBuyOne.Length; i++)
        {
            particlesOneBuyOne[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The model keeps its world position while it is reparented to heroStandOut. New heroes use
    /// the middle exit animation and repeats use the left one.
    /// </summary>
    public void heroGo()
    {
        if (heroModel == null)
        {
            return;
        }

        heroModel.gameObject.SetActive(true);
        heroModel.gameObject.transform.position = heroStandOut.transform.position;
        heroModel.transform.SetParent(heroStandOut.transform, true);
        heroModel.gameObject.transform.localScale = new Vector3(1, 1, 1);
        heroModel.SetAction("Run");


        cardAnimCtrl.setStandAnimHero(currPet.isNew ? "HeroOutMiddle" : "HeroOutLeft");
    }

    public void hideBtn()
    {
        cardAnimCtrl.setStandAnimHero("HeroOutStart");
        cardAnimCtrl.setStandLightHero(false, false);

        btn_goOn.gameObject.SetActive(false);
        heroCard.gameObject.SetActive(false);
        compAlpha.gameObject.SetActive(false);
    }

    /// <summary>
    /// Starts the win pose. aninComp advances tutorial step 9 once the Win state is reached.
    /// </summary>
    public void heroIdle()
    {
        if (heroModel == null)
        {
            return;
        }

        heroModel.AnimationComplete = aninComp;
        heroModel.SetAction("Win");
        heroModel.PlayPetWinSound();

        // Go-on only appears for multi-draws; a single draw uses the btns1 buttons shown by
        // showCard.
        if (isTen)
        {
            btn_goOn.gameObject.SetActive(true);
        }

        cardAnimCtrl.setStandLightHero(true, currPet.isNew, currPet.pet.BasePet.quality);
    }

    /// <summary>
    /// Clearing the callback after the first match makes the tutorial step advance only once for
    /// each model.
    /// </summary>
    private void aninComp(PersonModel p, Animator anim)
    {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("Win"))
        {
            Teach.StepNext(9);
            p.AnimationComplete = null;
        }
    }


    public void onClickAgain()
    {
        if (againFunc != null)
        {
            againFunc();
        }
    }

    /// <summary>
    /// Closing the manager destroys the whole draw object before closeCB runs.
    /// </summary>
    public void onClickBack()
    {
        if (CardAnimManager.instance)
        {
            CardAnimManager.instance.Close();
        }

        if (closeCB != null)
        {
            closeCB();
        }
    }

    /// <summary>
    /// For a multi-draw, the 3D scene is hidden and the summary receives oldListPet, so cards not
    /// yet revealed are shown too. For a single draw with nothing revealed yet, the only hero is
    /// first spawned hidden under heroStandOut.
    /// </summary>
    public void onClickSkip()
    {
        hideAllQualityEff();
        MasterAudio.StopBus("card");
        if (isTen)
        {
            cardAnimCtrl.skipAnimTenHero();
            chouContainer.gameObject.SetActive(false);
            heroCard.gameObject.SetActive(false);
            cameraBack.gameObject.SetActive(true);
            canvasBack.gameObject.SetActive(true);
            cardTenShow.gameObject.SetActive(true);
            cardTenShow.setData(oldListPet);
        }
        else
        {
            if (currPet == null)
            {
                nextHero(heroStandOut, getHeroModule2);
            }

            cardAnimCtrl.skipAnimOneHero();
        }
    }

    /// <summary>
    /// Once a multi-draw queue is empty, go-on acts as skip and opens the summary. Otherwise it
    /// clears the current card, spawns the next model hidden, and restarts the card animation.
    /// </summary>
    public void onClickGoOn()
    {
        hideAllQualityEff();
        MasterAudio.StopBus("card");
        if (isTen && pets.Count == 0)
        {
            onClickSkip();
            return;
        }

        cardAnimCtrl.setStandLightHero(false, false);
        nextHero(heroStandOut, getHeroModule2);
        btn_goOn.gameObject.SetActive(false);
        heroCard.gameObject.SetActive(false);
        compAlpha.gameObject.SetActive(false);
        ssr.Quality = -1;
        cardAnimCtrl.playCardAnimHero();
    }

    /// <summary>
    /// The model stays inactive until heroGo switches it on at the exit stand.
    /// </summary>
    private void getHeroModule2(PersonModel per)
    {
        getHeroModel(per);
        per.gameObject.SetActive(false);
    }

    /// <summary>
    /// An empty queue returns without changing currPet. Skip is shown again only for multi-draws,
    /// since a single draw hid it in showCard.
    /// </summary>
    private void nextHero(GameObject _parent, Action<PersonModel> _func)
    {
        if (pets.Count == 0)
        {
            return;
        }

        btn_skip.gameObject.SetActive(isTen);

        currPet = pets[0];
        pets.RemoveAt(0);
        print(currPet.pet.BasePet.id + currPet.pet.BasePet.name);
        PersonModel.CreatePersonModelDirect(currPet.pet, _parent == null ? heroStandBirth.transform : _parent.transform,
            true, _func, false);
    }

    /// <summary>
    /// Destroys the previous model first, so at most one hero model is kept by this component.
    /// </summary>
    private void getHeroModel(PersonModel per)
    {
        if (heroModel)
        {
            Destroy(heroModel.gameObject);
            heroModel = null;
        }

        heroModel = per;
        heroModel.transform.localScale = new Vector3(1, 1, 1);
        heroModel.SetAction("Idle");
        heroModel.gameObject.layer = 5;
        heroModel.gameObject.SetLayerRecursively(heroModel.gameObject.layer);
    }

    /// <summary>
    /// Finds the base_grow row for the next grow level and returns the part after ':' of a material
    /// entry containing "pf", skipping gold entries. It returns "1" when there is no row or no such
    /// entry, and showCard passes the result to Convert.ToInt32.
    /// </summary>
    private string getGrow(User_pet data)
    {
        string pengfa = "1";
        User_pet nextUser = data.Copy();
        var addGrow = Singleton.Instance.DBH.SelectFirstDB<Base_grow>("base_grow", "`grow`=" + (data.grow + 1), string.Empty);
        if (addGrow != null)
        {
            nextUser.grow++;
            string[] arrList = addGrow.material.ToArray(',');
            for (int i = 0; i < arrList.Length; i++)
            {
                if (arrList[i].Contains("gold"))
                {
                    continue;
                }

                if (arrList[i].Contains("pf"))
                {
                    pengfa = arrList[i].ToArray(':')[1];
                }
            }
        }

        return pengfa;
    }

    /// <summary>
    /// Bubble sort by ascending quality that swaps only on strictly greater, so equal qualities
    /// keep their draw order; for example qualities 3,1,2 become 1,2,3.
    /// </summary>
    private void softPass(List<CardPetVO> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            for (int j = list.Count - 1; j > i; j--)
            {
                if (list[j - 1].pet.BasePet.quality > list[j].pet.BasePet.quality)
                {
                    CardPetVO mark = list[j - 1];
                    list[j - 1] = list[j];
                    list[j] = mark;
                }
            }
        }
    }

    /// <summary>
    /// Clears the static instance, hands audio back to MainController, and advances tutorial step
    /// 10.
    /// </summary>
    private void OnDestroy()
    {
        MasterAudio.StopBus("card");
        closeCB = null;
        instance = null;
        if (MainController.instance)
        {
            MainController.instance.setAudio();
        }

        Teach.StepNext(10);
    }

    /// <summary>
    /// Works on the static instance, not on this, and returns false when there is none so that the
    /// caller instantiates a new object. The reset runs before setData, which clears closeCB and
    /// isEvolution because it gets no close callback and false.
    /// </summary>
    public bool chouAgain(List<User_pet> _pets, Action _againFunc)
    {
        if (instance)
        {
            MasterAudio.StopBus("card");
            instance.container3D.gameObject.SetActive(true);
            instance.chouContainer.gameObject.SetActive(true);
            instance.cardTenShow.gameObject.SetActive(false);
            instance.cardTenShow.clearCard();
            instance.heroCard.gameObject.SetActive(false);
            instance.compAlpha.gameObject.SetActive(false);
            if (instance.heroModel)
            {
                instance.heroModel.StopPetWinSound();
                Destroy(instance.heroModel.gameObject);
            }

            instance.heroModel = null;
            instance.cardAnimCtrl.setStandLightHero(false, false);
            instance.cardAnimCtrl.playAgainHero();
            instance.setData(_pets, _againFunc, false);
            return true;
        }
        else
        {
            return false;
        }
    }
}
