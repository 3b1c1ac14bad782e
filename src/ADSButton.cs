/// <summary>
/// An enumeration with one member, UNDO, and no other values.
/// </summary>
public enum ADSButton
{
    UNDO
}
