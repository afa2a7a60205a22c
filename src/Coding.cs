/// <summary>
/// Base-62 numbers for the battle record text: digits 0-9, then a-z, then A-Z.
/// </summary>
public class Coding
{
    private const string Digits = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";

    /// <summary>
    /// E.g. 61 gives "Z", 62 gives "10". A negative number gets a leading '-'.
    /// </summary>
    public static string To62Coding(int value)
    {
        if (value == 0)
        {
            return "0";
        }
        long rest = value < 0 ? -(long)value : value;
        string result = string.Empty;
        while (rest > 0)
        {
            result = Digits[(int)(rest % 62)] + result;
            rest /= 62;
        }
        return value < 0 ? "-" + result : result;
    }

    /// <summary>
    /// Back from base 62. The record pads its fields with '_', so characters that are not digits
    /// are passed over: "a__" gives 10.
    /// </summary>
    public static int To10Coding(string value)
    {
        int result = 0;
        bool negative = false;
        foreach (char c in value)
        {
            if (c == '-')
            {
                negative = true;
                continue;
            }
            int digit = Digits.IndexOf(c);
            if (digit < 0)
            {
                continue;
            }
            result = result * 62 + digit;
        }
        return negative ? -result : result;
    }
}
