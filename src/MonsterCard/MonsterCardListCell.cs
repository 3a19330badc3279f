/*
 * Renders one row of the monster card list, either a chapter title or a strip of monster child
 * cells cloned from a hidden template. setData reuses existing children by index, clones more when
 * the data list is longer, and destroys the surplus when it is shorter. It then sets the row
 * height from the data while keeping the current width.
 */
using LitJson;
using SimpleSQL;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MonsterCard
{
    public class MonsterCardListCell : MonoBehaviour
    {
        [SerializeField]
        private Text txt_title;
        [SerializeField]
        private RectTransform cont;
        [SerializeField]
        private GameObject prefabCell;

        private List<MonsterCardListCellChild> listChild;
        private RectTransform rect;
        private void Awake()
        {
            // The template stays hidden in the scene, and each clone is activated separately in
            // setData.
            if (prefabCell)
            {
                prefabCell.gameObject.SetActive(false);
            }
        }
        private void Start()
        {

        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="vo"></param>
        public void setData(MonsterCardListView_VO vo)
        {
            // Type 1 rows only show the chapter name and return early, so the children and the row
            // height are left untouched.
            if (vo.typeOf == 1)
            {
                txt_title.text = vo.chapterName;
                return;
            }
            for (int i = 0; i < vo.listBase.Count; i++)
            {
                if (listChild == null)
                {
                    listChild = new List<MonsterCardListCellChild>();
                }
                // An existing child at this index is refilled in place; only indices past the
                // current count create new clones.
                if (listChild.Count > i)
                {
                    listChild[i].setData(vo.listBase[i]);
                }
                else
                {
                    GameObject go = GameObject.Instantiate<GameObject>(prefabCell);
                    go.gameObject.SetActive(true);
                    go.transform.SetParent(cont, false);
                    MonsterCardListCellChild cardList = go.GetComponent<MonsterCardListCellChild>();
                    cardList.setData(vo.listBase[i]);
                    listChild.Add(cardList);
                }
            }
            if (listChild != null && listChild.Count > vo.listBase.Count)
            {
                // Because i is decremented and then incremented, it stays fixed, and each RemoveAt
                // shrinks the list. So this removes the entry at index listBase.Count until the
                // counts match; for example, 5 children and 3 items removes index 3 twice.
                for (int i = vo.listBase.Count; i < listChild.Count; i--, i++)
                {
                    Destroy(listChild[i].gameObject);
                    listChild.RemoveAt(i);
                }
            }
            if (rect == null)
            {
                rect = this.gameObject.GetComponent<RectTransform>();
            }
            // Only the height comes from the data; the width is read back from the current rect.
            rect.sizeDelta = new Vector2(rect.rect.width, vo.height);
        }
    }
}
