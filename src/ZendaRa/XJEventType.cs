/*
 * Declares one event type, CHARACTER_DEAD, which XJEventManager uses as a key to file handlers.
 */
namespace ZendaRa
{
    public enum XJEventType
    {
        CHARACTER_DEAD
    }
}
