/*
 * Guild tech rank entry; CompareTo sorts entries by descending Point.
 */
using System;
public class GuildTechRank : IComparable
{
    public int Rank;
    public int PlayerId;
    public int Point;
    public int CountryFlag;
    public int CompareTo(object a)
    {
        // Negating the comparison puts higher points first. A null or non-GuildTechRank argument
        // throws.
        return -this.Point.CompareTo(((GuildTechRank)a).Point);
    }
}
