/*
 * Which team GenerateOneTeam spawns a character for, Player or Opponent.
 */
namespace ZendaRa.StrategyGameKit
{
	public enum CharacterType
	{
		Player,
		Opponent
	}
}
