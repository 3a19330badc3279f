/// <summary>
/// Row of the pet expansion table, keyed by id.
/// </summary>
public class Base_pet_expend
{
	public Base_pet_expend ()
	{
	}

	[SimpleSQL.PrimaryKey]
	public int id {get;set;}//id
	public int card {get;set;}//cardid
	public int crystalProperty {get;set;}//水晶属性
	public string material {get;set;}//扩充材料
	public int type {get;set;}//技能类型
	public int num {get;set;}//消耗数量
	public int needLv {get;set;}//等级需要
	public int needLvD {get;set;}//等级需要
	public int needStar {get;set;}///星级需求
	public int limitLv {get;set;}//限制洗练等级
}
