using System.Collections.Generic;

/// <summary>
/// Sound switches by place: the settings (User_options) turn each place on or off, the scenes set
/// currentPlace.
/// </summary>
public class OptionBLL
{
	public enum Place
	{
		Town,
		Fight,
		Ui,
		All
	}

	public Place currentPlace = Place.Town;

	private Dictionary<Place, bool> placeSound = new Dictionary<Place, bool>();

	public void SetPlaceSoundStatus(Place place, bool isOn)
	{
		placeSound[place] = isOn;
	}
}
