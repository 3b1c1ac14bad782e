/// <summary>
/// Six named modes; their order gives the integer values 0 to 5.
/// </summary>
public enum GameMode
{
    NormalMode,
    TimerMode,
    BlitzMode,
    LimitMoveMode,
    TimeGenerationMode,
    SpeedGenerationMode
}
