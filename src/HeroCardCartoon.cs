/*
 * Plays the reveal animation for one drawn pet card. It resolves the award string to a base pet,
 * picks particle prefabs by the pet's quality, and can play a door effect first. After the door
 * effect's length it spawns the card and text particles, adds the stream particle and the "new"
 * marker on timers, then enables the back button. BackButton destroys everything spawned,
 * optionally destroys this object, and then runs the caller's callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Linq;



/// <summary>
/// One text particle prefab and one stream particle prefab, indexed by pet quality minus one.
/// </summary>
[Serializable]
public class ParticlePrefab
{
    public Transform particleText;
    public Transform particlStream;
}

/// <summary>
/// Settings for one reveal. removeBg decides whether finishing also destroys the whole cartoon
/// object, and beforeStoneNum defaults to -1.
/// </summary>
public class CardCartoonParam
{
    public string cardInfo;
    public System.Action cb;
    public bool removeBg = true;
    public bool isNew = false;
    public bool isOpenDoor = true;
    public int addStoneNum;
    public int beforeStoneNum = -1;
}

public class HeroCardCartoon : MonoBehaviour
{
    [SerializeField]
    private Transform prefabParent;

    [SerializeField]
    private Button backButton;
    [SerializeField]
    private Slider stoneSlider;
    [SerializeField]
    private Text stoneNumText;
    [SerializeField]
    private Text addNumText;
    [SerializeField]
    private Transform openDoorPrefab;
    [SerializeField]
    private Transform cardPrefab;
    [SerializeField]
    private Transform backgroundPrefab;
    [SerializeField]
    private Transform newTextPrefab;
    private Transform openDoorTrans;
    private Transform cardTrans;
    private Transform particleTxtTrans;
    private Transform particleStreamTrans;
    private Transform newTxtTrans;
    [SerializeField]
    private ParticlePrefab[] particlePrefabList;
    private int qualityIndex;
    private System.Action cb;
    private Base_pet pet;
    private User_pet uPet;
    private bool removeBg;
    private bool isNewCard;
    private bool isOpenDoor;
    private int addStoneNum;
    private int beforeStoneNum;

    /// <summary>
    /// GetPetAwardData fills the pet field; if it finds no pet, or any required prefab is missing,
    /// the method returns before changing any visible state. Quality 3 uses particlePrefabList[2].
    /// A quality of 0, or one larger than the list, throws on indexing.
    /// </summary>
    public void OpenCardAnimation(CardCartoonParam param)
    {
        uPet = null;
        uPet = GetPetAwardData(param.cardInfo);
        if (cardPrefab == null)
        {
            return;
        }
        if (pet == null)
        {
            return;
        }
        qualityIndex = pet.quality - 1;
        if (openDoorPrefab == null)
        {
            return;
        }
        if (backgroundPrefab == null)
        {
            return;
        }
        if (particlePrefabList[qualityIndex].particleText == null)
        {
            return;
        }
        if (particlePrefabList[qualityIndex].particlStream == null)
        {
            return;
        }
        stoneSlider.gameObject.SetActive(false);
        backButton.gameObject.SetActive(false);
        backgroundPrefab.gameObject.SetActive(false);
        cb = param.cb;
        removeBg= param.removeBg;
        isNewCard = param.isNew;
        isOpenDoor = param.isOpenDoor;
        addStoneNum = param.addStoneNum;
        beforeStoneNum = param.beforeStoneNum;
        if (isOpenDoor)
        {
            openDoorTrans = Instantiate(openDoorPrefab);
            openDoorTrans.SetParent(prefabParent);
            openDoorTrans.localScale = new Vector3(0.65f, 0.65f, 1.0f);
            openDoorTrans.localPosition = new Vector3(0.0f, -2.0f, -5.0f);
            if (openDoorTrans != null)
            {
                // The delay is the longest particle time under prefabParent, which now includes
                // the door just parented, so the card opens once the door effect ends.
                float t = ParticleSystemLength(prefabParent);
                Invoke("OpenCard", t);
            }
        }
        else
        {
            OpenCard();
        }
    }
    private void OpenCard()
    {
        // When the door was skipped, openDoorTrans may still point to an earlier instance, and
        // Destroy on it is then harmless.
        if (openDoorTrans != null)
        {
            Destroy(openDoorTrans.gameObject);
        }
        backgroundPrefab.gameObject.SetActive(true);
        cardTrans = Instantiate(cardPrefab);
        cardTrans.SetParent(prefabParent);
        cardTrans.localPosition = new Vector3(0, 0.68f, 0);
        cardTrans.localScale = Vector3.one;
        Transform t = cardTrans.FindChild("donghuaceng/Card");
        particleTxtTrans = Instantiate(particlePrefabList[qualityIndex].particleText);
        particleTxtTrans.SetParent(prefabParent);
        particleTxtTrans.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        particleTxtTrans.localPosition = new Vector3(0, 0.5f, 0);
        // The stream particle appears at 0.8 s and the back button at 0.9 s, so the reveal cannot
        // be dismissed before both effects have started.
        Invoke("AddStreamParticle", 0.8f);
        Invoke("AddCardClick", 0.9f);
    }
    private void AddStreamParticle()
    {
        particleStreamTrans = Instantiate(particlePrefabList[qualityIndex].particlStream);
        particleStreamTrans.SetParent(prefabParent);
        particleStreamTrans.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        particleStreamTrans.localPosition = new Vector3(0, 0.5f, 0);
        if (isNewCard)
        {
            CreatNewTxtParticle();
        }
    }
    private void CreatNewTxtParticle()
    {
        
        newTxtTrans = null;
        if (newTextPrefab != null)
        {
            newTxtTrans = Instantiate(newTextPrefab);
            newTxtTrans.SetParent(prefabParent);
            newTxtTrans.localScale = Vector3.one;
            newTxtTrans.localPosition = new Vector3(0, -1.71f, -0.8f);            
        }
    }
    private void AddCardClick()
    {
        backButton.gameObject.SetActive(true);
    }
    public void BackButton()
    {        
        backButton.gameObject.SetActive(false);
        stoneSlider.gameObject.SetActive(false);
        // Without removeBg the background and this object stay, so the same cartoon can be reused
        // for the next card.
        if (removeBg)
        {
            backgroundPrefab.gameObject.SetActive(false);
        }
        if (cardTrans != null)
        {
            Destroy(cardTrans.gameObject);
        }
        if (particleTxtTrans != null)
        {
            Destroy(particleTxtTrans.gameObject);
        }
        if (particleStreamTrans != null)
        {
            Destroy(particleStreamTrans.gameObject);
        }
        if (newTxtTrans != null)
        {
            Destroy(newTxtTrans.gameObject);
        }
        if (removeBg)
        {
            Destroy(this.gameObject);
        }
        // The callback runs last, after every spawned instance has been marked for destruction.
        if (cb != null)
        {
            cb();
        }
    }

    public void RemoveAll()
    {
        Destroy(this.gameObject);
    }

    private User_pet GetPetAwardData(string award)
    {
        // The award is split into a dictionary. type, id and star must all be present, and only
        // the types "smallPet", "p" and "pp" query base_pet by p_id and star. pet is cleared
        // first, so any other input leaves it null and the animation does not start.
        Dictionary<string, string> dic = Singleton.Instance.func.SpliteStr(award);
        User_pet petObj = null;
        pet = null;
        int pid = 0;
        if (dic.ContainsKey("type") && dic.ContainsKey("id") && dic.ContainsKey("star"))
        {
            string type = dic["type"].ToString();
            pid = int.Parse(dic["id"].ToString());
            int star = int.Parse(dic["star"].ToString());
            switch (type)
            {
                case "smallPet":
                case "p":
                case "pp":
                    {
                        pet = Singleton.Instance.DBH.SelectFirstDB<Base_pet>("base_pet", "p_id = " + pid + " and star= " + star);
                        break;
                    }
            }
        }
        return petObj;
    }
    /// <summary>
    /// For each emitting particle system it takes startDelay plus startLifetime when the emission
    /// rate is zero or less, and otherwise startDelay plus the larger of duration and
    /// startLifetime. The method returns the maximum. For example, delay 0.5, duration 2 and
    /// lifetime 1.5 give 2.5. With no emitting systems it returns 0.
    /// </summary>
    public float ParticleSystemLength(Transform trans)
    {
        ParticleSystem[] particleSs = trans.GetComponentsInChildren<ParticleSystem>();
        float length = 0;
        foreach (ParticleSystem particle in particleSs)
        {
            if (particle.enableEmission)
            {
                float t = 0;
                if (particle.emissionRate <= 0)
                {
                    t = particle.startDelay + particle.startLifetime;
                }
                else
                {
                    t = particle.startDelay + Mathf.Max(particle.duration, particle.startLifetime);
                }
                if (t > length)
                {
                    length = t;
                }
            }
        }
        return length;
    }

    /// <summary>
    /// Tweens the added-number text 50 units up over 0.5 s, then hides it and puts it back at its
    /// starting height for the next use.
    /// </summary>
    void ShowTextMove()
    {
        Hashtable args = new Hashtable();
        float initY = addNumText.transform.localPosition.y;
        args.Add("from", initY);
        args.Add("to", initY + 50);
        args.Add("time", 0.5f);
        args.Add("onupdate", new Action<float>((float val) =>
        {
            addNumText.transform.localPosition = new Vector3(addNumText.transform.localPosition.x, val, addNumText.transform.localPosition.z);
        }));
        args.Add("oncomplete", new Action(() =>
        {
            addNumText.gameObject.SetActive(false);
            addNumText.transform.localPosition = new Vector3(addNumText.transform.localPosition.x, initY, addNumText.transform.localPosition.z);
        }));
        iTween.ValueTo(addNumText.gameObject, args);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
