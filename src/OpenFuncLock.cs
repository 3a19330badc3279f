/*
 * Lock overlay for a function that is not open yet. setData stores the table row, and updataUI
 * shows frame A when lockico is 0, frame B when it is 1 and neither when it is -1, then fills both
 * texts with the required level.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenFuncLock : MonoBehaviour
{
    /// <summary>
    /// 外框类型A
    /// </summary>
    [SerializeField]
    GameObject typeA;
    /// <summary>
    /// 外框类型B
    /// </summary>
    [SerializeField]
    GameObject typeB;
    /// <summary>
    /// 文本A
    /// </summary>
    [SerializeField]
    Text txt_typeA;
    /// <summary>
    /// 文本B
    /// </summary>
    [SerializeField]
    Text txt_typeB;

    Base_openFunc data;

    // Use this for initialization
    void Start()
    {

    }

    public void setData(Base_openFunc _data)
    {
        data = _data;
        updataUI();
    }

    public void updataUI()
    {
        if (data == null) return;
        if (data.lockico == -1)
        {
            typeA.gameObject.SetActive(false);
            typeB.gameObject.SetActive(false);
            return;
        }
        // Any lockico other than -1, 0 or 1 hides both frames but still fills the texts.
        typeA.gameObject.SetActive(data.lockico == 0);
        typeB.gameObject.SetActive(data.lockico == 1);

        txt_typeA.text = Language.Get(71, new string[] { data.lv.ToString() });
        txt_typeB.text = Language.Get(72, new string[] { data.lv.ToString() });
    }
}
