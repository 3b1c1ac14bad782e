/*
 * A bracketed group whose value is its first element's, or null when it is empty.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class ExpressionBaseArray : ExpressionBase
{
  public ExpressionBaseArray() { }

  protected override void OnParse(Expression.Interpreter interpreter)
  {
    // Stepping past the opening bracket keeps the base loop from creating another array on it
    // again and again.
    if (interpreter.IsArrayEnter()) { interpreter.MoveNext(); }
    base.OnParse(interpreter);
  }

  protected override void OnExecute(IEnumerable<IParameter> input, IParameter result)
  {
    if (input.Any()) { result.Value = input.First().Value; }
    else { result.Value = null; }
  }
}
