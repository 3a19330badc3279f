/*
 * Draws one artifact's ring of star points and the lines between them, and reports the selected
 * point. Below level 2 each point's state comes from spec (0 not appeared, 1 appeared with an
 * effect, 2 activated), and a line is lit only when both its ends are activated. From level 2 up,
 * all lines are lit; points before sort use the current level's sprite and the rest use the
 * previous level's. The selection leaves through callBack, which SuperEquipDisk assigns.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SuperEquipPoint : MonoBehaviour {
    [SerializeField]
    private SuperEquipPointCell[] points;

    [SerializeField]
    private Image[] lines;

    [SerializeField]
    private Sprite[] pointsSpr;

    [SerializeField]
    private Sprite[] linesSpr;

    [SerializeField]
    private GameObject objEff;

    [SerializeField]
    private Sprite[] pointLvSpr;

    private User_artifact userArtifact;

    /// <summary>
    /// Unlit lines are drawn at alpha 75/255, lit ones fully opaque.
    /// </summary>
    private Color alphaColor = new Color(1, 1, 1, 75 / 255f);
    private Color alphaColorC = new Color(1, 1, 1, 1);

    public Action<int> callBack;

    /// <summary>
    /// Last selected index, kept unchanged when SetData receives -1.
    /// </summary>
    private int curSelectPoint;

    //设置数据
    public void SetData(User_artifact _userArtifact, int _curSelectPoint) {

        userArtifact = _userArtifact;
        //sort 从1开始
        if(_curSelectPoint >= points.Length){
            return;
        }

        if (_curSelectPoint != -1){
            curSelectPoint = _curSelectPoint;
        }
        
        //未升到1级( 未升到2级 )
        if (userArtifact.lv <= 1) {
            string[] temp = userArtifact.spec;
            for (int i = 0, length = temp.Length; i < length; i++) {
                if(int.Parse(temp[i]) == 0) {
                    //未出现
                    points[i].SetContent(pointsSpr[0]);
                } else if(int.Parse(temp[i]) == 1) {
                    //已出现
                    points[i].SetContent(pointsSpr[0], objEff);
                } else
                {
                    //已激活
                    points[i].SetContent(pointsSpr[1]);
                }
            }

            //当前选择的点
            if(_curSelectPoint != -1)
            {
                Toggle toggle = points[curSelectPoint >= points.Length ? points.Length : curSelectPoint].GetComponent<Toggle>();
                toggle.isOn = true;
            }

            //设置线条
            string[] linesNum = userArtifact.BaseArtifact.line.ToArray(',');
            for (int i = 0, length = linesNum.Length; i < length; i++) {
                // Each entry is "a_b" with 1-based point numbers paired with lines[i] by order;
                // e.g. "2_3" lights the line only if spec[1] and spec[2] are both 2.
                string[] points = linesNum[i].ToArray('_');

                if (int.Parse(temp[int.Parse(points[0]) - 1]) == 2 && int.Parse(temp[int.Parse(points[1]) - 1]) == 2) {
                    lines[i].color = alphaColorC;
                } else {
                    lines[i].color = alphaColor;
                }
            }
        } else {
            //display全部灰线
            int i = 0;
            for (i = 0; i < lines.Length; i++) {
                lines[i].color = alphaColorC;
            }

            SuperEquipPointCell sec;
            
            int sort = userArtifact.sort;

            for (i = 0; i < points.Length; i++){
                sec = points[i];
                // E.g. level 3 with sort 2: points 0 and 1 use pointLvSpr[2], the rest
                // pointLvSpr[1].
                if(i<sort){
                    sec.SetContent(pointLvSpr[userArtifact.lv - 1]);
                }else{
                    sec.SetContent(pointLvSpr[userArtifact.lv - 2]);
                }

                // Turns exactly the selected toggle on and all others off.
                if(_curSelectPoint != -1){
                    Toggle toggle = points[i].GetComponent<Toggle>();
                    toggle.isOn = _curSelectPoint == i ? true : false;
                }
            }
        }

        // Reports the selection on every call, even when unchanged.
        SelectPoint(curSelectPoint);
        
    }

    /// <summary>
    /// Also called by SuperEquipPointCell when its toggle turns on.
    /// </summary>
    public void SelectPoint(int index){
        curSelectPoint = index;
        if(callBack != null){
            callBack(index);
        }
    }

    void OnDestroy(){
        callBack = null;
    }

    /// <summary>
    /// Returns null for an index past the last point.
    /// </summary>
    public GameObject PointObject(int index) {
        if (index >= points.Length) {
            return null;
        }
        return points[index].gameObject;
    }

    public GameObject PointObj() {
        return points[curSelectPoint].gameObject;
    }
}
