/// <summary>
/// A pooled component that the pool initialises once when it creates the object.
/// </summary>
public interface IInit
{
    void Init();
}
