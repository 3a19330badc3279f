/*
 * Shows a label, a money icon and a formatted number on a button, taken from a RichButtonVo. The
 * three UI parts are refreshed whenever the vo property is assigned or initData is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class RichButton : MonoBehaviour
{
    [SerializeField]
    private Text label;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Text num;

    private RichButtonVo _vo;
    public RichButtonVo vo
    {
        get
        {
            return _vo;
        }
        set
        {
            _vo = value;
            updateUI();
        }
    }

    /// <summary>
    /// The given vo is copied field by field into the held vo rather than stored.
    /// </summary>
    public void initData(RichButtonVo vo)
    {
        initData(vo.label, vo.icon, vo.num);
    }

    public void initData(string label, string icon, string num)
    {
        // An existing vo is reused and overwritten in place, so anything holding it sees the new
        // values.
        if (_vo == null)
        {
            _vo = new RichButtonVo();
        }

        _vo.label = label;
        _vo.icon = icon;
        _vo.num = num;

        updateUI();
    }

    private void updateUI()
    {
        label.text = _vo.label;
        icon.sprite = LoadManager.GetBundleAsset<Sprite>("icon/money", _vo.icon);
        num.text = Func.NumbStr2String(_vo.num, -1);
    }

    protected void OnDestroy()
    {
        icon.sprite = null;
        _vo = null;
    }
}

public class RichButtonVo
{
    public string label;
    public string icon;
    public string num;

    /// <summary>
    /// A new vo starts with a label made of a space followed by the text Language.Get returns for
    /// 152, until initData overwrites it.
    /// </summary>
    public RichButtonVo()
    {
        label = " " + Language.Get(152, null, '#');
    }
}
