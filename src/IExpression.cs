/// <summary>
/// Same shape as ICommand: one Execute with no argument or result.
/// </summary>
public interface IExpression
{
    void Execute();
}
