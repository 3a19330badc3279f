using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Record part of the gold pointing window: a first-use hint before any use today, otherwise one
/// row per use, newest first, with the spar paid, the gold got and its multiple.
/// </summary>
public class RecordGoldView : MonoBehaviour
{
    [SerializeField]
    private GameObject firstView;
    [SerializeField]
    private GameObject listView;
    [SerializeField]
    private Transform content;
    /// <summary>
    /// Row template with the children txtSpar, txtGold and txtMultiple.
    /// </summary>
    [SerializeField]
    private GameObject cellRes;

    private List<GameObject> cells = new List<GameObject>();

    void Awake()
    {
        cellRes.SetActive(false);
    }

    public void Show(GoldPointingModel.GoldenType type)
    {
        firstView.SetActive(type == GoldPointingModel.GoldenType.FIRST);
        listView.SetActive(type == GoldPointingModel.GoldenType.DEFAULT);
        if (type == GoldPointingModel.GoldenType.FIRST)
            return;

        List<User_gold_pointing> list = DataPort.goldPointting.GetAllUserGoldPoint();
        list.Sort((a, b) => b.timeStamp.CompareTo(a.timeStamp));
        for (int i = 0; i < list.Count; i++)
        {
            GameObject cell;
            if (i < cells.Count)
            {
                cell = cells[i];
            }
            else
            {
                cell = GameObject.Instantiate(cellRes);
                cell.transform.SetParent(content, false);
                cells.Add(cell);
            }
            cell.SetActive(true);
            cell.transform.Find("txtSpar").GetComponent<Text>().text = list[i].spar.ToString();
            cell.transform.Find("txtGold").GetComponent<Text>().text = list[i].gold.ToString();
            cell.transform.Find("txtMultiple").GetComponent<Text>().text = "x" + list[i].multiple;
        }
        for (int i = list.Count; i < cells.Count; i++)
        {
            cells[i].SetActive(false);
        }
    }
}
