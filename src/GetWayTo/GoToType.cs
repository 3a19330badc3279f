
/*
 * Destinations for a go-to link; values run from Shop at 1 to WorldBoss at 20, so 0 names no
 * member.
 */
namespace GetWayTo
{
    public enum GoToType
    {
        Shop = 1,
        Vip,
        Copy,
        ActivityCopy,
        LadderShop,
        SignIn,
        CardHero,
        CardEquip,
        Maid,
        Pig,
        Magic,
        Tower,
        Kill,
        Gulf,
        Monster,
        MonsterChange,
        CardPokedex,
        GuildShop,
        GuildFight,
        WorldBoss
    }
}
