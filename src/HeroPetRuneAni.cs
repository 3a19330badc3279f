/*
 * Plays a one-shot rune animation. Awake records each icon's start position and hides it. StarPlay
 * maps slot i to runeIdList[i], sets the sprite, and tweens the icon toward center while scaling
 * it to zero. A delayed Hide then restores every icon.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Rune rise animation: the icons of the used runes, one per slot, fly from their slots into the
/// centre and shrink away.
/// </summary>
public class HeroPetRuneAni : MonoBehaviour
{
    [SerializeField] private Image[] runeIcons;
    [SerializeField] private Transform center;
    [SerializeField] private float duration = 0.5f;

    private Vector3[] posInit;

    void Awake()
    {
        posInit = new Vector3[runeIcons.Length];
        for (int i = 0; i < runeIcons.Length; i++)
        {
            posInit[i] = runeIcons[i].transform.localPosition;
            runeIcons[i].gameObject.SetActive(false);
        }
    }

    public void StarPlay(List<int> runeIdList)
    {
        // A Hide still pending from an earlier play would otherwise hide this play's icons partway
        // through.
        CancelInvoke("Hide");
        for (int i = 0; i < runeIcons.Length; i++)
        {
            Transform tf = runeIcons[i].transform;
            // Stops tweens left over from a previous play before the position and scale are reset
            // below.
            tf.DOKill();
            // Slots past the end of the list, or with unknown ids, are hidden. For example, three
            // icons with ids {101, 205} animate slots 0 and 1 only.
            Base_rune baseRune = i < runeIdList.Count ? DataPort.rune.SelectFirstBase(runeIdList[i]) : null;
            if (baseRune == null)
            {
                runeIcons[i].gameObject.SetActive(false);
                continue;
            }
            runeIcons[i].sprite = LoadManager.GetBundleAsset<Sprite>("icon/rune", baseRune.urlPic);
            runeIcons[i].gameObject.SetActive(true);
            tf.localPosition = posInit[i];
            tf.localScale = Vector3.one;
            tf.DOLocalMove(center != null ? center.localPosition : Vector3.zero, duration);
            tf.DOScale(Vector3.zero, duration);
        }
        Invoke("Hide", duration);
    }

    void Hide()
    {
        for (int i = 0; i < runeIcons.Length; i++)
        {
            runeIcons[i].gameObject.SetActive(false);
            runeIcons[i].transform.localPosition = posInit[i];
            runeIcons[i].transform.localScale = Vector3.one;
        }
    }
}
