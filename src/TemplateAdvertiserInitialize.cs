using UnityEngine;

/// <summary>
/// Markup tag Advertiser.Initialize: the banner and offer-wall ads of the Advertizer.Show.Banner
/// and Advertizer.Show.Offers commands. No ad network is linked, so each request is only logged.
/// </summary>
public class TemplateAdvertiserInitialize : TemplateBase
{
    public void ShowBanner()
    {
        Debug.Log("TemplateAdvertiserInitialize.ShowBanner");
    }

    public void ShowOffers()
    {
        Debug.Log("TemplateAdvertiserInitialize.ShowOffers");
    }
}
