/*
 * Footer bar for the template and BGM selection screens. Its buttons raise events that the hosting
 * page handles. On Loaded it takes a snapshot of the current project's five detail settings
 * (aspect, length, voice, tactic order, mix rate) and chooses which buttons to show for the
 * application state. The detail-settings button opens a modal dialog. While the dialog is open,
 * every change made in it is written straight into PbProjectMgr.CurrentProject. The snapshot is
 * then used to decide whether OK is enabled, whether OK also raises DetailSetChangedEvent, and
 * what Cancel restores. WinKey must be set before the detail or Next buttons are used, because the
 * wait hook is looked up by that key.
 */
namespace Briradex.PoolBar.Area.TemplateView
{
    #region using

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Briradex.PoolBar.State;
    using Poolbar.DataSource.TemplateData;
    using PbControls;
    using PbCore;
    using Poolbar.DataSource.ProjectData;
    #endregion

    /// <summary>
    /// TemplateListBottomArea.xaml の相互作用ロジック
    /// </summary>
    public partial class BottomArea : UserControl
    {
        #region Private members

        /// <summary>
        /// テンプレート画面かどうか
        /// </summary>
        private bool m_IsTemplateView = true;

        /// <summary>
        /// 詳細設定ボタン押下時に発生するイベント
        /// </summary>
        public event PBottomAreaHandler DetailSettingEvent;

        /// <summary>
        /// 詳細設定画面を閉じた後に発生するイベント
        /// </summary>
        public event PBottomAreaHandler DetailSettingRefreshEvent;

        /// <summary>
        /// 戻るボタン押下時に発生するイベント
        /// </summary>
        public event PBottomAreaHandler BackEvent;

        /// <summary>
        /// 次へボタン押下時に発生するイベント
        /// </summary>
        public event PBottomAreaHandler NextEvent;

        /// <summary>
        /// OKボタン押下時に発生するイベント
        /// </summary>
        public event PBottomAreaHandler OkEvent;

        /// <summary>
        /// キャンセルボタン押下時に発生するイベント
        /// </summary>
        public event PBottomAreaHandler CancelEvent;

        /// <summary>
        /// ボリューム値またはミュートの変更時に発生するイベント
        /// </summary>
        public event PBottomAreaHandler VolumeEvent;

        /// <summary>
        /// DetailSetChanged
        /// </summary>
        public event PBottomAreaHandler DetailSetChangedEvent;

        /// <summary>
        /// Snapshot taken in BottomArea_Loaded. It is stored as the converter's string form, and
        /// RestoreSettiings converts it back to an aspect type.
        /// </summary>
        private string m_CurrentMovieAspect = string.Empty;

        /// <summary>
        /// Snapshot of the project movie length taken on Loaded, compared and restored like the
        /// other snapshot fields.
        /// </summary>
        private long m_CurrentMovieLength;

        private VoiceType m_CurrentVoiceChoice = VoiceType.Beginner;

        private TacticOrderOfMaterials m_CurrentTacticOrder = TacticOrderOfMaterials.Champion;

        /// <summary>
        /// Snapshot of the mix rate, kept as uint to match the project property set through
        /// Convert.ToUInt32.
        /// </summary>
        private uint m_CurrentMixRate = 0;

        /// <summary>
        /// Key of the parent window, used to get its WndWaitHook in DetailSet_Click and
        /// NextButton_Click.
        /// </summary>
        private string m_parentWinKey;

        /// <summary>
        /// Set only after the detail dialog closes while OK is visible, so it is false until then.
        /// </summary>
        private bool m_bIsdetailSettingsChanged = false;

        /// <summary>
        /// Set from outside this control. It keeps OK enabled after the dialog even when the detail
        /// settings ended up unchanged.
        /// </summary>
        private bool m_bIsTemplateOrBGMChanged = false;

        #endregion

        #region Public Methods

        /// <summary>
        /// Initializes a new instance of the <see cref="BottomArea"/> class.
        /// ｺﾝｽﾄﾗｸﾀ
        /// </summary>
        public BottomArea()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets OkButtonContent
        /// OkButtonContent getter and setter
        /// </summary>
        public string OkButtonContent
        {
            get
            {
                // Content must be non-null, because ToString is called on it. The same holds for
                // the other button text getters.
                string strRet = OKButton.Content.ToString();
                return strRet;
            }

            set
            {
                OKButton.Content = value;
            }
        }

        /// <summary>
        /// Gets or sets CancelButtonContent
        /// CancelButtonContent getter and setter
        /// </summary>
        public string CancelButtonContent
        {
            get
            {
                string strRet = CancelButton.Content.ToString();
                return strRet;
            }

            set
            {
                CancelButton.Content = value;
            }
        }

        /// <summary>
        /// Gets or sets NextButtonContent
        /// NextButtonContent getter and setter
        /// </summary>
        public string NextButtonContent
        {
            get
            {
                string strRet = NextButton.Content.ToString();
                return strRet;
            }

            set
            {
                NextButton.Content = value;
            }
        }

        /// <summary>
        /// Gets or sets BackButtonContent
        /// BackButtonContent getter and setter
        /// </summary>
        public string BackButtonContent
        {
            get
            {
                string strRet = BackButton.Content.ToString();
                return strRet;
            }

            set
            {
                BackButton.Content = value;
            }
        }

        /// <summary>
        /// Gets IsTemplateView
        /// 現在の状態がテンプレート選択・更新かどうか
        /// </summary>
        public bool IsTemplateView
        {
            get
            {
                // Recomputed from StateManager on every read, so the cached field only holds the
                // last answer.
                if (StateManager.CurrentState == AppState.asSelectTemplate
                    || StateManager.CurrentState == AppState.asUpdateTemplate)
                {
                    m_IsTemplateView = true;
                }
                else
                {
                    m_IsTemplateView = false;
                }

                return m_IsTemplateView;
            }
        }

        /// <summary>
        /// ウィンドウkey
        /// </summary>
        public string WinKey
        {
            set { m_parentWinKey = value; }
            get { return m_parentWinKey; }
        }

        /// <summary>
        /// 詳細設定の変更があったのかを示す値
        /// </summary>
        public bool IsDetailSettingsChanged
        {
            get { return m_bIsdetailSettingsChanged ; }
        }

        /// <summary>
        /// 動画画像とBGMのどちらか一つが変更があったのかを示す値
        /// </summary>
        public bool IsTemplateOrBGMChanged
        {
            get { return m_bIsTemplateOrBGMChanged; }
            set { m_bIsTemplateOrBGMChanged = value; }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// 詳細設定ボタン押下処理
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void DetailSet_Click(object sender, RoutedEventArgs e)
        {
            // Raised before any values are passed to the dialog, so handlers run while the project
            // still holds its pre-dialog settings.
            if (this.DetailSettingEvent != null)
            {
                this.DetailSettingEvent(this, new BottomAreaEventArgs());
            }

            // MovieSetterのパラメータを渡す
            MovieConfigureBasePage.SetValue(MovieConfigureValueOption.MovieAspect, MovieAspectConverter.AspectTypeConvertString( PbProjectMgr.CurrentProject.Aspect));
            MovieConfigureBasePage.SetValue(MovieConfigureValueOption.MovieLength, PbProjectMgr.CurrentProject.MovieLength);
            MovieConfigureBasePage.SetValue(MovieConfigureValueOption.MusicVoice, PbProjectMgr.CurrentProject.VoiceChoice);
            MovieConfigureBasePage.SetValue(MovieConfigureValueOption.TacticOrder, PbProjectMgr.CurrentProject.TacticOrder);
            MovieConfigureBasePage.SetValue(MovieConfigureValueOption.MixRate, PbProjectMgr.CurrentProject.MixRate);

            // The dialog starts with the values that were just pushed to MovieConfigureBasePage,
            // and it is told whether the template screen is active.
            MovieSetter2 movieSetter = new MovieSetter2();
            movieSetter.IsTemplateView = this.IsTemplateView;

            // Subscribing before ShowDialog makes every value change in the dialog update the
            // current project at once. The handler is removed after the dialog closes so the
            // static event stops calling this control.
            MovieConfigureBasePage.MovieConfigureValueChanged += this.MovieConfigureBasePage_MovieConfigureValueChanged;

            // Records the user's mute state so that, on template screens, sound is muted only for
            // the time of the dialog and unmuted afterward only if it was not muted before.
            bool tCurrVolumIsMute = menubuttonwithchange.IsMuted;

            if (StateManager.CurrentState == AppState.asSelectTemplate ||
                StateManager.CurrentState == AppState.asUpdateTemplate)
            {
                if (!tCurrVolumIsMute)
                {
                    menubuttonwithchange.IsMuted = true;
                }
            }
            // Puts the parent window's wait hook into waiting mode with a wait cursor before the
            // modal dialog opens.
            WndWaitHook.GetWaitHook(this.m_parentWinKey).IsAwaysWait = true;
            WndWaitHook.GetWaitHook(this.m_parentWinKey).ChangeWaitCursor(true);
            movieSetter.Owner = Window.GetWindow(this);
            movieSetter.WindowStartupLocation =
                WindowStartupLocation.CenterOwner;
            // Blocks until the dialog closes; all project changes have been applied by the time
            // the code below runs.
            movieSetter.ShowDialog();

            if (StateManager.CurrentState == AppState.asSelectTemplate ||
                StateManager.CurrentState == AppState.asUpdateTemplate)
            {
                if (!tCurrVolumIsMute)
                {
                    menubuttonwithchange.IsMuted = false;
                }
            }
                  
            // Lets the host refresh its view from the project values the dialog may have changed.
            if (DetailSettingRefreshEvent != null)
            {
                DetailSettingRefreshEvent(this, new BottomAreaEventArgs());
            }
            MovieConfigureBasePage.MovieConfigureValueChanged -= this.MovieConfigureBasePage_MovieConfigureValueChanged;


            // OK is visible only in the update states chosen in BottomArea_Loaded, so OK-state
            // handling is skipped on the select screens.
            if (this.OKButton.Visibility == System.Windows.Visibility.Visible)
            {
                // Changed details always enable OK. Unchanged details enable it only if a template
                // or BGM change was recorded, so reverting every detail disables OK again.
                if (this.IsDetailSettingChanged())
                {
                    this.m_bIsdetailSettingsChanged = true;
                    this.OKButton.IsEnabled = true;
                    return ;
                }
                else
                {
                    this.m_bIsdetailSettingsChanged = false;
                    if (this.m_bIsTemplateOrBGMChanged == true)
                    {
                        this.OKButton.IsEnabled = true;
                    }
                    else
                    {
                        this.OKButton.IsEnabled = false;
                    }
                }
            }           

        }

        // MovieConfigureChange event
        private void MovieConfigureBasePage_MovieConfigureValueChanged(object sender, MovieConfigureValueChangedEventArgs e)
        {
            // Maps each dialog option onto the matching project property. NewValue must have the
            // type each cast expects, and unknown options are ignored.
            switch (e.ValueOption)
            {
                case MovieConfigureValueOption.MovieLength:
                    PbProjectMgr.CurrentProject.MovieLength = (long)e.NewValue;
                    break;
                case MovieConfigureValueOption.MovieAspect:
                    PbProjectMgr.CurrentProject.Aspect = MovieAspectConverter.ConvertAspectType((string)e.NewValue);
                    break;
                case MovieConfigureValueOption.MusicVoice:
                    PbProjectMgr.CurrentProject.VoiceChoice = (VoiceType)e.NewValue;
                    break;
                case MovieConfigureValueOption.TacticOrder:
                    PbProjectMgr.CurrentProject.TacticOrder = (TacticOrderOfMaterials)e.NewValue;
                    break;
                case MovieConfigureValueOption.MixRate:
                    // Convert.ToUInt32 accepts any convertible numeric NewValue, but throws for
                    // negative or too-large values.
                    PbProjectMgr.CurrentProject.MixRate = Convert.ToUInt32(e.NewValue);
                    break;
                default:
                    break;

            }
        }

        /// <summary>
        /// 戻るボタン押下処理
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void Back_Click(object sender, RoutedEventArgs e)
        {
            if (this.BackEvent != null)
            {
                this.BackEvent(this, new BottomAreaEventArgs());
            }
        }

        /// <summary>
        /// 次へボタン押下処理
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            //WaitCursor中の時クリック反応しないのでその防止        
            if (!WndWaitHook.GetWaitHook(this.m_parentWinKey).IsWaitCursor)
            {
                if (this.NextEvent != null)
                {
                    this.NextEvent(this, new BottomAreaEventArgs());
                }
            }
        }

        /// <summary>
        /// OKボタン押下処理
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void OK_Click(object sender, RoutedEventArgs e)
        {

            // When no OK handler is subscribed, nothing is raised, including the detail-change
            // event.
            if (this.OkEvent != null)
            {
                // The project is compared with the Loaded snapshot using the same five checks as
                // IsDetailSettingChanged. When anything differs, DetailSetChangedEvent is raised
                // before OkEvent and without a null check, so it needs a subscriber in that case.
                if (m_CurrentMovieAspect != MovieAspectConverter.AspectTypeConvertString(PbProjectMgr.CurrentProject.Aspect)
                    || m_CurrentMovieLength != PbProjectMgr.CurrentProject.MovieLength
                    || m_CurrentVoiceChoice != PbProjectMgr.CurrentProject.VoiceChoice
                    || m_CurrentTacticOrder != PbProjectMgr.CurrentProject.TacticOrder
                    || m_CurrentMixRate != PbProjectMgr.CurrentProject.MixRate)
                {
                    this.DetailSetChangedEvent(this, new BottomAreaEventArgs());
                }
                this.OkEvent(this, new BottomAreaEventArgs());

            }
        }

        /// <summary>
        /// Returns true when any of the five current project values differs from the Loaded
        /// snapshot. For example, a snapshot mix rate of 0 and a current one of 50 gives true. The
        /// aspect is compared in its string form.
        /// </summary>
        public bool IsDetailSettingChanged()
        {
            bool tIsChanged = false;
            if (m_CurrentMovieAspect != MovieAspectConverter.AspectTypeConvertString(PbProjectMgr.CurrentProject.Aspect)
              || m_CurrentMovieLength != PbProjectMgr.CurrentProject.MovieLength
              || m_CurrentVoiceChoice != PbProjectMgr.CurrentProject.VoiceChoice
              || m_CurrentTacticOrder != PbProjectMgr.CurrentProject.TacticOrder
              || m_CurrentMixRate != PbProjectMgr.CurrentProject.MixRate)
            {
                tIsChanged = true;
            }
            return tIsChanged;
        }

        /// <summary>
        /// キャンセルボタン押下処理
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // The restore runs only when a cancel handler is subscribed, and it runs before the
            // event so handlers see the reverted project.
            if (this.CancelEvent != null)
            {
                RestoreSettiings();
                this.CancelEvent(this, new BottomAreaEventArgs());
            }
        }


        /// <summary>
        /// Writes all five snapshot values back to the current project when at least one differs;
        /// when none differ, the project is left untouched.
        /// </summary>
        public void RestoreSettiings()
        {
            if (m_CurrentMovieAspect != MovieAspectConverter.AspectTypeConvertString(PbProjectMgr.CurrentProject.Aspect)
              || m_CurrentMovieLength != PbProjectMgr.CurrentProject.MovieLength
              || m_CurrentVoiceChoice != PbProjectMgr.CurrentProject.VoiceChoice
              || m_CurrentTacticOrder != PbProjectMgr.CurrentProject.TacticOrder
              || m_CurrentMixRate != PbProjectMgr.CurrentProject.MixRate)
            {
                //戻す
                PbProjectMgr.CurrentProject.Aspect = MovieAspectConverter.ConvertAspectType(m_CurrentMovieAspect);
                PbProjectMgr.CurrentProject.MovieLength = m_CurrentMovieLength;
                PbProjectMgr.CurrentProject.VoiceChoice = m_CurrentVoiceChoice;
                PbProjectMgr.CurrentProject.TacticOrder = m_CurrentTacticOrder;
                PbProjectMgr.CurrentProject.MixRate = m_CurrentMixRate;
            }
        }
        /// <summary>
        /// ボリューム値変更時の処理
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void VolumeMenu_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Volume changes carry the new value with IsValueChanged true, while mute changes set
            // IsMute with it false. Handlers of the shared VolumeEvent tell them apart by that
            // flag.
            BottomAreaEventArgs args = new BottomAreaEventArgs();
            args.NewValue = e.NewValue;
            args.IsValueChanged = true;

            if (this.VolumeEvent != null)
            {

                this.VolumeEvent(this, args);

            }
        }

        /// <summary>
        /// ミュート値変更時の処理
        /// </summary>
        /// <param name="sender">イベント発生元オブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void VolumeMenu_MuteChanged(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            BottomAreaEventArgs args = new BottomAreaEventArgs();
            args.IsMute = e.NewValue;
            args.IsValueChanged = false;

            if (this.VolumeEvent != null)
            {
                this.VolumeEvent(this, args);
            }
        }

        private void BottomArea_Loaded(object sender, RoutedEventArgs e)
        {
            //　画面情報を更新する
            RoutedPropertyChangedEventArgs<double> volumeNewVal = new RoutedPropertyChangedEventArgs<double>(0, this.menubuttonwithchange.Value);
            // Replays the control's current volume and then its mute state through the normal
            // handlers, so the host receives the initial values on load. Only NewValue is read;
            // the old values passed here are not.
            this.VolumeMenu_ValueChanged(this, volumeNewVal);
            RoutedPropertyChangedEventArgs<bool> muteNewVal = new RoutedPropertyChangedEventArgs<bool>(false, this.menubuttonwithchange.IsMuted);
            this.VolumeMenu_MuteChanged(this, muteNewVal);

            // The snapshot is taken at load time and is the baseline for every later change check,
            // Cancel restore and OK comparison.
            m_CurrentMovieAspect = MovieAspectConverter.AspectTypeConvertString(PbProjectMgr.CurrentProject.Aspect);
            m_CurrentMovieLength = PbProjectMgr.CurrentProject.MovieLength;
            m_CurrentVoiceChoice = PbProjectMgr.CurrentProject.VoiceChoice;
            m_CurrentTacticOrder = PbProjectMgr.CurrentProject.TacticOrder;
            m_CurrentMixRate = PbProjectMgr.CurrentProject.MixRate;

            //現在Appの状態を見て、ボタンを切り替える。
            switch (StateManager.CurrentState)
            {
                case AppState.asSelectTemplate :
                    this.DetailSet.Visibility = System.Windows.Visibility.Visible;
                    this.NextButton.Visibility = System.Windows.Visibility.Visible;
                    this.OKButton.Visibility = System.Windows.Visibility.Collapsed;
                    this.CancelButton.Visibility = System.Windows.Visibility.Collapsed;
                    this.BackButton.Visibility = System.Windows.Visibility.Collapsed;
                    break;

                case AppState.asUpdateTemplate:
                    this.DetailSet.Visibility = System.Windows.Visibility.Visible;
                    this.NextButton.Visibility = System.Windows.Visibility.Collapsed;
                    this.OKButton.Visibility = System.Windows.Visibility.Visible;
                    this.CancelButton.Visibility = System.Windows.Visibility.Visible;
                    this.BackButton.Visibility = System.Windows.Visibility.Collapsed;
                    // In the update states OK starts disabled and is enabled only after a change
                    // is detected.
                    this.OKButton.IsEnabled = false;
                    break;

                case AppState.asSelectBGM:
                    this.DetailSet.Visibility = System.Windows.Visibility.Visible;
                    this.NextButton.Visibility = System.Windows.Visibility.Visible;
                    this.OKButton.Visibility = System.Windows.Visibility.Collapsed;
                    this.CancelButton.Visibility = System.Windows.Visibility.Collapsed;
                    this.BackButton.Visibility = System.Windows.Visibility.Visible;
                    break; 

                case AppState.asUpdateBGM:
                    this.DetailSet.Visibility = System.Windows.Visibility.Visible;
                    this.NextButton.Visibility = System.Windows.Visibility.Collapsed;
                    this.OKButton.Visibility = System.Windows.Visibility.Visible;
                    this.CancelButton.Visibility = System.Windows.Visibility.Visible;
                    this.BackButton.Visibility = System.Windows.Visibility.Collapsed;
                    this.OKButton.IsEnabled = false;
                    break; 

                // Other states leave the button visibility as the markup defines it.
                default:
                    break;
            }
        }

        private void BottomArea_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Clears all eight public events so this control no longer holds its subscribers. The
        /// MovieConfigureBasePage handler is already removed after each dialog.
        /// </summary>
        public void Dispose() 
        {
            this.DetailSettingEvent = null;
            this.DetailSettingRefreshEvent = null;
            this.BackEvent = null;
            this.NextEvent = null;
            this.OkEvent = null;
            this.CancelEvent = null;
            this.VolumeEvent = null;
            this.DetailSetChangedEvent = null;
        }
        #endregion
    }
}
