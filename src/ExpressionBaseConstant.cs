/*
 * A leaf that parses its literal once and copies that value into the result on each execution; its
 * parse leaves the cursor for the parent to move.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExpressionBaseConstant : ExpressionBase
{
  private IParameter mParameter = new ParameterBase();

  public ExpressionBaseConstant() { }

  protected override void OnParse(Expression.Interpreter interpreter)
  {
    // A literal that is none of the three leaves the value unset.
    if (interpreter.IsBoolean()) { mParameter.Value = interpreter.AsBoolean(); }
    else if (interpreter.IsInteger()) { mParameter.Value = interpreter.AsInteger(); }
    else if (interpreter.IsFloat()) { mParameter.Value = interpreter.AsFloat(); }
  }

  protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
  {
    result.Value = mParameter.Value;
  }
}
