/// <summary>
/// Holds a pet record with two flags and an int; isFirst starts true.
/// </summary>
public class CardPetVO
{
    public User_pet pet;
    public bool isNew;
    public int oldCard;
    public bool isFirst = true;
}
