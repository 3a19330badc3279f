/*
 * Keeps one side's roles in three lists: fighting roles go into both RoleList and All, buildings
 * into All only, and traps into TrapList only.
 */
using System.Collections.Generic;

/// <summary>
/// 一方阵营：战斗角色 RoleList，加上建筑后为 All；陷阱另记
/// </summary>
public class SideStageObject
{
    public List<RoleBase> RoleList = new List<RoleBase>();
    public List<RoleBase> All = new List<RoleBase>();
    public List<RoleBase> TrapList = new List<RoleBase>();

    /// <summary>
    /// Each Add method ignores a role already in its list, so repeated calls create no duplicates.
    /// </summary>
    public void AddRole(RoleBase role)
    {
        if (!RoleList.Contains(role))
            RoleList.Add(role);
        if (!All.Contains(role))
            All.Add(role);
    }

    public void AddBuilding(RoleBase role)
    {
        if (!All.Contains(role))
            All.Add(role);
    }

    public void AddTrap(RoleBase role)
    {
        if (!TrapList.Contains(role))
            TrapList.Add(role);
    }

    /// <summary>
    /// Removes the role from all three lists; a list that lacks it is left unchanged.
    /// </summary>
    public void Remove(RoleBase role)
    {
        RoleList.Remove(role);
        All.Remove(role);
        TrapList.Remove(role);
    }

    public void Clear()
    {
        RoleList.Clear();
        All.Clear();
        TrapList.Clear();
    }
}
