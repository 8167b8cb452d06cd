/*
 * Directions; CharacterMoveDirection resets its horizontal direction to None.
 */
namespace ZendaRa
{
    public enum Direction
    {
        None,
        Left,
        Right,
        Up,
        Down
    }
}
