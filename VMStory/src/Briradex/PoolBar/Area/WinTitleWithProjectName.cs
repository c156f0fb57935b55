/*
 * Keeps one window's title in step with the current project through an attached bool property and
 * the project manager's create, load-end and save events. Setting the property true locally on a
 * Window stores that window in a static field and writes a default title. The three event
 * handlers, registered once in the static constructor, then rewrite the title on that same window.
 * A PreviewDlg gets the preview-mode formats and any other window the plain ones. The project name
 * is added after a save, or after a load or property change when the project is not temporary and
 * has a file name.
 */
using System.Windows;

using PbCore;
using PbResource;
using Briradex.PoolBar.Dialog.Preview;

namespace Briradex.PoolBar.Area
{
    #region  CLASS
    /// <summary>
    /// ウィンドウタイトル設定
    /// </summary>
    public sealed class WinTitleWithProjectName : DependencyObject
    {
        /// <summary>
        /// タイトルバー名称
        /// </summary>
        private const string CMMN_TITLEBAR_NAME = "PB_CMMN_TITLEBAR_NAME";
        /// <summary>
        /// プレビューモード名称
        /// </summary>
        private const string PB_CMMN_PREVIEW_MODE = "PB_CMMN_PREVIEW_MODE";
        #region  DependencyPropertyの生成
        /// <summary>
        /// IsWithProjectNameProperty
        /// </summary>
        public static readonly DependencyProperty IsWithProjectNameProperty =
            DependencyProperty.RegisterAttached("IsWithProjectName", typeof(bool), typeof(WinTitleWithProjectName),
                    new UIPropertyMetadata(false, IsWithProjectNamePropertyChanged));
        #endregion

        /// <summary>
        /// メインタイトル
        /// </summary>
        private static string m_DefaultWindowTitle;
        /// <summary>
        /// プロジェクトメインタイトル
        /// </summary>
        private static string m_ProjectTilte;
        /// <summary>
        /// 対象ウィンドウ
        /// </summary>
        private static Window m_Window;
        /// <summary>
        /// プレビュー表示Mainフラグ
        /// </summary>
        private static bool m_MainPrevFlag;
        /// <summary>
        /// プレビューメインタイトル
        /// </summary>
        private static string m_PrevDefaultWinTitle;
        /// <summary>
        /// プロジェクトプレビューメインタイトル
        /// </summary>
        private static string m_PrevProjectTitle;

        #region CTOR

        /// <summary>
        /// CTOR
        /// </summary>
        static WinTitleWithProjectName()
        {
            // 文字列読み込み
            m_DefaultWindowTitle = string.Empty;
            m_ProjectTilte = string.Empty;
            m_PrevDefaultWinTitle = string.Empty;
            m_PrevProjectTitle = string.Empty;

            // Plain formats: the default one takes the application title as {0}; the project one
            // takes it as {0} and the project name as {1}.
            m_DefaultWindowTitle = StringLoader.GlobalStringLoader.GetString("M_COM_STR_1");
            m_ProjectTilte = StringLoader.GlobalStringLoader.GetString("M_COM_STR_1_1");
            // No window is tracked until the attached property is set true locally on one.
            m_Window = null;
            m_MainPrevFlag = false;

            // プロジェクト作成イベント登録
            PbProjectMgr.RegistProjectCreateEvent(new CreateProjectEventHandler(OnCreateProject));
            // プロジェクト読み込みイベント登録
            PbProjectMgr.RegisteProjectLoadEndEvent(new LoadProjectEndEventHandler(OnLoadProjectEnd));
            // プロジェクト保存イベント登録
            PbProjectMgr.RegistProjectSaveEvent(new SaveProjectEventHandler(OnSaveProject));


            // Preview formats take the application title as {0} and the preview mode text as {1};
            // the project form adds the project name as {2}.
            m_PrevDefaultWinTitle = StringLoader.GlobalStringLoader.GetString("M_COM_STR_1_2");
            m_PrevProjectTitle = StringLoader.GlobalStringLoader.GetString("M_COM_STR_1_3");

        }
        #endregion
        #region  Utility
        /// <summary>
        /// GetIsWithProjectName
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool GetIsWithProjectName(DependencyObject obj)
        {
            // Defaults to false, the value registered in the property metadata.
            return (bool)obj.GetValue(IsWithProjectNameProperty);
        }
        /// <summary>
        /// SetIsWithProjectName
        /// </summary>
        /// <param name="obj">ターゲット</param>
        /// <param name="value">値</param>
        public static void SetIsWithProjectName(DependencyObject obj, bool value)
        {
            // Setting true from code on a window has the same effect as setting it in XAML,
            // because the change callback reads this local value.
            obj.SetValue(IsWithProjectNameProperty, value);
        }
        #endregion

        /// <summary>
        /// メインフラグのプロパティ
        /// </summary>
        public static bool MainPrevFlag
        {
            get { return m_MainPrevFlag; }
            set { m_MainPrevFlag = value; }
        }
        /// <summary>
        /// プロジェクト作成イベント
        /// </summary>
        /// <param name="e"></param>
        private static void OnCreateProject(CreateProjectEventArgs e)
        {
            // The handlers are registered in the static constructor, which can run before any
            // window sets the property, so m_Window may still be null here.
            if (m_Window != null)
            {
                if (m_Window is PreviewDlg)
                {
                    // A created project always gets the default title without a project name,
                    // whatever its file name.
                    m_Window.Title = string.Format(m_PrevDefaultWinTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME), PbResource.StringLoader.GlobalStringLoader.GetString(PB_CMMN_PREVIEW_MODE));
                }
                else
                {
                    m_Window.Title = string.Format(m_DefaultWindowTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME));
                }
            }
        }

        /// <summary>
        /// プロジェクト読み込みイベント
        /// </summary>
        /// <param name="e"></param>
        private static void OnLoadProjectEnd(LoadProjectEndEventArgs e)
        {
            if (m_Window != null)
            {
                // Temporary projects and projects without a file name fall back to the default
                // title; only a named, non-temporary project puts its name into the title.
                if (!(PbProjectMgr.IsTempProject))
                {
                    if (string.IsNullOrEmpty(PbProjectMgr.CurrentProject.Filename))
                    {
                        if (m_Window is PreviewDlg)
                        {
                            // Reached when the project is not temporary but its file name is null
                            // or empty.
                            m_Window.Title = string.Format(m_PrevDefaultWinTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME), PbResource.StringLoader.GlobalStringLoader.GetString(PB_CMMN_PREVIEW_MODE));
                        }
                        else
                        {
                            m_Window.Title = string.Format(m_DefaultWindowTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME));
                        }
                    }
                    else
                    {
                        if (m_Window is PreviewDlg)
                        {
                            // {2} receives the name that ShortFileNameConverter derives from the
                            // project file name; the plain form uses the same name as {1}.
                            m_Window.Title = string.Format(m_PrevProjectTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME), PbResource.StringLoader.GlobalStringLoader.GetString(PB_CMMN_PREVIEW_MODE), ShortFileNameConverter.GetShortFileNameWithoutExtension(PbProjectMgr.CurrentProject.Filename));
                        }
                        else
                        {
                            m_Window.Title = string.Format(m_ProjectTilte, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME), ShortFileNameConverter.GetShortFileNameWithoutExtension(PbProjectMgr.CurrentProject.Filename));
                        }
                    }
                }
                else
                {
                    if (m_Window is PreviewDlg)
                    {
                        m_Window.Title = string.Format(m_PrevDefaultWinTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME), PbResource.StringLoader.GlobalStringLoader.GetString(PB_CMMN_PREVIEW_MODE));
                    }
                    else
                    {
                        m_Window.Title = string.Format(m_DefaultWindowTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME));
                    }
                }
            }
        }
        /// <summary>
        /// プロジェクト保存イベント
        /// </summary>
        /// <param name="e"></param>
        private static void OnSaveProject(SaveProjectEventArgs e)
        {
            if (m_Window != null)
            {
                // Unlike the load handler, this handler checks neither the temporary flag nor an
                // empty name; the title always uses the project form.
                if (m_Window is PreviewDlg)
                {
                    m_Window.Title = string.Format(m_PrevProjectTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME), PbResource.StringLoader.GlobalStringLoader.GetString(PB_CMMN_PREVIEW_MODE), ShortFileNameConverter.GetShortFileNameWithoutExtension(PbProjectMgr.CurrentProject.Filename));
                }
                else
                {
                    m_Window.Title = string.Format(m_ProjectTilte, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME), ShortFileNameConverter.GetShortFileNameWithoutExtension(PbProjectMgr.CurrentProject.Filename));
                }
            }
        }

        /// <summary>
        /// IsWithProjectNameProperty変更時の処理
        /// </summary>
        /// <param name="d">対象オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private static void IsWithProjectNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Changes on targets that are not a Window are ignored.
            if (d is Window)
            {
                // ReadLocalValue returns UnsetValue when the value was cleared or comes only from
                // a style or inheritance, so only an explicit local value can select the window.
                if (DependencyProperty.UnsetValue != d.ReadLocalValue(IsWithProjectNameProperty))
                {
                    bool isMainWindow = (bool)d.ReadLocalValue(IsWithProjectNameProperty);
                    // A local false does not clear m_Window, so a window tracked earlier stays the
                    // target.
                    if (isMainWindow)
                    {
                        // A later window set true replaces the earlier one, whose title is then no
                        // longer updated.
                        m_Window = d as Window;
                        if (m_Window != null)
                        {
                            if (m_Window is PreviewDlg)
                            {
                                m_Window.Title = string.Format(m_PrevDefaultWinTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME), PbResource.StringLoader.GlobalStringLoader.GetString(PB_CMMN_PREVIEW_MODE));
                            }
                            else
                            {
                                m_Window.Title = string.Format(m_DefaultWindowTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME));
                            }
                        }
                    }
                }

                // This part runs on every change on a Window, true or false, and acts on the
                // tracked window, which may be a different window than d.
                string projectName = ShortFileNameConverter.GetShortFileNameWithoutExtension(PbProjectMgr.CurrentProject.Filename);
                // With no project name, the default title written above stays; otherwise the
                // temporary flag decides between the default and the project title.
                if (m_Window != null && !(string.IsNullOrEmpty(projectName)))
                {
                    if (!(PbProjectMgr.IsTempProject))
                    {
                        if (m_Window is PreviewDlg)
                        {
                            m_Window.Title = string.Format(m_PrevProjectTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME), PbResource.StringLoader.GlobalStringLoader.GetString(PB_CMMN_PREVIEW_MODE), ShortFileNameConverter.GetShortFileNameWithoutExtension(PbProjectMgr.CurrentProject.Filename));
                        }
                        else
                        {
                            m_Window.Title = string.Format(m_ProjectTilte, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME), ShortFileNameConverter.GetShortFileNameWithoutExtension(PbProjectMgr.CurrentProject.Filename));
                        }
                    }
                    else
                    {
                        // A temporary project never shows its name, even when it has one.
                        if (m_Window is PreviewDlg)
                        {
                            m_Window.Title = string.Format(m_PrevDefaultWinTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME), PbResource.StringLoader.GlobalStringLoader.GetString(PB_CMMN_PREVIEW_MODE));
                        }
                        else
                        {
                            m_Window.Title = string.Format(m_DefaultWindowTitle, PbResource.StringLoader.GlobalStringLoader.GetString(CMMN_TITLEBAR_NAME));
                        }
                    }
                }
            }
        }
    }
    #endregion
}
