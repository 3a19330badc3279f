/*
 * A brief message toast. It shows text taken from the view pipeline and hides its own view once 2
 * seconds of real time have passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroTipSys : MonoBehaviour
{
    [SerializeField]
    private Text txtContent;
    private Vector3 posInit;
    private float timeReset;
    private bool isUsing;

    private void Awake()
    {
        posInit = transform.localPosition;
    }

    public void OnBeforeEnter()
    {
        var url = UIViewPipeline.Get("HeroTipSys", false) as string;
        Reset(url);
    }

    private void Update()
    {
        if (Time.realtimeSinceStartup - timeReset > sHold
            && isUsing)
        {
            isUsing = false;
            UIViewSwitcher.SetState("HeroTipSys", ViewState.Hide);
        }
    }

    public void Reset(string content)
    {
        gameObject.SetActive(true);
        // Restores the position captured in Awake and restarts the timer, so a new message gets a
        // full 2 seconds.
        transform.localPosition = posInit;
        txtContent.text = content;
        timeReset = Time.realtimeSinceStartup;
        isUsing = true;
    }

    private const float sHold = 2.0f;
}
