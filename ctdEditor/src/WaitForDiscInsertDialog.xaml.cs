/*
 * Shows a wait dialog until a suitable disc is in the drive, driven by events from the
 * DriverStatusHelper instance. The constructor initializes the helper with the export target and
 * subscribes to it. Loaded fills in the prompt and starts watching. Each DriverDiscInfo event
 * either updates the prompt, cursor and Cancel button or ends the dialog with a CheckResult.
 * OnClosed passes that result to CheckCompleted subscribers and unsubscribes. Cancel is disabled
 * while a disc is being checked, and closing is refused in that state.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using Bravenia.Logic.DiscExportor;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Interaction logic for WaitForDiscInsertDialog.xaml
    /// </summary>
    public partial class WaitForDiscInsertDialog : Window
    {
        //言語IDのプロパティ
        private const string ID_MSG_CANT_ADD_NOT_SUPPORTED_DISC = "DISC_MSG_CANT_ADD_NOT_SUPPORTED_DISC";
        private const string ID_COMMON_TITLEBAR_NAME = "DISC_COMMON_TITLEBAR_NAME";
        private const string ID_MSG_SPECIFIED_DRIVE_NOT_FOUND = "DISC_MSG_SPECIFIED_DRIVE_NOT_FOUND";

        private const string ID_PRGD_01_STR_3 = "D_PRGD_01_STR_3";
        private const string ID_ADRW_STR_4 = "D_ADRW_STR_4";

        /// <summary>
        /// Wraps the drive letter in parentheses. The Loaded handler declares a local of the same
        /// name, which hides this constant there.
        /// </summary>
        private const string strFormat = "({0})";   // ドライブ文字を囲むための書式フォーマット

        private static string m_ApplicationTitle = string.Empty;

        private String m_UnexpectedErrorWithID = String.Empty;
        /// <summary>
        /// Stays empty until a GetDriverName or UpdateDriverName event arrives, so the prompt built
        /// in Loaded starts with an empty drive slot.
        /// </summary>
        private String m_DriverLetter = String.Empty;

        /// <summary>
        /// Backing delegate for CheckCompleted, invoked from OnClosed.
        /// </summary>
        private OnCheckCompleted ck;

        #region マテリアルトレイ変更に関する設定
        /// <summary>
        /// Comes from the static DriverStatusHelper.Instance, so it can outlive this window. The
        /// dialog subscribes in the constructor and unsubscribes in OnClosed.
        /// </summary>
        private DriverStatusHelper m_driverHelper;          // ドライバーの監視担当
        #endregion
        //リソース読み込みクラスの変数
        private Bravenia.UI.ResourceLoad.StringLoader m_newStringLoader;
        private WaitForDiscInsertDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to the private constructor runs InitializeComponent before the helper is set
        /// up, so the controls exist when events arrive. Watching starts only in Loaded, after the
        /// prompt text is set.
        /// </summary>
        public WaitForDiscInsertDialog(IDiscExport discExport)
            : this()
        {
            m_driverHelper = DriverStatusHelper.Instance;
            m_driverHelper.Initialize(discExport);

            m_newStringLoader = new Bravenia.UI.ResourceLoad.StringLoader();
            m_driverHelper.OnDiscInserted += new DiscInsertEventHandler(m_driverHelper_OnDiscInserted);

            this.Loaded += new RoutedEventHandler(WaitForDiscInsertDialog_Loaded);
        }

        /// <summary>
        /// The event and cancel handlers set this just before calling Close, and OnClosed reports
        /// it.
        /// </summary>
        public CheckResult CheckResult { get; private set; }

        #region Event Handler
        private void WaitForDiscInsertDialog_Loaded(object sender, RoutedEventArgs e)
        {
            String strFormat = String.Empty;
            String strTemp = String.Empty;
            String strMsg = String.Empty;

            strFormat = m_newStringLoader.GetString(ID_PRGD_01_STR_3);
            strTemp = m_newStringLoader.GetString(ID_ADRW_STR_4);
            // The ID_ADRW_STR_4 text takes the drive letter as {0} and the ID_PRGD_01_STR_3 text
            // as {1}. The same string is rebuilt on GetDriverName and UpdateDriverName.
            strMsg = String.Format(strTemp, m_DriverLetter, strFormat);
            NameText.Text = strMsg.ToString();

            StartWatchingDriverStatus();
        }

        /// <summary>
        /// ディスクが挿入されたりドライブのロック状態が変化した時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_driverHelper_OnDiscInserted(object sender, DiscInsertEventArgs e)
        {
            if (e != null)
            {
                // ドライブのロック状態が変化した時
                switch (e.Info)
                {
                    #region InitializeDetectorSucceed
                    case DriverDiscInfo.InitializeDetectorSucceed:
                        break;
                    #endregion
                    #region DiscInsert
                    // Shows the wait cursor and disables Cancel while the disc is checked.
                    // OnWindowClosing refuses to close in this state, so the later cases re-enable
                    // Cancel before calling Close.
                    case DriverDiscInfo.DiscInsert:
                        this.Cursor = Cursors.Wait;

                        CancelButton.IsEnabled = false;
                        break;
                    #endregion
                    #region NoDriver
                    // Shows the error, stops watching and closes with ResultUnknown. Cancel is
                    // re-enabled first, or OnWindowClosing would cancel the close.
                    case DriverDiscInfo.NoDriver:
                        String strErrorMsg = String.Empty;
                        String strTitle = String.Empty;

                        strErrorMsg = m_newStringLoader.GetString(ID_MSG_SPECIFIED_DRIVE_NOT_FOUND);
                        strTitle = m_newStringLoader.GetString(ID_COMMON_TITLEBAR_NAME);
                        MessageBox.Show(this, strErrorMsg, strTitle, MessageBoxButton.OK, MessageBoxImage.Error);
                        StopWatchingDriverStatus();

                        CancelButton.IsEnabled = true;
                        this.CheckResult = CheckResult.ResultUnknown;
                        this.Close();
                        break;
                    #endregion
                    #region GetDriverName
                    case DriverDiscInfo.GetDriverName:
                        // For example, if DriverNameLastUsed is "E:\", Substring(0, 2) gives "E:"
                        // and m_DriverLetter becomes "(E:)". A name shorter than two characters
                        // makes Substring throw ArgumentOutOfRangeException.
                        m_DriverLetter = String.Format(strFormat, m_driverHelper.DriverNameLastUsed.Substring(0, 2));

                        String strMsg = String.Empty;
                        strMsg = String.Format(m_newStringLoader.GetString(ID_ADRW_STR_4), m_DriverLetter, m_newStringLoader.GetString(ID_PRGD_01_STR_3));
                        NameText.Text = strMsg.ToString();
                        CancelButton.IsEnabled = true;
                        this.Cursor = Cursors.Arrow;
                        break;
                    #endregion
                    #region UpdateDriverName
                    // Same as GetDriverName, but leaves Cancel and the cursor unchanged.
                    case DriverDiscInfo.UpdateDriverName:
                        m_DriverLetter = String.Format(strFormat, m_driverHelper.DriverNameLastUsed.Substring(0, 2));

                        String strMsg2 = String.Empty;
                        strMsg2 = String.Format(m_newStringLoader.GetString(ID_ADRW_STR_4), m_DriverLetter, m_newStringLoader.GetString(ID_PRGD_01_STR_3));
                        NameText.Text = strMsg2.ToString();
                        break;
                    #endregion
                    #region DiscIsSuitable
                    case DriverDiscInfo.DiscIsSuitable:
                        CancelButton.IsEnabled = true;
                        this.Cursor = Cursors.Arrow;
                        this.CheckResult = CheckResult.ResultOK;
                        this.Close();
                        break;
                    #endregion
                    #region DiscIsNotSuitable
                    case DriverDiscInfo.DiscIsNotSuitable:
                        // Watching is stopped around the eject and the message box, then
                        // restarted, so the dialog stays open and waits for another disc.
                        StopWatchingDriverStatus();

                        String strMsg3 = String.Empty;
                        String strTitle3 = String.Empty;
                        String strErrorMsg3 = String.Empty;

                        strMsg3 = m_newStringLoader.GetString(ID_MSG_CANT_ADD_NOT_SUPPORTED_DISC);
                        strTitle3 = m_newStringLoader.GetString(ID_COMMON_TITLEBAR_NAME);
                        // The ID_MSG_CANT_ADD_NOT_SUPPORTED_DISC text receives the title bar name
                        // as {0}.
                        strErrorMsg3 = string.Format(strMsg3, strTitle3);
                        this.Cursor = Cursors.Wait;

                        if (m_driverHelper != null)
                        {
                            m_driverHelper.EjectDriver();
                        }

                        this.Cursor = Cursors.Arrow;
                        CancelButton.IsEnabled = true;
                        MessageBox.Show(this, strErrorMsg3, strTitle3, MessageBoxButton.OK, MessageBoxImage.None);
                        StartWatchingDriverStatus();
                        break;
                    #endregion
                    #region Unknown
                    // Unknown and any value not listed above end the dialog with ResultUnknown,
                    // whereas InitializeDetectorSucceed changes nothing.
                    case DriverDiscInfo.Unknown:
                    default:
                        StopWatchingDriverStatus();

                        CancelButton.IsEnabled = true;
                        CheckResult = CheckResult.ResultUnknown;
                        this.Close();
                        break;
                    #endregion
                }
            }
        }


        private void ShowExceptionErrorMessage(Int32 errorSource, Int32 errorType)
        {
            // Authoring-server errors go to AuthoringServerErrorInfo, together with this dialog's
            // Dispatcher. Any other source is shown as a formatted pair of error IDs.
            if (ResourceLoad.StringLoader.AUTHORING_SERVER_ID == errorSource)
            {
                Bravenia.UI.ResourceLoad.AuthoringServerErrorInfo m_AuthoringErrorLoader = Bravenia.UI.ResourceLoad.AuthoringServerErrorInfo.GetAuthoringServerErrorInfoObject();
                if (m_AuthoringErrorLoader != null)
                {
                    m_AuthoringErrorLoader.ApplicationAuthoringServerErrorInfo((ASProxy.AuthoringServerResult)errorType, this.Dispatcher);
                }
            }
            else
            {
                ShowMessageWithErrorID(errorSource, errorType);
            }
        }

        private void ShowMessageWithErrorID(Int32 firstID, Int32 secondID)
        {
            String strMsg = String.Empty;

            // ERROR_ID_FORMAT receives the two IDs as decimal strings, firstID as {0} and secondID
            // as {1}.
            strMsg = String.Format(ResourceLoad.StringLoader.ERROR_ID_FORMAT, firstID.ToString(), secondID.ToString());

            MessageBox.Show(strMsg, m_ApplicationTitle, MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        #endregion

        #region UI Event Handler
        /// <summary>
        /// ウィンドウが Close する時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Cancel is disabled from DiscInsert until a result arrives, so any close in that
            // period, including one from the title bar, is cancelled.
            if (!CancelButton.IsEnabled)
            {
                e.Cancel = true;
                return;
            }

            // Watching stops on every close that is allowed, whatever the result.
            StopWatchingDriverStatus();
            e.Cancel = false;
        }
        void OnCancelWatching(object sender, EventArgs e)
        {
            CheckResult = CheckResult.ResultCancel;
            this.Close();
        }

        void OnCancelKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter and Space close the dialog with ResultCancel, and other keys pass through.
            if (e.Key == Key.Enter || e.Key == Key.Space)
            {
                CheckResult = CheckResult.ResultCancel;
                this.Close();
            }
        }
        #endregion

        #region protected 関数
        /// <summary>
        /// ウィンドウが Close した時の処理
        /// </summary>
        /// <remarks>
        /// このウィンドウで処理された結果をこのウィンドウを開く際に指定した OnCheckCompleted のデリゲートに通知
        /// </remarks>
        /// <param name="e"></param>
        protected override void OnClosed(EventArgs e)
        {
            // Subscribers receive the CheckResult set before Close. If none was set, they get the
            // property's default value.
            if (ck != null)
            {
                ck(this, new CheckCompletedEventArgs(this.CheckResult));
            }

            if (m_driverHelper != null)
            {
                // A new delegate removes the one added in the constructor, because delegate
                // equality compares target and method. Without this, the long-lived helper would
                // keep calling the handlers of this closed dialog.
                m_driverHelper.OnDiscInserted -= new DiscInsertEventHandler(m_driverHelper_OnDiscInserted);
            }

            base.OnClosed(e);
        }
        #endregion

        /// <summary>
        /// ドライブ監視開始
        /// </summary>
        private void StartWatchingDriverStatus()
        {
            // ドライブの初期化に失敗した場合は null となっている。
            if (m_driverHelper != null)
            {
                m_driverHelper.StartWatching();
            }
        }

        /// <summary>
        /// ドライブ監視停止
        /// </summary>
        private void StopWatchingDriverStatus()
        {
            // ドライブの初期化に失敗した場合は null となっている。
            if (m_driverHelper != null)
            {
                m_driverHelper.StopWatching();
            }
        }

        /// <summary>
        /// Explicit accessors keep subscribers in ck, which OnClosed invokes.
        /// </summary>
        public event OnCheckCompleted CheckCompleted
        {
            add { ck += value; }
            remove { ck -= value; }
        }
    }

    /// <summary>
    /// Carries the dialog's CheckResult to CheckCompleted subscribers.
    /// </summary>
    public class CheckCompletedEventArgs : EventArgs
    {
        public CheckCompletedEventArgs(CheckResult result)
        {
            this.Result = result;
        }

        public CheckResult Result { get; set; }

    }
}
