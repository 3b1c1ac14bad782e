/*
 * A node in an expression tree, added as a component to the owner's GameObject. Parsing hands one
 * shared interpreter down the tree, so each child advances the same cursor and the parent resumes
 * after the child's last literal. Evaluation happens on demand: reading Result runs Execute, which
 * reads every child's Result, executing the whole subtree, and passes them to OnExecute. The base
 * version forwards the first child's value.
 */
using System.Linq;
using System.Text;
using UnityEngine;
using System.Collections.Generic;

public class ExpressionBase : MonoBehaviour, IExpression
{
  /// <summary>
  /// One object reused by every execution, so anyone holding Result sees later values.
  /// </summary>
  private IParameter mResult = new ParameterBase("Result");
  private List<ExpressionBase> mChildren = new List<ExpressionBase>();

  public ExpressionBase() { }

  public void Initialize(TemplateBase owner, string expression)
  {
    Owner = owner; Parent = null;
    OnParse(new Expression.Interpreter(owner, expression));
  }

  public void Initialize(TemplateBase owner, ExpressionBase parent, Expression.Interpreter interpreter)
  {
    Owner = owner; Parent = parent;
    OnParse(interpreter);
  }

  public void Execute()
  {
    OnExecute(Children.Select(c => c.Result).ToArray(), mResult);
  }

  public IParameter Result
  {
    get
    {
      Execute();
      return mResult;
    }
  }

  public override string ToString()
  {
    // Reading each child's Result here executes the children, so logging evaluates the tree.
    return string.Format("{0}({1})", GetType().Name, Children.Select(c => c.Result == null ? string.Empty : c.Result.Value == null ? string.Empty : c.Result.Value.ToString()).Join(","));
  }

  public void Log()
  {
    var result = new StringBuilder();
    Log(result);
    Debug.Log(result.ToString());
  }

  /// <summary>
  /// If the literals are "(", "1", ",", "2", ")": "(" creates an array, which steps onto "1" and
  /// adds a constant. Its own loop then moves to ",", which is skipped, then to "2", another
  /// constant, and ")" ends the array's loop with the cursor on it. Anything unrecognised becomes a
  /// string node.
  /// </summary>
  protected virtual void OnParse(Expression.Interpreter interpreter)
  {
    var typeName = GetType().Name;
    do
    {
      if (interpreter.IsEmpty()) { continue; }
      if (interpreter.IsArrayEnter()) { AddExpression(interpreter, interpreter.CreateArray()); continue; }
      if (interpreter.IsDelimiter()) { continue; }
      if (interpreter.IsArrayExit()) { break; }
      if (interpreter.IsBoolean()) { AddExpression(interpreter, interpreter.CreateBoolean()); continue; }
      if (interpreter.IsInteger()) { AddExpression(interpreter, interpreter.CreateInteger()); continue; }
      if (interpreter.IsFloat()) { AddExpression(interpreter, interpreter.CreateFloat()); continue; }
      if (interpreter.IsString()) { AddExpression(interpreter, interpreter.CreateString()); continue; }
      if (interpreter.IsParameter()) { AddExpression(interpreter, interpreter.CreateParameter()); continue; }
      if (interpreter.IsCommand()) { AddExpression(interpreter, interpreter.CreateCommand()); continue; }
      if (interpreter.IsOperator()) { continue; }
      AddExpression(interpreter, interpreter.CreateString());

    } while (interpreter.MoveNext());
  }

  protected virtual void OnExecute(IEnumerable<IParameter> input, IParameter result)
  {
    if (input.Any()) { result.Value = input.First().Value; }
  }

  protected List<ExpressionBase> Children { get { return mChildren; } }

  protected void AddExpression(Expression.Interpreter interpreter) { AddExpression(interpreter, gameObject.AddComponent<ExpressionBase>()); }
  protected void AddExpression(Expression.Interpreter interpreter, ExpressionBase expression) { Children.Add(expression); expression.Initialize(Owner, this, interpreter); }

  protected TemplateBase Owner { get; set; }
  protected ExpressionBase Parent { get; set; }
  private IParameter Parameter { get { return mResult; } }

  private void Log(StringBuilder result, int level = 0)
  {
    // Each level indents by two spaces.
    result.AppendLine(new string(' ', level << 1) + ToString());
    foreach (var child in Children) { child.Log(result, level + 1); }
  }
}
