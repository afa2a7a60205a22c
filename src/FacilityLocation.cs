/// <summary>
/// Holds a grid position as a row and column pair; ToString renders it as rows, a spaced dash and
/// columns, for example 3 - 7.
/// </summary>
public class FacilityLocation
{
	public FacilityLocation()
	{
	}

	public FacilityLocation(int rows, int columns)
	{
		this.Rows = rows;
		this.Columns = columns;
	}

	public int Rows
	{
		get;
		set;
	}

	public int Columns
	{
		get;
		set;
	}

	public void SetLocation(int rows, int columns)
	{
		this.Rows = rows;
		this.Columns = columns;
	}

	public override string ToString()
	{
		return string.Concat(new object[]
		{
			this.Rows,
			" - ",
			this.Columns
		});
	}
}
