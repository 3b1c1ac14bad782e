/*
 * Asks the template named "moreGames" for its version when run with no arguments. The template is
 * looked up once, while the command is parsed, so it must exist by then.
 */
using System.Linq;

using System.Collections.Generic;

using UnityEngine;

public class ExpressionCommandUtGetVersion : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------

	protected override void OnParse(Expression.Interpreter interpreter)
	{
		base.OnParse(interpreter);
		
		// The lookup result is stored and reused by every later execution; it is never searched
		// for again.
		mMoreGames = TemplateRoot.Instance.FindTemplate<TemplateUtMoreGames>("moreGames");
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		// Any argument at all is rejected, and the result parameter is never written.
		if(input.Count() == 0)
		{
			GetVersion();
		}
		else
		{
			Debug.LogError("ExpressionCommandUtGetVersion has wrond count of parameters");
		}
	}
	
	//----------------------------------------------------------------
	// Private Methods 
	//----------------------------------------------------------------

	private void GetVersion()
	{
		mMoreGames.GetVersion();
	}

	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------
	
	private TemplateUtMoreGames mMoreGames;
}
