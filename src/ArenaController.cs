/*
 * A MonoBehaviour whose Start and Update hooks are empty, so it adds no behaviour to its
 * GameObject.
 */
using UnityEngine;
public class ArenaController : MonoBehaviour
{


    void Start()
    {

    }

    void Update()
    {

    }

}
