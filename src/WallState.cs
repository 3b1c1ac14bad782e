/// <summary>
/// Three states; Init is 0, the value of any unset field.
/// </summary>
public enum WallState
{
    Init,
    Normal,
    Destroying
}
