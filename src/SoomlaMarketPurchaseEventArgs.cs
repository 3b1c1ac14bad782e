/// <summary>
/// The store's purchase event arguments under the name the market's store handlers take.
/// </summary>
public class SoomlaMarketPurchaseEventArgs : PurchaseEventArgs
{
}
