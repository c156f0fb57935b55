namespace Bravenia.UI.Play
{
    /// <summary>
    /// PlayUI has moved on to the next item.
    /// </summary>
    public delegate void IsMoveToNext();
}
