/*
 * A collider that carries a settable IMob, the body its raycasts serve.
 */
namespace ZendaRa.StrategyGameKit
{
	public interface IRaycastColliderWithIMob
	{
		IMob Mob { get; set; }
	}
}
