/*
 * Drives preview playback of a list of sources by mapping each source to a fixed-length chapter on
 * a frame timer. It translates the timer's events and the caller's commands into a timeline state.
 * Callers add sources and then call Initialize, which builds the timer, hooks its events and gives
 * each source its index and its in and out points; until then, Start, Play, Pause, Stop, Seek and
 * Fastward leave the timer alone. m_state and m_PreState, guarded by m_instanceLock, hold the
 * current state and the state to return to after WaitForPreparingSource pauses for loading.
 * Dispose stops the timer and disposes the tracks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Bravenia.UI.Play
{
  /// <summary>
  /// Timeline
  /// </summary>
  internal class PreviewTimeline : IPreviewTimeline
  {
    /// <summary>
    /// State変更時のイベント用
    /// </summary>
    public event TimelineEventHandler Progressing;
    public event TimelineEventHandler Started;
    public event TimelineEventHandler Ended;
    public event TimelineEventHandler Stoped;
    public event TimelineEventHandler Waitting;

    /// <summary>
    /// 1秒単位
    /// </summary>
    private const int MILLISECOND = 1000;

    /// <summary>
    /// FrameRate
    /// </summary>
    private const double FRAME_RATE = (30 / 1.001);

    /// <summary>
    /// 編集可能トラック数 : 1
    /// </summary>
    private const int MAX_TRACK_COUNT = 1;

    /// <summary>
    /// トラック 全体を管理するグループ
    /// </summary>
    private IPreviewGroup m_videoGroup;

    /// <summary>
    /// Mediaタイマー
    /// </summary>
    private IMediaTimer m_mediaTimer;

    /// <summary>
    /// 音声グループ
    /// </summary>
    private IPreviewGroup m_audioGroup;

    /// <summary>
    /// コンテンツリスト
    /// </summary>
    private IList<IPreviewSource> m_SourceList;

    /// <summary>
    /// プレビューエリア
    /// </summary>
    private System.Windows.Controls.Border m_playBorder;

    /// <summary>
    /// Timelineの状態
    /// </summary>
    private TimelineProgressingStates m_state;
    /// <summary>
    /// Holds the state recorded before a wait began, which ResumeTimelineState restores. Outside a
    /// wait, ChangeCurrentState resets it to Unknown.
    /// </summary>
    private TimelineProgressingStates m_PreState;

    /// <summary>
    /// 再生開始位置
    /// </summary>
    private int m_startSourceIndex;

    /// <summary>
    /// 再生中のコンテンツオブジェクト
    /// </summary>
    private IPreviewSource m_CurrentSource;

    /// <summary>
    /// 再生速度
    /// </summary>
    private int m_previewRate = 1;

    /// <summary>
    /// チャプタリフレッシュ間隔
    /// 初期値は 3秒を指定
    /// </summary>
    private ulong m_ChapterInterval = 3;

    /// <summary>
    /// Guards state changes and timer commands. The lock is re-entrant, so ResumeTimelineState can
    /// call Play, Stop and Fastward, and WaitForPreparingSource can call Pause, while holding it.
    /// </summary>
    private object m_instanceLock;

    /// <summary>
    /// IPreviewTimelineを初期化する。
    /// </summary>
    public PreviewTimeline()
    {
      m_videoGroup = new VideoPreviewGroup();
      m_SourceList = new List<IPreviewSource>();
      m_instanceLock = new object();
    }

    #region IPreviewTimeline

    /// <summary>
    /// コンテンツリストを追加。
    /// </summary>
    /// <param name="source"></param>
    public void AddSource(IPreviewSource source)
    {
      m_SourceList.Add(source);
    }

    /// <summary>
    /// コンテンツリストにまとめて追加。
    /// </summary>
    /// <param name="sources">ソースリスト</param>
    public void AddSource(IEnumerable sources)
    {
      IEnumerator ie = sources.GetEnumerator();
      while (ie.MoveNext())
      {
        // Every element is cast to IPreviewSource. An element of any other type throws
        // InvalidCastException partway through, and the elements before it stay added.
        this.m_SourceList.Add((IPreviewSource)ie.Current);
      }
    }

    /// <summary>
    /// コンテンツリストを取得。
    /// </summary>
    /// <returns></returns>
    public IList<IPreviewSource> GetSource()
    {
      // The live list is returned, so changes made through it alter the sources this timeline
      // uses.
      return m_SourceList;
    }

    /// <summary>
    /// IPreviewTimelineを初期化する。
    /// </summary>
    /// <param name="playBorder">プレビューエリア</param>
    /// <param name="startIndex">再生開始位置</param>
    /// <param name="chapterInterval">チャプタ間隔(秒)</param>
    public void Initialize(System.Windows.Controls.Border playBorder, int startIndex,int chapterInterval)
    {
      // Sources must be added before this call, because the frame counts and the in and out points
      // come from the current list. Example at about 29.97 frames per second, with 10 sources, a
      // 3-second interval and startIndex 2: the total is 10*3*29.97 = 899.1, truncated to 899
      // frames, and the start frame is 6*29.97 = 179.82, truncated to 179.
      m_ChapterInterval = (ulong)chapterInterval;
      // 暫定総フレーム数
      long totalFrame = (long)(m_SourceList.Count * (long)m_ChapterInterval * FRAME_RATE);
      // 開始位置のフレーム数
      long startFram = (long)((long)startIndex * (long)m_ChapterInterval * FRAME_RATE);
      m_mediaTimer = new MediaTimer(totalFrame, startFram, FRAME_RATE);
      m_playBorder = playBorder;
      m_startSourceIndex = startIndex;

      // Handlers are attached only after the timer exists, because AttachHandler returns early
      // while it is null.
      AttachHandler();

      m_videoGroup.Initialize(this);
      for (int i = 0; i < m_SourceList.Count; i++)
      {
        m_SourceList[i].Index = i;
        // In and out points are in milliseconds. With a 3-second interval, source 2 spans 6000 to
        // 9000, and each out point equals the next source's in point.
        m_SourceList[i].InPoint = ((ulong)i * m_ChapterInterval * MILLISECOND);
        m_SourceList[i].OutPoint = ((ulong)(i + 1) * m_ChapterInterval * MILLISECOND);
      }
    }

    /// <summary>
    /// Timelineをクリア
    /// </summary>
    public void Dispose()
    {
      // Unhooking the handlers also stops the timer, and clearing the group disposes its tracks.
      // Once the timer field is null, every playback command skips the timer.
      UnAttachHandler();

      m_videoGroup.Clear();

      m_mediaTimer = null;
      m_videoGroup = null;
      m_audioGroup = null;
    }
    #endregion

    /// <summary>
    /// イベント登録
    /// </summary>
    private void AttachHandler()
    {
      if (null == m_mediaTimer)
      {
        return;
      }
      m_mediaTimer.Started += new MediaTimerEventHander(m_mediaTimer_Started);
      m_mediaTimer.Stoped += new MediaTimerEventHander(m_mediaTimer_Stoped);
      m_mediaTimer.Progressing += new MediaTimerEventHander(m_mediaTimer_Progressing);
      m_mediaTimer.Ended += new MediaTimerEventHander(m_mediaTimer_Ended);
    }

    /// <summary>
    /// イベント解除
    /// </summary>
    private void UnAttachHandler()
    {
      if (null == m_mediaTimer)
      {
        return;
      }
      m_mediaTimer.Ended -= new MediaTimerEventHander(m_mediaTimer_Ended);
      m_mediaTimer.Progressing -= new MediaTimerEventHander(m_mediaTimer_Progressing);
      m_mediaTimer.Stoped -= new MediaTimerEventHander(m_mediaTimer_Stoped);
      m_mediaTimer.Started -= new MediaTimerEventHander(m_mediaTimer_Started);
      m_mediaTimer.Stop();
    }

    /// <summary>
    /// 再生開始
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_mediaTimer_Started(object sender, MediaTimerEventArgs e)
    {
      if (null != Started)
      {
        Started(this, new TimelineEventArgs());
      }
    }

    /// <summary>
    /// 停止
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_mediaTimer_Stoped(object sender, MediaTimerEventArgs e)
    {
      if (null != Stoped)
      {
        Stoped(this, new TimelineEventArgs());
      }
    }

    /// <summary>
    /// 実行中
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_mediaTimer_Progressing(object sender, MediaTimerEventArgs e)
    {
      if (null != Progressing)
      {
        Progressing(this, new TimelineEventArgs());
        // After subscribers handle the tick, a Stopped state makes this call Stop, which stops the
        // timer. That state could come from Stop called inside a handler. With no subscribers,
        // this check is skipped.
        if (TimelineProgressingStates.Stopped == State)
        {
          Stop();
        }
      }
    }

    /// <summary>
    /// 終了
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void m_mediaTimer_Ended(object sender, MediaTimerEventArgs e)
    {
      if (null != Ended)
      {
        // The state becomes Ended only when something listens to Ended. It is set directly,
        // bypassing the wait bookkeeping in ChangeCurrentState.
        m_state = TimelineProgressingStates.Ended;
        Ended(this, new TimelineEventArgs());
      }
    }


    /// <summary>
    /// 総フレーム数
    /// </summary>
    public long TotalFrame
    {
      get
      {
        if (null != m_mediaTimer)
        {
          return m_mediaTimer.TotalFrame;
        }
        return 0;
      }
    }

    /// <summary>
    /// 現在のフレーム数
    /// </summary>
    public long CurrentFrame
    {
      get
      {
        if (null != m_mediaTimer)
        {
          // The frame is clamped to the range 0 through TotalFrame: a timer at -5 reports 0, and
          // one at 905 of 899 reports 899.
          if (0 > m_mediaTimer.CurrentFrame)
          {
            return 0;
          }
          else if (m_mediaTimer.CurrentFrame > m_mediaTimer.TotalFrame)
          {
            return m_mediaTimer.TotalFrame;
          }
          return m_mediaTimer.CurrentFrame;
        }
        return 0;
      }
    }

    /// <summary>
    /// フレーム差分(再生速度)
    /// </summary>
    public double FrameRate
    {
      get
      {
        if (null != m_mediaTimer)
        {
          return m_mediaTimer.FrameRate;
        }
        return 0;
      }
    }

    #region プロパティ

    /// <summary>
    /// ビデオトラック
    /// </summary>
    public IPreviewGroup VideoGroup
    {
      get
      {
        return m_videoGroup;
      }
    }

    /// <summary>
    /// オーディオトラック
    /// </summary>
    public IPreviewGroup AudioGroup
    {
      get
      {
        return m_audioGroup;
      }
    }
    /// <summary>
    /// プレビューエリア
    /// </summary>
    public System.Windows.Controls.Border PreviewWindow
    {
      get
      {
        return m_playBorder;
      }
    }

    /// <summary>
    /// 現在のTimelineの状態
    /// </summary>
    public TimelineProgressingStates State
    {
      get
      {
        return m_state;
      }
    }

    /// <summary>
    /// 現在の再生速度
    /// </summary>
    public int CurrentPreviewRate
    {
      get
      {
        return m_previewRate;
      }
    }

    /// <summary>
    /// 開始位置のIndex
    /// </summary>
    public int StartSourceIndex
    {
      get
      {
        return m_startSourceIndex;
      }
    }

    /// <summary>
    /// 現在表示しているオブジェクト
    /// </summary>
    public IPreviewSource CurrentSource
    {
      get
      {
        return m_CurrentSource;
      }
      set
      {
        m_CurrentSource = value;
      }
    }
    #endregion
    #region メディアタイマーのインターフェイスだよ
    /// <summary>
    /// 再生開始
    /// </summary>
    public void Start()
    {
      lock (m_instanceLock)
      {
        if (null != m_mediaTimer)
        {
          // Started is set directly, not through ChangeCurrentState, so it also replaces a
          // Waitting state.
          m_state = TimelineProgressingStates.Started;
          m_mediaTimer.Start();
        }
      }
    }

    /// <summary>
    /// 再生開始
    /// </summary>
    public void Play()
    {
      lock (m_instanceLock)
      {
        if (null != m_mediaTimer)
        {
          // Play resets the rate to 1, so resuming after fast playback runs at normal speed.
          m_previewRate = 1;
          ChangeCurrentState(TimelineProgressingStates.Playing);
          m_mediaTimer.Play();
        }
      }
    }

    /// <summary>
    /// 再生中の位置をぐりぐり
    /// </summary>
    /// <param name="frame">移動フレーム数</param>
    public void Seek(long frame)
    {
      lock (m_instanceLock)
      {
        if (null != m_mediaTimer)
        {
          m_mediaTimer.Seek(frame);
        }
        // When the timeline is not in a playing or fast state, a Progressing event with
        // Progressing set to false is raised so listeners can redraw at the new position. This
        // happens even if Initialize has not run.
        if ((m_state != TimelineProgressingStates.Playing
          && m_state != TimelineProgressingStates.FastForward
          && m_state != TimelineProgressingStates.FastBackward)
          && (null != Progressing))
        {
          TimelineEventArgs tlArgs = new TimelineEventArgs();
          tlArgs.Progressing = false;
          Progressing(this, tlArgs);
        }
      }
    }
    /// <summary>
    /// 一時停止
    /// </summary>
    public void Pause()
    {
      lock (m_instanceLock)
      {
        if (null != m_mediaTimer)
        {
          ChangeCurrentState(TimelineProgressingStates.Paused);
          m_mediaTimer.Pause();
        }
      }
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
      lock (m_instanceLock)
      {
        if (null != m_mediaTimer)
        {
          ChangeCurrentState(TimelineProgressingStates.Stopped);
          m_mediaTimer.Stop();
        }
      }
    }

    /// <summary>
    /// 早送り
    /// </summary>
    public void Fastward(int rate)
    {
      lock (m_instanceLock)
      {
        if (null != m_mediaTimer)
        {
          // The sign picks the direction: -2 gives FastBackward and 2 gives FastForward, and the
          // timer is set playing before the rate is applied. A rate of 0 only pauses the timer and
          // leaves the state and the stored rate unchanged.
          if (0 > rate)
          {
            ChangeCurrentState(TimelineProgressingStates.FastBackward);
            m_previewRate = rate;
            m_mediaTimer.Play();
            m_mediaTimer.Fastward(rate);
          }
          else if (0 < rate)
          {
            ChangeCurrentState(TimelineProgressingStates.FastForward);
            m_previewRate = rate;
            m_mediaTimer.Play();
            m_mediaTimer.Fastward(rate);
          }
          else
          {
            m_mediaTimer.Pause();
          }
        }
      }
    }

    /// <summary>
    /// コンテンツの準備中なので待機状態にする
    /// </summary>
    /// <param name="wait"></param>
    public void WaitForPreparingSource(WaitEventEnum wait)
    {
      lock (m_instanceLock)
      {
        if (WaitEventEnum.BeginWaitting == wait)
        {
          TimelineProgressingStates curState;
          // A repeated begin keeps the state saved by the first one, so the state from before the
          // whole wait is what gets restored.
          if (TimelineProgressingStates.Waitting == State)
          {
            curState = m_PreState;
          }
          else
          {
            curState = State;
          }

          // waitする
          Pause();
          // These assignments must follow Pause, because Pause goes through ChangeCurrentState and
          // overwrites m_PreState. Example: while Playing, begin saves Playing, Pause sets Paused,
          // and then m_PreState becomes Playing and m_state becomes Waitting.
          m_PreState = curState;
          m_state = TimelineProgressingStates.Waitting;
        }
        else if (WaitEventEnum.EndWaitting == wait)
        {
          // An end without a matching begin does nothing, because ResumeTimelineState returns
          // unless the state is Waitting.
          ResumeTimelineState();
        }
      }
      // The Waitting event is raised after the lock is released, for both begin and end, whether
      // or not the state changed.
      if (null != Waitting)
      {
        TimelineEventArgs TLArgs = new TimelineEventArgs();
        TLArgs.Waitting = wait;
        Waitting(this, TLArgs);
      }
    }

    #region 前状態復元
    /// <summary>
    /// タイムラインの状態を復元
    /// </summary>
    private void ResumeTimelineState()
    {
      lock (m_instanceLock)
      {
        if (TimelineProgressingStates.Waitting != m_state)
        {
          return;
        }
        // Leaving Waitting first lets Play, Fastward and Stop below set m_state through
        // ChangeCurrentState, instead of only recording m_PreState. Example: Playing before the
        // wait leads to Play, so m_state becomes Playing and m_PreState becomes Unknown.
        m_state = TimelineProgressingStates.Unknown;

        switch (m_PreState)
        {
          // 再生を再開する
          case TimelineProgressingStates.Playing:
            Play();
            break;

          // 早送りを再開する
          case TimelineProgressingStates.FastForward:
          case TimelineProgressingStates.FastBackward:
            // The rate saved before the wait is reused, because Pause does not change
            // m_previewRate.
            Fastward(CurrentPreviewRate);
            break;

          //何もしない
          case TimelineProgressingStates.Unknown:
          case TimelineProgressingStates.Started:
          case TimelineProgressingStates.Paused:
          case TimelineProgressingStates.Ended:
          case TimelineProgressingStates.Waitting:
            // For these states, m_state stays Unknown and m_PreState becomes Unknown too. A
            // timeline that was paused before the wait stays paused but reports Unknown.
            m_PreState = State;
            break;

          // 停止する
          case TimelineProgressingStates.Stopped:
            Stop();
            break;

          //何もしない
          default:
            m_PreState = State;
            break;
        }
      }
    }
    #endregion

    /// <summary>
    /// 状態の切り替え
    /// </summary>
    /// <param name="state"></param>
    private void ChangeCurrentState(TimelineProgressingStates state)
    {
      // 今の状態がWaittingの場合は、今の状態だけPreStateに保存する
      if (TimelineProgressingStates.Waitting == m_state)
      {
        // During a wait, Play, Pause, Stop and Fastward record their state as the one to restore
        // while m_state stays Waitting. When the wait ends, ResumeTimelineState acts on the last
        // recorded state.
        m_PreState = state;
      }
      else
      {
        // Waitting以外だったら
        // 今の状態、前回の状態を変える
        m_state = state;
        // Outside a wait there is nothing to restore, so the saved state is reset.
        m_PreState = TimelineProgressingStates.Unknown;
      }
    }

    #endregion
  }
}
