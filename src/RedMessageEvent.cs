/// <summary>
/// Defines the string keys for red-dot notices as constants, grouped by game feature. Each key is a
/// slash-separated path, and many longer keys extend a shorter one in the same group, as card/hero
/// extends card. Because they are const, their values are inlined into any code that uses them, so
/// changing a value means rebuilding that code.
/// </summary>
public class RedMessageEvent
{
	/// <summary>
	/// menu/mail begins with the menu key defined below, while the farm key has no menu segment
	/// despite its MENU_ prefix.
	/// </summary>
	public const string MENU_MAIL = "menu/mail";
	public const string VIP = "vip";
	public const string MENU_FARM = "farm";
	public const string MENU = "menu";
	//任务
	public const string MISSION = "mission";
	//普通任务
	public const string MISSION_NORMAL = "mission/normal";
	//每日任务
	public const string MISSION_TODAY = "mission/today";

	//社交
	public const string MENU_SOCIAL = "menu/social";
	/// <summary>
	/// The social keys below all start with menu/social, one level under MENU_SOCIAL.
	/// </summary>
	public const string MENU_SOCIAL_NOTICE = "menu/social/notice";
	public const string MENU_SOCIAL_MAKE_FRIEND = "menu/social/makeFriend";
	public const string MENU_SOCIAL_REQUEST = "menu/social/request";
	public const string MENU_SOCIAL_ONEKEY_SEND = "menu/social/oneKeySend";
	//头衔
	public const string MENU_TITLE_FLOWER = "menu/title/flower";

	//商店
	public const string SHOP = "shop";
	/// <summary>
	/// Both shop keys add one segment to SHOP; SHOP_LADDER begins with shop, not with the ladder
	/// segment that LADDER_RECORD uses.
	/// </summary>
	public const string SHOP_SILVER = "shop/silver";
	public const string SHOP_LADDER = "shop/ladder";

	//卡牌
	public const string CARD = "card";
	/// <summary>
	/// The hero and equip keys add one segment to CARD, as do CARD_DRAW and CARD_TIME further down.
	/// </summary>
	public const string CARD_HERO = "card/hero";
	public const string CARD_EQUIP = "card/equip";

	//镜中幻影
	public const string LADDER_RECORD = "ladder/record";

	//角色
	public const string ROLE = "role";
	public const string ROLE_ONE_EQUIP = "role/oneEquip";
	/// <summary>
	/// The value role/oneStrengthen does not extend role/oneEquip; both add a single segment to
	/// role.
	/// </summary>
	public const string ROLE_ONE_EQUIP_STRENGTHEN = "role/oneStrengthen";
	public const string ROLE_PROPERTY = "role/property";
	/// <summary>
	/// The title and grow keys sit two levels under role, extending role/property.
	/// </summary>
	public const string ROLE_PROPERTY_TITLE = "role/property/title";
	public const string ROLE_PROPERTY_GROW = "role/property/grow";
	/// <summary>
	/// MENU_TITLE is listed among the role keys, but its value begins with menu, and
	/// menu/title/flower above extends it.
	/// </summary>
	public const string MENU_TITLE = "menu/title";

	//装备系统
	public const string ROLE_EQUIP = "role/equip";
	/// <summary>
	/// Strengthen, refine and stone extend role/equip, which itself extends role.
	/// </summary>
	public const string ROLE_EQUIP_STRENGTHEN = "role/equip/strengthen";
	public const string ROLE_EQUIP_REFINE = "role/equip/refine";
	public const string ROLE_EQUIP_STONE = "role/equip/stone";

	//技能系统
	public const string ROLE_UPGRADE_SKILL = "role/upgradeSkill";
	/// <summary>
	/// Study and time extend role/upgradeSkill.
	/// </summary>
	public const string ROLE_UPGRADE_SKILL_STUDY = "role/upgradeSkill/study";
	public const string ROLE_UPGRADE_SKILL_TIME = "role/upgradeSkill/time";

	//推荐装备
	public const string ROLE_RECOMMON_EQUIP = "role/recommonEquip";


	//英雄
	public const string HERO = "hero";
	/// <summary>
	/// All five hero keys add one segment to HERO.
	/// </summary>
	public const string HERO_ADD_FIGHT_POWER = "hero/addFightPower";
	public const string HERO_CALL = "hero/call";
	public const string HERO_RUNE = "hero/rune";
	public const string HERO_SKILL = "hero/skill";
	public const string HERO_GOD = "hero/god";

	//背包
	public const string ROLE_BAG = "role/bag";
	public const string ROLE_BAG_CARD = "role/bag/card";
	public const string ROLE_BAG_MATERIAL = "role/bag/material";
    /// <summary>
    /// ROLE_BAG_CARD_CALL is four segments deep and extends role/bag/card.
    /// </summary>
    public const string ROLE_BAG_CARD_CALL = "role/bag/card/call";

	
	//副本活动
	public const string COPY_ACT = "copyAct";
	//竞技场
	public const string COPY_ACT_LADDER = "copyAct/ladder";
	//哥布林
	public const string COPY_ACT_GOBLIN = "copyAct/goblin";
	//魔法愚人
	public const string COPY_ACT_MAGIC = "copyAct/magic";
	//休闲乐园
	public const string COPY_ACT_THEREST = "copyAct/therest";
	//工头野猪
	public const string COPY_ACT_BOAR = "copyAct/boar";
	//罪恶之塔
	public const string COPY_ACT_TOWER = "copyAct/tower";
	//宝箱幸运兔
	public const string COPY_ACT_CHEST = "copyAct/chest";
    /// <summary>
    /// The sweep key extends copyAct/tower even though it is placed among the other copy activity
    /// keys.
    /// </summary>
    public const string COPY_ACT_TOWER_SWEEP = "copyAct/tower/sweep";
	// 怪物乱入
    public const string COPY_ACT_MOSTER = "copyAct/moster";
	//可领取的新手_罪恶塔奖励
	public const string COPY_ACT_TOWER_GET_WEEK = "copyAct/tower/getWeek";
	/// <summary>
	/// This key is four segments deep and extends COPY_ACT_TOWER_GET_WEEK.
	/// </summary>
	public const string COPY_ACT_TOWER_GET_WEEK_AWARDS = "copyAct/tower/getWeek/awards";
	//世界Boss
	public const string COPY_ACT_WORLD_BOSS = "copyAct/worldBoss";
	//报名预备
	public const string COPY_ACT_WORLD_BOSS_APPLY = "copyAct/worldBoss/apply";
	//预备状态的Boss
	public const string COPY_ACT_WORLD_BOSS_APPLY_BATTLE = "copyAct/worldBoss/apply/battle";
	/// <summary>
	/// Battle and record both extend copyAct/worldBoss/apply, so the world boss keys form three
	/// levels below copyAct.
	/// </summary>
	public const string COPY_ACT_WORLD_BOSS_APPLY_RECORD = "copyAct/worldBoss/apply/record";
    //世界对战次数
	public const string COPY_ACT_WORLD_BOSS_TIMES = "copyAct/worldBoss/times";


	//活动
	public const string ACTIVITY = "activity";
	//新活动
	public const string ACTIVITY_NEW = "activity/new";
    //新限时活动
    public const string ACTIVITY_NEW_LIMIT_TIME_ACTIVITY = "activity/new/limitTimeActivity";
    /// <summary>
    /// 累计签到
    /// </summary>
	public const string ACTIVITY_NEW_SERVER_SIGN = "activity/new/serverSign";
    /// <summary>
    /// 每日签到
    /// </summary>
    public const string ACTIVITY_PLAN_SIGN = "activity/plan/daySign";
    /// <summary>
    /// ACTIVITY_PLAN_EGG and ACTIVITY_PLAN_SIGN extend activity/plan, defined further down as
    /// ACTIVITY_PLAN, rather than activity/new.
    /// </summary>
    public const string ACTIVITY_PLAN_EGG = "activity/plan/egg";
    /// <summary>
    /// 累采集
    /// </summary>
    public const string ACTIVITY_NEW_ADD_CHARGE = "activity/new/addCharge";
    /// <summary>
    /// 累消费
    /// </summary>
    public const string ACTIVITY_NEW_ADD_COST = "activity/new/addCost";
    /// <summary>
    /// 红包银行
    /// </summary>
    public const string ACTIVITY_NEW_LUCK_MONEY_BANK = "activity/new/luckMoney";
    /// <summary>
    /// 战力礼包
    /// </summary>
    public const string ACTIVITY_NEW_POWER_GIFT = "activity/new/powerGift";
    /// <summary>
    /// 限时购活动
    /// </summary>
    public const string ACTIVITY_NEW_LIMIT_BUY = "activity/new/limitBuy";
    /// <summary>
    /// 1元礼包
    /// </summary>
    public const string ACTIVITY_NEW_ONE_PIECE_BUY = "activity/new/onePieceBuy";
    /// <summary>
    /// 聚宝盆
    /// </summary>
    public const string ACTIVITY_NEW_MONEY_BOWL = "activity/new/moneyBowl";
    /// <summary>
    /// 冲榜奖励
    /// </summary>
    public const string ACTIVITY_NEW_RANKLIST = "activity/new/rankList";
    /// <summary>
    /// 寻宝
    /// </summary>
    public const string ACTIVITY_NEW_PUZZLE = "activity/new/puzzle";
    /// <summary>
    /// 首充
    /// </summary>
    public const string ACTIVITY_FIRST_CHARGE = "activity/firstCharge";

	//聊天
	public const string CHAT = "chat";
	/// <summary>
	/// The three chat channel keys extend chat, as do CHAT_GUILD_BOSS and CHAT_GUILD.
	/// </summary>
	public const string CHAT_NOTICE = "chat/notice";
	public const string CHAT_SYS = "chat/sys";
	public const string CHAT_PRIVATE = "chat/private";
	//公会Boss对战次数
	public const string CHAT_GUILD_BOSS = "chat/guildBoss";

	//女仆总管红点
	public const string MENU_MAID = "menu/maid";
	/// <summary>
	/// ROLE_MAID puts the maid segment under role, separate from MENU_MAID and the top-level MAID
	/// key.
	/// </summary>
	public const string ROLE_MAID = "role/maid";

	//女仆总管
	//打造
	public const string MAID = "maid";
	/// <summary>
	/// These keys extend maid directly; the value of MAID_FREE_FOR_GIFT is maid/forGift, which has
	/// no free segment even though the name does.
	/// </summary>
	public const string MAID_NEW = "maid/new";
	public const string MAID_FREE_SUPER_GIFT = "maid/freeSuperGift";
	public const string MAID_FREE_HIGH_GIFT = "maid/freeHighGift";
	public const string MAID_FREE_FOR_GIFT = "maid/forGift";
	//外出
	public const string MAID_OUT = "maid/out";// 1级tab
	public const string MAID_OUT_ONEKEY = "maid/out/onekey";//一键按钮
	public const string MAID_OUT_RECORD = "maid/out/record";//记录按钮
	public const string MAID_OUT_GET_AWARD = "maid/out/getAward";//领取按钮

	public const string ALL = "all";

	//社交中总红点
	public const string MENU_SOICAL_NUM = "menu/social/num";
	//献花红点
	public const string MENU_SOCIAL_FLOWER_RECORD = "menu/social/flowerRecord";
	/// <summary>
	/// The two page keys and the week award key extend menu/social/flowerRecord, and the get key
	/// goes one level deeper, under weekAward.
	/// </summary>
	public const string MENU_SOCIAL_FLOWER_RECORD_PAGE_1 = "menu/social/flowerRecord/page1";
	public const string MENU_SOCIAL_FLOWER_RECORD_PAGE_99 = "menu/social/flowerRecord/page99";
	public const string MENU_SOCIAL_FLOWER_RECORD_WEEK_AWARD = "menu/social/flowerRecord/weekAward";
	public const string MENU_SOCIAL_FLOWER_RECORD_WEEK_AWARD_GET = "menu/social/flowerRecord/weekAward/get";

	//公会战红点
	//空地
	public const string GUILD_GAME_BATTLE_EMPTY = "guild/game/battle/empty";
	//对战
	public const string GUILD_GAME_BATTLE_BATING = "guild/game/battle/bating";
	/// <summary>
	/// GUILD_GAME_BATTLE is the prefix of the empty and bating keys listed above it, and it extends
	/// guild/game.
	/// </summary>
	public const string GUILD_GAME_BATTLE = "guild/game/battle";
	//公会Boss
	public const string GUILD_GAME_WORLD_BOSS = "guild/game/worldBoss";
	//公会对话
	public const string GUILD_GAME_MANITO = "guild/game/mantio";
	//科技
	public const string GUILD_SCIENCE = "guild/science";
	/// <summary>
	/// GUILD_MEMBER is the prefix of GUILD_MEMBER_APPLY further down.
	/// </summary>
	public const string GUILD_MEMBER = "guild/member";
	//信息
	public const string GUILD_INFO = "guild/info";
	/// <summary>
	/// Sign and box extend guild/info.
	/// </summary>
	public const string GUILD_INFO_SIGN = "guild/info/sign";
	public const string GUILD_INFO_BOX = "guild/info/box";
	//竞猜
	public const string GUILD_GAME_GUESS = "guild/game/guess";
	//玩法
	public const string GUILD_GAME = "guild/game";
	/// <summary>
	/// Declaration order has no effect: GUILD comes after guild/ keys above that start with its
	/// value.
	/// </summary>
	public const string GUILD = "guild";
	//成员-入会请求
	public const string GUILD_MEMBER_APPLY = "guild/member/apply";
	//聊天
	public const string GUILD_CHAT = "guild/chat";
	/// <summary>
	/// gline extends guild/chat; it is distinct from CHAT_GUILD, whose value puts chat first.
	/// </summary>
	public const string GUILD_CHAT_GLINE = "guild/chat/gline";

	//聊天中总红点
	public const string CHAT_GUILD = "chat/guild";

	//每日献礼
	public const string ACTIVITY_PLAN = "activity/plan";

	//——————————————坐骑红点——————————————————
	public const string MENU_RIDE_HATCH = "menu/ride/hatch";
	/// <summary>
	/// MENU_RIDE comes after its child menu/ride/hatch, and MENU_RIDE_RISE further down also
	/// extends it.
	/// </summary>
	public const string MENU_RIDE = "menu/ride";
	/// <summary>
	/// actionGet is a single camel-case segment, not a slash path.
	/// </summary>
	public const string ACTION_GET = "actionGet";

	/// <summary>
	/// Each artifact key below adds to artifact; the max and buy keys go one level further, under
	/// artifact/input.
	/// </summary>
	public const string ARTIFACT = "artifact";
	//激活神器
	public const string ARTIFACT_ACTIVE = "artifact/active";
	//投放报名
	public const string ARTIFACT_INPUT = "artifact/input";
	//罪器投放满级
	public const string ARTIFACT_INPUT_MAX = "artifact/input/max";
	//罪器投放购买
	public const string ARTIFACT_INPUT_BUY = "artifact/input/buy";
	//升级
	public const string ARTIFACT_UPGRADE = "artifact/upgrade";
	//祈愿罪器
	public const string ARTIFACT_WISH = "artifact/wish";

	//我的强化
	//强化引导
	public const string GUIDE_STRENGTHEN = "guideStrengthen";

	//七日行动
    public const string ACT_SEVEN = "actSeven";

	//抽卡
	public const string CARD_DRAW = "card/draw";

	//回购(背包)
	public const string MISSION_BUYBACK = "mission/buyBack";

	//坐骑提升
	public const string MENU_RIDE_RISE = "menu/ride/rise";
	/// <summary>
	/// ROLE_RIDE puts ride under role, separate from the menu/ride keys.
	/// </summary>
	public const string ROLE_RIDE = "role/ride";

	//卡牌抽卡
	public const string CARD_TIME = "card/time";
}
