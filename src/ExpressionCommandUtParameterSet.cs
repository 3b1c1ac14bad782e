/*
 * Sets a parameter found by name to a value parsed from text. It takes exactly two arguments: the
 * parameter name, then the value.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Linq;

public class ExpressionCommandUtParameterSet : ExpressionCommand
{
	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 2:
			Set(input.ElementAt(0).ValueAsString, input.ElementAt(1).ValueAsString);
			break;
		default:
			Debug.LogError(string.Format("ExpressionCommandUtParameterSet '{0}' has incorrect parameters.", name));
			break;
		}
	}
	
	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------

	public void Set(string parameterName, string parameterValue)
	{
		if(mCurrentParameter == null)
		{
			// The lookup runs only while nothing is cached. After the first success, every call
			// writes the same parameter, whatever name it passes.
			mCurrentParameter = TemplateRoot.Instance.FindTemplate<IParameter>(parameterName);
		}
		
		if(mCurrentParameter != null)
		{
			// global:: makes the name resolve from the global namespace, so a member or nested
			// type called Parameter cannot take its place.
			mCurrentParameter.Value = global::Parameter.Parse(parameterValue);
		}
		else
		{
			Debug.LogError(string.Format("ExpressionCommandUtParameterSet '{0}' can't find parameter: {1}", name, parameterName));
		}
	}
	
	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------
	
	private IParameter mCurrentParameter;
}
