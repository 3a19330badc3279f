/*
 * One sliding banner pairing two head icons. init picks background sprites by side type, loads
 * both heads from the icon/head bundle, parks the banner at the left and tweens it in after a
 * delay. When the tween completes it waits three seconds, fades the CanvasGroup by 0.1 every 0.1
 * seconds and destroys itself. ScrollDown shifts it 80 units lower to make room for newer banners.
 */
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RestraintShow : MonoBehaviour
{
    [SerializeField]
    private Image KeHead;

    [SerializeField]
    private Image keBg;

    [SerializeField]
    private Image ToKeHead;

    [SerializeField]
    private Image tokeBg;

    [SerializeField]
    private Image Bg;

    [SerializeField]
    private Image KeShow;

    /// <summary>
    /// At least seven sprites are needed: indices 0, 2, 4 and 6 for type 1, and 1, 3, 6 and 5 for
    /// any other type.
    /// </summary>
    [SerializeField]
    private Sprite[] imageArray;

    [SerializeField]
    private CanvasGroup cgroup;

    private RectTransform rect;

    /// <summary>
    /// Any type other than 1 uses the second sprite set. y lowers the start height as 180 - y; for
    /// example, y = 80 starts the banner at 100.
    /// </summary>
    public void init(int type = 1,string ke="",string toke="",float y=0)
    {
        if (type==1)
        {
            Bg.sprite = imageArray[0];
            KeShow.sprite = imageArray[2];
            keBg.sprite = imageArray[4];
            tokeBg.sprite = imageArray[6];
            tokeBg.SetNativeSize();
            keBg.SetNativeSize();
        }
        else
        {
            Bg.sprite = imageArray[1];
            KeShow.sprite = imageArray[3];
            keBg.sprite = imageArray[6];
            tokeBg.sprite = imageArray[5];
            tokeBg.SetNativeSize();
            keBg.SetNativeSize();
        }

        KeHead.sprite = LoadManager.GetBundleAsset<Sprite>("icon/head", ke);
        ToKeHead.sprite = LoadManager.GetBundleAsset<Sprite>("icon/head", toke);

        // The RectTransform is looked up on the first call only.
        if (rect == null)
        {
            rect = GetComponent<RectTransform>();
        }
        rect.anchoredPosition = new Vector2(-500, 180-y);
        // After a 1.2 s delay, moves local x to -240 over 1.5 s with InExpo easing, then schedules
        // the fade.
        rect.DOLocalMoveX(-240, 1.5f).SetEase(Ease.InExpo).SetDelay(1.2f).
            OnComplete(Complete);

    }

    private void Complete()
    {
        // KeepEnd first runs 3 s later and repeats every 0.1 s.
        InvokeRepeating("KeepEnd", 3, 0.1f);
    }

    private void KeepEnd()
    {
        // From alpha 1 it takes about ten steps, roughly one second, to reach 0; the repeat is
        // then cancelled and the banner destroyed.
        cgroup.alpha -= 0.1f;
        if (cgroup.alpha<=0)
        {
            CancelInvoke("KeepEnd");
            Destroy(gameObject);
        }
    }

    public void ScrollDown()
    {
        rect.DOLocalMoveY(rect.anchoredPosition.y - 80, 1f).SetEase(Ease.InExpo);
    }

    /// <summary>
    /// Unity calls a method named Reset when the component is reset in the editor; this restores
    /// full opacity and zeroes anchored x while keeping y.
    /// </summary>
    private void Reset()
    {
        cgroup.alpha = 1;
        if (rect != null)
        {
            rect.anchoredPosition = new Vector3(0, rect.anchoredPosition.y);
        }
    }
}
