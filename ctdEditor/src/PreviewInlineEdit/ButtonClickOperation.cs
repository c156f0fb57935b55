/*
 * Routes a layout button's Click to a command processor chosen from the button's
 * CommandInformation. The choices are transit, thumbnail edit, play (split by editable mode into
 * playback or thumbnail edit of a child command) and a generic processor. AttachEvent and
 * DetachEvent add and remove the Click handler, while the constructors hook mouse enter and leave
 * directly. Handlers with the timer Elapsed signature move a delayed click onto the UI thread and
 * there choose between a double-click action and a single-click action using flags. A 5-second
 * timer times the warning tooltip. CommandInformationTimer is a System.Timers.Timer that carries
 * one CommandInformation and uses the system double-click time as its interval.
 */
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.ctdeControl;
using System.Windows.Threading;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    using System.Timers;
    using System.Windows.Controls;
    using System.Windows;
    using System;

    /// <summary>
    /// this class involves Click operation logic for button
    /// </summary>
    internal class ButtonClickOperation : IControlOperation
    {
        #region Field
        /// <summary>
        /// Storage message source of event
        /// </summary>
        /// 
        private bool m_isDoubleClick = false;
        /// <summary>
        /// Double-click flag for the transit path, read by ResponseTransitClickEvent to choose
        /// between launching and showing the warning tooltip. m_isDoubleClick plays the same role
        /// for ResponseClickEvent.
        /// </summary>
        private bool m_isTransitDoubleClick = false;
        /// <summary>
        /// The button whose clicks and mouse events this operation handles; its CommandInformation
        /// decides which processor each click builds.
        /// </summary>
        private LayoutButton m_EventOwner;
        /// <summary>
        /// Holds the processor built by the latest click. ButtonClickOperation_Click clears it
        /// first, so a branch that builds none processes nothing.
        /// </summary>
        private CommandProcesser m_commandProcesser = null;
        /// <summary>
        /// Pending click timers. The response handlers read their CommandInformation and then null
        /// the field, so each timer's payload is taken once.
        /// </summary>
        private CommandInformationTimer m_cmdInfoTimer = null;
        private CommandInformationTimer m_transitCmdInfoTimer = null;
        /// <summary>
        /// Five-second timer that times the warning tooltip. StartTimer creates it lazily, and a
        /// transit double click drops it.
        /// </summary>
        private System.Timers.Timer m_toolTipTimer = null;
        /// <summary>
        /// The first ID is looked up through StringLoader for the warning text; the second goes to
        /// TooltipGenerator for the editable-mode tooltip.
        /// </summary>
        private const string DISCPREVIEWAREA_WARNING_ID     = "Scr-1_TIP_4-3";
        private const string D_EDIT_TIP_12_1                = "D_EDIT_TIP_12_1";
        private StringLoader m_StringLoader;
        /// <summary>
        /// Only SetToolTipResource creates this tooltip, and SetWarningInfo dereferences it, so
        /// SetToolTipResource has to run first.
        /// </summary>
        private ToolTip m_WarningToolTip;
        private string m_toolTipPrompt = string.Empty;
        private string m_toolTipWarning = string.Empty;
        /// <summary>
        /// True only when built through the two-argument constructor with editable true. It stops
        /// mouse enter and leave from refreshing the prompt, and it makes play clicks open
        /// thumbnail editing instead of playback.
        /// </summary>
        private bool _isEditable;
        private ThicknessConverter m_thicknessConverter = new ThicknessConverter();
        #endregion

        #region Constructor
        /// <summary>
        /// Registers this operation with the owner and subscribes the mouse handlers directly, so
        /// they stay attached whatever AttachEvent and DetachEvent do. With this constructor
        /// _isEditable stays false and no tooltip is assigned.
        /// </summary>
        public ButtonClickOperation(LayoutButton owner)
        {
            m_EventOwner = owner;
            m_EventOwner.AddControlOperation(this);
            m_EventOwner.MouseLeave += new System.Windows.Input.MouseEventHandler(m_EventOwner_MouseLeave);
            m_EventOwner.MouseEnter += new System.Windows.Input.MouseEventHandler(m_EventOwner_MouseEnter);
        }

        public ButtonClickOperation(LayoutButton owner,bool editable)
        {
            _isEditable = editable;
            m_EventOwner = owner;
            m_EventOwner.AddControlOperation(this);
            m_EventOwner.MouseLeave += new System.Windows.Input.MouseEventHandler(m_EventOwner_MouseLeave);
            m_EventOwner.MouseEnter += new System.Windows.Input.MouseEventHandler(m_EventOwner_MouseEnter);

            // Editable buttons get a fixed tooltip from this resource ID at construction.
            m_EventOwner.ToolTip = TooltipGenerator.GetTooltipByID(D_EDIT_TIP_12_1);
        }

        /// <summary>
        /// Enter and leave both refresh the prompt, but only for buttons that are not editable.
        /// </summary>
        void m_EventOwner_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            
            if (!_isEditable)
            {
                this.SetPromptInfo();
            }
        }

        void m_EventOwner_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!_isEditable)
            {
                this.SetPromptInfo(); 
            }
        }

        /// <summary>
        /// Loads the warning text first, because the new tooltip's Content is taken from
        /// m_toolTipWarning at the end. Calling this again replaces the tooltip object.
        /// </summary>
        private void SetToolTipResource()
        {
            this.SetToolTipTextID();
            this.m_WarningToolTip = new ToolTip();
            this.m_WarningToolTip.Opacity = Convert.ToDouble(1);
            this.m_WarningToolTip.BorderBrush = System.Windows.Media.Brushes.Black;
            // "1,1,1,1" parses to a thickness of 1 on all four sides. The Opacity of 1 set above
            // makes the tooltip fully opaque.
            this.m_WarningToolTip.BorderThickness =
                (System.Windows.Thickness)m_thicknessConverter.ConvertFromInvariantString("1,1,1,1");
            this.m_WarningToolTip.Content = m_toolTipWarning;
        }

        /// <summary>
        /// 黄色排他提示TIP设置
        /// </summary>
        private void SetWarningInfo()
        {
            // Opens the warning tooltip and makes it the owner's tooltip, replacing whatever
            // tooltip was set before. UpdateLayout then runs layout synchronously so the change
            // applies at once.
            this.m_WarningToolTip.IsOpen = true;
            this.m_EventOwner.ToolTip = this.m_WarningToolTip;

            this.m_EventOwner.UpdateLayout();
        }

        /// <summary>
        /// ツールチップのリソース読み込み
        /// </summary>
        private void SetToolTipTextID()
        {
            m_StringLoader = new StringLoader();
            m_toolTipWarning = m_StringLoader.GetString(DISCPREVIEWAREA_WARNING_ID);
        }

        #region グレーTIP 
        /// <summary>
        /// グレーTIP表示など
        /// </summary>
        private void SetPromptInfo()
        {
            
        }
        #endregion
        
        #endregion

        #region Method
        /// <summary>
        /// implement MouseLeftButtonDown opration logic
        /// </summary>
        public void AttachEvent()
        {
            // Each call adds one more handler, so two AttachEvent calls without a DetachEvent
            // would run each click twice.
            m_EventOwner.Click += new System.Windows.RoutedEventHandler(ButtonClickOperation_Click); ;
        }

        /// <summary>
        /// implement DetachEvent opration logic
        /// </summary>
        public void DetachEvent()
        {
            // A new delegate still removes the earlier one, because delegates compare equal by
            // target and method. Each call removes one subscription.
            m_EventOwner.Click -= new System.Windows.RoutedEventHandler(ButtonClickOperation_Click); ;
        }
        #endregion

        #region Proerties
        /// <summary>
        /// IControlOperation interface implementation, get event owner
        /// </summary>
        public Control EventOwner
        {
            get
            {
                return m_EventOwner;
            }
        }
        #endregion

        /// <summary>
        /// Click事件统一入口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ButtonClickOperation_Click(object sender, RoutedEventArgs e)
        {
            // Cleared so that a processor from an earlier click is never run again when this
            // click's branch builds none.
            m_commandProcesser = null;
            // Dispatches on the owner's command type. Each branch that builds a processor calls
            // Process on it synchronously, inside the click.
            switch (m_EventOwner.CommandInformation.OperationInfo.CommandType)
            {       
                // Transit commands refresh the prompt and run at once, with no double-click wait.
                case OperationType.TransitCOmmand:			
                    this.SetPromptInfo();
                    m_commandProcesser = new TransitCommandProcesser(m_EventOwner.CommandInformation);
                    if (m_commandProcesser != null)
                    {
                        m_commandProcesser.Process();
                    }
                    break;
                case OperationType.ThumbnailEditCommand:
                    // The page's RaiseNavigateEvent is subscribed to the processor's Navigated
                    // event before Process runs, so navigation raised during Process reaches the
                    // page. Preview2 pages are cast to BDJDiscPreviewPage and every other preview
                    // type to DiscPreviewPage; a page of another type is not subscribed.
                    m_commandProcesser = new ThumbnailEditCommandProcesser(m_EventOwner.CommandInformation, TemujinBaseUI.GetMainUI());
                    if (m_EventOwner.CommandInformation.OperationInfo.PreviewType == PreviewType.Preview2)
                    {
                        BDJDiscPreviewPage cPage = m_EventOwner.CommandInformation.OperationInfo.OperatePage as BDJDiscPreviewPage;
                        if (cPage != null)
                        {
                            (m_commandProcesser as IDiscPreviewNavigate).Navigated += cPage.RaiseNavigateEvent;
                        }
                    }
                    else
                    {
                        DiscPreviewPage cPage = m_EventOwner.CommandInformation.OperationInfo.OperatePage as DiscPreviewPage;
                        if (cPage != null)
                        {
                            (m_commandProcesser as IDiscPreviewNavigate).Navigated += cPage.RaiseNavigateEvent;
                        }
                    }

                    if (m_commandProcesser != null)
                    {
                        m_commandProcesser.Process();
                        // Only the thumbnail edit branch marks the routed Click as handled, which
                        // stops it from bubbling further.
                        e.Handled = true;
                    }
                    break;
               case OperationType.PlayCommand:
                    CommandInformation thumbnailEditInfo = null;
                    // Takes the first child whose operation is a thumbnail edit. Children with
                    // null OperationInfo are skipped, and later matches are ignored.
                    if (m_EventOwner.CommandInformation.ChildCollection != null)
                    {
                        // 根据TYPE获得thumbnail edit的合法判定，只对点击menu二级菜单作处理
                        foreach (CommandInformation child in m_EventOwner.CommandInformation.ChildCollection)
                        {
                            if (child.OperationInfo != null && child.OperationInfo.CommandType == OperationType.ThumbnailEditCommand)
                            {
                                thumbnailEditInfo = child;
                                break;
                            }
                        }
                    }
                    // OperationInfo is cast to PlayOptInformation, so a play command whose info is
                    // of another type throws here. The listed playback types share one path, and
                    // any other PlayType does nothing.
                    switch( ((PlayOptInformation)m_EventOwner.CommandInformation.OperationInfo).PlayType )
                    {
                        case PlayType.PlaybackAll:
                        case PlayType.PlaybackDigest:
                        case PlayType.PlaybackSynchronized:
                        case PlayType.PlaybackVideoOnly:
                        case PlayType.PlaybackSlideShow:
                        case PlayType.PlaybackOnlineOrderByNormal:
                        case PlayType.PlaybackOnlineOrderByNewComment:
                        case PlayType.PlaybackOnlineOrderByUpload:
                        case PlayType.PlaybackOnlineUntakenOnlineAlbum:
                        
                            CommandInformation temp = thumbnailEditInfo;
                            IDiscPreviewNavigate livingPage = null;

                            // When not editable, the button plays its own command, and page wiring
                            // uses that command. When editable, the child found above is edited,
                            // but only if its control is enabled. With a disabled child, temp
                            // stays set but no processor is built, so nothing is wired or
                            // processed.
                            if (!_isEditable)
                            {
                                m_commandProcesser = new PlayCommandProcesser(m_EventOwner.CommandInformation);
                                temp = m_EventOwner.CommandInformation;
                            }
                            else
                            {
                                if (temp != null && temp.ContorlInfo.IsEnable)
                                {
                                    m_commandProcesser = new ThumbnailEditCommandProcesser(temp, TemujinBaseUI.GetMainUI());
                                }
                            }
                            
                            // Reached only in editable mode when there is no thumbnail-edit child.
                            // This break leaves the inner switch, and the outer break then ends
                            // the click.
                            if (temp == null)
                            {
                                break;
                            }
                            // This is null when no processor was built or the processor does not
                            // implement IDiscPreviewNavigate, and then no page is subscribed.
                            livingPage = m_commandProcesser as IDiscPreviewNavigate;
                            // temp is non-null here.
                            if (temp.OperationInfo.PreviewType == PreviewType.Preview2)
                            {
                                BDJDiscPreviewPage cPage = temp.OperationInfo.OperatePage as BDJDiscPreviewPage;
                                if (null != livingPage && cPage != null)
                                {
                                    livingPage.Navigated += cPage.RaiseNavigateEvent;
                                }
                            }
                            else
                            {
                                DiscPreviewPage cPage = temp.OperationInfo.OperatePage as DiscPreviewPage;
                                if (null != livingPage && cPage != null)
                                {
                                    livingPage.Navigated += cPage.RaiseNavigateEvent;
                                }
                            }

                            if (m_commandProcesser != null)
                            {
                                m_commandProcesser.Process();
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    // Every other command type goes to the base CommandProcesser.
                    m_commandProcesser = new CommandProcesser(m_EventOwner.CommandInformation);
                    if (m_commandProcesser != null)
                    {
                        m_commandProcesser.Process();
                    }
                    break;
            }
        }

        /// <summary>
        /// ダブルクリックを考慮したコマンドタイマーからのコール
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResponseClickEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            

            // Requires m_cmdInfoTimer to be set. Afterwards the field is null, and
            // Button_Click_Process checks for null before stopping it.
            CommandInformation clickedInfo = m_cmdInfoTimer.CommandInformation;
            this.m_cmdInfoTimer = null;
            // A double click plays the button's own command. A single click opens thumbnail
            // editing on the timer's command, but only when its control is enabled.
            if (m_isDoubleClick)
            {// double-click event
                m_commandProcesser = new PlayCommandProcesser(m_EventOwner.CommandInformation);
            }
            else
            {
                if (clickedInfo != null && clickedInfo.ContorlInfo.IsEnable)
                {
                    m_commandProcesser = new ThumbnailEditCommandProcesser(clickedInfo, TemujinBaseUI.GetMainUI());
                }	
            }

            if (m_commandProcesser != null)
            {
                m_commandProcesser.Process();
            }
        }

        /// <summary>
        /// 命令人口(Timer异步,主线程执行)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_Process(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopped first because a System.Timers.Timer repeats by default; stopping turns the
            // double-click wait into a single shot.
            if (m_cmdInfoTimer != null)
            {
                m_cmdInfoTimer.Stop();
            }

            // Elapsed normally arrives on a thread-pool thread, so the response is moved to the UI
            // thread with a synchronous Send-priority Invoke. If this already runs on the UI
            // thread, it calls the response directly.
            if (EventOwner.Dispatcher.CheckAccess())
            {
                //general processes
                ResponseClickEvent(sender, e);
            }
            else
            {
                // Re-enters the response handler on the UI thread with the original sender and
                // arguments. The caller blocks until it finishes.
                EventOwner.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.Timers.ElapsedEventHandler(ResponseClickEvent), sender, new object[] { e});
            }
        }

        /// <summary>
        ///  ダブルクリックを考慮した外部アプリ起動用のコマンドタイマーからのコール
        /// </summary>
        private void ResponseTransitClickEvent(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Same take-once pattern as ResponseClickEvent, applied to the transit timer.
            CommandInformation clickedInfo = m_transitCmdInfoTimer.CommandInformation;
            this.m_transitCmdInfoTimer = null;
            // A double click stops and drops the warning-tooltip timer, so the next StartTimer
            // builds a new one, and then launches through TransitCommandProcesser. A single click
            // starts or restarts the 5-second timer and shows the warning tooltip.
            if (m_isTransitDoubleClick)
            {// double-click event
                // 7.16.8.0 BUG#99ダブルクリックでの外部アプリ起動時にToolTipを修正
                if (m_toolTipTimer != null)
                {// tip表示timerの解除
                    m_toolTipTimer.Stop();
                }
                m_toolTipTimer = null;
                this.SetPromptInfo();
                // 7.16.8.0 BUG#99ダブルクリックでの外部アプリ起動時にToolTipを修正 ここまで
                m_commandProcesser = new TransitCommandProcesser(m_EventOwner.CommandInformation);
            }
            else
            {// ※黄色warning tips表示 连续ダブルクリックでwarninngが表示される
                StartTimer();
                SetWarningInfo();
            }

            if (m_commandProcesser != null)
            {
                m_commandProcesser.Process();
            }
        }

        /// <summary>
        /// 外部アプリ起動用のコマンド人口(Timer異步,主线程执行)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Transit_Button_Click_Process(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Mirrors Button_Click_Process for the transit timer: stop it so it fires once, then
            // run the response on the UI thread.
            if (m_transitCmdInfoTimer != null)
            {
                m_transitCmdInfoTimer.Stop();
            }
            if (EventOwner.Dispatcher.CheckAccess())
            {
                //general processes
                ResponseTransitClickEvent(sender, e);
            }
            else
            {
                EventOwner.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.Timers.ElapsedEventHandler(ResponseTransitClickEvent), sender, new object[] { e});
            }

        }

        /// <summary>
        /// Creates the 5000 ms timer and subscribes its handler only once. Later calls Stop and
        /// Start the same timer, which restarts the full countdown. For example, a second single
        /// click 3 s after the first makes the timer elapse at 8 s, not at 5 s.
        /// </summary>
        private void StartTimer()
        {
            if (m_toolTipTimer == null)
            {
                m_toolTipTimer = new System.Timers.Timer(5000);
                m_toolTipTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTreatmentToolTipContent);
            }
            else
            {
                m_toolTipTimer.Stop();
            }
            m_toolTipTimer.Start();
        }

        /// <summary>
        /// ToolTipの表示・非表示イベント
        /// </summary>
        private void OnTreatmentToolTipContent(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Stopped first so the timer fires once per start. When this handler is re-entered on
            // the UI thread through Invoke, the Stop runs again with no further effect.
            if (m_toolTipTimer != null)
            {// tip表示timerの解除
                m_toolTipTimer.Stop();
            }

            // The prompt update runs on the UI thread; if Elapsed arrived on another thread, it is
            // moved there with a synchronous Invoke.
            if (m_EventOwner.Dispatcher.CheckAccess())
            {
                this.SetPromptInfo();
            }
            else
            {
                m_EventOwner.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.Timers.ElapsedEventHandler(OnTreatmentToolTipContent), sender, new object[] { e });
            }
        }
    }

    /// <summary>
    /// this class involves Click timer for button
    /// </summary>
    internal class CommandInformationTimer : System.Timers.Timer
    {
        #region Define

        /// <summary>
        /// As follow into Connect col of Control Panel double-click speed to determine whether the critical value
        /// 控制面板-鼠标-按钮选项卡里双击速度的效果作为是否双击的临界值
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll")]
        internal static extern int GetDoubleClickTime();

        #endregion

        #region Field
        private CommandInformation m_commandInformation = null;
        /// <summary>
        /// Static, so GetDoubleClickTime (in milliseconds) is read once per process, before the
        /// first timer is built. A double-click speed changed later is not picked up.
        /// </summary>
        private static double s_Interval = GetDoubleClickTime();  //The interval event occurs

        #endregion

        #region Constructor
        /// <summary>
        /// Each timer carries the clicked command and waits one double-click interval. With a 500
        /// ms system setting, Interval is 500.
        /// </summary>
        public CommandInformationTimer(CommandInformation cmd)
        {
            m_commandInformation = cmd;
            this.Interval = s_Interval;
        }
        #endregion

        #region Property
        public CommandInformation CommandInformation
        {
            get
            {
                return m_commandInformation;
            }
        }
        #endregion           
    }
}		
