/*
 * A Unity component that, once Start runs, sends clicks on its serialized confirm and close
 * buttons to MakeSure and Close, which the button events invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ConversionCode : MonoBehaviour
{
    [SerializeField]
    Text txt_code;
    [SerializeField]
    Button btn_makeSure;
    [SerializeField]
    Button btn_close;

    protected void Reset()
    {

    }

    // Use this for initialization
    void Start()
    {
        btn_makeSure.onClick.AddListener(MakeSure);
        btn_close.onClick.AddListener(Close);
    }

    void MakeSure()
    {
    }

    public void Close()
    {
    }

    protected void OnDestroy()
    {

    }
}
