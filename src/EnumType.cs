/*
 * Declares the display categories (none, soul stone, bible, equipment) and the panel kinds that
 * the furnace screens switch on.
 */
using UnityEngine;

public class EnumType : MonoBehaviour
{
    public enum DisplayType
    {
        None = 0,
        SoulStone = 1,
        Bible = 2,
        Equip = 3,
    }
    public enum InterfaceType
    {
        None = 0,
        Material = 1,
        Composite = 2,
        Decomposition = 3,
    }
}
