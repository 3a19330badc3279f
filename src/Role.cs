/*
 * Concrete RoleBase subclass with no members of its own; Ride_Role derives from it.
 */
using System;
using Battle;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Role : RoleBase
{

}
