/*
 * Backs the quick slide-show settings page. It has a number box with step buttons for the seconds
 * each picture is shown, manual/automatic adjustment radio buttons, and a choice between one
 * selected transition and all transitions, with a small looping preview of the transition. The
 * constructor reads the default time and its limits from the registry and builds the input
 * pattern. The owner then pushes saved values and the transition list through the Set methods
 * before the page loads. OnLoad applies the cached values to the controls and uses a worker thread
 * to post PlayMovie back to the UI thread, which starts a preview only after IsPlay(true). Control
 * events mark the main window as changed, the Get methods read the controls back, and UnLoaded
 * saves the control states and stops the player.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Threading;
using Bravenia.Logic.DiscEditor;
using Bravenia.Model;
using Bravenia.Utility;
using Bravenia.UI.ResourceLoad;
using System.Diagnostics;
using Bravenia.Logic.Player;
using System.Windows.Interop;

namespace Bravenia.UI.SliderShowSetting
{
    /// <summary>
    /// ExpressSetting.xaml 的交互逻辑
    /// </summary>
    public partial class ExpressSettingPage : Page
    {
        #region ---Constants
        private const uint M_NOTIFY = 528;

        private const uint M_DRP_PREVIEW_NOTIFY_INITIALIZED = 1124;
        private const uint M_DRP_PREVIEW_NOTIFY_STARTED = 1125;
        private const uint M_DRP_PREVIEW_NOTIFY_PROGRESS = 1126;
        private const uint M_DRP_PREVIEW_NOTIFY_END = 1127;
        private const uint M_DRP_PREVIEW_NOTIFY_SEEK = 1128;
        private const uint M_DRP_PREVIEW_NOTIFY_ERROR = 1129;

        private const uint M_POWER_MANAGER_STOP_CURRENT = 1132;
        private const uint M_POWER_MANAGER_STOP_APPLICATION = 1133;
        private const uint M_POWER_MANAGER_RESUME_APPLICATION = 1134;

        /// <summary>
        /// Size given to showMovieArea when a preview starts; OnLoad shrinks the area to 0 by 0 so
        /// nothing shows until PlayMovie runs.
        /// </summary>
        private const int MovieAreaWidth = 66;
        private const int MovieAreaHeight = 50;


        //Message
        private const string ID_UNEXPECTED_ERROR_WITH_ID = "DISC_MSG_UNEXPECTED_ERROR_WITH_ID";

        private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";


        //Define Const Number
        private const int NUMBER_1 = 1;
        private const int NUMBER_2 = 2;
        /// <summary>
        /// Default seconds per picture when the registry show time is missing or cannot be
        /// converted, and the value used when later conversions fail.
        /// </summary>
        private const int NUMBER_3 = 3;
        /// <summary>
        /// In On_TextChanged a stored value above this puts the caret after two digits, otherwise
        /// after one.
        /// </summary>
        private const int NUMBER_9 = 9;
        /// <summary>
        /// Default upper limit of seconds per picture when the registry has none or it cannot be
        /// converted.
        /// </summary>
        private const int NUMBER_99 = 99;

        #endregion

        #region ---Members
        /// <summary>
        /// MainWindow的引用
        /// </summary>
        private SliderShowSettingUI m_mainWin = null;
        /// <summary>
        /// Source of the default show time and its lower and upper limits, read once in the
        /// constructor.
        /// </summary>
        private RegistryEditor m_registryEditor = new RegistryEditor();

        /// <summary>
        /// Player对象的引用
        /// </summary>
        private PlayerWrapper m_pPlayer = null;

        /// <summary>
        /// Window host for the preview; a new one replaces showMovieArea's child each time a
        /// preview starts, and UnLoaded disposes the latest one.
        /// </summary>
        private CPreviewHwndHost host = null;

        private StringLoader m_newStringLoader = new StringLoader();


        /// <summary>
        /// 图片间隔时间
        /// </summary>
        private uint m_showPicSpanTime = 0;

        /// <summary>
        /// Registry show time kept as the fallback that GetShowPicSpan returns on an exception; it
        /// stays 0 when the registry value is missing or cannot be converted.
        /// </summary>
        private uint tempShowPicSpanTime = 0;

        /// <summary>
        /// True until OnLoad has filled the transition drop-down once. While it is true, selection
        /// changes and both preview methods return at once, so filling and preselecting the list
        /// starts no playback.
        /// </summary>
        private bool initTransitionList = true;
        /// <summary>
        /// 自动调节是否选中
        /// </summary>
        private bool m_autoAdjust = false;

        /// <summary>
        /// 有无过渡
        /// </summary>
        private bool m_randomtransitionUseCase = false;


        /// <summary>
        /// Limits read in the constructor: both go into characterRegex, and the upper one also caps
        /// the step button and typed values (defaults 1 and 99).
        /// </summary>
        private int minShowPicSpan = 0;
        private int maxShowPicSpan = 0;

        /// <summary>
        /// Localized title and message template for error boxes, loaded once in the constructor.
        /// </summary>
        private string m_ApplicationTitle = string.Empty;
        private string m_UnexpectedErrorWithID = string.Empty;

        ///ObservableCollection to store files data
        private ObservableCollection<SlideShowData> slideShowTransitionList = null;

        /// <summary>
        /// 缓存当前动画选中
        /// </summary>
        private int m_nTransitionIndex;

        private Regex characterRegex;

        /// <summary>
        /// True until the first OnLoad finishes, so checked events raised while the constructor and
        /// OnLoad set up the controls do not mark the main window as changed; afterwards it stays
        /// false.
        /// </summary>
        private bool isLoadedState = true;
        #endregion

        #region Set Page
        public ExpressSettingPage(SliderShowSettingUI mainWindow)
        {
            InitializeComponent();

            m_mainWin = mainWindow;

            // Starts with all transitions selected and the drop-down disabled; OnLoad later
            // overwrites both from m_randomtransitionUseCase.
            this.IsSettingTration.IsChecked = true;
            this.TrastionPullDownMenu.IsEnabled = false;

            slideShowTransitionList = new ObservableCollection<SlideShowData>();

            //Init Default Value from registry
            string sTimeString = m_registryEditor.ReadValue(PelvovanProject.DiscEditor, TemujinModule.SliderShow, VideoAndSliderShowSettingKey.ShowTime);

            // A missing value falls back to 3. A value that does not convert to uint, such as
            // "abc" or "-1", throws and also gives 3, and in both cases tempShowPicSpanTime keeps
            // 0.
            if (!string.IsNullOrEmpty(sTimeString))
            {
                try
                {
                    this.m_showPicSpanTime = System.Convert.ToUInt32(sTimeString);
                    this.tempShowPicSpanTime = this.m_showPicSpanTime;

                }
                catch
                {
                    this.m_showPicSpanTime = NUMBER_3;
                }
            }
            else
            {
                this.m_showPicSpanTime = NUMBER_3;
            }

            // The upper and lower limits follow the same pattern: empty or unconvertible values
            // give 99 and 1.
            string sShowTimeMax = m_registryEditor.ReadValue(PelvovanProject.DiscEditor, TemujinModule.SliderShow, VideoAndSliderShowSettingKey.ShowTimeMax);

            if (!string.IsNullOrEmpty(sShowTimeMax))
            {
                try
                {
                    this.maxShowPicSpan = System.Convert.ToInt32(sShowTimeMax);
                }
                catch
                {
                    this.maxShowPicSpan = NUMBER_99;
                }
            }
            else
            {
                this.maxShowPicSpan = NUMBER_99;
            }

            string sShowTimeMin = m_registryEditor.ReadValue(PelvovanProject.DiscEditor, TemujinModule.SliderShow, VideoAndSliderShowSettingKey.ShowTimeMin);

            if (!string.IsNullOrEmpty(sShowTimeMin))
            {
                try
                {
                    this.minShowPicSpan = System.Convert.ToInt32(sShowTimeMin);
                }
                catch
                {
                    this.minShowPicSpan = NUMBER_1;
                }
            }
            else
            {
                this.minShowPicSpan = NUMBER_1;
            }

            // The trailing comma joins the two limits into the quantifier text, "1,99" for the
            // defaults.
            string mixspan = Convert.ToString(this.minShowPicSpan) + ",";
            string maxspan = Convert.ToString(this.maxShowPicSpan);
            // Builds a pattern of the form ^\d{min,max}$, so the limits count digits rather than
            // seconds. With the defaults of 1 and 99 it accepts any run of 1 to 99 digits, and
            // On_TextChanged also refuses a value above maxShowPicSpan.
            string strRegex = @"^\d{" + mixspan + maxspan + @"}$";
            characterRegex = new Regex(strRegex);

            m_ApplicationTitle = m_newStringLoader.GetString(ID_COMMON_PROGRAM_NAME);
            m_UnexpectedErrorWithID = m_newStringLoader.GetString(ID_UNEXPECTED_ERROR_WITH_ID);
        }

        #endregion
        /// <summary>
        /// Builds the error text in two steps: the two numbers go into
        /// StringLoader.ERROR_ID_FORMAT, and that result goes into the localized unexpected-error
        /// template. It is then shown in a modal box titled with the program name.
        /// </summary>
        private void ShowMessageWithErrorID(int firstID, int secondID)
        {
            string sbMessage = string.Empty;

            sbMessage = string.Format(StringLoader.ERROR_ID_FORMAT, firstID.ToString(), secondID.ToString());

            sbMessage = string.Format(m_UnexpectedErrorWithID, sbMessage);

            MessageBox.Show(sbMessage, m_ApplicationTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            return;
        }

        /// <summary>
        /// Runs each time the page is shown. It restores the controls from the cached fields, fills
        /// the transition drop-down only the first time, and schedules the preview through a new
        /// thread.
        /// </summary>
        public void OnLoad(object sender, EventArgs e)
        {
            // Shows the stored seconds per picture inside the localized text pattern.
            this.txtMaxSpace.Text = string.Format(this.m_newStringLoader.GetString("Scr-5_STR_3-ED-4"),
                                                  Convert.ToString(this.m_showPicSpanTime));

            if (initTransitionList)
            {
                for (int slideShowTransitionCount = 0; slideShowTransitionCount < slideShowTransitionList.Count; slideShowTransitionCount++)
                {
                    this.TrastionPullDownMenu.Items.Add(slideShowTransitionList[slideShowTransitionCount].TransitionName);
                }
                // Preselecting here raises OnTransitionSelectChanged, which returns early because
                // initTransitionList is still true, so no preview starts yet.
                this.TrastionPullDownMenu.SelectedIndex = this.m_nTransitionIndex;
                initTransitionList = false;
            }


            // Restores the value saved by UnLoaded or set through SetAutoAdjustFlag; the number
            // field and its buttons are usable only in manual mode.
            if (true == m_autoAdjust)
            {
                CheckManu.IsChecked = false;
                CheckAuto.IsChecked = true;
                this.AutoAdjust.Foreground = System.Windows.Media.Brushes.Black;
                this.txtMaxSpace.IsEnabled = false;
                this.btnSpaceAdd.IsEnabled = false;
                this.btnSpaceSubtract.IsEnabled = false;
            }
            else
            {
                CheckManu.IsChecked = true;
                CheckAuto.IsChecked = false;
                this.AutoAdjust.Foreground = System.Windows.Media.Brushes.Gray;
                this.txtMaxSpace.IsEnabled = true;
                this.btnSpaceAdd.IsEnabled = true;
                this.btnSpaceSubtract.IsEnabled = true;
            }



            if (true == m_randomtransitionUseCase)
            {
                this.IsSettingTration.IsChecked = true;
                this.TrastionPullDownMenu.IsEnabled = false;

            }
            else
            {
                this.IsSettingTration.IsChecked = false;
                this.TrastionPullDownMenu.IsEnabled = true;

            }
            // Collapsed so no empty preview area shows until PlayMovie gives it its size.
            showMovieArea.Width = 0;
            showMovieArea.Height = 0;


            // The thread only posts PlayMovie to this page's dispatcher, so PlayMovie runs on the
            // UI thread after OnLoad has returned and the controls hold their restored state.
            this.PlayMovieThread = new Thread(new ThreadStart(this.PlayMoviePro));
            this.PlayMovieThread.Start();
            isLoadedState = false;

            //Debug the page
            WriteLog("OnLoad");
        }

        private void WriteLog(string logMessage)
        {
        }


        //delegate
        private delegate void UpDatePlayMovie();
        private Thread PlayMovieThread;

        #region Movie Play Handle

        /// <summary>
        /// Worker-thread body: queues PlayMovie on the UI thread at Send priority and ends.
        /// </summary>
        private void PlayMoviePro()
        {
            this.Dispatcher.BeginInvoke(
                 System.Windows.Threading.DispatcherPriority.Send,
                 new UpDatePlayMovie(this.PlayMovie));


        }//void PlayMoviePro()

        /// <summary>
        /// 播放动画
        /// </summary>
        private void PlayMovie()
        {
            try
            {
                // If called from another thread, it re-posts itself to the dispatcher and returns,
                // because the controls and host below may only be touched on the UI thread.
                if (!this.Dispatcher.CheckAccess())
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpDatePlayMovie(this.PlayMovie));
                    return;
                }

                // Runs only after IsPlay(true) and when the list has entries. m_bPlay is cleared
                // below, so a later OnLoad does not start a preview unless IsPlay(true) is called
                // again.
                if (m_bPlay && slideShowTransitionList.Count > 0)
                {
                    m_pPlayer = m_mainWin.GetPlayer();

                    m_pPlayer.CreateTimeline();

                    showMovieArea.Width = MovieAreaWidth;
                    showMovieArea.Height = MovieAreaHeight;


                    if (m_randomtransitionUseCase == true)
                    {
                        this.SetAutoTransition();
                    }
                    else
                    {
                        // Plays the transition at m_nTransitionIndex as the whole clip, from frame
                        // 0 to its frame count, looped in a host placed at the area's position
                        // within the parent page.
                        if (true == m_pPlayer.OpenMediaFile(slideShowTransitionList[m_nTransitionIndex].TransitionFilePath))
                        {
                            m_pPlayer.CreateMediaSourceByDivision(0L, (long)m_pPlayer.GetFrameNum());

                            showMovieArea.Width = MovieAreaWidth;
                            showMovieArea.Height = MovieAreaHeight;
                            int movieWidth = (int)showMovieArea.ActualWidth;
                            int movieHeight = (int)showMovieArea.ActualHeight;
                            Point position = showMovieArea.TranslatePoint(new Point(0, 0), this.Parent as Page);
                            host = new CPreviewHwndHost((int)position.X, (int)position.Y, movieWidth, movieHeight);
                            showMovieArea.Child = host;
                            host.SetManagedClass(m_pPlayer);
                            host.SetWindowToHandler();

                            m_pPlayer.StartPlay();

                            m_pPlayer.SetLoop(true);
                            m_pPlayer.SetPreviewRect((int)position.X, (int)position.Y, movieWidth, movieHeight);
                            m_pPlayer.Seek(0);
                            m_pPlayer.Play();
                            m_bOpen = true;
                        }
                    }//End of if (m_randomtransitionUseCase == true)
                    m_bPlay = false;
                }
            }
            catch
            {
                // On failure the player's last error source and type are fetched and shown; with
                // no player nothing is reported.
                int nErrorType = 0;
                int nErrorSource = 0;

                if (m_pPlayer != null)
                {
                    m_pPlayer.GetLastError(ref nErrorSource, ref nErrorType);
                    ShowExceptionErrorMessage(nErrorSource, nErrorType);
                }
            }
        }// End of void PlayMovie()


        /// <summary>
        /// Show exception Error message
        /// </summary>
        /// <param name="errorSource"></param>
        /// <param name="errorType"></param>
        private void ShowExceptionErrorMessage(int errorSource, int errorType)
        {
            // Errors from the authoring server go to its own error reporter on this page's
            // dispatcher; all other sources get the generic message with both numbers.
            if (StringLoader.AUTHORING_SERVER_ID == errorSource)
            {
                AuthoringServerErrorInfo msglog = AuthoringServerErrorInfo.GetAuthoringServerErrorInfoObject();

                if (null != msglog)
                {
                    msglog.ApplicationAuthoringServerErrorInfo((ASProxy.AuthoringServerResult)errorType, this.Dispatcher);
                }
            }
            else
            {
                ShowMessageWithErrorID(errorSource, errorType);
            }

        }// End of void ShowExceptionError
        #endregion

        /// <summary>
        /// 资源流处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UnLoaded(object sender, EventArgs e)
        {
            // Saves the control states so the next OnLoad restores them: manual unchecked means
            // automatic.
            if (this.CheckManu.IsChecked == true)
            {
                m_autoAdjust = false;
            }
            else
            {
                m_autoAdjust = true;
            }

            if (true == this.IsSettingTration.IsChecked)
            {
                m_randomtransitionUseCase = true;
            }
            else
            {
                m_randomtransitionUseCase = false;
            }

            try
            {
                // Only when a preview was opened: stop playback, dispose the host window and reset
                // the player's timeline.
                if (m_bOpen)
                {
                    this.m_pPlayer.Stop();
                    host.Dispose();
                    this.m_pPlayer.InitTimeLine();
                }
            }
            catch
            {
                int nErrorType = 0;
                int nErrorSource = 0;

                if (m_pPlayer != null)
                {
                    m_pPlayer.GetLastError(ref nErrorSource, ref nErrorType);
                    ShowExceptionErrorMessage(nErrorSource, nErrorType);
                }
            }

        }

        #region Play Movie Control

        /// <summary>
        /// 标示当前可以播放
        /// </summary>
        private bool m_bPlay = false;
        private bool m_bOpen = false;
        /// <summary>
        /// 设置视频是否可以播放
        /// </summary>
        /// <param name="bPlay"></param>
        public void IsPlay(bool bPlay)
        {
            // Read by PlayMovie the next time it runs, so it has to be set before the page loads
            // for a preview to start.
            m_bPlay = bPlay;

        }


        #endregion

        /// <summary>
        /// 增减方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_RepeatClick(object sender, RoutedEventArgs e)
        {
            int value = 0;
            try
            {
                if (true == this.txtMaxSpace.IsEnabled)
                {
                    if (string.IsNullOrEmpty(txtMaxSpace.Text) == false && string.IsNullOrEmpty(txtMaxSpace.Text) == false)
                    {

                        try
                        {
                            value = System.Convert.ToInt32(txtMaxSpace.Text);
                        }
                        catch
                        {
                            value = 0;
                        }

                        // Add raises the value by 1 up to maxShowPicSpan; the other button lowers
                        // it by 1 down to 1. With the default limit 99, "99" stays, "5" becomes
                        // "6" or "4", and "1" cannot go lower. Text that does not convert counts
                        // as 0, so add gives "1".
                        if (btnSpaceAdd == sender)
                        {
                            if ((int)value < maxShowPicSpan)
                            {
                                this.txtMaxSpace.Text = System.Convert.ToString(value + 1);
                            }
                        }
                        else
                        {
                            if (value > NUMBER_1)
                            {
                                this.txtMaxSpace.Text = System.Convert.ToString(value - 1);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message);
                return;
            }

            WriteLog("On_RepeatClick");
        }
        /// <summary>
        /// 响应手动调节动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCheckManu(object sender, RoutedEventArgs e)
        {
            // Marks unsaved changes on the main window only after the first load, and only if it
            // is not already marked.
            if (!isLoadedState && !m_mainWin.IsChanged)
            {
                m_mainWin.IsChanged = true;
            }
            // Only the checked radio button is a tab stop, so Tab enters the group at the current
            // choice; arrow keys move between the two through OnRadioButtonKeyDown.
            this.CheckManu.IsTabStop = true;
            this.CheckAuto.IsTabStop = false;
            this.txtMaxSpace.IsEnabled = true;
            this.btnSpaceAdd.IsEnabled = true;
            this.btnSpaceSubtract.IsEnabled = true;
            this.AutoAdjust.Foreground = System.Windows.Media.Brushes.Gray;

        }
        /// <summary>
        /// 响应自动调节动作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCheckAuto(object sender, RoutedEventArgs e)
        {
            if (!isLoadedState && !m_mainWin.IsChanged)
            {
                m_mainWin.IsChanged = true;
            }
            this.CheckAuto.IsTabStop = true;
            this.CheckManu.IsTabStop = false;
            this.txtMaxSpace.IsEnabled = false;
            this.btnSpaceAdd.IsEnabled = false;
            this.btnSpaceSubtract.IsEnabled = false;
            this.AutoAdjust.Foreground = System.Windows.Media.Brushes.Black;
        }

        /// <summary>
        /// 用方向键在两个RadioButton之间切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRadioButtonKeyDown(object sender, KeyEventArgs e)
        {
            RadioButton target = sender as RadioButton;

            // Left or Up selects manual, and Right or Down selects automatic. The key is marked
            // handled even when the choice is already at that end, so the default arrow handling
            // does not run.
            if (e.Key == Key.Left || e.Key == Key.Up)
            {
                if (target == CheckAuto)
                {
                    CheckManu.IsChecked = true;
                    Keyboard.Focus(CheckManu);
                }

                e.Handled = true;
            }
            else if (e.Key == Key.Right || e.Key == Key.Down)
            {
                if (target == CheckManu)
                {
                    CheckAuto.IsChecked = true;
                    Keyboard.Focus(CheckAuto);
                }

                e.Handled = true;
            }
        }

        private void OnCheckSettingTrastion(object sender, RoutedEventArgs e)
        {
            if (!isLoadedState && !m_mainWin.IsChanged)
            {
                m_mainWin.IsChanged = true;
            }
            // When checked, all transitions are previewed with the drop-down disabled; when
            // unchecked, the drop-down is re-enabled and the selected transition is previewed.
            if (true == this.IsSettingTration.IsChecked)
            {
                this.TrastionPullDownMenu.IsEnabled = false;
                SetAutoTransition();
            }
            else
            {
                this.TrastionPullDownMenu.IsEnabled = true;
                this.PreviewSelectTransition();
            }
            WriteLog("OnLoad");
        }

        #region Select Datas

        /// <summary>
        /// Returns the seconds per picture, which On_TextChanged keeps in step with the text box;
        /// on an exception the registry value in tempShowPicSpanTime is returned instead.
        /// </summary>
        public uint GetShowPicSpan()
        {

            WriteLog("GetShowPicSpan");
            try
            {
                //判断数据是否为空
                if (string.IsNullOrEmpty(this.txtMaxSpace.Text))
                {
                    try
                    {
                        this.m_showPicSpanTime = System.Convert.ToUInt32(this.txtMaxSpace.Text);
                    }
                    catch
                    {
                        this.m_showPicSpanTime = 3u;
                    }
                }

                //获取DockPanle对应后屏显时间
                return this.m_showPicSpanTime;
            }
            catch
            {
                return this.tempShowPicSpanTime;//Default time
            }
        }

        public void SetShowPicSpan(uint showPicSpan)
        {
            m_showPicSpanTime = showPicSpan;
            WriteLog("SetShowPicSpan");
        }

        public uint GetTransitionCurIndex()
        {
            WriteLog("GetTransitionCurIndex");
            // SelectedIndex is -1 when nothing is selected, and the cached index is returned then.
            if (this.TrastionPullDownMenu.SelectedIndex != -1)
            {
                m_nTransitionIndex = this.TrastionPullDownMenu.SelectedIndex;
            }
            return (uint)m_nTransitionIndex;

        }
        public void SetTransitionCurIndex(uint transitionIndex)
        {
            m_nTransitionIndex = (int)transitionIndex;
            WriteLog("transitionIndex");
        }



        public bool GetAutoAdjustFlag()
        {

            // Reads the radio buttons rather than the cache, so the result reflects the page as it
            // is now: manual unchecked means automatic.
            if (this.CheckManu.IsChecked == true)
            {
                m_autoAdjust = false;
            }
            else
            {
                m_autoAdjust = true;
            }
            WriteLog("GetAutoAdjustFlag");
            return m_autoAdjust;
        }

        public void SetAutoAdjustFlag(bool autoAdjustFlag)
        {
            WriteLog("SetAutoAdjustFlag");
            m_autoAdjust = autoAdjustFlag;
        }

        public bool GetRandomtransitionUseCase()
        {
            // Reads the check box and refreshes the cache, like GetAutoAdjustFlag.
            if (true == this.IsSettingTration.IsChecked)
            {
                m_randomtransitionUseCase = true;
            }
            else
            {
                m_randomtransitionUseCase = false;
            }
            WriteLog("GetRandomtransitionUseCase");
            return m_randomtransitionUseCase;
        }

        public void SetRandomtransitionUseCase(bool randomtransitionUseCase)
        {
            WriteLog("SetRandomtransitionUseCase");
            m_randomtransitionUseCase = randomtransitionUseCase;
        }

        /// <summary>
        /// OnLoad copies the names into the drop-down only on its first run, so the list must be
        /// set before the page first loads. A later call changes what the previews play, but not
        /// the names shown.
        /// </summary>
        public void SetTransitionList(ObservableCollection<SlideShowData> transitionList)
        {
            this.slideShowTransitionList = transitionList;
        }

        #endregion

        #region PlayMovie
        /// <summary>
        /// 画面切换选中空格图片更改状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTransitionSelectChanged(object sender,
                                     System.Windows.Controls.SelectionChangedEventArgs e)
        {

            // Ignores the selection raised while OnLoad fills and preselects the list.
            if (initTransitionList)
            {
                return;
            };

            if (!isLoadedState && !m_mainWin.IsChanged)
            {
                m_mainWin.IsChanged = true;
            }

            this.PreviewSelectTransition();

        }


        /// <summary>
        /// Plays the selected transition in a fresh host window, looped.
        /// </summary>
        private void PreviewSelectTransition()
        {
            //播放动画

            if (initTransitionList)
            {
                return;
            }

            // A SelectedIndex of -1 makes the list indexer below throw, which ends in the catch
            // and an error box.
            m_nTransitionIndex = this.TrastionPullDownMenu.SelectedIndex;

            int movieWidth = (int)showMovieArea.ActualWidth;
            int movieHeight = (int)showMovieArea.ActualHeight;
            Point position = showMovieArea.TranslatePoint(new Point(0, 0), this.Parent as Page);
            // The host is sized and placed from the area's current layout, relative to the parent
            // page, and replaces the previous child of showMovieArea.
            host = new CPreviewHwndHost((int)position.X, (int)position.Y, movieWidth, movieHeight);
            showMovieArea.Child = host;
            host.SetManagedClass(m_pPlayer);
            host.SetWindowToHandler();

            try
            {
                if (m_pPlayer != null)
                {
                    m_pPlayer.Stop();
                    // Each step returns a success flag. If any step fails, the player stays
                    // stopped and m_bOpen keeps its previous value.
                    if (true == m_pPlayer.CreateTimeline())
                    {
                        if (true == m_pPlayer.OpenMediaFile(slideShowTransitionList[m_nTransitionIndex].TransitionFilePath))
                        {
                            if (true == m_pPlayer.CreateMediaSourceByDivision(0L, (long)m_pPlayer.GetFrameNum()))
                            {
                                m_pPlayer.SetPreviewRect((int)position.X, (int)position.Y, movieWidth, movieHeight);
                                m_pPlayer.StartPlay();
                                m_pPlayer.Seek(0);
                                m_pPlayer.Play();
                                m_pPlayer.SetLoop(true);
                                m_bOpen = true;
                            }
                        }
                    }
                }
            }
            catch
            {
                int nErrorType = 0;
                int nErrorSource = 0;

                if (m_pPlayer != null)
                {
                    m_pPlayer.GetLastError(ref nErrorSource, ref nErrorType);
                    ShowExceptionErrorMessage(nErrorSource, nErrorType);
                }
            }
        }

        /// <summary>
        /// Opens every transition file on one timeline after a single CreateTimeline call and plays
        /// the result, looped, in a fresh host window.
        /// </summary>
        private void SetAutoTransition()
        {
            //播放动画

            if (initTransitionList)
            {
                return;
            }
            int movieWidth = (int)showMovieArea.ActualWidth;
            int movieHeight = (int)showMovieArea.ActualHeight;
            Point position = showMovieArea.TranslatePoint(new Point(0, 0), this.Parent as Page);
            host = new CPreviewHwndHost((int)position.X, (int)position.Y, movieWidth, movieHeight);
            showMovieArea.Child = host;
            host.SetManagedClass(m_pPlayer);
            host.SetWindowToHandler();

            try
            {
                if (m_pPlayer != null)
                {
                    m_pPlayer.Stop();
                    if (true == m_pPlayer.CreateTimeline())
                    {
                        // Set when any file opens and its media source is created. A later failure
                        // does not clear it, so playback starts if at least one transition loaded;
                        // an empty list leaves it false.
                        bool canPlay = false;
                        for (int slideShowTransitionCount = 0; slideShowTransitionCount < slideShowTransitionList.Count; slideShowTransitionCount++)
                        {

                            if (true == m_pPlayer.OpenMediaFile(slideShowTransitionList[slideShowTransitionCount].TransitionFilePath))
                            {
                                if (true == m_pPlayer.CreateMediaSourceByDivision(0L, (long)m_pPlayer.GetFrameNum()))
                                {
                                    canPlay = true;
                                }
                            }
                        }
                        if (canPlay)
                        {
                            m_pPlayer.SetPreviewRect((int)position.X, (int)position.Y, movieWidth, movieHeight);
                            m_pPlayer.StartPlay();
                            m_pPlayer.Seek(0);
                            m_pPlayer.Play();
                            m_pPlayer.SetLoop(true);
                            m_bOpen = true;
                        }

                    }
                }
            }
            catch
            {
                int nErrorType = 0;
                int nErrorSource = 0;

                if (m_pPlayer != null)
                {
                    m_pPlayer.GetLastError(ref nErrorSource, ref nErrorType);
                    ShowExceptionErrorMessage(nErrorSource, nErrorType);
                }
            }

        }
        #endregion

        #region Event Hanlder

        /// <summary>
        /// Handle Got focus event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGotFocus(object sender, EventArgs e)
        {
            // Selects the whole value so the next key typed replaces it.
            txtMaxSpace.SelectAll();
        }
        /// <summary>
        /// Handle Mouse Right Button UP event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseRightButtonUp(object sender, MouseEventArgs e)
        {
            //Disable Mouse Right Button
            txtMaxSpace.ContextMenu = new ContextMenu();
            // Replaces the text box's context menu with an empty hidden one, so a right click
            // opens no menu.
            txtMaxSpace.ContextMenu.Visibility = Visibility.Hidden;
        }
        #endregion

        #region ---event handler


        /// <summary>
        /// 验证输入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_TextChanged(object sender, RoutedEventArgs e)
        {
            // Any edit after the first load marks the main window as changed, even one that is
            // reverted below.
            if (!isLoadedState && !m_mainWin.IsChanged)
            {
                m_mainWin.IsChanged = true;
            }
            TextBox target = sender as TextBox;

            String keyValue = target.Text;

            int tempValue;
            // When parsing fails, tempValue is 0. Text that does not parse and holds no space is
            // then reverted to the last accepted value: "5a" or an empty box gives back "3" when
            // m_showPicSpanTime is 3.
            if (!Int32.TryParse(target.Text, out tempValue) && tempValue >= 0 && target.Text.IndexOf(' ') < 0)
            {
                target.Text = Convert.ToString(this.m_showPicSpanTime);
                return;
            }

            if (false == string.IsNullOrEmpty(keyValue))
            {
                // Rejects text outside characterRegex or a number above maxShowPicSpan; with limit
                // 99, "100" reverts to the stored value.
                if (false == characterRegex.IsMatch(keyValue) || tempValue > maxShowPicSpan)
                {
                    target.Text = Convert.ToString(this.m_showPicSpanTime);
                    return;
                }
                // With two or more characters, a leading zero keeps only the second character, so
                // "07" becomes "7" before it is stored.
                if (target.Text.Length > 1)
                {
                    if (target.Text.Substring(0, 1) == "0")
                    {
                        target.Text = target.Text.Substring(1, 1);
                    }
                    try
                    {
                        this.m_showPicSpanTime = System.Convert.ToUInt32(target.Text);
                    }
                    catch
                    {
                        this.m_showPicSpanTime = 3u;
                    }
                }
                else if (target.Text == "0")
                {
                    // A lone 0 is raised to 1, the smallest value the step buttons allow.
                    target.Text = "1";
                    try
                    {
                        this.m_showPicSpanTime = System.Convert.ToUInt32(target.Text);
                    }
                    catch
                    {
                        this.m_showPicSpanTime = 3u;
                    }
                }


                // Re-reads the text into m_showPicSpanTime and puts the caret after the digits,
                // choosing by the stored value: 12 puts it at 2, and 7 puts it at 1.
                if (m_showPicSpanTime > NUMBER_9)
                {
                    try
                    {
                        this.m_showPicSpanTime = System.Convert.ToUInt32(target.Text);

                        this.txtMaxSpace.SelectionStart = 2;

                    }
                    catch
                    {
                        this.m_showPicSpanTime = 3u;
                    }
                }
                else
                {
                    try
                    {
                        this.m_showPicSpanTime = System.Convert.ToUInt32(target.Text);

                        this.txtMaxSpace.SelectionStart = 1;

                    }
                    catch
                    {
                        this.m_showPicSpanTime = 3u;
                    }
                }
            }
            else
            {
                // An empty box is refilled with 1 and selected, so the next key replaces it.
                target.Text = "1";
                this.txtMaxSpace.Focusable = true;
                this.txtMaxSpace.SelectAll();
            }
        }

        #endregion
    }
}
