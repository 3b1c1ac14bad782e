/*
 * Holds a parameter taken from the interpreter at parse time and, on each execute, copies that
 * parameter's current value into the result, ignoring any input.
 */
using System.Collections.Generic;

//--------------------------------------
//  Expression base parameter
// parameter value
//-------------------------------------
public class ExpressionBaseParameter : ExpressionBase
{
	private IParameter mParameter;

	public ExpressionBaseParameter()
	{
	}

	protected override void OnParse(Expression.Interpreter interpreter)
	{
		mParameter = interpreter.AsParameter();
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		result.Value = mParameter.Value;
	}

	public override string ToString()
	{
		// A null value prints as empty brackets, e.g. "ExpressionBaseParameter()".
		return string.Format("{0}({1})", GetType().Name, mParameter.Value == null ? string.Empty : mParameter.Value.ToString());
	}
}
