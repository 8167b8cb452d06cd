namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// A fighter that picks its own target.
	/// </summary>
	public interface IStrategy
	{
		Character CurrentTarget { get; }
	}
}
