/// <summary>
/// 神器动画：战斗结束时判断是否先播放神器动画
/// </summary>
public static class ArtifactMovie
{
    /// <summary>
    /// True when a movie starts for this result (the movie then shows the result itself).
    /// No artifact movie is among the game's assets, so none starts and the result shows at once.
    /// </summary>
    public static bool JudgeArtifactMovie(bool isWin)
    {
        return false;
    }
}
