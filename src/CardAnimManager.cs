/*
 * Entry point for card-draw presentations. onShowHeroEff and onShowEquipEff load bundles under a
 * shared cache key, hide the main scene and UI, and then either reuse a running animation through
 * chouAgain or instantiate the ChouCardAnimEff prefab. The new instance's Awake sets the static
 * instance, and setChouStatus then keeps only the hero or the equipment branch. The class also
 * holds a static snapshot of owned pets, keyed by base id, that CardAnimHeroEff uses to tell new
 * heroes from repeats. Close destroys the object and restores the scene and UI.
 */
using System;
using System.Collections.Generic;
using Common;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class CardAnimManager : MonoBehaviour
{
    [SerializeField] private GameObject heroAnim;
    [SerializeField] private GameObject equipAnim;
    [SerializeField] private GameObject hero2D;
    [SerializeField] private GameObject equip2D;

    [SerializeField] private AudioClip SoundBGM;
    [SerializeField] private AudioClip SoundStart;
    [SerializeField] private AudioClip SoundShow;
    [SerializeField] private AudioClip SoundKnowDoor;
    [SerializeField] private AudioClip SoundEquipJump;

    public GraphicRaycaster graphicRaycaster;
    public GraphicRaycaster graphicRaycasterFront;
    
    private CardAnimEquipEff cardAnimEquip;
    private CardAnimHeroEff cardAnimHero;

    private static string cacheKey = "loadHeroCard";

    /// <summary>
    /// Maps a base pet id to {card, lv}. It is null until setListOld runs and is set back to null
    /// in OnDestroy.
    /// </summary>
    private static Dictionary<int, int[]> dict;

    public static Dictionary<int, int[]> getListOld()
    {
        return dict;
    }

    /// <summary>
    /// Rebuilds the snapshot from the player's current pets; when two pets share a base id, the
    /// later one wins.
    /// </summary>
    public static void setListOld()
    {
        if (dict != null)
        {
            dict.Clear();
        }
        else
        {
            dict = new Dictionary<int, int[]>();
        }

        List<User_pet> list = DataPort.pet.GetAllUserPet();
        for (int i = 0; i < list.Count; i++)
        {
            if (!dict.ContainsKey(list[i].BasePet.id))
            {
                dict.Add(list[i].BasePet.id, new int[] {list[i].card, list[i].lv});
            }
            else
            {
                dict[list[i].BasePet.id] = new int[] {list[i].card, list[i].lv};
            }
        }
    }

    public static CardAnimManager instance;

    private void Awake()
    {
        cardAnimHero = gameObject.GetComponent<CardAnimHeroEff>();
        cardAnimEquip = gameObject.GetComponent<CardAnimEquipEff>();
        instance = this;
    }

    private void Start()
    {
    }

    /// <summary>
    /// Destroys the unused branch outright, so an instance cannot switch between hero and equipment
    /// mode afterwards.
    /// </summary>
    private void setChouStatus(bool isHero)
    {
        
        if (isHero)
        {
            Destroy(equipAnim.gameObject);
            Destroy(equip2D.gameObject);
            cardAnimEquip.enabled = false;
            
            heroAnim.gameObject.SetActive(true);
            hero2D.gameObject.SetActive(true);
            cardAnimHero.enabled = true;
        }
        else
        {
            Destroy(heroAnim.gameObject);
            Destroy(hero2D.gameObject);
            cardAnimHero.enabled = false;

            equipAnim.gameObject.SetActive(true);
            equip2D.gameObject.SetActive(true);
            cardAnimEquip.enabled = true;
           
        }
    }

    /// <summary>
    /// Unknown names return silently. Background music goes to the playlist controller and every
    /// other sound goes to the "card" bus, which the effect classes stop with StopBus("card").
    /// </summary>
    public void playSound(string _name, bool isbgn = false)
    {
        AudioClip _clip = null;
        switch (_name)
        {
            case "ChouCardBGM":
                _clip = SoundBGM;
                break;
            case "ChouCardStart":
                _clip = SoundStart;
                break;
            case "ChouCardKnockDoor":
                _clip = SoundKnowDoor;
                break;
            case "ChouCardShow":
                _clip = SoundShow;
                break;
            case "ChouCardEquipJump":
                _clip = SoundEquipJump;
                break;
        }
        if(_clip==null)
        {
            return;
        }
        if (isbgn)
        {
            SoundManager.I.StartPlaylist("PlaylistController", _clip);
        }
        else
        {
            SoundManager.I.PlayKeySound2D(_clip, "card");
        }
    }

    /// <summary>
    /// Clearing the snapshot here means the next draw must call setListOld again before getListOld
    /// returns a dictionary.
    /// </summary>
    private void OnDestroy()
    {
        instance = null;
        if (MainController.instance)
        {
            MainController.instance.setAudio();
        }
        
        if (dict != null)
        {
            dict.Clear();
        }

        dict = null;
        DataPort.titleRecevie.Open();
        DataPort.titleRecevie.NextStep();
    }

    /// <summary>
    /// The snapshot is rebuilt only for evolution reveals with _setOld; otherwise the existing one
    /// is used as it is.
    /// </summary>
    public static void onShowHeroEff(List<User_pet> _pets, Action _againFunc, bool isEvolution = false,Action _closeCB = null, bool _setOld = true)
    {
        if (isEvolution && _setOld)
        {
            setListOld();
        }

        List<String> assetPaths = new List<String>();
        assetPaths.Add("town/ui");
        List<int> petId = new List<int>();
        for (int i = 0; i < _pets.Count; i++)
        {
            // Duplicate pids are skipped, so the tip and the asset entries are added once per
            // distinct pet.
            if (petId.Contains(_pets[i].pid))
            {
                continue;
            }
            
            petId.Add(_pets[i].pid);
            string suffix = _pets[i].IsRole() ? string.Empty : "_" + _pets[i].BGrow.phase;
            assetPaths.Add("town/person");
            assetPaths.Add("audio/role");

            WeakTip.onClickBtnNext(null, "ChouCardScene" + petId[petId.Count - 1]);
        }

        // Runs only after AppLoad has loaded the listed bundles.
        Action changeScene = () =>
        {
            closeSceneBG();
            // Reusing a live instance avoids creating a second animation object.
            if (instance && instance.cardAnimHero.chouAgain(_pets, _againFunc))
            {
                return;
            }

            GameObject chouObj = LoadManager.GetBundleAsset<GameObject>("town/ui", "ChouCardAnimEff");
            chouObj = Instantiate(chouObj);
            // Instantiate ran the new prefab's Awake, so instance already points to the new
            // manager here.
            CardAnimManager.instance.setChouStatus(true);

            chouObj.transform.SetParent(UIController.instance.transform);
            CardAnimHeroEff _cardAnimCtrl = chouObj.GetComponent<CardAnimHeroEff>();
            _cardAnimCtrl.setData(_pets, _againFunc, isEvolution, _closeCB);
        };

        AppLoad.LoadAsset(assetPaths.ToArray(), cacheKey, changeScene);
    }

    public static void onShowEquipEff(List<Base_equip> _list, Action _againFunc)
    {
        List<String> assetPaths = new List<String>();
        assetPaths.Add("town/ui");
        Action changeScene = () =>
        {
            closeSceneBG();
            if (instance && instance.cardAnimEquip.chouAgain(_list, _againFunc))
            {
                return;
            }

            GameObject chouObj = LoadManager.GetBundleAsset<GameObject>("town/ui", "ChouCardAnimEff");
            chouObj = Instantiate(chouObj);
            CardAnimManager.instance.setChouStatus(false);
            chouObj.transform.SetParent(UIController.instance.transform);
            CardAnimEquipEff _cardAnimCtrl = chouObj.GetComponent<CardAnimEquipEff>();
            _cardAnimCtrl.setData(_list, _againFunc);
        };

        AppLoad.LoadAsset(assetPaths.ToArray(), CardAnimManager.cacheKey, changeScene);
    }
    
    /// <summary>
    /// When hiding, the scene, NPCs, main UI cameras and canvases, and note bubbles are all turned
    /// off. When showing, setShowHideScene is not called.
    /// </summary>
    private static void closeSceneBG(bool isShow = false)
    {
        if (ControllerScene.instance && !isShow)
        {
            ControllerScene.instance.setShowHideScene(isShow);
        }

        // NPC
        if (!isShow)
        {
            DORVILIO.Walk.NPCCreater.Hide();
        }
        else
        {
            DORVILIO.Walk.NPCCreater.Show();
        }

        if (UIController.instance)
        {
            //UI
            UIController.instance.canvasMain.gameObject.SetActive(isShow);
            UIController.instance.cameraUI.gameObject.SetActive(isShow);
            UIController.instance.cameraUIFront.gameObject.SetActive(isShow);
            UIController.instance.canvasFront.gameObject.SetActive(isShow);
        }
        // 气泡
        DataPort.note.View(isShow);
    }

    /// <summary>
    /// Destroys this object, then restores the scene and UI and refreshes the main views, red-dot
    /// messages, the hero panel and the experience award.
    /// </summary>
    public void Close()
    {
        WeakTip.onClickBtnNext(gameObject, "Close");
        if (TipPowerUpV2.instance)
        {
            Destroy(TipPowerUpV2.instance.gameObject);
        }

        Destroy(gameObject);
        closeSceneBG(true);
        //Main 界面刷新
        if (UIViewManager.instance)
        {
            UIViewManager.instance.SearchViews();
        }
        
        DataPort.redMessage.UpdateMessageByName("all");
     
        if (CardHeroPanel.instances&&CardHeroPanel.instances.gameObject.activeSelf)
        {
            CardHeroPanel.instances.onVisible();
        }
        if (DrawHeroCardV2.instance)
        {
            DrawHeroCardV2.instance.showExpAward();
        }
        
    }
}
