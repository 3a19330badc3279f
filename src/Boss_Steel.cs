/*
 * MainRole variant whose steel-body flag is always true.
 */
using UnityEngine;

public class Boss_Steel : MainRole
{
	public override bool realSteelBody {
		get
		{
			return true;
		}
	}
}
