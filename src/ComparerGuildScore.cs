/*
 * Holds one guild's score entry and orders entries by score, highest first, so sorting a list of
 * them ranks them.
 */
using System;

public class ComparerGuildScore : IComparable
{
    public int Rank;
    public int Score;
    public string Flag;
    public string Name;
    public int CountryFlag;
    public ComparerGuildScore(int score, string flag, string name, int countryFlag)
    {
        Score = score;
        Flag = flag;
        Name = name;
        CountryFlag = countryFlag;
    }

    /*
   * 此方法的返回值为：
   * >0 =该对像大于被比较对像
   * =0 =该对和被比较对像相等
   * <0 =该对像小于被比较对像
   * */

    /*按分数排序*/
    public int CompareTo(object other)
    {
        // Negating gives descending order: comparing 90 with 70 yields -1, so 90 sorts first.
        return (-Score.CompareTo(((ComparerGuildScore)other).Score));
    }
}
