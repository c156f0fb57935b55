/*
 * Hosts the disc detail-settings window, which collects options from several setting pages and
 * saves them through an IDiscEditorManager. Callers must call SetLogicInterface first, and usually
 * SetModeType, before the window loads; OnLoaded closes the window at once if no editor was
 * supplied. ShowPageWithDiscExportType builds two parallel sequences, the entries of lstSetMenu
 * and the DiscExportPage wrappers in m_CurrentTypePageList, so that a list index selects the page
 * shown in ShowRightPage. On Set or OK, SetDetailInfo clones the stored settings, asks the user to
 * confirm any NTSC/PAL change, and overlays values from each loaded page before they are saved. A
 * window-message hook lets another window close this one by sending WM_CLOSEWND.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using Bravenia.Model;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Logic.DiscEditor;
using Bravenia.Utility.StateManagerLogic;

namespace Bravenia.UI.DiscDetailSetting
{
    ///<summary>
    /// 详细设定窗口
    ///</summary>
    public partial class DiscDetailSettingUI : Window
    {
        #region 常量定义

        /// <summary>
        /// 编辑模式
        /// </summary>
        private const string DiscEditMode = "DiscEditMode";
        /// <summary>
        /// 创建模式
        /// </summary>
        private const string CommonMode = "CommonMode";

        /// <summary>
        /// 输出类型。
        /// </summary>
        public enum DiscExportType
        {
            /// <summary>
            /// DVD。
            /// </summary>
            DVDVideo = 1,
            /// <summary>
            /// HDMV。
            /// </summary>
            HDMV = 2,
            /// <summary>
            /// DVD/HDMV。
            /// </summary>
            DVD_HDMV = 3,
            /// <summary>
            /// BDJ。
            /// </summary>
            BDJ = 4,
            /// <summary>
            /// DVD/BDJ。
            /// </summary>
            DVD_BDJ = 5,
            /// <summary>
            /// HDMV/BDJ。
            /// </summary>
            HDMV_BDJ = 6,
            /// <summary>
            /// All。
            /// </summary>
            DVD_HDMV_BDJ = 7
        };

        /// <summary>
        /// DVD类型。
        /// </summary>
        private const int DVDVideo = 1;
        /// <summary>
        /// HDMV类型。
        /// </summary>
        private const int HDMV = 2;
        /// <summary>
        /// BDJ类型。
        /// </summary>
        private const int BDJ = 4;
        /// <summary>
        /// DVD和HDMV和BDJ类型。
        /// </summary>
        private const int DVDHDMVBDJ = 7;


        /// <summary>
        /// Hides the window and activates another window.
        /// </summary>
        private const int SW_HIDE = 0;

        /// <summary>
        /// Activates and displays a window. If the window is minimized or 
        /// maximized, the system restores it to its original size and position.
        /// An application should specify this flag when displaying the window 
        /// for the first time.
        /// </summary>
        private const int SW_SHOWNORMAL = 1;
        /// <summary>
        /// Same value as SW_SHOWNORMAL.
        /// </summary>
        private const int SW_NORMAL = 1;

        /// <summary>
        /// Activates the window and displays it as a minimized window.
        /// </summary>
        private const int SW_SHOWMINIMIZED = 2;

        /// <summary>
        /// Activates the window and displays it as a maximized window.
        /// </summary>
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_MAXIMIZE = 3;

        /// <summary>
        /// Displays a window in its most recent size and position. This value
        /// is similar to the SW_SHOWNORMAL, except the window is not
        /// activated.
        /// </summary>
        private const int SW_SHOWNOACTIVATE = 4;

        /// <summary>
        /// Activates the window and displays it in its current size and position.
        /// </summary>
        private const int SW_SHOW = 5;

        /// <summary>
        /// Minimizes the specified window and activates the next top-level
        /// window in the Z order.
        /// </summary>
        private const int SW_MINIMIZE = 6;

        /// <summary>
        /// Displays the window as a minimized window. This value is similar to
        /// the SW_SHOWMINIMIZED, except the window is not activated.
        /// </summary>
        private const int SW_SHOWMINNOACTIVE = 7;

        /// <summary>
        /// Displays the window in its current size and position. This value is
        /// similar to the SW_SHOW, except the window is not activated.
        /// </summary>
        private const int SW_SHOWNA = 8;
        /// <summary>
        /// Activates and displays the window. If the window is minimized or
        /// maximized, the system restores it to its original size and position.
        /// An application should specify this flag when restoring a minimized window.
        /// </summary>
        private const int SW_RESTORE = 9;

        /// <summary>
        /// Sets the show state based on the SW_* value specified in the 
        /// STARTUPINFO structure passed to the CreateProcess function by the
        /// program that started the application.
        /// </summary>
        private const int SW_SHOWDEFAULT = 10;

        /// <summary>
        ///  <b>Windows 2000/XP:</b> Minimizes a window, even if the thread
        /// that owns the window is not responding. This flag should only be
        /// used when minimizing windows from a different thread.
        /// </summary>
        private const int SW_FORCEMINIMIZE = 11;
        private const int SW_MAX = 11;

        /// <summary>
        /// Custom window message; MessageHookHandler closes this window when it receives this
        /// value.
        /// </summary>
        private const int WM_CLOSEWND = 0x590;                          //Close Window    
        #endregion 常量定义

        #region 变量定义
        /// <summary>
        /// Drag type read from the stored settings in OnLoaded and written back into the saved
        /// settings by OnSet and OnOK; the DragType property reads and writes it.
        /// </summary>
        private DRAG_TYPE mDragType;
        public DRAG_TYPE DragType
        {
            get { return mDragType; }
            set { mDragType = value; }
        }

        /// <summary>
        /// Native handle of this window, set by AddHook; it stays IntPtr.Zero until the window has
        /// a handle.
        /// </summary>
        private IntPtr m_thisHwnd = System.IntPtr.Zero;

        /// <summary>
        /// Win32 ShowWindow; nCmdShow takes one of the SW_* values declared above.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Win32 EnableWindow; passing false blocks mouse and keyboard input to the window whose
        /// handle is given, and passing true allows it again.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool EnableWindow(IntPtr hWnd, Boolean bEnable);





        #region 消息字符串

        private const string SetError = "Set information error!";
        private const string InitializeError = "Initialize Error";
        private const string ErrorMessage = "ERROR MESSAGE";

        /// <summary>
        /// NTSC(30fps)からPAL(25fps")に変更します、本当によろしいですか?。
        /// </summary>
        private static string m_MSGFROMNTSCTOPAL = string.Empty;
        /// <summary>
        /// PAL(25fps)からNTSC(30fps")に変更します、本当によろしいですか?。
        /// </summary>
        private static string m_MSGFROMPALTONTSC = string.Empty;

        /// <summary>
        /// Resource keys for the NTSC/PAL confirmation texts; GetResources loads them into the
        /// static fields above.
        /// </summary>
        private const string MSGFROMNTSCTOPAL = "DISC_MSG_FROM_NTSC_TO_PAL";
        private const string MSGFROMPALTONTSC = "DISC_MSG_FROM_PAL_TO_NTSC";

        /// <summary>
        /// Blu-ray disc 著作ツール。
        /// </summary>
        private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
        /// <summary>
        /// アプリケーション名。
        /// </summary>
        private static string m_ApplicationTitle = string.Empty;

        /// <summary>
        /// Static, so one instance of each command is shared by every window of this class.
        /// </summary>
        public static RoutedCommand m_AccessKey_CommonSelectMenuM = new RoutedCommand();
        public static RoutedCommand m_AccessKey_CommonSelectMenu = new RoutedCommand();
        public static RoutedCommand m_AccessKey_DiscMadeSelectMenu = new RoutedCommand();
        public static RoutedCommand m_AccessKey_JavaMenuSelectMenu = new RoutedCommand();

        #endregion

        /// <summary>
        /// Main UI callback; OnSet passes the BDJ change code to it when it is not null.
        /// </summary>
        private ITemujinBaseUI m_braveniaBaseUI;
        /// <summary>
        /// Set by ChangeVideoMode when the user picks Cancel in the video-system prompt; OnSet and
        /// OnOK read it after SetDetailInfo returns and skip saving when it is true.
        /// </summary>
        private bool m_isCancel = false;
        /// <summary>
        /// True once a save has been made through OnSet or OnOK; OnCancel resets it to false.
        /// </summary>
        private bool m_isOnOK = false;
        /// <summary>
        /// Result of the last SaveDetailSettingInfo call.
        /// </summary>
        private bool m_isWriteRegeditOK = false;
        private bool m_isControlChanged = false;
        /// <summary>
        /// Setting pages created in ShowPageWithDiscExportType; the Java menu and picture menu
        /// pages stay null when the disc type does not include them, and the message page stays
        /// null outside DiscEditMode.
        /// </summary>
        private AdvancedSetPage m_AdvancedSePage;
        private CommonPage m_CommonPage;
        private JavaMenuPage m_JavaMenuPage;
        private PicMenuPage m_PicMenuPage;
        private HeightSetPage m_HeightSetPage;
        private MessagePage m_MessagePage;
        private DiscMadePage m_DiscMadePage;
        
        /// <summary>
        /// Supplies the stored settings and saves new ones; SetLogicInterface must set it before
        /// the window loads.
        /// </summary>
        private IDiscEditorManager m_discEditor;
        private StringLoader m_StringLoader;

        /// <summary>
        /// Current Type.
        /// </summary>
        private DiscExportPage.typeSet m_currentSelectType = DiscExportPage.typeSet.Common;

        // Current Control.
        private DiscExportPage m_discExportPage;

        /// <summary>
        /// Chooses which pages appear and whether the disc type is read from the editor;
        /// SetModeType replaces this default.
        /// </summary>
        private String m_discMode = DiscEditMode;
        /// <summary>
        /// Code from ChangeBDJ: 0 none, 1 first day changed, 2 date format changed, 3 both. It
        /// keeps its previous value when the Java menu page is not loaded.
        /// </summary>
        public int m_changeBDJ = 0;
        /// <summary>
        /// Disc-type bit mask matching DiscExportType: DVD 1, HDMV 2, BDJ 4, so 5 means DVD plus
        /// BDJ.
        /// </summary>
        uint m_uUsableTemplate;
        /// <summary>
        /// Holds one DiscExportPage per lstSetMenu entry, in the same order; OnLstChanged and the
        /// access-key handlers look pages up by the list's selected index.
        /// </summary>
        ArrayList m_CurrentTypePageList = null;

        /// <summary>
        /// Help-topic aliases that ShowHelpPage passes to ShowHelpDocument according to the page on
        /// show.
        /// </summary>
        private const string IDH_SET_GENERAL = "061";
        private const string IDH_SET_JAVAMENU = "062";
        private const string IDH_SET_DVDMENU = "063";
        private const string IDH_SET_DETAILS = "064";
        private const string IDH_SET_MESSAGE = "065";
        private const string IDH_SET_OMAKASE = "066";

        private const string HELPFILE_NAME_E = "ctde_en.chm";
        private const string HELPFILE_NAME_J = "ctde_ja.chm";

        private const string CULTURE_NAME_J = "ja-JP";
        #endregion 变量定义

        #region 构造函数

        /// <summary>
        /// Only builds the XAML content and the string loader; the pages are created later in
        /// OnLoaded.
        /// </summary>
        public DiscDetailSettingUI()
        {
            InitializeComponent();
            m_StringLoader = new StringLoader();
        }

        /// <summary>
        /// Loaded事件，画面加载完成。
        /// </summary>
        /// <param name="sender">引发事件的源。</param>
        /// <param name="e">激发的事件。</param>
        private void OnLoaded(object sender, EventArgs e)
        {
            // カスタマイズ対応
            GetResources();

            // Without an editor no settings can be loaded or saved, so the window closes before
            // any page is built.
            if (null == m_discEditor)
            {
                this.Close();
                return;
            }

            // Created here, not in the constructor, so ShowPageWithDiscExportType always fills a
            // fresh list.
            m_CurrentTypePageList = new ArrayList();

            ShowPageWithDiscExportType();

            // Index 0 is always the common page, because ShowPageWithDiscExportType adds it first.
            lstSetMenu.SelectedIndex = 0;
            // Starts disabled; it is enabled only when ControlChanged is set to true, and OnOK
            // uses this state to tell whether there is anything to save.
            btSet.IsEnabled = false;

            // Only the drag type is taken from the stored settings here; the other stored values
            // are cloned again in SetDetailInfo at save time.
            DetailSettingInfo detailInfo = m_discEditor.LoadDefaultDetailSettingInfo();
            mDragType = detailInfo.GetDragType();
            // Done at the end of Loaded, when the window has a native handle to hook.
            AddHook();
        }

        #region 通信

        /// <summary>
        /// Registers MessageHookHandler on this window's HwndSource so that native messages reach
        /// it.
        /// </summary>
        void AddHook()         
        {
            m_thisHwnd = new WindowInteropHelper(this).Handle;            
            // A zero handle means no native window exists yet, and then no hook is added.
            if (m_thisHwnd != IntPtr.Zero)            
            {
                HwndSource hWnd = HwndSource.FromHwnd(m_thisHwnd);                
                hWnd.AddHook(new HwndSourceHook(MessageHookHandler));
            }
        }

        /// <summary>
        /// Closes the window and marks the message handled when msg is WM_CLOSEWND; every other
        /// message is left for normal processing.
        /// </summary>
        public IntPtr MessageHookHandler(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) 
        {            
            if (msg == WM_CLOSEWND)             
            {                
                Close();                
                handled = true;            
            }            
            // Returns zero in every case; only handled tells WPF whether the message was consumed.
            return IntPtr.Zero;
        }

        /// <summary>
        /// Native handle saved by AddHook, or IntPtr.Zero before the window has loaded.
        /// </summary>
        public IntPtr Hwnd
        {
            get { return m_thisHwnd; }
        }

        #endregion
        /// <summary>
        /// リソースを取得。
        /// </summary>
        /// <returns>成功の場合、Trueを返す。失敗の場合、Falseを返す。</returns>
        private bool GetResources()
        {
            // Any exception from the string loader makes this return false; the static message
            // fields then keep their previous values, which start as empty strings.
            try
            {
                if (null != m_StringLoader)
                {
                    // カスタマイズしないリソースを取得する。
                    // NTSC(30fps)からPAL(25fps")に変更します、本当によろしいですか?。
                    m_MSGFROMNTSCTOPAL = m_StringLoader.GetString(MSGFROMNTSCTOPAL);
                    // PAL(25fps)からNTSC(30fps")に変更します、本当によろしいですか?。
                    m_MSGFROMPALTONTSC = m_StringLoader.GetString(MSGFROMPALTONTSC);

                    // Blu-ray disc 著作ツール。
                    m_ApplicationTitle = m_StringLoader.GetString(ID_COMMON_PROGRAM_NAME);
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        #endregion 构造函数

        #region 公共方法

        /// <summary>
        /// 显示編集画面を表示する。
        /// </summary>
        public void ShowPageWithDiscExportType()
        {
            // 编辑模式情况下，保存类型设定
            if (m_discMode == DiscEditMode)
            {
                // In edit mode the editor's template mask overwrites the type given to
                // SetModeType.
                this.GetDiscExportType();
            }

            DiscExportPage discExportPage = null;

            // 1.共通設定
            m_CommonPage = new CommonPage(this);
            // Each wrapper pairs a page with its typeSet so that list selection, help lookup and
            // the access keys can tell pages apart.
            discExportPage = new DiscExportPage();
            discExportPage.ShowPage = m_CommonPage;
            discExportPage.ShowType = DiscExportPage.typeSet.Common;
            m_CurrentTypePageList.Add(discExportPage);
            // The list entry is added right after its wrapper so both sequences keep the same
            // indexes.
            lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-2"));

            // 2.メニュー 设定
            /////////////////////////////////////////////////////////////////////////
            //根据输出方式不同显示不同设定

            // 利用BU:0を判断ディスク種別
            switch (m_uUsableTemplate) 
            {
                // DVDメニュー。
                case DVDVideo:
                    // 2-1.DVDメニューの設定
                    m_PicMenuPage = new PicMenuPage(this);
                    discExportPage = new DiscExportPage();
                    discExportPage.ShowPage = m_PicMenuPage;
                    discExportPage.ShowType = DiscExportPage.typeSet.PicMenu;
                    m_CurrentTypePageList.Add(discExportPage);
                    lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-4"));
                    
                    break;

                // TransToolメニュー。
                case HDMV:
                    // 2-1.DVDメニューの設定
                    m_PicMenuPage = new PicMenuPage(this);
                    // HDMV alone gets the same picture menu page as DVD.
                    discExportPage = new DiscExportPage();
                    discExportPage.ShowPage = m_PicMenuPage;
                    discExportPage.ShowType = DiscExportPage.typeSet.PicMenu;
                    m_CurrentTypePageList.Add(discExportPage);
                    lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-4"));
                    
                    break;

                // DVDとBD-Transメニュー。
                case 3:
                    // 2-1.DVDメニューの設定
                    m_PicMenuPage = new PicMenuPage(this);
                    // Mask 3 is DVD plus HDMV; both use the picture menu page, so only one is
                    // added.
                    discExportPage = new DiscExportPage();
                    discExportPage.ShowPage = m_PicMenuPage;
                    discExportPage.ShowType = DiscExportPage.typeSet.PicMenu;
                    m_CurrentTypePageList.Add(discExportPage);
                    lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-4"));

                    break;

                // BDJメニュー。
                case BDJ:
                    // 2-2.Javaメニューの設定
                    m_JavaMenuPage = new JavaMenuPage(this);
                    // BDJ alone shows only the Java menu page.
                    discExportPage = new DiscExportPage();
                    discExportPage.ShowPage = m_JavaMenuPage;
                    discExportPage.ShowType = DiscExportPage.typeSet.JavaMenu;
                    m_CurrentTypePageList.Add(discExportPage);
                    lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-3"));
                    

                    break;

                // DVDとBDJメニュー。
                case 5:
                    // 2-2.Javaメニューの設定
                    m_JavaMenuPage = new JavaMenuPage(this);
                    // Mask 5 is DVD plus BDJ: the Java menu page comes first, then the picture
                    // menu page.
                    discExportPage = new DiscExportPage();
                    discExportPage.ShowPage = m_JavaMenuPage;
                    discExportPage.ShowType = DiscExportPage.typeSet.JavaMenu;
                    m_CurrentTypePageList.Add(discExportPage);
                    lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-3"));
                    

                    // 2-1.DVDメニューの設定
                    m_PicMenuPage = new PicMenuPage(this);
                    discExportPage = new DiscExportPage();
                    discExportPage.ShowPage = m_PicMenuPage;
                    discExportPage.ShowType = DiscExportPage.typeSet.PicMenu;
                    m_CurrentTypePageList.Add(discExportPage);
                    lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-4"));
                    

                    break;

                // BD-TransとBDJメニュー。
                case 6:
                    // 2-2.Javaメニューの設定
                    m_JavaMenuPage = new JavaMenuPage(this);
                    // Mask 6 is HDMV plus BDJ, with the same two pages in the same order as mask
                    // 5.
                    discExportPage = new DiscExportPage();
                    discExportPage.ShowPage = m_JavaMenuPage;
                    discExportPage.ShowType = DiscExportPage.typeSet.JavaMenu;
                    m_CurrentTypePageList.Add(discExportPage);
                    lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-3"));
                    

                    // 2-1.DVDメニューの設定
                    m_PicMenuPage = new PicMenuPage(this);
                    discExportPage = new DiscExportPage();
                    discExportPage.ShowPage = m_PicMenuPage;
                    discExportPage.ShowType = DiscExportPage.typeSet.PicMenu;
                    m_CurrentTypePageList.Add(discExportPage);
                    lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-4"));
                    

                    break;

                // DVDとBD-TransとBDJメニュー。    
                case 7:
                    // 2-2.Javaメニューの設定
                    m_JavaMenuPage = new JavaMenuPage(this);
                    // Mask 7 has all three formats and again adds the Java menu page, then the
                    // picture menu page.
                    discExportPage = new DiscExportPage();
                    discExportPage.ShowPage = m_JavaMenuPage;
                    discExportPage.ShowType = DiscExportPage.typeSet.JavaMenu;
                    m_CurrentTypePageList.Add(discExportPage);
                    lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-3"));
                    

                    // 2-1.DVDメニューの設定
                    m_PicMenuPage = new PicMenuPage(this);
                    discExportPage = new DiscExportPage();
                    discExportPage.ShowPage = m_PicMenuPage;
                    discExportPage.ShowType = DiscExportPage.typeSet.PicMenu;
                    m_CurrentTypePageList.Add(discExportPage);
                    lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-4"));
                    

                    break;

                // A mask of 0 or above 7 adds no menu page, so the list runs straight from common
                // settings to disc making.
                default:
                    break;
            }
            /////////////////////////////////////////////////////////////////////////

            /////////////////////////////////////////////////////////////////////////

            // 3.光盘制作设定
            m_DiscMadePage = new DiscMadePage(this);
            // Masks 4 to 7 all include the BDJ bit, so only those types show the fly-burning
            // group.
            if (m_uUsableTemplate >= BDJ)
            {
                m_DiscMadePage.groupFlyBurning.Visibility = Visibility.Visible;
            }

            // The disc-making, advanced and other-settings pages are added for every disc type.
            discExportPage = new DiscExportPage();
            discExportPage.ShowPage = m_DiscMadePage;
            discExportPage.ShowType = DiscExportPage.typeSet.DiscMade;
            m_CurrentTypePageList.Add(discExportPage);

            lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-7"));

            // 4.詳細設定
            m_AdvancedSePage = new AdvancedSetPage(this);
            discExportPage = new DiscExportPage();
            discExportPage.ShowPage = m_AdvancedSePage;
            discExportPage.ShowType = DiscExportPage.typeSet.SetAdvanced;
            m_CurrentTypePageList.Add(discExportPage);
            lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-8"));

            // 5.其他設定
            m_HeightSetPage = new HeightSetPage(this);
            discExportPage = new DiscExportPage();
            discExportPage.ShowPage = m_HeightSetPage;
            discExportPage.ShowType = DiscExportPage.typeSet.SetHeight;
            m_CurrentTypePageList.Add(discExportPage);
            lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-5"));

            // 6.メッセージ設定
            if (m_discMode == DiscEditMode)
            {
                // The message page exists only in edit mode; SetDetailInfo copies its value only
                // when it is not null.
                m_MessagePage = new MessagePage(this);
                discExportPage = new DiscExportPage();
                discExportPage.ShowPage = m_MessagePage;
                discExportPage.ShowType = DiscExportPage.typeSet.Message;
                m_CurrentTypePageList.Add(discExportPage);
                lstSetMenu.Items.Add(m_StringLoader.GetString("Scr-12_STR_1-6"));
            }
        }

        /// <summary>
        /// ディスク種別を取る。
        /// </summary>
        public void GetDiscExportType()
        {
            // The editor writes the usable-template mask straight into the field by reference.
            m_discEditor.GetUsableTemplates(ref m_uUsableTemplate);
        }

        /// <summary>
        /// モードとディスク種別を設定。
        /// </summary>
        /// <param name="mode"></param>
        /// <param name="type"></param>
        public void SetModeType(string mode, int type)
        {
            // Must be called before the window loads; with DiscEditMode the type given here is
            // replaced by the editor's value.
            m_discMode = mode;
            m_uUsableTemplate = (uint)type;
        }

        /// <summary>
        /// Has an empty body, so the calls to it in OnOK do nothing.
        /// </summary>
        public void WriteLog(string logMessage)
        {
        }
        #endregion 公共方法

        #region 属性

        /// <summary>
        /// 保存ディスク设定ボタンの処理を判断する。
        /// trueたら更新。
        /// </summary>
        public bool IsOnOK
        {
            // Read by the caller after the window closes to learn whether a save took place.
            get { return m_isOnOK; }
        }

        /// <summary>
        /// マドデ書き込みモード（プロパティ）。
        /// </summary>
        public string DiscMode
        {
            // Mode string given to SetModeType, or DiscEditMode by default.
            get { return m_discMode; }
        }

        /// <summary>
        /// レジストリ書き込み状態。
        /// </summary>
        public bool IsWriteRegeditOK
        {
            // Result of the last save attempt; it stays false if nothing was saved.
            get { return m_isWriteRegeditOK; }
        }

        #endregion 属性

        #region イベントハンドラ

        /// <summary>
        /// Cancel按钮被点击。
        /// </summary>
        /// <param name="sender">引发当前事件的源。</param>
        /// <param name="e">激发事件数据。</param>
        private void OnCancel(object sender, RoutedEventArgs e)
        {
            // Closes without saving; the pages' edits are dropped.
            m_isOnOK = false;
            this.Close();
        }

        /// <summary>
        /// ‘Set’按钮被点击。
        /// </summary>
        /// <param name="sender">引发当前事件的源。</param>
        /// <param name="e">激发事件数据。</param>
        private void OnSet(object sender, RoutedEventArgs e)
        {
            // Must run first, because it sets m_isCancel and m_changeBDJ, which are read below.
            DetailSettingInfo detailInfo = SetDetailInfo();
            // When the user cancelled the video-system prompt, SetDetailInfo has already reset the
            // pages and nothing is saved.
            if (!m_isCancel)
            {
                m_isOnOK = true;
                detailInfo.SetDragType(mDragType);
                // The drag type is added after SetDetailInfo, which does not set it.
                m_isWriteRegeditOK = m_discEditor.SaveDetailSettingInfo(detailInfo);
            // 「ディスク設定」コントロールに変更したとき、プレビューエリアのみリフレッシュする
                StateManager stateManager = StateManager.GetStateManagerInstance();
                // Flags the state manager so that a preview refresh follows.
                stateManager.SetPreviewChange(true);
                if (m_braveniaBaseUI != null)
                {
                    // Passes the BDJ change code, such as 3 when both the first day and the date
                    // format changed.
                    m_braveniaBaseUI.ApplyDetailSetting(m_changeBDJ);
                }
            }
            // Disabled even after a cancel, so a later OK closes without saving until a control
            // changes again.
            btSet.IsEnabled = false;
        }

        /// <summary>
        /// ‘保存ディスク设定’按钮被点击。
        /// </summary>
        /// <param name="sender">引发当前事件的源。</param>
        /// <param name="e">激发事件数据。</param>
        private void OnOK(object sender, RoutedEventArgs e)
        {
            WriteLog("DiscDetailSettingUIOnOK");
            // A disabled Set button means no change was made since the last save, so the window
            // closes without saving.
            if (!btSet.IsEnabled)
            {
                // 直接关闭
                Close();
                return;
            }

            // Same save path as OnSet, except that ApplyDetailSetting is not called and the window
            // closes on success.
            DetailSettingInfo detailInfo = SetDetailInfo();
            
            // After a cancel in the video-system prompt the window stays open with its pages reset
            // to their defaults.
            if (!m_isCancel)
            {
                m_isOnOK = true;
                detailInfo.SetDragType(mDragType);
                m_isWriteRegeditOK = m_discEditor.SaveDetailSettingInfo(detailInfo);
                // 「ディスク設定」コントロールに変更したとき、プレビューエリアのみリフレッシュする
                StateManager stateManager = StateManager.GetStateManagerInstance();
                stateManager.SetPreviewChange(true);
                this.Close();
            }
            // 「ディスク設定」コントロールに変更したとき、プレビューエリアのみリフレッシュする
            btSet.IsEnabled = false;
            WriteLog("DiscDetailSettingUIOnOK");
        }

        /// <summary>
        /// 設定制式
        /// </summary>
        /// <param name="videoModel"></param>
        private void SetVideoSystemModel(VIDEO_SYSTEM_MODEL videoModel)
        {
            // Combo index 0 is NTSC and 1 is PAL, the same mapping GetVideoModel reads.
            if (videoModel == VIDEO_SYSTEM_MODEL.NTSC)
            {
                m_CommonPage.CmbPaintFormat.SelectedIndex = 0;
            }
            else
            {
                m_CommonPage.CmbPaintFormat.SelectedIndex = 1;
            }
        }

        /// <summary>
        /// NTSCとPAL変わる
        /// </summary>
        /// <param name="detailInfo"></param>
        /// <returns></returns>
        private VIDEO_SYSTEM_MODEL ChangeVideoMode(DetailSettingInfo detailInfo)
        {
            // Compares the stored video system with the one chosen in the common page's combo box.
            VIDEO_SYSTEM_MODEL loadVideoModel = detailInfo.GetVideoSystemModel();
            VIDEO_SYSTEM_MODEL changeVideoModel = this.GetVideoModel();
            // Reset on each call so that a cancel from an earlier save does not carry over.
            m_isCancel = false;
            // The prompt appears only when the chosen system differs from the stored one.
            if (loadVideoModel != changeVideoModel)
            {
                MessageBoxResult messageResult;
                string messageString;
                // The message text is chosen by the stored system: NTSC stored means the user is
                // moving to PAL.
                if (loadVideoModel == VIDEO_SYSTEM_MODEL.NTSC)
                {
                    messageString = m_MSGFROMNTSCTOPAL;
                }
                else
                {
                    messageString = m_MSGFROMPALTONTSC;
                }

                // Uses the texts loaded by GetResources; if loading failed they are still empty.
                messageResult = MessageBox.Show(
                    messageString,
                    m_ApplicationTitle,
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Asterisk);
                if (messageResult == MessageBoxResult.Yes)
                {
                    // Yes accepts the change, so the chosen system is returned.
                    loadVideoModel = changeVideoModel;
                    m_isCancel = false;
                }
                else
                {
                    if (messageResult == MessageBoxResult.No)
                    {
                        // No puts the combo box back to the stored system and returns the stored
                        // value, so the other settings are still saved.
                        this.SetVideoSystemModel(loadVideoModel);
                        m_isCancel = false;
                    }
                    else
                    {
                        if (messageResult == MessageBoxResult.Cancel)
                        {
                            // Cancel makes SetDetailInfo reset the pages, and the callers skip the
                            // save.
                            m_isCancel = true;
                        }
                    }
                }
            }

            // Returns the stored system unless the user answered Yes.
            return loadVideoModel;
        }
        /// <summary>
        /// Read-only view of the BDJ change code set during the last save.
        /// </summary>
        public int CheckChangeBDJ
        {
            get { return this.m_changeBDJ; }
        }

        /// <summary>
        /// BDJ菜单 First Day for Oneweek和Date Format
        /// 哪个修改了
        /// </summary>
        /// <param name="detailInfo"></param>
        /// <returns></returns>
        private int ChangeBDJ(DetailSettingInfo detailInfo)
        {
            // Stays 0 when neither value differs from the stored settings.
            int returnValue = 0;
            FIRSTDAY_FOR_ONEWEEK loadFirstOneDay = detailInfo.GetFirstDayForOneweek();
            DATE_FORMAT loadDateFormat = detailInfo.GetBDJDateFormat();
            // The three tests are mutually exclusive, so at most one of them assigns a value.
            if(loadFirstOneDay != this.GetFirstDay() && loadDateFormat == this.GetDateFormat())
            {
                returnValue = 1;
            }
            if(loadFirstOneDay == this.GetFirstDay() && loadDateFormat != this.GetDateFormat())
            {
                returnValue = 2;
            }
            // Both changed gives 3, the sum of codes 1 and 2.
            if(loadFirstOneDay != this.GetFirstDay() && loadDateFormat != this.GetDateFormat())
            {
                returnValue = 3;
            }
            // Example: stored first day differs, stored date format equal, so the result is 1.
            return returnValue;
        }
        /// <summary>
        /// 得到详细设定数据
        /// </summary>
        /// <returns></returns>
        private DetailSettingInfo SetDetailInfo()
        {
            // Starts from a copy of the stored settings, so values of pages that are not loaded
            // keep their stored values.
            DetailSettingInfo DetailInfo = new DetailSettingInfo();
            DetailInfo.CloneDetailSetting(m_discEditor.LoadDefaultDetailSettingInfo());

            // May show the NTSC/PAL prompt and sets m_isCancel.
            VIDEO_SYSTEM_MODEL videoSystem = this.ChangeVideoMode(DetailInfo);

            // 当取消时设定为现在的系统值
            if (m_isCancel)
            {
                // On cancel, every loaded page is put back to its default values and the clone is
                // returned without any UI values.
                m_CommonPage.SetDefaultValue();
                // Pages that were never shown are not loaded, so they are skipped here and below.
                if ((null != m_JavaMenuPage) && m_JavaMenuPage.PageIsLoaded)
                {
                    m_JavaMenuPage.SetDefaultValue();
                }
                if ((null != m_PicMenuPage) && m_PicMenuPage.PageIsLoaded)
                {
                    m_PicMenuPage.SetDefaultValue();
                }
                if ((null != m_DiscMadePage) && m_DiscMadePage.PageIsLoaded)
                {
                    m_DiscMadePage.SetDefaultValue();
                }
                if ((null != m_HeightSetPage) && m_HeightSetPage.PageIsLoaded)
                {
                    m_HeightSetPage.SetDefaultValue();
                }
                if ((null != m_AdvancedSePage) && m_AdvancedSePage.PageIsLoaded)
                {
                    m_AdvancedSePage.SetDefaultValue();
                }
            }
            else
            {
                // Common-page values are always copied, because that page is loaded first.
                DetailInfo.SetVideoSystemModel(videoSystem);
                DetailInfo.SetHaveSaveSourceFile(this.GetSourceSave());
                DetailInfo.ASPathWorkFolder = this.GetWorkForderPath();

                if ((null != m_JavaMenuPage) && m_JavaMenuPage.PageIsLoaded)
                {
                    // The change code is worked out before the new values overwrite the stored
                    // ones, because ChangeBDJ compares against them.
                    m_changeBDJ = ChangeBDJ(DetailInfo);
                    DetailInfo.SetFirstDayForOneweek(this.GetFirstDay());
                    DetailInfo.SetBDJDateFormat(this.GetDateFormat());
                }

                // Subtitle and first-play settings come from the picture menu page only when it
                // has been shown.
                if ((null != m_PicMenuPage) && m_PicMenuPage.PageIsLoaded)
                {
                    DetailInfo.SetCanDisplayMovieSubtitle(this.GetDisplayMovieSubtitle());
                    
                    DetailInfo.SetFirstPlay(this.GetFirstPlay());
                }

                if ((null != m_DiscMadePage) && m_DiscMadePage.PageIsLoaded)
                {
                    DetailInfo.SetUseTranscodeOnCaptureFlag(this.GetConvertTime());
                    DetailInfo.SetIsLoadForeDataFlag(this.GetLoadForeData());
                    DetailInfo.SetTheFlyBurning(this.GetTheFlyBurning());
                }

                // Disc-make method and repair flags come from the other-settings page.
                if ((null != m_HeightSetPage) && m_HeightSetPage.PageIsLoaded)
                {
                    DetailInfo.SetDiscMakeMethod(this.GetMakeMethod());
                    DetailInfo.SetHaveRepairedVideo(this.GetHaveRepairedVideo());
                    DetailInfo.SetHaveRepairedAudio(this.GetHaveRepairedAudio());
                }

                if ((null != m_AdvancedSePage) && m_AdvancedSePage.PageIsLoaded)
                {
                    DetailInfo.SetUseCaseOfCut(this.GetUseCut());
                    DetailInfo.SetChapterTime((uint)this.GetChapterTime());
                    DetailInfo.SetThumbnailSettingDisplay(this.GetThumbnailSettingDisplay());
                }
                // Checks only for null, not PageIsLoaded; the field is set only in edit mode.
                if (null != m_MessagePage)
                {
                    DetailInfo.SetIsShowingMessage(this.GetIsShowingMessage());
                }
                // Records the template mask as the disc type; only its low 16 bits are kept.
                DetailInfo.DiscType = (UInt16)m_uUsableTemplate;
            }
            return DetailInfo;
        }

        /// <summary>
        /// 获取制式模式
        /// </summary>
        /// <returns></returns>
        private VIDEO_SYSTEM_MODEL GetVideoModel()
        {
            // Any index other than 0 or 1, such as -1 when nothing is selected, falls back to
            // NTSC.
            VIDEO_SYSTEM_MODEL model = VIDEO_SYSTEM_MODEL.NTSC;
            if (m_CommonPage.CmbPaintFormat.SelectedIndex == 0)
            {
                model = VIDEO_SYSTEM_MODEL.NTSC;
            }
            else if (m_CommonPage.CmbPaintFormat.SelectedIndex == 1)
            {
                model = VIDEO_SYSTEM_MODEL.PAL;
            }
            return model;
        }

        /// <summary>
        /// 获取源文件保存方式
        /// </summary>
        /// <returns></returns>
        private bool GetSourceSave()
        {
            bool returnValue = false;
            // Returns the checkbox state as a plain bool.
            if (m_CommonPage.ChkSourceSave.IsChecked.Value)
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// サムネイルを表示ある
        /// </summary>
        /// <returns></returns>
        private bool GetThumbnailSettingDisplay()
        {
            // Reads the advanced page's thumbnail checkbox directly.
            return m_AdvancedSePage.ChkDisplayThumbnail.IsChecked.Value;
        }

        /// <summary>
        /// 使用編集方式
        /// </summary>
        /// <returns></returns>
        private bool GetUseCut()
        {
            bool returnValue = false;
            // Chapter cutting counts as on when the minute spinbox is enabled; no checkbox is
            // read.
            if (m_AdvancedSePage.spinboxMinute.IsEnabled)
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// 获得分割时间
        /// </summary>
        /// <returns></returns>
        private int GetChapterTime()
        {
            int returnValue = 0;
            if (this.GetUseCut())
            {
                // The minute value is parsed from the spinbox text only when cutting is on;
                // otherwise 0 is returned and saved as the chapter time.
                returnValue = Convert.ToInt32(m_AdvancedSePage.spinboxMinute.txtSpinbox1.Text);
            }

            return returnValue;
        }

        /// <summary>
        /// 获取作业文件夹路径
        /// </summary>
        /// <returns></returns>
        private string GetWorkForderPath()
        {
            // Work folder path taken as typed in the common page.
            return m_CommonPage.TextboxPath.Text;
        }

        /// <summary>
        /// 获取First Day for Oneweek
        /// </summary>
        /// <returns></returns>
        private FIRSTDAY_FOR_ONEWEEK GetFirstDay()
        {
            // The combo index is cast directly, so the item order must match
            // FIRSTDAY_FOR_ONEWEEK's numeric values; an index of -1 is cast unchanged.
            int day = m_JavaMenuPage.CmbSelectDay.SelectedIndex;
            FIRSTDAY_FOR_ONEWEEK firstDay = FIRSTDAY_FOR_ONEWEEK.SUNDAY;
            firstDay = (FIRSTDAY_FOR_ONEWEEK)day;
            return firstDay;
        }

        /// <summary>
        /// 获取Date Format
        /// </summary>
        /// <returns></returns>
        private DATE_FORMAT GetDateFormat()
        {
            // Same direct index-to-enum cast as GetFirstDay, this time for DATE_FORMAT.
            int dateFormat = m_JavaMenuPage.CmbSelectDateFormat.SelectedIndex;
            DATE_FORMAT dateboderNum = DATE_FORMAT.YYYY_MM;
            dateboderNum = (DATE_FORMAT)dateFormat;
            return dateboderNum;
        }

        /// <summary>
        /// 动画メニューで字幕を表示する
        /// </summary>
        /// <returns></returns>
        private bool GetDisplayMovieSubtitle()
        {
            bool returnValue = false;
            // Inverted: a checked ChkText returns false and an unchecked one returns true.
            if (m_PicMenuPage.ChkText.IsChecked.Value)
            {
                returnValue = false;
            }
            else
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// 获取放映功能
        /// </summary>
        /// <returns></returns>
        private FIRST_PLAY GetFirstPlay()
        {
            FIRST_PLAY firstPlayer = FIRST_PLAY.MENU;
            // RdoShowMenu gives MENU and RdoStartFilm gives MOVIE; with neither checked the MENU
            // default is kept.
            if (m_PicMenuPage.RdoShowMenu.IsChecked.Value)
            {
                firstPlayer = FIRST_PLAY.MENU;
            }
            else if(m_PicMenuPage.RdoStartFilm.IsChecked == true)
            {
                firstPlayer = FIRST_PLAY.MOVIE;
            }
            return firstPlayer;
        }

        /// <summary>
        /// 当按下F1按钮显示画面的帮助信息
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">参数</param>
        private void On_KeyDown(object sender, KeyEventArgs e)
        {
            // Only F1 is handled; every other key falls through.
            switch (e.Key)
            {
                case Key.F1:
                    ShowHelpPage();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 显示画面帮助信息
        /// </summary>
        private void ShowHelpPage()
        {
            //DiscMode CommonMode
            if (m_discMode.CompareTo(DiscEditMode) != 0)
            {
                // Help is shown only in DiscEditMode; in any other mode F1 does nothing.
                return;
            }

            try
            {
                // General help is the default when the page type has no case of its own, for
                // example SetAdvanced.
                string helpIndexAlias = IDH_SET_GENERAL;
                // Uses the page last shown by OnLstChanged.
                switch (m_discExportPage.ShowType)
                {
                    // 1.共通設定
                    case DiscExportPage.typeSet.Common:
                        helpIndexAlias = IDH_SET_GENERAL;
                        break;
                    // 2-2.Javaメニューの設定
                    case DiscExportPage.typeSet.JavaMenu:
                        helpIndexAlias = IDH_SET_JAVAMENU;
                        break;
                    // 2-1.DVDメニューの設定
                    case DiscExportPage.typeSet.PicMenu:
                        helpIndexAlias = IDH_SET_DVDMENU;
                        break;
                    // 3.光盘制作の設定
                    case DiscExportPage.typeSet.DiscMade:
                        helpIndexAlias = IDH_SET_OMAKASE;
                        break;
                    // 5.詳細設定
                    case DiscExportPage.typeSet.SetHeight:
                        helpIndexAlias = IDH_SET_DETAILS;
                        break;
                    // 6.メッセージの設定
                    case DiscExportPage.typeSet.Message:
                        helpIndexAlias = IDH_SET_MESSAGE;
                        break;
                    default:
                        helpIndexAlias = IDH_SET_GENERAL;
                        break;
                }

                // Any exception from the help call is swallowed by the empty catch below.
                m_StringLoader.ShowHelpDocument(helpIndexAlias);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 是否转码
        /// </summary>
        /// <returns>不转码是false,转码是true</returns>
        private bool GetConvertTime()
        {
            bool returnValue = false;
            // Index 0 means no transcoding; any other index, including -1, returns true.
            if (m_DiscMadePage.CmbConvertTime.SelectedIndex == 0)
            {
                returnValue = false;
            }
            else
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// プロジェクト読込時に前データを読み込むフラグ
        /// </summary>
        /// <returns></returns>
        private bool GetLoadForeData()
        {
            bool returnValue = false;
            // Value of the load-previous-data checkbox on the disc-making page.
            returnValue = m_DiscMadePage.ChkLoadForeData.IsChecked.Value;
            return returnValue;
        }

        /// <summary>
        /// 指定したディスク設定フラグ
        /// </summary>
        /// <returns></returns>
        private bool GetTheFlyBurning()
        {
            bool returnValue = false;
            // Value of the fly-burning checkbox, which is shown only for BDJ types.
            returnValue = m_DiscMadePage.ChkFlyBurning.IsChecked.Value;
            return returnValue;
        }

        /// <summary>
        /// 得到光盘制作方式
        /// </summary>
        /// <returns></returns>
        private DISC_MAKE_METHOD GetMakeMethod()
        {
            DISC_MAKE_METHOD method = DISC_MAKE_METHOD.ONLY_DVD;

            // RdoSameTimePrint gives ONLY_DVD and RdoFirstPrint gives ONLY_BMV; with neither
            // checked ONLY_DVD is kept.
            if (m_HeightSetPage.RdoSameTimePrint.IsChecked == true)
            {
                method = DISC_MAKE_METHOD.ONLY_DVD;
            }
            else if (m_HeightSetPage.RdoFirstPrint.IsChecked == true)
            {
                method = DISC_MAKE_METHOD.ONLY_BMV;
            }
            return method;
        }

        /// <summary>
        /// ビデオフレームを修復する
        /// </summary>
        /// <returns></returns>
        private bool GetHaveRepairedVideo()
        {
            bool returnValue = false;

            // Returns the ChkRepairedVideo state.
            if (m_HeightSetPage.ChkRepairedVideo.IsChecked.Value == true)
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// オーディをフレームを修復する
        /// </summary>
        /// <returns></returns>
        private bool GetHaveRepairedAudio()
        {
            bool returnValue = false;

            // The audio repair flag is read from ChkDoubleSound.
            if (m_HeightSetPage.ChkDoubleSound.IsChecked.Value == true)
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// メッセージを表示している
        /// </summary>
        /// <returns></returns>
        private bool GetIsShowingMessage()
        {
            bool returnValue = false;

            // Mirrors the message page's isRestoration flag.
            if (m_MessagePage.isRestoration)
            {
                returnValue = true;
            }
            else
            {
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Must be called before the window loads, or OnLoaded closes it.
        /// </summary>
        public void SetLogicInterface(IDiscEditorManager discEditor)
        {
            m_discEditor = discEditor;
        }

        /// <summary>
        /// Optional; when it is not set, OnSet saves without calling ApplyDetailSetting.
        /// </summary>
        public void SetBraveniaBaseUIInterface(ITemujinBaseUI braveniaBaseUI)
        {
            m_braveniaBaseUI = braveniaBaseUI;
        }

        public ITemujinBaseUI BaseUI
        {
            get { return m_braveniaBaseUI; }
        }

        public IDiscEditorManager DiscEditor
        {
            get { return m_discEditor; }
        }

        #endregion 属性

        #region Eventハンドラー

        /// <summary>
        /// Index-based lookup that depends on lstSetMenu and m_CurrentTypePageList keeping the same
        /// order.
        /// </summary>
        public void OnLstChanged(object sender, RoutedEventArgs e)
        {
            int selSeq = lstSetMenu.SelectedIndex;

            // Stored so that ShowHelpPage knows which page is on show.
            m_discExportPage = (DiscExportPage)m_CurrentTypePageList[selSeq];
            ShowRightPage.Navigate(m_discExportPage.ShowPage);
            // The access-key handlers compare against this type to decide which control to focus.
            m_currentSelectType = m_discExportPage.ShowType;
        }
        #endregion Eventハンドラー

        #region プロパティ

        /// <summary>
        /// Apply ボタン。
        /// </summary>
        public bool ControlChanged
        {
            get
            {
                return m_isControlChanged;
            }
            set
            {
                // Setting true enables the Set button; setting false leaves the button as it is,
                // and only OnSet or OnOK disable it.
                m_isControlChanged = value;
                if (m_isControlChanged)
                {
                    btSet.IsEnabled = true;
                }
            }
        }

        #endregion プロパティ

        #region アクセスキー

        /// <summary>
        /// Does nothing unless the advanced or picture menu page is current.
        /// </summary>
        private void OnClickSelectCommonMenuObjectM(object sender, RoutedEventArgs e)
        {
            int m_selSeq = lstSetMenu.SelectedIndex;
            DiscExportPage discExportPage;
            discExportPage = (DiscExportPage)m_CurrentTypePageList[m_selSeq];
            // On the advanced page this moves focus to the minute spinbox's text box.
            if(m_currentSelectType == DiscExportPage.typeSet.SetAdvanced)
            {
                m_AdvancedSePage.spinboxMinute.txtSpinbox1.Focus();

            }
            else if(m_currentSelectType == DiscExportPage.typeSet.PicMenu)
            {
                // On the picture menu page the key also selects "show menu" as first play, not
                // just focus.
                m_PicMenuPage.RdoShowMenu.IsChecked = true;
                m_PicMenuPage.RdoShowMenu.Focus();
            }
        }

        /// <summary>
        /// Focuses the transcoding combo only when the disc-making page is current.
        /// </summary>
        private void OnClickSelectDiscMadeMenuObject(object sender, RoutedEventArgs e)
        {
            int m_selSeq = lstSetMenu.SelectedIndex;
            DiscExportPage discExportPage;
            discExportPage = (DiscExportPage)m_CurrentTypePageList[m_selSeq];

            if(m_currentSelectType == DiscExportPage.typeSet.DiscMade)
            {
                m_DiscMadePage.CmbConvertTime.Focus();
            }
            
        }

        /// <summary>
        /// Tests the looked-up wrapper's type for the advanced page but m_currentSelectType for the
        /// Java page; both come from the same selection.
        /// </summary>
        private void OnClickSelectCommonMenuObject(object sender, RoutedEventArgs e)
        {
            int m_selSeq = lstSetMenu.SelectedIndex;
            DiscExportPage discExportPage;
            discExportPage = (DiscExportPage)m_CurrentTypePageList[m_selSeq];
            // Focuses CmbPointTime on the advanced page, or the first-day combo on the Java menu
            // page.
            if(discExportPage.ShowType == DiscExportPage.typeSet.SetAdvanced)
            {
                m_AdvancedSePage.CmbPointTime.Focus();
            }
            else if (m_currentSelectType == DiscExportPage.typeSet.JavaMenu)
            {
                m_JavaMenuPage.CmbSelectDay.Focus();
            }
        }
        
        /// <summary>
        /// Handles one access key across four pages: focuses a combo on the common and Java pages,
        /// and toggles a checkbox on the other-settings and disc-making pages.
        /// </summary>
        private void OnClickSelectJavaMenuSelectMenuObjectD(object sender, RoutedEventArgs e)
        {
            int m_selSeq = lstSetMenu.SelectedIndex;
            DiscExportPage discExportPage;
            discExportPage = (DiscExportPage)m_CurrentTypePageList[m_selSeq];

            // The common page returns right after focusing the video-system combo.
            if (discExportPage.ShowType == DiscExportPage.typeSet.Common)
            {
                m_CommonPage.CmbPaintFormat.Focus();
                return;
            }
            else if (m_currentSelectType == DiscExportPage.typeSet.JavaMenu)
            {
                m_JavaMenuPage.CmbSelectDateFormat.Focus();
            }
            else if(m_currentSelectType == DiscExportPage.typeSet.SetHeight)
            {
                // Flips ChkDoubleSound, so each key press changes the saved audio repair setting.
                if (m_HeightSetPage.ChkDoubleSound.IsChecked.Value)
                {
                    m_HeightSetPage.ChkDoubleSound.IsChecked = false;
                }
                else
                {
                    m_HeightSetPage.ChkDoubleSound.IsChecked = true;
                }
                m_HeightSetPage.ChkDoubleSound.Focus();
            }
            else if (m_currentSelectType == DiscExportPage.typeSet.DiscMade)
            {
                // Flips the fly-burning checkbox, then focuses it.
                if (m_DiscMadePage.ChkFlyBurning.IsChecked.Value)
                {
                    m_DiscMadePage.ChkFlyBurning.IsChecked = false;
                }
                else
                {
                    m_DiscMadePage.ChkFlyBurning.IsChecked = true;
                }
                m_DiscMadePage.ChkFlyBurning.Focus();
            }
        }

        #endregion ４キー
    }
}
