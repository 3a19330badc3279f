/*
 * Spawns walking NPC models one per frame while a pending count stays positive, placing each at a
 * point drawn from a fixed table. Models are created through a callback that attaches a
 * GhostRoleCtrl linked back to this creator and records the model in both the object manager and a
 * static list. The static list and hide flag let Hide and Show switch every spawned model on or
 * off at once. Update re-applies the flag every frame, so models spawned while hidden are also
 * deactivated.
 */
using DG.Tweening;
using Game.Utils.Extends;
using DORVILIO.Walk.Net;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


namespace DORVILIO.Walk
{
    public class NPCCreater : BaseRoleCreater
    {
       public ChildrenManager randomBornPos;
        public Button btAdd;
        public Button btDec;
        public Text txCount;
        private U3DObjectManager<PersonModel> objects;
        /// <summary>
        /// Role ids that RandomRoleID picks from at random for each spawned model.
        /// </summary>
        private string[] roles = new string[] { "Leon_1", "Elsa_1" };
        /// <summary>
        /// Number of models still to spawn; Update creates one per frame and decrements it, and
        /// CreateAdd raises it by one.
        /// </summary>
        public int count = 0;

        private string[] roleNames = new string[] {"爱丽丝", "聂豪",  "祁鹰", "夏七汐", "志玲姐姐", "高冷男神。", "公冶中恶", "诸葛翎", "Happy Girl", "赵雲", "Max", "猪神恋", "令狐复天",
            "南宫疾","火山熔岩","江无极","高冷灬女神","汤成败","余师","天才小熊猫","情缘边缘", "吉中道","惠焱"};
        /// <summary>
        /// Shared by all instances; Update calls Hide or Show every frame based on it.
        /// </summary>
        static bool isHide = false;

        /// <summary>
        /// Static registry of spawned models read by Hide and Show; OnDestroy replaces it with an
        /// empty list.
        /// </summary>
        public static ArrayList list = new ArrayList();

        private void Start()
        {
            objects = new U3DObjectManager<PersonModel>();
        }

        private void Update()
        {
            if (count > 0)
            {
                bool isHit;
                // GetGroundPosition always reports a hit, so with count 3 one model spawns on each
                // of the next three frames.
                Vector3 pos = GetGroundPosition(Vector3.down, out isHit);
                if (isHit)
                {
                    CreateRandomRole(pos);
                    count--;
                }
            }
            if (isHide)
            {
                Hide();
            }
            else
            {
                Show();
            }
        }

        

        /// <summary>
        /// Ignores dir and picks uniformly from twelve entries; the first point is listed twice, so
        /// it is chosen with chance 2/12.
        /// </summary>
        public Vector3 GetGroundPosition(Vector3 dir, out bool isHit)
        {
            ArrayList pos = new ArrayList();
            pos.Add(new Vector3(-9.2f, 1.1f, -10.4f));
            pos.Add(new Vector3(-9.2f, 1.1f, -10.4f));
            pos.Add(new Vector3(-11.2f, 0.5f, -15.5f));
            pos.Add(new Vector3(-1.8f, 2.3f, -8.5f));
            pos.Add(new Vector3(-0.1f, 2.5f, -6.2f));
            pos.Add(new Vector3(1.7f, 2.3f, -7.6f));
            pos.Add(new Vector3(9.3f, 1.7f, -7.6f));
            pos.Add(new Vector3(10.3f, 0.6f, -11.6f));
            pos.Add(new Vector3(11.5f, 0.4f, -11.5f));
            pos.Add(new Vector3(1.0f, 0.3f, -16.2f));
            pos.Add(new Vector3(3.5f, 0.5f, -15.4f));
            pos.Add(new Vector3(4.5f, 0.2f, -16.2f));

            // The integer Range excludes its max, so r falls in 0..11; the ToString and Parse
            // round trip yields the same int.
            int r = int.Parse(UnityEngine.Random.Range(0, pos.Count).ToString());
            isHit = true;
            return (Vector3)pos[r];
        }

        private void CreateAdd()
        {
            count++;
        }

        private void Create(string roleid, Vector3 createPos)
        {
            string cloth = "";
            // Creation finishes in the callback; if it yields null, nothing is registered or
            // positioned.
            PersonModel.CreatePersonModelWalk(RandomRoleID(), cloth, false, transform, (pm) =>
            {
                PersonModel role = pm;
                if (role != null)
                {
                    NavMove move = role.GetComponent<NavMove>();
                    list.Add(role);

                    GhostRoleCtrl ghostRole = role.gameObject.AddComponentOnce<GhostRoleCtrl>();
                    ghostRole.creater = this;
                    // Uses the createPos captured from the call that started this creation.
                    role.transform.position = createPos;
                    objects.Add(role);
                }
            });
        }

        public static void Hide()
        {
            isHide = true;
            for(int i = 0, max = list.Count; i < max; i++)
            {
                // Null entries are skipped rather than cast.
                if (list[i] == null) continue;
                ((PersonModel)list[i]).gameObject.SetActive(false);
            }
        }

        public static void Show()
        {
            isHide = false;
            for (int i = 0, max = list.Count; i < max; i++)
            {
                if (list[i] == null) continue;
                ((PersonModel)list[i]).gameObject.SetActive(true);
            }
        }

        private string RandomRoleID()
        {
            return roles[Random.Range(0, roles.Length)];
        }

        private string RandomRoleName()
        {
            return roleNames[Random.Range(0, roleNames.Length)];
        }

        private string RoleEquie()
        {
            // Range(0, 3) gives 0..2, so this returns "1", "2" or "3".
            return (Random.Range(0, 3) + 1).ToString();
        }

        private void CreateRandomRole(Vector3 createPos)
        {
            Create(RandomRoleID(), createPos);
        }

        private void Delete()
        {
            // Takes a random managed model and removes it from the manager and the static list
            // before destroying its GameObject.
            PersonModel p = objects.RandObject();
            objects.Dec(p);
            list.Remove(p);
            Destroy(p.gameObject);
        }

        private void OnDestroy()
        {
            list = new ArrayList();
        }
    } 
}
