/*
 * Shows rune names over their slots. Awake stores each text's start position and hides it.
 * StarPlay fills slot i from runeIdList[i] and tweens it up by rise. Hide, invoked after duration,
 * hides and repositions all the texts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Rune rise text: the names of the used runes float up over their slots, then hide.
/// </summary>
public class HeroPetRuneTextAni : MonoBehaviour
{
    [SerializeField] private Text[] texts;
    [SerializeField] private float rise = 60f;
    [SerializeField] private float duration = 1f;

    private Vector3[] posInit;

    void Awake()
    {
        posInit = new Vector3[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            posInit[i] = texts[i].transform.localPosition;
            texts[i].gameObject.SetActive(false);
        }
    }

    public void StarPlay(List<int> runeIdList)
    {
        // Cancels an earlier play's Hide so it cannot cut this play short.
        CancelInvoke("Hide");
        for (int i = 0; i < texts.Length; i++)
        {
            Transform tf = texts[i].transform;
            tf.DOKill();
            Base_rune baseRune = i < runeIdList.Count ? DataPort.rune.SelectFirstBase(runeIdList[i]) : null;
            if (baseRune == null)
            {
                texts[i].gameObject.SetActive(false);
                continue;
            }
            texts[i].text = baseRune.name;
            texts[i].gameObject.SetActive(true);
            tf.localPosition = posInit[i];
            // Moves from the stored y rather than the current one, so repeated plays don't stack.
            // For example, y 20 with rise 60 ends at 80.
            tf.DOLocalMoveY(posInit[i].y + rise, duration);
        }
        Invoke("Hide", duration);
    }

    void Hide()
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].gameObject.SetActive(false);
            texts[i].transform.localPosition = posInit[i];
        }
    }
}
