/*
 * Keeps a row of tab buttons in which each btns[i] has a twin, btnDisables[i], that is shown in
 * its place while i is the selected tab. Awake wires each button's click to OnClick and hides
 * every twin. OnClick swaps the clicked pair and restores all other pairs whose button is
 * interactable. selectIndex swaps only the given pair, and Reset shows every button again with
 * index 0. The two arrays are indexed together, so btnDisables needs at least as many entries as
 * btns.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnManager : MonoBehaviour
{
    [SerializeField] Button[] btns;
    [SerializeField] Button[] btnDisables;

    public int CurrIndex
    {
        get { return currindex; }
    }

    void Awake()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            addEvent(i);
        }
    }

    private int currindex;

    public void selectIndex(int index)
    {
        currindex = index;
        btns[index].gameObject.SetActive(false);
        btnDisables[index].gameObject.SetActive(true);
    }

    void addEvent(int index)
    {
        // index is a parameter of this call, so each listener captures its own value rather than a
        // shared loop counter.
        btns[index].onClick.AddListener(delegate { OnClick(index); });
        btnDisables[index].gameObject.SetActive(false);
    }
    /// <summary>
    /// 重置按钮状态
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < btns.Length; i++)
        {

            btns[i].gameObject.SetActive(true);
            btns[i].interactable = true;
            btnDisables[i].gameObject.SetActive(false);
            btnDisables[i].interactable = true;
        }
        currindex = 0;
    }
    private void OnClick(int index)
    {
        for (int i = 0; i < btns.Length; i++)
        {
            if (index == i)
            {
                if (btns[i].interactable)
                {
                    btns[i].gameObject.SetActive(false);
                    btnDisables[i].gameObject.SetActive(true);
                }
                currindex = index;
            }
            else
            {
                if (btns[i].interactable)
                {
                    btns[i].gameObject.SetActive(true);
                    btnDisables[i].gameObject.SetActive(false);
                }
            }
        }
    }
    void OnDestroy()
    {
        for (int i = 0; i < btns.Length; i++)
        {
            int id = i;
            btns[i].onClick.RemoveListener(delegate { OnClick(id); });
        }
    }
}
