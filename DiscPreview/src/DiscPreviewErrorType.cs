namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// How a preview request ended.
    /// </summary>
    public enum DiscPreviewErrorType
    {
        NoError = 0,
        Success = NoError,
        ConnectError,
        SafetyCheckError,
        FileAccessError,
        OutOfMemory,
        SystemError,
        DiscPreviewErrType_AuthoringServerError
    }
}
