/*
 * Orders objects in depth by rewriting their z position. LayerItem components register with the
 * singleton LayerManager, which keeps one list per LayerType; each item's LayerData maps to a
 * LayerType. SetLayer and UpdateLayer mark a type as dirty, and Update sorts every dirty list by
 * LayerData, then key, then current z, before writing z values from that type's base depth in
 * steps of 5. The manager must be constructed before items awake; otherwise they log an error and
 * are not registered.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace LayerM
{
    /// <summary>
    /// 物件
    /// </summary>
    public class LayerItem : MonoBehaviour
    {
        /// <summary>
        /// None until assigned; CheckData replaces None with a value derived from the GameObject's
        /// Unity layer.
        /// </summary>
        [HideInInspector]
        /// <summary>
        /// 层级数据
        /// </summary>
        public LayerData data = LayerData.None;

        /// <summary>
        /// 应该为角色的ID
        /// </summary>
        private string _key;
        /// <summary>
        /// Setting the key runs OnEnable, so a key change also marks the item's layer type for
        /// re-sorting.
        /// </summary>
        public string key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
                OnEnable();
            }
        }

        public Transform tf { get; private set; }
        /// <summary>
        /// Registers the item only if a manager exists; tf is cached in either case, because
        /// sorting and depth writes read it.
        /// </summary>
        void Awake()
        {
            if (!LayerManager.valid)
            {
                Debug.LogError("LayerManager 未生成");
            }
            else
            {
                CheckData();

                LayerManager.I.AddItem(this);
            }
            tf = transform;
        }
        /// <summary>
        /// Each enable resolves data and marks its type dirty, so re-enabled objects are placed
        /// again.
        /// </summary>
        void OnEnable()
        {
            if(LayerManager.valid)
            {
                CheckData();
                LayerManager.I.UpdateLayer(data);
            }
        }
        void CheckData()
        {
            if (data == LayerData.None)
            {
                data = LayerManager.I.Layer2Data(gameObject.layer);
            }
        }
    }

    /// <summary>
    /// 因为unity可以同时设置layer层和order但是没有控制台且窗口上下冲突，所以暂时先把他们放在一层，到时候需要分开
    /// </summary>
    public class LayerVo
    {
        public LayerData role;
        public LayerBloodUi bloodUi;
    }
    /// <summary>
    /// 层级管理
    /// </summary>
    public class LayerManager
    {
        public static LayerManager I { get; private set; }

        Dictionary<LayerType, List<LayerItem>> listItems;
        public LayerManager()
        {
            if (valid)
            {
                return;
            }
            Init();
            InitLists();
            InitUpdate();
            I = this;
        }

        /// <summary>
        /// Z step between consecutive items in one sorted list.
        /// </summary>
        const float dis = 5;
        /// <summary>
        /// dicDep first holds a depth range size per type, then the loop turns the sizes into
        /// cumulative start depths. In insertion order this gives EffFront 0, Role 1000, UI 1500,
        /// Shadow 2000, EffBack 2100 and Bg 3000.
        /// </summary>
        void Init()
        {
            listItems = new Dictionary<LayerType, List<LayerItem>>();
            dicDep = new Dictionary<LayerType, float>();

            dicDep.Add(LayerType.EffFront, 1000);
            dicDep.Add(LayerType.Role, 500);
            dicDep.Add(LayerType.UI, 500);
            dicDep.Add(LayerType.Shadow, 100);
            dicDep.Add(LayerType.EffBack, 900);
            dicDep.Add(LayerType.Bg, 100);


            float count = 0;
            float curdis = 0;
            LayerType[] types = new LayerType[dicDep.Count];
            // Keys are copied to an array because assigning dicDep[item] while enumerating
            // dicDep.Keys would invalidate the enumerator.
            dicDep.Keys.CopyTo(types, 0);
            foreach (LayerType item in types)
            {
                curdis = dicDep[item];
                dicDep[item] = count;
                count += curdis;
            }

        }
        /// <summary>
        /// Dirty flag per LayerType; Update returns at once while all flags are false.
        /// </summary>
        Dictionary<LayerType, bool> dicUpdate;
        void InitUpdate()
        {
            dicUpdate = new Dictionary<LayerType, bool>();
            dicUpdate.Add(LayerType.Bg, false);
            dicUpdate.Add(LayerType.EffBack, false);
            dicUpdate.Add(LayerType.Shadow, false);
            dicUpdate.Add(LayerType.Role, false);
            dicUpdate.Add(LayerType.EffFront, false);
            dicUpdate.Add(LayerType.UI, false);
        }
        void InitLists()
        {
			listItems = new Dictionary<LayerType, List<LayerItem>>();
			listItems.Add(LayerType.Bg, new List<LayerItem>());
			listItems.Add(LayerType.EffBack, new List<LayerItem>());
			listItems.Add(LayerType.Shadow, new List<LayerItem>());
			listItems.Add(LayerType.Role, new List<LayerItem>());
			listItems.Add(LayerType.EffFront, new List<LayerItem>());
			listItems.Add(LayerType.UI, new List<LayerItem>());
		}

        /// <summary>
        /// 注意加入各种时都用这个去判断
        /// </summary>
        /// <returns>The to data.</returns>
        /// <param name="layer">Layer.</param>
        public LayerData Layer2Data(int layer)
        {
            LayerData data;
            if(layer == LayerMask.NameToLayer("Eff_back") || layer == LayerMask.NameToLayer("EffectBack"))
            {
                data = LayerData.EffBack;
            }
            else
            {
                data = LayerData.UI;
            }
            return data;
        }

        /// <summary>
        /// 需要类型 用于判断条件
        /// </summary>
        /// <returns>The to type.</returns>
        /// <param name="d">The data.</param>
        LayerType data2type(LayerData d)
        {
            LayerType type;
            switch (d)
            {
                case LayerData.RoleTop:
                case LayerData.RoleMain:
                case LayerData.RoleLeft:
                case LayerData.Boss:
                case LayerData.RoleRightJ:
                case LayerData.RoleRightY:
                case LayerData.Thing:
                case LayerData.Tower:
                case LayerData.RoleLast:
                    type = LayerType.Role;
                    break;
                case LayerData.UI:
                    type = LayerType.UI;
                    break;
                case LayerData.EffFront:
                    type = LayerType.EffFront;
                    break;
                case LayerData.EffBack:
                    type = LayerType.EffBack;
                    break;
                case LayerData.Bg:
                    type = LayerType.Bg;
                    break;
                default:
                    type = LayerType.UI;
                    break;
            }
            return type;
        }

		public static bool valid
		{
			get { return I != null; }
		}

        /// <summary>
        /// 在战斗结束之后销毁 后续没有再用到
        /// </summary>
        public static void Destroy()
        {
            I = null;
        }


        Dictionary<LayerType, float> deps = new Dictionary<LayerType, float>();
        Dictionary<LayerType, float> dicDep;

        #region 方法区

        /// <summary>
        /// Both role overloads create the LayerVo on first use and only store the value; neither
        /// touches any list or depth.
        /// </summary>
        public void SetLayer(FightRoleVo role, LayerData l)
        {
            if(role.layerVo == null)
            {
                role.layerVo = new LayerVo();
            }
            role.layerVo.role = l;
        }
        public void SetLayer(FightRoleVo role, LayerBloodUi l)
        {
            if (role.layerVo == null)
            {
                role.layerVo = new LayerVo();
            }
            role.layerVo.bloodUi = l;
        }
        public void SetLayer(GameObject gobj)
        {
            SetLayer(gobj, LayerData.None, null);
        }
        public void SetLayer(GameObject gobj, LayerData data)
        {
            SetLayer(gobj, data, null);
        }
        /// <summary>
        /// AddComponent runs Awake, which already registers a new item under its initial type, so
        /// the item is removed from that list before data changes to keep it out of two lists.
        /// </summary>
        public void SetLayer(GameObject gobj, LayerData data, string key)
        {
            LayerType type;
            LayerItem item = gobj.GetComponent<LayerItem>();
            if (item == null)
            {
                item = gobj.AddComponent<LayerItem>();
            }

            type = data2type(item.data);
            listItems[type].Remove(item);

            item.data = data;
            // The key setter runs OnEnable, which resolves a None value from the Unity layer and
            // marks it dirty before the new type is computed.
            item.key = key;

			type = data2type(item.data);
			listItems[type].Add(item);
		}
        /// <summary>
        /// Picks LayerData by the first matching rule in the order trap, name prefixes, controlled
        /// role, left-side role, boss, career 1, careers 2 or 3, then RoleLast. All of these map to
        /// the Role list, so the choice only changes the sort order inside it.
        /// </summary>
        public void SetLayer(RoleBase role)
        {
            if (role.layerItem == null)
            {
                role.layerItem = role.gameObject.AddComponent<LayerItem>();
            }
            role.layerItem.key = role.Data.eid.ToString();
            LayerType type = data2type(role.layerItem.data);
            listItems[type].Remove(role.layerItem);

            if(role.roleType == FightRoleType.Trap.ToString())
            {
                role.layerItem.data = LayerData.Thing;
            }
            else if(role.name.StartsWith("Mota"))
            {
                role.layerItem.data = LayerData.Tower;
            }
            else if (role.name.StartsWith("ZhangPeng") || role.name.StartsWith("B_Snow_Castle"))
            {
                role.layerItem.data = LayerData.RoleLast;
            }
            else if (role.name.StartsWith("Transfer"))
            {
                role.layerItem.data = LayerData.Thing;
            }
            else if(role.Data.controlRole)
            {
                role.layerItem.data = LayerData.RoleMain;
            }
            else if (role.Data.type == FightRoleType.Role.ToString())
            {
                role.layerItem.data = LayerData.RoleLeft;
            }
            else if (role.IsBoss)
            {
                role.layerItem.data = LayerData.Boss;
            }
            else if (role.career == 1)
            {
                role.layerItem.data = LayerData.RoleRightJ;
            }
            else if (role.career == 3 || role.career == 2)
            {
                role.layerItem.data = LayerData.RoleRightY;
            }
            else 
            {
                role.layerItem.data = LayerData.RoleLast;
            }

            type = data2type(role.layerItem.data);
            listItems[type].Add(role.layerItem);
            // This overload marks the Role list dirty explicitly.
            UpdateLayer(type);

        }

        /// <summary>
        /// The Contains check prevents a duplicate entry when an item registers again.
        /// </summary>
        public void AddItem(LayerItem item)
        {
            LayerType type = data2type(item.data);
            if (!listItems[type].Contains(item))
            {
                listItems[type].Add(item);
            }
        }

        public void UpdateLayer()
        {
        }
        public void UpdateLayer(LayerData d)
        {
            UpdateLayer(data2type(d));
        }
        public void UpdateLayer(LayerType t)
        {
            dicUpdate[t] = true;
        }
        #endregion

        #region update
        /// <summary>
        /// Removes destroyed items; Unity's overloaded == reports destroyed components as null. i
        /// and max are decremented after RemoveAt so the element that shifts into that slot is
        /// still checked.
        /// </summary>
        void CheckList()
        {
            foreach (var item in listItems)
            {
                for (int i = 0, max = item.Value.Count; i < max; i++)
                {
                    if (item.Value[i] == null || item.Value[i].gameObject == null)
                    {
                        item.Value.RemoveAt(i);
                        i--;
                        max--;
                    }
                }
            }
        }
        /// <summary>
        /// LayerManager is not a MonoBehaviour, so Unity never calls this; its owner must call it
        /// each frame.
        /// </summary>
        public void Update()
        {
            if (!dicUpdate.ContainsValue(true))
            {
                return;
            }

            CheckList();

            // Order: LayerData enum order, then key compared as text when both keys are set, then
            // current z. Keys sort as strings, so "12" comes before "7".
            System.Comparison<LayerItem> comparison = (r1, r2) =>
            {
                int index;
                LayerData d1 = r1.data;
                LayerData d2 = r2.data;

                index = d1.CompareTo(d2);
                if(index == 0)
                {
                    if (!string.IsNullOrEmpty(r1.key) && !string.IsNullOrEmpty(r2.key))
                    {
                        index = r1.key.CompareTo(r2.key);
                        if (index == 0)
                        {
                            index = r1.tf.position.z.CompareTo(r2.tf.position.z);
                        }
                    }
                    else
                    {
                        index = r1.tf.position.z.CompareTo(r2.tf.position.z);
                    }
                }
                
                return index;
            };
            // Only dirty lists are sorted; SetLayer then writes depths and clears their flags.
            foreach (var item in listItems)
            {
                if (!dicUpdate.ContainsKey(item.Key) || !dicUpdate[item.Key])
                {
                    continue;
                }
                //若都为A则key为队友和对手
                item.Value.Sort(comparison);
            }

            SetLayer();
        }
        /// <summary>
        /// Shadows are not kept in a list; each is placed at the Shadow base depth plus dis, for
        /// example 2000 + dis with the depths traced above.
        /// </summary>
        public void UpdateShadow(Transform tf, float dis = 0)
        {
            Vector3 _pos = tf.position;
            _pos.z = dicDep[LayerType.Shadow] + dis;
            tf.position = _pos;
        }
        

        /// <summary>
        /// Item i of a list gets z = base + 5i while x and y are kept, so the Role list at 1000
        /// gives 1000, 1005, 1010, and its 100th item reaches 1500, where UI begins.
        /// </summary>
        void SetLayer()
        {
            Vector3 _pos;
            foreach (var item in listItems)
            {
                if (!dicUpdate[item.Key])
                {
                    continue;
                }
                dicUpdate[item.Key] = false;
                float dep = dicDep[item.Key];
                for (int i = 0, max = item.Value.Count; i < max; i++)
                {
                    _pos = item.Value[i].tf.position;
                    _pos.z = dep;
                    dep += dis;
                    item.Value[i].tf.position = _pos;
                }
            }
        }

        #endregion
    }


}
