/*
 * Wanders a GameObject over ground. While idle, each frame casts a ray down from a random point
 * near the object and, on a hit, starts walking there. Update interpolates from the start point to
 * that hit point over a random duration. It then goes idle, so the next frame picks a new target.
 * The object's x scale is mirrored to face the direction of travel.
 */
using UnityEngine;
using Game.Utils.Extends;

namespace DORVILIO.Walk{
    public class BaseRandomMove : MonoBehaviour
    {
        //移动时间
        public Vector2 timeRange = Vector2.one;
        public float distanceScale = 1;
        public float rayHigh = 10;
        bool isWalking;
        Vector3 orginPos = Vector3.zero;
        Vector3 targetPos = Vector3.zero;
        public float speed = 5;
        float randTime, randTargetTime, curTime, moveTime;
        void Start()
        {
            targetPos = this.transform.position;
            orginPos = targetPos;
            MakeRandTargetTime();
        }
        void MakeRandTargetTime()
        {
            randTargetTime = Random.Range(2f, 4f);
        }

        /// <summary>
        /// Offsets the current position by a random point within distanceScale in the XZ plane and
        /// raises it by rayHigh. Casts straight down with no length limit, and the first collider
        /// hit becomes the target. At the origin with offset (0.3, -0.5) and rayHigh 10, the ray
        /// starts at (0.3, 10, -0.5).
        /// </summary>
        bool FindTargetPos(out Vector3 targetPos)
        {
            var randPos = Random.insideUnitCircle * distanceScale;

            var orginRayPos = this.transform.position;
            orginRayPos.x += randPos.x;
            orginRayPos.z += randPos.y;
            orginRayPos.y += rayHigh;
            var ray = new Ray(orginRayPos, Vector3.down);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                targetPos = hit.point;
                return true;
            }
            targetPos = Vector3.zero;

            return false;
        }
        void flip()
        {
            // Faces left by setting scale x to minus scale y, otherwise sets it equal to y. Scale
            // (2,2,1) with a target to the left becomes (-2,2,1).
            if (targetPos.x - orginPos.x < 0)
            {
                var X = transform.localScale;
                X.x = X.y * -1;
                transform.localScale = X;
            }
            else {
                var X = transform.localScale;
                X.x = X.y;
                transform.localScale = X;
            }
        }

        /// <summary>
        /// Resets the timer and draws the walk duration from timeRange. targetPos must already hold
        /// the target, which Update writes before calling this.
        /// </summary>
        protected void BeginWalk()
        {
            orginPos = this.transform.position;
            curTime = 0;
            moveTime = Random.Range(timeRange.x, timeRange.y);
            isWalking = true;
            Vector3 newPos;
            FindTargetPos(out newPos);
            flip();
        }

        protected void EndWalk()
        {
            isWalking = false;
        }
         
        void Update()
        {
            if (isWalking)
            {
                curTime += Time.deltaTime;
                // Lerp clamps t to 0..1, so once past moveTime the object sits exactly on the
                // target. With moveTime 2 and curTime 0.5 it is a quarter of the way.
                this.transform.position = Vector3.Lerp(orginPos, targetPos, curTime / moveTime);
                if (curTime > moveTime)
                {
                    EndWalk();
                }
                return;
            }
            else
            {
                // Writes straight into the targetPos field. On a miss the field becomes zero, no
                // walk starts, and the search repeats next frame.
                if (FindTargetPos(out targetPos))
                {
                    BeginWalk();
                }
                return;
            }
        }
    }
}
