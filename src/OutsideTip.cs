using UnityEngine;

/// <summary>
/// Arrow at a screen border telling that enemies stand outside the camera on that side.
/// Appear and DisAppear are called every frame; only a change of state is applied.
/// </summary>
public class OutsideTip : MonoBehaviour
{
    private bool isShow = true;

    void Awake()
    {
        DisAppear();
    }

    public void Appear()
    {
        if (isShow)
        {
            return;
        }
        isShow = true;
        gameObject.SetActive(true);
    }

    public void DisAppear()
    {
        if (!isShow)
        {
            return;
        }
        isShow = false;
        gameObject.SetActive(false);
    }
}
