/*
 * Renders one row of the monster exchange list by row type: 1 shows a chapter title, 2 shows an
 * info text, and any other type shows a strip of monster child cells cloned from a hidden
 * template. For strip rows, setData reuses existing children by index, clones more or destroys the
 * surplus to match the data list, then sets the row height from the data.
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
    public class MonsterChangeCell : MonoBehaviour
    {
        [SerializeField]
        private Text txt_title;
        [SerializeField]
        private Text txt_infoTip;
        [SerializeField]
        private RectTransform cont;
        [SerializeField]
        private GameObject prefabCell;

        private List<MonsterChangeCellChild> listChild;
        private RectTransform rect;
        private void Awake()
        {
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
        public void setData(MonsterChangeView_VO vo)
        {
            // Types 1 and 2 are text-only rows; both return before the children list or the row
            // height is touched.
            if (vo.typeOf == 1)
            {
                txt_title.text = vo.chapterName;
                return;
            }
            if (vo.typeOf == 2)
            {
                txt_infoTip.text = vo.infoStr;
                return;
            }
            for (int i = 0; i < vo.listBase.Count; i++)
            {
                if (listChild == null)
                {
                    listChild = new List<MonsterChangeCellChild>();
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
                    MonsterChangeCellChild cardList = go.GetComponent<MonsterChangeCellChild>();
                    cardList.setData(vo.listBase[i]);
                    listChild.Add(cardList);
                }
            }
            if (listChild != null && listChild.Count > vo.listBase.Count)
            {
                // i stays fixed, because it is decremented and then incremented, while each
                // RemoveAt shrinks the list. Entries at index listBase.Count are removed until the
                // counts match; for example, 4 children and 1 item removes index 1 three times.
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
