/*
 * Shows a combat-power gain tip that counts the gained amount over into the old total. ShowTip
 * destroys any open tip, loads the prefab from the "town/ui" bundle if the cached tipRES is empty,
 * and newObj creates the tip and calls setData. newObj hides the tip while a TipTeamLvUp or
 * TipOpenFunc panel is active, and goOnPlay shows it again later. Start then tweens len down to
 * zero, redrawing the text at each step; at the end it plays the hide animation and destroys the
 * object 1.3 seconds later.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TipPowerUpV2 : MonoBehaviour
{
    [SerializeField] Text txt_powerTotal;

    [SerializeField]
    LayoutMiddleGUI layOutMiddle;

    [SerializeField]
    private Animator anim;

    public static TipPowerUpV2 instance = null;
    [SerializeField]
    AudioClip sound;
    [SerializeField]
    AudioClip sound2;

    private int powerAdd = 0;
    private int powerOld = 0;
    private int powerTotalLength = 1;
    private int powerAddLength = 1;
    private int len = 0;
    void Awake()
    {
    }
    void Start()
    {
        init();
    }
    void init()
    {
        // The text starts as the old total plus the full gain in cyan, replacing setData's " + 0"
        // text before the count begins.
        txt_powerTotal.text = powerOld.ToString("N0") + "+<color=\"#00ffff\">" + powerAdd.ToString("N0") + "</color>";
        // The duration argument is 0.5 for gains of up to 100 and 1 for larger gains; a gain of
        // 250, for example, uses 1. valueUpData and valueToEnd are passed by name as the step and
        // completion handlers.
        Func.TweenValueTo(gameObject, len, 0f,len<=100?.5f:1f, 1.3f, "valueUpData", "valueToEnd");
        anim.PlayInFixedTime("TipShow");

        // Both sounds are scheduled only when the first clip is set; the second plays at 1.3 s,
        // alongside the end of the count.
        if (sound != null) { 
            Invoke("delayPlaySound", 0.6f);
            Invoke("delayPlaySound2", 1.3f);
        }
    }
    void delayPlaySound()
    {
        Common.SoundManager.I.PlayKeySound2D(sound);
    }
    void delayPlaySound2()
    {
        Common.SoundManager.I.PlayKeySound2D(sound2);
    }
    public void setData()
    {
        instance = this;
        // The gain is current fight power minus the last recorded value; with 12000 now and 10500
        // recorded, powerAdd is 1500 and powerOld is 10500.
        powerAdd = User_pet.UserFightPower - UpDatePower.powerOld;
        powerOld = UpDatePower.powerOld;
 
        // Moving the shared baseline forward here means the next tip measures only power gained
        // after this one.
        UpDatePower.powerOld = User_pet.UserFightPower;
   

        powerTotalLength = powerOld.ToString().Length;
        powerAddLength = powerAdd.ToString().Length;
        
        txt_powerTotal.text = powerOld.ToString("N0") + " + 0";
        len = powerAdd;
   
    }
    IEnumerator delayEnd()
    {
        yield return new WaitForSeconds(1.3f);
        valueToEnd();
    }
    void valueUpData(float value)
    {
        // As value falls from powerAdd to 0, the left number grows by the same amount, so the two
        // always add up to powerOld + powerAdd; with old 10500, add 1500 and value 1000, the text
        // reads 11,000+1,000.
        txt_powerTotal.text = (powerOld + (powerAdd - (int)value)).ToString("N0") + "+<color=\"#00ffff\">" + ((int)value).ToString("N0") + "</color>";
    }
    void valueToEnd()
    {
        anim.PlayInFixedTime("TipHide");
        // The delay gives the hide animation time to play before the object is destroyed.
        Invoke("EventHide", 1.3f);
    }
    public void goOnPlay()
    {
        if (gameObject != null)
        {
            // An already active tip is left alone; activating a tip that was created hidden runs
            // Start and begins the count for the first time.
            if (gameObject.activeSelf)
                return;
            gameObject.SetActive(true);
        }
    }
    static GameObject tipRES;

    public static void ShowTip(Transform _parent)
    {
        // Only one tip exists at a time, because the previous one is destroyed before a new one is
        // created.
        if (TipPowerUpV2.instance != null)
            GameObject.Destroy(TipPowerUpV2.instance.gameObject);
        if (tipRES == null)
        {
            tipRES = LoadManager.GetBundleAsset<GameObject>("town/ui", "TipPowerUpV2");
            if (tipRES == null)
            {
                // When the asset is not in a loaded bundle yet, it is loaded first and the tip is
                // created in the completion callback.
                AppLoad.LoadAsset("town/ui", "TipPowerUpV2", delegate ()
                {
                    tipRES = LoadManager.GetBundleAsset<GameObject>("town/ui", "TipPowerUpV2");
                    newObj(_parent);
                }
                );
            }
            else
                newObj(_parent);
        }
        else
            newObj(_parent);
    }

    static void newObj(Transform _parent)
    {
        GameObject obj = GameObject.Instantiate(tipRES);
        obj.transform.SetParent(_parent, false);
        obj.GetComponent<TipPowerUpV2>().setData();
        UIView hide = UIViewManager.FindPanel("TipTeamLvUp");
        UIView cof = UIViewManager.FindPanel("TipOpenFunc");
        // A tip created inactive does not run Start, so its count and sounds wait until goOnPlay
        // activates it.
        if ((hide && hide.gameObject.activeSelf) || (cof && cof.gameObject.activeSelf))
        {
            obj.gameObject.SetActive(false);
        }

    }
    public void EventHide()
    {
        // CancelInvoke drops any sound calls that are still pending, so they do not fire on a
        // destroyed object.
        CancelInvoke();
        Destroy(gameObject);
    }
    void OnDestroy()
    {
        // The static reference is cleared only if it still points here, because ShowTip registers
        // the new tip before the old one's deferred destroy runs.
        if (TipPowerUpV2.instance == this)
            TipPowerUpV2.instance = null;
    }
}
