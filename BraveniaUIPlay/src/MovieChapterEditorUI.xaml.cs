/*
 * Lets the user preview one chapter of a media file and pick a frame as that chapter's thumbnail.
 * When the window loads, it locks its controls and starts a one-shot form timer. On that timer's
 * tick it hosts the native preview window, builds a one-cut playlist from the chapter's start and
 * end frames, starts the player, and works out the rates that turn slider values into source
 * frames and into milliseconds. The player reports back through PlayStatusCallbackFunc, which
 * moves progress, end, error and power-manager notices onto the dispatcher. The buttons and the
 * slider drive play, pause, reverse, forward, frame stepping and seeking, and the PlayType and
 * ProgressType setters refresh the icons and the enable states of the buttons. OK writes the
 * chosen frame back to the chapter, and Unloaded restores the file's duration, disposes the
 * timers, closes the player and saves the window size.
 */
#region using..

using System;
using System.Collections.ObjectModel;
using System.Timers;
using System.Resources;
using System.Collections;

// Frameworks Reference.
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

using Forms = System.Windows.Forms;
using Threading = System.Threading;

using Temujin.Model;
using Bravenia.Model;
using Bravenia.Logic.Player;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;

#endregion using..

namespace Bravenia.UI.Play
{
    /// <summary>
    /// "MovieChapterEditorUI.xaml" Code-behind.
    /// </summary>
    public partial class MovieChapterEditorUI : Window
    {

        #region Fields..
        /// <summary>
        /// OnLoaded starts a form timer with this interval, and media setup runs only on its first
        /// tick, after the Loaded handler has returned.
        /// </summary>
        private const int INITIALIZING_MEDIA_TIMER_INTERVAL = 250;
        /// <summary>
        /// Gap between an end notice during forward-moving play and the simulated stop that rewinds
        /// to the start; for this long the slider stays at its maximum.
        /// </summary>
        private const int PLAY_COMPLETE_TIMER_INTERVAL = 50;

        /// <summary>
        /// Message ids the player passes as msgid to PlayStatusCallbackFunc; only the switch there
        /// gives them meaning, and the notify, started, seek, jump and resume cases do nothing.
        /// </summary>
        private const uint CALLBACK_MSGID_NOTIFY = 528;
        private const uint CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_END = 1127;
        private const uint CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_SEEK = 1128;
        private const uint CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_ERROR = 1129;
        private const uint CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_STARTED = 1125;
        private const uint CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_PROGRESS = 1126;
        private const uint CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_INITIALIZED = 1124;
        private const uint CALLBACK_MSGID_POWER_MANAGER_PAUSE = 1135;
        private const uint CALLBACK_MSGID_POWER_MANAGER_STOP_CURRENT = 1132;
        private const uint CALLBACK_MSGID_POWER_MANAGER_STOP_APPLICATION = 1133;
        private const uint CALLBACK_MSGID_POWER_MANAGER_RESUME_APPLICATION = 1134;
        private const uint CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_JUMP = 70;
        private const int PLAYAREA_RESIZE = 5;
        /// <summary>
        /// Both arguments are strings, so the D specifier has no effect and the text is just the
        /// two times joined, e.g. "00:01:05 / 00:04:30".
        /// </summary>
        private const string PLAY_TIME_FORMAT = "{0:D} / {1:D}";

        private const string CHAPTER_EDITOR_HELP_ID = "001";
        /// <summary>
        /// Keys passed to the string loader in LoadResource; only the name and time formats get
        /// built-in defaults when a lookup is empty or throws.
        /// </summary>
        private const string MOVIE_NAME_ID = "Scr-PE_CT-2";
        private const string MOVIE_TIME_ID = "Scr-PE_CT-4";
        private const string DVDBDMV_END_FRAME_ERROR_MSG_ID = "PE_TC_Err_End-Frame";
        private const string COMMON_TITLE_ID = "DISC_COMMON_PROGRAM_NAME";
        private const string PLAY_TOOLTIP_ID = "Scr-PE_CT-7-TIP-1";
        private const string PAUSE_TOOLTIP_ID = "Scr-PE_CT-7-TIP-2";

        /// <summary>
        /// Value names under which WrWindowPostion saves, and ReWindowPosition restores, the window
        /// size and maximized flag through m_register; "1" marks maximized, and the non-maximized
        /// branch writes 0.
        /// </summary>
        private const string REG_WIDTH = "Width";
        private const string REG_HEIGHT = "Height";
        private const string REG_MAXSTATE = "MaxState";
        private const string REG_MAXSTATE_VAL = "1";

        /// <summary>
        /// Fallback for m_frameAsTimeRate, the milliseconds of duration per source frame, used by
        /// the catch around that division.
        /// </summary>
        private const double FRAME_AS_TIME_DEFAULT = 29.97;
        /// <summary>
        /// Time strings subtract value % 1000 to drop the millisecond part, e.g. 65432 ms becomes
        /// 65000 ms and is shown as 00:01:05.
        /// </summary>
        private const long MISEC_TO_SEC = 1000;
        /// <summary>
        /// Added to m_perFrameRealVal only when one source-frame step is larger than one slider
        /// unit.
        /// </summary>
        private const double PAL_REVISE_VAL = 0.001075;
        /// <summary>
        /// While the slider thumb is dragged, DragTimerTicked re-seeks to the thumb position at
        /// this interval in milliseconds.
        /// </summary>
        private const int DRAG_TIMER_INTERVAL = 100;
        /// <summary>
        /// Milliseconds the UI thread sleeps between Play and Pause on the first initialized
        /// notice.
        /// </summary>
        private const int INI_RELEASE_TIME = 30;
        /// <summary>
        /// After a reverse or forward click, every callback message is dropped for this many
        /// milliseconds, until FlagMsgTimerTicked clears m_isMsgFlagged.
        /// </summary>
        private const int FLAG_MSG_TIME_INTERVAL = 70;

        /// <summary>
        /// Mode shown by the play icons; this class assigns only BPlay, BPause, BRewPlay and
        /// BFfdPlay, and the frame-play values appear only in comparisons and in the icon switch's
        /// default case.
        /// </summary>
        private enum ActionState { BPlay = 1, BPause, BRewPlay, BFfdPlay, BRewFramePlay, BFfdFramePlay }
        /// <summary>
        /// Where the slider sits: BBegin at 0, BEnd at Maximum, BProgress in between; the
        /// ProgressType setter turns it into enable states for the step and direction buttons.
        /// </summary>
        private enum PlayProgressState { BBegin = 1, BProgress, BEnd }
        /// <summary>
        /// Stored in m_errorType by ShowErrorMsg; PlayFailed and MediaFileNotExit keep
        /// SetOKButtonState from enabling OK again.
        /// </summary>
        private enum ErrorState { Normal = 1, PlayFailed, UnKnownError, DVDBDMVEndFrameErrorMsg, MediaFileNotExit }

        /// <summary>
        /// Parameterless delegate used to hand anonymous blocks to Dispatcher.BeginInvoke and
        /// Invoke.
        /// </summary>
        private delegate void AnonymousDel();
        /// <summary>
        /// These two let ShowErrorMsg and SimulateStopbtn_Click call themselves again through
        /// Dispatcher.Invoke when they run off the UI thread.
        /// </summary>
        private delegate void ShowErrorMsgDel(ErrorState errorType);
        private delegate void SimulateStopbtn_ClickDel();

        /// <summary>
        /// Static, so one command object is shared by every instance of this window.
        /// </summary>
        public static RoutedCommand m_HelpAccessKey = new RoutedCommand();
        public static RoutedCommand m_EscAccessKey = new RoutedCommand();

        /// <summary>
        /// Set by SetLogicInterface; the play helpers check it for null, but InitializeMediaState
        /// and SetUIStateAsPlayError call it directly, so SetLogicInterface must run before the
        /// window loads.
        /// </summary>
        private PlayerWrapper m_playController;
        /// <summary>
        /// Holds the native preview window inside PlayAreabdr; it is created in
        /// InitializePlayAreaState and disposed in OnUnLoaded.
        /// </summary>
        private CPreviewHwndHost m_playWinHost;

        /// <summary>
        /// The constructor makes this the same object as m_mediaFilePropertyOrg, so the Duration
        /// scaling in InitializeMediaState changes the caller's object until OnUnLoaded puts it
        /// back.
        /// </summary>
        private MediaFileProperty m_mediaFileProperty = new MediaFileProperty();
        private MediaFileProperty m_mediaFilePropertyOrg = null;
        /// <summary>
        /// Whole-file duration saved before scaling; 0 means it was never captured, and OnUnLoaded
        /// then restores nothing.
        /// </summary>
        private long m_mediaFileDurationOrg = 0L;
        /// <summary>
        /// Chapter passed in; when its EndPosition is above 0 it supplies the cut range and
        /// receives the thumbnail, otherwise the ChapterList entry whose ID equals m_chapterID
        /// does.
        /// </summary>
        private Chapter m_chapterOrg = null;
        /// <summary>
        /// Source frame where the chapter starts; OKbtn_Click adds it to the scaled slider value to
        /// get the absolute thumbnail frame.
        /// </summary>
        private long m_chapterStartPos = 0;
        private int m_chapterID = -1;
        /// <summary>
        /// Index in ChapterList of the entry matched by ID; it stays 0 when the list has one entry
        /// or when no ID matches.
        /// </summary>
        private int m_index = 0;
        /// <summary>
        /// Backing fields for PlayType and ProgressType; assign through those properties so the
        /// icons and buttons refresh.
        /// </summary>
        private ActionState m_currentActionState = ActionState.BPause;
        private PlayProgressState m_currentPlayProgressState = PlayProgressState.BBegin;
        private StringLoader m_resourceLdr = new StringLoader();

        private string m_pauseTooltip = string.Empty;
        private string m_playTooltip = string.Empty;
        /// <summary>
        /// Used once: the first tick stops and disposes it.
        /// </summary>
        private Forms.Timer m_initializeMediaTimer = null;
        /// <summary>
        /// Created lazily by SetUILockState.
        /// </summary>
        private PlayUILock m_lockUI = null;
        /// <summary>
        /// Source frames per slider unit: the chapter's frame span divided by the player's frame
        /// count, e.g. 3000 / 1500 = 2.0; a slider value times this rate is a frame offset inside
        /// the chapter.
        /// </summary>
        private double m_frameConvertRate = 1.0;
        private double m_mediaFrameToTime = 0.0;
        /// <summary>
        /// A System.Timers timer, so Elapsed runs on a pool thread; SimulateStopbtn_Click moves
        /// itself to the dispatcher.
        /// </summary>
        private System.Timers.Timer m_playCompleteTimer = null;
        /// <summary>
        /// True after a progress or end notice; PlayProgresssChanged then skips seeking, so slider
        /// moves driven by the player do not turn into seeks. Frame steps clear it before changing
        /// the slider.
        /// </summary>
        private bool m_isProgressing = false;
        /// <summary>
        /// Backing field for ChapterThumbnailHasChanged; only OKbtn_Click sets it to true.
        /// </summary>
        private bool m_hasThumbnailChanged = false;
        /// <summary>
        /// Defaults that LoadResource overwrites, then restores when the lookup is empty or throws.
        /// </summary>
        private string m_movieNameFormat = "{0}";
        private string m_movieTimeFormat = "{0}:{1}:{2} / {3}:{4}:{5}";
        /// <summary>
        /// Total time text, filled after playback starts and joined with the current time in
        /// UpdatePlayTime.
        /// </summary>
        private string m_mediaTotalTime = string.Empty;
        private string m_erroMsgDVDBDMVEndFrame = string.Empty;
        private string m_commonTitle = string.Empty;
        private RegistryEditor m_register = new RegistryEditor();
        /// <summary>
        /// Lets the play, pause and seek sequence on the initialized notice run only once.
        /// </summary>
        private bool m_isFirstLoad = true;
        /// <summary>
        /// Milliseconds per source frame: the chapter duration divided by its frame span, e.g.
        /// 100000 ms / 3000 frames = 33.33.
        /// </summary>
        private double m_frameAsTimeRate = FRAME_AS_TIME_DEFAULT;
        /// <summary>
        /// Slider units per source frame (1 / m_frameConvertRate); the frame-step buttons move the
        /// slider by this much, e.g. a rate of 0.5 gives 2.0 plus PAL_REVISE_VAL.
        /// </summary>
        private double m_perFrameRealVal = 1.0;
        /// <summary>
        /// Element that had keyboard focus when the UI was first locked; it is focused again and
        /// cleared on unlock.
        /// </summary>
        private UIElement m_focusedUIElement = null;
        private DISC_FORMAT m_curDiscFormat = new DISC_FORMAT();
        /// <summary>
        /// Thumbnail offset from the chapter start in source frames, kept at 0 when the thumbnail
        /// lies before the start; it becomes the first seek target after conversion to slider
        /// units.
        /// </summary>
        private uint m_iniSeekPos = 0;
        /// <summary>
        /// PlayType at drag start; ContinueOrgPlay uses it when the drag ends.
        /// </summary>
        private ActionState m_orgActionStateBeforeDrag = ActionState.BPause;
        /// <summary>
        /// While true, PlayProgresssChanged only updates the time label and leaves seeking to the
        /// drag timer.
        /// </summary>
        private bool m_isDragging = false;
        private Forms.Timer m_dragTimer = null;
        private Forms.Timer m_flagMsgTimer = null;
        /// <summary>
        /// While true, PlayStatusCallbackFunc returns at once and ignores every message.
        /// </summary>
        private bool m_isMsgFlagged = false;
        /// <summary>
        /// Set at the start of OnUnLoaded so that ShowErrorMsg does nothing afterwards.
        /// </summary>
        private bool m_hasUnloaded = false;
        private ErrorState m_errorType = ErrorState.Normal;
        /// <summary>
        /// The first progress notice picks BBegin or BProgress from m_iniSeekPos; later notices
        /// just set BProgress.
        /// </summary>
        private bool m_notInitialized = true;
        #endregion Fields..


        #region Constructor..
        /// <summary>
        /// Initializes a new instance of the MovieChapterEditorUI class.
        /// </summary>
        public MovieChapterEditorUI(MediaFileProperty mediaPro, Chapter chapterInfo, int chapterID)
        {
            //
            // Required to initialize variables
            //
            InitializeComponent();

            // Both fields point at the caller's object; null values are caught later in
            // InitializeMediaTimerTicked, which reports an unknown error.
            m_mediaFileProperty = mediaPro;
            m_mediaFilePropertyOrg = mediaPro;
            m_chapterOrg = chapterInfo;
            m_chapterID = chapterID;

            // ReWindowPosition applies the saved size before the window is shown, and LoadResource
            // fills the strings that InitializeMediaState and ShowErrorMsg use later.
            SetPlayButtonFocus();
            ReWindowPosition();
            LoadResource();
        }
        #endregion Constructor..


        #region Methods..

        /// <summary>
        /// Set Logic Interface.
        /// </summary>
        /// <param name="playClr">Player.</param>
        /// <param name="discFormat">Disc Format.</param>
        public void SetLogicInterface(PlayerWrapper playClr, DISC_FORMAT discFormat)
        {
            // Must be called before the window loads, because OnLoaded's PowerManager call and the
            // deferred media setup both use m_playController.
            m_playController = playClr;
            m_curDiscFormat = discFormat;
        }


        /// <summary>
        /// Handles the MovieChapterEditorUI Loaded event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {

            // Puts the icons and buttons into Pause/Begin first; the remarks on InitializeUIState
            // give the required order.
            InitializeUIState();

            // Locks the controls and remembers the focused element until
            // InitializeMediaTimerTicked unlocks them.
            SetUILockState(true);

            // Holds off the screen saver and power-off; PowerManager(false) in OnUnLoaded releases
            // it.
            PowerManager(true);

            // Player and media setup wait for this timer's first tick instead of running inside
            // Loaded.
            m_initializeMediaTimer = new Forms.Timer();
            m_initializeMediaTimer.Interval = INITIALIZING_MEDIA_TIMER_INTERVAL;
            m_initializeMediaTimer.Tick += new EventHandler(InitializeMediaTimerTicked);
            m_initializeMediaTimer.Start();

            // AutoReset is false, so each end notice that sets Enabled = true gets exactly one
            // Elapsed.
            m_playCompleteTimer = new System.Timers.Timer();
            m_playCompleteTimer.Interval = PLAY_COMPLETE_TIMER_INTERVAL;
            m_playCompleteTimer.AutoReset = false;
            m_playCompleteTimer.Enabled = false;
            m_playCompleteTimer.Elapsed += new ElapsedEventHandler(PlayCompleteTimerElapsed);

            // Only ProgressBarDragStarted starts this timer; DragCompleted stops it.
            m_dragTimer = new Forms.Timer();
            m_dragTimer.Interval = DRAG_TIMER_INTERVAL;
            m_dragTimer.Tick += new EventHandler(DragTimerTicked);

            // Started by the reverse and forward clicks; it ends the window in which messages are
            // ignored.
            m_flagMsgTimer = new Forms.Timer();
            m_flagMsgTimer.Interval = FLAG_MSG_TIME_INTERVAL;
            m_flagMsgTimer.Tick += new EventHandler(FlagMsgTimerTicked);
        }


        /// <summary>
        ///  Handles the MovieChapterEditorUI UnLoaded event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void OnUnLoaded(object sender, RoutedEventArgs e)
        {
            // Set before teardown, so errors raised below, for example by Stop, show no message
            // box.
            m_hasUnloaded = true;

            // Undoes the scaling of Duration done in InitializeMediaState, so the caller's
            // property again holds the whole file's duration.
            if (m_mediaFileDurationOrg > 0)
            {
                m_mediaFilePropertyOrg.Duration = m_mediaFileDurationOrg;
            }

            // The timers are shut down before the player is stopped and closed, so their handlers
            // do not call into the player during teardown.
            if (m_playCompleteTimer != null)
            {
                m_playCompleteTimer.Enabled = false;
                m_playCompleteTimer.Dispose();
            }

            if (m_dragTimer != null)
            {
                m_dragTimer.Stop();
                m_dragTimer.Dispose();
            }

            if (m_flagMsgTimer != null)
            {
                m_flagMsgTimer.Stop();
                m_flagMsgTimer.Dispose();
            }

            // Releases the screen and power hold taken in OnLoaded.
            PowerManager(false);

            if (m_playController != null)
            {
                // Stops playback, closes the file and resets the timeline of the player that was
                // passed in.
                m_playController.Stop();
                m_playController.CloseMediaFile();
                m_playController.InitTimeLine();
            }

            if (m_playWinHost != null)
            {
                // The host is disposed after the player has closed its media.
                m_playWinHost.Dispose();
            }

            // The size is saved last; when maximized only the flag is written, so the earlier
            // normal width and height stay stored.
            WrWindowPostion();
        }


        /// <summary>
        /// Read Window Position.
        /// </summary>
        private void ReWindowPosition()
        {
            // Any read or parse failure is swallowed and the size from the markup stays.
            try
            {
                if (m_register != null)
                {
                    string widthVal = m_register.ReadValue(PelvovanProject.COMMON,
                                                    TemujinModule.ContentsEditor,
                                                    REG_WIDTH);

                    string heightVal = m_register.ReadValue(PelvovanProject.COMMON,
                                                    TemujinModule.ContentsEditor,
                                                    REG_HEIGHT);

                    string stateVal = m_register.ReadValue(PelvovanProject.COMMON,
                                                    TemujinModule.ContentsEditor,
                                                    REG_MAXSTATE);

                    // A stored "1" maximizes and ignores the sizes; any other value, or none,
                    // applies a width or height that parses to a positive number, e.g. "800" sets
                    // Width to 800, while "0" or an empty value keeps the default.
                    if (!string.IsNullOrEmpty(stateVal))
                    {
                        if (stateVal.Equals(REG_MAXSTATE_VAL))
                        {
                            this.WindowState = WindowState.Maximized;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(widthVal) &&
                                Convert.ToDouble(widthVal) > 0.0)
                            {
                                this.Width = Convert.ToDouble(widthVal);   
                            }
                            if (!string.IsNullOrEmpty(heightVal) &&
                                Convert.ToDouble(heightVal) > 0.0)
                            {
                                this.Height = Convert.ToDouble(heightVal);                       
                            }
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(widthVal) &&
                            Convert.ToDouble(widthVal) > 0.0)
                        {
                            this.Width = Convert.ToDouble(widthVal);   
                        }
                        if (!string.IsNullOrEmpty(heightVal) &&
                            Convert.ToDouble(heightVal) > 0.0)
                        {
                            this.Height = Convert.ToDouble(heightVal);                       
                        }
                    }
                }
            }
            catch
            {
                // nothing to do.
            }
        }


        /// <summary>
        /// Handles the MovieChapterEditorUI State Changed event.
        /// </summary>
        /// <param name="o">Sender object.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void OnStateChanged(object o, EventArgs e)
        {
            // Minimizing this window also minimizes its Owner; Normal and Maximized need nothing.
            switch (this.WindowState)
            {
                case WindowState.Normal:
                case WindowState.Maximized:
                    break;
                case WindowState.Minimized:
                    {
                        Owner.WindowState = WindowState;
                    }
                    break;
                default:
                    break;
            }

        }


        /// <summary>
        /// Write Window Position.
        /// </summary>
        private void WrWindowPostion()
        {
            try
            {
                if (m_register != null)
                {
                    // When maximized only the flag is written, so the last normal size survives;
                    // otherwise the flag becomes 0 and the current Width and Height are stored.
                    if (WindowState == WindowState.Maximized)
                    {
                        m_register.WriteValue(PelvovanProject.COMMON,
                                                TemujinModule.ContentsEditor,
                                                REG_MAXSTATE,
                                                REG_MAXSTATE_VAL);
                    }
                    else
                    {
                        m_register.WriteValue(PelvovanProject.COMMON,
                                                TemujinModule.ContentsEditor,
                                                REG_MAXSTATE,
                                                0);

                        m_register.WriteValue(PelvovanProject.COMMON,
                                                TemujinModule.ContentsEditor,
                                                REG_WIDTH,
                                                Convert.ToString(this.Width));

                        m_register.WriteValue(PelvovanProject.COMMON,
                                                TemujinModule.ContentsEditor,
                                                REG_HEIGHT,
                                                Convert.ToString(this.Height));
                    }
                }
            }
            catch
            {
                // nothing to do.
            }
        }


        /// <summary>
        /// Initialize status of UI state.
        /// </summary>
        /// <remarks>
        /// Called this method when main window is start.
        /// This method declare the current button state
        /// as "BPause"("PlayType : Pause" "ProgressType : Begin").
        /// Must to adjust when this method called if re-order of the properies's call.
        /// Because ProgressType is judge the "PlayType" status.
        /// Ex. :
        ///         "InitializeUIState" -> "InitializePlayAreaState" -> "InitializeMediaState".
        ///         case:(UIElement's status)
        ///         InitializeUIState() -> PlayType=Pause LL: PlayType.Pause Progress.Begin
        ///         InitializeMediaState() ->  PlayType=Pause LL: PlayType.Pause Progress.Progress
        ///         But we need : PlayType.Pause Progress.Begin
        /// </remarks>
        private void InitializeUIState()
        {
            PlayType = ActionState.BPause;

            ProgressType = PlayProgressState.BBegin;
        }


        /// <summary>
        /// Initialize the play area's status.
        /// </summary>
        private void InitializePlayAreaState()
        {
            try
            {
                // The host starts at PlayAreabdr's origin with zero size; ResizePlayArea later
                // sets the real preview rectangle. Any failure here reaches the catch, which
                // reports an unknown error and closes the window.
                Point pos = PlayAreabdr.TranslatePoint(new Point(0, 0), (UIElement)this.Parent);

                m_playWinHost = new CPreviewHwndHost((int)pos.X, (int)pos.Y, 0, 0);
                PlayAreabdr.Child = m_playWinHost;

                // Binds the player, the native window and the callback; from here on the player's
                // notices reach PlayStatusCallbackFunc.
                m_playWinHost.SetManagedClass(m_playController);
                m_playWinHost.SetWindowToHandler();
                m_playWinHost.SetCallback(new CallbackFunc(PlayStatusCallbackFunc));
            }
            catch
            {
                ShowErrorMsg(ErrorState.UnKnownError);
            }
        }


        /// <summary>
        /// Resize play area.
        /// </summary>
        private void ResizePlayArea()
        {
            try
            {
                if (m_playController != null)
                {
                    // The border's actual size in pixels becomes the preview rectangle; it is
                    // called after the first seek on the initialized notice.
                    int iWidth = (int)PlayAreabdr.ActualWidth;
                    int iHeight = (int)PlayAreabdr.ActualHeight;

                    m_playController.SetPreviewRect(0, 0, iWidth, iHeight);
                }
            }
            catch
            {
                ShowErrorMsg(ErrorState.UnKnownError);
            }
        }


        /// <summary>
        /// Total real frame of the chapter.
        /// </summary>
        /// <param name="chapters">Chapter list.</param>
        /// <returns>Total frame value(maybe editted value).</returns>
        private double TotalRealFrame(Collection<Chapter> chapters)
        {
            // Adds EndPosition - StartPosition for chapters whose CutState is true and skips the
            // rest, e.g. [0–3000 true, 3000–5000 false, 5000–9000 true] gives 7000; an empty list,
            // or one with no cut chapters, gives 0.
            long realVal = 0;
            foreach (Chapter tempChapter in chapters)
            {
                if (tempChapter.CutState)
                {
                    realVal += tempChapter.EndPosition - tempChapter.StartPosition;
                }
            }

            return realVal;
        }


        /// <summary>
        /// Initialize the media's status.
        /// </summary>
        private void InitializeMediaState()
        {
            try
            {
                // Check media file path exists or not.
                if (!PlayManager.IsFilePathExists(m_mediaFileProperty.FileFullPath))
                {
                    // A missing file shows its message and disables the controls through
                    // SetUIStateAsPlayError; no playlist is built.
                    this.ShowErrorMsg(ErrorState.MediaFileNotExit);
                    return;
                }

                // Initialize file's name.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, 
                    new AnonymousDel(delegate()
                        {
                            // For MOVIE_ARRAYMUSIC the title is always the file name; other
                            // formats prefer the chapter's name and fall back to the file name
                            // when it is empty.
                            if (m_curDiscFormat != DISC_FORMAT.MOVIE_ARRAYMUSIC)
                            {
                                if (!string.IsNullOrEmpty(this.m_chapterOrg.Name))
                                {
                                    MovieNametxtblk.Text = string.Format(this.m_movieNameFormat, this.m_chapterOrg.Name);
                                }
                                else
                                {
                                    MovieNametxtblk.Text = string.Format(this.m_movieNameFormat, this.m_mediaFileProperty.FileName);
                                }
                            }
                            else
                            {
                                MovieNametxtblk.Text = string.Format(this.m_movieNameFormat, this.m_mediaFileProperty.FileName);
                            }
                        }
                    )
                );

                // state of the playing item.
                ArrayList playList = new ArrayList();
                // Locals for a playlist with one file and one cut; mediaFrameNum starts at 1 until
                // the player reports its frame count.
                tagPlayVideoInfo playInfo = new tagPlayVideoInfo();
                ArrayList playInfoCuts = new ArrayList();
                int chapterCounter = 0;
                long orgMediaDurationVal = m_mediaFileProperty.Duration;
                tagPlayCutInfo cutInfo = new tagPlayCutInfo();
                long changedFrameVal = 0;
                long mediaFrameNum = 1;
                try
                {
                    // An EndPosition of 0 or less means the passed chapter carries no range, so
                    // the ChapterList entry with the matching ID is used; with a single-entry list
                    // chapterCounter stays 0 and that entry is used directly.
                    if (this.m_chapterOrg.EndPosition <= 0)
                    {
                        if (m_mediaFileProperty.ChapterList.Count > 1)
                        {
                            for (; chapterCounter < m_mediaFileProperty.ChapterList.Count; chapterCounter++)
                            {
                                int tempChapterID = m_mediaFileProperty.ChapterList[chapterCounter].ID;
                                if (tempChapterID.Equals(this.m_chapterID))
                                {
                                    this.m_index = chapterCounter;
                                    break;
                                }
                            }
                        }
                        cutInfo.inPoint = ((uint)m_mediaFileProperty.ChapterList[chapterCounter].StartPosition);
                        m_chapterStartPos = m_mediaFileProperty.ChapterList[chapterCounter].StartPosition;
                        cutInfo.outPoint = ((uint)m_mediaFileProperty.ChapterList[chapterCounter].EndPosition);
                        cutInfo.state = m_mediaFileProperty.ChapterList[chapterCounter].CutState;
                        // An offset is set only when the thumbnail is not before the chapter
                        // start, e.g. start 3000 and thumbnail 3450 give m_iniSeekPos 450, while
                        // thumbnail 2900 leaves it at 0.
                        if (m_mediaFileProperty.ChapterList[chapterCounter].ThumbnailFrameNum >= m_mediaFileProperty.ChapterList[chapterCounter].StartPosition)
                        {
                            m_iniSeekPos = Convert.ToUInt32(m_mediaFileProperty.ChapterList[chapterCounter].ThumbnailFrameNum - m_mediaFileProperty.ChapterList[chapterCounter].StartPosition);
                        }
                    }
                    else if (this.m_chapterOrg.EndPosition > 0)
                    {
                        cutInfo.inPoint = ((uint)this.m_chapterOrg.StartPosition);
                        m_chapterStartPos = this.m_chapterOrg.StartPosition;
                        cutInfo.outPoint = ((uint)this.m_chapterOrg.EndPosition);
                        cutInfo.state = this.m_chapterOrg.CutState;
                        if (this.m_chapterOrg.ThumbnailFrameNum >= this.m_chapterOrg.StartPosition)
                        {
                            m_iniSeekPos = Convert.ToUInt32(this.m_chapterOrg.ThumbnailFrameNum - this.m_chapterOrg.StartPosition);
                        }
                    }
                }
                catch
                {
                    // Any exception above, in either branch, falls back to looking up the
                    // ChapterList entry by ID.
                    if (m_mediaFileProperty.ChapterList.Count > 1)
                    {
                        for (; chapterCounter < m_mediaFileProperty.ChapterList.Count; chapterCounter++)
                        {
                            if (m_mediaFileProperty.ChapterList[chapterCounter].ID.Equals(this.m_chapterID))
                            {
                                this.m_index = chapterCounter;
                                break;
                            }
                        }
                    }
                    cutInfo.inPoint = ((uint)m_mediaFileProperty.ChapterList[chapterCounter].StartPosition);
                    m_chapterStartPos = m_mediaFileProperty.ChapterList[chapterCounter].StartPosition;
                    cutInfo.outPoint = ((uint)m_mediaFileProperty.ChapterList[chapterCounter].EndPosition);
                    cutInfo.state = m_mediaFileProperty.ChapterList[chapterCounter].CutState;
                    if (m_mediaFileProperty.ChapterList[chapterCounter].ThumbnailFrameNum >= m_mediaFileProperty.ChapterList[chapterCounter].StartPosition)
                    {
                        m_iniSeekPos = Convert.ToUInt32(m_mediaFileProperty.ChapterList[chapterCounter].ThumbnailFrameNum - m_mediaFileProperty.ChapterList[chapterCounter].StartPosition);
                    }
                }

                playInfoCuts.Add(cutInfo);
                // Chapter span in source frames, e.g. in 3000 and out 6000 give 3000; it is the
                // numerator of m_frameConvertRate and the denominator of m_frameAsTimeRate.
                changedFrameVal = cutInfo.outPoint - cutInfo.inPoint;
                playInfo.cutInfo = playInfoCuts;
                playInfo.filePath = m_mediaFileProperty.FileFullPath;
                playList.Add(playInfo);

                // Saved before scaling so that OnUnLoaded can put it back.
                m_mediaFileDurationOrg = m_mediaFileProperty.Duration;
                // With several chapters, Duration is scaled to this chapter's share of the cut
                // frames, e.g. a 600000 ms file with a 3000-frame chapter out of 18000 gives
                // 100000 ms; a single chapter keeps the full duration.
                if (m_mediaFileProperty.ChapterList.Count > 1)
                {
                    double fRate = (double)(cutInfo.outPoint - cutInfo.inPoint) / this.TotalRealFrame(m_mediaFileProperty.ChapterList);
                    m_mediaFileProperty.Duration = Convert.ToInt32(orgMediaDurationVal * fRate);
                }

                // AllItemPreview loads the playlist and StartPlay begins playback; if either
                // fails, PlayFailed is shown, the controls are disabled, and the rates below keep
                // their defaults.
                if (m_playController.AllItemPreview(playList))
                {
                    if (!m_playController.StartPlay())
                    {
                        ShowErrorMsg(ErrorState.PlayFailed);
                        return;
                    }
                }
                else
                {
                    ShowErrorMsg(ErrorState.PlayFailed);
                    return;
                }

                // Built from the possibly scaled Duration, so the total shown is the chapter's
                // length.
                this.m_mediaTotalTime = GetTotalTimeStrOfMedia(m_mediaFileProperty);
                // The player's frame count becomes the slider Maximum, so slider units are the
                // player's frames.
                mediaFrameNum = m_playController.GetFrameNum();

                // "m_frameConvertRate" using as picture to preview.
                // "m_frameAsTimeRate" using as picture to time.
                try
                {
                    // Slider-to-source ratio, e.g. a 3000-frame span over a 1500-frame player
                    // count gives 2.0.
                    this.m_frameConvertRate = Convert.ToDouble(changedFrameVal) / Convert.ToDouble(mediaFrameNum);
                }
                catch
                {
                    m_frameConvertRate = 1.0;
                }
                try
                {
                    // e.g. 100000 ms over 3000 frames gives 33.33 ms per source frame.
                    this.m_frameAsTimeRate = Convert.ToDouble(m_mediaFileProperty.Duration) / Convert.ToDouble(changedFrameVal);
                }
                catch
                {
                    this.m_frameAsTimeRate = FRAME_AS_TIME_DEFAULT;
                }

                // e.g. rate 2.0 gives a step of 0.5 with no adjustment; rate 0.5 gives 2.0 +
                // 0.001075.
                this.m_perFrameRealVal = 1 / m_frameConvertRate;
                if (this.m_perFrameRealVal > 1.0)
                    this.m_perFrameRealVal += PAL_REVISE_VAL;

                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                        new AnonymousDel(delegate()
                        {
                            // The slider is touched only on the UI thread, queued at Send
                            // priority.
                            Progresssldr.Maximum = mediaFrameNum;
                        }));
                
                // Format display set to frame.
                this.m_mediaFrameToTime = PlayManager.GetDiscVideoFormatProperty(m_mediaFileProperty, mediaFrameNum);
            }
            catch
            {
                this.ShowErrorMsg(ErrorState.UnKnownError);
            }
        }


        #region Tick..
        /// <summary>
        /// Happens when the timer has elapsed.
        /// </summary>
        private void InitializeMediaTimerTicked(object sender, EventArgs e)
        {
            // Stopped and disposed first so that setup runs only once.
            m_initializeMediaTimer.Stop();
            m_initializeMediaTimer.Dispose();

            // Without a chapter or media property, the UI is unlocked so focus comes back, then
            // the unknown-error path closes the window.
            if (m_chapterOrg == null || m_mediaFilePropertyOrg == null)
            {
                SetUILockState(false);
                ShowErrorMsg(ErrorState.UnKnownError);
                return;
            }

            // Initialize player.
            InitializePlayAreaState();
            // Initialize media's information.
            InitializeMediaState();

            // Unlocks whether or not setup failed; failures have already disabled the controls or
            // closed the window.
            SetUILockState(false);
        }


        /// <summary>
        /// Happens when the timer has elapsed.
        /// </summary>
        private void DragTimerTicked(object sender, EventArgs e)
        {
            // Pumps pending messages and layout so that Progresssldr.Value matches the thumb,
            // pauses, seeks to that value, then sets ProgressType: 0 is Begin, Maximum is End,
            // anything else is Progress. DragCompleted also calls it once directly.
            Forms.Application.DoEvents();
            this.UpdateLayout();
            Pause();
            Seek(Convert.ToUInt32(this.Progresssldr.Value));
            if (Progresssldr.Value == 0)
            {
                ProgressType = PlayProgressState.BBegin;
            }
            else if (Progresssldr.Value == Progresssldr.Maximum)
            {
                ProgressType = PlayProgressState.BEnd;
            }
            else
            {
                ProgressType = PlayProgressState.BProgress;
            }
        }


        /// <summary>
        /// Happens when the timer has elapsed.
        /// </summary>
        private void FlagMsgTimerTicked(object sender, EventArgs e)
        {
            // Ends the message-ignoring window; the timer stops itself, so it fires once per
            // click.
            m_flagMsgTimer.Stop();
            m_isMsgFlagged = false;
        }


        /// <summary>
        /// Happens when the timer has elapsed.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An ElapsedEventArgs that contains the event data.</param>
        private void PlayCompleteTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a pool thread; SimulateStopbtn_Click moves to the dispatcher and resets to
            // Begin with the slider at 0.
            m_playCompleteTimer.Enabled = false;
            SimulateStopbtn_Click();
        }


        /// <summary>
        /// Play Status Callback Function, to achieve callback from the player.
        /// </summary>
        /// <param name="msgid">Notify message.</param>
        /// <param name="param1">Notify param.</param>
        /// <param name="param2">Not using yet.</param>
        /// <returns>
        /// The param value.
        /// </returns>
        private ulong PlayStatusCallbackFunc(uint msgid, ulong param1, ulong param2)
        {
            // Cleared on every message, so only progress and end notices leave it true and a later
            // slider change made by the user still seeks.
            m_isProgressing = false;

            // While the flag from a reverse or forward click is set, every message is dropped,
            // including end and error notices.
            if (m_isMsgFlagged)
                return 0;

            switch (msgid)
            {
                // param1 is a slider position; the ProgressType update is always queued, but the
                // position is applied only when not paused.
                case CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_PROGRESS:
                    {
                        m_isProgressing = true;

                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                            new AnonymousDel(delegate()
                            {
                        // The first progress notice chooses Begin or Progress from the initial
                        // seek offset; later ones move to Progress unless already there.
                        if (this.ProgressType != PlayProgressState.BProgress)
                        {
                            if (m_notInitialized == true)
                            {
                                m_notInitialized = false;
                                if (m_iniSeekPos == 0)
                                {
                                    ProgressType = PlayProgressState.BBegin;
                                }
                                else if (m_iniSeekPos > 0)
                                {
                                    ProgressType = PlayProgressState.BProgress;
                                }
                            }
                            else
                            {
                                ProgressType = PlayProgressState.BProgress;
                            }
                        }
                            }));
                        // While paused, reported positions are ignored, so the slider keeps the
                        // position the user set.
                        if (this.PlayType != ActionState.BPause)
                        {
                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                                            new AnonymousDel(delegate()
                                            {
                                                UpdatePlayProgress(param1);
                                            }));
                        }
                    }
                    break;
                case CALLBACK_MSGID_POWER_MANAGER_STOP_CURRENT:
                    {
                        SimulateStopbtn_Click();
                    }
                    break;
                // During forward-moving play the slider jumps to Maximum and the complete timer
                // rewinds about 50 ms later; in reverse or paused modes the reset happens at once.
                case CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_END:
                    {
                        if ((this.PlayType.Equals(ActionState.BPlay))
                            || (this.PlayType.Equals(ActionState.BFfdPlay))
                            || (this.PlayType.Equals(ActionState.BFfdFramePlay)))
                        {
                            m_isProgressing = true;

                            // Invoke waits until the slider is at its maximum before the timer is
                            // enabled; m_isProgressing being true keeps this change from seeking.
                            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                                new AnonymousDel(delegate()
                                {
                                    Progresssldr.Value = Progresssldr.Maximum;
                                }));

                            m_playCompleteTimer.Enabled = true;
                        }
                        else
                        {
                            SimulateStopbtn_Click();
                        }
                    }
                    break;
                case CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_ERROR:
                    {
                        // A player error disables the controls but leaves the window open.
                        ShowErrorMsg(ErrorState.PlayFailed);
                    }
                    break;
                case CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_STARTED:
                    break;
                case CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_SEEK:
                    break;
                case CALLBACK_MSGID_POWER_MANAGER_STOP_APPLICATION:
                    {
                        // Resets playback, then queues Close for the UI thread.
                        SimulateStopbtn_Click();
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                            new AnonymousDel(delegate() { Close(); }));
                    }
                    break;
                case CALLBACK_MSGID_POWER_MANAGER_PAUSE:
                    {
                        // Pauses the player, then updates the icon on the UI thread.
                        Pause();
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                            new AnonymousDel(delegate() { this.PlayType = ActionState.BPause; }));
                    }
                    break;
                case CALLBACK_MSGID_NOTIFY:
                    break;
                case CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_INITIALIZED:
                    {
                        // The preview stays muted; the block below runs synchronously on the UI
                        // thread and only on the first initialized notice.
                        this.Mute(true);
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send,
                                    new AnonymousDel(delegate()
                                    {
                                        if (m_isFirstLoad)
                                        {
                                            m_isFirstLoad = false;
                                            try
                                            {
                                                // The player briefly plays, sleeps INI_RELEASE_TIME
                                                // on the UI thread, then pauses before the first
                                                // seek.
                                                this.Play();
                                                Threading.Thread.Sleep(INI_RELEASE_TIME);
                                                this.Pause();
                                                if (this.m_frameConvertRate > 0.0)
                                                {
                                                    if (this.m_iniSeekPos > 0)
                                                    {
                                                        // Offset converted to slider units, e.g.
                                                        // m_iniSeekPos 450 with rate 2.0 gives 225; setting
                                                        // the slider also makes PlayProgresssChanged queue a
                                                        // seek to the same value.
                                                        this.Seek(Convert.ToUInt32(m_iniSeekPos / m_frameConvertRate));
                                                        this.Progresssldr.Value = Convert.ToDouble(m_iniSeekPos) / m_frameConvertRate;
                                                    }
                                                    else
                                                    {
                                                        // With no offset the state stays Begin and the label
                                                        // shows time 0.
                                                        this.ProgressType = PlayProgressState.BBegin;
                                                        this.Seek(0);
                                                        this.UpdatePlayTime(0);
                                                    }
                                                }
                                                else
                                                {
                                                    // With a rate of 0 or less no conversion is
                                                    // possible, so playback just starts at 0.
                                                    this.Seek(0);
                                                    this.UpdatePlayTime(0);
                                                }
                                                this.ResizePlayArea();
                                            }
                                            catch
                                            {
                                                ShowErrorMsg(ErrorState.UnKnownError);
                                            }
                                        }
                                    }));
                    }
                    break;
                case CALLBACK_MSGID_DRP_PREVIEW_NOTIFY_JUMP:
                    {
                    }
                    break;
                case CALLBACK_MSGID_POWER_MANAGER_RESUME_APPLICATION:
                    {
                    }
                    break;
                default:
                    {
                    }
                    break;
            }

            // Returns 0 for every message.
            return 0;
        }


        #endregion Tick..


        #region Play..
        /// <summary>
        /// Play.
        /// </summary>
        private void Play()
        {
            try
            {
                if (m_playController != null)
                {
                    // ContinuePlay resumes from the current position; Playbtn_Click calls Stop
                    // first when it needs to restart from the beginning.
                    m_playController.ContinuePlay();
                }
            }
            catch
            {
                ShowErrorMsg(ErrorState.PlayFailed);
            }
        }


        /// <summary>
        /// Continue Origin Play Effect.
        /// </summary>
        /// <param name="orgPlayType">Original PlayType.</param>
        private void ContinueOrgPlay(ActionState orgPlayType)
        {
            // After a drag, modes that were moving pause; if the drag ended at End the player
            // rewinds to the start and stays paused, otherwise normal play resumes even if reverse
            // or forward was active before. Pause stays paused, and frame-play modes do nothing.
            switch (orgPlayType)
            {
                case ActionState.BPlay:
                case ActionState.BRewPlay:
                case ActionState.BFfdPlay:
                    {
                        Pause();

                        if (ProgressType == PlayProgressState.BEnd)
                        {
                            PlayType = ActionState.BPause;
                            Seek(0);
                            Progresssldr.Value = 0;
                            ProgressType = PlayProgressState.BBegin;
                        }
                        else
                        {
                            PlayType = ActionState.BPlay;
                            Play();
                        }
                        SetPlayButtonFocus();
                    }
                    break;
                case ActionState.BPause:
                    {
                        Pause();
                        SetPlayButtonFocus();
                    }
                    break;
                case ActionState.BRewFramePlay:
                case ActionState.BFfdFramePlay:
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Seek.
        /// </summary>
        /// <param name="pos">Current position.</param>
        private void Seek(uint pos)
        {
            try
            {
                if (m_playController != null)
                {
                    // Callers pass slider values, so pos is in the player's frame units.
                    m_playController.Seek(pos);
                }
            }
            catch
            {
                ShowErrorMsg(ErrorState.PlayFailed);
            }
        }

        /// <summary>
        /// Pause.
        /// </summary>
        private void Pause()
        {
            try
            {
                if (m_playController != null)
                {
                    // Failures here go through the unknown-error path, which closes the window.
                    m_playController.Pause();
                }
            }
            catch
            {
                ShowErrorMsg(ErrorState.UnKnownError);
            }
        }


        /// <summary>
        /// Stop.
        /// </summary>
        private void Stop()
        {
            try
            {
                if (m_playController != null)
                {
                    // Pauses and rewinds but keeps the media open; the player's own Stop is called
                    // only in OnUnLoaded.
                    m_playController.Pause();
                    m_playController.Seek(0);
                }
            }
            catch
            {
                ShowErrorMsg(ErrorState.UnKnownError);
            }
        }


        /// <summary>
        /// Rew Play.
        /// </summary>
        private void RewPlay()
        {
            try
            {
                if (m_playController != null)
                {
                    // Callers pause before starting reverse or forward.
                    m_playController.Reverse();
                }
            }
            catch
            {
                ShowErrorMsg(ErrorState.PlayFailed);
            }
        }


        /// <summary>
        /// Ffd Play.
        /// </summary>
        private void FfdPlay()
        {
            try
            {
                if (m_playController != null)
                {
                    m_playController.Forward();
                }
            }
            catch
            {
                ShowErrorMsg(ErrorState.PlayFailed);
            }
        }


        /// <summary>
        /// Mute.
        /// </summary>
        /// <param name="bMute">Mute states.</param>
        private void Mute(bool bMute)
        {
            try
            {
                if (m_playController != null)
                {
                    // In this class it is called only with true, on the initialized notice.
                    m_playController.SetMute(bMute);
                }
            }
            catch
            {
                ShowErrorMsg(ErrorState.PlayFailed);
            }
        }


        /// <summary>
        /// keep screen saver or power off.
        /// </summary>
        /// <param name="bStart">If true, then keeping screen.</param>
        private void PowerManager(bool bStart)
        {
            // Failures are ignored so that load and unload carry on.
            try
            {
                if (m_playController != null)
                {
                    if (bStart)
                    {
                        m_playController.StartPowerManager();
                        m_playController.PreventScreen();
                    }
                    else
                    {
                        m_playController.AllowScreen();
                        m_playController.StopPowerManager();
                    }
                }
            }
            catch
            { 
                // nothing to do.
            }
        }
        #endregion Play..


        #region MessageBox..
        /// <summary>
        /// Show error message box according to the error type.
        /// </summary>
        /// <param name="errorType">Error type.</param>
        private void ShowErrorMsg(ErrorState errorType)
        {
            // After unload, no error is shown.
            if (m_hasUnloaded)
                return;

            // Stored before any move to the UI thread, so SetOKButtonState sees it while the
            // controls are being disabled.
            m_errorType = errorType;

            // Off the UI thread it calls itself through a synchronous Invoke with the same error.
            if (this.Dispatcher.CheckAccess())
            {
                switch (errorType)
                {
                    case ErrorState.PlayFailed:
                        {
                            // Play failures and missing files unlock the UI, show the message and
                            // disable the controls; the window stays open so it can be cancelled.
                            this.SetUILockState(false);
                            PlayManager.ShowMessageErrorInfoForPlaylist();
                            this.SetUIStateAsPlayError();
                        }
                        break;
                    case ErrorState.MediaFileNotExit:
                        {
                            this.SetUILockState(false);
                            PlayManager.ShowMessageSomeFileNotExitErrorInfoForPlaylist();
                            this.SetUIStateAsPlayError();
                        }
                        break;
                    case ErrorState.UnKnownError:
                        {
                            // An unknown error shows its message and closes the window.
                            PlayManager.ShowMessageErrorInfoForUnknown();
                            this.Close();
                        }
                        break;
                    case ErrorState.DVDBDMVEndFrameErrorMsg:
                        {
                            // The end-frame message only informs the user; OK simply does nothing.
                            MessageBox.Show(this, m_erroMsgDVDBDMVEndFrame, m_commonTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new ShowErrorMsgDel(ShowErrorMsg), m_errorType);
            }
        }
        #endregion MessageBox..


        #region UI..
        /// <summary>
        /// Load Resource.
        /// </summary>
        /// <remarks>
        /// If reseouce's values are null, then using default data.
        /// </remarks>
        private void LoadResource()
        {
            try
            {
                if (m_resourceLdr != null)
                {
                    // Only the two format strings get defaults; the tooltip, error and title
                    // strings keep whatever the loader returns.
                    m_movieNameFormat = m_resourceLdr.GetString(MOVIE_NAME_ID);
                    m_movieTimeFormat = m_resourceLdr.GetString(MOVIE_TIME_ID);
                    m_erroMsgDVDBDMVEndFrame = m_resourceLdr.GetString(DVDBDMV_END_FRAME_ERROR_MSG_ID);
                    m_commonTitle = m_resourceLdr.GetString(COMMON_TITLE_ID);
                    m_playTooltip = m_resourceLdr.GetString(PLAY_TOOLTIP_ID);
                    m_pauseTooltip = m_resourceLdr.GetString(PAUSE_TOOLTIP_ID);
                    if (string.IsNullOrEmpty(m_movieNameFormat))
                    {
                        m_movieNameFormat = "{0}";
                    }
                    if (string.IsNullOrEmpty(m_movieTimeFormat))
                    {
                        m_movieTimeFormat = "{0}:{1}:{2} / {3}:{4}:{5}";
                    }
                }
            }
            catch
            {
                m_movieNameFormat = "{0}";
                m_movieTimeFormat = "{0}:{1}:{2} / {3}:{4}:{5}";
            }
        }


        /// <summary>
        /// Playbtn Click, change current action state.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void Playbtn_Click(object sender, RoutedEventArgs e)
        {
            // Toggles between play and pause; from any other mode it switches to normal play.
            if (this.PlayType.Equals(ActionState.BPlay))
            {
                this.PlayType = ActionState.BPause;
                this.Pause();
            }
            else
            {
                // Reverse or forward is paused before switching, so the player leaves that mode.
                if ((PlayType.Equals(ActionState.BFfdPlay))
                    || PlayType.Equals(ActionState.BRewPlay))
                {
                    Pause();
                }
                PlayType = ActionState.BPlay;
                // At the end, Stop rewinds to 0 so playback starts over; ProgressType is updated
                // by the next progress notice.
                if (ProgressType.Equals(PlayProgressState.BEnd))
                {
                    Stop();
                }
                Play();
            }
        }


        /// <summary>
        /// To simulate the effect of Stopbtn's click.
        /// This method cannot called in Execut.
        /// </summary>
        private void SimulateStopbtn_Click()
        {
            // On the UI thread it shows Pause, sets Begin, moves the slider to 0 and rewinds the
            // player; off that thread it waits on Invoke.
            if (this.Dispatcher.CheckAccess())
            {
                this.PlayType = ActionState.BPause;
                ProgressType = PlayProgressState.BBegin;
                this.Progresssldr.Value = 0;
                Stop();
            }
            else
            {
                this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, 
                    new SimulateStopbtn_ClickDel(SimulateStopbtn_Click));
            }
        }


        /// <summary>
        /// Reversebtn Click.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void Reversebtn_Click(object sender, RoutedEventArgs e)
        {
            // A repeated click in the same mode is ignored.
            if (PlayType.Equals(ActionState.BRewPlay))
            {
                e.Handled = true;
                return;
            }
            // Restarts the countdown, so messages are ignored for FLAG_MSG_TIME_INTERVAL from this
            // latest click.
            m_isMsgFlagged = false;
            m_flagMsgTimer.Stop();
            m_isMsgFlagged = true;
            m_flagMsgTimer.Start();
            PlayType = ActionState.BRewPlay;
            // Pause comes before Reverse so the player changes direction from a stop.
            Pause();
            RewPlay();
        }


        /// <summary>
        /// Forwardbtn Click.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void Forwardbtn_Click(object sender, RoutedEventArgs e)
        {
            // A repeated click in the same mode is ignored.
            if (PlayType.Equals(ActionState.BFfdPlay))
            {
                e.Handled = true;
                return;
            }
            // Same message-ignoring window as the reverse click.
            m_isMsgFlagged = false;
            m_flagMsgTimer.Stop();
            m_isMsgFlagged = true;
            m_flagMsgTimer.Start();
            PlayType = ActionState.BFfdPlay;
            Pause();
            FfdPlay();
        }
        
        
        /// <summary>
        /// PreviousFramebtn Click.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void PreviousFramebtn_Click(object sender, RoutedEventArgs e)
        {
            // Any moving mode is paused first so that the step lands on a still picture.
            if(PlayType.Equals(ActionState.BPlay) 
                || PlayType.Equals(ActionState.BRewPlay) 
                || PlayType.Equals(ActionState.BFfdPlay))
            {
                this.Pause();
                PlayType = ActionState.BPause;
            }
            // Cleared so that the slider change below seeks the player.
            m_isProgressing = false;
            // Steps back one source frame in slider units and clamps at 0, e.g. value 10 with step
            // 2.0 gives 8, and value 1.5 gives 0.
            if (Progresssldr.Value - m_perFrameRealVal > 0.0)
            {
                Progresssldr.Value -= m_perFrameRealVal;
            }
            else
            {
                Progresssldr.Value = 0.0;
            }
        }


        /// <summary>
        /// NextFramebtn Click.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void NextFramebtn_Click(object sender, RoutedEventArgs e)
        {
            // Any moving mode is paused first, as for the previous-frame step.
            if(PlayType.Equals(ActionState.BPlay) 
                || PlayType.Equals(ActionState.BRewPlay) 
                || PlayType.Equals(ActionState.BFfdPlay))
            {
                this.Pause();
                PlayType = ActionState.BPause;
            }
            m_isProgressing = false;
            // Steps forward one source frame and clamps at Maximum, e.g. value 1499 with step 2.0
            // and Maximum 1500 gives 1500.
            if (Progresssldr.Value + m_perFrameRealVal < Progresssldr.Maximum)
            {
                Progresssldr.Value += m_perFrameRealVal;
            }
            else
            {
                Progresssldr.Value = this.Progresssldr.Maximum;
            }

        }


        /// <summary>
        /// The PlayProgresssbar Value Changed event.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An RoutedPropertyChangedEventArgs(double) that contains the event data.</param>
        private void PlayProgresssChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The time label always follows the slider, even during drags and player-driven moves.
            UpdatePlayTime(this.Progresssldr.Value);

            // During a drag, DragTimerTicked does the seeking.
            if (m_isDragging == true)
                return;

            // Only changes not caused by the player seek; the seek is queued so that pending
            // layout runs first.
            if (!m_isProgressing)
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send,
                            new AnonymousDel(delegate()
                            {
                                Forms.Application.DoEvents();
                                this.UpdateLayout();
                                Seek(Convert.ToUInt32(Progresssldr.Value));
                                if (Progresssldr.Value == 0)
                                {
                                    ProgressType = PlayProgressState.BBegin;
                                }
                                else if (Progresssldr.Value == Progresssldr.Maximum)
                                {
                                    ProgressType = PlayProgressState.BEnd;
                                }
                                else
                                {
                                    ProgressType = PlayProgressState.BProgress;
                                }
                                // A manual seek during reverse or forward switches to normal play.
                                if (PlayType == ActionState.BFfdPlay || PlayType == ActionState.BRewPlay)
                                {
                                    Pause();
                                    PlayType = ActionState.BPlay;
                                    Play();
                                    SetPlayButtonFocus();
                                }
                            }));
            }
        }


        /// <summary>
        /// The Progressbar DragStarted event. 
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An DragStartedEventArgs that contains the event data.</param>
        private void ProgressBarDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            // Remembers the mode and pauses any moving mode while the thumb is held.
            m_orgActionStateBeforeDrag = PlayType;

            if (PlayType.Equals(ActionState.BPlay)
                || PlayType.Equals(ActionState.BRewPlay)
                || PlayType.Equals(ActionState.BFfdPlay))
            {
                Pause();
            }

            m_isDragging = true;
            // The timer re-seeks while the thumb moves.
            m_dragTimer.Start();
        }


        /// <summary>
        /// The Progressbar DragCompleted event. 
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An DragCompletedEventArgs that contains the event data.</param>
        private void ProgressBarDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // Stops the timer, does a last seek at the release point and restores the mode;
            // m_isDragging is cleared last, so ContinueOrgPlay's slider reset does not queue an
            // extra seek.
            m_dragTimer.Stop();

            DragTimerTicked(this, EventArgs.Empty);
            ContinueOrgPlay(m_orgActionStateBeforeDrag);

            m_isDragging = false;
        }


        /// <summary>
        /// "OKbtn" Click.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An RoutedEventArgs that contains the event data.</param>
        private void OKbtn_Click(object sender, RoutedEventArgs e)
        {
            // Slider value to absolute frame: value × m_frameConvertRate + chapter start, e.g. 225
            // × 2.0 + 3000 = 3450.
            double tempChangedVal = Progresssldr.Value;
            tempChangedVal = tempChangedVal * m_frameConvertRate;
			long resultFrame = m_chapterStartPos + Convert.ToInt32(tempChangedVal);

            // Tell other class thumbnail is changed.
            if (!DealOnFrameEnd())
                return;
            
            // Reached only when DealOnFrameEnd allows it; the public flag can be read after the
            // window closes.
            ChapterThumbnailHasChanged = true;
            // Same EndPosition test as InitializeMediaState, so the thumbnail goes to the chapter
            // whose range was previewed.
            if (this.m_chapterOrg.EndPosition <= 0)
            {
                m_mediaFilePropertyOrg.ChapterList[m_index].ThumbnailFrameNum = resultFrame;
                m_mediaFilePropertyOrg.ChapterList[m_index].IsEdited = true;
            }
            else if (this.m_chapterOrg.EndPosition > 0)
            {
                m_chapterOrg.ThumbnailFrameNum = resultFrame;
                m_chapterOrg.IsEdited = true;
            }

            this.Close();
        }


        /// <summary>
        /// Deal method when OKbtn clicked.
        /// </summary>
        /// <returns>True if meeting conditions.</returns>
        private bool DealOnFrameEnd()
        {
            bool bResult = true;
            // For DVD_VIDEO and BD_MOVIE the last slider position is refused with a message; other
            // formats accept any position, including the maximum.
            if (m_curDiscFormat == DISC_FORMAT.DVD_VIDEO || m_curDiscFormat == DISC_FORMAT.BD_MOVIE)
            {
                if (Progresssldr.Value == Progresssldr.Maximum)
                {
                    bResult = false;
                }
            }

            if (!bResult)
                ShowErrorMsg(ErrorState.DVDBDMVEndFrameErrorMsg);

            return bResult;
        }

        /// <summary>
        /// "Cancelbtn" Click.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An RoutedEventArgs that contains the event data.</param>
        private void Cancelbtn_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Move the current UI to the help file.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">An RoutedEventArgs that contains the event data.</param>
        private void Help(object sender, System.Windows.RoutedEventArgs e)
        {
        }


        /// <summary>
        /// Set UI State : lock or unlock UI-element according to the state.
        /// </summary>
        /// <param name="bLock">Lock state value.</param>
        private void SetUILockState(bool bLock)
        {
            // Set UIElement enable state.
            if (m_lockUI == null)
            {
                // Created on the first call and reused after that.
                m_lockUI = new PlayUILock(this);
            }

            if (bLock == true)
            {
                // Only the first lock records focus, so a second lock keeps the original element.
                if (m_focusedUIElement == null)
                {
                    m_focusedUIElement = Keyboard.FocusedElement as UIElement;
                }

                m_lockUI.LockPlayUI();
            }
            else
            {
                // Unlocking gives focus back once and then forgets the element.
                m_lockUI.UnLockPlayUI();
                if (m_focusedUIElement != null)
                {
                    Keyboard.Focus(m_focusedUIElement);
                    m_focusedUIElement = null;
                }
            }

        }


        /// <summary>
        /// Set focus: "Playbtn".
        /// </summary>
        private void SetPlayButtonFocus()
        {
            Playbtn.Focus();
        }


        /// <summary>
        /// Set UI state to play failed.
        /// </summary>
        private void SetUIStateAsPlayError()
        {
            // Disables the transport buttons and OK; Cancel is not touched.
            Playbtn.IsEnabled = false;
            Reversebtn.IsEnabled = false;
            Forwardbtn.IsEnabled = false;
            NextFramebtn.IsEnabled = false;
            PreviousFramebtn.IsEnabled = false;
            OKbtn.IsEnabled = false;
            m_playController.Pause();
            // The PlayType setter tries to enable OK, but m_errorType, set beforehand by
            // ShowErrorMsg, stops it.
            PlayType = ActionState.BPause;
        }


        /// <summary>
        /// Set OK button state.
        /// </summary>
        /// <param name="bEnable">If true, then start state, else lost state.</param>
        private void SetOKButtonState(bool bEnable)
        {
            // While m_errorType holds PlayFailed or MediaFileNotExit, OK keeps whatever state it
            // has, which after SetUIStateAsPlayError is disabled.
            if (this.m_errorType == ErrorState.PlayFailed
                || this.m_errorType == ErrorState.MediaFileNotExit)
            {
                return;
            }
            this.OKbtn.IsEnabled = bEnable;
        }


        /// <summary>
        /// Update play progress value.
        /// </summary>
        /// <param name="progVal">New progress value.</param>
        private void UpdatePlayProgress(ulong progVal)
        {
            // Applies a reported position only when it differs from the slider by at least
            // SmallChange, e.g. with SmallChange 1 a report of 100 against 100.4 is ignored and
            // 102 is applied.
            if (Math.Abs(progVal - Progresssldr.Value) >= Progresssldr.SmallChange)
            {
                Progresssldr.Value = (double)progVal;
            }
        }


        /// <summary>
        /// Update play time string.
        /// </summary>
        /// <param name="curProgVal">Current progress value.</param>
        private void UpdatePlayTime(double curProgVal)
        {
            // The slider value is floored to a whole unit first, so 225.9 shows the time for 225.
            int tempCurFrameVal = (int)Math.Floor(curProgVal);
            string curTime = GetTimeStrOfFrame(tempCurFrameVal);
			string totalTime = string.Format(PLAY_TIME_FORMAT, curTime, this.m_mediaTotalTime);

            if (!string.IsNullOrEmpty(totalTime)
                && !totalTime.Equals(PlayTimetxtblk.Text))
            {
                PlayTimetxtblk.Text = totalTime;
            }
        }


        /// <summary>
        /// Update play button's tooltip state.
        /// </summary>
        private void UpdatePlayButtonToolTip()
        {
            if (this.PlayType.Equals(ActionState.BPlay))
            {
                Playbtn.ToolTip = this.m_pauseTooltip;
            }
            else if (this.PlayType.Equals(ActionState.BPause))
            {
                Playbtn.ToolTip = this.m_playTooltip;
            }
        }


        /// <summary>
        /// Get Time String of frame.
        /// </summary>
        /// <param name="curFrameVal">Frame value.</param>
        /// <returns>
        /// Time string according to current frame.
        /// </returns>
        private string GetTimeStrOfFrame(int curFrameVal)
        {
            // Slider units to source frames to milliseconds, then milliseconds dropped, e.g. 225 ×
            // 2.0 = 450 frames × 33.33 = 15000 ms, shown as 00:00:15.
            double tempChangedVal = Convert.ToDouble(curFrameVal) * this.m_frameConvertRate;
            double dResult = tempChangedVal * this.m_frameAsTimeRate;

            //  remove millisecond.
            ulong ulTrans = Convert.ToUInt64(dResult);
            
            return TimeSpan.FromMilliseconds(ulTrans - (ulTrans % MISEC_TO_SEC)).ToString().Trim();
        }


        /// <summary>
        /// Get total time string of media.
        /// </summary>
        /// <param name="mediaPro">Media property.</param>
        /// <returns>
        /// Time string according to the media property.
        /// </returns>
        private string GetTotalTimeStrOfMedia(MediaFileProperty mediaPro)
        {
            TimeSpan totalTimeVal = TimeSpan.FromSeconds(0);

            try
            {
                // e.g. a Duration of 100432 ms becomes 100000 ms and is shown as 00:01:40; if
                // anything throws, 00:00:00 is shown.
                totalTimeVal = TimeSpan.FromMilliseconds(mediaPro.Duration - (mediaPro.Duration % MISEC_TO_SEC));
            }
            catch
            {
                totalTimeVal = TimeSpan.FromSeconds(0);
            }

            return totalTimeVal.ToString().Trim();
        }
        #endregion UI..

        #endregion Methods..


        #region Properties..
        /// <summary>
        /// Set true only by OKbtn_Click before Close; it stays false after Cancel or an error.
        /// </summary>
        public bool ChapterThumbnailHasChanged
        {
            get
            {
                return this.m_hasThumbnailChanged;
            }
            set
            {
                this.m_hasThumbnailChanged = value;
            }
        }


        /// <summary>
        /// The action state property of the moving.
        /// </summary>
        /// <remarks>
        /// (1)Play.
        /// (2)Pause.
        /// (3)RewPlay.
        /// (4)FfdPlay.
        /// </remarks>
        private ActionState PlayType
        {
            // Each assignment refreshes the icons and the OK state; the tooltip changes only for
            // Play and Pause, so reverse and forward keep the last one.
            set
            {
                this.m_currentActionState = value;
                FreshPlayTypeIcon();
                if (m_currentActionState.Equals(ActionState.BPause) 
                    || m_currentActionState.Equals(ActionState.BPlay))
                {
                    UpdatePlayButtonToolTip();
                }
            }
            get
            {
                return this.m_currentActionState;
            }
        }


        /// <summary>
        /// The current state of the playing.
        /// </summary>
        private PlayProgressState ProgressType
        {
            // Each assignment refreshes the enable states of the step and direction buttons.
            set
            {
                this.m_currentPlayProgressState = value;
                FreshRFPlayButtonEnableState();
            }
            get
            {
                return this.m_currentPlayProgressState;
            }
        }
        #endregion Properties..


        #region UI Effect..
        /// <summary>
        /// Exactly one of the four icons is visible; OK is enabled for Pause and for the default
        /// case, and disabled for the moving modes.
        /// </summary>
        private void FreshPlayTypeIcon()
        {
            switch (m_currentActionState)
            {
                case ActionState.BPlay:
                    {
                        BPlayimg.Visibility = Visibility.Visible;
                        BPauseimg.Visibility = Visibility.Hidden;
                        BRewimg.Visibility = Visibility.Hidden;
                        BFfdimg.Visibility = Visibility.Hidden;
                        SetOKButtonState(false);
                    }
                    break;
                case ActionState.BPause:
                    {
                        BPlayimg.Visibility = Visibility.Hidden;
                        BPauseimg.Visibility = Visibility.Visible;
                        BRewimg.Visibility = Visibility.Hidden;
                        BFfdimg.Visibility = Visibility.Hidden;
                        SetOKButtonState(true);
                    }
                    break;
                case ActionState.BRewPlay:
                    {
                        BPlayimg.Visibility = Visibility.Hidden;
                        BPauseimg.Visibility = Visibility.Hidden;
                        BRewimg.Visibility = Visibility.Visible;
                        BFfdimg.Visibility = Visibility.Hidden;
                        SetOKButtonState(false);
                    }
                    break;
                case ActionState.BFfdPlay:
                    {
                        BPlayimg.Visibility = Visibility.Hidden;
                        BPauseimg.Visibility = Visibility.Hidden;
                        BRewimg.Visibility = Visibility.Hidden;
                        BFfdimg.Visibility = Visibility.Visible;
                        SetOKButtonState(false);
                    }
                    break;
                default:
                    {
                        BPlayimg.Visibility = Visibility.Hidden;
                        BPauseimg.Visibility = Visibility.Visible;
                        BRewimg.Visibility = Visibility.Hidden;
                        BFfdimg.Visibility = Visibility.Hidden;
                        SetOKButtonState(true);
                    }
                    break;
            }

        }


        /// <summary>
        /// At Begin the backward controls are off, at End the forward controls are off, and in
        /// Progress all four are on; these settings can re-enable buttons that
        /// SetUIStateAsPlayError disabled.
        /// </summary>
        private void FreshRFPlayButtonEnableState()
        {
            switch (m_currentPlayProgressState)
            {
                case PlayProgressState.BBegin:
                    {
                        Reversebtn.IsEnabled = false;
                        PreviousFramebtn.IsEnabled = false;
                        Forwardbtn.IsEnabled = true;
                        NextFramebtn.IsEnabled = true;
                    }
                    break;
                case PlayProgressState.BProgress:
                    {
                        Reversebtn.IsEnabled = true;
                        PreviousFramebtn.IsEnabled = true;
                        Forwardbtn.IsEnabled = true;
                        NextFramebtn.IsEnabled = true;
                    }
                    break;
                case PlayProgressState.BEnd:
                    {
                        Reversebtn.IsEnabled = true;
                        PreviousFramebtn.IsEnabled = true;
                        Forwardbtn.IsEnabled = false;
                        NextFramebtn.IsEnabled = false;
                    }
                    break;
                default:
                    {
                        Reversebtn.IsEnabled = false;
                        PreviousFramebtn.IsEnabled = true;
                        Forwardbtn.IsEnabled = false;
                        NextFramebtn.IsEnabled = true;
                    }
                    break;
            }
        }
        #endregion UI Effect..


    }
}
