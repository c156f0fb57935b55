/*
 * Counts preview frames on a periodic multimedia timer whose period is 1000 / frameRate
 * milliseconds. Start attaches the tick handler and raises Started; Play arms the timer. Each tick
 * then adds the increment (1, or the rate given to Fastward) to the current frame and raises
 * Progressing with the current and total frame counts. When the frame reaches the total, or falls
 * to zero or below, the timer is killed, the frame is reset to 0 and Ended is raised. Pause only
 * stops the counting; the timer itself keeps firing.
 */
using System;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// Preview Timer。
    /// </summary>
    public class MediaTimer : MMTimer, IMediaTimer
    {
        /// <summary>
        /// Pauseかどうか。
        /// </summary>
        private bool m_IsPause = false;
        
        /// <summary>
        /// 終了かどうか。
        /// </summary>
        private bool m_IsEnd = false;
        
        /// <summary>
        /// 総フレーム数。
        /// </summary>
        private Int64 m_totalFrame = 0;
        
        /// <summary>
        /// カウント増分。
        /// </summary>
        private Int64 m_Increment = 1;
        
        /// <summary>
        /// 現在フレーム数。
        /// </summary>
        private Int64 m_currentFrame = 0;
       
        /// <summary>
        /// フレームレート。
        /// </summary>
        private Double m_frameRate = 0.0;

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        private MediaTimer()
        {
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="totalFrame">総フレーム</param>
        /// <param name="startFrame">開始フレーム</param>
        /// <param name="frameRate">フレームレート</param>
        public MediaTimer(Int64 totalFrame, Int64 startFrame, Double frameRate)
        {
            this.m_currentFrame = startFrame;
            this.m_totalFrame = totalFrame;
            this.m_frameRate = frameRate;

            // プレビューの間隔を設定するため
            var interval = 1000 / frameRate;
            // Example: 30 fps gives 33.33 ms, which RunCore casts to 33 whole milliseconds. A
            // frameRate of 0 makes the division infinite, and TimeSpan.FromMilliseconds throws on
            // it.
            Interval = TimeSpan.FromMilliseconds(interval);
        }
        #endregion
        #region プロパティ
        /// <summary>
        /// 総フレーム数。
        /// </summary>
        public Int64 TotalFrame
        {
            get
            {
                return m_totalFrame;
            }
        }

        /// <summary>
        /// 現在フレーム数。
        /// </summary>
        public Int64 CurrentFrame
        {
            get
            {
                return m_currentFrame;
            }
        }

        /// <summary>
        /// フレームレート。
        /// </summary>
        public Double FrameRate
        {
            get
            {
                return m_frameRate;
            }
        }
        #endregion
        #region メソッド
        /// <summary>
        /// スタート
        /// </summary>
        public void Start()
        {
            // Clearing both flags lets a timer that was paused or has ended count again.
            m_IsPause = false;
            m_IsEnd = false;
            // Any earlier handler is removed first, so repeated Start calls advance one frame per
            // tick.
            Tick -= new EventHandler(MediaTimer_Tick);
            Tick += new EventHandler(MediaTimer_Tick);
            // Without Start, no handler is attached to Tick, so ticks armed by Play advance
            // nothing.
            OnStarted();
        }

        /// <summary>
        /// タイマーのTick
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">パラメータ</param>
        void MediaTimer_Tick(object sender, EventArgs e)
        {
            // Ticks that arrive while paused are dropped, so the frame stays where it is.
            if (m_IsPause || m_IsEnd)
            {
                return;
            }
            // Example: after Fastward(-2), the frame moves 10, 8, 6, … on successive ticks.
            m_currentFrame += m_Increment;

            OnProgressing();
        }

        /// <summary>
        /// 再生
        /// </summary>
        public void Play()
        {
            // Run arms the timer only when it is not already enabled, so calling Play again
            // creates no second timer. The call still resets the speed to normal forward play.
            Run();
            m_IsPause = false;
            m_Increment = 1;
        }

        /// <summary>
        /// トラッキング
        /// </summary>
        /// <param name="frame">指定フレーム</param>
        public void Seek(Int64 frame)
        {
            // Out-of-range frames are clamped to the range 0 to total; with a total of 300, frame
            // 500 becomes 300. The timer keeps running, so the next counted tick ends playback at
            // that boundary.
            if (frame < 0)
            {
                m_currentFrame = 0;
                return;
            }
            else if (frame > m_totalFrame)
            {
                m_currentFrame = m_totalFrame;
                return;
            }
            m_currentFrame = frame;

        }

        /// <summary>
        /// PAUSE
        /// </summary>
        public void Pause()
        {
            m_IsPause = true;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {

            // The speed and position are reset before the timer is killed; OnStoped sets the frame
            // to 0 again before raising Stoped.
            m_Increment = 1;
            m_currentFrame = 0;
            Stoping();

            OnStoped();
        }

        /// <summary>
        /// 指定倍の再生
        /// </summary>
        /// <param name="rate">再生倍率</param>
        public void Fastward(Int32 rate)
        {
            // A negative rate counts backwards. A rate of 0 holds the frame while Progressing
            // still fires on every tick.
            m_Increment = rate;
        }
        #endregion
        #region イベント

        #region Progressing

        /// <summary>
        /// 進行中の事件
        /// </summary>
        public event MediaTimerEventHander Progressing;

        /// <summary>
        /// Progressing 事件のInvoke。
        /// </summary>
        /// <param name="e">MediaTimerEventArgs</param>
        protected virtual void OnProgressing(MediaTimerEventArgs e)
        {
            if (Progressing != null)
            {
                this.Progressing(this, e);
            }
        }

        /// <summary>
        /// Progressing 事件のInvoke。
        /// </summary>
        private void OnProgressing()
        {
            // Playback ends at either boundary, so reverse play ends when the count reaches 0.
            // Example: with a total of 300, the tick that brings the frame to 300 ends forward
            // play.
            if (m_currentFrame >= m_totalFrame
                    || m_currentFrame <= 0)
            {
                m_IsEnd = true;
            }

            var progressingArgs = new MediaTimerEventArgs();
            progressingArgs.CurrentFrames = m_currentFrame;
            progressingArgs.TotalFrames = m_totalFrame;

            // Progressing is raised on the ending tick too, carrying the boundary frame, before
            // Ended.
            OnProgressing(progressingArgs);
            if (m_IsEnd)
            {
                // The flag is cleared so a later Start or Play can count again; Stoping kills the
                // timer so no further ticks arrive.
                m_IsEnd = false;
                Stoping();
                OnEnded();
            }
        }

        #endregion

        #region Started

        /// <summary>
        /// 開始事件
        /// </summary>
        public event MediaTimerEventHander Started;

        /// <summary>
        /// Started事件のInvoke
        /// </summary>
        /// <param name="e">MediaTimerEventArgs</param>
        protected virtual void OnStarted(MediaTimerEventArgs e)
        {
            if (Started != null)
            {
                this.Started(this, e);
            }
        }

        /// <summary>
        /// Started事件のInvoke
        /// </summary>
        private void OnStarted()
        {
            var startedArgs = new MediaTimerEventArgs();

            OnStarted(startedArgs);
        }

        #endregion

        #region Ended

        /// <summary>
        /// 終了事件
        /// </summary>
        public event MediaTimerEventHander Ended;

        /// <summary>
        /// Ended事件のInvoke
        /// </summary>
        /// <param name="e">MediaTimerEventArgs</param>
        protected virtual void OnEnded(MediaTimerEventArgs e)
        {
            if (Ended != null)
            {
                this.Ended(this, e);
            }
        }

        /// <summary>
        /// Ended事件のInvoke
        /// </summary>
        private void OnEnded()
        {
            // The position is rewound before Ended handlers run, so CurrentFrame reads 0 inside
            // them.
            m_currentFrame = 0;
            var endedArgs = new MediaTimerEventArgs();

            OnEnded(endedArgs);
        }
        #endregion

        #region Stoped

        /// <summary>
        /// 停止事件
        /// </summary>
        public event MediaTimerEventHander Stoped;

        /// <summary>
        /// Stoped事件のInvoke
        /// </summary>
        /// <param name="e">MediaTimerEventArgs</param>
        protected virtual void OnStoped(MediaTimerEventArgs e)
        {
            if (Stoped != null)
            {
                this.Stoped(this, e);
            }
        }

        /// <summary>
        /// Stoped事件Invoke
        /// </summary>
        private void OnStoped()
        {
            m_currentFrame = 0;
            var stopedArgs = new MediaTimerEventArgs();

            OnStoped(stopedArgs);
        }

        #endregion

        #endregion
    }
}
