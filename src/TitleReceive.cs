using System.Collections.Generic;

/// <summary>
/// Shows the titles received one after another in the "TipTitle" view, while running.
/// </summary>
public class TitleReceive
{
    const string VIEW_NAME = "TipTitle";

    static TitleReceive instance = null;

    public static TitleReceive getInstance()
    {
        if (instance == null)
        {
            instance = new TitleReceive();
            UIView.HideEvent += instance.OnViewHide;
        }
        return instance;
    }

    private Queue<TitleReceiveVo> listVo = new Queue<TitleReceiveVo>();
    private bool isRun = false;

    public void AddVo(TitleReceiveVo vo)
    {
        listVo.Enqueue(vo);
    }

    public void setRun(bool run)
    {
        isRun = run;
    }

    /// <summary>
    /// Shows the next title, unless stopped, none is waiting or one is shown.
    /// </summary>
    public void NextStep()
    {
        if (!isRun || listVo.Count == 0)
        {
            return;
        }
        UIView view = UIViewManager.FindPanel(VIEW_NAME);
        if (view != null && view.gameObject.activeSelf && view.viewState == ViewState.Show)
        {
            return;
        }
        MainController.OpenUI(VIEW_NAME, null, listVo.Dequeue(), true);
    }

    void OnViewHide(string viewName)
    {
        if (viewName == VIEW_NAME)
        {
            NextStep();
        }
    }
}
