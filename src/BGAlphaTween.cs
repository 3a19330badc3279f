/*
 * Fades the attached CanvasGroup from 0.3 up to fully opaque over 0.3 seconds, using an iTween
 * value tween that feeds each step to OnUpdateTween.
 */
using UnityEngine;
using System;

//使背景变黑
public class BGAlphaTween : MonoBehaviour
{
    void Start()
    {

    }

    public void TweenAlpha()
    {
        float alpha = 0f;
        alpha = 0.3f;
        gameObject.GetComponent<CanvasGroup>().alpha = alpha;
        try
        {
            // Stops any running tween with the same name first, so repeated calls restart the fade
            // from 0.3; any exception from the stop is ignored.
            iTween.StopByName("upBGAlpha");
        }
        catch (Exception) { }
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", alpha,
            "name", "upBGAlpha",
            "to", 1,
            "time", 0.3f,
            "onupdate", "OnUpdateTween",
            "onupdatetarget", gameObject));
    }

    void OnUpdateTween(float value)
    {
        if (gameObject)
        {
            gameObject.GetComponent<CanvasGroup>().alpha = value;
        }
    }
}
