/// <summary>
/// Marks the data stores that DataPort holds.
/// </summary>
public interface IPort
{
}
