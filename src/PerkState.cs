/// <summary>
/// Four states; None is 0, the value of an unset field.
/// </summary>
public enum PerkState
{
    None,
    Bounce,
    Multiply,
    Destroying
}
