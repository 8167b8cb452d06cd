namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// Animation states; each name is the Spine animation that AnimationBridge plays for it.
	/// </summary>
	public enum AnimationState
	{
		NONE,
		IDLE,
		WALK,
		JUMP,
		DAMAGE,
		BLASTUP,
		ATTACK,
		SKILL
	}
}
