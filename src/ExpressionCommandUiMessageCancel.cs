/// <summary>
/// Ignores its parameters and always sends "Cancel" to the owning menu.
/// </summary>
public class ExpressionCommandUiMessageCancel : ExpressionCommandUiMessage
{
  protected override void OnExecute(System.Collections.Generic.IEnumerable<IParameter> input, IParameter result)
  {
    Message("Cancel");
  }
}
