namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Whom a damage box or projectile hits, relative to the owner's team.
	/// </summary>
	public enum TargetType
	{
		Opponent,
		NearestOpponent,
		Myself,
		Teammate,
		All
	}
}
