/*
 * Font kinds whose values, Normal 0 and Title 1, index FontConfig.fonts.
 */
namespace ZendaRa
{
    public enum FontType
    {
        Normal,
        Title
    }
}
