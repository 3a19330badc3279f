using UnityEngine;

/// <summary>
/// Destroys its view once the view has hidden. UICache removes it from views it keeps.
/// </summary>
public class UIViewDestroyer : MonoBehaviour
{
    UIView view;

    void Awake()
    {
        view = GetComponent<UIView>();
        if (view != null)
        {
            view.stateTransform[(int)ViewState.Hide].callAfterEnterState.AddListener(OnHidden);
        }
    }

    void OnHidden()
    {
        // shown again while it hid (a dialog opened from the one closing), or as it hid: it stays for that
        if (view.hasPending || view.gameObject.activeSelf)
        {
            return;
        }
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        if (view != null)
        {
            view.stateTransform[(int)ViewState.Hide].callAfterEnterState.RemoveListener(OnHidden);
        }
    }
}
