/// <summary>
/// A cell of the guild play list, sorted by the level its function opens at.
/// </summary>
public interface IGuildPlay_Cell
{
    int openLv();
    int openfuncID();
}
