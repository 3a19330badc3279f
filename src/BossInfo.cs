using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss 血条：血量、霸体、名字
/// </summary>
public class BossInfo : BaseISingleton<BossInfo>
{
    public Text txtName;
    public Text txtHp;
    public Slider sliderHp;
    public Slider sliderHitRecover;

    private BossInfoVo vo;

    public static void Init(BossInfoVo vo, Transform parent)
    {
        GameObject prefab = LoadManager.GetBundleAsset<GameObject>("fight/ui", "BossInfo");
        GameObject go = prefab != null ? Instantiate(prefab) : new GameObject("BossInfo");
        go.transform.SetParent(parent, false);
        BossInfo info = go.GetComponent<BossInfo>();
        if (info == null)
            info = go.AddComponent<BossInfo>();
        info.vo = vo;
        if (info.txtName != null)
            info.txtName.text = vo.name;
        info.Show(vo.hp, vo.hitRecover);
    }

    public static void View(float hp, float hitRecover)
    {
        if (IsValid())
            I.Show(hp, hitRecover);
    }

    private void Show(float hp, float hitRecover)
    {
        if (vo == null)
            return;
        vo.hp = Mathf.Max(0, hp);
        vo.hitRecover = hitRecover;
        if (txtHp != null)
            txtHp.text = ((long)vo.hp).ToString() + "/" + ((long)vo.hpMax).ToString();
        if (sliderHp != null)
            sliderHp.value = vo.hpMax > 0 ? vo.hp / vo.hpMax : 0;
        if (sliderHitRecover != null)
            sliderHitRecover.value = hitRecover;
    }

    public void ViewHitRecover(bool isView)
    {
        if (sliderHitRecover != null)
            sliderHitRecover.gameObject.SetActive(isView);
    }

    public void ViewName(bool isView)
    {
        if (txtName != null)
            txtName.gameObject.SetActive(isView);
    }

    public void SetView(bool isView)
    {
        gameObject.SetActive(isView);
    }
}
