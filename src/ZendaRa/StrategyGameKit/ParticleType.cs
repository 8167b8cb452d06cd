namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Effects; ParticleManager shows the prefab Effects/&lt;name&gt;, and None shows nothing.
	/// </summary>
	public enum ParticleType
	{
		None,
		Hit,
		Slash,
		Blast,
		Arrow,
		Heal,
		Death
	}
}
