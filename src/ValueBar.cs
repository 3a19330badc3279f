/*
 * Shows a value as a stack of numBarMax coloured bars, each worth valueMax divided by numBarMax.
 * The top bar's width shows the remainder, and a counter shows how many bars are left. Init sets
 * the maximum and the bar count and draws the bar full. Each later Reset redraws it for a new
 * value and can spawn pooled white strips that fade out over the lost width. Two extra bars,
 * HitRecover and SubInfo, tween their width to a value's fraction of a maximum. Awake must run
 * first because it caches the full widths that every draw scales against.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;

public class ValueBar : MonoBehaviour {

    private const float TIME_TWEEN = 0.8f;

    [SerializeField]
    private Image barCur;
    [SerializeField]
    private Image barBack;
    [SerializeField]
    private RectTransform barWhite;
    [SerializeField]
    public Sprite[] colors;
    [SerializeField]
    private Text txtNum;
    [SerializeField]
    private Transform tfFornt;
    [SerializeField]
    private Transform tfBack;
    private RectTransform rtBarCur;

    [SerializeField]
    private Image barHitRecover;

    private RectTransform rtBarHitRecover;

    private float maxWidthHitRecover;
    private float lastWidthHitReCover;
    private float valueHitRecover;
    private float valueMaxHitRecover;
    /// <summary>
    /// Static, so it is shared by every ValueBar. It is set when a recover starts and cleared when
    /// any tweenBar width tween completes.
    /// </summary>
    public  static bool isRecovering = false;
    /// <summary>
    /// Static first maximum seen by HitRecover. Once it is non-zero, later maxima are replaced by
    /// it; Awake resets it to 0.
    /// </summary>
    public  static float valueMaxHitRecoverInit = 0;


    [SerializeField]
    private GameObject SubInfoObject;

    [SerializeField]
    private Image barSubInfo;

    private RectTransform rtBarSubInfo;

    private float maxWidthSubInfo;

    private float lastWidthSubInfo;

    private float valueSubInfo;

    private float valueMaxSubInfo;

    [SerializeField]
    private Text textNumSubInfo;
    [SerializeField]
    private Text textNameSubInfo;
    private int last2Id;
    private int numBarCur;
    private int numBarMax;
    private float maxWidth;
    private float valueCur;
    private float valueMax;

    private int minTest = 0;
    private int maxTest = 0;

    /// <summary>
    /// Bar count at which IsBloodSub was last raised. Init starts it at the full count.
    /// </summary>
    private int BD1 = 0;

    /// <summary>
    /// Value of one bar; for example, valueMax 1000 over 4 bars gives 250.
    /// </summary>
    private float valueEach {
        get {
            return valueMax / numBarMax;
        }
    }

    private float widthCurBar;

    /// <summary>
    /// Clears the shared static recover state whenever any instance wakes. It also records each
    /// bar's designed width as its full width.
    /// </summary>
    void Awake() {
        isRecovering = false;
        valueMaxHitRecoverInit = 0;

        rtBarCur = barCur.transform.rectTransform();
        maxWidth = rtBarCur.sizeDelta.x;

        rtBarHitRecover = barHitRecover.transform.rectTransform();
        maxWidthHitRecover = rtBarHitRecover.sizeDelta.x;
        lastWidthHitReCover = maxWidthHitRecover;

        rtBarSubInfo = barSubInfo.transform.rectTransform();
        maxWidthSubInfo = rtBarSubInfo.sizeDelta.x;
        lastWidthSubInfo = maxWidthSubInfo;
    }

    /// <summary>
    /// Chooses the colour of the second-to-last bar. It starts at (numBarMax - 2) mod
    /// colors.Length. If that is the last colour, which the final bar uses, a random index is
    /// picked that is neither the last colour nor the one before it (wrapping when that is -1).
    /// Example: 5 colours and 6 bars give 4, the last colour, so the choice is among 0, 1 and 2.
    /// </summary>
    private void InitLast2Id() {
        last2Id = (numBarMax - 2) % colors.Length;
        if (last2Id == colors.Length - 1) {
            int n = last2Id - 1;
            if (n == -1) {
                n = colors.Length - 1;
            }
            List<int> list = new List<int>();
            for (int i = 0, max = colors.Length; i < max; i++) {
                if (i != n && i != colors.Length - 1) {
                    list.Add(i);
                }
            }
            if (list.Count > 0) {
                last2Id = list[UnityEngine.Random.Range(0, list.Count)];
            }
        }
    }

    /// <summary>
    /// Starts full: numBarCur and BD1 equal the bar count, Reset draws the maximum with no white
    /// strips, and the shared recover flag is cleared.
    /// </summary>
    public void Init(float _valueMax, int _numBarMax) {
        valueMax = _valueMax;
        numBarMax = numBarCur = _numBarMax;
        BD1 = _numBarMax;
        Reset(valueMax, false);
        InitLast2Id();
        isRecovering = false;
    }


    
    /// <summary>
    /// Counts the bars still showing: whole bars by integer division, plus one for a partly filled
    /// top bar. Example: with 1000 over 4 bars, 600 gives 2 whole bars plus one partial, so 3; 500
    /// divides exactly and stays 2. A value of 0 still counts 1 bar.
    /// </summary>
    private void SetCurNum() {
        if (valueCur != valueMax) {
            numBarCur = (int)(valueCur / valueEach);
        } else {
            numBarCur = numBarMax;
        }

        numBarCur = (valueCur == valueMax || valueCur % valueEach == 0 && valueCur != 0)  ? numBarCur:numBarCur + 1;

    }

    /// <summary>
    /// Picks the sprites for the top bar and the bar behind it. The colour follows how many bars
    /// are gone, (numBarMax - numBarCur) mod colors.Length, and the bar behind takes the next
    /// colour, wrapping to 0. Example: 5 colours, 10 bars and 7 left give 3 over 4. The last three
    /// bars are special: the last one uses the final colour with nothing behind it.
    /// </summary>
    private void SetBarImg() {
        int idCur = 0;
        int idBack = 0;

        if (numBarCur == 3) {
            idCur = (numBarMax - numBarCur) % colors.Length;
            idBack = last2Id;
        } else if (numBarCur == 2) {
            idCur = last2Id;
            idBack = colors.Length - 1;
        } else if (numBarCur == 1) {
            idCur = colors.Length - 1;
            idBack = -1;
        } else {
            idCur = (numBarMax - numBarCur) % colors.Length;
            idBack = (idCur + 1) >= colors.Length ? 0 : (idCur + 1);
        }
        SetBarImg(barCur, idCur);
        SetBarImg(barBack, idBack);
    }

    /// <summary>
    /// An id of -1 hides the image instead of assigning a sprite.
    /// </summary>
    private void SetBarImg(Image img, int id) {
        img.gameObject.SetActive(id == -1 ? false : true);
        if (id != -1) {
            img.sprite = colors[id];
        }
    }

    /// <summary>
    /// The top bar's fraction is the remainder within one bar, and an exact multiple or the maximum
    /// fills it. Example: 600 with 250 per bar gives 100/250 = 0.4 of maxWidth, while 500 gives 1.
    /// </summary>
    private void SetBarValue() {
        float value = valueCur % valueEach / valueEach;
        if ((valueCur % valueEach == 0 && valueCur != 0)|| valueCur == valueMax) {
            value = 1;
        }

        rtBarCur.sizeDelta = new Vector2(value * maxWidth, rtBarCur.sizeDelta.y);
    }

    /// <summary>
    /// Ignored while a recover is running. A recover starts when the previous value was at or below
    /// 0 (including the initial 0) and the new value equals mx; it then tweens over 2 seconds
    /// instead of TIME_TWEEN. The fraction uses the first recorded maximum and is clamped to 0..1,
    /// so 150 of 300 gives half the full width.
    /// </summary>
    public void HitRecover(float value,float mx) {

        if (isRecovering) {
            return;
        }

        if(valueHitRecover <= 0 && value == mx) {
            isRecovering = true;
        }



        valueMaxHitRecover = mx;

        if (valueMaxHitRecoverInit == 0) {
            valueMaxHitRecoverInit = mx;
        } else {
            valueMaxHitRecover = valueMaxHitRecoverInit;
        }

        valueHitRecover = value;

        float f = valueHitRecover / valueMaxHitRecover;
        if (f<0) {
            f = 0;
        }
        if (f > 1) {
            f = 1;
        }

        if (isRecovering) {
            tweenBar(rtBarHitRecover, barHitRecover, lastWidthHitReCover, f * maxWidthHitRecover,2);
        } else {
            tweenBar(rtBarHitRecover, barHitRecover, lastWidthHitReCover, f * maxWidthHitRecover, TIME_TWEEN);
        }
        

        lastWidthHitReCover = f * maxWidthHitRecover;


    }

    /// <summary>
    /// Hides the panel when either the value or the maximum is 0. Otherwise it shows the raw value
    /// as text and tweens the bar to value / mx, clamped to 0..1, starting from the last drawn
    /// width.
    /// </summary>
    public void SubInfo(float value, float mx,string name)
    {
        if(mx == 0 || value == 0)
        {
            SubInfoObject.SetActive(false);
            return;
        }
        SubInfoObject.SetActive(true);

        textNumSubInfo.text = "" + value ;


        valueMaxSubInfo = mx;


        valueSubInfo = value;
       

        float f = valueSubInfo / valueMaxSubInfo;
        if (f < 0) {
            f = 0;
        }
        if (f > 1) {
            f = 1;
        }

        tweenBar(rtBarSubInfo, barSubInfo, lastWidthSubInfo, f * maxWidthSubInfo, TIME_TWEEN);
        
        lastWidthSubInfo = f * maxWidthSubInfo;
    }

    /// <summary>
    /// Brings the bar to the front of its siblings and tweens its width from widthStart to widthEnd
    /// over dl seconds. A parallel tween raises the image alpha from 0.7 to 1 over the same time.
    /// Completing the width tween clears the static isRecovering flag, whichever bar it was run
    /// for.
    /// </summary>
    private void tweenBar(RectTransform rf, Image img, float widthStart, float widthEnd,float dl = TIME_TWEEN) {
        rf.SetAsLastSibling();
        rf.gameObject.SetActive(true);
        float width = widthStart;
        DOTween.To(() => width, x => {
            width = x;
        }, widthEnd, dl).OnUpdate(() => {
            rf.sizeDelta = new Vector2(width, rf.sizeDelta.y);
        }).OnComplete(() => {
            isRecovering = false;
        });

        float w = 0.7f;
        DOTween.To(() => w, x => {
            w = x;
        }, 1, dl).OnUpdate(() => {
            Color c = img.color;
            c.a = w;
            img.color = c;
        });
    }

    /// <summary>
    /// Takes a white strip from the pool and parents it behind or in front of the bar. It then
    /// tweens its width from widthStart to widthEnd while fading its alpha from 1 to 0, and returns
    /// the strip to the pool when the width tween completes.
    /// </summary>
    private void AddWhite(float widthStart, float widthEnd, bool back) {
        WhiteVo wVo = getWhite;
        wVo.rt.SetParent(back ? tfBack : tfFornt, false);
        wVo.rt.SetAsLastSibling();
        wVo.rt.gameObject.SetActive(true);
        wVo.rt.sizeDelta = new Vector2(rtBarCur.sizeDelta.x, rtBarCur.sizeDelta.y);
        float width = widthStart;
        DOTween.To(() => width, x => {
            width = x;
        }, widthEnd, TIME_TWEEN).OnUpdate(() => {
            wVo.rt.sizeDelta = new Vector2(width, wVo.rt.sizeDelta.y);
        }).OnComplete(() => {
            listPoolWhite.Add(wVo);
        });

        float w = 1;
        DOTween.To(() => w, x => {
            w = x;
        }, 0, TIME_TWEEN).OnUpdate(() => {
            Color c = wVo.img.color;
            c.a = w;
            wVo.img.color = c;
        });
    }

    private class WhiteVo {
        public RectTransform rt;

        public Image img;
        public WhiteVo(RectTransform rtf) {
            rt = rtf;
            img = rt.gameObject.GetComponent<Image>();
        }
    }

    private List<WhiteVo> listPoolWhite = new List<WhiteVo>();
    /// <summary>
    /// Reuses the oldest pooled strip first and instantiates a copy of barWhite only when the pool
    /// is empty.
    /// </summary>
    private WhiteVo getWhite {
        get {
            WhiteVo wVo;
            if (listPoolWhite.Count > 0) {
                wVo = listPoolWhite[0];
                listPoolWhite.RemoveAt(0);
            } else {
                wVo = new WhiteVo(Instantiate(barWhite));
            }
            return wVo;
        }
    }

    /// <summary>
    /// The value is clamped at 0 first. The old bar count and width are captured before redrawing
    /// so the strips can show the loss. If a bar was used up, a back strip shrinks from full width
    /// to the new width and a front strip shrinks from the old width to 0. Otherwise a single back
    /// strip goes from the old width to the new one.
    /// </summary>
    public void Reset(float value,bool white) {
        int nNum = numBarCur;
        valueCur = Mathf.Max(0, value);
        widthCurBar = rtBarCur.sizeDelta.x;
        SetCurNum();
        SetBarImg();
        SetBarValue();

        if (white) {
            float sNum = 0;
            float eNum = 0;
            if (nNum != numBarCur) {
                sNum = maxWidth;
            } else {
                sNum = widthCurBar;
            }
            eNum = rtBarCur.sizeDelta.x;
            AddWhite(sNum, eNum, true);
            if (nNum != numBarCur) {
                AddWhite(widthCurBar, 0, false);
            }
        }

        if (txtNum != null) {
            if (numBarCur > 1) {
                txtNum.text = "X" +numBarCur;
            } else {
                txtNum.text = string.Empty;
            }
            // Raised each time the count has dropped by at least GameInfo.BloodSubNum since the
            // last raise. With a step of 2 and 10 bars, it fires at 8 and then at 6. This check
            // runs only when txtNum is assigned.
            if(BD1-numBarCur >= GameInfo.BloodSubNum)
            {
                BD1 = numBarCur;
                GameInfo.IsBloodSub = true;
            }
        }
    }
}
