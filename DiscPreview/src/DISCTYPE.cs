namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// The disc type whose menu a preview request renders.
    /// </summary>
    public enum DISCTYPE
    {
        DISC_TYPE_NONE,
        BD_ROM
    }
}
