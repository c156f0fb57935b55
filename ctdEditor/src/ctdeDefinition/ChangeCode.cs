namespace Bravenia.UI.ctdeDefinition
{
    /// <summary>
    /// The codes of the changes that the disc editor reports to the main window.
    /// </summary>
    public enum ChangeCode
    {
        ChangeDiscPresentationCode,
        ChangeDiscTypeCode,
        ChangeDiscMenuTemplateCode,
    }
}
