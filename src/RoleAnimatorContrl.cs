/*
 * Relays animator calls to the role: LongPresssEnd forwards to it as a MainRole, and the shake
 * methods have no effect.
 */
using UnityEngine;
public class RoleAnimatorContrl : MonoBehaviour
{

    public RoleBase _baseRole;
    public void LongPresssEnd()
    {
        if (_baseRole)
        {
            (_baseRole as MainRole).LongPressEnd();
        }
    }

    public void ScreenShakeBoss(float shakeTime)
    {
        if (_baseRole)
        {
        }
    }

    public void ScreenShake(float shakeTime)
    {
    }
}
