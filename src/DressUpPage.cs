/// <summary>
/// The page the dress-up screen opens on.
/// </summary>
public enum DressUpPage
{
    Fashion,
    // the menu's name for the outfits page
    Dress = Fashion,
    Ride
}
