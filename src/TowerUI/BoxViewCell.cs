/*
 * Shows a grid of box rewards parsed from a comma-separated string. setData builds one
 * TowerBoxResVo per element and reloads, and OnUpdateCell binds and activates a TowerCell_BoxRes
 * for each one. OnClickOpenAll marks every box opened with animation for one Reload, then sets the
 * flags to already-played, so later reloads show the boxes opened without replaying the animation.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TowerUI;

namespace TowerUI
{
    public class BoxViewCell : GridDataListController<TowerBoxResVo>
    {
        private bool isOpen = false;
        protected override void Awake()
        {
            // The template prefab is hidden before base Awake, so only cells activated in
            // OnUpdateCell are visible.
            if (prefabCell != null)
                prefabCell.gameObject.SetActive(false);
            base.Awake();

        }
        public void setData(string str)
        {
            string[] _arr = str.ToArray(',');
            this.dataList = new List<TowerBoxResVo>();
            for (int i = 0; i < _arr.Length; i++)
            {
                this.dataList.Add(new TowerBoxResVo(_arr[i]));
            }
            this.Reload();
        }
        protected override void OnUpdateCell(RectTransform cell, int i)
        {
            TowerCell_BoxRes _cell = cell.GetComponent<TowerCell_BoxRes>();
            _cell.gameObject.SetActive(true);
            _cell.setData(dataList[i]);
        }

        public void OnClickOpenAll()
        {
            for (int i = 0; i < this.dataList.Count; i++)
            {
                this.dataList[i].isOpened = true;
                this.dataList[i].isPlayAnim = true;
            }
            Reload();
            for (int i = 0; i < this.dataList.Count; i++)
            {
                this.dataList[i].isOpened = true;
                this.dataList[i].isPlayAnim = false;
                this.dataList[i].isPlayAnimed = true;
            }

            isOpen = true;

        }




    }
}
