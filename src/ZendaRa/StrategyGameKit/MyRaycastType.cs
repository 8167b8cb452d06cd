/*
 * Combinable ray flags; BasicRaycast.GetDirection checks FOOT first, then SIDE_LEFT.
 */
namespace ZendaRa.StrategyGameKit
{
	[System.Flags]
	public enum MyRaycastType
	{
		FOOT = 1,
		SIDE_LEFT = 2,
		SIDE_RIGHT = 4
	}
}
