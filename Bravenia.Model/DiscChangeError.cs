namespace Bravenia.Model
{
    /// <summary>
    /// What changing the disc type did to the project's contents that do not suit the new type:
    /// they were moved, or deleted.
    /// </summary>
    public enum DiscChangeError
    {
        MoveContent,
        DeleteContent,
    }
}
