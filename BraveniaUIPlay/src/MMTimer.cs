using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace Bravenia.UI.Play
{
    /// <summary>
    /// マルチメディアタイマクラス
    /// </summary>
    public abstract class MMTimer: IDisposable
    {
        protected event EventHandler Tick;

        /// <summary>
        /// The signature mirrors the native multimedia timer callback that winmm calls on its own
        /// thread.
        /// </summary>
        private delegate void TimerCallback(UInt32 uTimerID, UInt32 uMsg, UIntPtr dwUser, UIntPtr dw1, UIntPtr dw2);
        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        static extern UInt32 timeSetEvent(
           UInt32 uDelay,
           UInt32 uResolution,
           TimerCallback lpTimeProc,
           UIntPtr dwUser, 
           UInt32 fuEvent);
    
        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        static extern UInt32 timeKillEvent(UInt32 uTimerID);
    
        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        static extern UInt32 timeGetTime();
    
        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        static extern UInt32 timeBeginPeriod(UInt32 uPeriod);
    
        [DllImport("Winmm.dll", CharSet = CharSet.Auto)]
        static extern UInt32 timeEndPeriod(UInt32 uPeriod);

        [Flags]
        private enum fuEvent : uint
        {
            TIME_ONESHOT = 0,
            TIME_PERIODIC = 1,
            TIME_CALLBACK_FUNCTION = 0x0000, /* callback is function */
        }

        private object m_instanceLock;
        /// <summary>
        /// The delegate is kept in a field so the garbage collector cannot collect it while winmm
        /// still holds the callback pointer.
        /// </summary>
        private TimerCallback m_thisCB;
        private TimeSpan m_interval = TimeSpan.Zero;
        private bool m_isEnabled = false;
        private UInt32 m_id;

        //The windows multimedia timer allow around ±5ms tiny resolution.
        public MMTimer()
           : this(TimeSpan.Zero, null)
        {
        }

        //inialize by value
        public MMTimer(TimeSpan interval, EventHandler callback)
        {
            Initialize(interval);
            if (callback != null)
            {
                Tick += callback;
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="interval"></param>
        private void Initialize(TimeSpan interval)
        {
            this.m_interval = interval;
            this.m_instanceLock = new object();
            // The callback delegate is created once here and reused for every timeSetEvent call.
            this.m_thisCB = new TimerCallback(CBFunc);
            OnInitialize(interval);
        }

        /// <summary>
        /// 派生クラスで初期化を行うための仮想メソッド
        /// </summary>
        /// <param name="interval">インターバル</param>
        protected virtual void OnInitialize(TimeSpan interval)
        { }

        /// <summary>
        /// タイマのインターバル
        /// </summary>
        public TimeSpan Interval
        {
            get { return m_interval; }
            set {m_interval = value;}

        }

        /// <summary>
        /// タイマが作動可能状態か
        /// </summary>
        public bool IsEnable
        {
            get { return m_isEnabled; }
            set {m_isEnabled = value;}
        }

        /// <summary>
        /// MMTimer ID
        /// </summary>
        public UInt32 ID
        {
            get { return m_id;}
        }

        /// <summary>
        /// 開始
        /// </summary>
        internal void Run()
        {
            // The enabled check and the start run under one lock, so repeated Run calls start only
            // one native timer.
            lock (m_instanceLock)
            {
                //any MMTimer thread, potentially, can actually spend some time executing the event callback even 
                //after it has been greedily killed, so signaling it "kill"-ing with a flag that can be read from within the callback
                //is a hack.
                if (!m_isEnabled)
                {
                    m_isEnabled = true;
                    RunCore(true);
                }
            }
        }

        /// <summary>
        /// 本体実行
        /// </summary>
        /// <param name="repeat">リピートさせるかどうか</param>
        private void RunCore(bool repeat)
        {
            //repeat event [TIME_PERIODIC] or single event[TIME_ONESHOT]
            fuEvent fuEvent = (repeat) ? fuEvent.TIME_PERIODIC : fuEvent.TIME_ONESHOT;

            lock (m_instanceLock)
            {
                // The interval is truncated to whole milliseconds, and resolution 0 asks for the
                // best available; 1000/29.97 = 33.37 ms becomes a 33 ms period.
                m_id = timeSetEvent((UInt32)Interval.TotalMilliseconds, 0, m_thisCB, UIntPtr.Zero, (UInt32)fuEvent);
                // timeSetEvent returns 0 when it cannot create the timer.
                if (m_id == 0)
                {
                    throw new Exception("timeSetEvent error");
                }
            }
        }

        /// <summary>
        /// 開始処理
        /// </summary>
        protected virtual void OnStart() { }

        /// <summary>
        /// Timerストップ
        /// </summary>
        internal void Stoping()
        {
            bool needDeadCB = false;
            lock (m_instanceLock)
            {
                // timeKillEvent runs only when the timer was enabled and has a live id, so calling
                // Stoping twice is harmless.
                if (m_isEnabled)
                {
                    m_isEnabled = false;
                    needDeadCB = true;
                }
                
                if (needDeadCB && m_id != 0)
                {
                    timeKillEvent(m_id);
                    m_id = 0;
                }
                // OnStoping runs on every call, even when the timer was already stopped.
                OnStoping();
            }
        }

        /// <summary>
        /// 派生クラスでストップ処理を行う仮想メソッド
        /// </summary>
        protected virtual void OnStoping() { }

        /// <summary>
        /// 指定イベントを実行する
        /// </summary>
        /// <param name="uTimerID"></param>
        /// <param name="uMsg"></param>
        /// <param name="dwUser"></param>
        /// <param name="dw1"></param>
        /// <param name="dw2"></param>
        private void CBFunc(UInt32 uTimerID, UInt32 uMsg, UIntPtr dwUser, UIntPtr dw1, UIntPtr dw2)
        {
            // This runs on the winmm callback thread, so Tick handlers must not touch UI objects
            // directly.
            OnTick();
        }

        protected void OnTick(EventArgs e)
        {
            if (Tick != null)
            {
                this.Tick(this, e);
            }
        }

        protected virtual void OnTick()
        {
            OnTick(new EventArgs());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private bool m_dispose = false;
        void Dispose(bool disposing)
        {
            if (!m_dispose)
            {
                m_dispose = true;
                Stoping();
            }
        }
    }
}
