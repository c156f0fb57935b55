/*
 * Drives the application's window flow as a static state machine. SetState replaces
 * Application.MainWindow with the window tied to the requested AppState and closes the old window
 * unless told not to. It raises StateChanging before the change, where a handler can set Cancel,
 * and StateChange after. The static constructor calls StateFilterManager.InstallStateFilters on
 * first use of the class, and asExit uninstalls the filters and shuts the application down.
 * isClosedByStateManager lets a dialog's close code compare itself with CurrentState to tell a
 * transition from a user close.
 */
using System;
using Briradex.PoolBar.State.StateFilters;
using PbCore;
using System.Windows;
using Briradex.PoolBar.Dialog.Material;
using Briradex.PoolBar.Dialog;
using Briradex.PoolBar.Dialog.Preview;
using Briradex.PoolBar.Dialog.TemplateAndBGM;
using PbApplication;

namespace Briradex.PoolBar.State
{
    /// <summary>
    /// 窗体状态改变事件参数。
    /// </summary>
    public class StateChangeEventArgs : EventArgs
    {
        /// <summary>
        /// 默认构造函数。
        /// </summary>
        public StateChangeEventArgs()
        {
            // Cancel starts false, so handlers that leave the arguments alone let the transition
            // go ahead.
            this.OldState = AppState.asUnknown;
            this.NewState = AppState.asUnknown;
            this.Cancel = false;
        }

        /// <summary>
        /// 获取或设置改变前状态。
        /// </summary>
        public AppState OldState
        {
            get;
            set;
        }

        /// <summary>
        /// 获取或设置改变后状态。
        /// </summary>
        public AppState NewState
        {
            get;
            set;
        }

        /// <summary> 
        /// 获取或设置是否取消此次状态转化。
        /// </summary>
        public bool Cancel
        {
            get;
            set;
        }
    }

    /// <summary>
    /// 界面状态管理类。
    /// </summary>
    class StateManager
    {
        /// <summary>
        /// 状态改变后事件。
        /// </summary>
        public static EventHandler<StateChangeEventArgs> StateChange;

        /// <summary>
        /// 状态改变前事件。
        /// </summary>
        public static EventHandler<StateChangeEventArgs> StateChanging;

        /// <summary>
        /// This is the state whose window is MainWindow. SetState changes it only after the
        /// asMakeTimeline check has passed; the CurrentState setter writes it directly with no
        /// events.
        /// </summary>
        static AppState currentState = AppState.asUnknown;

        /// <summary>
        /// SetState overwrites this on every call, before the cancel check, so even a canceled call
        /// or a call for the same state sets it to the state that was current.
        /// </summary>
        private static AppState m_previousState = AppState.asUnknown;

        /// <summary>
        /// Only static members are used, so no instance is ever created.
        /// </summary>
        private StateManager()
        {
        }
        
        /// <summary>
        /// 构造函数。
        /// </summary>
        static StateManager()
        {
            // This runs once, before the first use of any StateManager member, so the filters are
            // subscribed before the first SetState raises events.
            StateFilterManager.InstallStateFilters();
        }

        public static AppState CurrentState
        {
            get { return currentState; }
            set { currentState = value; }
        }

        public static AppState PreviousState
        {
            get
            {
                return m_previousState;
            }
            set
            {
                m_previousState = value;
            }
        }

        /// <summary>
        /// 设置窗体状态。
        /// </summary>
        /// <param name="nextState"></param>
        /// <param name="bClosePreviousWindow"></param>
        public static void SetState(AppState nextState, bool bClosePreviousWindow)
        {
            AppState prevState = currentState;

            m_previousState = currentState;

            // All StateChanging handlers share one args object, so the Cancel value left by the
            // last handler decides. A cancel leaves everything except m_previousState unchanged.
            bool cancel = OnStateChanging(prevState, nextState);
            if (cancel)
            {
                return;
            }

            // asExit is checked before the same-state test, so it shuts down from any state
            // without raising StateChange.
            if (nextState == AppState.asExit)
            {
                StateFilterManager.UnInstallStateFilters();
                Application.Current.Shutdown();
                return;
            }
            // A request for the state already current swaps no window; only asSelectBGM then
            // re-raises StateChange further down.
            if (nextState != currentState)
            {
                               
                Window oldWindow = Application.Current.MainWindow;
                // This can return null: for asLoadProject, unknown states, or template/BGM states
                // while a TemplateAndBGMDlg is already main. For asMakeTimeline it first tears
                // down and rebuilds the timeline data.
                Window newWindow = GetWindowByAppState(nextState);

                if (AppState.asMakeTimeline == nextState)
                {
                    MakeTimelineProgress timelineWin = newWindow as MakeTimelineProgress;
                    if (null != timelineWin)
                    {                        
                        // If the progress window reports that making the timeline failed, it is
                        // closed and the method returns before currentState changes, so the old
                        // state stays and no StateChange is raised.
                        if (!timelineWin.IsMakeTimelineOK)
                        {
                            timelineWin.Close();
                            PbProjectMgr.IsMakeTimelineOK = false;                            
                            return;
                        }
                    }
                    PbProjectMgr.IsMakeTimelineOK = true;
                }

                // currentState is updated before the old window is closed, so a close handler
                // calling isClosedByStateManager already sees the new state.
                currentState = nextState;

                if (newWindow != null)
                {
                    if (AppState.asLoadProject == nextState || AppState.asMakeTimeline == nextState)
                    {
                       newWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                       // The project is marked as changed only when it has been saved before.
                       if (AppState.asMakeTimeline == nextState && !PbProjectMgr.IsNeverSaved)
                       {
                            PbProjectMgr.SetProjectChanged(WindowHandleGetter.GetWindowHandle(newWindow));
                       }
                    }
                    // MainWindow is switched first, so closing the old window below does not close
                    // the current main window.
                    Application.Current.MainWindow = newWindow;

                    if (oldWindow != null)
                    {
                        // When bClosePreviousWindow is false, the old window stays open and stays
                        // attached for power management.
                        if (bClosePreviousWindow)
                        {
                            PbProjectMgr.DettachPowerManageWindow(WindowHandleGetter.GetWindowHandle(oldWindow));                           
                            oldWindow.Close();
                        }
                    }
                    if (AppState.asMakeTimeline == nextState)
                    {
                        MakeTimelineProgress timelineWin = newWindow as MakeTimelineProgress;
                        if (null != timelineWin)
                        {
                            // The progress window is shown only if it has not already closed
                            // itself during construction.
                            if (!timelineWin.IsColsed)
                            {
                                Application.Current.MainWindow.Show();
                            }
                        }
                    }
                    else
                    {                        
                        Application.Current.MainWindow.Show();
                        Application.Current.MainWindow.Activate();

                        if (PbProjectMgr.IsExecuteQuitCommand)
                        {
                            // A pending quit command that arrives from asUpdateTemplate or
                            // asUpdateBGM into asPreview closes the new preview window right after
                            // showing it.
                            if (AppState.asUpdateTemplate == m_previousState 
                                || AppState.asUpdateBGM == m_previousState)
                            {
                                if (AppState.asPreview == nextState)
                                {
                                    Application.Current.MainWindow.Close();
                                }
                            }
                        }
                        
                    }
                    // The new window is registered for power management; the old one was detached
                    // only if it was closed.
                    PbProjectMgr.SetPowerManageWindow(WindowHandleGetter.GetWindowHandle(newWindow));
                }
                
                // StateChange is raised even when no new window was created, for example
                // asSelectTemplate to asSelectBGM while the TemplateAndBGMDlg stays open.
                OnStateChange(prevState, nextState);
                return;
            }
            // Re-entering asSelectBGM raises StateChange again, so listeners such as
            // VcmControlFilter can react to repeated selections.
            if (AppState.asSelectBGM == nextState)
            {
                OnStateChange(prevState, nextState);
            }
        }

        /// <summary>
        /// Returns false when nothing is subscribed; the sender is always null.
        /// </summary>
        private static bool OnStateChanging(AppState prevState, AppState nextState)
        {
            if (StateChanging != null)
            {
                StateChangeEventArgs scea = new StateChangeEventArgs();
                scea.OldState = prevState;
                scea.NewState = nextState;
                StateChanging(null, scea);

                return scea.Cancel;
            }
            return false;
        }

        private static void OnStateChange(AppState prevState, AppState nextState)
        {
           if (StateChange != null)
           {
                StateChangeEventArgs scea = new StateChangeEventArgs();
                scea.OldState = prevState;
                scea.NewState = nextState;
                StateChange(null, scea);
           }
        }

        /// <summary>
        /// 设置窗体状态。
        /// </summary>
        /// <param name="nextState"></param>
        public static void SetState(AppState nextState)
        {
            // Closes the previous window by default.
            SetState(nextState, true);
        }

        /// <summary>
        /// 通过窗体类型获窗体对象。
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private static Window GetWindowByAppState(AppState state)
        {
            Window window = null;

            switch (state)
            {
                case AppState.asMaterial:
                    window = new MaterialDlg();
                    break;
                case AppState.asSelectTemplate:
                case AppState.asUpdateTemplate:
                case AppState.asSelectBGM:
                case AppState.asUpdateBGM:
                    // An already open TemplateAndBGMDlg is reused by returning null, so moving
                    // between template and BGM states keeps the same window.
                    if (!(Application.Current.MainWindow is TemplateAndBGMDlg))
                    {
                        window = new TemplateAndBGMDlg();
                    }
                    else
                    {
                        window = null;
                    }
                    break;
                case AppState.asPreview:
                    window = new PreviewDlg();
                    break;
                case AppState.asLoadProject:
                    // No window is built for asLoadProject, so SetState changes currentState
                    // without replacing MainWindow.
                    AppManager.CurrentApp.WindowWithProgressBar = window;
                    break;
                case AppState.asMakeTimeline:
                    // An existing timeline is torn down before the project is prepared for a new
                    // one.
                    if (null != PbProjectMgr.CurrentProject && null != PbProjectMgr.CurrentProject.TimelineObject)
                    {
                        PbSourceMgr.ClearOldCollection();
                        PbSourceMgr.StopAttachImage();
                        PbProjectMgr.DestroyTimeline();
                    }

                    PbProjectMgr.IsLoadingProjectHasTimeline = false;
                    PbMaterialMgr.SaveAllPriority();
                    PbProjectMgr.SetTemplate();
                    PbProjectMgr.AddAudio(false);
                    
                    // A BadShot flag that is true is replaced by the result of the skill check, so
                    // it stays true only if CheckSkill allows it.
                    if (PbProjectMgr.CurrentProject.BadShot == true)
                    {
                       PbProjectMgr.CurrentProject.BadShot = SamuraiSkillChecker.CheckSkill(PbControls.SamuraiElementEnum.BadShot);                     
                    }

                    window = new MakeTimelineProgress();
                    // Registering the window lets Activate reach it while the timeline is being
                    // made; its Closed event clears the reference.
                    AppManager.CurrentApp.WindowWithProgressBar = window;
                    break;
                default:
                    window = null;
                    break;
            }

            if (window != null)
            {
                // Each window created here gets the popup-forwarding Activated handler.
                window.Activated += new EventHandler(newWindow_ActivatedEventHandler);
            }

            return window;
        }

        private static void newWindow_ActivatedEventHandler(object sender, EventArgs e)
        {
            Window window = sender as Window;
            if (null != window)
            {
                IntPtr handle = WindowHandleGetter.GetWindowHandle(window);   
                
                // This walks the chain of child popups. While the current handle has a child
                // showing, focus moves to PbProjectMgr.PopupHwnd and that window is brought to the
                // front. A zero handle stops the walk, so the topmost popup stays in front of the
                // activated window.
                while (PbProjectMgr.isHasChildWindowShowing(handle))
                {
                    handle = PbProjectMgr.PopupHwnd;
                    if (handle == IntPtr.Zero)
                    {
                        break;
                    }

                    ForegroundSetter.ActiveForeWindow(handle);
                }
            }
        }

        /// <summary>
        /// 判断是否被StateManager关闭的。
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static bool isClosedByStateManager(Window window)
        {
            // Returns true when the dialog no longer matches CurrentState. For example, a
            // MaterialDlg closing while the state is asPreview gives true, while during asMaterial
            // it gives false. Other window types and null give false.
            bool res = false;
            if (null != window)
            {
                if (window is MaterialDlg)
                {
                    if (AppState.asMaterial != StateManager.CurrentState)
                    {
                        res = true;
                    }
                }
                else if (window is TemplateAndBGMDlg)
                {
                    if (AppState.asMakeTimeline == StateManager.currentState 
                        || AppState.asPreview == StateManager.currentState
                        || AppState.asMaterial == StateManager.CurrentState)
                    {
                        res = true;
                    }
                }
                else if (window is PreviewDlg)
                {
                    if (AppState.asPreview != StateManager.CurrentState)
                    {
                        res = true;
                    }

                }
            }
            return res;
        }
    }
}
