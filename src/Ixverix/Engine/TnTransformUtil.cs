/*
 * Finds hierarchy roots and builds slash-separated hierarchy paths recursively from the root down.
 * For example, Button under Panel under Canvas yields "/Canvas/Panel/Button", and a null input
 * gives an empty string.
 */
using UnityEngine;

namespace Ixverix.Engine
{
	public class TnTransformUtil
	{
		public static GameObject Root( GameObject go )
		{
			if (go == null)
				return null;
			else
				return go.transform.root.gameObject;
		}

		/// <summary>找变换的完整层级</summary>
		/// <param name="t"></param>
		/// <returns></returns>
		public static string GetHierarchyFullPath( Transform t )
		{
			if (t == null)
				return string.Empty;
			return (t.parent == null) ? ("/" + t.name) : (GetHierarchyFullPath( t.parent ) + "/" + t.name);
		}

		/// <summary>找对象的完整层级</summary>
		/// <param name="go"></param>
		/// <returns></returns>
		public static string GetHierarchyFullPath( GameObject go )
		{
			if (go == null)
				return string.Empty;
			return GetHierarchyFullPath( go.transform );
		}
	}
}
