/*
 * Hosts the editable BDJ disc preview: the constructor builds a preview page, a menu tree and a
 * mediator joining them, and subscribes to the main UI's dialog-enable event. Initialize has to
 * store the app and base UI before the window loads, because OnLoaded and OnClosing use the base
 * UI directly. OnLoaded sets the title, starts the bindings, marks the page editable, redraws it
 * and shows both frames. Most interface members forward to the preview page and do nothing when it
 * is null, while the mouse and Tab handlers finish inline title edits and cycle keyboard focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;

using Bravenia.Logic.DiscPreview;
using Bravenia.Logic.TemujinApp;
using Bravenia.UI.Base.PreviewInlineEdit;

namespace Bravenia.UI.Base
{
#warning Surpress Wza CA 1063 and Re1001 for generated class due to bug
#pragma warning disable 1001
#pragma warning disable 1063
    public partial class BDJDiscPreviewEditUI : Window, ITemujinDiscPreview, IDiscPreviewNavigate
    {
        /// <summary>
        /// プレビューシート上のタイトル部分の編集コマンドハンドラ
        /// </summary>
        private TitleEditCommandProcesser m_titleEditCommandProcesser;
        /// <summary>
        /// プレビューシート上のタイトル部分の編集コマンドハンドラ
        /// </summary>
        private DiscTitleEditCommandProcesser m_discTitleEditCommandProcesser;

        /// <summary>
        /// プレビューシート上のタイトル部分の編集コマンドハンドラを取得、設定する
        /// </summary>
        internal TitleEditCommandProcesser TitleEditCommandProcesser
        {
            get { return m_titleEditCommandProcesser; }
            set { m_titleEditCommandProcesser = value; }
        }

        /// <summary>
        /// プレビューシート上のタイトル部分の編集コマンドハンドラを取得、設定する
        /// </summary>
        internal DiscTitleEditCommandProcesser DiscTitleEditCommandProcesser
        {
            get { return m_discTitleEditCommandProcesser; }
            set { m_discTitleEditCommandProcesser = value; }
        }

        /// <summary>
        /// Resource IDs for the edit-mode title, the add-mode title format and the append-mode name
        /// that is inserted into that format.
        /// </summary>
        const string D_EDIT_STR_1 = "D_EDIT_STR_1";
        const string D_EDIT_STR_1_2 = "D_EDIT_STR_1_2";
        const string ADD_MODEL = "DISC_COMMON_APPEND_MODE";
        private Bravenia.UI.ResourceLoad.StringLoader strLoader = new Bravenia.UI.ResourceLoad.StringLoader();

        #region メンバー変数
        private BDJDiscPreviewPage bdjPreviewPage;
        private BDJDiscPreviewMenuTree bdjMenuTree;
        /// <summary>
        /// Created in the constructor from the page and the tree, and OnLoaded calls its
        /// SetBindings before either frame shows its content.
        /// </summary>
        private IDiscPrviewMediator bdjMediator;
        /// <summary>
        /// Both are set only by Initialize; m_TemujinBaseUI supplies the startup type in OnLoaded
        /// and receives the closing event args in OnClosing.
        /// </summary>
        private Bravenia.Logic.TemujinApp.TemujinApp m_TemujinApp;
        private TemujinBaseUI m_TemujinBaseUI;
        #endregion

        #region 変更点
        /// <summary>
        /// Read through IsStartByEditUI and passed to the preview page constructor. Field
        /// initializers run before the constructor body, so the page is built with true.
        /// </summary>
        bool m_isStartByEditUI = true;
        #endregion

        #region 外部公開メソッド

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public BDJDiscPreviewEditUI()
        {
            //XAMLの解析を行います。解析した後は、同じ名前で初期化したフィールドは自動的に初期化され
            //メンテナンスの必要はありません。
            InitializeComponent();
            //XAMLで動的に処理する場合は下記のように処理の書き方が変わるものの、
            //XAMLで府時(場合によりコードで)処理することは得策ではない為インスタンス化コードを記述します。
            //多少見にくい記述になっていまいますが、XAMLに依存する記述は後々保守性が悪いコードとなります。
            //ビルドした時は見分けが付かない為、解析出来てるかわからず危険です。
            bdjPreviewPage = new BDJDiscPreviewPage(IsStartByEditUI);
            bdjMenuTree = new BDJDiscPreviewMenuTree();
            bdjMediator = new BDJDiscPreviewMediator(bdjPreviewPage, bdjMenuTree);

            // Paired with the unsubscribe in OnClosed, so the main UI stops calling EnableDialog
            // once this window has closed.
            TemujinBaseUI.GetMainUI().EnableDialogChanged += EnableDialog;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // Runs before the base handler and passes CenterOwner as the startup location;
            // OnClosing and OnClickOK save under the same project and module pair, so the position
            // read here is the one they stored.
            Bravenia.UI.ctdeDefinition.WindowPositionManager.SourceInitialized(
                    this,
                    Bravenia.Utility.PelvovanProject.CtdEditorSE4,
                    Bravenia.Utility.TemujinModule.BdjEditor,
                    WindowStartupLocation.CenterOwner);

            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// Disabling shows StopMouseEventRectangle and the wait cursor; enabling collapses the
        /// rectangle and brings back the arrow cursor.
        /// </summary>
        private void EnableDialog(object obj, bool isDialogEnable)
        {
            if (isDialogEnable)
            {
                StopMouseEventRectangle.Visibility = Visibility.Collapsed;
                this.Cursor = Cursors.Arrow;
            }
            else
            {
                StopMouseEventRectangle.Visibility = Visibility.Visible;
                this.Cursor = Cursors.Wait;
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnLoaded(object sender, EventArgs e)
        {
            // Add mode formats D_EDIT_STR_1_2 with the append-mode name, and every other startup
            // type uses D_EDIT_STR_1 as it is. In both cases an empty resource leaves the title
            // from XAML unchanged.
            if (m_TemujinBaseUI.BaseUIStartupType == Bravenia.UI.ctdeDefinition.StartAppType.Add)
            {
                string title = strLoader.GetString(ADD_MODEL);
                string Sample = strLoader.GetString(D_EDIT_STR_1_2);
                if (string.IsNullOrEmpty(title) == false)
                {
                    this.Title = string.Format(strLoader.GetString(D_EDIT_STR_1_2), title);
                }
            }
            else
            {
                string edit = strLoader.GetString(D_EDIT_STR_1);
                if (string.IsNullOrEmpty(edit) == false)
                {
                    this.Title = edit;
                }
            }
            // ﾊﾞｲﾝﾃﾞｨﾝｸﾞ開始
            if (bdjMediator != null)
            {
                bdjMediator.SetBindings();
            }

            // 編集用の画面なので編集可として設定する
            bdjPreviewPage.Editable = true;

            // 最新ﾃﾞｰﾀで再描画
            bdjPreviewPage.Update(true);

            // 初期のページを設定
            this.discPreviewArea.Navigate(bdjPreviewPage);

            // 初期のページを表示
            this.discPreviewMenuTree.Navigate(bdjMenuTree);
        }

        #region プロパティ

        /// <summary>
        /// 表示中のメニュー項目ﾌｫﾙﾀﾞを取得、設定する
        /// </summary>
        /// <value></value>
        /// <returns>表示中のﾒﾆｭｰ項目ﾌｫﾙﾀﾞ。初期化前の場合はnullを返す</returns>
        public DiscPreviewMenuFolder CurMenuFolder
        {
            // Before the preview page exists the getter returns null and the setter drops the
            // value without any effect.
            get
            {
                if (null == this.bdjPreviewPage)
                {
                    return null;
                }

                return (this.bdjPreviewPage.CurMenuFolder);
            }
            set
            {
                if (null == this.bdjPreviewPage)
                {
                    return;
                }

                this.bdjPreviewPage.CurMenuFolder = value;
            }
        }

        #endregion

        // プレビュー画面が閉じる時のイベント
        private void OnClosing(object sender, CancelEventArgs e)
        {
            // The cancel args are handed to the base UI only while focus moves to the preview
            // frame, so code run by that focus change can reach and set Cancel. They are cleared
            // straight after, before the position is saved.
            TemujinBaseUI.GetMainUI().isEditWndCloseing = true;
            m_TemujinBaseUI.mye = e;
            discPreviewArea.Focus(); //チェック漏れがあった。
            m_TemujinBaseUI.mye = null;
            Bravenia.UI.ctdeDefinition.WindowPositionManager.Save(this, Bravenia.Utility.PelvovanProject.CtdEditorSE4, Bravenia.Utility.TemujinModule.BdjEditor);
        }

        #region ITemujinDiscPreview メンバ

        /// <summary>
        ///
        /// </summary>
        /// <param name="temujinApp"></param>
        /// <param name="baseUI"></param>
        /// <returns></returns>
        public bool Initialize(TemujinApp temujinApp, TemujinBaseUI baseUI)
        {
            // Returns false and stores nothing when the page is missing; otherwise it keeps both
            // references and returns the page's own Initialize result.
            if (null == this.bdjPreviewPage)
            {
                return (false);
            }
            m_TemujinApp = temujinApp;
            m_TemujinBaseUI = baseUI;
            return this.bdjPreviewPage.Initialize(temujinApp, baseUI);
        }

        /// <summary>
        /// 項目をショトクリックした時のイベント
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        public event NavigateEventHandler Navigated
        {
            // Handlers are added to and removed from the preview page's own Navigated event and
            // are not stored on the window.
            add
            {
                this.bdjPreviewPage.Navigated += value;
            }
            remove
            {
                this.bdjPreviewPage.Navigated -= value;
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="bEditable"></param>
        public void SetEditState(bool bEditable)
        {
            if (null == this.bdjPreviewPage)
            {
                return;
            }
            this.bdjPreviewPage.SetEditState(bEditable);
        }

        /// <summary>
        /// ディスクダイアログを表示する
        /// </summary>
        public void ShowDiscDialog()
        {
            if (null == this.bdjPreviewPage)
            {
                return;
            }
            this.bdjPreviewPage.ShowDiscDialog();
        }


        /// <summary>
        /// ディスクダイアログを閉じる
        /// </summary>
        public void CloseDiscDialog()
        {
            if (null == this.bdjPreviewPage)
            {
                return;
            }
            this.bdjPreviewPage.CloseDiscDialog();
        }
        
        /// <summary>
        /// D&Dの状態を変更する
        /// </summary>
        /// <param name="bEnable">有効にする場合はtrue。Falseの場合はDrag&Dropを行わない</param>
        public void SetDragDropState(bool bEnable)
        {
            if (null == this.bdjPreviewPage)
            {
                return;
            }

            this.bdjPreviewPage.SetDragDropState(false);
        }

        /// <summary>
        /// 指定された背景ﾃｰﾌﾞﾙによって配置されているｺﾝﾎﾟｰﾈﾝﾄを破棄する
        /// </summary>
        /// <param name="bkType">背景ﾃｰﾌﾞﾙの種類</param>
        public void DestroyLayout(PreviewAreaBkType bkType)
        {
            if (null == this.bdjPreviewPage)
            {
                return;
            }
            this.bdjPreviewPage.DestroyLayout(bkType);
        }
        #endregion

        #region IDiscPreviewCommon メンバ

        /// <summary>
        /// プレビュー画面を更新する
        /// </summary>
        public bool Update(DiscPreviewUpdateInfo info)
        {
            if (null == this.bdjPreviewPage)
            {
                return (false);
            }

            // Returns false when the page is missing, otherwise whatever the page's Update
            // reports.
            return (this.bdjPreviewPage.Update(info));
        }

        /// <summary>
        /// メニューのトップ画面に戻る
        /// </summary>
        public void NavigateToTopMenu()
        {
        }

        /// <summary>
        ///
        /// </summary>
        public void Dispose()
        {
        }

        #endregion

        #endregion


        #region メンバ関数

        // OKボタンをクリックされた時のイベント
        void OnClickOK(object sender, RoutedEventArgs e)
        {
            //明示的にBDJEditUIを閉じる
            // 『ハンドルされる前にフォームが終了したので、ハンドルの作成に失敗しました』エラーを回避する
            Bravenia.UI.ctdeDefinition.WindowPositionManager.Save(this, Bravenia.Utility.PelvovanProject.CtdEditorSE4, Bravenia.Utility.TemujinModule.BdjEditor);
            // Closing raises OnClosing, which saves the window position again and moves focus to
            // the preview frame.
            this.Close();
        }

        // 編集(プレビュー)画面上でマウス左ボタンが押下されたイベント
        void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ﾌﾟﾚﾋﾞｭｰ上のﾀｲﾄﾙ部分のﾃｷｽﾄ編集中にﾀｲﾄﾙ部以外のﾌｫｰｶｽが移動した場合
            if (m_titleEditCommandProcesser != null)
            {
                // A click outside the item being edited makes the processer finish the text edit,
                // and e.Handled takes its IsHandled value. If both processers are set, the disc
                // title one runs second and its IsHandled is the value that stays.
                if (!ContentEditBase.GetEditBase().IsMouseOverItem(m_titleEditCommandProcesser.Owner))
                {
                    // ﾏｳｽ左ｸﾘｯｸｲﾍﾞﾝﾄをﾊﾝﾄﾞﾙ済みにする
                    e.Handled = m_titleEditCommandProcesser.IsHandled;
                    m_titleEditCommandProcesser.m_layoutTextBox_ManageTextEvent();
                }
            }
            
            // ﾌﾟﾚﾋﾞｭｰ上のﾃﾞｨｽｸﾀｲﾄﾙ部分のﾃｷｽﾄ編集中にﾃﾞｨｽｸﾀｲﾄﾙ部以外のﾌｫｰｶｽが移動した場合
            if (m_discTitleEditCommandProcesser != null)
            {
                if (!ContentEditBase.GetEditBase().IsMouseOverItem(m_discTitleEditCommandProcesser.Owner))
                {
                    // ﾏｳｽ左ｸﾘｯｸｲﾍﾞﾝﾄをﾊﾝﾄﾞﾙ済みにする
                    e.Handled = m_discTitleEditCommandProcesser.IsHandled;
                    m_discTitleEditCommandProcesser.m_layoutTextBox_ManageTextEvent();
                }
            }

            // クリックした座標にあるレイアウトコントロールを取得
            UIElement element = e.OriginalSource as UIElement;
            // An OriginalSource that is not a UIElement ends the handler without any change of
            // focus.
            if (element == null)
            {
                return;
            }

            // クリックした座標にあるレイアウトコントロールの親要素のTextBoxを取得する
            TextBox textBox = Bravenia.UI.ctdeDefinition.VisualTreeAssistor.FindVisualParentByType<TextBox>(element);

            // フレームにフォーカスをセット
            if (discPreviewArea != null && textBox == null)
            {
                // Clicks inside any TextBox keep their focus, and clicks anywhere else move focus
                // to the preview frame.
                discPreviewArea.Focus();
            }
        }

        private bool IsStartByEditUI
        {
            get { return m_isStartByEditUI; }
        }

        #region PVカスタマイズ
        /// <summary>
        /// ウィンドウ状態変更時に呼ばれます。
        /// </summary>
        /// <param name="e"></param>
        protected override void OnStateChanged(EventArgs e)
        {
            // Each minimize, maximize or restore of this window is passed to SyncWindowStateMgr
            // before the base handler runs.
            Bravenia.UI.ctdeDefinition.SyncWindowStateMgr.SyncWindowState(this);
            base.OnStateChanged(e);
        }
        #endregion

        #endregion

        /// <summary>
        /// KeyDownイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Tab is handled here only when the sender is this window and no inline title edit is
            // active; in every other case WPF's normal Tab navigation applies.
            if (e.Key == Key.Tab)
            {

                BDJDiscPreviewEditUI editUI = sender as BDJDiscPreviewEditUI;
                if (editUI == null)
                {
                    return;
                }
                if ((editUI.DiscTitleEditCommandProcesser == null) && (editUI.TitleEditCommandProcesser == null))
                {
                    TreeViewItem item = bdjMenuTree.FocusItem;
                    TreeViewItem parent = bdjMenuTree.FocusParentItem;

                    //項目が無ければ何もしない。
                    if (item == null)
                    {
                        return;
                    }

                    // While focus is on none of the three cycle stops (tree item, OK, help), Tab
                    // first expands the item's parent and moves focus to the tree item.
                    if ((btnOK.IsFocused == false && helpBtn.IsFocused == false) && item.IsFocused == false)//普通にブラウザが持っていた場合にきれいに画面に持たせる。
                    {
                        if (parent != null)
                        {
                            parent.IsExpanded = true;
                        }
                        item.Focus();
                        e.Handled = true;
                        return;
                    }
                    // With either Shift key down the cycle runs tree item, help, OK, tree item;
                    // without Shift it runs tree item, OK, help, tree item. For example, Shift+Tab
                    // on OK moves focus to the tree item. Setting e.Handled keeps WPF from also
                    // moving focus.
                    if ((Keyboard.GetKeyStates(Key.LeftShift) & KeyStates.Down) > 0 ||
                        (Keyboard.GetKeyStates(Key.RightShift) & KeyStates.Down) > 0)
                    {
                        if (item.IsFocused)
                        {
                            helpBtn.Focus();
                        }
                        else if (helpBtn.IsFocused)
                        {
                            btnOK.Focus();
                        }
                        else if (btnOK.IsFocused)
                        {
                            item.Focus();
                        }
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        if (item.IsFocused)
                        {
                            btnOK.Focus();
                        }
                        else if (btnOK.IsFocused)
                        {
                            helpBtn.Focus();
                        }
                        else if (helpBtn.IsFocused)
                        {
                            item.Focus();
                        }
                        e.Handled = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// ウィンドウが閉じられた時のイベント
        /// </summary>
        /// <param name="e"></param>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            
            // Undoes the subscription from the constructor after the base close handling has run.
            TemujinBaseUI.GetMainUI().EnableDialogChanged -= EnableDialog;
        }
    }
}
#pragma warning restore
