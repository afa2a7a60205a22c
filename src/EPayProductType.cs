/// <summary>
/// Kind of a pay product (ProductType column of the pay sheet).
/// </summary>
public enum EPayProductType
{
    Crystal = 1,
    Package = 2,
    MonthCard = 3,
}
