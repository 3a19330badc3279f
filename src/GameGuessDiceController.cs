/*
 * Animates one die and reports when the animation finishes. Play starts a named Animator state and
 * keeps an optional callback; Update polls layer 0 each frame and calls that callback with the
 * die's id once the state is 90% through; SetNum stops the animator and shows a single static face
 * object instead.
 */
using System;
using UnityEngine;

public class GameGuessDiceController : MonoBehaviour
{
    public int id;
    [SerializeField]
    GameObject[] ani_pic;
    [SerializeField]
    GameObject[] pic;
    [SerializeField]
    Animator ani;
    /// <summary>
    /// One-shot callback. Stop clears it, and Update clears it after calling it, so each Play fires
    /// it at most once.
    /// </summary>
    Action<int> AnimationComplete;

    string _currentStatus = "Idle";

    public void Play(string status, Action<int> onComplete = null)
    {
        // Stop clears any earlier callback, so a die whose animation is interrupted never reports
        // it.
        Stop();
        ani.enabled = true;
        _currentStatus = status;
        // Plays the state from normalized time 0 on layer 0, so replaying the same face starts it
        // over.
        ani.Play(_currentStatus, 0, 0);

        // Without a callback, the one Stop just cleared stays cleared, and Update does nothing.
        if (onComplete != null)
        {
            AnimationComplete = onComplete;
        }
    }
    /// <summary>
    /// Shows pic[num - 1], so SetNum(3) shows pic[2]. The default of 6 shows the last face when pic
    /// has six entries. A num outside the range of pic hides every face.
    /// </summary>
    public void SetNum(int num = 6)
    {
        ani.enabled = false;
        foreach (var obj in ani_pic)
        {
            obj.SetActive(false);
        }
        for (int i = 0; i < pic.Length; i++)
        {
            if (i == num - 1)
            {
                pic[i].SetActive(true);
            }
            else
            {
                pic[i].SetActive(false);
            }
        }
    }
    public void Stop()
    {
        _currentStatus = "Idle";
        ani.Play(_currentStatus);
        AnimationComplete = null;
    }

    void Update()
    {
        if (AnimationComplete == null)
        {
            return;
        }

        if (ani != null)
        {
            AnimatorStateInfo state = ani.GetCurrentAnimatorStateInfo(0);
            // The name check waits until the Animator has actually switched to the requested
            // state, so that leftover Idle progress does not fire the callback.
            if (state.IsName(_currentStatus))
            {
                if (state.normalizedTime >= 0.9f)
                {
                    AnimationComplete(id);
                    AnimationComplete = null;
                    // Clearing the status stops any later frame from matching this state again.
                    _currentStatus = string.Empty;
                }
            }
        }
    }
}
