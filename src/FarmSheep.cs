/*
 * Plays random idle animations for a sheep and chains them through public callbacks. Finishing EAT
 * or BLEATING sets a random count of EATING repeats; each EATING callback uses one, and when none
 * remain, a new random action is picked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FarmSheep : MonoBehaviour
{
    public const string EAT = "Idle1";
    public const string EATING = "Idle2";
    public const string BLEATING = "Idle3";

    [SerializeField]
    private Animator animator;

    private int eatingNum = 0;

    void Start()
    {
        randomAction(false);
    }

    public void eatingCallBack()
    {
        if (eatingNum > 0)
        {
            eatingNum--;
        }
        else
        {
            randomAction();
        }
    }

    public void eatCallBack()
    {
        randomEatingNum();
        setAction(EATING);
    }

    public void bleatingCallBack()
    {
        randomEatingNum();
        setAction(EATING);
    }

    private void randomEatingNum()
    {
        // Integer Range excludes the top value, so this gives 5 to 14 repeats.
        eatingNum = UnityEngine.Random.Range(5, 15);
    }

    /// <summary>
    /// Range(1, 3) returns 1 or 2. For 2, the first pick plays EATING and later picks play
    /// BLEATING.
    /// </summary>
    private void randomAction(bool _isFirst = true)
    {
        int _i = UnityEngine.Random.Range(1, 3);
        switch (_i)
        {
            case 1:
                setAction(EAT);
                break;
            case 2:
                if (!_isFirst)
                {
                    setAction(EATING);
                }
                else
                {
                    setAction(BLEATING);
                }
                break;
        }
    }

    private void setAction(string _action)
    {
        animator.Play(_action);
    }
}
