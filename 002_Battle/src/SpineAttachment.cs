using Spine;
using Spine.Unity;

/// <summary>
/// Dress parts are attachments of the dress skeleton's default skin, named by their path
/// "folder/slot/slot".
/// </summary>
public static class SpineAttachment
{
    public static Attachment GetAttachment(string url, SkeletonDataAsset dataAsset)
    {
        if (dataAsset == null) return null;
        SkeletonData data = dataAsset.GetSkeletonData(true);
        if (data == null || data.DefaultSkin == null) return null;
        string[] parts = url.Split('/');
        int slotIndex = data.FindSlotIndex(parts.Length > 1 ? parts[parts.Length - 1] : url);
        if (slotIndex < 0) return null;
        return data.DefaultSkin.GetAttachment(slotIndex, url);
    }
}
