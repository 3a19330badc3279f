using UnityEngine;

namespace DORVILIO.Walk
{
    /// <summary>
    /// Moves a town role that no player steers: it walks to a target point at a fixed speed,
    /// facing its way, and plays "Run" while moving and "Idle" once there. Town NPCs (creater set)
    /// pick a new spawn point of their creater after a few seconds' rest.
    /// </summary>
    public class GhostRoleCtrl : MonoBehaviour
    {
        public PersonModel personModle;
        public Transform dust;
        public BodyPart body;
        [HideInInspector]
        public NPCCreater creater;

        public float speed = 3.0f;

        protected Vector3 targetPos;
        protected bool isWalking = false;
        float restTime;

        protected virtual void Awake()
        {
            if (personModle == null)
                personModle = GetComponent<PersonModel>();
            // The local steering is not wanted on a role moved by data.
            NavMove navMove = GetComponent<NavMove>();
            if (navMove != null)
            {
                if (dust == null) dust = navMove.dust;
                if (body == null) body = navMove.body;
                navMove.enabled = false;
            }
            targetPos = transform.position;
            restTime = Random.Range(2.0f, 5.0f);
        }

        protected virtual void Update()
        {
            if (isWalking)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPos, speed * Time.deltaTime);
                if (Vector3.Distance(transform.position, targetPos) <= 0.01f)
                    StopWalk();
            }
            else if (creater != null)
            {
                restTime -= Time.deltaTime;
                if (restTime <= 0)
                {
                    bool isHit;
                    Vector3 pos = creater.GetGroundPosition(Vector3.down, out isHit);
                    if (isHit)
                        MoveTo(pos);
                    restTime = Random.Range(2.0f, 5.0f);
                }
            }
        }

        public void MoveTo(Vector3 pos)
        {
            targetPos = pos;
            if (Vector3.Distance(transform.position, targetPos) <= 0.01f)
                return;
            SetDirection(targetPos.x < transform.position.x ? -1 : 1);
            if (!isWalking)
            {
                isWalking = true;
                if (personModle != null)
                    personModle.SetAction("Run");
                if (dust != null)
                    dust.gameObject.SetActive(personModle == null || !personModle.isUpRide);
            }
        }

        protected void StopWalk()
        {
            isWalking = false;
            if (personModle != null)
                personModle.SetAction("Idle");
            if (dust != null)
                dust.gameObject.SetActive(false);
        }

        protected void SetDirection(int direction)
        {
            Vector3 scale = transform.localScale;
            if (scale.x * direction < 0)
            {
                scale.x *= -1;
                transform.localScale = scale;
                if (personModle != null)
                    personModle.SetTopProDir();
            }
        }
    }
}
