/*
 * Products: Gold valued 0 and NoAds valued 1.
 */
namespace ZendaRa.StrategyGameKit
{
	public enum IapProduct
	{
		Gold,
		NoAds
	}
}
