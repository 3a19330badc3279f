/*
 * RoleBase subclass that declares nothing, so it behaves exactly as RoleBase.
 */
using UnityEngine;
using Battle;

public class Enmey : RoleBase {

}
