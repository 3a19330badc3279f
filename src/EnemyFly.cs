/*
 * RoleFly subclass that adds nothing, so it behaves exactly like RoleFly.
 */
using UnityEngine;

public class EnemyFly : RoleFly
{

}
