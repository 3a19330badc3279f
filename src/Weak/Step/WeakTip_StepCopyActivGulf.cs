/*
 * Three-step guide from the activity-copy icon to the gulf treasure cell, ending in a message that
 * advances on click. The second step sets isChangScene, points with an arrow set by setArrow, and
 * has updataFunc. That function shows the arrow only when the cell sits low enough on the canvas.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Weak.Step
{
    /// <summary>
    /// 海湾宝藏
    /// </summary>
    public class WeakTip_StepCopyActivGulf : WeakTip_Step
    {
        public WeakTip_StepCopyActivGulf()
            : base()
        {

        }
        protected override void addData()
        {
            viewname = "Ladder";
            viewname += ",HeroPet";
            viewname += ",HeroUpgradeMainRole";
            viewname += ",SuperEquip";
            viewname += ",RideDressUp";
            viewname += ",DressUp";
            viewname += ",ActivityYY";
            viewname += ",ChouCardV2";
            List<WeakTip_Vo> listvo = new List<WeakTip_Vo>();
            WeakTip_Vo tipsvo = new WeakTip_Vo();
            tipsvo.name = "主界面活动副本图标";
            tipsvo.isOrderPass = true;
            tipsvo.nextTypes.Add("MainCopyActiv");
            tipsvo.findContTrans = "ActCopy_Click";
            listvo.Add(tipsvo);
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "海湾宝藏";
            tipsvo.nextTypes.Add("Main");
            tipsvo.isChangScene = true;
            tipsvo.nextTypesFilter.Add("ActivGulf");
            tipsvo.findContTrans = "CellResGulf";
            tipsvo.updataFunc = updataFunc;
            tipsvo.setArrow(new Vector2(0, 44), new Vector3(0, 0, 90), new Vector3(40, 40, 22));
            listvo.Add(tipsvo);
            //相关的活动副本打开
            tipsvo = new WeakTip_Vo();
            tipsvo.name = "海湾宝藏";
            tipsvo.delayShow = 0.2f;
            tipsvo.nextTypes.Add("f");
            tipsvo.isFinger = false;
            tipsvo.isCricle = false;
            tipsvo.clickNext = 1;
            tipsvo.msg = Language.Get(49003);
            tipsvo.msgPos = new Vector2(0, -355);
            listvo.Add(tipsvo);
            ListStep.Add(listvo);
        }

        /// <summary>
        /// Maps the cell's world position to a screen point through cameraUI, then to a local point
        /// in the main canvas. It shows the arrow only when that y is below -203, so y -250 shows
        /// it and y -100 hides it. If the cell is not found, the arrow is left as it was.
        /// </summary>
        private void updataFunc(WeakTip obj)
        {
            GameObject gvobj = GameObject.Find("VerticalTableView/Content/CellResGulf");
            if (gvobj)
            {
                Vector2 stclickPos;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(UIController.instance.canvasMain.transform as RectTransform
                    , UIController.instance.cameraUI.WorldToScreenPoint(gvobj.transform.position)
                    , UIController.instance.canvasMain.worldCamera, out stclickPos);
                obj.setArrowVisible(stclickPos.y < -203);
            }
        }
        
        public override List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return ListStep[0];
        }
    }
}
