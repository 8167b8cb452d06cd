/*
 * Declares two toast styles, Normal and Warning, numbered zero and one.
 */
namespace ZendaRa
{
    public enum ToastStyle
    {
        Normal,
        Warning
    }
}
