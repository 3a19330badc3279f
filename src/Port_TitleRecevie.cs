/*
 * Forwards title-receive events to the TitleReceive singleton. Add queues a vo with the title id
 * and its base-table name, and NextStep advances only outside the tutorial and when the title
 * function is open. Open and Close toggle whether it runs.
 */
using System;
using LitJson;

public class Port_TitleRecevie : IPort
{
    public Action<int> OnValueChanged;

    public Port_TitleRecevie() { }

    public void Add(User_title ut)
    {
        TitleReceiveVo vo = new TitleReceiveVo();
        vo.id = ut.tid;
        // The base title table must contain ut.tid for this lookup.
        vo.name = DataPort.title.GetBaseTitle.Find(d => (d.id == ut.tid)).name;
        TitleReceive.getInstance().AddVo(vo);
    }

    public void NextStep()
    {
        if(!TeachStepManage.IsTeach())
			if (OpenFunc.IsOpen(BtnFuncCellType.c称号))
        		TitleReceive.getInstance().NextStep();
    }

    public void Open()
    {
        TitleReceive.getInstance().setRun(true);
    }

    public void Close()
    {
        TitleReceive.getInstance().setRun(false);
    }


    public void Destroy()
    {
        OnValueChanged = null;
    }

}
