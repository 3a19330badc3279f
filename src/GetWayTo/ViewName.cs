/*
 * Names the target screens for a go-to link as string constants. The class is static, so nothing
 * is instantiated and each name is read as ViewName.Member.
 */
namespace GetWayTo
{
    /// <summary>
    /// 前往的界面名
    /// </summary>
    public static class ViewName
    {
        /// <summary>
        /// Each value is spelled exactly like its constant's own name. Keep the two identical when
        /// adding an entry, so the name and the string never disagree.
        /// </summary>
        public const string ActivTurnDisc = "ActivTurnDisc";
        public const string ActivityCrazy = "ActivityCrazy";
        public const string ActivityYY = "ActivityYY";
        public const string Bag = "Bag";
        public const string Chat = "Chat";
        /// <summary>
        /// Being const, these values are copied into calling code at compile time, so changing one
        /// means rebuilding the code that uses it.
        /// </summary>
        public const string ChouCardV2 = "ChouCardV2";
        public const string CopyActivList = "CopyActivList";
        /// <summary>
        /// Suffix spellings differ between entries (_boar here, Boar in ReadyFightActivBoar), and
        /// each string must stay exactly as written.
        /// </summary>
        public const string CopyActivList_boar = "CopyActivList_boar";
        public const string CopySelect = "CopySelect";
        public const string EquipsStrengthen = "EquipsStrengthen";
        public const string Exchange = "Exchange";
        public const string GuideStrengthen = "GuideStrengthen";
        public const string GuildFightList = "GuildFightList";
        public const string GuildFightRank = "GuildFightRank";
        public const string GuildMain = "GuildMain";
        public const string GulfTreasure = "GulfTreasure";
        public const string HeroPet = "HeroPet";
        public const string HeroPetProperty = "HeroPetProperty";
        public const string HeroUpExp = "HeroUpExp";
        public const string HeroUpgrade = "HeroUpgrade";
        public const string HeroUpgradeFoster = "HeroUpgradeFoster";
        public const string HeroUpgradeMainRole = "HeroUpgradeMainRole";
        public const string MaidLive2D = "MaidLive2D";
        public const string Mail = "Mail";
        public const string MonsterCard = "MonsterCard";
        public const string MonsterChange = "MonsterChange";
        public const string ReadyFight = "ReadyFight";
        public const string ReadyFightActiv = "ReadyFightActiv";
        public const string ReadyFightActivBoar = "ReadyFightActivBoar";
        public const string SignMthPanel = "SignMthPanel";
        public const string Social = "Social";
        public const string SocialFlowerRecord = "SocialFlowerRecord";
        public const string TipBuy = "TipBuy";
        public const string TipEggAwards = "TipEggAwards";
        public const string TowerFormation = "TowerFormation";
        public const string TowerPanel = "TowerPanel";
        public const string TurnDiscList = "TurnDiscList";
        public const string VIP = "VIP";
        public const string WorldBoss = "WorldBoss";
        public const string WorldBossPrize = "WorldBossPrize";
    }
}
