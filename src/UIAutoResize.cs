/*
 * Eases the RectTransform's size toward endSize every frame and snaps it back to initSize when
 * disabled, so each enable replays the growth.
 */
using UnityEngine;

public class UIAutoResize : MonoBehaviour
{
    public float speed = 7.5f;
    public Vector2 initSize;
    public Vector2 endSize;
    RectTransform rt;


    void Awake()
    {
        rt = GetComponent<RectTransform>();
    }
    

    //每帧插值以达到快速插值的效果，SizeDelta似乎不能使用Tween插
    void Update()
    {
        rt.sizeDelta = Vector2.Lerp(rt.sizeDelta,endSize,Time.deltaTime*speed);
    }

    void OnDisable()
    {
        rt.sizeDelta = initSize;
    }
}
