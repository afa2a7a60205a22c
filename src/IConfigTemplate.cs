/// <summary>
/// Base of the config sheet classes (*Template). Each subclass keeps its rows in its own static
/// tables and one static msInstance, through which InitTemplateConfig loads its sheet.
/// </summary>
public abstract class IConfigTemplate
{
    /// <summary>
    /// Replaces the rows with those of the sheet text (XSheet format).
    /// </summary>
    public abstract void LoadDataSheet(string configData);

    /// <summary>
    /// Drops every row; the subclasses end by calling ClearPartial.
    /// </summary>
    public abstract void Clear();

    /// <summary>
    /// Drops what a subclass builds from its rows besides the rows themselves (lookup tables made
    /// on first use). Nothing in the base.
    /// </summary>
    public virtual void ClearPartial()
    {
    }

    /// <summary>
    /// A sheet cell as a float, read the same way whatever the machine's culture.
    /// </summary>
    public static float ToFloat(string value)
    {
        return CommonSettings.ToFloat(value);
    }
}
