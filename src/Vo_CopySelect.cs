/// <summary>
/// Bundles a chapter and pass type with the copy order or activity order they came from; chapterID
/// and typePass default to 1.
/// </summary>
public class Vo_CopySelect
{
    public OrderActivCopyVo orderActivVo;
	public OrderCopyVo orderVo;
    public int chapterID = 1;
	public int typePass = 1;

	public Vo_CopySelect(int _chapterID, int _typePass, OrderCopyVo _orderVo)
	{
		chapterID = _chapterID;
		typePass = _typePass;
		orderVo = _orderVo;
	}

	public Vo_CopySelect(OrderCopyVo _orderVo)
	{
		orderVo = _orderVo;
		if (_orderVo != null)
		{
			chapterID = _orderVo.id_chapter;
			typePass = orderVo.partType;
		}
	}

	/// <summary>
	/// The order is built from the copy id. If the id is not positive or has no base_copy row, the
	/// order's defaults of -1 and 1 become chapterID and typePass.
	/// </summary>
	public Vo_CopySelect(int _cid)
	{
        orderVo = new OrderCopyVo();
        orderVo.cid = _cid;
		if (orderVo != null)
		{
			chapterID = orderVo.id_chapter;
			typePass = orderVo.partType;
		}
	}
    
    /// <summary>
    /// Activity orders leave orderVo null and keep chapterID and typePass at 1.
    /// </summary>
    public Vo_CopySelect(OrderActivCopyVo _orderActivVo)
    {
        orderActivVo = _orderActivVo;
        orderVo = null;
    }
}
