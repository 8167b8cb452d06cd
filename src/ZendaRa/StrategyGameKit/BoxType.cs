/*
 * Two shapes, Square valued 0 and Circle valued 1.
 */
namespace ZendaRa.StrategyGameKit
{
	public enum BoxType
	{
		Square,
		Circle
	}
}
