/*
 * Spawns one copy of the effect prefab as a child of this object on Start, keeping the prefab's
 * local position, rotation and scale.
 */
using UnityEngine;

namespace GuildFightUI
{
    public class GuildFightEFF : MonoBehaviour
    {
        [SerializeField]
        GameObject effRES;
        GameObject eff;

        void Start()
        {
            if (eff == null)
            {
                eff = GameObject.Instantiate(effRES) as GameObject;
                eff.transform.SetParent(transform, false);
            }
        }


    }
}
