namespace Bravenia.UI.ResourceLoad
{
    /// <summary>
    /// Source from which files are added; Normal is 0.
    /// </summary>
    public enum AddFileFromType :int
    {
        Normal = 0,
        Forder,
        PMB,
        Picasa,
        MsnLive,
        UnKnown
    }
}
