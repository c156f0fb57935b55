namespace Bravenia.UI.Play
{
    /// <summary>
    /// PlayUI has moved back to the previous item.
    /// </summary>
    public delegate void IsMoveToPrevious();
}
