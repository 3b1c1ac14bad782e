// Stand-in for the Soomla store plug-in's payment type (global namespace): only the type of an unused
// private field in TemplateMarket.cs, so it has no members.
public class SoomlaPayment
{
}
