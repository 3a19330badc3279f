/*
 * Mirrors the pet view for mounts. Reload sizes a list of TowerCellRide to GetListRide, reusing
 * cells, making new ones from prefCell under container and destroying the surplus. It subscribes
 * to onRideValueChanged once per manager instance, redraws on each change while active, and
 * unsubscribes in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TowerUI
{
    /// <summary>
    /// The mount picker of the tower team screen: one TowerCellRide per owned mount, redrawn when the
    /// team changes.
    /// </summary>
    public class TowerViewRide : MonoBehaviour
    {
        [SerializeField] private TowerCellRide prefCell;
        [SerializeField] private Transform container;

        private List<TowerCellRide> cells = new List<TowerCellRide>();
        /// <summary>
        /// The manager that currently holds OnRideChanged. A different TowerVoManage.instance gets
        /// the handler added once, with no double subscription to the same one.
        /// </summary>
        private TowerVoManage listened;

        void OnEnable()
        {
            Reload();
        }

        /// <summary>
        /// Start reloads too, so a manager created by another Start after OnEnable is still picked
        /// up on the first showing.
        /// </summary>
        void Start()
        {
            Reload();
        }

        public void Reload()
        {
            TowerVoManage manage = TowerVoManage.instance;
            // The team is made in TowerFormation.Start, which may come after this view is shown.
            if (manage == null)
            {
                return;
            }
            if (listened != manage)
            {
                listened = manage;
                manage.onRideValueChanged += OnRideChanged;
            }
            List<TowerRideVO> list = manage.GetListRide();
            for (int i = 0; i < list.Count; i++)
            {
                if (i >= cells.Count)
                {
                    TowerCellRide cell = Object.Instantiate(prefCell);
                    cell.transform.SetParent(container, false);
                    cell.gameObject.SetActive(true);
                    cells.Add(cell);
                }
                cells[i].setData(list[i]);
            }
            // Removes from the back so indices stay valid while shrinking. For example, 4 cells
            // and 1 mount leaves only cell 0.
            for (int i = cells.Count - 1; i >= list.Count; i--)
            {
                Destroy(cells[i].gameObject);
                cells.RemoveAt(i);
            }
        }

        void OnRideChanged(TowerRideVO vo)
        {
            if (gameObject.activeInHierarchy)
            {
                Reload();
            }
        }

        void OnDestroy()
        {
            if (listened != null && listened.onRideValueChanged != null)
            {
                listened.onRideValueChanged -= OnRideChanged;
            }
        }
    }
}
