/// <summary>
/// Carries no data. CardDrawButtonController.SetData accepts it and does nothing with it.
/// </summary>
public class CardDrawButtonVo
{
}
