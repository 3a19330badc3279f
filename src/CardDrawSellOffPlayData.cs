/// <summary>
/// Per-play button options: skip is hidden by default, and back is shown when its moment comes
/// unless set false.
/// </summary>
public class CardDrawSellOffPlayData
{
	public bool isShowSkip;

	public bool isShowBack = true;
}
