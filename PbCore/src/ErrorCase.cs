using Poolbar.EngineFacade;

namespace PbCore
{
    /// <summary>
    /// Shows the engine's errors and remembers the last one, and whether one came while a project
    /// was loading (a loading window is then the message parent).
    /// </summary>
    public static class ErrorCase
    {
        private const string ERROR_TEXT_PREFIX = "PB_ERR_";

        public static ErrorId MErrorId { get; set; }

        /// <summary>
        /// The window that owns error messages while a project loads; null otherwise.
        /// </summary>
        public static IMessageBoxParent MessageParent { get; set; }

        public static bool IsLoadProjectErrorOccur { get; set; }

        public static bool IsLoadProjectMsgShowed { get; set; }

        /// <summary>
        /// Set once an error leaves the program unable to go on (the engine failed to start).
        /// </summary>
        public static bool AppMustExitedWithError { get; set; }

        public static void ShowErrorMessage(ErrorId id)
        {
            ShowErrorMessage(id, null);
        }

        public static void ShowErrorMessage(ErrorId id, object parent)
        {
            MErrorId = id;
            if (ErrorId.FAILED_TO_INIT_JENGINE == id)
            {
                AppMustExitedWithError = true;
            }
            if (null != MessageParent)
            {
                IsLoadProjectErrorOccur = true;
                IsLoadProjectMsgShowed = true;
            }
            PbMessageBox.ShowErrorInfo(parent ?? MessageParent, ERROR_TEXT_PREFIX + id.ToString());
        }
    }
}
