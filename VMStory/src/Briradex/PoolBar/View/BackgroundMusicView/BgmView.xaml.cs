/*
 * Page for choosing background music in two modes set by StateManager.CurrentState: in asSelectBGM
 * it labels Back and Next, and Next applies the music and moves to asMakeTimeline; in other states
 * it labels OK and Cancel, where OK applies a changed track or setting (asking first in
 * asUpdateBGM) and Cancel returns to asPreview. Next, OK and Cancel share a prologue: end an
 * unfinished recommended-music load, tell an owning TemplateAndBGMDlg it is closing by itself,
 * stop playback. Next and OK then commit with SetCurrentMusicToProject before changing state, and
 * clicks in the music list reuse the same OK and Next logic.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Poolbar.EngineFacade;
using Poolbar.DataSource.RenderData;
using Briradex.PoolBar.Dialog.TemplateAndBGM;
using Briradex.PoolBar.State;
using Briradex.PoolBar.Area.TemplateView;
using Briradex.PoolBar.Area.BackgroundMusic;
using PbCore;
using PbResource;
namespace Briradex.PoolBar.View.BackgroundMusicView
{
    /// <summary>
    /// BgmView.xaml の相互作用ロジック
    /// </summary>
    public partial class BgmView : BaseView
    {
        /// <summary>
        /// スレッドで表示するのに使うウィンドウに登録するキー
        /// </summary>
        const string TMP_KEY = "M_TMP_KEY";

        /// <summary>
        /// 詳細設定が変更かどうかチェックのフラグ
        /// </summary>
        Boolean m_IsDetailSetChanged = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public BgmView()
        {
            InitializeComponent();
            // musicArea gets this view as LogicParent here and loses it in OnUninit, which only
            // runs when Uninitialize is called.
            this.musicArea.LogicParent = this;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        protected override void OnInit()
        {

        }

        /// <summary>
        /// 終了処理
        /// </summary>
        protected override void OnUninit()
        {
            // Tear-down order: both bars are disposed, playback is stopped before musicArea is
            // flagged closed and detached from this view, and only then is musicArea disposed.
            topArea.Dispose();
            bottomArea.Dispose();
            musicArea.StopMusic();
            musicArea.IsClosed = true;
            musicArea.LogicParent = null;
            musicArea.Dispose();
        }

        /// <summary>
        /// ロード完了（ドラッグ開始前にトップエリアの表示が必要なため）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Labels depend on state: asSelectBGM names the Back and Next buttons, any other state
            // names OK and Cancel.
            topArea.MainLabelContent = StringLoader.GlobalStringLoader.GetString("M_BGM_STR_3");
            topArea.HTMLHelpContextID = HTMLHelpContextID.BgmView;
            if (AppState.asSelectBGM == StateManager.CurrentState)//5_1_28_24
            {
                topArea.SubLabelContent = StringLoader.GlobalStringLoader.GetString("M_BGM_STR_4");
                bottomArea.BackButtonContent = StringLoader.GlobalStringLoader.GetString("M_BGM_STR_23");
                bottomArea.NextButtonContent = StringLoader.GlobalStringLoader.GetString("M_BGM_STR_24");
            }
            else
            {
                topArea.SubLabelContent = StringLoader.GlobalStringLoader.GetString("M_BGM_STR_4_1");
                bottomArea.OkButtonContent = StringLoader.GlobalStringLoader.GetString("M_BGM_STR_30");
                bottomArea.CancelButtonContent = StringLoader.GlobalStringLoader.GetString("M_BGM_STR_31");
            }
            // The hosting window is registered with WndWaitHook under TMP_KEY, and the same key
            // goes to bottomArea and musicArea so all three refer to this window.
            WndWaitHook.RegisteWindow(Window.GetWindow(this), TMP_KEY);
            bottomArea.WinKey = TMP_KEY;
            musicArea.WinKey = TMP_KEY;//5_1_26_28
        }

        /// <summary>
        /// 戻るボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnBack(object sender, BottomAreaEventArgs e)
        {
            //おすすめBGMクリア 
            //5_2_29_7不具合対応（フラグチェックのタイミングの問題です）
            if (!musicArea.IsLoaded)
            {
                // If the list has not finished loading, the recommended-music load is marked
                // ended; going back never commits music and always moves to asSelectTemplate.
                musicArea.IsLoadRecommendedMusicEnd = true;
            }
            // 2011_4_6 追加 BGM選択画面の戻るボタンをおしたときに、まだ再生されていた
            musicArea.StopMusic();
            // 状態を新規作成の（テンプレート選択ダイアログのみ）状態へ遷移
            StateManager.SetState(AppState.asSelectTemplate);
        }

        /// <summary>
        /// 次へボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnNext(object sender, BottomAreaEventArgs e)
        {
            // Next shares its body with a list double-click in asSelectBGM.
            this.OnNextButton();
        }

        /// <summary>
        /// [次へ]ボタンの処理
        /// </summary>
        /// <since>5_3_1</since>
        private void OnNextButton()
        {
            //おすすめBGMクリア 
            //5_2_29_7不具合対応（フラグチェックのタイミングの問題です）
            if (!musicArea.IsLoaded)
            {
                // A wait cursor is shown only when the recommended-music load has to be marked
                // ended here.
                this.Cursor = Cursors.Wait;//5_2_27_3不具合対応 「00」対応
                musicArea.IsLoadRecommendedMusicEnd = true;
            }
            //5_1_35_1 bugid_5_1_26_16 start
            Window window = Window.GetWindow(this);
            // Only a TemplateAndBGMDlg host is told the coming close is its own; other hosts are
            // left alone.
            if (window is TemplateAndBGMDlg)
            {
                TemplateAndBGMDlg dlg = (TemplateAndBGMDlg)window;
                dlg.IsCloseBySelf = true;
            }
            //5_1_35_1 bugid_5_1_26_16 end
            // 停止処理
            musicArea.StopMusic();
            // Only a successful commit marks the project changed and moves to asMakeTimeline; on
            // failure the page stays, with playback stopped.
            Boolean succeed = musicArea.SetCurrentMusicToProject();

            // プロジェクトを拡張子変更 インポイント、アウトポイントの初期化
            if (succeed)
            {
                PbProjectMgr.IsProjectChanged = true;
                // タイムライン生成化面へ遷移
                StateManager.SetState(AppState.asMakeTimeline);

            }
        }

        /// <summary>
        /// 決定ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOk(object sender, BottomAreaEventArgs e)
        {
            // OK shares its body with a list double-click in asUpdateBGM.
            this.OnOkButton();
        }

        /// <summary>
        /// 決定ボタンの処理
        /// </summary>
        /// <since>5_3_1</since>
        private void OnOkButton()
        {
            //おすすめBGMクリア 
            //5_2_29_7不具合対応（フラグチェックのタイミングの問題です）
            if (!musicArea.IsLoaded)
            {
                this.Cursor = Cursors.Wait;//5_2_27_3不具合対応 「00」対応
                musicArea.IsLoadRecommendedMusicEnd = true;
            }
            //5_1_35_1 bugid_5_1_26_16 start
            Window window = Window.GetWindow(this);
            if (window is TemplateAndBGMDlg)
            {
                TemplateAndBGMDlg dlg = (TemplateAndBGMDlg)window;
                dlg.IsCloseBySelf = true;
            }
            //5_1_35_1 bugid_5_1_26_16 end 
            // 停止処理
            musicArea.StopMusic();

            // Playback is stopped before changes are checked; a different track or a changed
            // detail setting in bottomArea both count.
            Boolean musicIsChanged = musicArea.CheckMusicChanged();//5_2_27_11 修正

            if (musicIsChanged || bottomArea.IsDetailSettingChanged())
            {
                // In asUpdateBGM, applying new music discards the timeline, so the user must
                // confirm first; defaultValue is passed to the dialog by reference.
                if (StateManager.CurrentState == AppState.asUpdateBGM)
                {
                    // 削除タイムラインの警告実装
                    Boolean defaultValue = true;//5_1_17_6 修正

                    //5_4_52_1不具合対応
                    MessageBoxResult caution;
                    caution = PbMessageBox.ShowIsOrNotDestroyTimeLine(Application.Current.MainWindow as IMessageBoxParent, ref defaultValue);

                    // Yes commits and moves to asMakeTimeline; if the commit fails, the method
                    // ends with no state change.
                    if (MessageBoxResult.Yes == caution)
                    {
                        //タイムラインを削除
                        Boolean succeed2 = musicArea.SetCurrentMusicToProject();
                        if (succeed2)
                        {
                            PbProjectMgr.IsProjectChanged = true;
                            StateManager.SetState(AppState.asMakeTimeline);
                            return;
                        }
                    }
                    else
                    {
                        // 詳細設定はキャンセルに変更を入れる
                        this.m_IsDetailSetChanged = false;
                        //5_1_35_1 bugid_5_1_26_16 start
                        if (window is TemplateAndBGMDlg)
                        {
                            // Declining keeps the page open: the detail flag is cleared and
                            // IsCloseBySelf is reset so the dialog is not treated as closing by
                            // itself.
                            TemplateAndBGMDlg dlg = (TemplateAndBGMDlg)window;
                            dlg.IsCloseBySelf = false;
                        }
                        //5_1_35_1 bugid_5_1_26_16 end
                        return;
                    }
                }
                else
                {
                    // タイムライン生成画面からきた場合
                    Boolean succeed2 = musicArea.SetCurrentMusicToProject();
                    // Outside asUpdateBGM no confirmation is asked; a successful commit leads
                    // straight to asMakeTimeline.
                    if (succeed2)
                    {
                        PbProjectMgr.IsProjectChanged = true;
                        StateManager.SetState(AppState.asMakeTimeline);
                        return;
                    }
                }
            }
            else
            {
                // 5_1_31おすすめBGMを再生中にうっかり[ＯＫ]ボタンを押したときはReorder()によるタイムライン生成ができない
                if (!this.musicArea.IsLoaded)
                {
                    // With nothing changed, RemoveEmptyItem runs on a list that has not finished
                    // loading before the existing timeline is checked.
                    this.musicArea.RemoveEmptyItem();
                }
                // 状態更新・遷移
                if (PbProjectMgr.IsMakeTimelineOK)
                {
                    // IsMakeTimelineOK decides between previewing the current timeline and showing
                    // ErInsertMaterialFailBGM over the main window, which leaves the page in
                    // place.
                    StateManager.SetState(AppState.asPreview);
                    //5_4_21_2不具合対応
                    return;
                }

                PbCore.ErrorCase.ShowErrorMessage(Poolbar.EngineFacade.ErrorId.ErInsertMaterialFailBGM, 
                    Application.Current.MainWindow as IMessageBoxParent);//5_4_22_2パブリケーション対応（WinFormsダイアログを親とするとメモリーリークすることがある）
            }
        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCancel(object sender, BottomAreaEventArgs e)
        {
            //5_1_31おすすめBGMを再生中にうっかり[キャンセル]ボタンが押したら、おすすめBGMは今回より追加用の欄に入らなくて済む
            if (!this.musicArea.IsLoaded)
            {
                // Unlike Next and OK, Cancel also calls RemoveEmptyItem when the list has not
                // finished loading.
                this.musicArea.IsLoadRecommendedMusicEnd = true;
                this.musicArea.RemoveEmptyItem();
            }
            //5_1_35_1 bugid_5_1_26_16 start
            Window window = Window.GetWindow(this);
            if (window is TemplateAndBGMDlg)
            {
                TemplateAndBGMDlg dlg = (TemplateAndBGMDlg)window;
                dlg.IsCloseBySelf = true;
            }
            //5_1_35_1 bugid_5_1_26_16 end
            // 停止処理
            musicArea.StopMusic();
            // The selection is reverted through SelectedMusicCanceled and the state always returns
            // to asPreview, with no commit.
            musicArea.SelectedMusicCanceled();
            //状態更新・遷移
            StateManager.SetState(AppState.asPreview);
        }

        /// <summary>
        /// 詳細設定ボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDetailSetting(object sender, BottomAreaEventArgs e)
        {
            // 停止処理
            musicArea.StopMusic();
        }

        /// <summary>
        /// 音量バーの値が変わった時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnVolumeChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // 音量変更
            this.musicArea.SetMusicPlayerVolume(e.NewValue);
        }

        /// <summary>
        /// 詳細設定変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OnDetailSetChanged(object sender, BottomAreaEventArgs args)
        {
            //詳細設定が変更かどうかチェックのフラグ
            if (this.m_IsDetailSetChanged)
            {
                // The flag flips on every event, so two changes in a row leave it false again;
                // OnOkButton also clears it when the user declines.
                this.m_IsDetailSetChanged = false;
            }
            else
            {
                this.m_IsDetailSetChanged = true;
            }
        }

        /// <summary>
        /// BGMリストエリアのChoisedItemをダブルクリックしたらけどうするか処理
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">BGMリストエリアダブルクリックイベントのデータ</param>
        private void musicArea_BgmListAreaDoubleClick(object sender, EventArgs e)
        {
            //ダブルクリックでOK(CurrentItem）
            if (AppState.asUpdateBGM == StateManager.CurrentState)
            {
                // A double-click acts as OK in asUpdateBGM and as Next in asSelectBGM; other
                // states ignore it.
                OnOkButton();
            }
            else if (AppState.asSelectBGM == StateManager.CurrentState)
            {
                OnNextButton();
            }
        }

        /// <summary>
        /// BGMリストエリアのChoisedItemをシングルクリックしたらけどうするか処理
        /// </summary>
        /// <param name="sender">送信者</param>
        /// <param name="e">BGMリストエリアシングルクリックイベントのデータ</param>
        private void musicArea_BgmListAreaSingleClick(object sender, EventArgs e)
        {
            //5_1_25_3
            // 更新モードの場合
            if (AppState.asUpdateBGM == StateManager.CurrentState)
            {
                // The OK button is recomputed only in asUpdateBGM while it is visible: it is
                // enabled when the track differs or bottomArea.IsDetailSettingsChanged is set, and
                // IsTemplateOrBGMChanged follows the track check alone.
                Boolean musicFileIsChanged = musicArea.CheckMusicChanged();//5_2_27_11修正
                if (System.Windows.Visibility.Visible == this.bottomArea.OKButton.Visibility)
                {
                    // nameは両方がある場合か、共通しないときは
                    if (musicFileIsChanged)
                    {
                        bottomArea.IsTemplateOrBGMChanged = true;
                        bottomArea.OKButton.IsEnabled = true;
                    }
                    else
                    {
                        bottomArea.IsTemplateOrBGMChanged = false;
                        // 詳細設定し変更した場合は
                        if (bottomArea.IsDetailSettingsChanged)
                        {
                            bottomArea.OKButton.IsEnabled = true;
                        }
                        else
                        {
                            bottomArea.OKButton.IsEnabled = false;
                        }
                    }
                }
            }
        }
    }
}
