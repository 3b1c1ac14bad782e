using System;
using System.Globalization;

/// <summary>
/// Reads stored values of any type: null gives false or 0, numbers are true when not 0, and
/// fractions are cut toward zero.
/// </summary>
public static class UTObject
{
    public static bool AsBoolean(this object value)
    {
        if (value is bool) { return (bool)value; }
        if (value is string) { return ((string)value).AsBoolean() ?? false; }
        return value is IConvertible && Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
    }

    public static int AsInteger(this object value)
    {
        if (value is int) { return (int)value; }
        if (value is string) { return ((string)value).AsInteger() ?? (int)(((string)value).AsFloat() ?? 0.0f); }
        return value is IConvertible ? (int)Convert.ToDouble(value, CultureInfo.InvariantCulture) : 0;
    }
}
