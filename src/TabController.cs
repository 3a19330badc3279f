/*
 * Each button's click calls OnSwitchTab with its own index, which makes that button unclickable,
 * every other one clickable again, then reports the index to clickCB; callers may also call
 * OnSwitchTab directly to pick a tab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of tab buttons. The chosen tab's button is not clickable; clickCB hears the index.
/// </summary>
public class TabController : MonoBehaviour
{
    public Button[] btnTabs;
    public LanguageLabel[] txtBtnTitle;
    public Action<int> clickCB;

    private int curIndex = -1;

    void Start()
    {
        for (int i = 0; i < btnTabs.Length; i++)
        {
            // Copied per iteration so each listener keeps its own button's index, not the loop's
            // final count.
            int index = i;
            btnTabs[i].onClick.AddListener(() => OnSwitchTab(index));
        }
    }

    public void OnSwitchTab(int index)
    {
        curIndex = index;
        for (int i = 0; i < btnTabs.Length; i++)
        {
            btnTabs[i].interactable = i != curIndex;
        }
        if (clickCB != null)
        {
            clickCB(index);
        }
    }

    /// <summary>
    /// Only shows or hides the button; the chosen tab stays as it is.
    /// </summary>
    public void show(int index)
    {
        btnTabs[index].gameObject.SetActive(true);
    }

    public void hide(int index)
    {
        btnTabs[index].gameObject.SetActive(false);
    }
}
