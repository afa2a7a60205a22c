/// <summary>
/// A room position in the town grid: row (floor) and column. X and Y are the same two numbers.
/// </summary>
public class VectorInt2
{
    public int Row;
    public int Column;

    public VectorInt2(int row, int column)
    {
        Row = row;
        Column = column;
    }

    public int X { get { return Row; } }

    public int Y { get { return Column; } }
}
