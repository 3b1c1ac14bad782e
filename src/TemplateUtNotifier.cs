/*
 * Lets handlers subscribe to OnNotify and raises it on Notify. It passes either the given
 * parameter or one shared default whose name and value are empty.
 */
using UnityEngine;

public class TemplateUtNotifier : TemplateBase
{
    private readonly ParameterBase DEFAULT_PARAMETER = new ParameterBase { Name = string.Empty, Value = string.Empty };

    public event OnNotifyEvent OnNotify;

    public void Notify()
    {
        if (OnNotify != null)
        {
            OnNotify(DEFAULT_PARAMETER);
        }
    }

    public void Notify(IParameter parameter)
    {
        Debug.Log("IT IS START OF TemplateUtNotifier __________");
        if (OnNotify != null)
        {
            OnNotify(parameter);
        }
    }
}
