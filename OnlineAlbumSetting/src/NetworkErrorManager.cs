/*
 * Turns a list of online-service error events into user-facing messages through one shared
 * instance. A caller sets ErrorList, InWindow, AlbumsCount and IsReload, then calls
 * GetErrorMessage. GetErrorMessage clears the previous outputs, maps every event through
 * GetErrorInfo, and returns the first non-empty message. It then resets the inputs, so they must
 * be set again before each call. When more than one album is involved, most errors go into
 * ErrorInfoList as per-album title/reason entries instead of the returned text. Side messages for
 * duplicate and over-limit albums, and the IsInfo flag, stay readable until the next call.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using System.Windows;

namespace OnlineAlbumSetting
{
    /// <summary>
    /// Network error manager
    /// </summary>
    public sealed class NetworkErrorManager
    {
        #region Message Id
        /// <summary>
        /// エラー。
        /// </summary>
        private const string OA_ERROR_HTTP_1 = "ONLINE_ERR_NOT-CONNECT";
        /// <summary>
        /// エラー。
        /// </summary>
        private const string OA_ERROR_HTTP_2 = "ONLINE_ERR_CONNECT-ERROR";
        /// <summary>
        /// エラー。
        /// </summary>
        private const string OA_ERROR_HTTP_3 = "ONLINE_ERR_HTTP-ERROR_400";

        /// <summary>
        /// エラー。
        /// </summary>
        private const string OA_ERROR_SOME_ALBUM_HTTP_3 = "EXP_DI-EXP21_STR_R-Error-3";

        /// <summary>
        /// エラー。
        /// </summary>
        private const string OA_ERROR_HTTP_4 = "ONLINE_ERR_HTTP-ERROR_404";

        /// <summary>
        /// エラー。
        /// </summary>
        private const string OA_ALBUMLIST_HTTP_401 = "ONLINE_ERR_HTTP-ERROR_401";

        /// <summary>
        /// サーバの応答が不正なエラー。
        /// </summary>
        private const string OA_ALBUMLIST_UnTaken = "ONLINE_ERR_BAD-RESPONSE";

        /// <summary>
        /// エラー。
        /// </summary>
        private const string OA_LOGIN_ERROR = "ONLINE_ERR_LOGIN-ERROR";

        /// <summary>
        /// 作成通信失敗。
        /// </summary>
        private const string OA_CONNETCT_ERROR = "ONLINE_ALBUM_ERROR-00";

        /// <summary>
        /// 作成失敗。
        /// </summary>
        private const string OA_ERROR_ALBUMADD_01 = "ONLINE_ALBUM_ERROR-10";

        /// <summary>
        /// 作成失敗。
        /// </summary>
        private const string OA_ERROR_ALBUMADD_02 = "ONLINE_ALBUM_ERROR-11";

        /// <summary>
        /// "アルバム「%1」にて、エラー「%2」が発生しました。"
        /// </summary>
        private const string OA_ERROR_SOME_ALBUMADD_01 = "EXP_DI-EXP21_STR_R-Error-1";

        /// <summary>
        /// "アルバム「%1」にて、エラー「%2」が発生しました。"
        /// </summary>
        private const string OA_ERROR_SOME_ALBUMADD_02 = "EXP_DI-EXP21_STR_R-Error-2";

        /// <summary>
        /// 取り込み失敗。
        /// </summary>
        private const string OA_ERROR_ALBUMREFLESH_01 = "ONLINE_ALBUM_ERROR-21";

        /// <summary>
        /// 取り込み失敗。
        /// </summary>
        private const string OA_ERROR_ALBUMREFLESH_02 = "ONLINE_ALBUM_ERROR-22";

        /// <summary>
        /// エラー。
        /// </summary>
        private const string OA_ERROR_ALBUMADD_UNKNOWN = "ONLINE_ALBUM_ERROR-99";

        /// <summary>
        /// "アルバム「%1」にて、エラー「%2」が発生しました。"
        /// </summary>
        private const string OA_ERROR_SOME_ALBUMADD_UNKNOWN = "EXP_DI-EXP21_STR_R-Error-9";

        /// <summary>
        /// 取込失敗の情報
        /// </summary>
        private const string OA_ERROR_ALBUMADD_OVERLAP_01 = "ONLINE_ALBUM_ERROR-LAP-1";
        /// <summary>
        /// 取込失敗の情報
        /// </summary>
        private const string OA_ERROR_ALBUMADD_OVERLAP_02 = "ONLINE_ALBUM_ERROR-LAP-2";

        /// <summary>
        /// 取込失敗＿件数制限
        /// </summary>
        private const string OA_ERROR_ALBUMADD_OVER_01 = "ONLINE_ALBUM_Contents-Over-1";

        /// <summary>
        /// 取込失敗＿件数制限
        /// </summary>
        private const string OA_ERROR_ALBUMADD_OVER_02 = "ONLINE_ALBUM_Contents-Over-2";

        /// <summary>
        /// ONLINE_ALBUM_ERROR-UnTaken-1。
        /// </summary>
        private const string OA_ERROR_ALBUM_UNTAKEN_C = "ONLINE_ALBUM_ERROR-UnTaken-1";

        /// <summary>
        /// ONLINE_ALBUM_ERROR-UnTaken-2。
        /// </summary>
        private const string OA_ERROR_ALBUM_UNTAKEN_P = "ONLINE_ALBUM_ERROR-UnTaken-2";

        /// <summary>
        /// ONLINE_ALBUM_ERROR-Album-Zero。
        /// </summary>
        private const string OA_ERROR_ALBUM_UNTAKEN_A = "ONLINE_ALBUM_ERROR-Album-Zero";

        /// <summary>
        /// エラー。
        /// </summary>
        private const string OA_ALBUMCONTENTS_COUNTS_LIMIT = "AlbumContentsMaxCount";
        #endregion //--Message End Id

        #region Member Declare
        /// <summary>
        /// エラーの一覧
        /// </summary>
        private IList<ErrorEvent> m_ErrorList;

        /// <summary>
        /// 表示ウィンドウ
        /// </summary>
        private ShowInWindow m_InWindow;

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        private List<FileErrorMessage> m_ErrorInfoList;

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        private String m_RepeatAlbumsMessage;

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        private String m_ExceedsLimitMessage;

        /// <summary>
        /// ロード情報
        /// </summary>
        private int m_AlbumsCount;

        /// <summary>
        /// ロード情報
        /// </summary>
        private bool m_IsReload;

        /// <summary>
        /// 重複アルバム
        /// </summary>
        private int m_RepeatAlbumsCount;

        /// <summary>
        /// 件数制限
        /// </summary>
        private int m_ExceedsLimitAlbumCount;

        /// <summary>
        /// コンテンツの最大件数制限
        /// </summary>
        private String m_AlbumContentsLimit;

        /// <summary>
        /// info
        /// </summary>
        private bool m_IsInfo = false;

        /// <summary>
        /// シングルトン
        /// </summary>
        private static readonly NetworkErrorManager m_Instance = new NetworkErrorManager();

        StringLoader m_stringLoader = new StringLoader();

        RegistryEditor m_RegistryEditor = new RegistryEditor();

        #endregion //--End declare

        /// <summary>
        /// 初期化
        /// </summary>
        private NetworkErrorManager()
        {
            m_ErrorInfoList = new List<FileErrorMessage>();
            // The contents limit is read from the registry once, when the singleton is built, and
            // kept for the life of the process. It is passed as the last format argument of both
            // over-limit messages.
            m_AlbumContentsLimit = m_RegistryEditor.ReadValue(PelvovanProject.OnlineAlbum, TemujinModule.OAProcSet, OA_ALBUMCONTENTS_COUNTS_LIMIT);
        }

        /// <summary>
        /// シングルトン
        /// </summary>
        public static NetworkErrorManager Instance
        {
            get
            {
                // Every caller shares this one instance and its state, so settings made by one
                // caller are seen by the next until GetErrorMessage resets them.
                return m_Instance;
            }
        }

        /// <summary>
        /// エラーの一覧
        /// </summary>
        public IList<ErrorEvent> ErrorList
        {
            get { return m_ErrorList; }
            set { m_ErrorList = value; }
        }

        /// <summary>
        /// Get in window
        /// </summary>
        public ShowInWindow InWindow
        {
            get { return m_InWindow; }
            set { m_InWindow = value; }
        }

        /// <summary>
        /// エラーの一覧
        /// </summary>
        public List<FileErrorMessage> ErrorInfoList
        {
            // Exposes the live list rather than a copy. Its entries are cleared at the start of
            // the next GetErrorMessage call.
            get { return m_ErrorInfoList; }
        }

        /// <summary>
        /// AlbumsCount
        /// </summary>
        public int AlbumsCount
        {
            get { return m_AlbumsCount; }
            set { m_AlbumsCount = value; }
        }

        /// <summary>
        /// IsReload
        /// </summary>
        public bool IsReload
        {
            get { return m_IsReload; }
            set { m_IsReload = value; }
        }

        /// <summary>
        /// 重複アルバム
        /// </summary>
        public String RepeatAlbumsMessage
        {
            get { return m_RepeatAlbumsMessage; }
        }

        /// <summary>
        /// 件数制限
        /// </summary>
        public String ExceedsLimitMessage
        {
            get { return m_ExceedsLimitMessage; }
        }

        /// <summary>
        /// Info
        /// </summary>
        public bool IsInfo
        {
            get { return m_IsInfo; }
        }

        /// <summary>
        /// Initialize Field
        /// </summary>
        private void IntializeField()
        {
            // Clears only the output state. The caller's inputs (window, album count, reload flag)
            // must survive until GetAllErrorData has run.
            m_IsInfo = false;
            m_RepeatAlbumsMessage = string.Empty;
            m_ExceedsLimitMessage = string.Empty;
            m_ErrorInfoList.Clear();
        }

        /// <summary>
        /// UnInitialize Field
        /// </summary>
        private void UnIntializeField()
        {
            // Runs after the messages are built, so duplicate and over-limit numbering starts
            // again from 1 on the next call. InWindow falls back to MainUI.
            m_RepeatAlbumsCount = 0;
            m_ExceedsLimitAlbumCount = 0;
            m_AlbumsCount = 0;
            m_IsReload = false;
            m_InWindow = ShowInWindow.MainUI;
        }

        /// <summary>
        /// エラー情報を取得
        /// </summary>
        public string GetErrorMessage()
        {
            string errorInfo = string.Empty;
            // The order matters: outputs are cleared first, the errors are mapped, then the inputs
            // are reset. Calling it again without setting the inputs again maps errors as if for
            // MainUI with a zero album count.
            IntializeField();
            errorInfo = GetAllErrorData();
            UnIntializeField();

            return errorInfo;
        }

        /// <summary>
        /// エラー情報を取得
        /// </summary>
        private string GetAllErrorData()
        {
            string errorData = string.Empty;
            // With a null ErrorList nothing is mapped and an empty string is returned.
            if (m_ErrorList != null)
            {
                foreach (ErrorEvent ev in m_ErrorList)
                {
                    // Builds the composite error code from the loader's format and server id plus
                    // the event's SDK id. Only the unknown, default and connection cases put it
                    // into their text.
                    string errorSdk = string.Format(StringLoader.ERROR_ID_FORMAT, StringLoader.AUTHORING_SERVER_ID, ev.SDKErrorID);
                    // GetErrorInfo runs for every event even after a message has been kept,
                    // because later events still add list entries, raise counters and overwrite
                    // the side messages.
                    string errorInfo = GetErrorInfo(ev.ErrorCode, ev.AlbumName, errorSdk);
                    // Only the first non-empty result is kept. Later messages are dropped from the
                    // return value, though their side effects remain.
                    if (string.IsNullOrEmpty(errorData))
                    {
                        errorData = errorInfo;
                    }
                }
            }
            return errorData;
        }

        /// <summary>
        /// エラー情報を取得
        /// </summary>
        /// <param name="errorEnum">errorEnum</param>
        /// <param name="albumName">AlbumName</param>
        /// <param name="errorSDKCode">error SDK Code</param>
        /// <returns> ErrorInfo</returns>
        private string GetErrorInfo(OnlineServiceErrorEnum errorEnum, string albumName, string errorSDKCode)
        {
            string errorInfo = string.Empty;

            switch (errorEnum)
            {
                case OnlineServiceErrorEnum.Unknown:
                    // An AlbumsCount above 1 means a multi-album operation. The error is then
                    // recorded against the album in ErrorInfoList and the returned text stays
                    // empty.
                    if (m_AlbumsCount > 1)
                    {
                        this.GetErrorList(albumName, string.Format(m_stringLoader.GetString(OA_ERROR_SOME_ALBUMADD_UNKNOWN), errorSDKCode));
                    }
                    else
                    {
                        errorInfo = string.Format(m_stringLoader.GetString(OA_ERROR_ALBUMADD_UNKNOWN), errorSDKCode);
                    }
                    break;
                case OnlineServiceErrorEnum.NetworkConnectionFailure:
                case OnlineServiceErrorEnum.NetworkConnectionTimeout:
                case OnlineServiceErrorEnum.ServerServiceNotSupported:
                    // Connection and unsupported-service errors give no message at all unless the
                    // current window is MainUI.
                    if (m_InWindow == ShowInWindow.MainUI)
                    {
                        if (m_AlbumsCount > 1)
                        {
                            this.GetErrorList(albumName, string.Format(m_stringLoader.GetString(OA_CONNETCT_ERROR), errorSDKCode));
                        }
                        else
                        {
                            errorInfo = string.Format(m_stringLoader.GetString(OA_CONNETCT_ERROR), errorSDKCode);
                        }
                    }
                    break;
                case OnlineServiceErrorEnum.ServerUnreachable:
                    if (m_AlbumsCount > 1)
                    {
                        this.GetErrorList(albumName, m_stringLoader.GetString(OA_ERROR_HTTP_2));
                    }
                    else
                    {
                        // IsInfo is set only in the single-album server-unreachable,
                        // internal-error and not-found branches.
                        m_IsInfo = true;
                        errorInfo = m_stringLoader.GetString(OA_ERROR_HTTP_2);
                    }
                    break;
                case OnlineServiceErrorEnum.ServerInternalError:
                    if (m_AlbumsCount > 1)
                    {
                        this.GetErrorList(albumName, m_stringLoader.GetString(OA_ERROR_SOME_ALBUM_HTTP_3));
                    }
                    else
                    {
                        m_IsInfo = true;
                        errorInfo = m_stringLoader.GetString(OA_ERROR_HTTP_3);
                    }
                    break;
                case OnlineServiceErrorEnum.MediaNotFound:
                    if (m_AlbumsCount > 1)
                    {
                        // In the multi-album case, a missing item is reported with the same
                        // per-album text as a server internal error.
                        this.GetErrorList(albumName, m_stringLoader.GetString(OA_ERROR_SOME_ALBUM_HTTP_3));
                    }
                    else
                    {
                        m_IsInfo = true;
                        errorInfo = m_stringLoader.GetString(OA_ERROR_HTTP_4);
                    }
                    break;
                case OnlineServiceErrorEnum.AlbumAlreadyExists:
                    if (m_AlbumsCount > 1)
                    {
                        // The compound assignment raises the counter and passes the new value to
                        // the format. For example, with AlbumsCount 3 and three duplicate events,
                        // the texts carry 1, 2 and 3. The returned message keeps 1, while
                        // RepeatAlbumsMessage ends with 3.
                        errorInfo = string.Format(m_stringLoader.GetString(OA_ERROR_ALBUMADD_OVERLAP_02), m_RepeatAlbumsCount += 1);
                    }
                    else
                    {
                        errorInfo = string.Format(m_stringLoader.GetString(OA_ERROR_ALBUMADD_OVERLAP_01), albumName);
                    }

                    // Stored separately in both branches so the caller can show the duplicate
                    // notice even when another event's message was returned first.
                    m_RepeatAlbumsMessage = errorInfo;
                    break;
                case OnlineServiceErrorEnum.DeviceNotConnected:
                case OnlineServiceErrorEnum.DeviceTransferFailure:
                    if (m_InWindow == ShowInWindow.MainUI)
                    {
                        if (m_AlbumsCount > 1)
                        {
                            this.GetErrorList(albumName, m_stringLoader.GetString(OA_ERROR_SOME_ALBUMADD_01));
                        }
                        else
                        {

                            // For a single album, IsReload chooses between the refresh-failed and
                            // add-failed wording. Both take the album name as the format argument.
                            if (m_IsReload)
                            {
                                errorInfo = string.Format(m_stringLoader.GetString(OA_ERROR_ALBUMREFLESH_01), albumName);
                            }
                            else
                            {
                                errorInfo = string.Format(m_stringLoader.GetString(OA_ERROR_ALBUMADD_01), albumName);
                            }
                        }
                    }
                    break;
                case OnlineServiceErrorEnum.PackageExceedsLimit:
                    if (m_AlbumsCount > 1)
                    {
                        // Counts over-limit albums the same way as duplicates. The count and the
                        // registry limit fill the first two placeholders; in the single-album case
                        // they are the album name and the limit.
                        errorInfo = string.Format(m_stringLoader.GetString(OA_ERROR_ALBUMADD_OVER_02), m_ExceedsLimitAlbumCount += 1, this.m_AlbumContentsLimit);
                    }
                    else
                    {
                        errorInfo = string.Format(m_stringLoader.GetString(OA_ERROR_ALBUMADD_OVER_01), albumName, this.m_AlbumContentsLimit);
                    }
                    m_ExceedsLimitMessage = errorInfo;
                    break;
                case OnlineServiceErrorEnum.AccessTokenRevoked:
                    // A revoked token gives the same text in every window and ignores the album
                    // count.
                    errorInfo = m_stringLoader.GetString(OA_ALBUMLIST_HTTP_401);
                    break;
                case OnlineServiceErrorEnum.ServerAuthentication:
                    // Authentication failures give a message only in the login and album-select
                    // windows. Elsewhere the result is empty.
                    if (m_InWindow == ShowInWindow.UserLoginUI)
                    {
                        errorInfo = m_stringLoader.GetString(OA_LOGIN_ERROR);
                    }
                    else if (m_InWindow == ShowInWindow.AlbumSelectUI)
                    {
                        errorInfo = m_stringLoader.GetString(OA_ALBUMLIST_HTTP_401);
                    }
                    break;
                // These storage and size errors deliberately produce no message and no list entry.
                case OnlineServiceErrorEnum.StorageFull:
                case OnlineServiceErrorEnum.StorageQuotaExceeded:
                case OnlineServiceErrorEnum.MediaLocked:
                case OnlineServiceErrorEnum.CompositionExceedsSupportedSize:
                    break;
                // Any other error code is treated like Unknown and shows the composite SDK code.
                default:
                    if (m_AlbumsCount > 1)
                    {
                        this.GetErrorList(albumName, string.Format(m_stringLoader.GetString(OA_ERROR_SOME_ALBUMADD_UNKNOWN), errorSDKCode));
                    }
                    else
                    {
                        errorInfo = string.Format(m_stringLoader.GetString(OA_ERROR_ALBUMADD_UNKNOWN), errorSDKCode);
                    }
                    break;
            }

            return errorInfo;
        }

        /// <summary>
        /// get error Information
        /// </summary>
        /// <param name="albumName">album name</param>
        /// <param name="messageInfo">Message</param>
        private void GetErrorList(string albumName, string messageInfo)
        {
            // Each call adds one entry, so an album with several errors appears several times in
            // ErrorInfoList.
            FileErrorMessage errorMessage = new FileErrorMessage();
            errorMessage.Title = albumName;
            errorMessage.Reason = messageInfo;
            m_ErrorInfoList.Add(errorMessage);
        }
    }
}
