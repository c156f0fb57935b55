using System;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Forwards each online-service notification, one to one, to the progress window set through
    /// OnlineAlbumAddProgress.
    /// </summary>
    internal sealed class OnlineAlbumAddContent : IOnlineServiceNotify, IOnlineAlbumAddContent
    {
        #region Member Variables

        // オンラインアルバムの登録の進捗ウィンドウを入力する。
        private IOnlineAlbumAddProgress m_OnlineAlbumAddProgress;

        #endregion

        #region constructor

        public OnlineAlbumAddContent()
        {
        }

        #endregion

        #region IOnlineAlbumAddContent メンバ

        /// <summary>
        /// Must be set before any notification arrives. Every On* method dereferences it without a
        /// null check.
        /// </summary>
        public IOnlineAlbumAddProgress OnlineAlbumAddProgress
        {
            set
            {
                m_OnlineAlbumAddProgress = value;
            }
        }

        #endregion

        #region IOnlineServiceNotify メンバ

        /// <summary>
        /// Passes the start notification to the progress window.
        /// </summary>
        /// <param name="info">
        /// exchange messages
        /// </param>
        public void OnStarted(Object info)
        {
            m_OnlineAlbumAddProgress.StartedWork(info);
        }

        /// <summary>
        /// Passes the begin notification to the progress window.
        /// </summary>
        public void OnBegin()
        {
            m_OnlineAlbumAddProgress.BeginWork();
        }

        /// <summary>
        /// Passes the completion notification to the progress window.
        /// </summary>
        public void OnCompleted(Object obj)
        {
            m_OnlineAlbumAddProgress.CompeletedWork(obj);
        }

        /// <summary>
        /// Passes the error notification to the progress window.
        /// </summary>
        public void OnError(int errorCode, Object obj)
        {
            m_OnlineAlbumAddProgress.ErrorWork(errorCode, obj);
        }

        /// <summary>
        /// Passes the download progress to the progress window.
        /// </summary>
        public void OnProgress(int progressValue, int progressTotal)
        {
            // Progress is passed on unchanged as a value and a total.
            m_OnlineAlbumAddProgress.DownLoadingContent(progressValue, progressTotal);
        }

        /// <summary>
        /// Passes the cancel notification to the progress window.
        /// </summary>
        public void OnCancelled(Object obj)
        {
            m_OnlineAlbumAddProgress.CancelWork(obj);
        }

        /// <summary>
        /// Passes the enumeration result to the progress window.
        /// </summary>
        public void OnEnumerate(Object obj)
        {
            m_OnlineAlbumAddProgress.EnumerateWork(obj);
        }

        /// <summary>
        /// Passes the end notification to the progress window.
        /// </summary>
        public void OnEnd()
        {
            m_OnlineAlbumAddProgress.EndWork();
        }

        #endregion
    }
}
