using UnityEngine;

/// <summary>
/// A panel controller showing one piece of data. Setting Data redraws: UpdateUI, or UpdateUINull
/// for null. Before the view shows, Data is taken from the data handed to the view.
/// </summary>
public class UIViewController<T> : UIViewController
{
    protected T data;

    public T Data
    {
        get { return data; }
        set
        {
            data = value;
            if (data == null)
            {
                UpdateUINull();
            }
            else
            {
                UpdateUI();
            }
        }
    }

    protected override void OnBeforeShow()
    {
        base.OnBeforeShow();
        object pipelineData = GetPinelineData();
        Data = pipelineData is T ? (T)pipelineData : default(T);
    }

    public virtual void UpdateUI()
    {
    }

    public virtual void UpdateUINull()
    {
    }
}
