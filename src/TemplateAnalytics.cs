using System.Collections.Generic;

/// <summary>
/// Markup tag Analytics: logs an event with one integer value as a custom analytics event, used by
/// the Analytics.Log and Analytics.Buy commands when no Analytics.Unity template exists.
/// </summary>
public class TemplateAnalytics : TemplateBase
{
    public static TemplateAnalytics Instance;

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        Instance = this;
    }

    public void Log(string category, string action, int value)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(category, new Dictionary<string, object> { { action, value } });
    }
}
