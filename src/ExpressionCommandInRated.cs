using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class ExpressionCommandInRated : ExpressionCommand
{
	public ExpressionCommandInRated () 
	{
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result) 
	{
		// Looks the template up from the root each time, so that any control may run it; if it is
		// missing, the command does nothing.
		var rate = Owner.Root.FindTemplate<TemplateInRate>();
		if (rate != null) 
		{
			rate.IsRated = true;
		}
	}
}
