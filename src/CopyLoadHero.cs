/*
 * Base class for components that load heroes and mounts for a formation: loadRide, loadHero and
 * OnDestroy are empty hooks for subclasses, and getPetPosition returns the pet's slot for the
 * current formationType.
 */
using UnityEngine;

public class CopyLoadHero : MonoBehaviour
{

    /// <summary>
    /// 阵型类型
    /// </summary>
    public FormationType formationType;


    public virtual void loadRide()
    {

    }

    public virtual void loadHero()
    {

    }



    protected virtual void OnDestroy()
    {

    }
    protected int getPetPosition(User_pet p)
    {
        switch (formationType)
        {
            case FormationType.PIG:
                return p.positionPig;
            case FormationType.MAID:
                return p.positionMaid;
            case FormationType.LADDER:
                return p.positionLadder;
            // Formation types other than PIG, MAID and LADDER use the general p.position.
            default:
                return p.position;
        }
    }
}
