/*
 * Declares an empty singleton type with no members of its own.
 */
using UnityEngine;
using Battle.Enum;

namespace Battle
{
    public class HitTriggerManager : BaseISingleton<HitTriggerManager>
    {
    }
}
