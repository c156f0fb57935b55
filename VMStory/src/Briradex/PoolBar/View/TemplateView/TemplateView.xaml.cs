/*
 * Code-behind for a template selection view. It coordinates a category list, a template list, a
 * top label area and a bottom button area, and moves the application between states through
 * StateManager. Picking a category refilters the template list. Next, or a double-click in the
 * select-template state, validates the selection, stores the template in the project and advances
 * to BGM selection. OK, or a double-click in the update-template state, asks for confirmation when
 * the template or detail settings changed, then goes to timeline creation; if nothing changed it
 * returns to preview. Cancel returns to preview. OnUninit disposes the child areas and clears the
 * content.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Briradex.PoolBar.Area.TemplateView;
using PbCore;
using PbResource;
using Briradex.PoolBar.State;
using Briradex.PoolBar.Dialog.TemplateAndBGM;
using Poolbar.DataSource.TemplateData;
using Briradex.PoolBar.Area.BackgroundMusic;
using Briradex.PoolBar.Area;
using System.Windows.Threading;

namespace Briradex.PoolBar.View.TemplateView
{
    /// <summary>
    /// TemplateView.xaml の相互作用ロジック
    /// </summary>
    public partial class TemplateView : BaseView
    {
        /// <summary>
        /// Key of the wait-cursor hook used by OnNextButton and StopWaitCursor. templateView_Loaded
        /// also assigns it to bottomArea.WinKey.
        /// </summary>
        private const string TMP_KEY = "M_TMP_KEY";
        private const double DEFAULT_VOLUME_VALUE = 0.5;

        /// <summary>
        /// Flipped on every OnDetailSetChanged call, and reset to false when the user declines the
        /// OK confirmation.
        /// </summary>
        private bool m_IsDetailSetChanged = false;

        /// <summary>
        /// Non-null only from the moment OnNextButton starts the timer until its first tick runs
        /// StopWaitCursor.
        /// </summary>
        private DispatcherTimer NextSetTimer = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TemplateView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 機能 カテゴリリストが変更されたときの処理<br/>
        /// パラメータ <see cref="object"/>E引数<br/>
        /// 戻り値 なし
        /// </summary>
        public void OnCategoryChange(object sender, TemplateCategoryAreaEventArgs args)
        {
            //テンプレートリストを選択されたカテゴリに変更
            this.templateListArea.TemplateCategoryChanged(args.SelectedCategoryIndex);
            // Recomputes the OK button state against the new list contents, because the selection
            // may now differ from the current template.
            ChangOKButtonEnableState();
        }

        /// <summary>
        /// 機能 次へボタンが押されたときの処理<br/>
        /// パラメータ <see cref="object"/>E引数<br/>
        /// 戻り値 なし
        /// </summary>
        public void OnNext(object sender, BottomAreaEventArgs args)
        {
            // Shares its logic with the template-list double-click handler, which calls
            // OnNextButton in the select-template state.
            OnNextButton();       
        }

        private void OnNextButton()
        {
            // Forces the wait cursor on before the work below. The timer has ApplicationIdle
            // priority, so its tick runs only after pending higher-priority dispatcher work. The
            // cursor is therefore cleared at least 500 ms later, once the UI is idle.
            PbCore.WndWaitHook.GetWaitHook(TMP_KEY).IsAwaysWait = true;
            PbCore.WndWaitHook.GetWaitHook(TMP_KEY).ChangeWaitCursor(true);
            NextSetTimer = new DispatcherTimer(DispatcherPriority.ApplicationIdle, this.Dispatcher);
            NextSetTimer.Interval = TimeSpan.FromMilliseconds(500);
            NextSetTimer.Tick += new EventHandler(StopWaitCursor);
            NextSetTimer.Start();

            //テンプレートが選択されているか
            bool isSelectTemp = false;
            //リストが選択しているか
            bool isChecked = false;

            //テンプレートが存在しているか
            isSelectTemp = this.templateListArea.CheckTemplateListContainItem();

            //リストが選択しているか
            isChecked = this.templateListArea.CheckTemplateFile();
            // Both checks must pass: the list must contain an item and a template file must be
            // selected. Otherwise a generic error box is shown and the state does not change,
            // although the timer still clears the wait cursor.
            if (isSelectTemp && isChecked)
            {
                bool isTemplateCha = templateListArea.CheckTemplateChanged();
                // The static flag on BackGroundMusicListCollection records, for the next step,
                // whether the template or the detail settings changed. It is set false when
                // neither did.
                if (isTemplateCha || bottomArea.IsDetailSettingChanged())
                {
                    BackGroundMusicListCollection.IsTemplateChaged = true;
                }
                else
                {
                    BackGroundMusicListCollection.IsTemplateChaged = false;
                }

                //テンプレート設定
                this.templateListArea.SetSelectedTemplate();

                bool ret = PbProjectMgr.SetTemplate();

                // The view advances to BGM selection only when the project manager accepts the
                // template. On false the view stays where it is.
                if (ret)
                {
                    this.templateListArea.StopTemplateAreaWorking();
                    StateManager.SetState(AppState.asSelectBGM);
                }
            }
            else
            {
                PbMessageBox.ShowUnKnownErrorInfo(Window.GetWindow(this));
                return;
            }
        }

        /// <summary>
        /// 机能 窗口光标处理<br/>
        /// パラメータ <see cref="object"/>E引数<br/>
        /// 戻り値 なし
        /// </summary>
        private void StopWaitCursor(object sender, EventArgs e)
        {
            // Stopping the timer and detaching this handler on the first tick turns the repeating
            // DispatcherTimer into a one-shot.
            if (NextSetTimer != null)
            {
                NextSetTimer.Stop();
                NextSetTimer.Tick -= new EventHandler(StopWaitCursor);
                NextSetTimer = null;
            }

            // Looks the hook up again by the same key and clears both the always-wait flag and the
            // cursor, undoing both settings made in OnNextButton.
            IWndWaitHook waitHook = PbCore.WndWaitHook.GetWaitHook(TMP_KEY);
            if (waitHook != null)
            {
                waitHook.IsAwaysWait = false;
                waitHook.ChangeWaitCursor(false);
            }
        }

        /// <summary>
        /// 機能 詳細設定が更新されたときの処理<br/>
        /// パラメータ <see cref="object"/>E引数<br/>
        /// 戻り値 なし
        /// </summary>
        public void OnDetailRefresh(object sender, BottomAreaEventArgs args)
        {
            // The sub-label depends on the project aspect: 16:9 projects use key M_TMP_STR_3_2 and
            // every other aspect uses M_TMP_STR_3_1. templateView_Loaded makes the same choice.
            if (PbProjectMgr.CurrentProject.Aspect == AspectType.V16x9)
            {
                topArea.SubLabelContent = StringLoader.GlobalStringLoader.GetString("M_TMP_STR_3_2");
            }
            else
            {
                topArea.SubLabelContent = StringLoader.GlobalStringLoader.GetString("M_TMP_STR_3_1");
            }
        }

        /// <summary>
        /// 機能 決定ボタンが押されたときの処理<br/>
        /// パラメータ <see cref="object"/>E引数<br/>
        /// 戻り値 なし
        /// </summary>
        public void OnOk(object sender, BottomAreaEventArgs args)
        {
            OnOkButton();
        }

        /// <summary>
        /// 機能 決定ボタンが押されたときの処理<br/>
        /// パラメータ <see cref="object"/>E引数<br/>
        /// 戻り値 なし
        /// </summary>
        private void OnOkButton()
        {
            // If the hosting window is a TemplateAndBGMDlg, it is flagged as closing by itself
            // before any state change. The flag is cleared again only when the user declines the
            // confirmation.
            Window window = Window.GetWindow(this);
            TemplateAndBGMDlg dlg = window as TemplateAndBGMDlg;
            if (dlg != null)
            {
                dlg.IsCloseBySelf = true;
            }

            //テンプレートが選択されているか
            bool isSelectTemp = false;
            //リストが選択しているか
            bool isChecked = false;

            //テンプレートが存在しているか
            isSelectTemp = this.templateListArea.CheckTemplateListContainItem();

            //リストが選択しているか
            isChecked = this.templateListArea.CheckTemplateFile();

            // Uses the same validation as OnNextButton. When it fails, only the error box is shown
            // and IsCloseBySelf stays set.
            if (isSelectTemp && isChecked)
            {
                //テンプレートが変更されているか
                bool isTemplateCha = templateListArea.CheckTemplateChanged();

                //OKボタンの待ちの確認ボックスを消す
                if (isTemplateCha || bottomArea.IsDetailSettingChanged())
                {
                    //未使用のBGMを削除アラートボックス表示時のミュート
                    bool isOrgMuted = bottomArea.menubuttonwithchange.IsMuted;
                    // Mutes the preview only if it was not already muted, so the original mute
                    // state can be restored after the message box.
                    if ( !isOrgMuted )
                    {
                        bottomArea.menubuttonwithchange.IsMuted = true;
                    }

                    bool doNotAskAgain = true;
                    // Yes applies the template, passing whether the template itself changed as
                    // opposed to only the detail settings. Any other answer keeps the current
                    // template.
                    if (MessageBoxResult.Yes == PbMessageBox.ShowIsOrNotDestroyTimeLine(Window.GetWindow(this), ref doNotAskAgain))
                    {
                        //テンプレート設定
                        templateListArea.SetSelectedTemplate( isTemplateCha );
                        bool ret = PbProjectMgr.SetTemplate();

                        // Only a successful SetTemplate stops the template area, restores the
                        // original mute state, marks the project and the BGM list as changed, and
                        // moves to timeline creation.
                        if (ret)
                        {
                            //テンプレート設定
                            templateListArea.StopTemplateAreaWorking();

                            if ( !isOrgMuted )
                            {
                                bottomArea.menubuttonwithchange.IsMuted = false;
                            }

                            BackGroundMusicListCollection.IsTemplateChaged = true;
                            PbProjectMgr.IsProjectChanged = true;
                            StateManager.SetState(AppState.asMakeTimeline);
                        }
                    }
                    else
                    {
                        // Declining clears the BGM change flag and the detail-change toggle,
                        // restores the mute state, and resets IsCloseBySelf, undoing the flag set
                        // at the start.
                        BackGroundMusicListCollection.IsTemplateChaged = false;

                        if ( !isOrgMuted )
                        {
                            bottomArea.menubuttonwithchange.IsMuted = false;
                        }

                        m_IsDetailSetChanged = false;

                        if (dlg != null)
                        {
                            dlg.IsCloseBySelf = false;
                            return;
                        }
                    }
                }
                else
                {
                    // With no template or detail change there is nothing to confirm, so the view
                    // returns to preview without calling SetTemplate.
                    BackGroundMusicListCollection.IsTemplateChaged = false;
                    //テンプレート設定
                    this.templateListArea.StopTemplateAreaWorking();
                    StateManager.SetState(AppState.asPreview);
                    return;
                }
            }
            else
            {
                PbMessageBox.ShowUnKnownErrorInfo(Window.GetWindow(this));
            }
        }

        /// <summary>
        /// 機能 キャンセルボタンが押されたときの処理<br/>
        /// パラメータ <see cref="object"/>E引数<br/>
        /// 戻り値 なし
        /// </summary>
        public void OnCancel(object sender, BottomAreaEventArgs args)
        {
            // Like OK, this marks a hosting TemplateAndBGMDlg as closing by itself. It then stops
            // the template area's work and returns to preview without touching the project.
            Window window = Window.GetWindow(this);

            TemplateAndBGMDlg dlg = window as TemplateAndBGMDlg;
            if (dlg != null)
            {
                dlg.IsCloseBySelf = true;
            }
            this.templateListArea.StopTemplateAreaWorking();
            StateManager.SetState(AppState.asPreview);
        }

        /// <summary>
        /// 機能 Volumeが変更されたときの処理<br/>
        /// パラメータ <see cref="object"/>E引数<br/>
        /// 戻り値 なし
        /// </summary>
        public void OnVolumnChanged(object sender, BottomAreaEventArgs args)
        {
            this.templateListArea.ChangePreviewVolume(
                                            args.IsMute, args.IsValueChanged, args.NewValue / 100);
        }

        /// <summary>
        /// 機能 詳細設定が変更されたときの処理<br/>
        /// パラメータ <see cref="object"/>E引数<br/>
        /// 戻り値 なし
        /// </summary>
        public void OnDetailSetChanged(object sender, BottomAreaEventArgs args)
        {
            // Each call flips the flag. An odd number of calls since the last reset leaves it true
            // and an even number leaves it false, e.g. two calls bring it back to false.
            if (m_IsDetailSetChanged)
            {
                m_IsDetailSetChanged = false;
                return;
            }

            m_IsDetailSetChanged = true;
        }

        private void templateView_Loaded(object sender, RoutedEventArgs e)
        {
            // Button captions and the main label come from the string loader when the view loads.
            // The sub-label follows the same aspect rule as OnDetailRefresh.
            bottomArea.OkButtonContent = StringLoader.GlobalStringLoader.GetString("M_TMP_STR_20");

            bottomArea.CancelButtonContent = StringLoader.GlobalStringLoader.GetString("M_TMP_STR_21");

            bottomArea.NextButtonContent = StringLoader.GlobalStringLoader.GetString("M_TMP_STR_12");

            topArea.MainLabelContent = StringLoader.GlobalStringLoader.GetString("M_TMP_STR_3");
            if (PbProjectMgr.CurrentProject.Aspect == AspectType.V16x9)
            {
                topArea.SubLabelContent = StringLoader.GlobalStringLoader.GetString("M_TMP_STR_3_2");
            }
            else
            {
                topArea.SubLabelContent = StringLoader.GlobalStringLoader.GetString("M_TMP_STR_3_1");
            }

            // Gives the top area its help context and the bottom area the same wait key that
            // OnNextButton uses.
            topArea.HTMLHelpContextID = HTMLHelpContextID.Tmp;
            bottomArea.WinKey = TMP_KEY;
        }

        protected override void OnInit()
        {
        }

        protected override void OnUninit()
        {
            // The template area's work is stopped before it is disposed. OnVolumnChanged is
            // detached from VolumeEvent before the bottom area is disposed, so the bottom area no
            // longer calls back into this view.
            topArea.Dispose();
            this.templateListArea.StopTemplateAreaWorking();
            this.bottomArea.VolumeEvent -= new PBottomAreaHandler(OnVolumnChanged);
            bottomArea.Dispose();
            templateListArea.Dispose();
            categoryListArea.Dispose();

            // Content is cleared only after every child area has been disposed, dropping the
            // view's references to its child elements.
            this.Content = null;
            ContentGrid.Children.Clear();
        }

        private void templateListArea_TemplateListDoubleClick(object sender, EventArgs e)
        {
            // A double-click acts as the button for the current state: OK in update-template and
            // Next in select-template. In any other state it does nothing.
            if (AppState.asUpdateTemplate == StateManager.CurrentState)
            {
                OnOkButton();
            }
            else if (AppState.asSelectTemplate == StateManager.CurrentState)
            {
                OnNextButton();
            }
        }


        private void templateListArea_TemplateListSingleClick(object sender, EventArgs e)
        {
            ChangOKButtonEnableState();
        }

        /// <summary>
        /// Does nothing until the template area has loaded, or while the OK button is hidden. A
        /// changed template sets IsTemplateOrBGMChanged and enables OK. An unchanged template
        /// clears that flag and enables OK only if the detail settings changed.
        /// </summary>
        private void ChangOKButtonEnableState()
        {
            if (templateListArea.IsTemplateAreaLoaded)
            {
                bool isTemplateCha = templateListArea.CheckTemplateChanged();
                if (bottomArea.OKButton.Visibility == Visibility.Visible)
                {
                    if (isTemplateCha)
                    {
                        bottomArea.IsTemplateOrBGMChanged = true;
                        bottomArea.OKButton.IsEnabled = true;
                    }
                    else
                    {
                        bottomArea.IsTemplateOrBGMChanged = false;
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
