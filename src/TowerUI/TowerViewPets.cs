/*
 * Keeps one TowerCellPet per pet from TowerVoManage.instance. Reload reuses existing cells, makes
 * new ones from prefCell under container and destroys the extras. The handler is added to
 * onPetValueChanged once per manager instance, reloads only while the view is active, and is
 * removed on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TowerUI
{
    /// <summary>
    /// The pet picker of the tower team screen: one TowerCellPet per owned pet, redrawn when the
    /// team changes.
    /// </summary>
    public class TowerViewPets : MonoBehaviour
    {
        [SerializeField] private TowerCellPet prefCell;
        [SerializeField] private Transform container;

        private List<TowerCellPet> cells = new List<TowerCellPet>();
        /// <summary>
        /// The manager the handler is attached to. Comparing it with the current instance adds the
        /// handler once per manager, and adds it again if a new instance appears.
        /// </summary>
        private TowerVoManage listened;

        void OnEnable()
        {
            Reload();
        }

        /// <summary>
        /// Reloads in Start as well as OnEnable, which gives the manager a further chance to exist
        /// on the first showing.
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
                manage.onPetValueChanged += OnPetChanged;
            }
            List<TowerPetVO> list = manage.GetListPet();
            for (int i = 0; i < list.Count; i++)
            {
                if (i >= cells.Count)
                {
                    TowerCellPet cell = Object.Instantiate(prefCell);
                    cell.transform.SetParent(container, false);
                    cell.gameObject.SetActive(true);
                    cells.Add(cell);
                }
                cells[i].setData(list[i]);
            }
            // Walks down from the end so that RemoveAt does not shift cells still to be visited.
            // For example, 5 cells and 3 pets destroys cell 4, then cell 3.
            for (int i = cells.Count - 1; i >= list.Count; i--)
            {
                Destroy(cells[i].gameObject);
                cells.RemoveAt(i);
            }
        }

        void OnPetChanged(TowerPetVO vo)
        {
            if (gameObject.activeInHierarchy)
            {
                Reload();
            }
        }

        void OnDestroy()
        {
            if (listened != null && listened.onPetValueChanged != null)
            {
                listened.onPetValueChanged -= OnPetChanged;
            }
        }
    }
}
