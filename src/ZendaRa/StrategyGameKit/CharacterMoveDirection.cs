namespace ZendaRa.StrategyGameKit
{
	/// <summary>
	/// The direction that the movements walk the character in.
	/// </summary>
	public class CharacterMoveDirection
	{
		public Direction horizontalDirection;

		public void Reset()
		{
			horizontalDirection = Direction.None;
		}
	}
}
