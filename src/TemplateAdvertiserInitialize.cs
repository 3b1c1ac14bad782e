/// <summary>
/// Markup tag Advertiser.Initialize: the banner and offer-wall ads of the Advertizer.Show.Banner
/// and Advertizer.Show.Offers commands, asked of the ad network.
/// </summary>
public class TemplateAdvertiserInitialize : TemplateBase
{
    public void ShowBanner()
    {
        AdNetwork.Show("banner");
    }

    public void ShowOffers()
    {
        AdNetwork.Show("offers");
    }
}
