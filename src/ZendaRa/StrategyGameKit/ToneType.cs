namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Sound effects; AudioManager plays the clip Audio/&lt;name&gt;, and None plays nothing.
	/// </summary>
	public enum ToneType
	{
		None,
		Hit,
		Shoot,
		Heal
	}
}
