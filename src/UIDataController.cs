using UnityEngine;

/// <summary>
/// A cell or part showing one piece of data. Setting Data redraws: UpdateUI, or UpdateUINull for
/// null.
/// </summary>
public class UIDataController<T> : MonoBehaviour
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

    protected virtual void Awake()
    {
    }

    public virtual void UpdateUI()
    {
    }

    public virtual void UpdateUINull()
    {
    }
}
