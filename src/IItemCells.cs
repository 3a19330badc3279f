/// <summary>
/// Marks the components that show an item cell.
/// </summary>
public interface IItemCells
{
}
