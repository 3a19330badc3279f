/*
 * Drives the bottom role-switch bar. Awake clones the one scene cell twice under the same parent,
 * giving three cells. SetData fills one cell per role in order and hides the remaining cells.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ChangePlay {
    /// <summary>
    /// 小人切换界面
    /// </summary>
    public class ChangeBottomUI : BaseISingleton<ChangeBottomUI> {
        [SerializeField]
        private RoleCell cells;
        public UIRideButton uiRide;

        private List<RoleCell> list;

        protected override void Awake() {
            base.Awake();
            list = new List<RoleCell>();
            list.Add(cells);
            for (int i = 0; i < 2; i++) {
                RoleCell cell = Instantiate(cells);
                cell.transform.SetParent(cells.transform.parent, false);
                list.Add(cell);
            }
        }

        /// <summary>
        /// listRole may hold at most three roles, since a fourth would index past the cells.
        /// </summary>
        public void SetData(List<RoleBase> listRole) {
            int i = 0;
            int iMax;
            iMax = listRole.Count;
            for (; i < iMax; i++) {
                list[i].SetData(listRole[i].Data);
            }
            iMax = list.Count;
            for (; i < iMax; i++) {
                list[i].gameObject.SetActive(false);
            }
        }
    }
}
