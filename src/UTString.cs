using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// Text helpers of the markup: numbers use the invariant culture, and a float needs a '.', so
/// "1" is an integer and not a float.
/// </summary>
public static class UTString
{
    /// <summary>
    /// Splits at every separator and keeps each separator as a piece of its own, in text order;
    /// nothing is trimmed, and no empty pieces are made.
    /// </summary>
    public static IEnumerable<string> Separate(this string text, params string[] separators)
    {
        var result = new List<string>();
        int start = 0;
        int index = 0;
        while (index < text.Length)
        {
            string separator = separators.FirstOrDefault(s => !string.IsNullOrEmpty(s) && string.CompareOrdinal(text, index, s, 0, s.Length) == 0);
            if (separator == null) { index++; continue; }
            if (index > start) { result.Add(text.Substring(start, index - start)); }
            result.Add(separator);
            index += separator.Length;
            start = index;
        }
        if (start < text.Length) { result.Add(text.Substring(start)); }
        return result;
    }

    public static bool IsBoolean(this string text)
    {
        return text.AsBoolean().HasValue;
    }

    public static bool IsInteger(this string text)
    {
        return text.AsInteger().HasValue;
    }

    public static bool IsFloat(this string text)
    {
        return text.AsFloat().HasValue && text.Contains('.');
    }

    public static bool? AsBoolean(this string text)
    {
        bool value;
        return bool.TryParse(text, out value) ? value : (bool?)null;
    }

    public static int? AsInteger(this string text)
    {
        int value;
        return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : (int?)null;
    }

    public static float? AsFloat(this string text)
    {
        float value;
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (float?)null;
    }

    /// <summary>
    /// True when the text contains any of the values.
    /// </summary>
    public static bool Contains(this string text, params string[] values)
    {
        return values.Any(v => text.Contains(v));
    }

    public static string Join(this IEnumerable<string> values, string separator)
    {
        return string.Join(separator, values);
    }
}
