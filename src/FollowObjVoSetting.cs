using System;

/// <summary>
/// What a screen does when the drag-and-drop pieces of its tag (FollowObjRes.tag) are made,
/// picked up, put on a slot, removed, cancelled, swapped or clicked.
/// </summary>
public class FollowObjVoSetting
{
    public Action<FollowObjDrag, FollowObjRes> onNewRes;
    public Action<FollowObjRes> onBeginDragRes;
    public Action<FollowObjTarget, FollowObjRes> onPutRes;
    public Action<FollowObjRes> onRemoveRes;
    public Action<FollowObjRes, bool> onCancelRes;
    public Action<FollowObjRes, FollowObjRes> onReplaceRes;
    public Action<FollowObjRes> onClickRes;
}
