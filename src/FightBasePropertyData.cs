using UnityEngine;

/// <summary>
///战斗属性基类
/// </summary>
public class FightBasePropertyData 
{
	/// <summary>
	/// Set through SetData. Subclasses read it as a string-to-object dictionary.
	/// </summary>
	public object data;
	public FightPropetyType fightType = FightPropetyType.Others;
    //修改属性的角色类型
    public string roleType = "Role";//Role  enemy
    public FightBasePropertyData()
	{
        Init();
	}

    /// <summary>
    /// 初始化类类型
    /// </summary>
    protected virtual void Init()
    {
        fightType = FightPropetyType.Others;
    }
    public virtual void SetData(object obj)
    {
        data = obj;
    }
    /// <summary>
    /// 处理属性 相乘 或者相加
    /// </summary>
	public virtual object Work(object obj,object otherdata = null)
    {
        // Does nothing by default.
        return null;
    }
    public void Destroy()
    {
        data = null;
    }

}
