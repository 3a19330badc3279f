/*
 * Base class for the guides. The constructor creates ListStep and then calls the virtual addData,
 * so subclasses fill their step lists during construction, before their own constructor bodies
 * run. Unless overridden, getData returns null and isCanStep returns true.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 步骤基类
/// </summary>
namespace Weak.Step
{
    //日常新手任务
    public class WeakTip_Step
    {
        //上一次加载界面、暂时不用
        public int currStep;
        //任务
        protected List<List<WeakTip_Vo>> ListStep;
        //跳转界面，暂时不用
        public int jumpOpenFunc = -1;
        //加载界面
        public string viewname = string.Empty;

        protected string lastName = "_Click";

        //没有按钮则不加载
        public bool awakeSceneShow = true;
        public WeakTip_Step()
        {
            currStep = 0;
            ListStep = new List<List<WeakTip_Vo>>();
            //初始化操作行为数据
            addData();
        }

        protected virtual void addData() { }

        //取任务行为数据
        public virtual List<WeakTip_Vo> getData(int mainAgain = 0)
        {
            return null;
        }

        //检查当前任务是否可用
        public virtual bool isCanStep(Base_openFunc _data = null)
        {
            return true;
        }
    }
}
