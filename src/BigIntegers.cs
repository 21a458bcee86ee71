/*
 * Extension methods on BigInteger that turn a large amount into a short label such as "12.3k",
 * split out its leading digits, scale it by a power and draw a random value in a range. GetStr and
 * both GetMinStr overloads keep the first one to three characters of the decimal string and add
 * the suffix GetUnit picks from the digit count. GetStr keeps fraction digits where GetMinStr
 * truncates them. GetExpdent hands back the digit array that the char[] overload of GetMinStr
 * accepts. Range draws its bytes from UnityEngine.Random, so it follows that generator's seed and
 * state.
 */
using System;
using System.Numerics;

/// <summary>
/// Declares no members; everything in this file lives in the static BigIntegers class.
/// </summary>
public class BigIntegerSys
{
}

/// <summary>
/// 整型 拓展方法
/// </summary>
public static class BigIntegers
{
    /// <summary>
    /// 转为行文字
    /// </summary>
    /// <returns>The string.</returns>
    /// <param name="integer">Integer.</param>
    public static string GetStr(this BigInteger integer)
    {

        // Works on the plain decimal text: the character count picks the suffix, and that count
        // modulo 3 says how many digits sit before the first thousands boundary.
        string temp = integer.ToString();
        char[] chars = temp.ToCharArray();

        // Up to three characters (0–999) need no suffix and are returned unchanged.
        if (chars.Length < 4)
        {
            return temp;
        }
        string str = "";
        // Digits left of the leading group boundary: 1 or 2, or 0 meaning a full group of three.
        // For 12345, 5 % 3 = 2, so case 2 yields "12.3" and GetUnit(5) adds "k" for "12.3k". 1234
        // gives "1.23k" and 123456 gives "123k".
        int diguit = chars.Length % 3;
        str = GetUnit(chars.Length);
        switch (diguit)
        {
            case 0:
                // A full three-digit lead leaves no room for a fraction, so no decimal point is
                // written.
                temp = chars[0].ToString() + chars[1] + chars[2] + str;
                break;
            case 1:
                temp = chars[0].ToString() + '.' + chars[1] + chars[2] + str;
                break;
            case 2:
                temp = chars[0].ToString() + chars[1] + '.' + chars[2] + str;
                break;
            default:
                break;
        }
        return temp;
    }

    /// <summary>
    /// Same split as GetStr but drops every fraction digit, so 1234 becomes "1k", 12345 "12k" and
    /// 123456 "123k"; values under 1000 come back as plain text.
    /// </summary>
    public static string GetMinStr(this BigInteger integer)
    {
        string temp = integer.ToString();
        char[] chars = temp.ToCharArray();

        if (chars.Length < 4)
        {
            return temp;
        }
        string str = "";
        int diguit = chars.Length % 3;
        str = GetUnit(chars.Length);
        switch (diguit)
        {
            case 0:
                temp = chars[0].ToString() + chars[1] + chars[2] + str;
                break;
            case 1:
                temp = chars[0].ToString() + str;
                break;
            case 2:
                temp = chars[0].ToString() + chars[1] + str;
                break;
            default:
                break;
        }
        return temp;
    }

    /// <summary>
    /// Shortens a digit array the way GetMinStr(BigInteger) does, for example the digits output of
    /// GetExpdent. There is no short-input branch: arrays of one to three digits get the empty
    /// suffix and come back whole. An empty array lands in case 0, where reading chars[0] throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string GetMinStr(char[] digits)
    {
        string temp = "0";
        char[] chars = digits;
        string str = "";
        int diguit = chars.Length % 3;
        str = GetUnit(chars.Length);
        switch (diguit)
        {
            case 0:
                temp = chars[0].ToString() + chars[1] + chars[2] + str;
                break;
            case 1:
                temp = chars[0].ToString() + str;
                break;
            case 2:
                temp = chars[0].ToString() + chars[1] + str;
                break;
            default:
                break;
        }
        return temp;

    }

    /// <summary>
    /// 游戏币数量前三位数
    /// </summary>
    public static void GetExpdent(this BigInteger integer, out int lenght, out char number1, out char number2, out char number3, out char[] digits)
    {
        // Converts the number to text once: lenght is its character count, number1–number3 are its
        // first three characters and digits is the whole array.
        string temp = integer.ToString();
        digits = temp.ToCharArray();
        lenght = digits.Length;
        // 'o' marks a position the number is too short to fill; it stays for that index and every
        // later one after the first out-of-range read.
        number1 = 'o';
        number2 = 'o';
        number3 = 'o';
        // Reading past the end throws and the empty catch swallows it, so 42 returns '4', '2', 'o'
        // and 7 returns '7', 'o', 'o' instead of failing.
        try
        {
            number1 = digits[0];
            number2 = digits[1];
            number3 = digits[2];
        }
        catch (Exception)
        {

        }
    }

    /// <summary>
    /// 单位
    /// </summary>
    /// <returns>The unit.</returns>
    private static string GetUnit(int length)
    {
        string str = "";
        // (length − 1) / 3 counts completed thousands groups: 4–6 digits give 1 ("k"), 7–9 give 2
        // ("m") and 16–18 give 5 ("aa"). Integer division truncates toward zero, so a length of 0
        // also maps to case 0.
        switch (((length - 1) / 3))
        {
            case 0:
                str = "";
                break;
            case 1:
                str = "k";
                break;
            case 2:
                str = "m";
                break;
            case 3:
                str = "b";
                break;
            case 4:
                str = "t";
                break;
            // From here the suffixes are two-letter pairs, aa to az, then ba onward, one per
            // further factor of 1000.
            case 5:
                str = "aa";
                break;
            case 6:
                str = "ab";
                break;
            case 7:
                str = "ac";
                break;
            case 8:
                str = "ad";
                break;
            case 9:
                str = "ae";
                break;
            case 10:
                str = "af";
                break;
            case 11:
                str = "ag";
                break;
            case 12:
                str = "ah";
                break;
            case 13:
                str = "ai";
                break;
            case 14:
                str = "aj";
                break;
            case 15:
                str = "ak";
                break;
            case 16:
                str = "al";
                break;
            case 17:
                str = "am";
                break;
            case 18:
                str = "an";
                break;
            case 19:
                str = "ao";
                break;
            case 20:
                str = "ap";
                break;
            case 21:
                str = "aq";
                break;
            case 22:
                str = "ar";
                break;
            case 23:
                str = "as";
                break;
            case 24:
                str = "at";
                break;
            case 25:
                str = "au";
                break;
            case 26:
                str = "av";
                break;
            case 27:
                str = "aw";
                break;
            case 28:
                str = "ax";
                break;
            case 29:
                str = "ay";
                break;
            case 30:
                str = "az";
                break;
            case 31:
                str = "ba";
                break;
            case 32:
                str = "bb";
                break;
            case 33:
                str = "bc";
                break;
            case 34:
                str = "bd";
                break;
            case 35:
                str = "be";
                break;
            case 36:
                str = "bf";
                break;
            case 37:
                str = "bg";
                break;
            case 38:
                str = "bh";
                break;
            case 39:
                str = "bi";
                break;
            case 40:
                str = "bj";
                break;
            case 41:
                str = "bk";
                break;
            case 42:
                str = "bl";
                break;
            case 43:
                str = "bm";
                break;
            case 44:
                str = "bn";
                break;
            case 45:
                str = "bo";
                break;
            case 46:
                str = "bp";
                break;
            case 47:
                str = "bq";
                break;
            case 48:
                str = "br";
                break;
            case 49:
                str = "bs";
                break;
            case 50:
                str = "bt";
                break;
            case 51:
                str = "bu";
                break;
            case 52:
                str = "bv";
                break;
            case 53:
                str = "bw";
                break;
            case 54:
                str = "bx";
                break;
            case 55:
                str = "by";
                break;
            case 56:
                str = "bz";
                break;
            case 57:
                str = "ca";
                break;
            case 58:
                str = "cb";
                break;
            case 59:
                str = "cc";
                break;
            case 60:
                str = "cd";
                break;
            case 61:
                str = "ce";
                break;
            case 62:
                str = "cf";
                break;
            case 63:
                str = "cg";
                break;
            case 64:
                str = "ch";
                break;
            case 65:
                str = "ci";
                break;
            case 66:
                str = "cj";
                break;
            case 67:
                str = "ck";
                break;
            case 68:
                str = "cl";
                break;
            case 69:
                str = "cm";
                break;
            case 70:
                str = "cn";
                break;
            case 71:
                str = "co";
                break;
            case 72:
                str = "cp";
                break;
            case 73:
                str = "cq";
                break;
            case 74:
                str = "cr";
                break;
            case 75:
                str = "cs";
                break;
            case 76:
                str = "ct";
                break;
            case 77:
                str = "cu";
                break;
            case 78:
                str = "cv";
                break;
            case 79:
                str = "cw";
                break;
            case 80:
                str = "cx";
                break;
            case 81:
                str = "cy";
                break;
            case 82:
                str = "cz";
                break;
            case 83:
                str = "da";
                break;
            case 84:
                str = "db";
                break;
            case 85:
                str = "dc";
                break;
            case 86:
                str = "dd";
                break;
            case 87:
                str = "de";
                break;
            case 88:
                str = "df";
                break;
            case 89:
                str = "dg";
                break;
            case 90:
                str = "dh";
                break;
            case 91:
                str = "di";
                break;
            case 92:
                str = "dj";
                break;
            case 93:
                str = "dk";
                break;
            case 94:
                str = "dl";
                break;
            case 95:
                str = "dm";
                break;
            case 96:
                str = "dn";
                break;
            case 97:
                str = "do";
                break;
            case 98:
                str = "dp";
                break;
            case 99:
                str = "dq";
                break;
            case 100:
                str = "dr";
                break;
            case 101:
                str = "ds";
                break;
            case 102:
                str = "dt";
                break;
            case 103:
                str = "du";
                break;
            case 104:
                str = "dv";
                break;
            case 105:
                str = "dw";
                break;
            case 106:
                str = "dx";
                break;
            case 107:
                str = "dy";
                break;
            case 108:
                str = "dz";
                break;
        }
        // An index above 108, meaning more than 327 digits, matches no case and leaves str empty,
        // so such numbers get no suffix.
        return str;
    }

    /// <summary>
    /// 幂
    /// </summary>
    public static BigInteger MathfPow(this BigInteger integer, int down, int up)
    {
        // Starts from the receiver rather than from 1, so the result is integer × down^up;
        // 5.MathfPow(10, 3) multiplies three times to give 5000. An up of zero or below skips the
        // loop and returns the receiver unchanged.
        BigInteger result = integer;
        for (int i = 0; i < up; i++)
        {
            result *= down;
        }
        return result;
    }

    /// <summary>
    /// 区间随机数
    /// </summary>
    public static BigInteger Range(this BigInteger integer, BigInteger Min, BigInteger Max)
    {
        // A random number one byte longer than Max − Min, taken modulo Max − Min, so every offset
        // in [0, Max − Min) is (nearly) equally likely. For example, Min 0 and Max 300 give 0–299.
        BigInteger sub = Max - Min;
        // ToByteArray is little-endian two's complement, so the last element of this array is the
        // most significant byte.
        byte[] bytes = new byte[sub.ToByteArray().Length + 1];
        // 对每一个bytes都进行随机化
        for (int i = 0; i < bytes.Length; i++)
        {
            // The int overload of UnityEngine.Random.Range excludes its upper bound, so each byte
            // is 0–255.
            bytes[i] = (byte)UnityEngine.Random.Range(0, 256);
        }
        // Clearing the top bit keeps the number positive, so for Max > Min the result is in [Min, Max).
        bytes[bytes.Length - 1] &= 0x7F;
        // If Max equals Min, sub is zero and this modulo throws DivideByZeroException. A negative
        // sub (Max below Min) still gives a non-negative remainder, because BigInteger % takes the
        // sign of the dividend; the result then lies in [Min, Min + |sub|).
        BigInteger backSub = new BigInteger(bytes) % sub;
        return backSub + Min;
    }


}
