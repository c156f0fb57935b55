/*
 * Hosts a preview player inside playBorder, either the current project's timeline preview or an
 * MP4 file, and drives it by sending play, pause, stop, seek and fast or slow forward/backward
 * commands through PbPreviewMgr. BindingPlayer gets a command/handler pair from PbProjectMgr,
 * subscribes to the handler's start, play, end and error callbacks and starts the player at a
 * frame; RoutingRelease and ReleasePlayHandle undo this. While TimelineStatus.IsEditScence is set
 * the player is released, so each public transport method and seekbar click first goes through
 * CheckEditScence, which rebinds at the saved frame and calls the method again. The seekbar maps
 * to a frame as Value / Maximum * m_totalFrames and to elapsed time as the same fraction of
 * m_TotaTimelength. TimelineStatus.PlayStatus holds the requested status, which survives
 * rebinding, while PlayStatus holds the status last sent to the player.
 */
using System;
using Poolbar.DataSource.ProjectData;
using Poolbar.DataSource.PreviewData;
using System.Windows;
using System.Windows.Input;
using System.Windows.Baml2006;
using System.Xaml;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using PbCore;
using PbAreas;
using System.Windows.Data;

namespace Briradex.PoolBar.Area.Preview
{
	/// <summary>
	/// アプリケーション共通部分
	/// </summary>
	public partial class PlayerArea : System.Windows.Controls.UserControl, INotifyPropertyChanged, IPowerLimit
	{
        #region Fields

        private const long M_STARTPOINT = 1L;
        /// <summary>
        /// Speed factors sent with the FastForward command for fast forward and fast backward play;
        /// the sign chooses the direction.
        /// </summary>
        private const long M_FORWARD = 2L;
        private const long M_BACKWARD = -2L;

        /// <summary>
        /// Command and handler pair handed out by PbProjectMgr when a player is bound; both are
        /// non-null exactly while a player is bound, which is what HasPlayWindow and RoutingRelease
        /// test.
        /// </summary>
        private PreviewHandler m_previewHander;
        private PreviewCommand m_previewCommand;
        /// <summary>
        /// Current slow-play step: null makes the next slow press start from
        /// TimelinePreviewRate.GetCurrentRate, otherwise each press moves on to NextRate.
        /// </summary>
        private ITimelinePreviewRate m_SlowRate;
        private TimelineStatus m_TimelineStatus;
        /// <summary>
        /// Set once InitPlay binds a player, so later Loaded events do not bind again.
        /// </summary>
        private bool m_IsInit;
        /// <summary>
        /// True between the quality Changing and Changed notifications; ChangeTimelineStatus still
        /// sends commands but leaves PlayStatus untouched, so the indicator keeps its pre-change
        /// status.
        /// </summary>
        private bool m_IsPreviewQualityChanging;
        private bool m_IsLineShow;
        /// <summary>
        /// True while the seekbar thumb is dragged; slider value changes then seek directly, and
        /// player callbacks stop moving the seekbar.
        /// </summary>
        private bool m_isDrag;
        /// <summary>
        /// Reciprocal of the frame count, set in SetTimeLineSpecValue.
        /// </summary>
        private double m_MoveRate;
        /// <summary>
        /// Total length in the unit TimeStringConverter.MsecToMMSS takes; elapsed time is the
        /// seekbar fraction times this value.
        /// </summary>
        private double m_TotaTimelength;
        /// <summary>
        /// Frame count reported by the player; zero until SetTimeLineSpecValue runs, and
        /// CurrentFrame guards against that zero.
        /// </summary>
        private ulong m_totalFrames;
        /// <summary>
        /// Start frame used by InitPlay; starts at 1.0.
        /// </summary>
        private double m_currentFrame;
        private string m_TotalTime;
        private string m_PassedTime;
        /// <summary>
        /// True for timeline preview, false for playing the MP4 file in m_mp4FilePath; passed to
        /// BindingPlayer on every rebind.
        /// </summary>
        private bool m_isTimeLine;
        private string m_mp4FilePath;
        /// <summary>
        /// Key passed to WndWaitHook.GetWaitHook to pick the wait-cursor hook of the parent window.
        /// </summary>
        private string m_parentWinKey;
        /// <summary>
        /// Chooses between the main-window behaviour (context menu, quality events, start in Play)
        /// and the size-following behaviour of other windows (start in PauseSelected).
        /// </summary>
        private bool m_isPreviewMainWindow;
        /// <summary>
        /// True after a release and at start; previewHander_OnPreviewStart acts only while it is
        /// true and clears it, so only the first start after a bind is handled, and
        /// playBorder_SizeChanged also resizes only while it is true.
        /// </summary>
        private bool m_IsReleasePlay;
        private PbAreas.MoviePreviewContextMenu m_MoviePreviewContextMenu;
        /// <summary>
        /// Player window height, width and aspect, read from MoviePreviewWindow when a player binds
        /// or the size option changes, and used to size playBorder.
        /// </summary>
        private double m_PlayerHeight;
        private double m_PlayerWidth;
        private double m_PlayerAspect;
        /// <summary>
        /// Copied from MoviePreviewWindow.EnableWindowChange; when false, playBorder_SizeChanged
        /// pins playBorder to the player window size.
        /// </summary>
        private bool m_EnablePlayerChange;
        private System.Windows.Size m_ArrangeSize;
        /// <summary>
        /// Set by IPowerLimit.Stop and cleared by Play; while set, a new player start is stopped
        /// instead of resumed.
        /// </summary>
        private bool m_IsWinLock;
        /// <summary>
        /// True when a player was bound with PlayStatus.None; play and pause then only record the
        /// status, clicks do not seek, and OnPreviewStart applies the requested status once the
        /// player starts.
        /// </summary>
        private bool m_IsEditState;
        private PlayerWindType m_playerWindType;
        /// <summary>
        /// Set by ReloadTimeLinePlayer so the next OnPreviewPlay callback is swallowed and the flag
        /// cleared.
        /// </summary>
        private bool m_ChildToMainFlag;
        /// <summary>
        /// Backing field of PlayStatus: the status last commanded to the player.
        /// </summary>
        private PlayStatus m_TimelinePlayStatus = PlayStatus.PauseSelected;

        #endregion
		#region Constructors

		public PlayerArea()
		{
			// Must run first, since InitRegistEvent subscribes to TimelineSeekbar, which the XAML
			// creates.
			this.InitializeComponent();
            // Also creates TimelineStatus through its lazy getter when it sets BeforeEditFrame.
            this.InitPrivateMember();
            this.InitRegistEvent();
		}

        #endregion
        #region Methods


        /// <summary>
        /// 逆送り
        /// </summary>
        public void BackwardPreview()
        {
            // Recorded before CheckEditScence, because a rebind uses PlayStatus.None and
            // OnPreviewStart later applies this requested status to the new player.
            this.TimelineStatus.PlayStatus = PlayStatus.BackwardPlay;

            // When the player was released for editing, this rebinds and calls BackwardPreview
            // again with IsEditScence cleared, so returning here avoids running the rest twice.
            if (this.CheckEditScence(BackwardPreview))
            {
                return;
            }
            
            WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);

            // Repeated presses while already in fast backward send nothing and raise no event.
            if (PlayStatus != PlayStatus.BackwardPlay)
            {
                // ChangeTimelineStatus does not read the param for BackwardPlay; it sends
                // M_BACKWARD itself.
                this.ChangeTimelineStatus(PlayStatus.BackwardPlay, (long)M_BACKWARD);

                // Lets listeners switch the transport buttons back after leaving normal play.
                if (ButtonStatusChangeVisibile != null)
                {
                    ButtonStatusChangeVisibile(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Each press slows backward play further: entering from another status starts at the
        /// current preview rate, each later press steps to NextRate, and the speed sent is -(1 /
        /// Rate), so a Rate of 4 gives -0.25.
        /// </summary>
        public void BWSlowPreview()
        {
            this.TimelineStatus.PlayStatus = PlayStatus.BackwardSlowPlay;

            if (this.CheckEditScence(BWSlowPreview))
            {
                return;
            }
            
            WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);
            
            if (PlayStatus != PlayStatus.BackwardSlowPlay)
            {
                // Clearing SlowRate makes the rate chain restart at GetCurrentRate when coming
                // from another status.
                this.SlowRate = null;
                // Set before ChangeTimelineStatus; its same-status early return does not cover
                // slow statuses, so the command is still sent.
                PlayStatus = PlayStatus.BackwardSlowPlay;
            }

            if (null == SlowRate)
            {
                SlowRate = TimelinePreviewRate.GetCurrentRate();
            }
            else
            {
                SlowRate = SlowRate.NextRate;
            }

            // The param is not read for slow statuses; ChangeTimelineStatus recomputes the speed
            // from SlowRate.
            this.ChangeTimelineStatus(PlayStatus.BackwardSlowPlay, -(1.0 / SlowRate.Rate));

            // Unlike fast backward, this event is raised on every press.
            if (ButtonStatusChangeVisibile != null)
            {
                ButtonStatusChangeVisibile(this, new EventArgs());
            }
        }

        /// <summary>
        /// ｽﾛｰ送り
        /// </summary>
        public void FDSlowPreview()
        {
            // Recorded before CheckEditScence so a rebind started in edit state resumes in forward
            // slow play when OnPreviewStart runs.
            this.TimelineStatus.PlayStatus = PlayStatus.ForwardSlowPlay;

            if (this.CheckEditScence(FDSlowPreview))
            {
                return;
            }
            
            WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);
            
            // Coming from another status restarts the rate chain; staying in forward slow play
            // steps to the next rate, and the speed sent is 1 / Rate, e.g. 0.5 for a Rate of 2.
            if (PlayStatus != PlayStatus.ForwardSlowPlay)
            {
                this.SlowRate = null;
                PlayStatus = PlayStatus.ForwardSlowPlay;
            }

            if (null == SlowRate)
            {
                SlowRate = TimelinePreviewRate.GetCurrentRate();
            }
            else
            {
                SlowRate = SlowRate.NextRate;
            }

            this.ChangeTimelineStatus(PlayStatus.ForwardSlowPlay, 1.0 / SlowRate.Rate);

            if (ButtonStatusChangeVisibile != null)
            {
                ButtonStatusChangeVisibile(this, new EventArgs());
            }
        }

        /// <summary>
        /// 順送り
        /// </summary>
        public void ForwardPreview()
        {
            // Recorded before CheckEditScence so a rebind started in edit state resumes in fast
            // forward when the player starts.
            this.TimelineStatus.PlayStatus = PlayStatus.ForwardPlay;

            if (this.CheckEditScence(ForwardPreview))
            {
                return;
            }
            
            WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);
            
            // Repeated presses while already fast-forwarding send nothing and raise no event.
            if (PlayStatus != PlayStatus.ForwardPlay)
            {
                // The param is ignored for ForwardPlay; ChangeTimelineStatus sends M_FORWARD
                // itself.
                this.ChangeTimelineStatus(PlayStatus.ForwardPlay, (long)M_FORWARD);

                if (ButtonStatusChangeVisibile != null)
                {
                    ButtonStatusChangeVisibile(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// ﾌﾟﾚﾋﾞｭｰを一時停止
        /// </summary>
        public void PausePreview()
        {
            // Recorded first so a player rebound by CheckEditScence comes up paused when
            // OnPreviewStart applies the requested status.
            this.TimelineStatus.PlayStatus = PlayStatus.PauseSelected;

            if (this.CheckEditScence(PausePreview))
            {
                return;
            }
            
            WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);
            
            // Only a moving status is paused; from Pause, PauseSelected, End, Initialize or None
            // nothing is sent and no event is raised.
            if (m_TimelinePlayStatus == PlayStatus.Play || m_TimelinePlayStatus == PlayStatus.ForwardSlowPlay ||
                m_TimelinePlayStatus == PlayStatus.BackwardSlowPlay || m_TimelinePlayStatus == PlayStatus.ForwardPlay ||
                m_TimelinePlayStatus == PlayStatus.BackwardPlay)
            {
                // In edit state the player has not reported its start yet, so only the status is
                // recorded; OnPreviewStart applies TimelineStatus.PlayStatus once it starts.
                if (!m_IsEditState)
                {
                    ChangeTimelineStatus(PlayStatus.PauseSelected, null);
                }
                else
                {
                    PlayStatus = PlayStatus.PauseSelected;
                }

                if (ButtonStatusChangeVisibile != null)
                {
                    ButtonStatusChangeVisibile(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// ﾌﾟﾚﾋﾞｭｰを再生
        /// </summary>
        public void PlayPreview()
        {
            // Recorded first so a player rebound by CheckEditScence starts playing when
            // OnPreviewStart runs.
            this.TimelineStatus.PlayStatus = PlayStatus.Play;

            if (this.CheckEditScence(PlayPreview))
            {
                return;
            }
            
            WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);
            
            // Play starts from any of the listed statuses; when PlayStatus is already Play, None,
            // or any status not listed, nothing is sent.
            if (PlayStatus.Pause == m_TimelinePlayStatus || PlayStatus.PauseSelected == m_TimelinePlayStatus ||
                PlayStatus.End == m_TimelinePlayStatus || PlayStatus.Initialize == m_TimelinePlayStatus ||
                PlayStatus.ForwardSlowPlay == m_TimelinePlayStatus || PlayStatus.BackwardSlowPlay == m_TimelinePlayStatus ||
                PlayStatus.BackwardPlay == m_TimelinePlayStatus || PlayStatus.ForwardPlay == m_TimelinePlayStatus)
            {

                // In edit state only the status is recorded; OnPreviewStart sends the Play command
                // when the player starts.
                if (!m_IsEditState)
                {
                    ChangeTimelineStatus(PlayStatus.Play, 0);
                }
                else
                {
                    PlayStatus = PlayStatus.Play;
                }

                // Lets listeners switch the transport buttons for normal play.
                if (ButtonStatusChangeHidden != null)
                {
                    ButtonStatusChangeHidden(this, new EventArgs());
                }
            }

        }

        /// <summary>
        /// ﾌﾟﾚﾋﾞｭｰを停止
        /// </summary>
        public void StopPreview()
        {
            // Not routed through CheckEditScence, so a released player is not rebound here.
            WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);
            // Pauses first (skipped when already PauseSelected), then the End case sends
            // StopPreviewMovie and records PauseSelected as the status.
            this.ChangeTimelineStatus(PlayStatus.PauseSelected, null);
            this.ChangeTimelineStatus(PlayStatus.End, null);
            // Resets the saved frame, seekbar and elapsed time to the start so a later rebind
            // begins at frame 0.
            this.TimelineStatus.BeforeEditFrame = 0;
            this.TimelineSeekbar.CurrentSlider.Value = 0.0;
            this.PassedTime = TimeStringConverter.MsecToMMSS(0);

            if (ButtonStatusChangeVisibile != null)
            {
                ButtonStatusChangeVisibile(this, new EventArgs());
            }
        }

        /// <summary>
        /// 指定ﾌﾚｰﾑへ移動
        /// </summary>
        /// <param name="currentFrame">指定ﾌﾚｰﾑNoを指定</param>
        public void SetPlayFrame(double currentFrame)
        {
            // With a bound player the frame is sought; in edit scene there is no player, so the
            // frame is only saved for the next rebind and the seekbar and elapsed time are moved
            // by hand.
            if (!this.TimelineStatus.IsEditScence)
            {
                SeekCurrentFrame(currentFrame);
            }
            else
            {
                this.TimelineStatus.BeforeEditFrame = currentFrame;

                // For example, frame 150 of 300 on a seekbar with Maximum 600 gives a value of 300
                // and half the total length as elapsed time.
                this.TimelineSeekbar.Value = (currentFrame / this.TimelineStatus.AllFrames) * this.TimelineSeekbar.CurrentSlider.Maximum;
                this.PassedTime = TimeStringConverter.MsecToMMSS((ulong)((this.TimelineSeekbar.Value / this.TimelineSeekbar.CurrentSlider.Maximum) * m_TotaTimelength));
            }
        }

        public void SetPlayFrame(IRange iRange)
        {
            // Seeks to the middle of the range: FrameBegin 100 with FrameDuration 40 gives frame
            // 120.
            double currentFrame = iRange.FrameBegin + (iRange.FrameDuration / 2);

            // Same branching as the frame overload: seek the bound player, or only save the frame
            // and move the seekbar while in edit scene.
            if (!this.TimelineStatus.IsEditScence)
            {
                SeekCurrentFrame(currentFrame);
            }
            else
            {
                this.TimelineStatus.BeforeEditFrame = currentFrame;

                this.TimelineSeekbar.Value = (currentFrame / this.TimelineStatus.AllFrames) * this.TimelineSeekbar.CurrentSlider.Maximum;
                this.PassedTime = TimeStringConverter.MsecToMMSS((ulong)((this.TimelineSeekbar.Value / this.TimelineSeekbar.CurrentSlider.Maximum) * m_TotaTimelength));
            }
        }

        /// <summary>
        /// ﾀｲﾑﾗｲﾝﾌﾟﾚﾋﾞｭｰを解放します
        /// </summary>
        public void ReleaseTimeline()
        {
            // Marks the edit scene and releases the player; the next transport command or seekbar
            // click rebinds through CheckEditScence. Calling it again while already in edit scene
            // does nothing.
            if (!this.TimelineStatus.IsEditScence)
            {
                this.TimelineStatus.IsEditScence = true;

                RoutingRelease();
            }
        }

        /// <summary>
		/// Playerの解放処理を行います
		/// </summary>
		public void ReleasePlayHandle()
		{
			// Does nothing unless a player is bound. Unlike RoutingRelease, this also removes the
			// player from playBorder, resets the preview position and releases the preview window.
			if (null != m_previewCommand && null != m_previewHander)
			{
                // Black while no player is shown; BindingPlayCommand makes it transparent again on
                // the next bind.
                playBorder.Background = System.Windows.Media.Brushes.Black;
                if (PbProjectMgr.MoviePreviewWindow != null&&m_isPreviewMainWindow)
                {
                    // The right-click subscription exists only for the main window, matching
                    // RegistPreviewEventHander.
                    PbProjectMgr.MoviePreviewWindow.OnMouseRightClick -= MoviePreviewWindow_OnMouseRightClick;
                }
                PbPreviewMgr.ReleasePreviewStart(m_previewHander, new PreviewStartHandler(previewHander_OnPreviewStart));
                PbPreviewMgr.ReleasePreviewPlay(m_previewHander, new PreviewPlayHandler(previewHander_OnPreviewPlay));
                PbPreviewMgr.ReleasePreviewEnd(m_previewHander, new PreviewEndHandler(previewHander_OnPreviewEnd));
                PbPreviewMgr.ReleasePreviewError(m_previewHander, new PreviewErrorHandler(previewHander_OnPreviewError));

                m_previewCommand = null;
                m_previewHander = null;
                playBorder.Child = null;
                PbProjectMgr.SetPreviewPostion();
                PbProjectMgr.MoviePreviewWindow.ReleaseWindow();
                // Lets the next OnPreviewStart run its first-start handling.
                m_IsReleasePlay = true;
			}
        }

        /// <summary>
        /// ﾌﾟﾚﾋﾞｭｰを再バインディング(Mp4再生)
        /// </summary>
        /// <param name="filePath">ﾌｧｲﾙﾊﾟｽ</param>
        public void ReloadMp4Player(string filePath)
        {
            // Switches to MP4 mode and stores the path BindingPlayCommand will open.
            m_isTimeLine = false;

            m_mp4FilePath = filePath;

            RoutingRelease();

            // Keeps the wait cursor until the player reports its start or binding fails.
            WndWaitHook.GetWaitHook(m_parentWinKey).IsAwaysWait = true;

            WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);

            // Starts the new file in Play from frame 1.0.
            if (this.BindingPlayer(m_isTimeLine, PlayStatus.Play, 1.0))
            {
                // The edit flag is cleared only when binding succeeded.
                this.TimelineStatus.IsEditScence = false;

                if (m_MoviePreviewContextMenu != null)
                {
                    // The preview-quality menu item is disabled for MP4 playback and enabled for
                    // timeline playback.
                    m_MoviePreviewContextMenu.IsEnabledQualityItem = false;
                }
            }
        }


        /// <summary>
        /// ﾌﾟﾚﾋﾞｭｰを再バインディング(Mp4再生)
        /// </summary>
        /// <param name="frame">再生ﾌﾚｰﾑNo</param>
        /// <param name="playStatus">再生ｽﾃｰﾀｽ</param>
        public void ReloadMp4Player(double frame, PlayStatus playStatus)
        {
            // Keeps the wait cursor until OnPreviewStart or a failed binding ends it.
            WndWaitHook.GetWaitHook(m_parentWinKey).IsAwaysWait = true;

            WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);

            m_isTimeLine = false;

            RoutingRelease();
            // Passing PlayStatus.None binds in edit state, so the player is only positioned at the
            // frame and the requested status is applied when it starts.
            if (this.BindingPlayer(m_isTimeLine, playStatus, frame))
            {
                //Edit Scence End
                this.TimelineStatus.IsEditScence = false;

                if (m_MoviePreviewContextMenu != null)
                {
                    m_MoviePreviewContextMenu.IsEnabledQualityItem = false;
                }
            }
        }

        /// <summary>
        /// ﾌﾟﾚﾋﾞｭｰを再バインディング(ﾀｲﾑﾗｲﾝﾌﾟﾚﾋﾞｭｰ再生)
        /// </summary>
        /// <param name="frame">再生ﾌﾚｰﾑNo</param>
        /// <param name="playStatus">再生ｽﾃｰﾀｽ（長押しか、ポーズ）</param>
        public void ReloadTimeLinePlayer(double frame, PlayStatus playStatus)
        {
            // Makes OnPreviewPlay ignore the next callback.
            m_ChildToMainFlag = true;

            WndWaitHook.GetWaitHook(m_parentWinKey).IsAwaysWait = true;

            WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);

            // This reload does not call RoutingRelease before binding, unlike the MP4 reloads.
            m_isTimeLine = true;
            //Binding
            if (this.BindingPlayer(m_isTimeLine, playStatus, frame))
            {
                //Edit Scence End
                this.TimelineStatus.IsEditScence = false;

                if (m_MoviePreviewContextMenu != null)
                {
                    m_MoviePreviewContextMenu.IsEnabledQualityItem = true;
                }
            }
        }

        #endregion
		#region Events

		/// <summary>
		/// Preview events are forwarded from the player callbacks with a PlayEventArgs carrying the
		/// frame index.
		/// </summary>
		public event PreviewEventHandler PreviewEnd;

		public event PreviewEventHandler PreviewError;

		public event PreviewEventHandler PreviewPlay;

		public event PreviewEventHandler PreviewStart;

        /// <summary>
        /// ﾎﾞﾀﾝｽﾃｰﾀｽ切り替えｲﾍﾞﾝﾄ(非表示から表示へ)
        /// </summary>
        public event EventHandler ButtonStatusChangeHidden;
        
        /// <summary>
        /// ﾎﾞﾀﾝｽﾃｰﾀｽ切り替えｲﾍﾞﾝﾄ(表示から非表示へ)
        /// </summary>
        public event EventHandler ButtonStatusChangeVisibile;

        /// <summary>
        /// ﾎﾞﾀﾝへのﾌｫｰｶｽ合わせﾃﾞﾘｹﾞｰﾄ
        /// </summary>
        public delegate void ButtonFocusHandler();

        /// <summary>
        /// Raised after seekbar interactions while playing so listeners can move focus back to a
        /// transport button.
        /// </summary>
        public event ButtonFocusHandler ButtonFocus;

		#endregion
        #region Properties

        /// <summary>
        /// Property setters raise PropertyChanged so bound XAML updates.
        /// </summary>
        public string TotalTime
		{
			get { return m_TotalTime; }
			set
			{
                m_TotalTime = value;
                OnPropertyChanged("TotalTime");
			}
		}

		/// <summary>
		/// The status last sent to the player; the requested status, kept across rebinds, is
		/// TimelineStatus.PlayStatus.
		/// </summary>
		public PlayStatus PlayStatus
		{
			get { return m_TimelinePlayStatus; }
			set
			{
                m_TimelinePlayStatus = value;
                OnPropertyChanged("PlayStatus");
            }
		}

        /// <summary>
        /// Created on first access, so it is never null.
        /// </summary>
        public ITimelineStatus TimelineStatus
        {
            get
            {
                if (null == m_TimelineStatus)
                {
                    m_TimelineStatus = new TimelineStatus();
                }
                return m_TimelineStatus;
            }
        }

        /// <summary>
        /// The getter recomputes the frame from the seekbar each time; for example a value of 300
        /// on Maximum 600 with 300 frames gives 150, and a zero Maximum or frame count gives 0.
        /// </summary>
        public double CurrentFrame
        {
            get
            {
                if (0.0 != (TimelineSeekbar.CurrentSlider.Maximum * m_totalFrames))
                {
                    m_currentFrame = TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum * m_totalFrames;
                }
                else
                {
                    m_currentFrame = 0.0;
                }
                return m_currentFrame;
            }
            // A value set here is not what the getter returns; it reaches the player only through
            // BeforeEditFrame and as InitPlay's start frame.
            set
            { 
                m_currentFrame = value;
                this.TimelineStatus.BeforeEditFrame = value;
            }
        }

        public ulong TotalFrames
        {
            get { return m_totalFrames; }
            set { m_totalFrames = value; }
        }

        public ITimelinePreviewRate SlowRate
        {
            get { return m_SlowRate; }
            set
            { 
                m_SlowRate = value;
                OnPropertyChanged("SlowRate");
            }
        }

        public string PassedTime
        {
            get
            {
                return m_PassedTime;
            }
            set
            {
                m_PassedTime = value;
                OnPropertyChanged("PassedTime");
            }
        }

        public bool IsLineVisibility
        {
            get
            {
                return m_IsLineShow;
            }
            set
            {
                m_IsLineShow = value;
                OnPropertyChanged("IsLineVisibility");
            }
        }

        /// <summary>
        /// Read in PlayerArea_Loaded and PlayerArea_Unloaded, so it must be set before the control
        /// loads; a later change leaves the registrations made for the old value.
        /// </summary>
        public bool IsPreviewMainWindow
        {
            get
            {
                return m_isPreviewMainWindow;
            }
            set
            {
                m_isPreviewMainWindow = value;
            }
        }

        /// <summary>
        /// Key for WndWaitHook.GetWaitHook; every wait-cursor change in this control uses it.
        /// </summary>
        public string WinKey
        {
            get
            {
                return m_parentWinKey;
            }
            set
            {
                m_parentWinKey = value;
            }
        }

        /// <summary>
        /// Passed to GetCurrentProjectPlay when a timeline player is bound.
        /// </summary>
        public PlayerWindType PlayerWindowType
        {
            get
            {
                return this.m_playerWindType;
            }
            set
            {
                this.m_playerWindType = value;
            }
        }

        #endregion
        #region Methods for Private

        /// <summary>
        /// Does nothing unless a player is bound. Unsubscribes every player callback and returns
        /// the pair to PbProjectMgr.ReleasePlayWindow, but leaves playBorder's child in place,
        /// unlike ReleasePlayHandle.
        /// </summary>
        private void RoutingRelease()
        {
            if (null != m_previewCommand && null != m_previewHander)
            {
                playBorder.Background = System.Windows.Media.Brushes.Black;
                if (PbProjectMgr.MoviePreviewWindow != null && m_isPreviewMainWindow)
                {
                    PbProjectMgr.MoviePreviewWindow.OnMouseRightClick -= MoviePreviewWindow_OnMouseRightClick;
                }
                PbPreviewMgr.ReleasePreviewStart(m_previewHander, new PreviewStartHandler(previewHander_OnPreviewStart));
                PbPreviewMgr.ReleasePreviewPlay(m_previewHander, new PreviewPlayHandler(previewHander_OnPreviewPlay));
                PbPreviewMgr.ReleasePreviewEnd(m_previewHander, new PreviewEndHandler(previewHander_OnPreviewEnd));
                PbPreviewMgr.ReleasePreviewError(m_previewHander, new PreviewErrorHandler(previewHander_OnPreviewError));

                PbProjectMgr.ReleasePlayWindow(this.m_previewCommand, this.m_previewHander);

                m_previewCommand = null;
                m_previewHander = null;
                // Lets the next OnPreviewStart run its first-start handling.
                m_IsReleasePlay = true;
            }
        }

        /// <summary>
        /// Pauses the player and stores the current frame in BeforeEditFrame so a rebind resumes
        /// there. The switch reads PlayStatus after the pause: during a quality change the pause
        /// does not update PlayStatus, so the old status selects the case; otherwise PlayStatus is
        /// already PauseSelected.
        /// </summary>
        private void SaveTimelineStatus()
        {
            // The status held when the method starts is written back to TimelineStatus.PlayStatus
            // at the end, so OnPreviewStart or KeepIndicatorStatus can restore it after the
            // rebind.
            PlayStatus CurrentStatus = PlayStatus;
            ChangeTimelineStatus(PlayStatus.PauseSelected, null);
            switch (PlayStatus)
            {
                case PlayStatus.Play:
                    this.TimelineStatus.BeforeEditFrame = (TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum) * m_totalFrames;
                    break;
                    //停止保存  
                case PlayStatus.PauseSelected:
                    this.TimelineStatus.BeforeEditFrame = (TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum) * m_totalFrames;
                    break;
                //停止中保存
                case PlayStatus.End:
                    // After a stop the saved frame goes back to 0, while Initialize and Pause
                    // leave it unchanged.
                    this.TimelineStatus.BeforeEditFrame = 0;
                    break;
                    //順送り再生中保存
                case PlayStatus.ForwardPlay:
                    this.TimelineStatus.BeforeEditFrame = (TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum) * m_totalFrames;
                    break;
                //逆送り再生中保存
                case PlayStatus.BackwardPlay:
                    this.TimelineStatus.BeforeEditFrame = (TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum) * m_totalFrames;
                    break;
                case PlayStatus.ForwardSlowPlay:
                    this.TimelineStatus.BeforeEditFrame = (TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum) * m_totalFrames;
                    break;
                case PlayStatus.BackwardSlowPlay:
                    this.TimelineStatus.BeforeEditFrame = (TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum) * m_totalFrames;
                    break;
                case PlayStatus.Initialize:
                    break;
                case PlayStatus.Pause:
                    break;
            }
            this.TimelineStatus.PlayStatus = CurrentStatus;
        }

        private void InitPrivateMember()
        {
            m_MoveRate = 0.0;
            m_TotaTimelength = 0;
            m_totalFrames = 0;
            m_TotalTime = "00:00";
			m_PassedTime="00:00";
            m_isTimeLine = true;
            m_mp4FilePath = string.Empty;
            m_currentFrame = 1.0;
            // Matches m_currentFrame so the first binding starts at frame 1.
            this.TimelineStatus.BeforeEditFrame = 1.0;
            // Defaults to main-window behaviour until IsPreviewMainWindow is set.
            m_isPreviewMainWindow = true;
            // Lets the first OnPreviewStart after the initial bind run.
            m_IsReleasePlay = true;
            m_PlayerHeight = 0.0;
            m_PlayerWidth = 0.0;
            m_PlayerAspect = 0.0;
            m_ArrangeSize = System.Windows.Size.Empty;
            m_EnablePlayerChange = true;

            m_IsWinLock = false;

            m_IsEditState = false;

            m_playerWindType = PlayerWindType.Normal;

        }

        private void InitRegistEvent()
        {
            // Preview (tunnelling) mouse events reach this control before the slider handles the
            // click.
            this.TimelineSeekbar.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(TimelineSeekbar_PreviewMouseLeftButtonDown);
            this.TimelineSeekbar.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(TimelineSeekbar_PreviewMouseLeftButtonUp);
            this.TimelineSeekbar.CurrentSlider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(CurrentSlider_ValueChanged);
            // handledEventsToo is true so drag completion arrives even when the slider marks the
            // event handled.
            this.TimelineSeekbar.CurrentSlider.AddHandler(System.Windows.Controls.Primitives.Thumb.DragCompletedEvent, new System.Windows.Controls.Primitives.DragCompletedEventHandler(Slider_DragComplete), true);
            this.Loaded += new RoutedEventHandler(this.PlayerArea_Loaded);
            this.Unloaded += new RoutedEventHandler(this.PlayerArea_Unloaded);

        }

        /// <summary>
        /// Subscribed on playParentBorder for non-main windows, so e.NewSize is the parent's size;
        /// playBorder is then clamped to the player window size or fitted to its aspect.
        /// </summary>
        private void playBorder_SizeChanged(object sender, SizeChangedEventArgs e)
		{
            if (m_IsReleasePlay)
            {
                m_ArrangeSize = e.NewSize;
                // When the parent is smaller than the player window in either direction, each side
                // is clamped to the smaller value; e.g. a 640x360 player in a 500x400 parent
                // becomes 500x360, then CalcPreviewSize restores the aspect.
                if (e.NewSize.Width < m_PlayerWidth || e.NewSize.Height < m_PlayerHeight)
                {
                    playBorder.Width = e.NewSize.Width < m_PlayerWidth ? e.NewSize.Width : m_PlayerWidth;
                    playBorder.Height = e.NewSize.Height < m_PlayerHeight ? e.NewSize.Height : m_PlayerHeight;
                    CalcPreviewSize(playBorder, e.NewSize);
                    return;
                }

                // When window changes are disabled, the player window size is used as it is.
                if (!m_EnablePlayerChange)
                {
                    playBorder.Width = m_PlayerWidth;
                    playBorder.Height = m_PlayerHeight;
                    return;
                }

                double width = e.NewSize.Width;
                double height = e.NewSize.Height;
                //現在のAspectを取得する
                double currentAspectBy = width / height;


                // A zero aspect means none is known, so NaN lets layout size playBorder
                // automatically.
                if (0.0 == m_PlayerAspect)
                {
                    playBorder.Width = Double.NaN;
                    playBorder.Height = Double.NaN;
                }
                else if (currentAspectBy > m_PlayerAspect)
                {
                    // Parent wider than the player aspect: height limits. A 800x400 parent with
                    // aspect 1.5 (current 2.0) gives 600x400.
                    playBorder.Width = height * m_PlayerAspect;
                    playBorder.Height = height;
                }
                else
                {
                    // Parent narrower than the player aspect: width limits. A 600x600 parent with
                    // aspect 1.5 gives 600x400.
                    playBorder.Width = width;
                    playBorder.Height = width / m_PlayerAspect;
                }
            }
        }

		/// <summary>
		/// Size値が最大を超えた場合に比率を計算します
		/// </summary>
        /// <param name="parent"></param>
        /// <param name="newSize"></param>
        private void CalcPreviewSize(FrameworkElement parent, Size newSize)
		{
			//現時点で横幅が超えてる場合
            if (parent.Width == newSize.Width && parent.Height == m_PlayerHeight)
			{
                // Width was clamped to the parent while height stayed at the player height, so
                // height follows the aspect; a 640x360 player clamped to width 500 gets height 500
                // / (640/360) = 281.25.
                parent.Height = parent.Width / m_PlayerAspect;
            }
            else if (parent.Height == newSize.Height && parent.Width == m_PlayerWidth)
            {
                // Height was clamped to the parent while width stayed at the player width, so
                // width follows the aspect.
                parent.Width = parent.Height * m_PlayerAspect;
            }
            else if (parent.Width < m_PlayerWidth && parent.Height < m_PlayerHeight)
            {
                // Both sides were clamped, so the side that is too long for the aspect shrinks;
                // 500x300 against 640x360 has aspect 1.667 < 1.778, so height becomes 281.25.
                double currentAspect = parent.Width / parent.Height;
                if (currentAspect > m_PlayerAspect)
                {
                    parent.Width = parent.Height * m_PlayerAspect;
                }
                else if (currentAspect < m_PlayerAspect)
                {
                    parent.Height = parent.Width / m_PlayerAspect;
                }
            }
		}

        /// <summary>
        /// Only refreshes the size limits used by the next playBorder_SizeChanged; it does not
        /// resize anything itself.
        /// </summary>
        private void OnTimelinePreviewSizeChanged(PreviewSizeOptionChangedEventArgs e)
        {
            if (PbProjectMgr.MoviePreviewWindow != null)
            {
                m_PlayerHeight = PbProjectMgr.MoviePreviewWindow.WindowHeight;
                m_PlayerWidth = PbProjectMgr.MoviePreviewWindow.WindowWidth;
            }
        }

        /// <summary>
        /// First half of a preview quality change: blocks input by capturing the mouse on the main
        /// window, keeps the wait cursor, saves frame and status, and releases the player;
        /// OnTimelinePreviewQualityChanged undoes the capture and cursor.
        /// </summary>
        private void OnTimelinePreviewQualityChanging(TimelinePreviewQualityChangedEventArgs e)
        {
            // Set before SaveTimelineStatus so its pause leaves PlayStatus unchanged.
            m_IsPreviewQualityChanging = true;

            System.Windows.Application.Current.MainWindow.CaptureMouse();

            WndWaitHook.GetWaitHook(m_parentWinKey).IsAwaysWait = true;

            WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);


            SaveTimelineStatus();

            RoutingRelease();
        }

        private void OnTimelinePreviewQualityChanged(TimelinePreviewQualityChangedEventArgs e)
        {

            // Capture and wait cursor are ended only when the changing notification was raised;
            // the changing flag is cleared in every case.
            if (e.IsRaiseChangingEvent)
            {
                // If no player is bound, this rebinds in edit state at the saved frame and
                // restores the indicator from the saved state. If binding fails, it releases the
                // mouse capture and clears the changing flag before returning.
                if (null == m_previewCommand )
                {
                    SaveTimelineStatus();

                    // The saved frame is truncated to a whole frame by the long cast.
                    if (BindingPlayer(m_isTimeLine, PlayStatus.None, (long)this.TimelineStatus.BeforeEditFrame))
                    {
                        KeepIndicatorStatus();
                    }
                    else
                    {
                        System.Windows.Application.Current.MainWindow.ReleaseMouseCapture();
                        m_IsPreviewQualityChanging = false;
                        return;
                    }

                }
                else
                {
                    // The player is still bound, so only the indicator is restored from the saved
                    // status.
                    KeepIndicatorStatus();
                }
                //WindowWait End
                WndWaitHook.GetWaitHook(m_parentWinKey).IsAwaysWait = false;

                WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(false);


                System.Windows.Application.Current.MainWindow.ReleaseMouseCapture();
            }

            m_IsPreviewQualityChanging = false;
        }

        /// <summary>
        /// Callback type for CheckEditScence; the transport methods pass themselves.
        /// </summary>
        public delegate void EditScenceHandler();

        /// <summary>
        /// 編集中なら再ﾊﾞｲﾝﾃﾞｨﾝｸﾞして自分を呼び出す
        /// </summary>
        /// <param name="handler"></param>
        /// <returns>処理実行時はtrue</returns>
        private bool CheckEditScence(EditScenceHandler handler)
        {
            // Returns true only when a rebind succeeded and the handler ran; otherwise the caller
            // carries on with its own work.
            bool handled = false;

            // In edit scene the player is released, so it is rebound with PlayStatus.None (edit
            // state) at BeforeEditFrame, truncated by the long cast, e.g. 120.7 becomes 120.
            if (this.TimelineStatus.IsEditScence)
            {

                WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);

                if (this.BindingPlayer(m_isTimeLine, PlayStatus.None, (long)TimelineStatus.BeforeEditFrame))
                {
                    this.TimelineStatus.IsEditScence = false;
                    // IsEditScence is already false, so the re-entered caller skips this check and
                    // runs normally.
                    handler();
                    handled = true;
                }
            }

            return handled;
        }


        /// <summary>
        /// Callback type for the mouse-event overload of CheckEditScence.
        /// </summary>
        public delegate void EditScenceSenderHandler(object sender, RoutedEventArgs e);

        /// <summary>
        /// 編集中なら再ﾊﾞｲﾝﾃﾞｨﾝｸﾞして自分を呼び出す
        /// </summary>
        /// <param name="handler">処理したいﾒｿｯﾄﾞ</param>
        /// <param name="e">ﾏｳｽｲﾍﾞﾝﾄ</param>
        /// <returns>処理実行時はtrue</returns>
        private bool CheckEditScence(EditScenceSenderHandler handler, object sender, RoutedEventArgs e)
        {
            // Like the other overload, but the rebind frame comes from the click position instead
            // of BeforeEditFrame.
            bool handled = false;

            if (this.TimelineStatus.IsEditScence)
            {
                WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);
                // Callers pass mouse button events; the cast gives access to the position.
                MouseButtonEventArgs args = e as MouseButtonEventArgs;
                //編集した場所を取得する

                double X = args.GetPosition(this.TimelineSeekbar).X > TimelineSeekbar.CurrentSlider.Maximum ? TimelineSeekbar.CurrentSlider.Maximum : args.GetPosition(this.TimelineSeekbar).X;
                // The X position, capped at Maximum, is read as a slider value: X 150 on Maximum
                // 600 with 300 frames gives frame 75.
                double frame = (X / TimelineSeekbar.CurrentSlider.Maximum) * m_totalFrames;
                if (this.BindingPlayer(m_isTimeLine, PlayStatus.None, frame))
                {
                    this.TimelineStatus.IsEditScence =false;
                    handler(sender,e);
                    handled = true;
                }
            }

            return handled;
        }

        /// <summary>
        /// Previewﾊﾝﾄﾞﾗｰから編集ｼｰﾝ設定を取得して保存
        /// </summary>
        /// <param name="Param">ﾌﾟﾚﾋﾞｭｰｲﾍﾞﾝﾄ属性</param>
        private void SetTimeLineSpecValue(IPreviewEventArgs Param)
        {
            // A null argument leaves every value unchanged.
            if (null == Param)
            {
                return;
            }
            // m_totalFrames and AllFrames are the divisors for every frame/seekbar conversion, so
            // they must be set before seeking.
            m_MoveRate = Convert.ToDouble(1.0 / Param.PreviewFrames);
            m_totalFrames = Param.PreviewFrames;
            TimelineSeekbar.CurrentSlider.SmallChange = (Param.PreviewFrames / TimelineSeekbar.CurrentSlider.Maximum);
            m_TotaTimelength = Param.TotalTimelength;
            // Also published to PbProjectMgr.CurrentMovieLength for other parts of the program.
            PbProjectMgr.CurrentMovieLength = (long)m_TotaTimelength;
            TotalTime = TimeStringConverter.MsecToMMSS(Param.TotalTimelength);
            this.TimelineStatus.AllFrames = (long)Param.PreviewFrames;
            this.TimelineStatus.TotalTimelength = (long)Param.TotalTimelength;
        }

        /// <summary>
        /// Requires m_previewHander set by BindingPlayCommand; RoutingRelease and ReleasePlayHandle
        /// remove the same four callbacks and the right-click handler.
        /// </summary>
        private void RegistPreviewEventHander()
        {
            if (PbProjectMgr.MoviePreviewWindow != null && m_isPreviewMainWindow)
            {
                PbProjectMgr.MoviePreviewWindow.OnMouseRightClick += new MouseButtonEventHandler(MoviePreviewWindow_OnMouseRightClick);
            }

            m_previewHander.OnPreviewStart += new PreviewStartHandler(previewHander_OnPreviewStart);
            m_previewHander.OnPreviewPlay += new PreviewPlayHandler(previewHander_OnPreviewPlay);
            m_previewHander.OnPreviewEnd += new PreviewEndHandler(previewHander_OnPreviewEnd);
            m_previewHander.OnPreviewError += new PreviewErrorHandler(previewHander_OnPreviewError);
        }

        /// <summary>
        /// 動画再生モジュールが無ければ作成し、再生を初期化する
        /// </summary>
        private void InitPlay()
        {
            // Binds only when no player exists; the main window starts in Play, other windows
            // start paused, both at m_currentFrame.
            if (null == m_previewCommand)
            {
                WndWaitHook.GetWaitHook(m_parentWinKey).IsAwaysWait = true;

                WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(true);

                PlayStatus eStatus = PlayStatus.None;

                if (m_isPreviewMainWindow)
                {
                    eStatus = PlayStatus.Play;
                }
                else
                {
                    eStatus = PlayStatus.PauseSelected;
                }

                if (BindingPlayer(m_isTimeLine, eStatus, m_currentFrame))
                {
                    // Marks initialization done only when binding succeeded.
                    m_IsInit = true;
                }
            }

        }
        #endregion
		
		#region Methods for Events


        /// <summary>
        /// Preview共通ﾊﾝﾄﾞﾗ
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="Param"></param>
        private void previewHander_OnPreviewStart(object Sender, IPreviewEventArgs Param)
        {
        	// Handles only the first start after a bind or release; m_IsReleasePlay is cleared
        	// below.
        	if (m_IsReleasePlay)
	        {
		        SetTimeLineSpecValue(Param);
                // When resuming paused outside edit state, the seekbar returns to the saved frame:
                // frame 150 of 300 on Maximum 600 gives 300.
                if (this.TimelineStatus.PlayStatus == PlayStatus.PauseSelected && !m_IsEditState)
                {
                    TimelineSeekbar.Value = (((double)this.TimelineStatus.BeforeEditFrame) / ((double)m_totalFrames)) * TimelineSeekbar.CurrentSlider.Maximum;
                    this.PassedTime = TimeStringConverter.MsecToMMSS((ulong)((double)((TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum) * m_TotaTimelength)));
                }
                if (!m_IsWinLock)
                {
                    // Setting PlayStatus to None first keeps ChangeTimelineStatus's same-status
                    // check from skipping the command, since a status requested during edit state
                    // was only recorded.
                    if (m_IsEditState)
                    {
                        this.PlayStatus = PlayStatus.None;
                        m_IsEditState = false;
                    }
                    // Applies the requested status; for Initialize the saved frame is passed as
                    // the param.
                    this.ChangeTimelineStatus(this.TimelineStatus.PlayStatus, this.TimelineStatus.BeforeEditFrame);

                }
                else
                {
                    // While the power limit has locked playback, a start becomes a full stop.
                    StopPreview();
                }

                m_IsReleasePlay = false;

                // Ends the wait cursor kept since the reload or rebind.
                WndWaitHook.GetWaitHook(m_parentWinKey).IsAwaysWait = false;

                WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(false);
                if (null != PreviewStart)
                {
                    PreviewStart(Sender, new PlayEventArgs() { CurrentFrameIndex = (ulong)this.TimelineStatus.BeforeEditFrame });
                }
            }
        }

        private void previewHander_OnPreviewPlay(object Sender, IPreviewEventArgs Param)
        {
            // Player callbacks may arrive off the UI thread; they are re-sent synchronously to the
            // dispatcher at Send priority.
            if (this.Dispatcher.CheckAccess())
            {
                // Swallows the first play callback after ReloadTimeLinePlayer.
                if (m_ChildToMainFlag)
                {
                    m_ChildToMainFlag = false;
                    return;
                }
                // While paused the seekbar and elapsed time are not moved by player callbacks.
                if (PlayStatus != PlayStatus.PauseSelected)
                {
                    // Zero frames returns before the division below and also skips the PreviewPlay
                    // event.
                    if (0 == Param.PreviewFrames)
                    {
                        return;
                    }

                    // Frame 90 of 300 on Maximum 600 puts the seekbar at 180; index 0 and an
                    // active drag leave it as is.
                    if (!m_isDrag && 0 < Param.CurrentFrameIndex)
                    {
                        TimelineSeekbar.Value = ((double)Param.CurrentFrameIndex / (double)Param.PreviewFrames) * TimelineSeekbar.CurrentSlider.Maximum;
                    }
                    if (0 < Param.CurrentFrameIndex)
                    {
                        this.PassedTime = TimeStringConverter.MsecToMMSS((ulong)((double)((double)Param.CurrentFrameIndex / (double)Param.PreviewFrames) * Param.TotalTimelength));
                    }

                }
                if (null != PreviewPlay)
                {
                    PreviewPlay(Sender, new PlayEventArgs() { CurrentFrameIndex = Param.CurrentFrameIndex });
                }
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new PreviewEndHandler(previewHander_OnPreviewPlay), Sender, new object[] { Param });
            }
        }

        /// <summary>
        /// Playback ended: goes back to the start paused and turns screen protection and sleep back
        /// on through the helper facade.
        /// </summary>
        private void previewHander_OnPreviewEnd(object Sender, IPreviewEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                PlayStatus = PlayStatus.PauseSelected;
                TimelineSeekbar.Value = 0.0;
                PassedTime = TimeStringConverter.MsecToMMSS(0);
                PbFacadeManager.CreateHelperFacde().EnableScreenProtect(true);
                PbFacadeManager.CreateHelperFacde().EnableSleep(true);
                if (null != PreviewEnd)
                {
                    PreviewEnd(Sender, new PlayEventArgs() { CurrentFrameIndex = Param.CurrentFrameIndex });
                }

                if (null != ButtonStatusChangeVisibile)
                {
                    this.ButtonStatusChangeVisibile(Sender, new EventArgs());
                }
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new PreviewEndHandler(previewHander_OnPreviewEnd), Sender, new object[] { Param });
            }
        }

        /// <summary>
        /// Forwards the error to listeners and lets them reset the buttons; the player is not
        /// released here.
        /// </summary>
        private void previewHander_OnPreviewError(object Sender, IPreviewEventArgs Param)
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (null != PreviewError)
                {
                    PreviewError(Sender, new PlayEventArgs() { CurrentFrameIndex = Param.CurrentFrameIndex });
                }
                if (null != ButtonStatusChangeVisibile)
                {
                    this.ButtonStatusChangeVisibile(Sender, new EventArgs());
                }
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Send, new PreviewErrorHandler(previewHander_OnPreviewError), Sender, new object[] { Param });
            }
        }

        private void SeekCurrentFrame(double dblFrame)
        {
            // Frames beyond m_totalFrames are ignored.
            if (dblFrame <= m_totalFrames)
            {
                PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.SeekMovie, m_previewCommand, dblFrame, 0, 0);


                // A seek during fast play switches to normal play.
                if (PlayStatus.BackwardPlay == PlayStatus ||
                    PlayStatus.ForwardPlay == PlayStatus)
                {
                    this.ChangeTimelineStatus(PlayStatus.Play, 0);
                }
                if (PlayStatus.Initialize == PlayStatus)
                {

                    PlayStatus = PlayStatus.PauseSelected;
                }

                // Moves the seekbar by hand, since OnPreviewPlay does not move it while paused.
                this.TimelineSeekbar.Value = (dblFrame / m_totalFrames) * TimelineSeekbar.CurrentSlider.Maximum;
                this.PassedTime = TimeStringConverter.MsecToMMSS((ulong)(((TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum) * m_TotaTimelength)));
            }
        }

        

        /// <summary>
        /// Seeks and pauses at the frame and marks the status PauseSelected without going through
        /// ChangeTimelineStatus; used when a timeline player binds.
        /// </summary>
        private void SeekAndPasueCurrentFrame(double dblFrame)
        {
            if (dblFrame <= m_totalFrames)
            {

                PbPreviewMgr.RaisePreviewCommand
                (PreviewCommandID.SeekMovie, m_previewCommand, dblFrame, 0, 0);
                PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.PausePreviewMovie, m_previewCommand);

                PlayStatus = PlayStatus.PauseSelected;
                this.TimelineSeekbar.Value = (dblFrame / m_totalFrames) * TimelineSeekbar.CurrentSlider.Maximum;
                this.PassedTime = TimeStringConverter.MsecToMMSS((ulong)(((TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum) * m_TotaTimelength)));
            }
        }

        /// <summary>
        /// Only moves the seekbar and elapsed time; no command is sent to the player.
        /// </summary>
        private void SeekMovie(ulong msec)
        {

            this.TimelineSeekbar.Value = ((double)this.TimelineStatus.BeforeEditFrame / (double)this.TimelineStatus.AllFrames) * TimelineSeekbar.CurrentSlider.Maximum;

            this.PassedTime = TimeStringConverter.MsecToMMSS(msec);
        }

        /// <summary>
        /// Shows the saved requested status without sending a command.
        /// </summary>
        private void KeepIndicatorStatus()
        {
            this.PlayStatus = this.TimelineStatus.PlayStatus;
        }

        private void CurrentSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            //Dragﾓｰﾄﾞなら
            if (m_isDrag)
            {
                //SliderがDragされている時はTimelineDLLの再生プレビューを呼び出さず
                //ここでSeekｺﾏﾝﾄﾞだけを実行する

                double frame = TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum * m_totalFrames;
                // For example a value of 300 on Maximum 600 with 300 frames seeks frame 150.
                PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.SeekMovie, m_previewCommand, frame, 0, -1);

                this.PassedTime = TimeStringConverter.MsecToMMSS((ulong)(((TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum) * m_TotaTimelength)));
                if (null != this.PreviewPlay)
                {
                    this.PreviewPlay(sender, new PlayEventArgs
                    {
                        CurrentFrameIndex = (ulong)frame
                    });
                }
            }
        }

        /// <summary>
        /// Runs for any thumb drag; seeks the player to the drop position, switches fast play to
        /// normal play, and saves the frame for a later rebind.
        /// </summary>
        private void Slider_DragComplete(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.SeekMovie, m_previewCommand, TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum * m_totalFrames, 0, 0);
            this.PassedTime = TimeStringConverter.MsecToMMSS((ulong)(((TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum) * m_TotaTimelength)));

            if (PlayStatus.ForwardPlay == PlayStatus || PlayStatus.BackwardPlay == PlayStatus)
            {
                this.ChangeTimelineStatus(PlayStatus.Play, 0);
                if (null != this.ButtonStatusChangeHidden)
                {
                    this.ButtonStatusChangeHidden(this, new EventArgs());
                }

                if (null != this.ButtonFocus)
                {
                    this.ButtonFocus();
                }
            }

            // Stored so a later rebind resumes at the drop position.
            this.TimelineStatus.BeforeEditFrame = (TimelineSeekbar.Value / TimelineSeekbar.CurrentSlider.Maximum) * m_totalFrames;

            m_isDrag = false;
        }

        /// <summary>
        /// A click while in edit scene rebinds at the clicked frame and runs this handler again.
        /// </summary>
        private void TimelineSeekbar_PreviewMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            if (CheckEditScence(TimelineSeekbar_PreviewMouseLeftButtonDown, sender, e))
            {
                return;
            }
            MouseButtonEventArgs args = e as MouseButtonEventArgs;

            Point position = args.GetPosition((UIElement)sender);

            // A hit on an image starts a drag only when it is the thumb icon; other hits seek to
            // the click position.
            HitTestResult result = VisualTreeHelper.HitTest((UIElement)sender, position);

            //Thumbが押されたらドラッグした状態を保存

            if (result.VisualHit.GetType() == typeof(Image))
            {
                if ("ThumbIcon" == (result.VisualHit as Image).Name)
                {
                    m_isDrag = true;
                }

                // Leaves Initialize so a drag starting before playback counts as paused.
                if (PlayStatus.Initialize == PlayStatus)
                {
                    this.ChangeTimelineStatus(PlayStatus.PauseSelected, null);
                }
            }
            else
            {
                //clickした位置を取得
                double X = args.GetPosition(this.TimelineSeekbar).X > TimelineSeekbar.CurrentSlider.Maximum ? TimelineSeekbar.CurrentSlider.Maximum : args.GetPosition(this.TimelineSeekbar).X;
                // X is capped at Maximum and truncated to a whole frame: X 150 on Maximum 600 with
                // 300 frames gives 75, X 700 gives 300.
                ulong frame = (ulong)((X / TimelineSeekbar.CurrentSlider.Maximum) * m_totalFrames);


                // In edit state the player has not started, so only the saved frame and display
                // change.
                if (!this.m_IsEditState)
                {
                    PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.SeekMovie, m_previewCommand, (long)frame, (double)1, 0);
                }

                if (null != this.PreviewPlay)
                {
                    this.PreviewPlay(sender, new PlayEventArgs
                    {
                        CurrentFrameIndex = frame
                    });
                }

                //現在の情報がｼｰｸﾊﾞｰ上にてDrag影響を直接受ける時は状態を保存したい
                if (PlayStatus.ForwardPlay == PlayStatus ||
                    PlayStatus.BackwardPlay == PlayStatus)
                {
                    this.ChangeTimelineStatus(PlayStatus.Play, 0);
                    if (null != this.ButtonStatusChangeHidden)
                    {
                        this.ButtonStatusChangeHidden(this, new EventArgs());
                    }
                }
                if (PlayStatus.Initialize == PlayStatus)
                {
                    PlayStatus = PlayStatus.PauseSelected;
                }

                this.PassedTime = TimeStringConverter.MsecToMMSS((ulong)(((X / TimelineSeekbar.CurrentSlider.Maximum) * m_TotaTimelength)));

                // Saved so a rebind after a release resumes here.
                this.TimelineStatus.BeforeEditFrame = frame;
            }



        }

        /// <summary>
        /// Returns focus to a transport button after a drag during fast play, or after a click
        /// during normal play, then ends any drag.
        /// </summary>
        private void TimelineSeekbar_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            if (m_isDrag)
            {
                if ((PlayStatus.ForwardPlay == PlayStatus || PlayStatus.BackwardPlay == PlayStatus)
                    && null != this.ButtonFocus)
                {
                    this.ButtonFocus();
                }

            }
            else if (PlayStatus.Play == PlayStatus && null != this.ButtonFocus)
            {
                this.ButtonFocus();
            }

            m_isDrag = false;
        }

        /// <summary>
        /// Sends the command for a status and records it in PlayStatus. Initialize, Play,
        /// PauseSelected and End are skipped when already current; fast and slow statuses are
        /// always resent, so a new slow rate takes effect.
        /// </summary>
        private void ChangeTimelineStatus(PlayStatus status, object param)
        {
            switch (status)
            {
                case PlayStatus.Initialize:
                case PlayStatus.Play:
                case PlayStatus.PauseSelected:
                case PlayStatus.End:
                    if (PlayStatus == status)
                    {
                        return;
                    }
                    break;
                default:
                    break;
            }


            switch (status)
            {
                case PlayStatus.Initialize:
                    // param must be a boxed double here; unboxing any other type, such as a long,
                    // throws InvalidCastException.
                    PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.SetCurrentPlay, m_previewCommand, (double)param);
                    break;
                case PlayStatus.Play:
                    PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.StartPreviewMovie, m_previewCommand, 0);
                    break;
                case PlayStatus.PauseSelected:
                    PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.PausePreviewMovie, m_previewCommand);
                    break;
                case PlayStatus.End:
                    PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.StopPreviewMovie, m_previewCommand);
                    // The stop command is sent, but PauseSelected is what gets recorded as the
                    // status.
                    status = PlayStatus.PauseSelected;
                    break;
                case PlayStatus.ForwardPlay:
                    // For fast and slow statuses the param is ignored; the speed comes from the
                    // constants or SlowRate.
                    PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.FastForward, m_previewCommand, M_FORWARD);
                    break;
                case PlayStatus.BackwardPlay:
                    PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.FastForward, m_previewCommand, M_BACKWARD);
                    break;
                case PlayStatus.ForwardSlowPlay:
                    PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.FastForward, m_previewCommand, 1.0 / this.SlowRate.Rate);
                    break;
                case PlayStatus.BackwardSlowPlay:
                    PbPreviewMgr.RaisePreviewCommand(PreviewCommandID.FastForward, m_previewCommand, -(1.0 / this.SlowRate.Rate));
                    break;
                default:
                    break;
            }


            // During a quality change the indicator keeps its pre-change status.
            if (!m_IsPreviewQualityChanging)
            {
                PlayStatus = status;
            }

        }

        /// <summary>
        /// Returns false only when no player parameters were available; other binding types return
        /// true.
        /// </summary>
        private bool BindingPlayer(bool isTimeLine, PlayStatus status, double frame)
        {
            bool playerBound = true;
            
            BindingType type = this.BindingPlayCommand(isTimeLine);
            switch (type)
            {
                case BindingType.Mp4Play:
                    // MP4 binding: with a real status the player starts in it, while
                    // PlayStatus.None enters edit state and only positions the player; either way
                    // the start is completed in OnPreviewStart.
                    RegistPreviewEventHander();
                    if (status != PlayStatus.None)
                    {
                        this.TimelineStatus.PlayStatus = status;
                        m_IsEditState = false;
                    }
                    else
                    {
                        m_IsEditState = true;
                    }
                    this.TimelineStatus.BeforeEditFrame = frame;
                    // The frame is boxed as a double, matching what the Initialize case unboxes.
                    ChangeTimelineStatus(PlayStatus.Initialize, frame);
                    break;
                case BindingType.TimelinPlay:
                    RegistPreviewEventHander();
                    // Timeline binding reads its frame data from PbProjectMgr.PreviewArgs up
                    // front, then seeks, pauses and ends the wait cursor itself.
                    SetTimeLineSpecValue(PbProjectMgr.PreviewArgs);
                    playBorder.Visibility = Visibility.Visible;
                    SeekAndPasueCurrentFrame(frame);
                    WndWaitHook.GetWaitHook(m_parentWinKey).IsAwaysWait = false;
                    WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(false);
                    // PreviewStart is raised here directly for timeline binding rather than from
                    // OnPreviewStart.
                    if (null != this.PreviewStart)
                    {
                        this.PreviewStart(this, new PlayEventArgs
                        {
                            CurrentFrameIndex = (ulong)frame
                        });

                    }

                    break;
                case BindingType.NullParam:
                    // No player could be created: shows the error and ends the wait cursor.
                    PbMessageBox.ShowTimelinePreviewErrorInfo(System.Windows.Application.Current.MainWindow as IMessageBoxParent);
                    WndWaitHook.GetWaitHook(m_parentWinKey).IsAwaysWait = false;
                    WndWaitHook.GetWaitHook(m_parentWinKey).ChangeWaitCursor(false);
                    playerBound = false;
                    break;
                default:
                    break;
            }

            return playerBound;
        }

        private BindingType BindingPlayCommand(bool isTimeLine)
        {
            BindingType type = BindingType.None;
            // playBorder is handed to PbProjectMgr as the host before the command/handler pair is
            // created.
            PbProjectMgr.BindPlayWindow(this.playBorder);

            if (isTimeLine)
            {
                type = PbProjectMgr.GetCurrentProjectPlay(this.m_playerWindType, out m_previewCommand, out m_previewHander);
            }
            else
            {
                // MP4 binding always reports Mp4Play.
                PbProjectMgr.GetMp4Play(m_mp4FilePath, out m_previewCommand, out m_previewHander);
                type = BindingType.Mp4Play;
            }

            // Takes the player window's size, aspect and resizability for the layout code whenever
            // parameters exist.
            if (type != BindingType.NullParam)
            {
                this.playBorder.Background = System.Windows.Media.Brushes.Transparent;

                m_PlayerHeight = PbProjectMgr.MoviePreviewWindow.WindowHeight;
                m_PlayerWidth = PbProjectMgr.MoviePreviewWindow.WindowWidth;
                m_PlayerAspect =PbProjectMgr.MoviePreviewWindow.PreviewAspect;
                m_EnablePlayerChange = PbProjectMgr.MoviePreviewWindow.EnableWindowChange;

            }
            return type;
        }

        private void MoviePreviewWindow_OnMouseRightClick(object sender, MouseButtonEventArgs e)
        {

            // Opens the context menu created in PlayerArea_Loaded; this handler is subscribed only
            // for the main window, where that menu exists.
            if (this.Dispatcher.CheckAccess())
            {
                m_MoviePreviewContextMenu.IsOpen = true;
            }
            else
            {
                this.Dispatcher.Invoke(
                    DispatcherPriority.Send
                    , new MouseButtonEventHandler(MoviePreviewWindow_OnMouseRightClick), sender, new object[] { e });
            }
        }

		/// <summary>
		/// Walks the visual tree and gives RepeatButtons named handleRight or handleLeft the
		/// SliderButtonStyle. It does not descend into matched children, and childItem must be
		/// RepeatButton or a subtype, or the cast below throws.
		/// </summary>
		void FindVisualChildRepeatButton<childItem>(DependencyObject obj) where childItem : DependencyObject
		{
			int childrenCount = VisualTreeHelper.GetChildrenCount(obj);
			for (int i = 0; i < childrenCount; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(obj, i);

				if (child != null && child is childItem)
				{
					RepeatButton repeatButton = (RepeatButton)child;
					if (repeatButton != null)
					{
						if (repeatButton.Name == "handleRight" || repeatButton.Name == "handleLeft")
						{
							Style style = TimelineSeekbar.FindResource("SliderButtonStyle") as Style;
							if (null != style)
							{
								repeatButton.Style = style;
							}
						}
					}
				}
				else
				{
					FindVisualChildRepeatButton<childItem>(child);
				}
			}
		}

        private void PlayerArea_Loaded(object sender, RoutedEventArgs e)
        {
            // The main window gets the context menu, restyled slider buttons and quality
            // notifications; other windows follow the parent size and the size option.
            if (m_isPreviewMainWindow)
            {
                m_MoviePreviewContextMenu = new PbAreas.MoviePreviewContextMenu();

                this.playBorder.ContextMenu = m_MoviePreviewContextMenu;

                FindVisualChildRepeatButton<RepeatButton>(this.TimelineSeekbar);
                PbProjectMgr.RegisteTimelinePreviewQualityChanging(this.OnTimelinePreviewQualityChanging);
                PbProjectMgr.RegisteTimelinePreviewQualityChanged(this.OnTimelinePreviewQualityChanged);
            }
            else
            {
                this.playParentBorder.SizeChanged += new SizeChangedEventHandler(this.playBorder_SizeChanged);
                PbProjectMgr.RegisteMoviePreviewSizeOptionChanged(OnTimelinePreviewSizeChanged);
            }

            // First load only: registers with the power limit and binds, unless the project is
            // still loading its timeline.
            if (!m_IsInit)
            {
                if (!PbProjectMgr.IsLoadingProjectHasTimeline)
                {
                    PowerLimitManager.CreateInstance().Register(this);
                    InitPlay();
                }
            }
        }

        private void PlayerArea_Unloaded(object sender, RoutedEventArgs e)
        {
            if (m_isPreviewMainWindow)
            {
                // Also removes the context menu's own size and quality handlers.
                PbProjectMgr.UnRegisteMoviePreviewSizeOptionChanged(this.m_MoviePreviewContextMenu.OnMoviePreviewSizeOptionChanged);
                PbProjectMgr.UnRegisteTimelinePreviewQualityChanged(this.m_MoviePreviewContextMenu.OnTimelinePreviewQualityChanged);

                PbProjectMgr.UnRegisteTimelinePreviewQualityChanging(this.OnTimelinePreviewQualityChanging);
                PbProjectMgr.UnRegisteTimelinePreviewQualityChanged(this.OnTimelinePreviewQualityChanged);
            }
            else
            {
                PbProjectMgr.UnRegisteMoviePreviewSizeOptionChanged(OnTimelinePreviewSizeChanged);
            }
            // Matches the registration done in PlayerArea_Loaded.
            PowerLimitManager.CreateInstance().UnRegister(this);
        }

        #endregion
		#region Properties and Methods for Notify
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises PropertyChanged when a handler is attached, so XAML bindings refresh.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

        #region IPowerLimit メンバ

        /// <summary>
        /// The power limiter always treats this player as needing a resume.
        /// </summary>
        public bool IsNeedResume
        {
            get { return true; }
        }

        public bool HasPlayWindow
        {
            get
            {
                return ((null != m_previewCommand) && (null != m_previewHander));
            }
        }

        /// <summary>
        /// Only lifts the lock; playback does not restart here.
        /// </summary>
        public void Play()
        {
            m_IsWinLock = false;
        }

        /// <summary>
        /// Stops unless already paused, then locks so the next player start is stopped as well.
        /// </summary>
        public void Stop()
        {
            if (this.PlayStatus != PlayStatus.PauseSelected)
            {
                StopPreview();
            }

            m_IsWinLock = true;
        }

        #endregion
    }
}
