namespace Bravenia.UI.Play
{
    /// <summary>
    /// Start or end of a wait for a source (an image still downloading).
    /// </summary>
    public enum WaitEventEnum
    {
        BeginWaitting,
        EndWaitting
    }
}
