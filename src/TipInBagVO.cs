using System;

/// <summary>
/// What TipInBag shows: an award list, the rides it unlocks (shown first) and a title.
/// </summary>
public class TipInBagVO
{
	public string award;
	public string openRide;
	public string title;
	public Action closeCB;

	public TipInBagVO(string award, string openRide = null, string title = null)
	{
		this.award = award;
		this.openRide = openRide;
		this.title = title;
	}

	/// <summary>
	/// The rides followed by the awards, comma separated.
	/// </summary>
	public string AllAwards()
	{
		if (string.IsNullOrEmpty(openRide))
		{
			return award ?? string.Empty;
		}
		if (string.IsNullOrEmpty(award))
		{
			return openRide;
		}
		return openRide + "," + award;
	}
}
