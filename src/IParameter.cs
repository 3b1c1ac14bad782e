/// <summary>
/// A named value that the markup and the expressions read and write.
/// </summary>
public interface IParameter
{
    string Name { get; }
    object Value { get; set; }

    bool IsString { get; }
    bool IsInteger { get; }
    bool IsFloat { get; }
    bool IsBoolean { get; }

    string ValueAsString { get; }
    int ValueAsInteger { get; }
    float ValueAsFloat { get; }
    bool ValueAsBoolean { get; }

    event OnChangeParameterEvent OnChange;
}
