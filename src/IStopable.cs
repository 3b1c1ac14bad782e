/// <summary>
/// Marks an object that can be stopped; nothing reads it through this interface.
/// </summary>
public interface IStopable
{
}
