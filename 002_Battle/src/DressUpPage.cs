/// <summary>
/// The page the dress-up screen opens on.
/// </summary>
public enum DressUpPage
{
    Dress,
    Fashion,
    Ride
}
