/*
 * Declares two pass-through kinds, NotPass and DamagePass, numbered zero and one.
 */
namespace ZendaRa.StrategyGameKit
{
	public enum PassThroughType
	{
		NotPass,
		DamagePass
	}
}
