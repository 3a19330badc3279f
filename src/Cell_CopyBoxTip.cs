/*
 * Shows or hides a marker for one chapter's star box: visible only when the chapter is open and
 * CopyBox.HasGetStarBox holds for the stored copy type. It redraws on every DataPort.starBox
 * change using the last type given to updataUI, starting with Base_copy.TYPE_MAIN, and
 * unsubscribes in OnDestroy.
 */
using UnityEngine;

public class Cell_CopyBoxTip : MonoBehaviour
{
    [SerializeField]
    int chapter;

    int copyType = Base_copy.TYPE_MAIN;

    void Awake()
    {
        DataPort.starBox.onValueChange += changeValue;
    }

    void changeValue(User_star_box obj)
    {
        updataUI(copyType);
    }

    public void updataUI(int _copyType)
    {
        copyType = _copyType;
        if (DataPort.copy.isOpenChapterID(chapter) == false)
        {
            gameObject.SetActive(false);
            return;
        }
        else if (CopyBox.HasGetStarBox(chapter, copyType) == true)
        {
            gameObject.SetActive(true);
            return;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        DataPort.starBox.onValueChange -= changeValue;
    }

}
