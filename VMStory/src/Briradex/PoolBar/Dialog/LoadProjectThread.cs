/*
 * Loads a project on a new thread: Execute starts a thread that calls PbProjectMgr.LoadProject
 * with the stored name and progress track, then raises Finished.
 */
using System.Threading;
using Poolbar.EngineFacade;
using System.Windows;//LoadProjectFinishedのため
using PbCore;//Projectの読み込みのため

namespace Briradex.PoolBar.Dialog
{
    /// <summary>
    /// プロジェクト読み込みのスレッド
    /// </summary>
    public class LoadProjectThread
    {
        IProjectTrack m_track = null;//進捗イベント取得用
        public event RoutedEventHandler Finished;//終了イベント

        string m_projectName = string.Empty;//読み込むプロジェクト名

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="projectName">プロジェクト名</param>
        /// <param name="track"></param>
        public LoadProjectThread(string projectName, IProjectTrack track)
        {
            m_projectName = projectName;
            m_track = track;
        }

        /// <summary>
        /// 実行
        /// </summary>
        public void Execute()
        {
            // A new Thread is a foreground thread by default, so the process stays alive until the
            // load returns; Execute itself returns at once.
            System.Threading.Thread loadProjThread = new System.Threading.Thread(start);
            loadProjThread.Start();
        }

        /// <summary>
        /// スレッドで処理する内容
        /// </summary>
        private void start()
        {
            PbProjectMgr.LoadProject(m_projectName, m_track); //プロジェクト読み込み
            OnFinished();
        }


        /// <summary>
        /// 終了ハンドラ
        /// </summary>
        protected virtual void OnFinished()
        {
            if (Finished != null)
            {
                // Finished is raised on the worker thread, so WPF handlers must go through the
                // dispatcher before touching UI; if LoadProject throws, Finished is never raised.
                Finished(this, new RoutedEventArgs());
            }
        }


    }
}
