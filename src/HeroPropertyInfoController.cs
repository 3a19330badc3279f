/*
 * Fills eight labels for a pet's four stats: indexes 0 to 3 take hp, attack, physical defence and
 * magic defence, and indexes 4 to 7 take a second set of the same four. The three overloads differ
 * in source and format: two properties with a trimmed decimal, one fixed string for all eight
 * labels, or two properties inserted into text templates. languageLabel must hold at least eight
 * entries.
 */
using UnityEngine;

public class HeroPropertyInfoController : MonoBehaviour
{
    [SerializeField] private LanguageLabel[] languageLabel;

    /// <summary>
    /// 设置属性 a1及up 法术 a2及up 物防 a3及up 法防 a4及up
    /// </summary>
    /// <param name="property"></param>
    /// <param name="propertyUp"></param>
    public void UpdateUI (Property property, Property propertyUp)
    {
        languageLabel[0].text = property.hp.ToString("N0");
        languageLabel[1].text = property.attack.ToString("N0");
        languageLabel[2].text = property.pDef.ToString("N0");
        languageLabel[3].text = property.mDef.ToString("N0");

        // Drops the decimal when the tenths digit is zero: 12.04 becomes 120, so "12" is shown;
        // 12.5 becomes 125, so "12.5" is shown.
        int tempint = (int)(propertyUp.hp * 10);
        languageLabel[4].text = tempint % 10 == 0 ? propertyUp.hp.ToString("f0") : propertyUp.hp.ToString("f1");
        tempint = (int)(propertyUp.attack * 10);
        languageLabel[5].text = tempint % 10 == 0 ? propertyUp.attack.ToString("f0") : propertyUp.attack.ToString("f1");
        tempint = (int)(propertyUp.pDef * 10);
        languageLabel[6].text = tempint % 10 == 0 ? propertyUp.pDef.ToString("f0") : propertyUp.pDef.ToString("f1");
        tempint = (int)(propertyUp.mDef * 10);
        languageLabel[7].text = tempint % 10 == 0 ? propertyUp.mDef.ToString("f0") : propertyUp.mDef.ToString("f1");
    }

    /// <summary>
    /// Writes the same string into all eight labels.
    /// </summary>
    public void UpdateUI (string pro)
    {
        languageLabel[0].text = pro;
        languageLabel[1].text = pro;
        languageLabel[2].text = pro;
        languageLabel[3].text = pro;
        languageLabel[4].text = pro;
        languageLabel[5].text = pro;
        languageLabel[6].text = pro;
        languageLabel[7].text = pro;
    }

    /// <summary>
    /// Each template replaces its placeholder with the value. The defaults give the bare number,
    /// while a rep2 of "+{p2}" with hp 150 gives "+150".
    /// </summary>
    public void UpdateUIBy2Prop (Property p1, Property p2, string rep1 = "{p1}", string rep2 = "{p2}")
    {
        languageLabel[0].text = rep1.Replace("{p1}", p1.hp.ToString("N0"));
        languageLabel[1].text = rep1.Replace("{p1}", p1.attack.ToString("N0"));
        languageLabel[2].text = rep1.Replace("{p1}", p1.pDef.ToString("N0"));
        languageLabel[3].text = rep1.Replace("{p1}", p1.mDef.ToString("N0"));
        languageLabel[4].text = rep2.Replace("{p2}", p2.hp.ToString("N0"));
        languageLabel[5].text = rep2.Replace("{p2}", p2.attack.ToString("N0"));
        languageLabel[6].text = rep2.Replace("{p2}", p2.pDef.ToString("N0"));
        languageLabel[7].text = rep2.Replace("{p2}", p2.mDef.ToString("N0"));
    }
}
