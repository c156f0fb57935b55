namespace Bravenia.UI.Play
{
    /// <summary>
    /// Kind of preview kept in PlayParam.PlayType.
    /// </summary>
    public enum PlayTypes
    {
    }
}
