/*
 * Lazily builds and caches one dialog per purpose: music, template music, materials, opening
 * movie, project open and project save. Each later call returns the same instance. Titles and
 * filter labels are looked up by key through a shared StringLoader only when a dialog is first
 * created; every call then refreshes only InitialDirectory and the owner HWnd. Filters are
 * Label|pattern;pattern pairs joined by |, built from format strings whose {0} takes the localized
 * label. Because the dialogs are static, all callers share each instance and whatever state it
 * keeps.
 */
using System.Text;

namespace Bravenia.UI.ResourceLoad
{
    public static class OpenFileDialogManager
    {

        #region BGMファイル選択
        /// <summary>
        /// 定数：ダイアログタイトル
        /// </summary>
        private const string ID_SLIDER_MUSIC_SELECT_TITLE = "DLG-File-Open-Save_STR_O2-1";

        /// <summary>
        /// 定数：ダイアログタイトル
        /// </summary>
        private const string ID_TEMPLATE_MUSICL_SELECT_TITLE = "DLG-File-Open-Save_STR_O5-1";

        /// <summary>
        /// BGMファイル選択ダイアログインスタンス
        /// </summary>
        private static OpenFileDialog m_MusicSelectDialog;

        /// <summary>
        /// BGMファイル選択ダイアログインスタンス
        /// </summary>
        private static OpenFileDialog m_TemplateMusicSelectDialog;

        #endregion

        #region 素材ファイル選択
        /// <summary>
        /// 定数：ダイアログタイトル
        /// </summary>
        private const string ID_MATERIAL_SELECT_TITLE = "DLG-File-Open-Save_STR_O1-1";
        /// <summary>
        /// ダイアログのタイプ
        /// </summary>
        private const string ID_DISPLAY_MEDIA_FILE = "DLG-File-Open-Save_STR_O1-2-1";
        /// <summary>
        /// 定数:ダイアログのタイプ
        /// </summary>
        private const string ID_DISPLAY_VIDEO_FILE = "DLG-File-Open-Save_STR_O1-2-2";
        /// <summary>
        /// ダイアログのタイプ
        /// </summary>
        private const string ID_DISPLAY_PICTURE_FILE = "DLG-File-Open-Save_STR_O1-2-3";
        /// <summary>
        /// ファイル形式／フィルタ文字:メディアファイル選択時
        /// </summary>
        private const string OPENFILE_FILTER_STRING_DEFAULT =
            "{0}|*.m2t;*.m2ts;*.avi;*.mpg;*.mpeg;*.mp4;*.wmv;*.mmv;*.dvr-ms;*.jpg;*.jpeg;*.tif;*.tiff;*.bmp;*.png;*.gif;*.srf;*.sr2;*.arw";
        /// <summary>
        /// ファイル形式／フィルタ文字:ビデオファイル選択時
        /// </summary>
        private const string OPENFILE_FILTER_STRING_VIDEO = "{0}|*.m2t;*.m2ts;*.avi;*.mpg;*.mpeg;*.mp4;*.wmv;*.mmv;*.dvr-ms";
        /// <summary>
        /// ファイル形式／フィルタ文字:イメージファイル選択時
        /// </summary>
        private const string OPENFILE_FILTER_STRING_IAMGE = "{0}|*.jpg;*.jpeg;*.tif;*.tiff;*.bmp;*.png;*.gif;*.srf;*.sr2;*.arw";
        /// <summary>
        /// 素材ファイル選択ダイアログインスタンス
        /// </summary>
        private static OpenFileDialog m_MaterialsSelectDialog;

        #endregion

        #region オープニングムービー選択

        /// <summary>
        /// 定数：ダイアログタイトル
        /// </summary>
        private const string ID_OPENNINGMOVIE_SELECT_TITLE = "DLG-File-Open-Save_STR_O4-1";
        /// <summary>
        /// 定数：ダイアログのタイプ
        /// </summary>
        private const string ID_DISPLAY_BACK_MOVIE_FILE = "DLG-File-Open-Save_STR_O4-2-1";
        /// <summary>
        /// 定数:ファイル形式／フィルタ文字：オープニングムービー選択時
        /// </summary>
        private const string OPENFILE_FILTER_STRING_BACK_MOVIE = "{0}|*.m2t; *.m2ts; *.avi; *.mpg; *.mpeg; *.mp4; *.wmv; *.mmv";

        /// <summary>
        /// オープニングムービー選択ダイアログインスタンス
        /// </summary>
        private static OpenFileDialog m_OpenningMovieDialog;

        #endregion

        #region プロジェクトファイル選択

        /// <summary>
        /// 定数：ダイアログタイトル
        /// </summary>
        private const string ID_PROJECT_OPEN_TITLE = "DLG-File-Open-Save_STR_O3-1";

        /// <summary>
        /// Key for the save dialog's title, read through StringLoader like the other ID_ constants.
        /// </summary>
        private const string ID_PROJECT_SAVE_TITLE = "DLG-File-Open-Save_STR_S1-1";

        /// <summary>
        /// 定数：ダイアログのタイプ
        /// </summary>
        private const string ID_DISPLAY_CTDE_FILE = "DLG-File-Open-Save_STR_O3-2-1";

        /// <summary>
        /// Key for the label of the save dialog's only filter entry.
        /// </summary>
        private const string ID_SAVE_AS_CTDE_FILE = "DLG-File-Open-Save_STR_S1-3";

        private const string PROJECTFILETOUPPER = ".CTDE";

        private const string PROJECTFILE = "ctde";

        /// <summary>
        /// Single project pattern whose {0} receives the localized label; a label L gives L|*.ctde.
        /// </summary>
        private const string PROJECTFILEFILTER = "{0}|*.ctde";

        /// <summary>
        /// 定数:そのほかのファイル形式
        /// </summary>
        private const string ID_DISPLAY_ALL_FILE = "DLG-File-Open-Save_STR_O0-2-1";

        /// <summary>
        /// 定数:ファイル形式／フィルタ文字：全ファイル
        /// </summary>
        private const string OPENFILE_FILTER_STRING_ALL = "{0}|*.*";

        /// <summary>
        /// 区切り文字
        /// </summary>
        private const string FILE_FILTER_SPLITTOR = "|";
        /// <summary>
        /// 全ファイル
        /// </summary>
        private const string ALL_FILE_FILTER = "{0}|*.*";

        /// <summary>
        /// Used by both project dialogs, so the open dialog returns one file at a time.
        /// </summary>
        private const bool MULTISELECT_DEFAULT = false;

        /// <summary>
        /// プロジェクトファイル選択ダイアログインスタンス
        /// </summary>
        private static OpenFileDialog m_ProjectFileSelectDialog;

        /// <summary>
        /// プロジェクトファイル保存ダイアログインスタンス
        /// </summary>
        private static SaveFileDialog m_ProjectFileSaveDialog;

        #endregion
        /// <summary>
        /// Shared by every Get method and created once by the static constructor, before any dialog
        /// is requested.
        /// </summary>
        private static StringLoader loader;

        static OpenFileDialogManager() {
            loader = new StringLoader();
        }

        #region BGMファイル選択
        /// <summary>
        /// The filter argument is applied only when the dialog is first created. Later calls
        /// passing a different filter still get the first one, while InitialDirectory and hwnd are
        /// overwritten on every call. Multiple selection is enabled.
        /// </summary>
        public static IOpenFileDialog GetMusicSelectDialog(System.IntPtr hwnd, string InitialDirectory,string filter) {
            if (m_MusicSelectDialog == null) {
                m_MusicSelectDialog = new OpenFileDialog();
                m_MusicSelectDialog.Filter = filter;
                m_MusicSelectDialog.Title = loader.GetString(ID_SLIDER_MUSIC_SELECT_TITLE);
                m_MusicSelectDialog.Multiselect = true;

            }
            // Set outside the creation block so each caller's starting folder and owner window
            // replace the previous caller's.
            m_MusicSelectDialog.InitialDirectory = InitialDirectory;
            m_MusicSelectDialog.HWnd = hwnd;
            return m_MusicSelectDialog;
        }
        /// <summary>
        /// Caches its own instance, separate from the music dialog, with single selection. Its
        /// filter is likewise fixed by the first caller.
        /// </summary>
        public static IOpenFileDialog GetTemplateMusicSelectDialog(System.IntPtr hwnd, string InitialDirectory,string filter) {
            if (m_TemplateMusicSelectDialog == null) {
                m_TemplateMusicSelectDialog = new OpenFileDialog();
                m_TemplateMusicSelectDialog.Filter = filter;
                m_TemplateMusicSelectDialog.Title = loader.GetString(ID_TEMPLATE_MUSICL_SELECT_TITLE);
                m_TemplateMusicSelectDialog.Multiselect = false;
            }
            m_TemplateMusicSelectDialog.InitialDirectory = InitialDirectory;
            m_TemplateMusicSelectDialog.HWnd = hwnd;
            return m_TemplateMusicSelectDialog;
        }
        #endregion

        #region 素材ファイル選択
        public static IOpenFileDialog GetMaterialsSelectDialog(System.IntPtr hwnd, string InitialDirectory) {
            if (m_MaterialsSelectDialog == null) {
                m_MaterialsSelectDialog = new OpenFileDialog();
                // Four filter entries, in order: all media, video only, images only, all files.
                // Each format string yields Label|patterns, and FILE_FILTER_SPLITTOR joins them,
                // giving A|*.m2t;...|B|*.m2t;...|C|*.jpg;...|D|*.* where A to D are the localized
                // labels.
                StringBuilder sb = new StringBuilder(string.Format(OPENFILE_FILTER_STRING_DEFAULT, loader.GetString(ID_DISPLAY_MEDIA_FILE)));
                sb.Append(FILE_FILTER_SPLITTOR);
                sb.Append(string.Format(OPENFILE_FILTER_STRING_VIDEO, loader.GetString(ID_DISPLAY_VIDEO_FILE)));
                sb.Append(FILE_FILTER_SPLITTOR);
                sb.Append(string.Format(OPENFILE_FILTER_STRING_IAMGE, loader.GetString(ID_DISPLAY_PICTURE_FILE)));
                sb.Append(FILE_FILTER_SPLITTOR);
                // The all-files entry reuses the ID_DISPLAY_ALL_FILE label shared by the movie and
                // project dialogs.
                sb.Append(string.Format(ALL_FILE_FILTER, loader.GetString(ID_DISPLAY_ALL_FILE)));
                m_MaterialsSelectDialog.Filter = sb.ToString();
                m_MaterialsSelectDialog.Title = loader.GetString(ID_MATERIAL_SELECT_TITLE);
                m_MaterialsSelectDialog.Multiselect = true;

            }
            // Re-applied on every call, so the most recent caller's directory and window are used.
            m_MaterialsSelectDialog.InitialDirectory = InitialDirectory;
            m_MaterialsSelectDialog.HWnd = hwnd;
            return m_MaterialsSelectDialog;
        }
        #endregion

        #region オープニングムービー選択
        public static IOpenFileDialog GetOpenningMovieDialog(System.IntPtr hwnd, string InitialDirectory) {
            if (m_OpenningMovieDialog == null) {
                m_OpenningMovieDialog = new OpenFileDialog();
                // Two entries: the movie patterns, written with a space after each semicolon,
                // followed by all files. Multiple selection is enabled.
                StringBuilder sb = new StringBuilder(string.Format(OPENFILE_FILTER_STRING_BACK_MOVIE
                                                                , loader.GetString(ID_DISPLAY_BACK_MOVIE_FILE)));

                sb.Append(FILE_FILTER_SPLITTOR);
                sb.Append(string.Format(ALL_FILE_FILTER, loader.GetString(ID_DISPLAY_ALL_FILE)));
                m_OpenningMovieDialog.Filter = sb.ToString();
                m_OpenningMovieDialog.Title = loader.GetString(ID_OPENNINGMOVIE_SELECT_TITLE);
                m_OpenningMovieDialog.Multiselect = true;

            }
            m_OpenningMovieDialog.InitialDirectory = InitialDirectory;
            m_OpenningMovieDialog.HWnd = hwnd;
            return m_OpenningMovieDialog;
        }
        #endregion

        #region プロジェクトファイル選択
        public static IOpenFileDialog GetProjectFileSelectDialog(System.IntPtr hwnd, string InitialDirectory) {
            if (m_ProjectFileSelectDialog == null) {
                m_ProjectFileSelectDialog = new OpenFileDialog();
                // Project patterns come first, so they form the first filter entry, followed by
                // all files.
                StringBuilder sb = new StringBuilder(string.Format(PROJECTFILEFILTER, loader.GetString(ID_DISPLAY_CTDE_FILE)));
                sb.Append(FILE_FILTER_SPLITTOR);
                sb.Append(string.Format(ALL_FILE_FILTER, loader.GetString(ID_DISPLAY_ALL_FILE)));
                m_ProjectFileSelectDialog.Filter = sb.ToString();
                m_ProjectFileSelectDialog.Title = loader.GetString(ID_PROJECT_OPEN_TITLE);
                m_ProjectFileSelectDialog.Multiselect = MULTISELECT_DEFAULT;

            }
            m_ProjectFileSelectDialog.InitialDirectory = InitialDirectory;
            m_ProjectFileSelectDialog.HWnd = hwnd;
            return m_ProjectFileSelectDialog;
        }

        /// <summary>
        /// Returned through ISaveFileDialog, and cached like the open dialogs. Its filter offers
        /// only the project pattern, with no all-files entry.
        /// </summary>
        public static ISaveFileDialog GetProjectFileSaveDialog(System.IntPtr hwnd, string InitialDirectory) {
            if (m_ProjectFileSaveDialog == null) {
                m_ProjectFileSaveDialog = new SaveFileDialog();
                m_ProjectFileSaveDialog.Title = loader.GetString(ID_PROJECT_SAVE_TITLE);
                m_ProjectFileSaveDialog.Multiselect = MULTISELECT_DEFAULT;
                // The label comes from ID_SAVE_AS_CTDE_FILE rather than the open dialog's
                // ID_DISPLAY_CTDE_FILE.
                m_ProjectFileSaveDialog.Filter = string.Format(PROJECTFILEFILTER, loader.GetString(ID_SAVE_AS_CTDE_FILE));
            }
            m_ProjectFileSaveDialog.InitialDirectory = InitialDirectory;
            m_ProjectFileSaveDialog.HWnd = hwnd;
            return m_ProjectFileSaveDialog;
        }
        #endregion

    }


}
