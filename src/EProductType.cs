/// <summary>
/// Further kind of the pay sheet's ProductType column: a link product, numbered after
/// EPayProductType's kinds, which share the column.
/// </summary>
public enum EProductType
{
    Link = 4,
}
