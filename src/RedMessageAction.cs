/*
 * Gathers many public Action<bool, int> handler fields in one object, so code that registers
 * handlers and code that invokes them can share one instance. A holder stores or combines its
 * handler into a field, and the other side invokes that field. Init and Destroy both set the
 * handlers named in Destroy back to null. RedMessageData holds a single handler of the same shape
 * with a name and clears it in its OnDestroy.
 */
using System;
/// <summary>
/// 注册闭包类型
/// </summary>
public class RedMessageAction{

    /// <summary>
    /// These are public delegate fields, not events. Any code holding the instance can overwrite
    /// one with =, which drops every handler already combined into it, or can add and remove
    /// handlers with += and -=.
    /// </summary>
    public Action<bool, int> onMailNew;
    /// <summary>
    /// A field with no handler is null, so invoking code must check for null or use ?.Invoke.
    /// Several handlers run in the order they were added, and an exception in one stops the rest.
    /// </summary>
    public Action<bool, int> onMenuNew;
    /// <summary>
    /// The bool and int arguments are chosen by whoever invokes a field; nothing in this class
    /// reads or stores them.
    /// </summary>
    public Action<bool, int> onVipNew;//vip与日常奖励的新
	public Action<bool, int> onFarmNew;
	public Action<bool, int> onMenuTitleFlowerNew;
    public Action<bool, int> onMenuSocialNew;//好友打招呼
    public Action<bool, int> onMenuSocialRequestNew;//好友请求打招呼
    public Action<bool, int> onMenuSocialOneKeySendNew;//一键赠送
    public Action<bool, int> onMenuSocialMakeFriendNew;//推荐好友
    public Action<bool, int> onMenuRideRiseNew;//坐骑进阶
    public Action<bool,int> onMenuRideHatchNew;//坐骑孵化
    public Action<bool, int> onMenuRideNew; //坐骑红点
    public Action<bool, int> onCopyActLadderNew;//竞技场
    public Action<bool, int> onLadderRecordNew;//排行榜
    public Action<bool, int> onCardsNew;//卡牌最顶层
    public Action<bool, int> onCardHeroNew;//卡牌英雄部分
    public Action<bool, int> onCardEquipNew;//卡牌宝物部分
    public Action<bool, int> onRoleNew;//角色最顶层
    public Action<bool, int> onRoleOneEquipNew;//角色装备
    public Action<bool, int> onRoleOneStrenthenNew;//装备强化
    public Action<bool, int> onRoleUpgradeSkillNew;//技能提升最顶层 
    public Action<bool, int> onRoleUpgradeSkillStudyNew;//是否可学习
    public Action<bool, int> onRoleUpgradeSkillTimeNew;//练技能时间
    public Action<bool, int> onRolePropertyGrowNew;//天赋
    public Action<bool, int> onRolePropertyNew;//角色属性最顶层
    public Action<bool, int> onRolePropertyTitleNew;
    public Action<bool, int> onHeroNew;//英雄红点
    public Action<bool, int> onHeroRuneNew;//符文
    public Action<bool, int> onRoleEquipNew;//角色装备最顶层
    public Action<bool, int> onRoleEquipStrengthenNew;//强化
    public Action<bool, int> onRoleEquipRefineNew;//装备洗练
    public Action<bool, int> onRoleEquipStoneNew;//装备宝石
    public Action<bool, int> onShopNew;//商城最顶层
    public Action<bool, int> onShopSilverNew;//每日商店
    public Action<bool, int> onShopLadderNew;//竞技商店
    public Action<bool, int> onMissionNormalNew;//主线任务
    public Action<bool, int> onMissionTodayNew;//每日任务
    public Action<bool, int> onMissionNew;//任务
    public Action<bool, int> onBagNew;//包
    public Action<bool, int> onBagMaterialNew;//包包的材料
    public Action<bool, int> onBagCardNew;//包包里的卡牌
    public Action<bool, int> onBagCardCallNew;//包包里卡牌召唤
    public Action<bool, int> onActivityNew;//活动大厅
    public Action<bool, int> onActivityNewLimitTimeActivityNew;//限时活动剩余时间
    public Action<bool, int> onActivityNewServerSignNew;//登入有好礼
    /// <summary>
    /// This field and onActivityPlanEggNew use the ActivityPlan prefix while their neighbours use
    /// ActivityNew, so search by the exact name when tracing them.
    /// </summary>
    public Action<bool, int> onActivityPlanDaySignNew; //活动每日签到红点
    public Action<bool, int> onActivityNewAddChargeNew;//累积充值有好礼
    public Action<bool, int> onActivityNewAddCostNew ;//累计消费有好礼
    public Action<bool, int> onActivityNewLuckMoneyNew;//双旦抢红包
    public Action<bool, int> onActivityNewPowerGiftNew;//战力见面礼
    public Action<bool, int> onActivityNewLimitBuyNew ;//限时特惠
    /// <summary>
    /// onActivityNewNew, like onMaidNewNew, ends in NewNew and is a separate field from
    /// onActivityNew and onMaidNew.
    /// </summary>
    public Action<bool, int> onActivityNewNew ;//新服狂欢
    public Action<bool, int> onActivityNewOnePieceBuyNew ;//一元抢购
    /// <summary>
    /// This field and a few others start with a capital O, such as OnActSevenNew and the
    /// OnCopyActWorldBoss fields. C# names are case sensitive, so code must use the exact spelling.
    /// </summary>
    public Action<bool, int> OnActivityNewPuzzleNew;//拼图红点
    public Action<bool, int> onActivityNewMoneyBowlNew;//聚宝盆
    public Action<bool, int> OnActivityNewRankListNew;//开服排行榜
    public Action<bool, int> onCopyActNew;//副本活动顶层
    public Action<bool, int> onCopyActGoblinNew;//哥布林活动
    public Action<bool, int> onCopyActMagicNew;//魔法会个人部分
    public Action<bool, int> onCopyActTherestNew;//黄金神宫
    public Action<bool, int> onCopyActBoarNew;//世界BOSS
    public Action<bool, int> onCopyActTowerNew;//爬塔活动
    public Action<bool, int> onCopyActTowerSweepNew;//扫荡
    public Action<bool, int> onCopyActTowerGetWeeksNew;//领取周奖励
    public Action<bool, int> onCopyActTowerGetWeeksAwardsNew;//领取每关的奖励
    public Action<bool, int> onCopyActMosterNew;//讨伐恶魔
    public Action<bool, int> onChatNew;//聊天红点
    public Action<bool, int> onChatNoticeNew;//公告
    public Action<bool, int> onChatSysNew;//公共聊天
    public Action<bool, int> onChatGuildBossNew;//公会聊天
    /// <summary>
    /// The name is spelled onMenumSocialNumNew and is a different field from onMenuSocialNew.
    /// </summary>
    public Action<bool, int> onMenumSocialNumNew;//主界面社交好友打招呼剩余次数
	public Action<bool, int> onMaidNew;//运输顶层
    public Action<bool, int> onMaidFreeHighGiftNew;//运输顶层免费豪华次数
    public Action<bool, int> onMaidFreeSuperGiftNew;//运输顶层免费至尊次数
    public Action<bool, int> onMaidFreeForGiftNew;//运输顶层免费加速
    public Action<bool, int> onMaidOutNew;//输送出发红点
    public Action<bool, int> onMaidOutRecordNew;//输送时间到记录红点
    public Action<bool, int> onMaidOutOneKeyNew;//输送时间到一键领取红点
    public Action<bool, int> onMaidNewNew;//运输
    public Action<bool, int> onMaidOutGetAward;//领取奖励
	/// <summary>
	/// The onMenuSoicalFlowerRecord names are spelled Soical, and references must match that
	/// spelling.
	/// </summary>
	public Action<bool, int> onMenuSoicalFlowerRecordNew;
	public Action<bool, int> onMenuSoicalFlowerRecordPage1New;
    public Action<bool, int> onMenuSoicalFlowerRecordPage99New;
    public Action<bool, int> onMenuSoicalFlowerRecordWeekAwardNew;//花的领取记录上周领取红点
    public Action<bool, int> onMenuSoicalFlowerRecordWeekAwardGetNew;//花的领取记录上周获得红点
    public Action<bool, int> onMenuTitleNew;
    public Action<bool, int> onChatPrivateNew;//私聊红点
    public Action<bool, int> onGuildNew;//公会红点
    public Action<bool, int> onGuildChatGLineNew;//公会聊天红点
    public Action<bool, int> onGuildChatNew;//公会聊天里的鲜花玫瑰
    public Action<bool, int> onGuildGameNew;//公会玩法
    public Action<bool, int> onGuildGameGuessNew;//公会玩法猜一猜
    public Action<bool, int> onGuildGameWorldBossNew;//公会玩法世界BOSS
    public Action<bool, int> onGuildGameManitoNew;//公会玩法拼图
    public Action<bool, int> onGuildMemberApplyNew; //公会会员申请
    public Action<bool, int> onGuildMemberNew; //公会会员升级
    /// <summary>
    /// Destroy still clears this field and onGuildInfoSignNew along with the others.
    /// </summary>
    public Action<bool, int> onGuildInfoNew;//公会信息新//显示星星 已弃用
    public Action<bool, int> onGuildInfoBoxNew;//公会信息宝箱
    public Action<bool, int> onGuildInfoSignNew;//公会信息签到//显示星星 已弃用
    public Action<bool, int> onGuildScienceNew;//公会科技
    public Action<bool, int> onHeroAddFightPowerNew;//英雄加号
    public Action<bool, int> onActivityPlanEggNew;//活动砸蛋
    public Action<bool, int> onPlanNew;//统一的红点，最外层
    public Action<bool, int> onFirstChargeNew;//首充
    public Action<bool, int> onActionGetNew;//限时领取
    public Action<bool, int> onCopyActChestNew;
    public Action<bool, int> onArtifactNew;//神器的红点
    public Action<bool, int> onArtifactActiveNew;//神器激活红点
    public Action<bool, int> onArtifactInputNew;//神器直升红点
    public Action<bool, int> onArtifactInputMaxNew;//神器直升满级红点
    public Action<bool, int> onArtifactInputBuyNew;//神器直升红点
    public Action<bool, int> onGuideStrengthenNew;//强化指引
    public Action<bool, int> OnActSevenNew;//七天活动
    public Action<bool, int> onChatGLineNew;
    public Action<bool, int> onCardDrawNew;
    public Action<bool, int> onMissionReBuyNew;
    public Action<bool, int> OnArtifactUpgradeNew;//神器升阶提示
    public Action<bool, int> OnArtifactWishNew;//神器拼图提示
    public Action<bool, int> OnCopyActWorldBossNew;//世界boss顶部红点
    public Action<bool, int> OnCopyActWorldBossApplyNew;//世界boss报名红点
    public Action<bool, int> OnCopyActWorldBossApplyBattleNew;//世界boss挑战红点
    public Action<bool, int> OnCopyActWorldBossApplyRecordNew;//世界boss记录红点
    public Action<bool, int> OnCopyActWorldBossTimesNew;//世界boss进入条数红点
    public Action<bool, int> onGuildGameBattleNew;
    public Action<bool, int> onGuildGameBattleBatingNew;
    public Action<bool, int> onGuildGameBattleEmptyNew;

    /// <summary>
    /// Declared apart from the rest, but Destroy clears it together with the card fields.
    /// </summary>
    public Action<bool, int> onCardTimeNew;//卡牌抽卡时间New

    /// <summary>
    /// Init only calls Destroy, so it acts as a reset of the handlers Destroy names. Run it before
    /// handlers are registered, because registrations made before it are lost.
    /// </summary>
    public void Init()
    {
        this.Destroy();
    }


    /// <summary>
    /// Only the fields named in this method are set to null, and any field not listed keeps its
    /// handlers. A new handler field must be added here if it is to be released with the rest.
    /// </summary>
    public void Destroy() {
        // Dropping each delegate removes this object's references to the registered handlers'
        // targets, so those targets are no longer kept reachable through this instance.
        this.onMailNew = null;
        this.onMenuNew = null;
        // The assignments follow a different order from the declarations; order has no effect,
        // since each line touches only its own field.
        this.onVipNew = null;
        this.onMenuTitleNew = null;
        this.onFarmNew = null;
        this.onMenuSocialNew = null;//好友打招呼
        this.onMenuSocialMakeFriendNew = null;//推荐好友
        this.onMenuTitleFlowerNew = null;
        this.onRolePropertyTitleNew = null;
        this.onCopyActLadderNew = null;
        this.onLadderRecordNew = null;//排行榜
        this.onCardsNew = null;//卡牌最顶层
        this.onCardHeroNew = null;//卡牌英雄部分
        this.onCardEquipNew = null;//卡牌宝物部分
        this.onCardDrawNew = null;
        this.onCardTimeNew = null;
        this.onRoleNew = null;//角色最顶层
        this.onRoleOneEquipNew = null;//角色装备
        this.onRoleOneStrenthenNew = null;//装备强化
        this.onRoleUpgradeSkillStudyNew = null;//是否可学习
        this.onRoleUpgradeSkillTimeNew = null;//练技能时间
        this.onRoleUpgradeSkillNew = null;//技能提升最顶层 
        this.onRolePropertyGrowNew = null;//天赋
        this.onRolePropertyNew = null;//角色属性最顶层
        this.onHeroAddFightPowerNew = null;//英雄加号
        this.onHeroNew = null;//英雄红点
        this.onRoleEquipStrengthenNew = null;//强化
        this.onRoleEquipRefineNew = null;//装备洗练
        this.onRoleEquipStoneNew = null;//装备宝石
        this.onShopNew = null;//商城最顶层
        this.onShopSilverNew = null;//每日商店
        this.onShopLadderNew = null;//竞技商店
        this.onMissionNormalNew = null;//主线任务
        this.onMissionTodayNew = null;//每日任务
        this.onMissionNew = null;//任务
        this.onBagNew = null;//包
        this.onBagMaterialNew = null;//包包的材料
        this.onBagCardNew = null;//包包里的卡牌
        this.onActivityNew = null;//活动大厅
        this.onActivityNewLimitTimeActivityNew = null;//限时活动剩余时间
        this.onActivityNewServerSignNew = null;//登入有好礼
        this.onActivityPlanDaySignNew = null;//每日签到
        this.onActivityNewAddChargeNew = null;//累积充值有好礼
        this.onActivityNewAddCostNew = null;//累计消费有好礼
        this.onActivityNewLuckMoneyNew = null;//双旦抢红包
        this.OnActivityNewPuzzleNew = null;//双旦拼图红点
        this.onActivityNewPowerGiftNew = null;//战力见面礼
        this.onActivityNewLimitBuyNew = null;//限时特惠
        this.onActivityNewOnePieceBuyNew = null;//一元抢购
        this.OnActivityNewRankListNew = null;//开服排行榜
        this.onActivityNewMoneyBowlNew = null;//聚宝盆
        this.onChatNew = null;//聊天
        this.onChatNoticeNew = null;//公告
        this.onMenumSocialNumNew = null;//主界面社交好友打招呼剩余次数
        this.onChatSysNew = null;//系统公告
        this.onChatGLineNew = null;
        this.onCopyActNew = null;//副本活动顶层
        this.onCopyActMosterNew = null;
        this.onCopyActGoblinNew = null;//哥布林活动
        this.onCopyActMagicNew = null;//魔法会活动
        this.onCopyActTherestNew = null;//黄金神宫
        this.onCopyActBoarNew = null;//世界BOSS
        this.onCopyActTowerNew = null;//爬塔活动
        this.onCopyActTowerSweepNew = null;//爬塔活动
        this.onCopyActTowerGetWeeksNew = null;//爬塔活动
        this.onCopyActTowerGetWeeksAwardsNew = null;//爬塔活动
        this.onCopyActChestNew = null; //神装宝箱红点
        this.onMaidNew = null;//运输顶层
        this.onMaidNewNew = null;//运输
        this.onMaidFreeForGiftNew = null;//运输顶层免费加速
        this.onMaidOutNew = null;//输送出发红点
        this.onMaidOutRecordNew = null;//输送时间到记录红点
        this.onMaidFreeHighGiftNew = null;//运输顶层免费豪华次数
        this.onMaidFreeSuperGiftNew = null;//运输顶层免费至尊次数
        this.onMaidOutOneKeyNew = null;//输送时间到一键领取红点
        this.onMaidOutGetAward = null;//领取奖励
        this.onMenuSoicalFlowerRecordNew = null;
        this.onMenuSoicalFlowerRecordPage1New = null;
        this.onMenuSoicalFlowerRecordPage99New = null;
        this.onMenuSoicalFlowerRecordWeekAwardNew = null;//花的领取记录上周领取红点
        this.onMenuSoicalFlowerRecordWeekAwardGetNew = null;//花的领取记录上周获得红点
        this.onChatPrivateNew = null;//私聊红点
        this.onGuildNew = null;//公会红点
        this.onGuildChatNew = null;//公会聊天
        this.onGuildChatGLineNew = null;//公会聊天红点
        this.onGuildGameNew = null;//公会玩法
        this.onGuildGameGuessNew = null;//公会玩法猜一猜
        this.onGuildGameManitoNew = null;//公会玩法拼图
        this.onGuildMemberApplyNew = null; //公会会员申请红点
        this.onGuildMemberNew = null; //公会会员升级红点
        this.onGuildInfoSignNew = null;//公会信息签到
        this.onGuildInfoBoxNew = null;//公会信息宝箱
        this.onGuildInfoNew = null;//公会红点
        this.onGuildScienceNew = null;//公会科技
        this.onGuildGameBattleNew = null;//公会战红点
        this.onGuildGameBattleBatingNew = null;
        this.onGuildGameBattleEmptyNew = null;
        this.onActivityPlanEggNew = null;
        this.onPlanNew = null;
        this.onFirstChargeNew = null;//首充
        this.onActionGetNew = null;//限时领
        this.onArtifactActiveNew = null;//神器激活红点
        this.onArtifactInputNew = null;//神器直升红点
        this.onArtifactInputMaxNew = null;//神器直升满级红点
        this.onArtifactInputBuyNew = null;//神器直升红点
        this.onGuideStrengthenNew = null;//强化指引
        this.OnActSevenNew = null;//七天活动
        this.onMissionReBuyNew = null;
        this.onMenuRideRiseNew = null;//坐骑红点
        this.OnArtifactUpgradeNew = null;//神器升阶提示
        this.OnArtifactWishNew = null;//神器拼图提示
        this.OnCopyActWorldBossNew = null;
        this.OnCopyActWorldBossApplyNew = null;
        this.OnCopyActWorldBossApplyBattleNew = null;
        this.OnCopyActWorldBossApplyRecordNew = null;
        this.OnCopyActWorldBossTimesNew = null;
	}
}

/// <summary>
/// Carries one handler of the same shape as the fields above, together with a name.
/// </summary>
public class RedMessageData{
    public Action<bool, int> ActionEvent;//用于给GameObject传递红点点亮，消失事件
    /// <summary>
    /// Defaults to "none"; nothing in this class changes it, so a holder has to set it directly.
    /// </summary>
    public string name = "none";

    public void init()
    {
    }
    public void UpdateData() { }
    public void OnDestroy() {
        // Drops every handler combined into ActionEvent, so code that invokes it afterwards must
        // expect null.
        this.ActionEvent = null;
    }
}
