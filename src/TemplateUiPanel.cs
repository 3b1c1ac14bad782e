/// <summary>
/// Template with no behaviour beyond what TemplateBase provides.
/// </summary>
public class TemplateUiPanel : TemplateBase {}
