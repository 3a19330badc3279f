/*
 * Drives the guild member panel, which has three tabs. The manage and activity tabs list every
 * guild member, and the apply tab lists pending join requests fetched from the server. Each tab
 * switch or member-change event runs updataUI, which rebuilds or re-sorts dataList, counts duty-1
 * members and reloads the TableView. The TableView delegates then read dataList and type_curr to
 * fill reused Guild_MemberCell rows. The static instance lets cells send audit replies back to
 * removeApply, so it is set in Awake and cleared in OnDestroy along with the event subscription.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using SimpleSQL;
using LitJson;

//***公会成员界面***
public class Guild_Member : MonoBehaviour
{
    [SerializeField] TableView tbView;
    [SerializeField] TabController tabCont;
    [SerializeField] GameObject btnFloor;
    [SerializeField] GameObject btnApply;
    [SerializeField] GameObject cellRes;
    [SerializeField] Text txt_member;

    /// <summary>
    /// Tab ids; they are passed to tabCont.OnSwitchTab and to each cell's setData, which picks its
    /// layout from them.
    /// </summary>
    public static int Type_Manage = 0;														//类型：管理页面
    public static int Type_Activ = 1;														//类型：活跃页面
    public static int Type_Apply = 2;														//类型：申请页面

	/// <summary>
	/// Rows shown by the table; on the manage and activity tabs it is rebuilt from member data, but
	/// on the apply tab it is filled only by toGetApply and trimmed by deleteApplyList.
	/// </summary>
	List<Guild_ManageVo> dataList = new List<Guild_ManageVo> ();                            //数据集合
	int type_curr;																			//当前的类型
	User_guild_member dataMy;																//公会成员的数据
    Base_guild baseGuild;                                                                   //公会等级配置
    public static Guild_Member instance;

    void Awake(){
        instance = this;
        // Any change to member data re-runs updataUI; the handler is removed again in OnDestroy.
        DataPort.guild.onValueChangedMember += changeMenber;
        AwakeView();
	}
    private void changeMenber(User_guild_member obj)
    {
        updataUI();
    }
    void Start()
    {
        updataUI();
    }

    //外面跳转进页面时调用
    public void OnBeforeEnter()
    {
        object _openType = UIViewPipeline.Get("GuildMember", false);
        if (_openType != null)
        {
            // The pipeline value must be a boxed int or this cast throws; with no value the panel
            // opens on the manage tab.
            type_curr = (int)_openType;
        }
        else
        {
            type_curr = Type_Manage;
        }
    }

    //唤醒视图
    void AwakeView(){
		// Row count follows dataList, so dataList has to be up to date before ReloadData is
		// called.
		tbView.delegateNumberOfCells = delegate(TableView t) {
			return dataList.Count;
		};

		tbView.delegateSizeOfIndex = delegate(TableView t, int i) {
			return 151f;
		};

		tbView.delegateIdentifierOfIndex = delegate(TableView t, int i) {
			return "M_Cell";
		};

		// Reuses a row the table hands back for index i when there is one, otherwise instantiates
		// cellRes; every row gets the current tab, the viewer's own member data and the duty-1
		// count.
		tbView.delegateTransformOfIndex = delegate(TableView t, int i) {
			RectTransform rectT = t.DequeueReusabelCell(i);
			if(rectT == null){
				rectT = Instantiate(cellRes).gameObject.GetComponent<RectTransform>();
			}

			Guild_MemberCell mbc = rectT.GetComponent<Guild_MemberCell>();
			if(mbc){
                mbc.setData(dataList[i], type_curr, dataMy, numZhangLao);
			}

			return rectT;
		};
	}

    /// <summary>
    /// Number of duty-1 members in dataList, recomputed on each updataUI and passed to cells, which
    /// compare it with the base_guild elders limit before a promotion.
    /// </summary>
    int numZhangLao;
    //更新视图
    void updataUI(){
        dataMy = DataPort.guild.GetMyMember();
        // Without the viewer's member record nothing is refreshed, so every later step can rely on
        // dataMy.
        if(dataMy == null){
            return;
        }

        if(dataMy.duty == 0){
            // Duty 0 viewers get no access to the apply tab.
            btnApply.gameObject.SetActive(false);           //会员没有申请列表
        }

        tabCont.OnSwitchTab(type_curr);

        // Re-queries base_guild only when there is no cached row or the guild level has changed
        // since the last lookup.
        if (baseGuild == null || baseGuild.lv != DataPort.guild.userGuild.lv)
        {
            baseGuild = Singleton.Instance.DBH.SelectFirstDB<Base_guild>("base_guild","lv="+DataPort.guild.userGuild.lv,string.Empty);
        }
        // Capacity is the level's max plus the count returned for the MEMBER science; e.g. 30
        // members, max 40 and 2 science entries show 30/42.
        txt_member.text = Language.Get(23116) + DataPort.guild.GetDataAllUserMember().Count + "/" + (baseGuild.max + DataPort.guild.userGuild.GetUserGuildScience(GuildScienceType.MEMBER).Count());

        if (type_curr == Type_Manage)
        {
            //管理页面
            dataList.Clear();
            btnFloor.gameObject.SetActive(false);
            List<User_guild_member> dataM = DataPort.guild.GetDataAllUserMember();
            for (int i = 0; i < dataM.Count;i++ ) {
                dataList.Add(new Guild_ManageVo(dataM[i]));
            }

            // Manage order: higher duty first, then mathB, highest first.
            dataList.Sort(sortManage);
        }
        else if (type_curr == Type_Activ)
        {
            //活跃页面
            dataList.Clear();
            btnFloor.gameObject.SetActive(false);

            List<User_guild_member> dataM = DataPort.guild.GetDataAllUserMember();
            for (int i = 0; i < dataM.Count; i++)
            {
                dataList.Add(new Guild_ManageVo(dataM[i]));
            }

            // Activity order ignores duty and sorts on mathB alone, highest first.
            dataList.Sort(sortActiv);
        }
        else
        {
            //申请页面
            btnFloor.gameObject.SetActive(true);

            // The apply tab keeps whatever toGetApply or deleteApplyList left in dataList and only
            // re-sorts it, oldest request first.
            dataList.Sort(softApply);
        }

        numZhangLao = 0;
        // Apply rows carry no userMember, so the duty-1 count is only taken on the member tabs.
        if(type_curr != Type_Apply){
            for (int i = 0; i < dataList.Count; i++)
            {
                if(dataList[i].userMember != null && dataList[i].userMember.duty == 1){
                    numZhangLao++;
                }
            }
        }


        tbView.ReloadData(-1,false);

        UpdateRedMessage();
	}

    void UpdateRedMessage()
    {
        DataPort.redMessage.UpdateMessageByName("guild/member/apply", null);
        DataPort.redMessage.UpdateMessageByName("guild/member", null);
        DataPort.redMessage.UpdateMessageByName("guild", null);
    }

    //管理按钮
    public void OnClickManage(){
		type_curr = Type_Manage;
		updataUI ();
	}
	//活跃按钮
	public void OnClickActiv(){
		type_curr = Type_Activ;
		updataUI ();
	}
	//申请按钮
	public void OnClickApply(){
		// The apply tab needs a server fetch rather than a direct refresh.
		type_curr = Type_Apply;
		toGetApply ();
	}

    //请求数据列表
    void toGetApply(){
        // Clearing and refreshing first shows an empty apply list while the request is pending,
        // and updataUI also reloads dataMy, whose gid the request needs.
        dataList.Clear();
        updataUI();
        JsonData json = new JsonData();
        json["gid"] = dataMy.gid;
        SocketController.api("Guild.applyMember",json,delegate(JsonData _p) {
            if(((IDictionary)_p).Contains("applylist")){
                //申请列表
                dataList.Clear();
                User_guild_apply apply = null;
                JsonData userlist = null;
                JsonData find = null;
                if(((IDictionary)_p).Contains("userlist")){
                    userlist = _p["userlist"];
                }
                // Each application is joined to its user entry by uid with a linear scan; setting
                // j to the count ends the scan at the first match.
                for (int i = 0; i < _p["applylist"].Count; i++)
                {
                    apply = new User_guild_apply(_p["applylist"][i]);
                    find = null;
                    if(userlist != null && userlist.IsArray){
                        for (int j = 0; j < userlist.Count; j++)
                        {
                            if(int.Parse(userlist[j]["uid"].ToString()) == apply.uid){
                                find = userlist[j];
                                j = userlist.Count;
                            }
                        }
                    }

                    // Applications with no matching user entry are dropped, since a row needs the
                    // name, level and fight from it.
                    if(find == null){
                        continue;
                    }
                    dataList.Add(new Guild_ManageVo(find,apply));
                }

                updataUI();
            }else{
                // Without an applylist the list stays empty from the clear done before the
                // request.
                updataUI();
            }
        });
	}

    //删除申请   {"deleteuid":"2,3","adduid":"8"}
    public void removeApply(JsonData jd)
	{
        // Audit replies only concern the apply list, so they are ignored on the other tabs.
        if(type_curr != Type_Apply){
            return;
        }

        // Uids under both deleteuid and adduid leave the apply list; e.g.
        // {"deleteuid":"2,3","adduid":"8"} removes uids 2, 3 and 8.
        if (((IDictionary)jd).Contains("deleteuid"))
		{
			string[] _list = jd["deleteuid"].ToString().ToArray(',');
			deleteApplyList(_list);
		}
		if (((IDictionary)jd).Contains("adduid"))
		{
			string[] _list = jd["adduid"].ToString().ToArray(',');
			deleteApplyList(_list);
		}
	}

	/// <summary>
	/// Compares each listed uid with every row as text; the index steps back after a removal so the
	/// row that slid into that place is checked too, which also removes duplicates.
	/// </summary>
	void deleteApplyList(string[] delete){
		for (int i = 0; i < delete.Length;i++ ) {
            for (int j = 0; j < dataList.Count;j++ ) {
				if(delete[i].Equals(dataList[j].uid.ToString())){
					dataList.RemoveAt(j);
                    j--;
				}
			}
		}
        updataUI();
	}

    //公会设置按钮
    public void OnClickSetting()
    {
        Guild_Setting.Show(MainController.ContainerFrontTop.transform);
    }

    //一键同意
    public void OnClickOneKeyYes(){
		toJava(1);
	}
    //一键拒绝
    public void OnClickOneKeyNo(){
		toJava(0);
	}

	/// <summary>
	/// Sends an audit with only a type and no fid, unlike the per-row audit in Guild_MemberCell; 1
	/// accepts and 0 refuses, and the uids listed in the reply are removed through removeApply.
	/// </summary>
	void toJava(int _type){
		JsonData json = new JsonData();
		json["type"] = _type;
        SocketController.api("Guild.Audit", json, delegate(JsonData _p)
        {
            removeApply(_p);
        });

	}

    //关闭按钮
    public void OnClickClose()
	{
        MainController.CloseUI("GuildMember");
	}
    
    //表示他的权力
	private int sortManage(Guild_ManageVo a,Guild_ManageVo b){
        // Higher duty sorts first and mathB breaks ties; rows on this tab always come from
        // members, so userMember is set.
        if (a.userMember.duty != b.userMember.duty)
        {
            return a.userMember.duty > b.userMember.duty ? -1 : 1;
        }
        if (mathB(a) > mathB(b))
        {
            return -1;
        }
        else if (mathB(a) < mathB(b))
        {
            return 1;
        }
        else { return 0; }
	}
    //排序方法
    private double mathA(Guild_ManageVo a)
    {
        return System.Convert.ToDouble(a.userMember.duty + "." + a.userMember.todayDevote + "" + a.fight);//职务，今日贡献，战力
    }

    //表示他的活跃
	private int sortActiv(Guild_ManageVo a,Guild_ManageVo b){
        if (mathB(a) > mathB(b))
        {
            return -1;
        }
        else if (mathB(a) < mathB(b))
        {
            return 1;
        }
        else { return 0; }
    }
    //排序方法
    private double mathB(Guild_ManageVo a)
    {
        // Joins todayDevote and fight as integer and fraction parts, e.g. 12 and 3400 give 12.34,
        // so today's contribution dominates and fight only compares by its digits as a decimal
        // fraction.
        return System.Convert.ToDouble(a.userMember.todayDevote + "." + a.fight);//今日贡献，战力
    }

	//表示申请单的时间--逻辑
	private int softApply(Guild_ManageVo a,Guild_ManageVo b){
		// Ascending by request time, so the earliest application comes first.
		if (a.time > b.time) {
			return 1;
        }
        else if (a.time < b.time) {
			return -1;
        }
        else { return 0; }
	}
    protected void OnDestroy()
    {
        instance = null;
        DataPort.guild.onValueChangedMember -= changeMenber;
    }

    //打开公会成员界面
    public static void Show(int _openType){
        User_guild_member data = DataPort.guild.GetMyMember();
        // Without a member record the viewer gets a tip and nothing opens.
        if(data == null){
            DataPort.tip.ViewSys(Language.Get(23117));
            return;
        }

        JsonData tData = new JsonData();
        tData["gid"] = data.gid;
        // Drops other cached member data before requesting the member list; the panel opens only
        // once the reply arrives, with the tab index as its argument.
        DataPort.guild.DeleteMenberOther();
        SocketController.api("Guild.guildMember", tData, delegate(JsonData p)
        {
            GuildMain.OpenUI("GuildMember", null, _openType);
        });

    }
}
