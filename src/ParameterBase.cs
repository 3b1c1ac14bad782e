/*
 * Holds one named, boxed value and converts it on demand to each type the interpreter reads. The
 * Value setter stores only changed values and then raises OnChange; every ValueAs getter reads
 * that stored field, and Equals and GetHashCode follow it too.
 */
using System;
using System.Globalization;

/// <summary>
/// Plain parameter holding a boxed int, long, float, bool or string. OnChange is raised only when
/// the value really changes; equality and hash code follow the value.
/// </summary>
public class ParameterBase : IParameter
{
    private object mValue;

    public ParameterBase() : this(string.Empty, null) { }
    public ParameterBase(string name) : this(name, null) { }
    public ParameterBase(string name, object value) { Name = name; mValue = value; }

    public event OnChangeParameterEvent OnChange;

    public string Name { get; set; }

    public object Value
    {
        get { return mValue; }
        set
        {
            // Boxed values compare by type as well, so an int 1 replaced by a long 1 counts as a
            // change and raises OnChange.
            if (Equals(mValue, value)) { return; }
            mValue = value;
            if (OnChange != null) { OnChange(this); }
        }
    }

    public bool IsString { get { return mValue is string; } }
    public bool IsInteger { get { return mValue is int; } }
    public bool IsLong { get { return mValue is long; } }
    public bool IsFloat { get { return mValue is float; } }
    public bool IsBoolean { get { return mValue is bool; } }

    public string ValueAsString { get { return Convert.ToString(mValue, CultureInfo.InvariantCulture); } }
    public int ValueAsInteger { get { return mValue.AsInteger(); } }
    public long ValueAsLong { get { return mValue is long ? (long)mValue : mValue.AsInteger(); } }
    public bool ValueAsBoolean { get { return mValue.AsBoolean(); } }

    public float ValueAsFloat
    {
        get
        {
            if (mValue is string) { return ((string)mValue).AsFloat() ?? 0.0f; }
            // Non-string values go through double: an int 3 gives 3.0f and true gives 1.0f, while
            // null gives 0.
            return mValue is IConvertible ? (float)Convert.ToDouble(mValue, CultureInfo.InvariantCulture) : 0.0f;
        }
    }

    /// <summary>
    /// Compares values; another parameter is compared by its value.
    /// </summary>
    public override bool Equals(object obj)
    {
        var parameter = obj as IParameter;
        // Unwrapping another IParameter lets a parameter holding 5 equal both the raw 5 and any
        // other parameter holding 5.
        return Equals(mValue, parameter != null ? parameter.Value : obj);
    }

    public override int GetHashCode()
    {
        return mValue == null ? 0 : mValue.GetHashCode();
    }

    public override string ToString()
    {
        return ValueAsString;
    }
}
