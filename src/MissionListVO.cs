/// <summary>
/// The copy a mission jump opens in CopySelect: its chapter and pass type.
/// </summary>
public class MissionListVO : Vo_CopySelect
{
    public MissionListVO(int cid, int typePass) : base(cid)
    {
        // With no copy (cid 0) the chapter stays -1 and only the pass type is set.
        this.typePass = typePass;
    }
}
