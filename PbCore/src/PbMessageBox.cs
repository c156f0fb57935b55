/*
 * Wraps WPF's MessageBox for the program's notices. Each public method pairs a string-table ID
 * with a button set and an icon, hands them to the private Show, and returns the button the user
 * picked. Show looks up the text, fills in any extra arguments with string.Format, and looks up
 * the shared caption. It then turns the owner into a Window before calling MessageBox.Show. The
 * class keeps no state beyond one constant, so the methods can be called in any order.
 */
using System.Windows;
using PbResource;

namespace PbCore
{
    /// <summary>
    /// The program's message boxes: each shows its text from the string table under the title
    /// bar name, owned by the given window (an IMessageBoxParent or a Window; null for none).
    /// </summary>
    public static class PbMessageBox
    {
        /// <summary>
        /// Every box uses this one caption ID, so all of them share the same title-bar text.
        /// </summary>
        private const string TITLE_ID = "PB_CMMN_TITLEBAR_NAME";

        /// <summary>
        /// With only an OK button the result is OK, so callers of OK-only methods learn nothing
        /// from it.
        /// </summary>
        public static MessageBoxResult ShowAllMaterialInTrayInfo(object owner)
        {
            return Show(owner, "PB_MSG_ALL_MATERIAL_IN_TRAY_INFO", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowAnotherUsingInfo(object owner)
        {
            // Warning, error and information boxes differ only in the icon passed; the button set
            // alone decides which results can come back.
            return Show(owner, "PB_MSG_ANOTHER_USING_INFO", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowBackMusicCannotRead(object owner)
        {
            return Show(owner, "PB_MSG_BACK_MUSIC_CANNOT_READ", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowCannotUploadInfo(object owner)
        {
            return Show(owner, "PB_MSG_CANNOT_UPLOAD_INFO", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowCantCreatFolderInfo(object owner)
        {
            return Show(owner, "PB_MSG_CANT_CREAT_FOLDER_INFO", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static MessageBoxResult ShowConfirmCreatFolderInfo(object owner)
        {
            // YesNo boxes have no Cancel button, so the result is Yes or No.
            return Show(owner, "PB_MSG_CONFIRM_CREAT_FOLDER_INFO", MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        public static MessageBoxResult ShowConfirmNotEnoughSpaceInfo(object owner, string driveName)
        {
            // The drive name is passed on as the only format argument, so it fills the {0}
            // placeholder of the looked-up text, if the text has one.
            return Show(owner, "PB_MSG_CONFIRM_NOT_ENOUGH_SPACE_INFO", MessageBoxButton.YesNo, MessageBoxImage.Warning, driveName);
        }

        public static MessageBoxResult ShowConfirmOutputHDFileInfo(object owner)
        {
            return Show(owner, "PB_MSG_CONFIRM_OUTPUT_HD_FILE_INFO", MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        public static MessageBoxResult ShowDragEmptyFolder(object owner)
        {
            return Show(owner, "PB_MSG_DRAG_EMPTY_FOLDER", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowFileUploadStopInfo(object owner)
        {
            return Show(owner, "PB_MSG_FILE_UPLOAD_STOP_INFO", MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        public static MessageBoxResult ShowWebMP4ExportSpaceNotEnoughInfo(object owner)
        {
            return Show(owner, "PB_MSG_WEB_MP4_EXPORT_SPACE_NOT_ENOUGH_INFO", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowGuestUsingInfo(object owner)
        {
            return Show(owner, "PB_MSG_GUEST_USING_INFO", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowInputFileNameInfo(object owner)
        {
            return Show(owner, "PB_MSG_INPUT_FILE_NAME_INFO", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowInputLabelNameInfo(object owner)
        {
            return Show(owner, "PB_MSG_INPUT_LABEL_NAME_INFO", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowInvalidFileNameInputInfo(object owner)
        {
            return Show(owner, "PB_MSG_INVALID_FILE_NAME_INPUT_INFO", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowLargeDPIInfo(object owner)
        {
            return Show(owner, "PB_MSG_LARGE_DPI_INFO", MessageBoxButton.YesNo, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowMaterialBeyondInfo(object owner)
        {
            return Show(owner, "PB_MSG_MATERIAL_BEYOND_INFO", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowMaxPathOverInfo(object owner)
        {
            return Show(owner, "PB_MSG_MAX_PATH_OVER_INFO", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowMovieCreatingInfo(object owner)
        {
            return Show(owner, "PB_MSG_MOVIE_CREATING_INFO", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowMovieMakingErrorInfo(object owner)
        {
            return Show(owner, "PB_MSG_MOVIE_MAKING_ERROR_INFO", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static MessageBoxResult ShowNoMaterialToCreatMovie(object owner)
        {
            return Show(owner, "PB_MSG_NO_MATERIAL_TO_CREAT_MOVIE", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowNotVAIOPCInfo(object owner)
        {
            return Show(owner, "PB_MSG_NOT_SUPPORTED_PC_INFO", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static MessageBoxResult ShowOutputFolderInvalidInfo(object owner)
        {
            return Show(owner, "PB_MSG_OUTPUT_FOLDER_INVALID_INFO", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowProjectFileReadErrorInfo(object owner)
        {
            return Show(owner, "PB_MSG_PROJECT_FILE_READ_ERROR_INFO", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// This is the only three-way box: it returns Yes, No or Cancel, and closing it or pressing
        /// Escape also gives Cancel.
        /// </summary>
        public static MessageBoxResult ShowSaveProjectInfo(object owner)
        {
            return Show(owner, "PB_MSG_SAVE_PROJECT_INFO", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
        }

        public static MessageBoxResult ShowSelectLabelInfo(object owner)
        {
            return Show(owner, "PB_MSG_SELECT_LABEL_INFO", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowSmallScreenInfo(object owner)
        {
            return Show(owner, "PB_MSG_SMALL_SCREEN_INFO", MessageBoxButton.YesNo, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowStartTorontoErrorInfo(object owner)
        {
            return Show(owner, "PB_MSG_START_TORONTO_ERROR_INFO", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static MessageBoxResult ShowStopProjectLoading(object owner)
        {
            return Show(owner, "PB_MSG_STOP_PROJECT_LOADING", MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        public static MessageBoxResult ShowTemplateTilteCollectionEmptyInfo(object owner)
        {
            return Show(owner, "PB_MSG_TEMPLATE_TILTE_COLLECTION_EMPTY_INFO", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowTemplatesEmptyInfo(object owner)
        {
            return Show(owner, "PB_MSG_TEMPLATES_EMPTY_INFO", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static MessageBoxResult ShowThumbnailMaxInfo(object owner)
        {
            return Show(owner, "PB_MSG_THUMBNAIL_MAX_INFO", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowTimeLineMakingStopInfo(object owner)
        {
            return Show(owner, "PB_MSG_TIME_LINE_MAKING_STOP_INFO", MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        public static MessageBoxResult ShowTimelinePreviewErrorInfo(object owner)
        {
            return Show(owner, "PB_MSG_TIMELINE_PREVIEW_ERROR_INFO", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static MessageBoxResult ShowTorontoVersionErrorInfo(object owner)
        {
            return Show(owner, "PB_MSG_TORONTO_VERSION_ERROR_INFO", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static MessageBoxResult ShowTrackMaxLimitMessage(object owner)
        {
            return Show(owner, "PB_MSG_TRACK_MAX_LIMIT_MESSAGE", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        public static MessageBoxResult ShowUnKnownErrorInfo(object owner)
        {
            return Show(owner, "PB_MSG_UN_KNOWN_ERROR_INFO", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public static MessageBoxResult ShowUploadWarningMessage(object owner, int maxMinutes)
        {
            // maxMinutes is formatted into the text by string.Format, using the current culture.
            return Show(owner, "PB_MSG_UPLOAD_WARNING_MESSAGE", MessageBoxButton.YesNo, MessageBoxImage.Warning, maxMinutes);
        }

        public static MessageBoxResult ShowMaterialBeyondWithExporterInfo(int materialMax, object owner)
        {
            // Unlike the other methods, the owner comes second here; materialMax becomes the
            // single format argument.
            return Show(owner, "PB_MSG_MATERIAL_BEYOND_WITH_EXPORTER_INFO", MessageBoxButton.OK, MessageBoxImage.Information, materialMax);
        }

        /// <summary>
        /// The choice not to be asked again is not offered by this box: the flag keeps its value.
        /// </summary>
        public static MessageBoxResult ShowIsOrNotDestroyTimeLine(object owner, ref bool doNotAskAgain)
        {
            return Show(owner, "PB_MSG_IS_OR_NOT_DESTROY_TIME_LINE", MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        public static MessageBoxResult ShowSceneMoveInfo(object owner, ref bool doNotAskAgain)
        {
            // As with the timeline question, doNotAskAgain comes back with the value it had; only
            // the button pressed is reported.
            return Show(owner, "PB_MSG_SCENE_MOVE_INFO", MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        public static MessageBoxResult ShowMVCWaringMessage(object owner, ref bool doNotAskAgain)
        {
            // This is an OK-only warning, so the result is OK however the box is closed; the ref
            // flag is not touched.
            return Show(owner, "PB_MSG_MVC_WARING_MESSAGE", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public static MessageBoxResult ShowUploadCautionMessage(object owner, ref bool doNotRemind)
        {
            // doNotRemind keeps the value the caller passed in, since the box offers only OK.
            return Show(owner, "PB_MSG_UPLOAD_CAUTION_MESSAGE", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// The notice comes again next time: this box offers no choice to hide it.
        /// </summary>
        public static MessageBoxResult ShowExcuseAboutPreviewMessage(object owner, out bool isShowNoticeAgain)
        {
            // An out parameter must be set on every path, so it is assigned before the box opens.
            isShowNoticeAgain = true;
            return Show(owner, "PB_MSG_EXCUSE_ABOUT_PREVIEW_MESSAGE", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// An error whose text stands in the string table under the given ID.
        /// </summary>
        public static MessageBoxResult ShowErrorInfo(object owner, string textId)
        {
            // The ID comes from the caller and no arguments are passed, so the text is shown
            // exactly as stored, braces included.
            return Show(owner, textId, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private static MessageBoxResult Show(object owner, string textId, MessageBoxButton buttons, MessageBoxImage image, params object[] args)
        {
            // The looked-up text may carry format placeholders, which are filled just below.
            string text = StringLoader.GlobalStringLoader.GetString(textId);
            // Formatting only when arguments are given keeps texts with literal braces away from
            // string.Format, which would throw a FormatException on a lone brace.
            if (args.Length > 0)
            {
                // For example, ShowUploadWarningMessage(owner, 10) turns a {0} in the text into
                // "10"; a placeholder index beyond the arguments would throw a FormatException
                // here.
                text = string.Format(text, args);
            }
            string caption = StringLoader.GlobalStringLoader.GetString(TITLE_ID);

            // An owner that is a Window is used as it is, even if it also implements
            // IMessageBoxParent.
            Window window = owner as Window;
            IMessageBoxParent parent = owner as IMessageBoxParent;
            // Null, or any other object that is not an IMessageBoxParent, leaves window null, and
            // the box then shows with no owner.
            if (null == window && null != parent)
            {
                // WPFWindow may itself be null, in which case the box also falls back to having no
                // owner.
                window = parent.WPFWindow;
            }
            if (null != window)
            {
                // The box is shown modal over that window.
                return MessageBox.Show(window, text, caption, buttons, image);
            }
            // Without an owner, the box is not tied to any window of the program.
            return MessageBox.Show(text, caption, buttons, image);
        }
    }
}
