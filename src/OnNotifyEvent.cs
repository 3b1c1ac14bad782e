/// <summary>
/// Same signature as OnChangeParameterEvent, yet a distinct, non-interchangeable delegate type.
/// </summary>
public delegate void OnNotifyEvent(IParameter parameter);
