/// <summary>
/// Start is 0, the value of any unset GameStatus field.
/// </summary>
public enum GameStatus
{
    Start,
    Playing,
    Pause,
    Win,
    Loose
}
