/// <summary>
/// Wraps one selectVip value, which defaults to -1 when none is passed.
/// </summary>
public class VipSelectType
{
    public int selectVip = -1;

    public VipSelectType(int _selectVip = -1)
    {
        this.selectVip = _selectVip;
    }
}
