/// <summary>
/// Guild war orientation of a town, 0 to 3 for A to D.
/// </summary>
public enum EUnionOrientation
{
    Union_A = 0,
    Union_B = 1,
    Union_C = 2,
    Union_D = 3,
}
