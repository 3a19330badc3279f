/// <summary>
/// Gathers fixed string keys, some directory paths and the rest view names, so callers refer to a
/// named member instead of repeating a literal. Every member except LOADER is a const, which the C#
/// compiler copies into each call site at build time. Changing one of these values therefore
/// reaches code in other assemblies only after they are recompiled. Each value is the exact string
/// callers receive, so its spelling and case carry over unchanged, and several values do not match
/// their constant's name.
/// </summary>
public class UIViewName
{
	/// <summary>
	/// Path with a forward slash and no trailing slash, so text joined onto it needs its own
	/// separator; "town/ui" + "x" gives "town/uix".
	/// </summary>
	public const string BUNDLE_DIR = "town/ui";

	/// <summary>
	/// The only directory constant ending in a slash, so a name appended directly forms a relative
	/// path: "bg/" + "x" gives "bg/x".
	/// </summary>
	public const string BUNDLE_BG_DIR = "bg/";

	public const string BUNDLE_SCENE_DIR = "town/scene";

	/// <summary>
	/// Differs from BUNDLE_SCENE_DIR only in its last segment, so the two are easy to swap by
	/// mistake.
	/// </summary>
	public const string BUNDLE_SCENE_REF = "town/sceneref";

	/// <summary>
	/// From here on, most values are the constant's name written in PascalCase; the entries noted
	/// below break that pattern.
	/// </summary>
	public const string MAIN = "Main";

	public const string ICON = "Icon";

	public const string FIGHT = "Fight";

	public const string BAG = "Bag";

	public const string FURNACE = "Furnace";

	public const string MAIL = "Mail";

	/// <summary>
	/// The value differs from the constant's name, so code that matches this view by string must
	/// use "Options".
	/// </summary>
	public const string SETTING = "Options";

	public const string NOTE = "Note";

	public const string TIP_BUY = "TipBuy";

	public const string TIP_DIALOG = "TipDialog";

	public const string TIP_GOTO = "TipGoto";

	public const string TIP_MENU = "TipMenu";

	public const string TIP_DIALOGTOP = "TipDialogTop";

	public const string TIP_SYS = "TipSys";

	public const string TIP_EQUIP = "TipEquip";

	public const string TIP_ITEM = "TipItem";

	public const string TIP_PET = "TipPet";

	public const string TIP_DRESS = "TipDress";

	public const string TIP_RIDE = "TipRide";

	public const string TIP_AWARDS_DROP = "TipAwardsDrop";

	public const string TIP_USEGET = "TipUseGet";

	public const string TIP_USERINFO = "TipUserInfo";

	public const string TIP_USERINFOCITY = "TipUserInfoCity";

	public const string TIP_INBAG = "TipInBag";

	public const string GETWAYTO = "GetWayTo";

	public const string TIP_BRIEF = "TipBrief";

	public const string TIP_FUNC_TRAILER = "TipFuncTrailer";

	/// <summary>
	/// The value starts with a lowercase letter, unlike the other Tip entries; an exact-match
	/// comparison depends on that case.
	/// </summary>
	public const string TIP_EQUIP_STONE_CONFIRM = "tipEquipStoneConfirm";

	public const string RESET_NAME = "ResetName";

	public const string CHAT = "Chat";

	public const string CHATWORLDSCROLL = "ChatworldScroll";

	public const string SOCIAL = "Social";

	public const string SOCIALSENDFLOWER = "SocialSendFlower";

	public const string SOCIALFLOWERRECORD = "SocialFlowerRecord";

	public const string LADDER = "Ladder";

	public const string LADDER_FIGHT_RECORD = "LadderFightRecord";

	public const string LADDER_INSTRUCTION = "LadderInstruction";

	/// <summary>
	/// Lowercase first letter in the value, unlike the other Ladder entries.
	/// </summary>
	public const string LADDER_PLAYER_INFO = "ladderPlayerInfo";

	public const string EXCHANGE = "Exchange";

	public const string GETWAYS = "Getways";

	public const string SELECTMAP = "SelectMap";

	public const string MISSION = "Mission";

	public const string TEAM = "Team";

	/// <summary>
	/// The value "ChouCardV2" bears no relation to the name CARD, so searching for one will not
	/// find the other.
	/// </summary>
	public const string CARD = "ChouCardV2";

	public const string FORGE = "Forge";

	public const string SELECTCOPY = "CopySelect";

	public const string COPYFRIEND_LIST = "CopyFriendList";

	public const string READY_FIGHTT = "ReadyFight";

	public const string READY_FIGHTTACTIV = "ReadyFightActiv";

	public const string READY_FIGHTTACTIV_BOAR = "ReadyFightActivBoar";

	public const string SIGN = "Sign";

	public const string CHANGEEQUIP = "ChangeEquip";

	public const string COMMON_CELL = "CommonCell";

	public const string HERO = "Hero";

	public const string HERO_UPGRADE = "HeroUpgrade";

	public const string HERO_UPGRADE_MAIN_ROLE = "HeroUpgradeMainRole";

	public const string HERO_UPGRADE_FOSTER = "HeroUpgradeFoster";

	public const string HERO_INFO = "HeroInfo";

	public const string FARM = "Farm";

	public const string HERO_UP_EXP = "HeroUpExp";

	public const string HERO_UP_PROPDETAIL = "HeroUpPropDetail";

	public const string HERO_UP_FOSTER_SUCCEED = "HeroUpFosterSucceed";

	public const string EQUIP_LIST = "EquipList";

	public const string EQUIP_UPGRADE = "EquipUpgrade";

	public const string EQUIP_UPGRADE_LV_SUCCEED = "EquipUpLvSucceed";

	public const string EQUIP_UPGRADE_LV_ONEKEY_SUCCEED = "EquipUpLvOneKeySucceed";

	public const string EQUIP_UPGRADE_REFINE_SUCCEED = "EquipUpRefineSucceed";

	public const string EQUIP_UPGRADE_REFINE_FAILED = "EquipUpRefineFailed";

	public const string BOUND_MOBILE = "BoundMobile";

	public const string ACTIV_DISC = "ActivTurnDisc";

	public const string SIGN_MTH_PANEL = "SignMthPanel";

	/// <summary>
	/// The value carries a suffix that the name MAID lacks.
	/// </summary>
	public const string MAID = "MaidLive2D";

	public const string CHARGE = "Charge";

	public const string VIP = "VIP";

	public const string RANKING = "Ranking";

	public const string GOLD_POINTING = "GoldPointing";

	public const string GUILD_MAIN = "GuildMain";

	public const string GUILD_LIST = "GuildList";

	/// <summary>
	/// The value is "GuildPlay", not a form of GUILD_PLAYLIST.
	/// </summary>
	public const string GUILD_PLAYLIST = "GuildPlay";

	public const string GUILD_CHANGE_ICON = "GuildChangeIcon";

	public const string GUILD_APPLY_INFO = "GuildApplyInfo";

	public const string GUILD_MEMBER = "GuildMember";

	public const string GUILD_INFORMATION = "GuildInformation";

	public const string GUILD_LOG = "GuildLog";

	public const string GUILD_FIGHTLIST = "GuildFightList";

	public const string GUILD_FIGHT_TEAM = "GuildFightMyTeam";

	public const string GUILD_FIGHT_TOFIGHT = "GuildFightToFight";

	public const string GUILD_FIGHT_GOOD = "GuildFightGood";

	public const string GUILD_FIGHT_RANK = "GuildFightRank";

	public const string GUILD_SCIENCE_LIST = "GuildScienceList";

	public const string GUILD_SCIENCE_LOG_LIST = "GuildScienceLogList";

	public const string GUILD_BOSS = "GuildBoss";

	public const string GUILD_BOSS_PRIZE_RANK = "GuildBossPrizeRank";

	public const string GUILD_BOSS_READY_FIGHT = "GuildBossReadyFight";

	/// <summary>
	/// The value has no Guild prefix, unlike the neighbouring guild entries, and the two entries
	/// after it follow the same form.
	/// </summary>
	public const string GUILD_GAME_GUESS = "GameGuess";

	public const string GUILD_GAME_GUESS_SUCCEED = "GameGuessSucceed";

	public const string GUILD_GAME_GUESS_LOSE = "GameGuessLose";

	public const string TIP_AWARDLIST = "TipAwardList";

	public const string TIP_TEAMLVUP = "TipTeamLvUp";

	public const string TIP_MATERIAL = "TipMaterial";

	public const string TIP_BLOCK = "TipBlock";

	public const string TIP_EXPLAIN = "TipExplain";

	public const string TIP_DO = "TipDo";

	public const string TIP_GET_RIDE = "TipGetRide";

	public const string DRESS_UP = "DressUp";

	public const string DRESS_UP_SAVE = "DressUpSave";

	public const string RIDE_DRESS_UP = "RideDressUp";

	public const string VIP_LV_UP_SUCCEED = "VIPLvUpSucceed";

	public const string CHOOSE_ROLE = "ChooseRole";

	public const string FIRST_RECHARGE = "FirstRecharge";

	/// <summary>
	/// Entirely lowercase value, while TIP_TITLE just below uses "TipTitle"; the two differ by more
	/// than a prefix.
	/// </summary>
	public const string TITLE = "title";

	public const string TIP_TITLE = "TipTitle";

	public const string TIP_OPEN_FUNC = "TipOpenFunc";

	public const string TIP_UP = "TipUp";

	public const string RAIDS = "Raids";

	/// <summary>
	/// The value ends in V2, which the name omits.
	/// </summary>
	public const string TIP_POWER_UP = "TipPowerUpV2";

	/// <summary>
	/// Same here: the value ends in V2 while the name does not.
	/// </summary>
	public const string NPCTALK = "NpcTalkV2";

	public const string TEACH = "Teach";

	public const string WEAKTIP = "WeakTip";

	public const string COPYACTIV = "CopyActivPanel";

	public const string COPYACTIV_LIST = "CopyActivList";

	/// <summary>
	/// The value mixes an underscore suffix into PascalCase and must be written exactly like this,
	/// as must COPYACTIV_DIG and COPYACTIV_LIST_DIG below.
	/// </summary>
	public const string COPYACTIV_LIST_BOAR = "CopyActivList_boar";

	public const string COPYACTIV_DIG = "CopyActiv_dig";

	public const string COPYACTIV_LIST_DIG = "CopyActivList_dig";

	public const string RAIDSTIP = "RaidsTip";

	/// <summary>
	/// The value "TowerPanel" does not contain COPYACTIV; the next entry likewise maps to
	/// "TowerFormation".
	/// </summary>
	public const string COPYACTIV_TOWER = "TowerPanel";

	public const string COPYACTIV_TOWERFORMAT = "TowerFormation";

	public const string ACTIVITY = "Activity";

	public const string ACTIVITYYY = "ActivityYY";

	public const string ACTIVITYCRAZY = "ActivityCrazy";

	public const string TIP_FORGE_DECOMPOSE_CONFIRM = "TipForgeDecomposeConfirm";

	public const string TIP_STONE_CONFIRM = "TipStoneConfirm";

	public const string EQUIP_MASTER = "EquipMaster";

	public const string EQUIPS_STONE = "EquipsStone";

	public const string EQUIPS_REFINE = "EquipsRefine";

	public const string EQUIPS_STRENGTHEN = "EquipsStrengthen";

	public const string RESET_HERO = "ResetHero";

	public const string TIPSELECTHERO = "TipSelectHero";

	public const string HEROPET = "HeroPet";

	public const string HEROPETPROPERTY = "HeroPetProperty";

	public const string HEROPETFOSTER = "HeroPetFoster";

	public const string HEROPETRUNEUPSUCCEED = "HeroPetRuneUpSucceed";

	public const string FORMATION = "Formation";

	public const string GULFTREASURE = "GulfTreasure";

	public const string GULFTREASURERANK = "GulfTreasureRank";

	public const string GULFTREASUREBACK = "GulfTreasureBack";

	public const string SUPEREQUIP = "SuperEquip";

	/// <summary>
	/// The name says FLOWER_RANK, but the value has a Tip prefix and the longer word "Ranking".
	/// </summary>
	public const string FLOWER_RANK = "TipFlowerRanking";

	public const string NOTICEACT = "NoticeAct";

	public const string WORLDBOSS = "WorldBoss";

	public const string WORLDBOSSHELP = "WorldBossHelp";

	public const string WORLDBOSSREADYFIGHT = "WorldBossReadyFight";

	public const string WORLDBOSSPRIZE = "WorldBossPrize";

	public const string MANITO = "Manito";

	public const string MANITOINS = "ManitoIns";

	public const string MANITOLUCKY = "ManitoLucky";

	public const string CARD_DRAW = "CardDraw";

	public const string TIP_DRAW_INFO = "TipDrawInfo";

	public const string MONSTER_CARD = "MonsterCard";

	public const string MONSTER_CARD_LIST = "MonsterCardList";

	public const string MONSTER_INFO = "MonsterInfo";

	public const string MONSTER_DISASSEMBLY = "MonsterDisassembly";

	public const string MONSTER_CHANGE = "MonsterChange";

	public const string MONSTER_GROUPPRO = "MonsterGroupPro";

	public const string TURNDISC_LIST = "TurnDiscList";

	/// <summary>
	/// This value and the next keep the underscore from their names, unlike the other entries.
	/// </summary>
	public const string GM_MANAGE = "GM_Manage";

	public const string GM_PARAMS = "GM_Params";

	public const string TIP_RIDE_HATCH_COMPLETE = "TipRideHatchComplete";

	public const string GUIDE_STRENGTHEN = "GuideStrengthen";

	public const string TIP_BUY_ACTION = "TipBuyAction";

	public const string TIP_BUY_SKILL_DIALOG = "TipBuySkillDialog";

	public const string TIP_LUCKY_GAME_AWARDS = "TipLuckyGameAwards";

	/// <summary>
	/// The name reads LUCK while the value reads Lucky, so searching by either spelling will not
	/// find the other.
	/// </summary>
	public const string TIP_LUCK_GAME_EXPLAIN = "TipLuckyGameExplain";

	public const string TIP_RIDE_BUY = "TipRideBuy";

	public const string POINT_SHOP = "PointShop";

	public const string CARD_SHOP = "CardShop";

	public const string ACTIVITY_SINGLE_SNATCH = "ActivitySingleSnatch";

	public const string RANKLIST_AWARD_INFO = "RankListAwardInfo";

	public const string TIP_EGG_AWARDS = "TipEggAwards";

	public const string ACTIVITYYY_EGG_GAME = "ActivityYYEggGame";

	public const string SUPER_EQUIP_UPGRADE_SUCCEED = "SuperEquipUpgradeSucceed";

	public const string SUPER_EQUIP_DISK_UPGRADE_FAILED = "SuperEquipDiskUpgradeFailed";

	/// <summary>
	/// static rather than const, so it is read at run time and can be reassigned while the program
	/// runs. A new value is also seen by other assemblies without recompiling them. It cannot be
	/// used where a constant expression is required, such as a switch case label.
	/// </summary>
	public static string LOADER = "loader";

	/// <summary>
	/// All members are const or static, so an instance holds nothing.
	/// </summary>
	public UIViewName()
	{
	}
}
