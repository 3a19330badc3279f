using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 野猪副本：野猪跑过的路程条
/// </summary>
public class BoarUIRoad : MonoBehaviour
{
    public static BoarUIRoad roarIU;

    public Slider sliderRoad;
    public Text txtRoad;

    void Awake()
    {
        roarIU = this;
    }

    void OnDestroy()
    {
        if (roarIU == this)
            roarIU = null;
    }

    /// <summary>
    /// 显示路程，跑完返回 true
    /// </summary>
    public bool SetRoad(float dis, float max)
    {
        float p = max > 0 ? Mathf.Clamp01(dis / max) : 1f;
        if (sliderRoad != null)
            sliderRoad.value = p;
        if (txtRoad != null)
            txtRoad.text = (int)(p * 100) + "%";
        return p >= 1f;
    }

    public void delete()
    {
        Destroy(gameObject);
    }
}
