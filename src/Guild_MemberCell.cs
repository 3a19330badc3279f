/*
 * Fills one row of the guild member table and turns its buttons into guild requests. setData
 * stores the row data, the page type, the viewer's own member record and the duty-1 count;
 * updataUI then writes the texts and setUIstatus lays the row out for that page. On the manage
 * page, setJobBtnStatus picks which buttons show from the viewer's duty and the row's duty, and
 * stores a code per button. OnClickLeft and OnClickRight turn those codes into manageGuild or
 * exitGuild calls. Apply rows instead send an audit, and its reply goes to Guild_Member.instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using SimpleSQL;
using System;
using LitJson;

public class Guild_MemberCell : MonoBehaviour
{
    [SerializeField] Image bg_normal;
    [SerializeField] Image bg_main;
    [SerializeField] RectTransform txtCont;
    [SerializeField] Button btnLeft;        //左按钮
    [SerializeField] Button btnRight;       //右按钮
    [SerializeField] Button btnNo;          //拒绝按钮
    [SerializeField] Button btnYes;         //同意按钮
    [SerializeField] Text txtLeft;          //左按钮文字
    [SerializeField] Text txtRight;         //右按钮文字
    [SerializeField] Text txtNo;            //拒绝按钮文字
    [SerializeField] Text txtYes;           //同意按钮文字


    [SerializeField] GameObject btnsCont;
    [SerializeField] Text txt_name;
	[SerializeField] Text txt_info;			//管理界面：贡献度 活跃界面：今日积分 申请界面：战斗力
	[SerializeField] Text txt_offer;		//活跃界面：积分详情
    [SerializeField] Image imgLabel;		//标签图片
    [SerializeField] Sprite[] spriteLabel;	//标签数组

	Guild_ManageVo vo;
	int pageType;							//页面类型
	User_guild_member dataMy;				//公会成员的数据

    /// <summary>
    /// Anchored positions for the text block: posTxtRight on the member pages, posTxtLeft on the
    /// apply page, where the accept and refuse buttons show.
    /// </summary>
    Vector2 posTxtLeft = new Vector2(-24, 0);               //从左向右滑
    Vector2 posTxtRight = new Vector2(37.6f, 0);               //话向左滑


    /// <summary>
    /// Action codes from setJobBtnStatus. Right: 1 exitGuild, 2 manageGuild(1), 3 manageGuild(3).
    /// Left: 1 manageGuild(0), 2 manageGuild(2).
    /// </summary>
    int clickTypeLeft;
    int clickTypeRight;

    protected virtual void Start()
    {

    }
    //外面跳转进页面时调用
    public void OnBeforeEnter()
    {
       
    }
    /// <summary>
    /// Duty-1 count from Guild_Member, checked against the base_guild elders limit before a
    /// left-button promotion.
    /// </summary>
    int numZhangLao;
    //外面设置数据调用的接口
    public void setData(Guild_ManageVo _vo,int _pageType,User_guild_member _dataMy,int _numZhangLao)
    {
        numZhangLao = _numZhangLao;
        dataMy = _dataMy;
        vo = _vo;
        pageType = _pageType;
		updataUI ();
    }

    //更新界面
    void updataUI(){
        if(vo == null){
            return;
        }

        // The viewer's own row is drawn with the bg_main background.
        if(vo.uid == DataPort.user.data.uid){
            bg_normal.gameObject.SetActive(false);
            bg_main.gameObject.SetActive(true);
        }else{
            bg_normal.gameObject.SetActive(true);
            bg_main.gameObject.SetActive(false);
        }

        //名字和等级
        txt_name.text = vo.name +"  "+ Language.Get(23096)+vo.lv;

        //界面类型
		if(pageType == Guild_Member.Type_Manage){
			// Shows one fixed text when LoginDay is below 1, and a text with the day count from 1
			// up.
			int _day = vo.userMember.LoginDay();
            string _timeText = Language.Get(23118);
            if (_day >= 1){
                _timeText = Language.Get(23119, new string[] { _day.ToString() });
            }

			txt_info.text = Language.Get(23120)+vo.userMember.devote+" "+_timeText;
			// The sprite is indexed by duty, so spriteLabel needs an entry for every duty value in
			// use, 0 to 2 in this code.
			imgLabel.sprite = spriteLabel[vo.userMember.duty];
			imgLabel.SetNativeSize();
        }
		else if(pageType == Guild_Member.Type_Activ){
			//活跃度的类型显示
			txt_offer.text = Language.Get(23121)+vo.userMember.todayDevote;
			// The five active entries are read in a fixed order (Sign, Science, Guess, Worship,
			// Boss), each over its configured num, so active must hold at least five items.
			txt_info.text = Language.Get(23122)+vo.userMember.active[0]+"/"+DataPort.guild.GetActiveByType("Sign").num
				+" "+Language.Get(23123)+vo.userMember.active[1]+"/"+DataPort.guild.GetActiveByType("Science").num
				+" "+Language.Get(23124)+vo.userMember.active[2]+"/"+DataPort.guild.GetActiveByType("Guess").num
				+" "+Language.Get(23125)+vo.userMember.active[3]+"/"+DataPort.guild.GetActiveByType("Worship").num
				+" "+Language.Get(23126)+vo.userMember.active[4]+"/"+DataPort.guild.GetActiveByType("Boss").num;

			imgLabel.sprite = spriteLabel[vo.userMember.duty];
			imgLabel.SetNativeSize();
        }
        else if (pageType == Guild_Member.Type_Apply)
        {
            //申请类型显示
            txt_info.text = Language.Get(23127)+vo.fight;
        }
		// Apply rows carry no userMember, which is why the apply branch above only uses fight;
		// layout then runs for every page type.
		setUIstatus ();
    }

    //界面状态更新
	void setUIstatus(){
		if(pageType == Guild_Member.Type_Manage){
			// Member pages push the text block right, and the apply page pulls it left to make
			// room for the accept and refuse buttons.
			txtCont.anchoredPosition = new Vector2(posTxtRight.x,posTxtRight.y);
            btnNo.gameObject.SetActive(false);
		    btnYes.gameObject.SetActive(false);
			btnsCont.gameObject.SetActive(true);
			txt_offer.gameObject.SetActive(false);
			imgLabel.gameObject.SetActive(true);

            // On this page the left and right buttons are shown only through setJobBtnStatus.
            setJobBtnStatus();
        }
		else if(pageType == Guild_Member.Type_Activ){
			txtCont.anchoredPosition = new Vector2(posTxtRight.x,posTxtRight.y);
			// The activity page shows no buttons, only the points detail.
			btnsCont.gameObject.SetActive(false);
			txt_offer.gameObject.SetActive(true);
			imgLabel.gameObject.SetActive(true);
		}
        else if (pageType == Guild_Member.Type_Apply)
        {
		    txtCont.anchoredPosition = new Vector2(posTxtLeft.x,posTxtLeft.y);
            btnNo.gameObject.SetActive(true);
            btnYes.gameObject.SetActive(true);
            btnLeft.gameObject.SetActive(false);
			btnRight.gameObject.SetActive(false);
			btnsCont.gameObject.SetActive(true);
			txt_offer.gameObject.SetActive(false);
			imgLabel.gameObject.SetActive(false);
		}
	}

    //管理界面的按钮状态
    void setJobBtnStatus()
    {
        //管理页面的按钮状态
        if (dataMy.duty == 0)
        {
            //成员
            if (vo.userMember.uid == DataPort.user.data.uid && vo.userMember.duty == 0)
            {
                // A duty 0 viewer only gets an exit button, and only on its own row.
                btnLeft.gameObject.SetActive(false);
                btnRight.gameObject.SetActive(true);
                txtRight.text = Language.Get(23128);
                clickTypeRight = 1;

            }
            else
            {
                btnLeft.gameObject.SetActive(false);
                btnRight.gameObject.SetActive(false);
            }

        } 
        if(dataMy.duty == 1)
        {
            //长老
            if(vo.userMember.duty == 0){
                // A duty 1 viewer gets right code 3 on duty 0 rows and exit on its own row, and no
                // buttons on other duty 1 rows or the duty 2 row.
                btnLeft.gameObject.SetActive(false);
                btnRight.gameObject.SetActive(true);
                txtRight.text = Language.Get(23129);
                clickTypeRight = 3;
            }else if(vo.userMember.duty == 1){
                if(vo.userMember.uid == dataMy.uid){
                    //自己
                    btnLeft.gameObject.SetActive(false);
                    btnRight.gameObject.SetActive(true);
                    txtRight.text = Language.Get(23128);
                    clickTypeRight = 1;
                }else{
                    //其他
                    btnLeft.gameObject.SetActive(false);
                    btnRight.gameObject.SetActive(false);
                }
                
            }else if(vo.userMember.duty == 2){
                btnLeft.gameObject.SetActive(false);
                btnRight.gameObject.SetActive(false);
            }
        }
        else if (dataMy.duty == 2){
            //会长
            if(vo.userMember.duty == 0){
                // A duty 2 viewer gets both buttons on duty 0 rows (left 2, right 3) and on duty 1
                // rows (left 1, right 2).
                btnLeft.gameObject.SetActive(true);
                btnRight.gameObject.SetActive(true);
                txtLeft.text = Language.Get(23130);
                txtRight.text = Language.Get(23129);
                clickTypeLeft = 2;
                clickTypeRight = 3;
            }else if(vo.userMember.duty == 1){
                btnLeft.gameObject.SetActive(true);
                btnRight.gameObject.SetActive(true);
                txtLeft.text = Language.Get(23131);
                txtRight.text = Language.Get(23132);
                clickTypeLeft = 1;
                clickTypeRight = 2;
            }else if(vo.userMember.duty == 2){
                //自己
                btnLeft.gameObject.SetActive(false);
                // The duty 2 row is treated as the viewer's own, and exit is offered only when the
                // viewer is the guild's sole member.
                if(DataPort.guild.GetDataAllUserMember().Count == 1){
                    btnRight.gameObject.SetActive(true);
                    txtRight.text = Language.Get(23128);
                    clickTypeRight = 1;
                }else{
                    btnRight.gameObject.SetActive(false);
                }
            }
        }

    }

    //点击左按钮
    public void OnClickLeft(){
        if(clickTypeLeft == 1){
            //撤销长老
            if(vo.userMember.LoginDay() > 1){
                DataPort.tip.ViewSys(Language.Get(23133));
            }
            else{
                DataPort.tip.ViewAnswer(Language.Get(23134), delegate () {
                    manageGuild(0);
                }, null);
            }
        }else if(clickTypeLeft == 2){
            //提升长老
            Base_guild baseGuild = Singleton.Instance.DBH.SelectFirstDB<Base_guild>("base_guild","lv="+DataPort.guild.userGuild.lv,string.Empty);
            // Blocked once the duty-1 count reaches the level's elders limit, e.g. limit 3 and
            // count 3 shows the tip; with no base_guild row found, the request is sent unchecked.
            if(baseGuild != null && numZhangLao >= baseGuild.elders){
                DataPort.tip.ViewSys(Language.Get(23135));
            }else{
                manageGuild(2);
            }
        }
    }

    //点击右按钮
	public void OnClickRight(){
        if(clickTypeRight == 1){
            //自己退出公会
            if(dataMy.duty == 2 &&  DataPort.guild.GetDataAllUserMember().Count == 1){
                DataPort.tip.ViewAnswer(Language.Get(23136), delegate () {
                    exitGuild();
                }, null);
            }else{
                DataPort.tip.ViewAnswer(Language.Get(23137), delegate () {
                    exitGuild();
                }, null);
            }
            
        }else if(clickTypeRight == 2){
            //撤销长老
            manageGuild(1);
        }else if(clickTypeRight == 3){
            //提升长老
            if(vo.userMember.LoginDay() < 1){
                // Right code 3 asks for confirmation first when LoginDay is below 1, and otherwise
                // sends at once.
                DataPort.tip.ViewAnswer(Language.Get(23138), delegate () {
                    manageGuild(3);
                }, null);
            }else{
                manageGuild(3);
            }
        }
	}

    //管理工会
    void manageGuild(int _type){
		// Sends the action type with the guild id and the row's uid as fid; the reply is not
		// handled here.
		JsonData json = new JsonData();
		json["type"] = _type;
		json["gid"] = vo.userMember.gid;
		json["fid"] = vo.userMember.uid;


        SocketController.api("Guild.manageGuild", json, delegate(JsonData _p)
        {
        
        });
    }

    //退出公会
    void exitGuild(){
        JsonData json = new JsonData();
        json["gid"] = vo.userMember.gid;
        SocketController.api("Guild.exitGuild", json, delegate (JsonData _p)
        {
            // The local guild is deleted only when the reply has deletguild equal to 1; the panel
            // closes and the tip shows in every case.
            if (((IDictionary)_p).Contains("deletguild") && (int)_p["deletguild"] == 1)
            {
                DataPort.guild.DeleteGuild();
            }
            DataPort.guild.CloseGuildPanel();
            DataPort.tip.ViewSys(Language.Get(23139));

        });
    }

    //点击拒绝按钮
    public void OnClickNo(){
		toJava (0);
	}
    //点击同意按钮
    public void OnClickYes(){
		toJava (1);
	}
    //查看个人信息
    public void OnClickFriend(){
        // No profile opens for the viewer's own row.
        if (vo.uid == DataPort.user.data.uid) {
            return;
		}
        TipUserInfoVo tempVo = new TipUserInfoVo();
        tempVo.uid = vo.uid.ToString();
		DataPort.tip.ViewUserInfo(tempVo);
    }

	void toJava(int _type){
		JsonData json = new JsonData();
		// Audits this row's applicant: 1 accepts and 0 refuses. The uids in the reply are removed
		// from the panel's list, which needs Guild_Member.instance to still exist when the reply
		// arrives.
		json["fid"] = vo.uid;
		json["type"] = _type;
        SocketController.api("Guild.Audit", json, delegate(JsonData _p)
        {
            Guild_Member.instance.removeApply(_p);
        });
	}


    protected void OnDestroy()
    {

    }
}
