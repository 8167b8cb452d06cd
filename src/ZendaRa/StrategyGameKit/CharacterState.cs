/*
 * Character states; Program counts a character in DEAD as out of the battle.
 */
namespace ZendaRa.StrategyGameKit
{
	public enum CharacterState
	{
		DEFAULT,
		GROUND,
		AIR,
		BEATUP,
		DAMAGED,
		DEAD,
		STANDSTILL
	}
}
