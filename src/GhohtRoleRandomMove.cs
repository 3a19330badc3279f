/*
 * On each frame it looks up the nearest NavMesh edge across all areas. When an edge is found, it
 * picks a random point in a circle whose radius is the distance to that edge. It then casts a ray
 * straight down from 10 units above the role's height.
 */
using UnityEngine;

public class GhohtRoleRandomMove : MonoBehaviour {
    Transform transf;
    UnityEngine.NavMeshHit hit;
    float targetPosHigh = 10;
    void Start()
    {
        transf = this.transform;
    }

    void Update () {
        if (UnityEngine.NavMesh.FindClosestEdge(transf.position, out hit, -1))
        {
            Vector2 randPos = UnityEngine.Random.insideUnitCircle;
            randPos *= Vector3.Distance(transf.position, hit.position);
            Vector3 target;
            target.x = randPos.x;
            target.y = transf.position.y + targetPosHigh;
            target.z = randPos.y;
            Ray ray = new Ray(target, Vector3.down);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo))
            {

            }
        }
    }
}
