/// <summary>
/// UnPressed is 0, so an unset PressStates value reads as UnPressed.
/// </summary>
public enum PressStates
{
    UnPressed,
    Down,
    Stay,
    Up
}
