/*
 * Finds a Transform by exact name under a root GameObject, the root itself included, by
 * depth-first recursion; SearchComponent runs the same search and returns a component of the
 * object found, or null.
 */
using UnityEngine;

/// <summary>
/// 按名字在某物体下（含自身、递归子物体）查找
/// </summary>
public static class SearchExtensions
{
    public static Transform SearchTransform(this Component self, GameObject root, string name, bool includeInactive = false)
    {
        if (root == null || string.IsNullOrEmpty(name))
            return null;
        return Search(root.transform, name, includeInactive);
    }

    public static T SearchComponent<T>(this Component self, GameObject root, string name, bool includeInactive = false) where T : Component
    {
        Transform tr = SearchTransform(self, root, name, includeInactive);
        return tr != null ? tr.GetComponent<T>() : null;
    }

    private static Transform Search(Transform tr, string name, bool includeInactive)
    {
        // An inactive object is rejected before its name is checked, so unless includeInactive is
        // set, its whole subtree is skipped.
        if (!includeInactive && !tr.gameObject.activeInHierarchy)
            return null;
        if (tr.name == name)
            return tr;
        // Children are tried in index order and the first match wins, so among duplicate names the
        // earliest in depth-first order is returned.
        for (int i = 0; i < tr.childCount; i++)
        {
            Transform found = Search(tr.GetChild(i), name, includeInactive);
            if (found != null)
                return found;
        }
        return null;
    }
}
