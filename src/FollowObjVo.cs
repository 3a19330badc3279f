using System.Collections.Generic;

/// <summary>
/// The drag-and-drop settings by tag, and which tags have a piece in the hand.
/// </summary>
public static class FollowObjVo
{
    static Dictionary<int, FollowObjVoSetting> settings = new Dictionary<int, FollowObjVoSetting>();
    static Dictionary<int, int> processing = new Dictionary<int, int>();

    public static void AddSetting(int tag, FollowObjVoSetting setting)
    {
        settings[tag] = setting;
    }

    public static void RemoveSetting(int tag)
    {
        settings.Remove(tag);
        processing.Remove(tag);
    }

    public static FollowObjVoSetting GetSetting(int tag)
    {
        FollowObjVoSetting setting;
        settings.TryGetValue(tag, out setting);
        return setting;
    }

    /// <summary>
    /// True while a piece of this tag is being dragged.
    /// </summary>
    public static bool IsProcessing(int tag)
    {
        int count;
        return processing.TryGetValue(tag, out count) && count > 0;
    }

    public static void BeginProcess(int tag)
    {
        int count;
        processing.TryGetValue(tag, out count);
        processing[tag] = count + 1;
    }

    public static void EndProcess(int tag)
    {
        int count;
        if (processing.TryGetValue(tag, out count))
        {
            if (count <= 1)
                processing.Remove(tag);
            else
                processing[tag] = count - 1;
        }
    }
}
