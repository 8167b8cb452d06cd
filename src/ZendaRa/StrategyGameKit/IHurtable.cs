/*
 * Anything that takes damage, described by the DamageInfo it is given.
 */
namespace ZendaRa.StrategyGameKit
{
	public interface IHurtable
	{
		void Damage(DamageInfo info);
	}
}
