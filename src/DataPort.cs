/// <summary>
/// Holds one shared instance of each client data port in a public static field, created by static
/// initializers the first time DataPort is touched, so every caller reaches the same objects
/// through DataPort.x. Reset swaps these fields for new instances, calls Destroy on the old
/// instance first for some of them, and finally clears the UI cache. The fields are reassigned, not
/// cleared in place, so a port reference copied before Reset still points at the discarded
/// instance. Callers should read through DataPort again after each Reset.
/// </summary>
public class DataPort
{
	/// <summary>
	/// Has no initializer, so it starts null; Reset sets it back to null rather than building a new
	/// one, and it stays null until something outside this class assigns it.
	/// </summary>
	public static Base_init BaseInit;

	/// <summary>
	/// Starts at -1 and Reset never assigns it, so its value survives a reset.
	/// </summary>
	public static int openServerTime = -1;

	/// <summary>
	/// Like the fields below, it is built by the static initializer on first use of DataPort and
	/// replaced by Reset; every field is public and writable from any code.
	/// </summary>
	public static UserPort user = new UserPort();

	public static PetPort pet = new PetPort();

	public static EquipPort equip = new EquipPort();

	public static Port_EquipMaster equipMaster = new Port_EquipMaster();

	public static Port_PlanBetting planBetting = new Port_PlanBetting();

	public static ItemPort item = new ItemPort();

	public static DressPort dress = new DressPort();

	public static RidePort ride = new RidePort();

	public static Port_copy copy = new Port_copy();

	public static Port_copyActivity copyAct = new Port_copyActivity();

	public static Port_copyActivity_dig copyDig = new Port_copyActivity_dig();

	public static Port_mission mission = new Port_mission();

	public static Port_missionDaily missionDaily = new Port_missionDaily();

	public static Port_sign sign = new Port_sign();

	public static Port_ADS ads = new Port_ADS();

	public static AchievePort achieve = new AchievePort();

	public static NotePort note = new NotePort();

	public static GiftPort gift = new GiftPort();

	public static MailBLL mail = new MailBLL();

	public static OptionBLL option = new OptionBLL();

	public static VipPort vip = new VipPort();

	public static FuncPort func = new FuncPort();

	/// <summary>
	/// No initializer, so it is null until something outside this class assigns it, and Reset does
	/// not reassign it.
	/// </summary>
	public static PortFirstChargeAward firstCharge;

	public static GoldPointingPort goldPointting = new GoldPointingPort();

	public static CompositeBLL composite = new CompositeBLL();

	public static NoticePort notice = new NoticePort();

	public static TipPort tip = new TipPort();

	public static RaidsPort raids = new RaidsPort();

	public static Port_chat chat = new Port_chat();

	public static SocialBLL social = new SocialBLL();

	public static Port_Exchange exchange = new Port_Exchange();

	public static GetWayTo.GetWayPortV2 getWay = new GetWayTo.GetWayPortV2();

	public static BoxBag box = new BoxBag();

	public static ChargeCardPort chargeCard = new ChargeCardPort();

	public static FarmPort farm = new FarmPort();

	public static StarBoxPort starBox = new StarBoxPort();

	public static Port_Maid maid = new Port_Maid();

	public static Port_Tower tower = new Port_Tower();

	public static Port_OpenBtn OpenBtn = new Port_OpenBtn();

	public static Port_Rune rune = new Port_Rune();

	public static Port_Chest chest = new Port_Chest();

	public static Port_Guild guild = new Port_Guild();

	public static Manito_port manito = new Manito_port();

	public static NoticeAct_port noticeAct = new NoticeAct_port();

	public static Port_Activity activity = new Port_Activity();

	public static Port_ActivitySnatch activitySnatch = new Port_ActivitySnatch();

	public static Port_ActivitySnatchLog activitySnatchLog = new Port_ActivitySnatchLog();

	public static Port_ActivityTreasure activityTreasure = new Port_ActivityTreasure();

	public static Port_ActivityTreasureLog activityTreasureLog = new Port_ActivityTreasureLog();

	public static PuzzlePort puzzle = new PuzzlePort();

	public static Port_GuildFight guildFight = new Port_GuildFight();

	public static BuyBackPort bugBack = new BuyBackPort();

	public static Port_ActivityYY activityYY = new Port_ActivityYY();

	public static Port_SciencePerson sciencePerson = new Port_SciencePerson();

	public static Port_monsterCard monsterC = new Port_monsterCard();

	public static GM_DataPort GM = new GM_DataPort();

	public static Port_GuessGame guessGame = new Port_GuessGame();

	public static FightProperty fightProperty = new FightProperty();

	public static Port_actionGet actionGet = new Port_actionGet();

	public static Port_Version version = new Port_Version();

	public static Port_Ladder ladder = new Port_Ladder();

	public static Port_Title title = new Port_Title();

	public static Port_TitleRecevie titleRecevie = new Port_TitleRecevie();

	public static Port_Loader loader = new Port_Loader();

	public static Port_RedMessage redMessage = new Port_RedMessage();

	public static Port_gem gem = new Port_gem();

	public static Port_guideStrengthen guideStrengthen = new Port_guideStrengthen();

	public static Port_Artifact artifact = new Port_Artifact();

	public static Port_Charge charge = new Port_Charge();

	public static Port_GameConfig gameConfig = new Port_GameConfig();

	public static Port_Seven seven = new Port_Seven();

	public static Port_newRank newRank = new Port_newRank();

	public static Port_Fetter fetter = new Port_Fetter();

	public static Port_Number2String num2str = new Port_Number2String();

	public static Port_WorldBoss worldBoss = new Port_WorldBoss();

	/// <summary>
	/// Every member is static, so an instance carries no state of its own.
	/// </summary>
	public DataPort()
	{
	}

	/// <summary>
	/// redMessage is destroyed first but only recreated near the end, so while the ports in between
	/// are rebuilt the field still refers to the destroyed instance; a constructor or Destroy that
	/// reads DataPort.redMessage during that window gets the old object.
	/// </summary>
	public static void Reset()
	{
		// The null check only matters if outside code has set the field to null, since every field
		// starts non-null and Reset always refills it.
		if (DataPort.redMessage != null)
		{
			DataPort.redMessage.Destroy();
		}
		// BaseInit is cleared, not rebuilt.
		DataPort.BaseInit = null;
		// user and pet, like most ports below, are overwritten without a Destroy call on the old
		// instance.
		DataPort.user = new UserPort();
		DataPort.pet = new PetPort();
		// Pattern for ports that get cleanup: Destroy the old instance while the field still
		// references it, then assign the new one; swapping the two steps would call Destroy on the
		// fresh instance and leave the old one untouched.
		if (DataPort.equip != null)
		{
			DataPort.equip.Destroy();
		}
		DataPort.equip = new EquipPort();
		if (DataPort.item != null)
		{
			DataPort.item.Destroy();
		}
		DataPort.item = new ItemPort();
		if (DataPort.dress != null)
		{
			DataPort.dress.Destroy();
		}
		DataPort.dress = new DressPort();
		if (DataPort.ride != null)
		{
			DataPort.ride.Destroy();
		}
		DataPort.ride = new RidePort();
		DataPort.copy = new Port_copy();
		DataPort.mission = new Port_mission();
		DataPort.missionDaily = new Port_missionDaily();
		DataPort.sign = new Port_sign();
		DataPort.ads = new Port_ADS();
		DataPort.achieve = new AchievePort();
		DataPort.note = new NotePort();
		DataPort.gift = new GiftPort();
		DataPort.mail = new MailBLL();
		DataPort.option = new OptionBLL();
		DataPort.vip = new VipPort();
		DataPort.func = new FuncPort();
		DataPort.goldPointting = new GoldPointingPort();
		DataPort.composite = new CompositeBLL();
		DataPort.notice = new NoticePort();
		DataPort.tip = new TipPort();
		DataPort.ladder = new Port_Ladder();
		DataPort.title = new Port_Title();
		DataPort.titleRecevie = new Port_TitleRecevie();
		DataPort.raids = new RaidsPort();
		DataPort.chat = new Port_chat();
		DataPort.social = new SocialBLL();
		DataPort.exchange = new Port_Exchange();
		DataPort.getWay = new GetWayTo.GetWayPortV2();
		DataPort.box = new BoxBag();
		DataPort.chargeCard = new ChargeCardPort();
		DataPort.farm = new FarmPort();
		DataPort.starBox = new StarBoxPort();
		DataPort.loader = new Port_Loader();
		if (DataPort.equipMaster != null)
		{
			DataPort.equipMaster.Destroy();
		}
		DataPort.equipMaster = new Port_EquipMaster();
		DataPort.rune = new Port_Rune();
		DataPort.chest = new Port_Chest();
		DataPort.guild = new Port_Guild();
		DataPort.manito = new Manito_port();
		DataPort.noticeAct = new NoticeAct_port();
		DataPort.monsterC = new Port_monsterCard();
		DataPort.OpenBtn = new Port_OpenBtn();
		DataPort.maid = new Port_Maid();
		DataPort.tower = new Port_Tower();
		DataPort.copyAct = new Port_copyActivity();
		DataPort.activity = new Port_Activity();
		DataPort.activitySnatch = new Port_ActivitySnatch();
		DataPort.activitySnatchLog = new Port_ActivitySnatchLog();
		DataPort.activityTreasure = new Port_ActivityTreasure();
		DataPort.activityTreasureLog = new Port_ActivityTreasureLog();
		DataPort.puzzle = new PuzzlePort();
		DataPort.bugBack = new BuyBackPort();
		DataPort.planBetting = new Port_PlanBetting();
		DataPort.guildFight = new Port_GuildFight();
		DataPort.activityYY = new Port_ActivityYY();
		DataPort.artifact = new Port_Artifact();
		DataPort.charge = new Port_Charge();
		DataPort.seven = new Port_Seven();
		DataPort.fetter = new Port_Fetter();
		DataPort.worldBoss = new Port_WorldBoss();
		DataPort.version = new Port_Version();
		DataPort.GM = new GM_DataPort();
		if (DataPort.gem != null)
		{
			DataPort.gem.Destroy();
		}
		DataPort.gem = new Port_gem();
		// Unlike the guarded ports, copyDig is dereferenced with no null check, so Reset throws
		// NullReferenceException here if the field is null, and the ports after this line are then
		// not rebuilt.
		DataPort.copyDig.Destory();
		DataPort.copyDig = new Port_copyActivity_dig();
		// A static call on Property rather than on a DataPort field, run once per Reset between
		// the copyDig and guessGame rebuilds.
		Property.Destroy();
		if (DataPort.guessGame != null)
		{
			DataPort.guessGame.Destroy();
		}
		DataPort.guessGame = new Port_GuessGame();
		if (DataPort.sciencePerson != null)
		{
			DataPort.sciencePerson.Destroy();
		}
		DataPort.sciencePerson = new Port_SciencePerson();
		if (DataPort.fightProperty != null)
		{
			DataPort.fightProperty.Destroy();
		}
		DataPort.fightProperty = new FightProperty();
		DataPort.guideStrengthen = new Port_guideStrengthen();
		// Same as copyDig: no null check, so actionGet must be non-null whenever Reset runs.
		DataPort.actionGet.Destroy();
		DataPort.actionGet = new Port_actionGet();
		if (DataPort.gameConfig != null)
		{
			DataPort.gameConfig.Destroy();
		}
		DataPort.gameConfig = new Port_GameConfig();
		if (DataPort.newRank != null)
		{
			DataPort.newRank.Destroy();
		}
		DataPort.newRank = new Port_newRank();
		// The replacement for the redMessage instance destroyed at the start of Reset is only
		// assigned here.
		DataPort.redMessage = new Port_RedMessage();
		if (DataPort.num2str != null)
		{
			DataPort.num2str.Destroy();
		}
		DataPort.num2str = new Port_Number2String();
		// Runs after every port field has been replaced, so the cache is cleared once the new
		// ports already exist.
		UICache.ClearCache();
	}
}
