/*
 * Runs the WPF App inside the Visual Basic single-instance application framework. OnStartup
 * creates a named startup mutex and queues any command-line arguments into CurrentApp. It
 * registers exit and unhandled-exception handlers that detach themselves and release the mutex,
 * blocks in CurrentApp.Run, then returns false. Later launches arrive at OnStartupNextInstance,
 * which forwards their arguments and brings either the error window or the app to the front.
 * Separately, a guest listener receives command lines through a shared-data sharer and the
 * GuestReceived event, and marshals them onto the UI thread.
 */
using System;
using System.Text;
using Microsoft.VisualBasic.ApplicationServices;
using System.Windows;
using PbCore ;
using System.Windows.Forms;
using System.Windows.Threading;
using PbResource;

namespace PbApplication
{
	/// <summary>
	/// WindowsFormsApplicationBaseのサブクラス
	/// </summary>
	/// <remarks>
	/// WPFのアプリケーションではWindowsの操作をWindowsFormsApplicationBaseクラスのサブクラスが行う。
	/// </remarks>
	public class AppManager : WindowsFormsApplicationBase
	{
        /// <summary>
        /// Created lazily by CurrentApp on first access and shared by every static member.
        /// </summary>
        private static App app;
        /// <summary>
        /// Held from OnStartup until the exit handler or the unhandled-exception handler releases
        /// it and clears the field.
        /// </summary>
        private MutexStruct m_Mutex = null;
        /// <summary>
        /// Set by CreateGuestListener. StopListening acts only while it is non-null.
        /// </summary>
        private static PbGuestProcessSharer m_guestPrcessSharer;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppManager()
        {
            // With IsSingleInstance set, the framework passes a second launch's command line to
            // the running instance's OnStartupNextInstance instead of starting a new one.
            this.IsSingleInstance = true;
        }

        /// <summary>
        /// 機能:ゲスト用Sharerを停止し、ゲスト待ち合わせウインドウ表示時発生するイベントを削除する
        /// パラメータ:
        /// 戻り値:
        /// </summary>
        public static void StopListening()
        {
            // The handler is detached only when a listener exists, matching CreateGuestListener,
            // which attaches the handler and creates the listener together.
            if (m_guestPrcessSharer != null)
            {
                m_guestPrcessSharer.StopListening();

                PbCore.GuestHideWindow.GuestReceived -= new GuestReceivedEventHandler(GuestHideWindow_GuestReceived);
            }

        }

        /// <summary>
        /// 機能:ゲスト用Sharerを生成し、ゲスト待ち合わせウインドウ表示時発生するイベントを追加する
        /// パラメータ:
        /// 戻り値:
        /// </summary>
        public static void CreateGuestListener()
        {
            // The handler is attached before listening starts, so anything received as soon as
            // listening begins already reaches it.
            PbCore.GuestHideWindow.GuestReceived += new GuestReceivedEventHandler(GuestHideWindow_GuestReceived);
            m_guestPrcessSharer = new PbGuestProcessSharer();
            m_guestPrcessSharer.StartListening();
            // Blocks the calling thread until the sharer signals that its hidden window is shown.
            // The handle is closed right afterwards, so this wait can happen only once per sharer.
            m_guestPrcessSharer.HideWindowShowedEvent.WaitOne();
            m_guestPrcessSharer.HideWindowShowedEvent.Close();
        }

        /// <summary>
        /// 機能:自プロセスのCommondLineを共有メモリに設定する
        /// パラメータ:args CommondLine
        /// 戻り値:
        /// </summary>
        public static void SetSharedData(string[] args)
        {
            // Exceptions from creating the sharer or writing the arguments are caught and ignored,
            // so this method never throws to its caller.
            try
            {
                PbGuestProcessSharer sharer = new PbGuestProcessSharer();
                sharer.SetSharedData(args);
            }
            catch(System.Exception )
            {
            }
        }

        /// <summary>
        /// 機能:しゲスト待ち合わせウインドウ表示時発生する
        /// パラメータ: e:ウインドウ表示時発生するイベント
        /// 戻り値:
        /// </summary>
        private delegate void ActivateEventHandler(object sender, GuestReceivedArgs e);
        private static void GuestHideWindow_GuestReceived(object sender, GuestReceivedArgs e)
        {
            // Off the UI thread, the handler re-posts itself through the dispatcher at Send
            // priority with the same arguments, so the body runs only on the UI thread. There, a
            // null command line clears HasCommandLine, and a non-null one sets it and appends the
            // arguments.
            if (!System.Windows.Application.Current.CheckAccess())
                System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new ActivateEventHandler(GuestHideWindow_GuestReceived), sender, e);
            else
            {
                //コマンドラインを追加
                if (e.CommandLine != null)
                {
                    AppManager.CurrentApp.HasCommandLine = true;
                    AppManager.CurrentApp.AddCommandList(e.CommandLine);
                }
                else
                {
                    AppManager.CurrentApp.HasCommandLine = false;
                }

                //最前面に持ってくる
                if (AppManager.CurrentApp.IsPELVOVANErrorShowing)
                {
                    // While the error flag is set, the window whose title equals the localized
                    // caption is brought forward instead of the app. OnStartupNextInstance applies
                    // the same rule.
                    string caption = StringLoader.GlobalStringLoader.GetString("PB_CMMN_TITLEBAR_NAME");
                    IntPtr errHandle = APIs.FindWindow(null, caption);
                    ForegroundSetter.ActiveForeWindow(errHandle);
                }
                else AppManager.CurrentApp.Activate();
            }
        }

        /// <summary>
        /// アプリケーションアクセサ
        /// </summary>
        public static App CurrentApp
        {
          get
          {
            // The App is created on the calling thread at first access and reused for every later
            // access.
            if ( app == null )
              app = new App() ;

            return app ;
          }
        }


        /// <summary>
        /// 機能:スタートアップ総称
        /// パラメータ:
        /// e:スタートアップイベント
        /// 戻り値:
        /// bool スタートアップ戻り値
        /// </summary>
        protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs e)
        {

            //Mutex作成する
            if (m_Mutex == null)
            {
                // The null check creates the mutex only once. It is released by whichever of the
                // exit or unhandled-exception handler runs first.
                m_Mutex = PbCore.PbMutexManager.CreateMutex("Sony_PELVOVANMovieStoryOriginal_Startup_Mutex");
            }

            // Arguments from the first launch are queued the same way as those forwarded from
            // later launches.
            if ( e.CommandLine.Count > 0 )
            {
                AppManager.CurrentApp.AddCommandList( e.CommandLine ) ;
            }

            // Both handlers are attached before Run starts. Each handler detaches itself and the
            // other one, so they run at most once.
            CurrentApp.Exit += new ExitEventHandler(CurrentApp_Exit);

            // Dispatcher級の例外処理を登録
            CurrentApp.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(CurrentApp_DispatcherUnhandledException);

            // PELVOVANUpdateを起動
            AppManager.CurrentApp.SettingPelvovanUpdate();
            // アプリケーション 開始
            CurrentApp.Run();

            // PELVOVANUpdateを終了
            AppManager.CurrentApp.ClosePelvovanUpdate();

            // Run has already returned when this line executes. Returning false makes the base
            // framework skip OnRun, so it starts no main form or message loop of its own.
            return false;
        }

        /// <summary>
        /// This only detaches both handlers and releases the mutex. e.Handled is not set, so the
        /// exception keeps its default handling.
        /// </summary>
        private void CurrentApp_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
                //イベント削除
                CurrentApp.Exit -= new ExitEventHandler(CurrentApp_Exit);
                CurrentApp.DispatcherUnhandledException -= new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(CurrentApp_DispatcherUnhandledException);

             if ( m_Mutex != null )
             {
                m_Mutex.Release();
                m_Mutex = null;
             }

        }

        /// <summary>
        /// 機能:アプリケーションの終了
        /// パラメータ: e:終了時のイベント
        /// 戻り値:
        /// </summary>
        private void CurrentApp_Exit(object sender, ExitEventArgs e)
        {
            // Detaches itself, stops the guest listener and detaches the exception handler. The
            // null check keeps a mutex already released by the exception handler from being
            // released twice.
            CurrentApp.Exit -= new ExitEventHandler(CurrentApp_Exit);

            StopListening();

            CurrentApp.DispatcherUnhandledException -= new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(CurrentApp_DispatcherUnhandledException);

            if (m_Mutex != null)
            {
                m_Mutex.Release();
                m_Mutex = null;
            }
        }

        /// <summary>
        /// 別プロセスからの呼び出しが行われた時の総称
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs e)
        {
            // A later launch's arguments are appended to the running app's command list, and its
            // process does not start a second App.
            if (e.CommandLine.Count > 0)
            {
                AppManager.CurrentApp.AddCommandList(e.CommandLine);
            }


            // Brings the error window forward while the error flag is set, and otherwise activates
            // the app, as GuestHideWindow_GuestReceived does.
            if (AppManager.CurrentApp.IsPELVOVANErrorShowing)
            {
                string caption = StringLoader.GlobalStringLoader.GetString("PB_CMMN_TITLEBAR_NAME");
                IntPtr errHandle = APIs.FindWindow(null, caption);
                ForegroundSetter.ActiveForeWindow(errHandle);
            }
            else AppManager.CurrentApp.Activate();


        }

        /// <summary>
        ///  メインウィンドウの設定
        /// </summary>
        public static void SetMainWindow(System.Windows.Window winMain)
        {
            //ウィンドウの設定
            if (winMain == null) return;
            // A null window returns early and leaves the current MainWindow unchanged.
            CurrentApp.MainWindow = winMain;
        }
	}
}
