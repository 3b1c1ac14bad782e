using System.Collections.Generic;

/// <summary>
/// Markup tag Analytics.Unity: logs events and purchases through Unity analytics for the
/// Analytics.Log and Analytics.Buy commands.
/// </summary>
public class TemplateAnalyticsUnity : TemplateBase
{
    public static TemplateAnalyticsUnity Instance;

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        Instance = this;
    }

    public void Log(string category, string parameter, object value)
    {
        UnityEngine.Analytics.Analytics.CustomEvent(category, new Dictionary<string, object> { { parameter, value } });
    }

    public void Buy(string productId, decimal price, string currency)
    {
        UnityEngine.Analytics.Analytics.Transaction(productId, price, currency);
    }
}
