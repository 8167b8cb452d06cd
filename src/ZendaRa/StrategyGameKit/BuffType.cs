/*
 * Buff kinds; Cure is the only one, valued 0.
 */
namespace ZendaRa.StrategyGameKit
{
	public enum BuffType
	{
		Cure
	}
}
