/*
 * Shows a short system message that moves up 60 units and removes itself. Reset shows the text,
 * restores the starting position and records the time. Update then removes the message, or hides
 * it through UIViewSwitcher, once 2 seconds of real time have passed. OnBeforeEnter reads the
 * message from UIViewPipeline and also schedules remove every 10 seconds. OpenUI sends new text to
 * the static instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class TipSys : MonoBehaviour
{
    const float hold = 2f;
    [SerializeField] Text txtContent;

    Vector3 posInit;

    float timeReset;

    bool isUsing;

    public static TipSys instance = null;

    void Awake()
    {
        posInit = transform.localPosition;
    }
    public void OnBeforeEnter()
    {
        CancelInvoke();
        InvokeRepeating("remove", 10f, 10f);
        string str = UIViewPipeline.Get("TipSys", false) as String;
        Reset(str);
    }
    public static void OpenUI(string _content)
    {
        TipSys.instance.Reset(_content);
    }
    void Update()
    {
        // realtimeSinceStartup is used so the timeout still runs when Time.timeScale is changed or
        // set to zero.
        if (Time.realtimeSinceStartup - timeReset > hold && isUsing)
        {
            // isUsing is cleared first, so the timeout acts only once per Reset.
            isUsing = false;
            if (instance!=null)
            {
                remove();
            }
            else
            {
                UIViewSwitcher.LoadToState(null, "TipSys", ViewState.Hide);
            }
        }
    }
    public void Reset(string content)
    {
        gameObject.SetActive(true);
        // Each Reset starts from the saved position, so repeated messages slide up from the same
        // place.
        transform.localPosition = posInit;
        txtContent.text = content;

        timeReset = Time.realtimeSinceStartup;
        isUsing = true;
        if (instance != null)
        {
             RectTransform rect = transform.rectTransform();
            // The anchored y position moves up 60 over 0.3 s, while x and z keep their current
            // values.
            DOTween.To(() => rect.anchoredPosition3D.y, y => rect.anchoredPosition3D = new Vector3(rect.anchoredPosition3D.x, y, rect.anchoredPosition3D.z), rect.anchoredPosition3D.y + 60f, 0.3f);
        }
       
    }
    void remove()
    {
        try
        {
            if (gameObject)
            {
                CancelInvoke();
                Destroy(gameObject);
            }
        }
        catch (Exception ex)
        {

        }
    }
    void OnDestroy()
    {
        try
        {
            CancelInvoke();
        }
        catch (Exception ex)
        {
		
        }
        // The static reference is cleared after pending invokes are cancelled, so OpenUI no longer
        // points at this object.
        TipSys.instance = null;
    }
}
