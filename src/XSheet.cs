/*
 * Parses text sheet data. A comma-separated header line ending in a newline gives the column
 * names. The rest is cut into rows of colon-separated cells, one row per call to
 * XSheetRow.ParseDataSheet, which consumes its row from the front of the shared data string by
 * reference.
 */
using System.Collections.Generic;

public class XSheetRow
{
	private List<string> mCellList;

	public XSheetRow(string[] columns)
	{
		mCellList = new List<string>();
	}

	public string this[int cellIndex]
	{
		get
		{
			return mCellList[cellIndex];
		}
		set
		{
			mCellList[cellIndex] = value;
		}
	}

	#region static

	private static char msSeparator = ':';

	/// <summary>
	/// Reads one cell per column, each ending at the next colon, then cuts data to start two
	/// characters past the last colon. Example: with two columns and data "a:b:\r\nc:d:", the cells
	/// are "a" and "b" and data becomes "c:d:".
	/// </summary>
	public static XSheetRow ParseDataSheet(string[] columns, ref string data)
	{
		XSheetRow result = new XSheetRow(columns);
		int lastIndex = 0;
		int index = 0;
		for (int i = 0; i < columns.Length; i++)
		{
			index = data.IndexOf(msSeparator, lastIndex);
			result.mCellList.Add(data.Substring(lastIndex, index - lastIndex).Trim());
			if (data.Length >= index + 1)
			{
				lastIndex = index + 1;
			}
		}
		if (data.Length >= lastIndex + 2)
		{
			data = data.Substring(lastIndex + 2);
		}
		else
		{
			data = string.Empty;
		}
		return result;
	}
	
	#endregion
}

public class XSheet
{
	private List<XSheetRow> mRows;

	public XSheet()
	{
		mRows = new List<XSheetRow>();
	}

	public List<XSheetRow> Rows
	{
		get
		{
			return mRows;
		}
	}

	#region

	/**
	 * parse the sheet from string
	 */
	public static XSheet ParseString(string data)
	{
		XSheet sheet = new XSheet();
		List<string> columns = new List<string>();
		int lastIndex = 0;
		int i = 0;
		// read columns
		{
			for (; i < data.Length; i++)
			{
				if (data[i] == ',' || data[i] == '\n')
				{
					columns.Add(data.Substring(lastIndex, i - lastIndex).Trim());
					lastIndex = i + 1;
					if (data[i] == '\n')
					{
						break;
					}
				}
			}
		}
		// After the header loop breaks, i points at the newline, so this skips it.
		data = data.Substring(i + 1);
		// read rows
		while (data.Length > columns.Count)
		{
			XSheetRow row = XSheetRow.ParseDataSheet(columns.ToArray(), ref data);
			sheet.mRows.Add(row);
		}

		return sheet;
	}
	#endregion
}
