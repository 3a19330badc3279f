/*
 * Runs a rename dialog. When shown, it loads the name-part and banned-word tables once and fills
 * the input with a random name that contains no banned word. On confirm it checks the name's
 * length and banned words, then sends Main.ResetName to the server. The reply is routed through
 * showTip, which maps codes to localized messages, opens an item purchase prompt for code 4, or,
 * for -1, runs the callback passed to Show. Show must be called first, because it stores that
 * callback and loads the tables that GetRankName and IsTextHasSensitiveKeyWord read.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class MissionResetName : MonoBehaviour
{
    [SerializeField]
    private InputField resetName;
    public GameObject resetBtn;
    public RectTransform rankBtn;
    /// <summary>
    /// Rows read from the name table. This stays null until the first Show, and its null check is
    /// what keeps the tables from being loaded twice.
    /// </summary>
    List<Base_name> names;
    /// <summary>
    /// Banned fragments. A name matches if any entry's fname occurs anywhere in it as a substring.
    /// </summary>
    List<Base_name_filter> filters;
    bool isInit;
    Action cb;

    /// <summary>
    /// Name parts gathered from the three columns of the name table, skipping cells equal to
    /// "none". The three lists can have different lengths, which are cached in nameCount1,
    /// nameCount2 and nameCount3.
    /// </summary>
    List<string> name1 = new List<string>();
    List<string> name2 = new List<string>();
    List<string> name3 = new List<string>();
    int nameCount1, nameCount2, nameCount3;

    void Awake()
    {
    }

    public void Show(Action _cb)
    {
        cb = _cb;
        init();
        gameObject.SetActive(true);
    }

    void init()
    {
        setShow(true);
        onClickRank(); //开始就随机一个
    }

    private void setShow(bool _isInit)
    {
        isInit = _isInit;
        // Tables are read only on the first call. Without this check, each Show would append every
        // name part to the lists again.
        if (names == null)
        {
            names = Singleton.Instance.DBH.SelectDB<Base_name>("base_name", string.Empty, string.Empty);
            filters = Singleton.Instance.DBH.SelectDB<Base_name_filter>("base_name_filter", string.Empty, string.Empty);
            SetNames();
        }
    }

    /// <summary>
    /// 组装角色名字
    /// 名字类型1替换3
    /// 名字类型2替换1 
    /// 每种类型分出主角或是公主
    /// </summary>
    private void SetNames()
    {
        int nameCount = names.Count;
        for (int i = 0; i < nameCount; i++)
        {
            if (!names[i].name1.Equals("none"))
                name1.Add(names[i].name1);
            if (!names[i].name2.Equals("none"))
                name2.Add(names[i].name2);
            if (!names[i].name3.Equals("none"))
                name3.Add(names[i].name3);
        }
        //主角1+主角3 2+公主3=3主角3 2+公主1=公主

        nameCount1 = name1.Count;
        nameCount2 = name2.Count;
        nameCount3 = name3.Count;
    }

    //只取一个
    private string GetRankName()
    {
        // Builds the name as a prefix plus a suffix. The prefix comes from name2 when roleId is
        // 1001 and from name3 otherwise; name1 always supplies the suffix. Each index comes from a
        // new Random seeded with a fresh Guid hash, and Next(0, n) gives 0 to n-1, so the chosen
        // lists must be non-empty or indexing throws.
        string name = string.Empty;
        //主角
        if (DataPort.user.data.roleId == 1001)
            name = name2[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount2)] + name1[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount1)];
        else
            name = name3[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount3)] + name1[new System.Random(Guid.NewGuid().GetHashCode()).Next(0, nameCount1)];
        return name;
    }

    private void setRankName(InputField _txt)
    {
        int nameCount = names.Count;

        string name = GetRankName();
        // Draws again until no banned fragment appears; the input text is written only once a name
        // passes.
        while (IsTextHasSensitiveKeyWord(name))
        {
            name = GetRankName();
        }

        _txt.text = name;
    }

    //过滤敏感词汇
    bool IsTextHasSensitiveKeyWord( string name )
    {
        bool bHas = false;

        int nFilterCount = filters.Count;
        for( int i = 0; i < nFilterCount; i++ )
        {
            if( -1 != name.IndexOf( filters[i].fname ) )    // filters[i].fname 可以为"测试"包含一个和多个字符串
            {
                bHas = true;
                break;
            }
        }

        return bHas;
    }

	// Check if the name is conform with the rules 
	bool checkFilters(InputField _txt)
	{
		bool checkData = true;
	    
        // Length bounds 3 to 20 are inclusive, as measured by Func.GetLength. Both checks always
        // run, so a name that is too short and also banned shows two tips.
        int length = Func.GetLength(_txt.text);

	    if (length < 3 || length > 20)
	    {
	        checkData = false;
            showTip(0);
	    }

	    if (IsTextHasSensitiveKeyWord(_txt.text))
	    {
	        checkData = false;
	        showTip(1);
	    }

		return checkData;
	}

	// Check the reset card  
	bool checkItem()
	{
		bool checkItem = true;
		if (false == isInit)
		{
		}

		return checkItem;
	}

    //随机生成武将名称
    public void onClickRank()
    {
        setRankName(resetName);
    }

    //取消
    public void onClickCancel()
    {
        DestroyDialog();
    }

    void DestroyDialog()
    {
        gameObject.SetActive(false);
    }

    //改名确定
    public void onClickSure()
    {
        //检验名称是否合格+检验道具
        if (checkItem() && checkFilters(resetName))
        {
            JsonData data = new JsonData();
            data["isInit"] = 1;
            data["rename"] = resetName.text;
            // The reply goes to CBHandler; nothing changes locally until then.
            SocketController.api("Main.ResetName", data, CBHandler, true);
        }
    }

    void CBHandler(JsonData obj)
    {
        // An error reply carries a numeric string that is parsed and used directly as a showTip
        // key. Codes 0 to 4 map to the cases below, and any other code shows a tip with empty
        // text.
        if (obj.Keys.Contains("ResetNameErr"))
        {
            showTip(int.Parse((string)obj["ResetNameErr"]));
        }
        else if (obj.Keys.Contains("rename"))
        {
            VelvaRaSDK.Instance.submitLogin(StarExtendDataInfo.Type_Tutorial, string.Empty);
            // showTip(-1) runs the callback given to Show before the dialog is hidden.
            showTip(-1);
            DestroyDialog();
            if (isInit)
            {
            }
        }
        else
        {
            showTip(3);
        }
    }

    void showTip(int key)
    {
        string tip = string.Empty;
        // Key -1 returns before ViewSys. Every other key ends with a system tip, including unknown
        // keys, which leave tip empty.
        switch (key)
        {
            case 0:
                tip = Language.Get(23102);
                break;
            case 1:
                tip = Language.Get(11026);//输入名字违法
                break;
            case 2:
                tip = Language.Get(11027);//未输入名字
                break;
            case 3:
                tip = Language.Get(11028);//改名请求服务器失败
                break;
            case 4:
                tip = Language.Get(11029);//改名道具不足
			// Besides the message, key 4 builds a purchase prompt for item 1044 from its item row
			// and its shop row. baseId ends up holding the shop id because that assignment comes
			// last.
			TipBuyVo vo = new TipBuyVo ();
			Base_item item = DataPort.item.ListBaseItem.Find (p => p.id == 1044);
			Base_shop shop = Singleton.Instance.DBH.SelectFirstDB<Base_shop> ("base_shop",string.Format("award='i_{0}'",1044),string.Empty); 
			vo.baseId = item.id;
			vo.name = item.name;
			vo.content = item.info;
			vo.currency = Currency.Spar;
			vo.originData = item;
                vo.baseId = shop.id;
			vo.price = shop.price;
			DataPort.tip.ViewBuy (vo);//购买道具
                break;
            case -1:
                if (null != cb)
                    cb();
                return;
        }
        DataPort.tip.ViewSys(tip, false);
    }
}
