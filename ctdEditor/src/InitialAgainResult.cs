namespace Bravenia.UI.Base
{
    /// <summary>
    /// The result of starting the authoring server again for another disc format.
    /// </summary>
    public enum InitialAgainResult
    {
        Success,
        DiscType_No_Change,
        Failed,
        NEED_SHUTDOWN,
    }
}
