/// <summary>
/// Plain record of one guide grade row: an lv and a strengthen number, then one string column per
/// feature area, such as equipment refining, hero skills, gems, ride and maid. It holds no logic.
/// </summary>
public class Base_guide_grade
{
    public Base_guide_grade() {}
    public int lv { get; set; }
    public int strengthen { get; set; }
    public string roleStarUpgrade { get; set; }
    public string equipStrengthen { get; set; }
    public string equipRefine { get; set; }
    public string roleSkill { get; set; }
    public string heroLevelUpgrade { get; set; }
    public string heroRune { get; set; }
    public string heroStarUpgrade { get; set; }
    public string heroSkill { get; set; }
    public string heroGod { get; set; }
    public string roleGem { get; set; }
    public string heroGem { get; set; }
    public string ride { get; set; }
    public string maid { get; set; }
}
