/*
 * Single on-screen message box with an optional confirm button. The message, callback and button
 * flag are static, so showTip stores them and then fills the instance, which is loaded from a
 * Resources prefab when none exists. closeUI destroys the panel and runs the callback afterwards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TipPanel : MonoBehaviour
{
    public Text infoText;
    public GameObject comfireBtn;
    static string infoStr;
    static bool isShowBtn = true;
    static System.Action func;

    public static TipPanel Instance
    {
        get
        {
            if (!_instance)
            {
                var res = Resources.Load<GameObject>("prefab/FuncModule/tipPanel");
                _instance = GameObject.Instantiate<GameObject>(res).GetComponent<TipPanel>();
            }
            return _instance;
        }
    }

    private static TipPanel _instance;

    public static void showTip(string info, System.Action _func = null, bool _isShowBtn = true)
    {
        infoStr = info;
        func = _func;
        isShowBtn = _isShowBtn;
        Instance.setPro();
    }

    void setPro()
    {
        infoText.text = infoStr;
        comfireBtn.SetActive(isShowBtn);
    }

    public void closeUI()
    {
        if (SoundManage.single)
        {
            SoundManage.single.PlaySoundEF(SoundManage.NAME_EF_CLICK);
        }
        // The callback is taken and the statics are cleared before it runs, so a showTip called
        // from inside it builds a fresh panel instead of reusing the one being destroyed.
        var f = func;
        func = null;
        _instance = null;
        GameObject.Destroy(gameObject);
        if(f !=null) f();
    }

}
