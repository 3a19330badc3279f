/*
 * Animates an experience bar from startP to endP over time seconds in a coroutine. At the end it
 * shows lvUp if the level rose. LateUpdate keeps the bar at the role's x position.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗胜利后角色头顶的经验条：从战前经验涨到战后经验，升级时显示升级
/// </summary>
public class WinLevelShow : MonoBehaviour
{
    public Slider sliderExp;
    public Text txtLv;
    public GameObject lvUp;
    public float time = 1f;

    private RoleBase role;
    private float startP;
    private float endP;

    public void SetData(RoleBase role, float exp, float nextExp, float expMax, float nextExpMax, int lv, int nextLv)
    {
        this.role = role;
        // Level and progress fold into one number. Level 3 with 50 of 200 exp gives 3.25. A zero
        // expMax counts as no progress.
        startP = lv + (expMax > 0 ? exp / expMax : 0);
        endP = nextLv + (nextExpMax > 0 ? nextExp / nextExpMax : 0);
        // This clamp means the bar never runs backwards.
        if (endP < startP)
            endP = startP;
        if (lvUp != null)
            lvUp.SetActive(false);
        Show(startP);
        StopAllCoroutines();
        StartCoroutine(Play(nextLv > lv));
    }

    private IEnumerator Play(bool isLvUp)
    {
        float t = 0;
        while (t < time)
        {
            t += Time.deltaTime;
            Show(Mathf.Lerp(startP, endP, t / time));
            yield return null;
        }
        Show(endP);
        if (isLvUp && lvUp != null)
            lvUp.SetActive(true);
    }

    private void Show(float p)
    {
        // The integer part is the level and the rest is the slider value, so 4.6 shows Lv4 with
        // the slider at 0.6. A whole level shows the slider at 0, not 1.
        int lv = Mathf.FloorToInt(p);
        if (sliderExp != null)
            sliderExp.value = p - lv;
        if (txtLv != null)
            txtLv.text = "Lv" + lv;
    }

    void LateUpdate()
    {
        if (role != null)
        {
            Vector3 pos = transform.position;
            pos.x = role.transform.position.x;
            transform.position = pos;
        }
    }
}
