/*
 * Places buff icon objects under the RectTransform that SearchComponent finds for "BuffTr" and
 * sizes each one as a square matching that parent's height. Icons are kept in a newest-first list,
 * and only the first three are active. AddBuffIcon and RemoveBuffIcon rerun the same pass over the
 * list, which drops destroyed entries and toggles visibility.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Battle.Buff
{
    public class BuffUIController : MonoBehaviour
    {
        public RectTransform buffParent;
        public List<GameObject> buffsObj = new List<GameObject>();
        // Use this for initialization
        void Awake()
        {
            buffParent = transform.SearchComponent<RectTransform>(gameObject, "BuffTr", true);
        }

        public void AddBuffIcon(GameObject obj)
        {
            obj.transform.SetParent(buffParent,false);
            LayoutElement layoutElement = obj.GetComponent<LayoutElement>();
            layoutElement.useGUILayout = true;
            // Width and height both take sizeDelta.y, so each icon is a square as tall as the
            // parent; a parent 40 units high gives 40 by 40 icons.
            layoutElement.preferredWidth = buffParent.sizeDelta.y;
            layoutElement.preferredHeight = buffParent.sizeDelta.y;
            layoutElement.minWidth = buffParent.sizeDelta.y;
            layoutElement.minHeight = buffParent.sizeDelta.y;


            // The newest icon goes to the front, so it is always among the three shown and the
            // oldest ones are hidden.
            buffsObj.Insert(0, obj);
            for (int i = 0; i < buffsObj.Count; i++)
            {
                // Destroyed icons compare equal to null under Unity's object equality and are
                // dropped here; i-- keeps the next entry from being skipped.
                if (buffsObj[i] == null)
                {
                    buffsObj.RemoveAt(i);
                    i--;
                    continue;
                }
                // Only indices 0 to 2 stay active; with five icons, the two oldest are hidden.
                if (i < 3)
                {
                    buffsObj[i].SetActive(true);
                }
                else
                {
                    buffsObj[i].SetActive(false);
                }
            }
        }

        public void RemoveBuffIcon(GameObject obj)
        {
            // When an icon is removed, the fourth icon, if there is one, moves up to index 2 and
            // is shown again by the pass below.
            buffsObj.Remove(obj);
            for (int i = 0; i < buffsObj.Count; i++)
            {
                if (buffsObj[i] == null)
                {
                    buffsObj.RemoveAt(i);
                    i--;
                    continue;
                }
                if (i < 3)
                {
                    buffsObj[i].SetActive(true);
                }
                else
                {
                    buffsObj[i].SetActive(false);
                }
            }
        }
    }
}
