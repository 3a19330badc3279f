/*
 * A pop-up rule panel: setContent either shows a given string or builds rule text for a display
 * type, then activates the panel. For composite types the text lists each recipe from
 * DataPort.composite; a click on the panel hides it when Start had to add its Button.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Rule : MonoBehaviour {

    [SerializeField]
    private Text content;
    [SerializeField]
    private Text title;

    void Start () {
        // Only a Button added here gets the close listener; an existing Button keeps whatever
        // listeners it already has.
        Button tbtn = transform.GetComponent<Button>();
        if (null == tbtn)
        {
            tbtn = transform.gameObject.AddComponent<Button>();
            tbtn.onClick.AddListener(close);
        }
	}

    public void setContent(string info)
    {
        transform.gameObject.SetActive(true);
        content.text = info;
    }

    public void setContent(EnumType.DisplayType type)
    {
        string info = string.Empty;
        // SoulStone and Bible get the composite title and recipe list; every other type gets the
        // fixed text from createInfo().
        if (type == EnumType.DisplayType.SoulStone || type == EnumType.DisplayType.Bible)
        {
            title.text = "合成说明";
            info = createInfo(type);
        }
        else
        {
            title.text = "分解说明";
            info = createInfo();
        }
        transform.gameObject.SetActive(true);
        content.text = info;
    }
    private string createInfo() {
        string info = "装备分解规则\n";
        info += "1.在材料中添加装备和装备碎片，可以将其分解成1级幻化星石 \n";
        info += "2.分解获得的幻化星石可用于幻化星盘，幻化出高级物品  \n";
        info += "3.材料的品阶、强化等级、星级影响分解幸运值的高低  \n";
        info += "4.幸运值越高，分解出的1级幻化星石数量越多  \n";
        return info;
    }
    private string createInfo(EnumType.DisplayType type)
    {
        string nameType = string.Empty;
        int typeID;
        // typeID selects the composite recipes: 0 for SoulStone, 1 for Bible; other types return
        // an empty string.
        if (type == EnumType.DisplayType.SoulStone)
        {
            nameType = "魂石";
            typeID = 0;
        }
        else if (type == EnumType.DisplayType.Bible)
        {
            nameType = "天书";
            typeID = 1;
        }
        else
        {
            return string.Empty;
        }
        string info = "1.合成规则\n";
        List<Base_composite> baseList = DataPort.composite.getBaseByType(typeID);
        for (int i = 0; i < baseList.Count; i++)
        {
            // Each recipe becomes one line: required quality, rate, then generated qualities
            // joined by '/' with the type name after the last. Example: need_q 2, rate 50 and
            // generate_q_List ["3","4"] give QUALITY_CH[2] plus the type name, "  50%" padded to
            // width 5, and QUALITY_CH[3]/QUALITY_CH[4] plus the type name.
            string quality = Number2String.QUALITY_CH[baseList[i].need_q] + nameType;
            string name = string.Empty;
            int numMax = baseList[i].generate_q_List.Count;
            for (int j = 0; j < numMax; j++)
            {
                if (j == numMax - 1)
                {
                    name += Number2String.QUALITY_CH[int.Parse(baseList[i].generate_q_List[j])] + nameType;
                }
                else
                {
                    name += Number2String.QUALITY_CH[int.Parse(baseList[i].generate_q_List[j])] + "/";
                }
            } 
            string rate = string.Empty;
            rate = baseList[i].rate + "%";
            info += string.Format("{0}  {1,5}  获得  {2,0}\n", quality, rate, name);
        }
        if (type == EnumType.DisplayType.SoulStone)
        {
            info += "2.每次合成后将刷新结果魂石的所属英雄\n";
            info += "3.魂石来源:抽卡时抽中已有英雄后，英雄卡片自动转换成对应英雄魂石\n";
        }
        else if (type == EnumType.DisplayType.Bible)
        {
            info += "2.每次合成后将刷新天书的加成类型\n";
            info += "3.天书来源：XXXXXXXXXXXXXX\n";
        }
        return info;
    }

    //关闭
    private void close()
    {
        this.transform.gameObject.SetActive(false);
    }
}
