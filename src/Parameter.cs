using System.Globalization;

public static class Parameter
{
    /// <summary>
    /// Typed value of a text, tried in the interpreter's order: bool, int, then long, float (needs a
    /// '.'), otherwise the text itself.
    /// </summary>
    public static object Parse(string text)
    {
        if (text.IsBoolean()) { return text.AsBoolean().Value; }
        if (text.IsInteger()) { return text.AsInteger().Value; }
        long number;
        if (long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) { return number; }
        if (text.IsFloat()) { return text.AsFloat().Value; }
        return text;
    }
}
