/*
 * Parses sheets from strings. The first line is a comma-separated header and each row after it is
 * colon-separated with a trailing colon. Rows with fewer cells than the header has columns are
 * dropped, and a last row may end without a line break.
 */
using Xunit;

// The config sheets are read through XSheet.ParseString.
public class XSheetTests
{
    [Fact]
    public void ParsesHeaderAndColonTerminatedRows()
    {
        // Cells come back as strings, so the id is "1", not a number.
        XSheet sheet = XSheet.ParseString("Id,Name\r\n1:Gold:\r\n2:Meat:\r\n");
        Assert.Equal(2, sheet.Rows.Count);
        Assert.Equal("1", sheet.Rows[0][0]);
        Assert.Equal("Meat", sheet.Rows[1][1]);
    }

    [Fact]
    public void IgnoresATailShorterThanTheColumns()
    {
        // The lone "x" row has one cell for three columns and is dropped; line endings mix \n and
        // \r\n.
        XSheet sheet = XSheet.ParseString("A,B,C\n1:2:3:\r\nx\n");
        Assert.Single(sheet.Rows);
    }

    [Fact]
    public void ReadsAFinalRowWithoutALineBreak()
    {
        // Parsing runs on a task so that a parse which never returns fails the test after five
        // seconds instead of blocking the whole run.
        System.Threading.Tasks.Task<XSheet> parse = System.Threading.Tasks.Task.Run(() => XSheet.ParseString("Id,Name\r\n1:Gold:\r\n2:Meat:"));
        Assert.True(parse.Wait(5000));
        Assert.Equal(2, parse.Result.Rows.Count);
        Assert.Equal("Meat", parse.Result.Rows[1][1]);
    }
}
