/*
 * Keeps a list of button-control entries loaded from JSON and answers whether a named button
 * should be shown. Load accepts either one object or an array, and each entry is merged by id.
 * isShowBtn hides a button only when some entry's name equals the key.
 */
using LitJson;
using System.Collections.Generic;
//按键控制类
public class Port_OpenBtn {
    List<Base_openbtn> queue = new List<Base_openbtn>();//按键控制列表
    Dictionary<int, int> dicChange = new Dictionary<int, int>();//动态改变功能Id列表

    public Port_OpenBtn() { }
    ~Port_OpenBtn() { }

    public void Load(JsonData jsonData) {
        if (jsonData == null) return;
        if (jsonData.IsArray) {
            for (int i = 0; i < jsonData.Count; i++) {
                AddUserData(jsonData[i]);
            }
        } else {
            AddUserData(jsonData);
        }
    }

    private void AddUserData(JsonData jsonData) {
        int id = (int)jsonData["id"];
        // Linear search by id, so an existing entry is updated in place and no duplicate is added.
        for (int i = 0; i < queue.Count; i++) {
            if (queue[i].id == id) {
                Base_openbtn item = queue[i];
                item.SetData(jsonData);
                return;
            }
        }
        queue.Add(new Base_openbtn(jsonData));
    }

    //根据下标名或其他标识 判断是否显示 key为btn名
    public bool isShowBtn(string key) {
        if (queue == null) return true;
        for (int i = 0; i < queue.Count; i++) {
            //当name为该标识时不显示
            if (!string.IsNullOrEmpty(queue[i].name) && queue[i].name.Equals(key)) {
                return false;
            }
        }
        // No matching name, including an empty list, means the button is shown by default.
        return true;
    }


}
