namespace ZendaRa
{
    /// <summary>
    /// The languages of the localization table; each name is a column of its header.
    /// </summary>
    public enum LanguageType
    {
        EN,
        CN
    }
}
