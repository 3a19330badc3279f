using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading screen: a bar made of parts (AddHandle), each adding its points, shown from Begin
/// until the bar is full or the loading ends.
/// </summary>
public class LoadingProgressUI : MonoBehaviour
{
    public UISliderController progressBar;
    public Text txtProgress;

    private List<LoadingProgressInfo> handles = new List<LoadingProgressInfo>();
    private bool isProgress = false;

    public float Progress
    {
        get
        {
            float progress = 0f;
            for (int i = 0; i < handles.Count; i++)
            {
                progress += handles[i].Progress;
            }
            return Mathf.Clamp(progress, 0f, 100f);
        }
    }

    public void Begin()
    {
        handles.Clear();
        isProgress = false;
        gameObject.SetActive(true);
        ShowProgress(0f);
    }

    public bool StartProgress()
    {
        isProgress = true;
        return gameObject.activeSelf;
    }

    public LoadingProgressInfo AddHandle(LoadingProgressInfo.ProgressType type)
    {
        LoadingProgressInfo info = new LoadingProgressInfo(type);
        handles.Add(info);
        return info;
    }

    /// <summary>
    /// Ends the loading screen at once, as on logging out.
    /// </summary>
    public void LoaderEndLoginOut()
    {
        End();
    }

    void End()
    {
        isProgress = false;
        handles.Clear();
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (!isProgress)
        {
            return;
        }
        float progress = Progress;
        ShowProgress(progress);
        if (progress >= 100f)
        {
            End();
        }
    }

    void ShowProgress(float progress)
    {
        progressBar.fillAmount = progress / 100f;
        txtProgress.text = Mathf.FloorToInt(progress) + "%";
    }
}
