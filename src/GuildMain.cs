/*
 * Runs the guild main screen and exposes itself through a static instance used by the static
 * OpenUI. Awake sets that instance, enables money type 7 in the top bar and subscribes to guild
 * changes. OnDestroy undoes all three and also closes child views. Jump data taken in onBefoEnter
 * is consumed in Start, which opens the requested view and then fills the guild name and note.
 * OpenUI routes each view name to a parent container, closes competing game views, and gates the
 * guild fight views on a server flag and guild level.
 */
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class GuildMain : MonoBehaviour
{

	//单例
	public static GuildMain instance;

	/// <summary>
	/// Parent used by OpenUI for the boss, manito and guess views.
	/// </summary>
	[SerializeField] private Transform m_contNormal;
	[SerializeField] private Transform m_contTop;

	public Transform contNormal { get { return m_contNormal; } }
	public Transform contTop { get { return m_contTop; } }

	[SerializeField]
	private Text txt_name;
	[SerializeField]
	private Text txt_info;



	// Use this for initialization
	void Awake() {
		// OpenUI reads this; while it is null, OpenUI skips all routing and gating.
		instance = this;

		//上方工会钱
		MainTop.SetMoneyTypeDic(7);

		//数据改变事件
		DataPort.guild.onChangedUserGuild += updataUI;
	}

	//工会主界面跳转传入的数据
	GuildJumpVo jumpVo;
	void Start () {
		// jumpVo is read only here, so a jump takes effect only if onBefoEnter has stored it
		// before Start runs; the null parent lets OpenUI pick the container by name.
		if(jumpVo != null)
			OpenUI(jumpVo.viewName, null, jumpVo.data);
		updataUI();
	}

	//进入前调用
	public void onBefoEnter() {
		//接受工会界面跳转
		var jumpdata = UIViewPipeline.Get("GuildMain");
		if (jumpdata == null)
			return;
		// This is an exact type comparison, so an object of a subclass of GuildJumpVo is not
		// accepted.
		if (jumpdata.GetType() == typeof(GuildJumpVo))
		{
			jumpVo = jumpdata as GuildJumpVo;
		}
	}

	//更新界面
	void updataUI() {
		// With no guild, both texts are cleared rather than left showing the previous guild.
		if(DataPort.guild.userGuild != null) {
			txt_info.text = DataPort.guild.userGuild.note;
			txt_name.text = DataPort.guild.userGuild.name;
		} else {
			txt_info.text = string.Empty;
			txt_name.text = string.Empty;
		}
	}


	//界面进入后调用
	public void OnAfterEnter() {
		UpdateRedMessage();
	}

	//更新红点
	private void UpdateRedMessage ()
	{
		// Sub-paths are updated before the paths that contain them, and every listed path comes
		// before "guild", which is updated last.
		DataPort.redMessage.UpdateMessageByName("guild/game/battle/bating");
		DataPort.redMessage.UpdateMessageByName("guild/game/battle/empty");
		DataPort.redMessage.UpdateMessageByName("guild/game/battle");
		DataPort.redMessage.UpdateMessageByName("guild/member/apply");
		DataPort.redMessage.UpdateMessageByName("guild/member");
		DataPort.redMessage.UpdateMessageByName("guild/science");
		DataPort.redMessage.UpdateMessageByName("guild/info/sign");
		DataPort.redMessage.UpdateMessageByName("guild/info/box");
		DataPort.redMessage.UpdateMessageByName("guild/info");
		DataPort.redMessage.UpdateMessageByName("guild/game/guess");
        DataPort.redMessage.UpdateMessageByName("guild/game/mantio");
        DataPort.redMessage.UpdateMessageByName("guild/game/worldBoss");

		DataPort.redMessage.UpdateMessageByName("guild/game");
        DataPort.redMessage.UpdateMessageByName("guild/chat/gline");
		DataPort.redMessage.UpdateMessageByName("guild/chat");
		DataPort.redMessage.UpdateMessageByName("guild");
	}
	
    
	//按钮事件
	public void OnClickFloorBtn(string ViewName) {
		// Member opens through Guild_Member.Show and Chat through MainController directly. The
		// other listed names go through OpenUI for routing. Unknown names do nothing.
		switch(ViewName) {
		case ViewName_Guild.GuildMember:
				Guild_Member.Show(Guild_Member.Type_Manage);
			break;
		case ViewName_Guild.GuildPlay:
			OpenUI(ViewName_Guild.GuildPlay);
			break;
		case ViewName_Guild.GuildInformation:
				OpenUI(ViewName_Guild.GuildInformation);
			break;
		case ViewName_Guild.GuildScienceList:
				OpenUI(ViewName_Guild.GuildScienceList);
			break;
		case ViewName_Guild.Exchange:
				OpenUI(ViewName_Guild.Exchange, _data: new ExchangeOpenVO(Exchange.TYPE_Guild, true));
			break;
		case ViewName_Guild.Chat:
				MainController.OpenUI(ViewName_Chat.Chat, null, ChatJumpType.GUILD, true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// For the names handled below, the routing replaces any _parent the caller passed in.
	/// </summary>
	public static void OpenUI(string uiName, Transform _parent = null, object _data = null, bool isAdd = false) {
		if (instance != null) {
			switch(uiName) {
			case ViewName_Guild.GuildBoss:
				_parent = instance.contTop;
                // Opening the boss view closes the guess and manito views. Manito and guess also
                // close their own earlier copy, but the boss view does not.
                MainController.CloseUIToView(ViewName_Guild.GameGuess, true, true, false);
                MainController.CloseUIToView(ViewName_Guild.Manito, true, true, false);
                break;
            case ViewName_Guild.Manito:
                _parent = instance.contTop;
                MainController.CloseUIToView(ViewName_Guild.GuildBoss, true, true, false);
                MainController.CloseUIToView(ViewName_Guild.GameGuess, true, true, false);
                MainController.CloseUIToView(ViewName_Guild.Manito, true, true, false);
                break;
            case ViewName_Guild.GameGuess:
                _parent = instance.contTop;
                MainController.CloseUIToView(ViewName_Guild.GuildBoss, true, true, false);
                MainController.CloseUIToView(ViewName_Guild.GameGuess, true, true, false);
                MainController.CloseUIToView(ViewName_Guild.Manito, true, true, false);
                break;
			case ViewName_Guild.GuildInformation:
				case ViewName_Guild.GuildMember:
				case ViewName_Guild.GuildScienceList:
				case ViewName_Guild.GuildPlay:
				// These four views open in the front-top container rather than inside this screen.
				_parent = MainController.ContainerFrontTop.transform;
				break;
                //战胜工会界面
				case ViewName_Guild.GuildFightList:
				case ViewName_Guild.GuildFightMyTeam:
				case ViewName_Guild.GuildFightToFight:
				case ViewName_Guild.GuildFightGood:
				case ViewName_Guild.GuildFightRank:
				_parent = MainController.ContainerTop.transform;
				// guildFight 0 requires the guild level to reach openLv; -1 always blocks; any
				// other value opens without a level check. Example: level 3 with openLv 5 shows
				// tip 22015 and returns without opening.
				if(DataPort.BaseInit.guildFight == 0) {
					if(DataPort.guild.userGuild.lv < DataPort.guildFight.openLv) {
						DataPort.tip.ViewSys(Language.Get(22015));
						return ;
					}
				} else if(DataPort.BaseInit.guildFight == -1) {
					DataPort.tip.ViewSys(Language.Get(22015));
					return ;
				}
                    
			break;
			default :
				break;
			}
		}
		// A null parent is passed on as a null GameObject, leaving the container to
		// MainController.
		MainController.OpenUI(uiName, _parent != null ? _parent.gameObject : null, _data, isAdd);
	}

	
	// Update is called once per frame
	void Update () {

	}

	public void OnClickHelp() {

		DataPort.tip.ViewExplain(10);
	}

	/// <summary>
	/// Child views are closed before the main view itself.
	/// </summary>
	public void OnClickClose() { 
		onCloseOther();
		MainController.CloseUI(ViewName_Guild.GuildMain);
	}

	public void onCloseOther() {
        MainController.CloseUIToView(ViewName_Guild.Manito, true, true, false);
        MainController.CloseUIToView(ViewName_Guild.GuildBoss, true, true, false);
        MainController.CloseUIToView(ViewName_Guild.GuildMember, true, true, false);
		MainController.CloseUIToView(ViewName_Guild.GuildInformation, true, true, false);
		MainController.CloseUIToView(ViewName_Guild.GuildScienceList, true, true, false);
		MainController.CloseUIToView(ViewName_Guild.GuildBossReadyFight, true, true, false);
		MainController.CloseUIToView(ViewName_Guild.Formation, true, true, false);
		MainController.CloseUIToView(ViewName_Guild.GuildFightList, true, true, false);
		MainController.CloseUIToView(ViewName_Guild.GuildFightMyTeam, true, true, false);
		MainController.CloseUIToView(ViewName_Guild.GuildFightToFight, true, true, false);
		MainController.CloseUIToView(ViewName_Guild.GuildFightGood, true, true, false);
		MainController.CloseUIToView(ViewName_Guild.GuildFightRank, true, true, false);
	}


	/// <summary>
	/// Unsubscribing here stops guild changes from calling updataUI on a destroyed object. Clearing
	/// instance makes later OpenUI calls skip routing and gating.
	/// </summary>
	void OnDestroy() {
		DataPort.guild.onChangedUserGuild -= updataUI;
		onCloseOther();
		MainTop.SetMoneyTypeDic(7, false);
		instance = null;
	}
}
