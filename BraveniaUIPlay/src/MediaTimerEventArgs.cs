using System;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// Preview Timerイベント引数。
    /// </summary>
    public class MediaTimerEventArgs : EventArgs
    {
        /// <summary>
        /// 総フレーム数。
        /// </summary>
        public Int64 TotalFrames;

        /// <summary>
        /// 現在フレーム数。
        /// </summary>
        public Int64 CurrentFrames;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public MediaTimerEventArgs()
            : base()
        {

        }

    }
}
