/// <summary>
/// Seven states; Init is 0, and the order fixes each integer value.
/// </summary>
public enum PuckState
{
    Init,
    GetVelocity,
    Move,
    Normal,
    Absorption,
    FinalMerge,
    Destroing
}
