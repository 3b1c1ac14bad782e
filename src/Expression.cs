/*
 * Builds expression trees as components added to a template's GameObject. Create adds a root
 * ExpressionBase and parses the text. The nested Interpreter holds the text as a list of literals
 * with a cursor, classifies the current literal and creates the matching ExpressionBase subclass.
 * Parameter literals are matched by name against templates found through TemplateRoot, and command
 * literals against ExpressionCommand subclasses in this assembly, whose lowercase names are cached
 * in a static set.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using System.Collections.Generic;

public static class Expression
{
  public static IExpression Create(TemplateBase template, string expression)
  {
    var result = template.gameObject.AddComponent<ExpressionBase>();
    result.Initialize(template, expression);
    return result;
  }

  /// <summary>
  /// Without Initialize, the expression has no owner and no children, so reading its Result leaves
  /// the value untouched.
  /// </summary>
  public static IExpression Create(TemplateBase template)
  {
    return template.gameObject.AddComponent<ExpressionBase>();
  }

  /// <summary>
  /// Implementations other than ExpressionBase are ignored without a message.
  /// </summary>
  public static void Log(this IExpression expression)
  {
    var value = expression as ExpressionBase;
    if (value != null) { value.Log(); }
  }

  public class Interpreter
  {
    /// <summary>
    /// The parameters are gathered for each interpreter, so those created or destroyed since an
    /// earlier parse are seen as they are now; the command types are cached once for all.
    /// </summary>
    private Dictionary<string, List<IParameter>> mParameters = new Dictionary<string, List<IParameter>>();
    /// <summary>
    /// Filled once and shared by every interpreter; it holds type names in lowercase.
    /// </summary>
    private static HashSet<string> mCommands = new HashSet<string>();

    private TemplateBase mOwner;
    private List<string> mLiterals = new List<string>();
    private int mIndex;

    public Interpreter(TemplateBase owner, string expression)
    {
      mOwner = owner;
      mLiterals.AddRange(expression.Separate("{", "(", "[", "}", ")", "]", ",", ";", "'"));

      PrepareParameters();
      PrepareCommands();

      Reset();
    }

    public IEnumerable<string> Literals { get { return mLiterals; } }
    public string Next { get { return GetLiteral(mIndex + 1); } }
    public string Current { get { return GetLiteral(mIndex); } }
    public string Prev { get { return GetLiteral(mIndex - 1); } }
    public bool MoveNext() { mIndex++; if (mIndex >= mLiterals.Count()) { mIndex--; return false; } return true; }
    public bool MovePrev() { mIndex--; if (mIndex < 0) { mIndex++; return false; } return true; }
    public void Reset() { mIndex = 0; }

    public bool IsBoolean() { return Current.IsBoolean(); }
    public bool IsInteger() { return Current.IsInteger(); }
    public bool IsFloat() { return Current.IsFloat(); }
    public bool IsString() { return Current.Contains("'"); }
    /// <summary>
    /// An exact, case-sensitive match on the name the parameter had when it was gathered.
    /// </summary>
    public bool IsParameter() { return mParameters.ContainsKey(Current); }
    /// <summary>
    /// A literal "Math.Add" becomes "expressioncommandmathadd" and matches a type named
    /// ExpressionCommandMathAdd in any case; CreateCommand builds the same name and looks it up
    /// ignoring case.
    /// </summary>
    public bool IsCommand() { return mCommands.Contains(("ExpressionCommand" + Current.Replace(".", string.Empty).Trim()).ToLower()); }
    public bool IsArrayEnter() { return Current.Contains("{") || Current.Contains("(") || Current.Contains("["); }
    public bool IsArrayExit() { return Current.Contains("}") || Current.Contains(")") || Current.Contains("]"); }
    public bool IsDelimiter() { return Current.Contains(",")  || Current.Contains(";"); }
    /// <summary>
    /// True for a literal of only spaces and also for a zero-length one; tabs do not count as
    /// empty.
    /// </summary>
    public bool IsEmpty() { return Current.Where(c => c == ' ').Count() == Current.Length; }
    public bool IsOperator() { return false; }

    public object AsBoolean() { return Current.AsBoolean(); }
    public object AsInteger() { return Current.AsInteger(); }
    public object AsFloat() { return Current.AsFloat(); }
    public object AsString() { return Current; }
    public IParameter AsParameter()
    {
      // Templates sharing a name were gathered into one list, and the first one found is used.
      if (mParameters.ContainsKey(Current)) { return mParameters[Current].First(); }
      return null;
    }

    /// <summary>
    /// Boolean, integer and float literals all get ExpressionBaseConstant, which classifies the
    /// literal again in its own parse.
    /// </summary>
    public ExpressionBase CreateBoolean() { return mOwner.gameObject.AddComponent<ExpressionBaseConstant>(); }
    public ExpressionBase CreateInteger() { return mOwner.gameObject.AddComponent<ExpressionBaseConstant>(); }
    public ExpressionBase CreateFloat() { return mOwner.gameObject.AddComponent<ExpressionBaseConstant>(); }
    public ExpressionBase CreateString() { return mOwner.gameObject.AddComponent<ExpressionBaseString>(); }
    public ExpressionBase CreateParameter() { return mOwner.gameObject.AddComponent<ExpressionBaseParameter>(); }
    public ExpressionBase CreateCommand()
    {
      // Like IsCommand, the type is looked up in this assembly ignoring case.
      var type = Assembly.GetAssembly(this.GetType()).GetType("ExpressionCommand" + Current.Replace(".", string.Empty).Trim(), false, true);
      return mOwner.gameObject.AddComponent(type) as ExpressionBase;
    }
    public ExpressionBase CreateArray() { return mOwner.gameObject.AddComponent<ExpressionBaseArray>(); }

    private void PrepareParameters()
    {
      if (!mParameters.Any())
      {
        var parameters = TemplateRoot.Instance.FindAllTemplates<IParameter>();
        foreach (var parameter in parameters)
        {
          // Templates are grouped by Name in the order FindAllTemplates returns them.
          if (mParameters.ContainsKey(parameter.Name)) { mParameters[parameter.Name].Add(parameter); }
          else { mParameters[parameter.Name] = new List<IParameter> { parameter }; }
        }
      }
    }

    private void PrepareCommands()
    {
      if (!mCommands.Any())
      {
        Assembly assembly = Assembly.GetAssembly(this.GetType());
        // Every type assignable to ExpressionCommand, at any depth, other than ExpressionCommand
        // itself.
        var types = assembly.GetTypes().Where(type => typeof(ExpressionCommand).IsAssignableFrom(type) && !type.Equals(typeof(ExpressionCommand)));
        foreach (var type in types)
        {
          mCommands.Add(type.Name.ToLower());
        }
      }
    }

    private string GetLiteral(int index)
    {
      if (!mLiterals.Any()) return string.Empty;
      if (index < 0) return string.Empty; 
      if (index >= mLiterals.Count()) return string.Empty;
      return mLiterals[index];
    }
  }
}
