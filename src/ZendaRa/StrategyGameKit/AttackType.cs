/*
 * Four kinds of attack, valued 0 to 3 in declared order.
 */
namespace ZendaRa.StrategyGameKit
{
	public enum AttackType
	{
		NormalAttack,
		Skill,
		PassiveAttack,
		ACTIVE
	}
}
