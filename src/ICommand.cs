/// <summary>
/// An action that Execute runs, taking no argument and giving no result.
/// </summary>
public interface ICommand
{
    void Execute();
}
