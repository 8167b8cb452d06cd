/*
 * Declares two prop kinds, DamageBox and Projectile, numbered zero and one.
 */
namespace ZendaRa.StrategyGameKit
{
	public enum PropType
	{
		DamageBox,
		Projectile
	}
}
