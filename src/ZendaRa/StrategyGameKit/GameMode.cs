/*
 * Two game modes, Mission valued 0 and Hunt valued 1.
 */
namespace ZendaRa.StrategyGameKit
{
	public enum GameMode
	{
		Mission,
		Hunt
	}
}
