/*
 * Removes every backslash and then drops the first and last characters, so "[a\b]" becomes "ab".
 * Null or empty input gives an empty string.
 */
using System;

public class TextUtil
{
    public static string DataToData(string str)
    {
        string result = string.Empty;
        if (!string.IsNullOrEmpty(str))
        {
            int strLen = str.Replace("\\", string.Empty).Length;
            result = str.Replace("\\", string.Empty).Substring(1, strLen - 2);
        }
        return result;
    }
}
