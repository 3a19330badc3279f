/*
 * Fills UI text with localized labels: Awake picks the asset bundle variant for the current
 * language, and each reload waits for the language kit to initialize before setting three Text
 * elements.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AssetBundles;

public class LangDemo : MonoBehaviour
{
    /// <summary>
    /// Needs at least three elements, since indexes 0 to 2 are written.
    /// </summary>
    public Text[] txt;

	void Awake()
    {
        AssetBundleManager.ActiveVariants = new string[] { LanguageKit.Lang };

        StartCoroutine(ReloadLang());
	}

    public void OnChangeLang(string lang)
    {
        LanguageKit.Lang = lang;
        StartCoroutine(ReloadLang());
    }

    IEnumerator ReloadLang()
    {
        yield return StartCoroutine(LanguageKit.Initialize());

        txt[0].text = LanguageKit.GetLabel("Login");
        txt[1].text = LanguageKit.GetLabel("Register");

        txt[2].font = LanguageKit.GetFont("UIButtonFont");
        txt[2].text = LanguageKit.GetLabel("Back");

    }
}
