/*
 * Shows a skill name by spawning the SkillName prefab from the fight/ui bundle under parent and
 * destroying it after TIME_VIEW seconds.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 大招名提示：己方在左、敌方在右，显示一会儿后消失
/// </summary>
public static class SkillNameView
{
    public const float TIME_VIEW = 1.5f;

    public static void View(string skillName, PlayerSide side, float posY, Transform parent)
    {
        GameObject prefab = LoadManager.GetBundleAsset<GameObject>("fight/ui", "SkillName");
        // Without the prefab, nothing is shown.
        if (prefab == null)
            return;
        GameObject go = Object.Instantiate(prefab);
        go.transform.SetParent(parent, false);
        // The enemy side sits at x 300 and any other side at -300; y comes from the caller.
        go.transform.localPosition = new Vector3(side == PlayerSide.Enemy ? 300f : -300f, posY, 0);
        Text text = go.GetComponentInChildren<Text>();
        if (text != null)
            text.text = skillName;
        Object.Destroy(go, TIME_VIEW);
    }
}
