/*
 * Parses a piece of text into a composite format string, putting a numbered placeholder where each
 * array appears and adding that array as a child expression. Execution fills the placeholders from
 * the input values. Quoted text runs until the next string token or an array exit. Unquoted text
 * also stops at a delimiter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

//--------------------------------------
//  Expression base string
// string value
//-------------------------------------
public class ExpressionBaseString : ExpressionBase
{
	private string mString;

	public ExpressionBaseString()
	{
	}

	protected override void OnParse(Expression.Interpreter interpreter)
	{
		var s = new StringBuilder();
		if (interpreter.IsString()) // single
		{
			interpreter.MoveNext();

			do
			{
				if (interpreter.IsArrayEnter())
				{
					// The placeholder index is the child count before the array is added, so the
					// first array becomes {0} and the second {1}.
					s.Append("{" + Children.Count().ToString() + "}");
					AddExpression(interpreter, interpreter.CreateArray());
				}
				else
				if (interpreter.IsArrayExit())
				{
					// Steps back one token so the array exit is not consumed by this literal.
					interpreter.MovePrev();
					break;
				}
				else
				if (interpreter.IsString())
				{
					break;
				}
				else
				{
					s.Append(interpreter.Current);
				}
			} while (interpreter.MoveNext());

			mString = s.ToString();
		}
		else // no single
		{
			do
			{
				if (interpreter.IsArrayEnter())
				{
					s.Append("{" + Children.Count().ToString() + "}");
					AddExpression(interpreter, interpreter.CreateArray());
				}
				else
					if (interpreter.IsArrayExit())
				{
					interpreter.MovePrev();
					break;
				}
				else
					if (interpreter.IsDelimiter())
				{
					// Steps back so the delimiter stays unconsumed, just as an array exit does.
					interpreter.MovePrev();
					break;
				}
				else
					if (interpreter.IsString())
				{
					break;
				}
				else
				{
					s.Append(interpreter.Current);
				}
			} while (interpreter.MoveNext());

			mString = s.ToString();
		}
	}

	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		if (!string.IsNullOrEmpty(mString))
		{
			// With input, placeholders are filled, e.g. "a{0}" with 5 gives "a5". Empty text
			// leaves the result untouched.
			result.Value = input.Any() ? string.Format(mString, input.Select(i => i.Value).ToArray()) : mString;
		}
	}

	public override string ToString()
	{
		// Fills placeholders from the children's last results, not from input.
		return string.Format("{0}({1})", GetType().Name, string.Format(mString, Children.Select(c => c.Result == null ? string.Empty : c.Result.Value == null ? string.Empty : c.Result.Value.ToString()).ToArray()));
	}
}
