/*
 * Hit kinds: Normal has value 0, Critical value 1.
 */
namespace ZendaRa.StrategyGameKit
{
	public enum DamageType
	{
		Normal,
		Critical
	}
}
