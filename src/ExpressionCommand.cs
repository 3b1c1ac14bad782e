//--------------------------------------
// Basic command
//-------------------------------------
public class ExpressionCommand : ExpressionBase
{
	public ExpressionCommand()
	{
	}

	protected override void OnParse(Expression.Interpreter interpreter)
	{
		// Moves past the current token and an optional array opening. If a delimiter follows,
		// there are no arguments, so base parsing is skipped.
		interpreter.MoveNext();
		if(interpreter.IsArrayEnter())
		{
			interpreter.MoveNext();
		}

		if(interpreter.IsDelimiter())
		{
			return;
		}
		base.OnParse(interpreter);		
	}
}
