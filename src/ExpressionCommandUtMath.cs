/*
 * Evaluates a one-line arithmetic assignment such as "x++", "x+=2" or "x=a*b" over parameters and
 * numeric literals. The first call parses the text into a result, two operands and an operation
 * delegate. Every later call reruns that stored operation without reading the expression again.
 * Operands resolve through Expression.Interpreter against Owner. The arithmetic runs in double and
 * is written back as float or int, depending on the result parameter's type.
 */
using System.Linq;

using System.Collections.Generic;

using System.Text.RegularExpressions;

using UnityEngine;

public class ExpressionCommandUtMath : ExpressionCommand
{
	// An operator or "=" that follows an operand; a sign right after one of them belongs to its literal.
	private const string OPERATOR_PATTERN = "(?<=[^-+*/=])[-+*/=]";

	//----------------------------------------------------------------
	// Protected Methods 
	//----------------------------------------------------------------
	
	protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
	{
		switch (input.Count())
		{
		case 1:
			Math(input.FirstOrDefault().ValueAsString);
			break;
		default:
			Debug.LogErrorFormat("ExpressionCommandUtMath - '{0}' has incorrect parameters", name);
			break;
		}
	}
	
	//----------------------------------------------------------------
	// Public Methods 
	//----------------------------------------------------------------
	
	public void Math(string expression)
	{
		// After one successful parse the expression argument is ignored. If parsing fails,
		// mOperation stays null, so each call parses again and logs an error.
		if(mOperation == null)
		{
			Parse(expression);
		}
		if(mOperation != null)
		{
			mOperation(mResult, mOperandA, mOperandB);
		}
		else
		{
			Debug.LogErrorFormat("ExpressionCommandUtMath - '{0}' expression contains errors: {1}", name, expression);
		}
	}
	
	private void Parse(string expression)
	{
		try
		{
			// The two-character forms are tested before the single-operator branch for a reason.
			// The pattern would split "x+=2" only at the '+', leaving ["x","=2"] with no third
			// piece.
			if(expression.Contains("++", "--"))
			{
				// For "x++" the split yields ["x"], so the same text becomes both the result and
				// the first operand, and the second operand is the literal 1.
				string[] stringSplit = expression.Split(new string[] { "++", "--" }, System.StringSplitOptions.RemoveEmptyEntries).ToArray();
				mResult = GetParameter(stringSplit.FirstOrDefault());
				mOperandA = GetParameter(stringSplit.FirstOrDefault());
				mOperandB = GetParameter("1");
				
				if(expression.Contains("++"))
				{
					mOperation += Add;
				}
				else
				if(expression.Contains("--"))
				{
					mOperation += Sub;
				}
			}
			else if(expression.Contains("+=", "-=", "*=", "/="))
			{
				// For "x*=3" the split yields ["x","3"]: x is the result and first operand, and 3
				// is the second operand.
				string[] stringSplit = expression.Split(new string[] { "+=", "-=", "*=", "/=" }, System.StringSplitOptions.RemoveEmptyEntries).ToArray();
				mResult = GetParameter(stringSplit.FirstOrDefault());
				mOperandA = GetParameter(stringSplit.FirstOrDefault());
				mOperandB = GetParameter(stringSplit.LastOrDefault());
				
				if(expression.Contains("+="))
				{
					mOperation += Add;
				}
				else
				if(expression.Contains("-="))
				{
					mOperation += Sub;
				}
				else
				if(expression.Contains("*="))
				{
					mOperation += Mul;
				}
				else
				if(expression.Contains("/="))
				{
					mOperation += Div;
				}
			}
			else if(expression.Contains("+", "-", "*", "/", "="))
			{
				// For "x=a*-2", the split gives ["x","a","-2"]: a sign right after "=" or an operator
				// stays with its literal; fewer than three pieces throws and ends up in the empty
				// catch.
				string[] stringSplit = Regex.Split(expression, OPERATOR_PATTERN);
				mResult = GetParameter(stringSplit[0]);
				mOperandA = GetParameter(stringSplit[1]);
				mOperandB = GetParameter(stringSplit[2]);
				
				// The operator is the one between the operands.
				string operation = Regex.Matches(expression, OPERATOR_PATTERN)[1].Value;
				if(operation == "+")
				{
					mOperation += Add;
				}
				else
				if(operation == "-")
				{
					mOperation += Sub;
				}
				else
				if(operation == "*")
				{
					mOperation += Mul;
				}
				else
				if(operation == "/")
				{
					mOperation += Div;
				}
			}
		}
		catch
		{
			
		}
	}
	
	private void Add(IParameter result, IParameter operandA, IParameter operandB)
	{
		SetValue(result, GetValue(operandA) + GetValue(operandB));
	}
	
	private void Sub(IParameter result, IParameter operandA, IParameter operandB)
	{
		SetValue(result, GetValue(operandA) - GetValue(operandB));
	}
	
	private void Mul(IParameter result, IParameter operandA, IParameter operandB)
	{
		SetValue(result, GetValue(operandA) * GetValue(operandB));
	}
	
	private void Div(IParameter result, IParameter operandA, IParameter operandB)
	{
		SetValue(result, GetValue(operandA) / GetValue(operandB));
	}
	
	private double GetValue(IParameter parameter)
	{
		double value = 0;
		// Float is checked before integer; a parameter that is neither contributes 0.
		if(parameter.IsFloat)
		{
			value = parameter.ValueAsFloat;
		}
		else
		if(parameter.IsInteger)
		{
			value = parameter.ValueAsInteger;
		}
		
		return value;
	}
	
	private void SetValue(IParameter parameter, double value)
	{
		// A result that is neither float nor integer is left unchanged.
		if(parameter.IsFloat)
		{
			parameter.Value = (float)value;
		}
		else
		if(parameter.IsInteger)
		{
			// The cast truncates toward zero: 3.5 is stored as 3 and -3.5 as -3, so 7 / 2 into an
			// integer result gives 3.
			parameter.Value = (int)value;
		}
	}
	
	private IParameter GetParameter(string value)
	{
		// Each piece is tried first as a parameter reference, then as a float literal, then as an
		// integer; text that matches none yields null.
		Expression.Interpreter interpreter = new Expression.Interpreter(Owner, value);
		IParameter parameter = null;
		if(interpreter.IsParameter())
		{
			parameter = interpreter.AsParameter();
		}
		else
		if(interpreter.IsFloat())
		{
			parameter = new ParameterBase(string.Empty, interpreter.AsFloat());
		}
		else
		if(interpreter.IsInteger())
		{
			parameter = new ParameterBase(string.Empty, interpreter.AsInteger());
		}
		
		return parameter;
	}

	//----------------------------------------------------------------
	// Private Variables, Classes and Structures 
	//----------------------------------------------------------------
	
	private IParameter mResult;
	private IParameter mOperandA;
	private IParameter mOperandB;
	private OperationDelegate mOperation;

	/// <summary>
	/// The delegate is assigned with +=, which on a null delegate simply stores the method. Since
	/// Parse runs only while mOperation is null, each successful parse leaves exactly one
	/// operation.
	/// </summary>
	private delegate void OperationDelegate(IParameter result, IParameter operandA, IParameter operandB);
}
