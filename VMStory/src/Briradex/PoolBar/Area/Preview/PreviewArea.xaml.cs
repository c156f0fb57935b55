/*
 * Wraps the child player control playArea in a user control with play, pause and scene-adjust
 * buttons and a volume control. Playback commands and the frame, key, status and window-type
 * properties are passed straight through to playArea. playArea's start, end, play and error events
 * are raised again as this control's own events, and its button-status events swap which of the
 * play and pause buttons is visible. The constructor builds the XAML tree first and only then sets
 * parameters and hooks events, and on load the control adjusts playArea's inner layout and resets
 * its timeline status to Stop.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PbCore;
using PbControls;

namespace Briradex.PoolBar.Area.Preview
{
    /// <summary>
    /// プレビューエリア
    /// </summary>
    public partial class PreviewArea : UserControl
    {
        #region Member

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PreviewArea()
        {
            InitializeComponent();

            // These run after InitializeComponent because they use the named elements playArea and
            // volume, which the XAML loading creates.
            InitParam();
            InitEvent();
        }

        /// <summary>
        /// プレビュー終了イベント
        /// </summary>
        public event PreviewEventHandler PreviewEnd;
        /// <summary>
        /// プレビューエラーイベント
        /// </summary>
        public event PreviewEventHandler PreviewError;
        /// <summary>
        /// プレビュー再生イベント
        /// </summary>
        public event PreviewEventHandler PreviewPlay;
        /// <summary>
        /// プレビュ起動イベント
        /// </summary>
        public event PreviewEventHandler PreviewStart;
        /// <summary>
        /// 再生クリックイベント
        /// </summary>
        public event EventHandler ClickToPlay;
        /// <summary>
        /// 一時停止クリックイベント
        /// </summary>
        public event EventHandler ClickToPause;
        /// <summary>
        /// 場面調整イベント
        /// </summary>
        public event EventHandler ScenceAdjust;
        /// <summary>
        /// プレビューエリアのPreviewUIを設定する
        /// PriteViewUIはプレビューエリアのUIです
        /// </summary>
        /// <param name="type"></param>
        public void SetPreviewUIType(PreviewUIEnum type)
        {
            // CommentEditUI collapses the scene-adjust button so it also takes no layout space,
            // ChangeContentUI shows it, and any other value leaves its visibility unchanged.
            switch (type)
            {
                case PreviewUIEnum.CommentEditUI:
                    this.btAdjustScene.Visibility = Visibility.Collapsed;
                    break;

                case PreviewUIEnum.ChangeContentUI:
                    this.btAdjustScene.Visibility = Visibility.Visible;
                    break;
                default:

                    break;
            }

        }

        /// <summary>
        /// 再生処理
        /// </summary>
        public void PlayPreview()
        {
            playArea.PlayPreview();
        }

        /// <summary>
        /// 停止処理
        /// </summary>
        public void PausePreview()
        {
            this.playArea.PausePreview();
        }

        /// <summary>
        /// フレームシークする
        /// </summary>
        /// <param name="currentFrame"></param>
        public void SetPlayFrame(double currentFrame)
        {
            playArea.SetPlayFrame(currentFrame);
        }

        /// <summary>
        /// Overload that seeks to a range instead of a single frame, passed to playArea unchanged.
        /// </summary>
        public void SetPlayFrame(Poolbar.DataSource.ProjectData.IRange iRange)
        {
            playArea.SetPlayFrame(iRange);
        }
        /// <summary>
        /// Release
        /// </summary>
        public void Release()
        {
            // Releases playArea's timeline; ReleasePlayHandle releases the player handle
            // separately, so a caller that needs both calls both.
            playArea.ReleaseTimeline();
        }
        /// <summary>
        /// プレビュ's Handlerを解放する
        /// </summary>
        public void ReleasePlayHandle()
        {
            playArea.ReleasePlayHandle();
        }

        /// <summary>
        /// 場面調整ボタンを活性 or グレイアウトする
        /// </summary>
        public void EnableScenceAdjustBtn(Boolean bEnable)
        {
            // Disables or enables the scene-adjust button without changing its visibility, which
            // SetPreviewUIType controls.
            this.btAdjustScene.IsEnabled = bEnable;
        }



        
        /// <summary>
        /// プレイバックエリアFrame
        /// </summary>
        public double CurrentFrame
        {
            get
            {
                // No value is stored here; both accessors read and write playArea, so the control
                // and the player always agree.
                return playArea.CurrentFrame;
            }
            set
            {
                playArea.CurrentFrame = value;
            }
        }

        /// <summary>
        /// プレイエリア検索KEY
        /// </summary>
        public string WinKey
        {
            get
            {
                return playArea.WinKey;
            }
            set
            {
                playArea.WinKey = value;
            }
        }

        /// <summary>
        /// プレイバック状態
        /// </summary>
        public PlayStatus PlayStatus
        {
            get
            {
                return playArea.PlayStatus;
            }
        }

        /// <summary>
        /// プレイバックする
        /// </summary>
        public PlayerWindType PlayerWindowType
        {
            get
            {
                return playArea.PlayerWindowType;
            }
            set
            {
                playArea.PlayerWindowType = value;
            }
        }
        #endregion

        #region Private


        /// <summary>
        /// パラメーター初期化
        /// </summary>
        private void InitParam()
        {
            // プレビュードアウのプレビュ
            playArea.IsPreviewMainWindow = false;
        }
        /// <summary>
        /// 初期化時のイベントをバインディング
        /// </summary>
        private void InitEvent()
        {
            // プレビューエリアのイベントをバインディング
            playArea.PreviewStart += new PreviewEventHandler(playArea_PreviewStart);
            // Each re-raising handler passes on the original sender and arguments, so subscribers
            // see playArea as the sender, not this control.
            playArea.PreviewEnd += new PreviewEventHandler(playArea_PreviewEnd);
            playArea.PreviewPlay += new PreviewEventHandler(playArea_PreviewPlay);
            playArea.PreviewError += new PreviewEventHandler(playArea_PreviewError);

            // プレビューエリア・ボリュームのイベントをバインディング
            // 直接に音量を調整
            this.volume.ValueChanged += new RoutedPropertyChangedEventHandler<double>(OnVolumeValueChanged);
            // ミュート
            this.volume.MuteChanged += new RoutedPropertyChangedEventHandler<bool>(OnVolumeMuteChanged);

            // The two handlers toggle the play and pause buttons in opposite directions, so only
            // one of them is visible after either event.
            this.playArea.ButtonStatusChangeHidden += new EventHandler(playArea_ButtonStatusChangeHidden);
            this.playArea.ButtonStatusChangeVisibile += new EventHandler(playArea_ButtonStatusChangeVisibile);
        }


        void playArea_ButtonStatusChangeVisibile(object sender, EventArgs e)
        {
            this.btnPause.Visibility = Visibility.Collapsed;
            this.btnPlay.Visibility = Visibility.Visible;
        }

        void playArea_ButtonStatusChangeHidden(object sender, EventArgs e)
        {
            this.btnPlay.Visibility = Visibility.Collapsed;
            this.btnPause.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// プレビュー起動(開始状態)処理
        /// </summary>
        void playArea_PreviewStart(object sender, PlayEventArgs e)
        {
            // Raised only when there is a subscriber, so a preview event with no listener does not
            // throw NullReferenceException; the same check guards every re-raised event below.
            if (this.PreviewStart != null)
            {
                this.PreviewStart(sender, e);
            }
        }

        /// <summary>
        /// プレビューエラー終了状態処理
        /// </summary>
        void playArea_PreviewError(object sender, PlayEventArgs e)
        {
            if (this.PreviewError != null)
            {
                this.PreviewError(sender, e);
            }
        }

        /// <summary>
        /// 再生状態処理
        /// </summary>
        void playArea_PreviewPlay(object sender, PlayEventArgs e)
        {
            if (this.PreviewPlay != null)
            {
                this.PreviewPlay(sender, e);
            }
        }

        /// <summary>
        /// プレビュー終了処理
        /// </summary>
        void playArea_PreviewEnd(object sender, PlayEventArgs e)
        {
            if (this.PreviewEnd != null)
            {
                this.PreviewEnd(sender, e);
            }
        }

        /// <summary>
        /// 再生停止ボタンクリック処理
        /// </summary>
        private void OnCtrlPlayClick(object sender, RoutedEventArgs e)
        {
            // Forward and Playing both count as playing: a click then pauses, moves focus to
            // btnPlay and raises ClickToPause. Any other status, such as the Stop set on load,
            // starts playback, moves focus to btnPause and raises ClickToPlay. The click events
            // fire after playArea has been told to play or pause.
            if (PlayStatus.Forward == playArea.PlayStatus || PlayStatus.Playing == playArea.PlayStatus)
            {
                playArea.PausePreview();
                this.btnPlay.Focus();
                if (ClickToPause != null)
                {
                    this.ClickToPause(sender, e);
                }
            }
            else
            {
                playArea.PlayPreview();
                this.btnPause.Focus();

                if (ClickToPlay != null)
                {
                    this.ClickToPlay(sender, e);
                }
            }
        }

        /// <summary>
        /// 再生停止ボタンクリック処理
        /// </summary>
        private void OnCtrlPauseClick(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 場面調整クリック処理
        /// </summary>
        private void OnScenceAdjustClick(object sender, EventArgs e)
        {
            // Passes the scene-adjust click to subscribers with the button as sender.
            if (this.ScenceAdjust != null)
            {
                this.ScenceAdjust(sender, e);
            }
        }

        /// <summary>
        /// 再生音量変更処理
        /// </summary>
        private void OnVolumeValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// ミュートスイッチ変更処理
        /// </summary>
        private void OnVolumeMuteChanged(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
        }


        private void PreviewArea_Loaded(object sender, RoutedEventArgs e)
        {
            // Changes the inner layout of playArea: margins on the play-state and seek-bar areas
            // and an 11-unit bottom row.
            playArea.gPlayState.Margin = new Thickness(0, 5, 0, 2);

            // Starting from Stop means the first play-button click takes the play branch of
            // OnCtrlPlayClick.
            playArea.TimelineStatus.PlayStatus = PlayStatus.Stop;

            //下の方の余白
            playArea.GrdPlayThree.Height = new GridLength(11);

            playArea.TimeLineSeekBarBorder.Margin = new Thickness(0, 1, 0, 0);
        }
        #endregion
    }
}
