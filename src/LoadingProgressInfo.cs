using UnityEngine;

/// <summary>
/// One part of the loading bar. A Customized part is set by its owner through customProgress, in
/// points of the bar; a Scene part follows its scene load up to maxProgress points.
/// </summary>
public class LoadingProgressInfo
{
    public enum ProgressType
    {
        Customized,
        Scene
    }

    public ProgressType type;
    public float customProgress;
    public float maxProgress;
    public AsyncOperation levelAsync;

    public LoadingProgressInfo(ProgressType type)
    {
        this.type = type;
    }

    public float Progress
    {
        get
        {
            if (type == ProgressType.Scene)
            {
                return levelAsync == null ? 0f : (levelAsync.isDone ? 1f : levelAsync.progress) * maxProgress;
            }
            return customProgress;
        }
    }
}
