using System.Collections.Generic;
using System.Text;

/// <summary>
/// 字符串工具
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// Splits on separator; ignoreEmpty drops empty parts, trim trims each part (of trimChars,
    /// or white space when none are given). A null string gives an empty array.
    /// </summary>
    public static string[] ToArray(this string str, char separator = ',', bool ignoreEmpty = false, bool trim = false, char[] trimChars = null)
    {
        if (str == null) return new string[0];
        string[] parts = str.Split(separator);
        List<string> list = new List<string>(parts.Length);
        for (int i = 0; i < parts.Length; i++)
        {
            string part = parts[i];
            if (trim) part = (trimChars == null || trimChars.Length == 0) ? part.Trim() : part.Trim(trimChars);
            if (ignoreEmpty && part.Length == 0) continue;
            list.Add(part);
        }
        return list.ToArray();
    }

    /// <summary>
    /// Splits on separator and converts each part to T.
    /// </summary>
    public static T[] ToArray<T>(this string str, char separator)
    {
        string[] parts = str.ToArray(separator);
        T[] result = new T[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            result[i] = (T)System.Convert.ChangeType(parts[i], typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }
        return result;
    }

    public static string ToString<T>(this IEnumerable<T> list, string separator)
    {
        StringBuilder sb = new StringBuilder();
        if (list == null) return string.Empty;
        bool first = true;
        foreach (T item in list)
        {
            if (!first) sb.Append(separator);
            sb.Append(item);
            first = false;
        }
        return sb.ToString();
    }

    public static bool Contains<T>(this T[] array, T value)
    {
        if (array == null) return false;
        return System.Array.IndexOf(array, value) != -1;
    }

    /// <summary>
    /// 清除掉文本中的所有颜色和大小标签
    /// </summary>
    public static string CleanRichText(this string content)
    {
        if (content == null) return null;
        return System.Text.RegularExpressions.Regex.Replace(content, "</?(b|i|size|color)(=[^>]*)?>", string.Empty);
    }
}
