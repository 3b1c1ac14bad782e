/// <summary>
/// Handler type of the IParameter.OnChange event, given an IParameter.
/// </summary>
public delegate void OnChangeParameterEvent(IParameter parameter);
