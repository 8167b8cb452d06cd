/// <summary>
/// The state of a drag of a DragableGameObject.
/// </summary>
public enum DragState
{
    START,
    DRAGGING,
    RELEASE
}
