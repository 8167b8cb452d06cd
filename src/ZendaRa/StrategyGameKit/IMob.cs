namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// A moving body that raycasts are cast for.
	/// </summary>
	public interface IMob
	{
		UnityEngine.Transform Transform { get; }

		bool Grounded { get; }
	}
}
