/// <summary>
/// Ignores its parameters and always sends "Apply" to the owning menu.
/// </summary>
public class ExpressionCommandUiMessageApply : ExpressionCommandUiMessage
{
  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    Message("Apply");
  }
}
