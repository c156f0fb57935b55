/*
 * Builds the context menus for a playable preview item, in a BDJ and a DVD form, that may carry
 * child commands for changing a thumbnail and editing a title. Each constructor stores the owner
 * and command information and then calls CreateMenuItem, which scans the child commands, adds an
 * edit or thumbnail item, a separator and a play item, and binds F2 through a new RoutedCommand to
 * either the thumbnail change or the rename. The BDJ menu picks its layout from the current menu
 * folder type string, the DVD menu from whether the title edit's MatchingId exceeds m_ChapterBase.
 * Clicks and F2 either create a new command processer and call Process, or call
 * TBoxPreMLBtnDownOpt on the title text box found as the owner's Content.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Bravenia.UI.ResourceLoad;
using System.Windows.Input;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// BDJ form: the item layout depends on the menu folder type of the BDJDiscPreviewPage that
    /// owns the play operation.
    /// </summary>
    class PlayAndEditContextMenuForBDJ : ContextMenu
    {
        private StringLoader m_stringLoader = null;
        /// <summary>
        /// Holds the processer created by the most recent click or F2 press; each handler clears it
        /// and builds a new one.
        /// </summary>
        private CommandProcesser m_commandProcesser = null;

        private CommandInformation m_commandInformation;
        /// <summary>
        /// Set by the child scan in CreateMenuItem; when several children share a command type, the
        /// last one in ChildCollection wins.
        /// </summary>
        private CommandInformation m_thumbnailCommandInformation;
        private CommandInformation m_titleEditCommandInformation;
        private IDynamicControl m_owner;
        /// <summary>
        /// Set only when a title edit child exists and the owner is a ContentControl whose Content
        /// is a LayoutTitleTextBox; the rename handlers do nothing while it is null.
        /// </summary>
        private LayoutTitleTextBox m_textBox = null;

        private String m_menuFolderType = string.Empty;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PlayAndEditContextMenuForBDJ(CommandInformation cmdInfo, IDynamicControl dynamicControl)
        {
            this.m_stringLoader = new StringLoader();

            this.m_owner = dynamicControl;
            this.m_commandInformation = cmdInfo;

            CreateMenuItem();
        }

        /// <summary>
        /// Example: folder "Chapters" with an enabled thumbnail child gives an enabled thumbnail
        /// item, a separator and a play item headed by key CP-2, with F2 on the owner bound to the
        /// thumbnail change. If a title edit child and its text box are also found, a second F2
        /// binding for rename is added to the owner as well.
        /// </summary>
        private void CreateMenuItem()
        {
            bool exist_TE = false;
            bool exist_TTE = false;
            bool changeThumbCmd_IsEnable = false;
            bool editCmd_IsEnable = false;
            this.m_thumbnailCommandInformation = null;
            String itemHeader = string.Empty;

            //　メニューないのサムネイル変更と題名編集の存在チェック
            foreach (CommandInformation cmd in this.m_commandInformation.ChildCollection)
            {
                // Children of other command types are ignored, and both flags stay false when
                // ChildCollection is empty.
                if (cmd.OperationInfo.CommandType.Equals(OperationType.ThumbnailEditCommand))
                {
                    //　サムネイル変更あり
                    this.m_thumbnailCommandInformation = cmd;
                    exist_TE = true;
                    changeThumbCmd_IsEnable = cmd.ContorlInfo.IsEnable;
                }
                else if (cmd.OperationInfo.CommandType.Equals(OperationType.TitleEditCommand))
                {
                    //　題名編集あり
                    this.m_titleEditCommandInformation = cmd;
                    exist_TTE = true;
                    editCmd_IsEnable = cmd.ContorlInfo.IsEnable;
                }
            }

            PlayOptInformation playOptInfo = this.m_commandInformation.OperationInfo as PlayOptInformation;
            if (playOptInfo != null)
            {
                // This cast assumes a play operation here always belongs to a BDJDiscPreviewPage
                // page; any other page type throws InvalidCastException.
                this.m_menuFolderType = ((BDJDiscPreviewPage)playOptInfo.OperatePage).CurrentMenuFolder.MenuFolderType;

                // Folder types not listed add nothing here, so the play item below gets an empty
                // header.
                switch (this.m_menuFolderType)
                {
                    case "OnlineChapters":
                    case "Chapters":
                        MenuItem changeThumbItem = new MenuItem();
                        // Without a thumbnail child the item is shown but disabled.
                        if (exist_TE)
                        {
                            changeThumbItem.IsEnabled = changeThumbCmd_IsEnable;
                        }
                        else
                        {
                            changeThumbItem.IsEnabled = false;
                        }
                        changeThumbItem.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CP-1");
                        changeThumbItem.Click += new RoutedEventHandler(editThumbItem_Click);
                        this.Items.Add(changeThumbItem);
                        Separator separator1 = new Separator();
                        this.Items.Add(separator1);
                        itemHeader = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CP-2"); // プレビュー

                        // This F2 binding is added whether or not a thumbnail child exists;
                        // ExecutedChangeThumbCommand then does nothing because
                        // m_thumbnailCommandInformation is null.
                        KeyGesture keyGesture1 = new KeyGesture(Key.F2);
                        RoutedCommand command1 = new RoutedCommand();
                        command1.InputGestures.Add(keyGesture1);
                        CommandBinding controlBinding1 = new CommandBinding(command1, ExecutedChangeThumbCommand, CanExecuteChangeThumbCommand);
                        ((Control)this.m_owner).CommandBindings.Add(controlBinding1);
                        break;
                    case "PartOfPlayLists":
                    case "PartOfOnlinePlayLists":
                        // Playlist folders get a rename item; its F2 binding is added further
                        // down, only when a title edit child exists.
                        MenuItem editItem = new MenuItem();
                        if (exist_TTE)
                        {
                            editItem.IsEnabled = editCmd_IsEnable;
                        }
                        else
                        {
                            editItem.IsEnabled = false;
                        }
                        editItem.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CT-1");
                        editItem.Click += new RoutedEventHandler(editItem_Click);
                        this.Items.Add(editItem);
                        Separator separator = new Separator();
                        this.Items.Add(separator);
                        itemHeader = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CT-2"); // 再生
                        break;
                }
            }

            // 表示メニュー
            MenuItem playItem = new MenuItem();
            // The play item is always added, even with no play operation or an unknown folder
            // type; in those cases its header stays empty.
            playItem.Click += new RoutedEventHandler(playItem_Click);
            playItem.Header = itemHeader;
            this.Items.Add(playItem);

            // The text box lookup runs after the items are built, so editItem_Click and the rename
            // handlers only work once this block has found the text box.
            if (exist_TTE)
            {
                // このコントロールのみ、ショートカット実装
                ContentControl parent = this.m_owner as ContentControl;
                if (parent != null)
                {
                    this.m_textBox = parent.Content as LayoutTitleTextBox;
                    if (this.m_textBox != null)
                    {
                        // Attaching this menu to the inner text box makes a right-click on the
                        // text box show the same items as on the owner.
                        this.m_textBox.ContextMenu = this;

                        // ショートカット
                        KeyGesture keyGesture1 = new KeyGesture(Key.F2);

                        // One binding instance is registered on both the text box and the owner,
                        // so F2 triggers the rename whether focus is on the text box or elsewhere
                        // in the owner.
                        RoutedCommand command1 = new RoutedCommand();
                        command1.InputGestures.Add(keyGesture1);
                        CommandBinding controlBinding1 = new CommandBinding(command1, ExecutedRenameCommand, CanExecuteRenameCommand);
                        this.m_textBox.CommandBindings.Add(controlBinding1);
                        ((Control)this.m_owner).CommandBindings.Add(controlBinding1);
                    }
                }
            }
        }

        #region F2キー押下時の動作

        /// <summary>
        /// Builds a new ThumbnailEditCommandProcesser from the stored thumbnail child and the main
        /// UI on every press; without a thumbnail child nothing happens.
        /// </summary>
        private void ExecutedChangeThumbCommand(object sender, ExecutedRoutedEventArgs e)
        {
            this.m_commandProcesser = null;

            if (this.m_thumbnailCommandInformation != null)
            {
                this.m_commandProcesser = new ThumbnailEditCommandProcesser(this.m_thumbnailCommandInformation, TemujinBaseUI.GetMainUI());
                if (this.m_commandProcesser != null)
                {
                    this.m_commandProcesser.Process();
                }
            }
        }

        /// <summary>
        /// Casts the owner to Control, so the control passed to the constructor must derive from
        /// Control.
        /// </summary>
        private void CanExecuteChangeThumbCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            if (((Control)this.m_owner).IsEnabled)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Starts the rename through the text box's own processer, which must be a
        /// TitleEditCommandProcesser for the cast to succeed.
        /// </summary>
        private void ExecutedRenameCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.m_textBox != null)
            {
                ((TitleEditCommandProcesser)this.m_textBox.CommandProcesser).TBoxPreMLBtnDownOpt(null, null);
            }
        }

        /// <summary>
        /// The rename binding is only registered after m_textBox has been set, so it is non-null
        /// whenever this handler can run.
        /// </summary>
        private void CanExecuteRenameCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.m_textBox.IsEnabled)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }
        #endregion

        #region メニュー選択時の動作

        /// <summary>
        /// A PlayCommandProcesser is created only when the operation information is
        /// PlayOptInformation; otherwise the click does nothing.
        /// </summary>
        private void playItem_Click(object sender, RoutedEventArgs e)
        {
            this.m_commandProcesser = null;

            PlayOptInformation playOptInfo = this.m_commandInformation.OperationInfo as PlayOptInformation;
            if (playOptInfo != null)
            {
                this.m_commandProcesser = new PlayCommandProcesser(this.m_commandInformation);
            }

            if (this.m_commandProcesser != null)
            {
                this.m_commandProcesser.Process();
            }
        }

        /// <summary>
        /// Does nothing when no text box was found, even though the item may be enabled from the
        /// title edit child's flag.
        /// </summary>
        private void editItem_Click(object sender, RoutedEventArgs e)
        {
            // タイトル編集処理を実行
            if (this.m_textBox != null)
            {
                ((TitleEditCommandProcesser)this.m_textBox.CommandProcesser).TBoxPreMLBtnDownOpt(null, null);
            }
        }

        /// <summary>
        /// Same action as ExecutedChangeThumbCommand, reached through the menu item instead of F2.
        /// </summary>
        private void editThumbItem_Click(object sender, RoutedEventArgs e)
        {
            this.m_commandProcesser = null;

            if (this.m_thumbnailCommandInformation != null)
            {
                this.m_commandProcesser = new ThumbnailEditCommandProcesser(this.m_thumbnailCommandInformation, TemujinBaseUI.GetMainUI());
                if (this.m_commandProcesser != null)
                {
                    this.m_commandProcesser.Process();
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// DVD form: the layout depends on the title edit child's MatchingId compared with
    /// m_ChapterBase instead of a menu folder type.
    /// </summary>
    class PlayAndEditContextMenuForDVD : ContextMenu
    {
        private StringLoader m_stringLoader = null;
        private CommandProcesser m_commandProcesser = null;

        private CommandInformation m_commandInformation;
        private CommandInformation m_thumbnailCommandInformation;
        private CommandInformation m_titleEditCommandInformation;
        private IDynamicControl m_owner;
        private LayoutTitleTextBox m_textBox = null;

        private String m_menuFolderType = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PlayAndEditContextMenuForDVD(CommandInformation cmdInfo, IDynamicControl dynamicControl)
        {
            this.m_stringLoader = new StringLoader();

            this.m_owner = dynamicControl;
            this.m_commandInformation = cmdInfo;

            CreateMenuItem();
        }

        /// <summary>
        /// Example with play information: a title edit MatchingId of 10005 gives a rename item
        /// headed CP-3, a thumbnail item, a separator and a play item headed CP-2, with F2 bound to
        /// the thumbnail change. A MatchingId of 3 gives a rename item headed CT-1, a separator and
        /// a play item headed CT-2, with F2 bound to the rename.
        /// </summary>
        private void CreateMenuItem()
        {
            bool exist_TE = false;           // サムネイル変更メニューの存在判定用
            bool exist_TTE = false;          // 題名編集メニューの存在判定用

            bool changeThumbCmd_IsEnable = false;     // サムネイル変更コマンドの有効可否判定用
            bool editCmd_IsEnable = false;            // 編集コマンドの有効可否判定用

            this.m_thumbnailCommandInformation = null;
            String itemHeader = string.Empty;

            //　メニューないのサムネイル変更と題名編集の存在チェック
            foreach (CommandInformation cmd in this.m_commandInformation.ChildCollection)
            {
                if (cmd.OperationInfo.CommandType.Equals(OperationType.ThumbnailEditCommand))
                {
                    //　サムネイル変更あり
                    this.m_thumbnailCommandInformation = cmd;
                    exist_TE = true;
                    changeThumbCmd_IsEnable = cmd.ContorlInfo.IsEnable;
                }
                else if (cmd.OperationInfo.CommandType.Equals(OperationType.TitleEditCommand))
                {
                    //　題名編集あり
                    this.m_titleEditCommandInformation = cmd;
                    exist_TTE = true;
                    editCmd_IsEnable = cmd.ContorlInfo.IsEnable;
                }
            }

            // このコントロールのみ、ショートカット実装
            if (exist_TTE)
            {
                // The text box is looked up before the items are built so that the F2 bindings
                // below can also be registered on it.
                ContentControl parentForDVD = this.m_owner as ContentControl;
                if (parentForDVD != null)
                {
                    this.m_textBox = parentForDVD.Content as LayoutTitleTextBox;
                }
            }

            PlayOptInformation playOptInfo = this.m_commandInformation.OperationInfo as PlayOptInformation;
            if (playOptInfo != null)
            {
                MenuItem playItem;

                bool existRenameInThubmnail = false;

                // Without a title edit child existRenameInThubmnail stays false, and the title
                // layout is used.
                if (this.m_titleEditCommandInformation != null)
                {
                    // The cast assumes the title edit child's OperationInfo is a
                    // TitleEditOptInformation.
                    if (((TitleEditOptInformation)m_titleEditCommandInformation.OperationInfo).MatchingId > m_ChapterBase)
                    {
                        existRenameInThubmnail = true;
                    }
                }

                // 編集メニュー作成
                MenuItem editItem = new MenuItem();
                if (exist_TTE)
                {
                    editItem.IsEnabled = editCmd_IsEnable;
                }
                else
                {
                    editItem.IsEnabled = false;
                }
                if (existRenameInThubmnail)
                {
                    editItem.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CP-3"); // タイトル名変更
                }
                else
                {
                    editItem.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CT-1");
                }
                editItem.Click += new RoutedEventHandler(editItem_Click);
                this.Items.Add(editItem);

                Separator separator = new Separator();
                this.Items.Add(separator);

                if (existRenameInThubmnail)
                {
                    MenuItem changeThumbItem = new MenuItem();
                    if (exist_TE)
                    {
                        changeThumbItem.IsEnabled = changeThumbCmd_IsEnable;
                    }
                    else
                    {
                        changeThumbItem.IsEnabled = false;
                    }

                    changeThumbItem.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CP-1");
                    changeThumbItem.Click += new RoutedEventHandler(editThumbItem_Click);
                    this.Items.Add(changeThumbItem);

                    Separator separator1 = new Separator();
                    this.Items.Add(separator1);

                    itemHeader = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CP-2"); // プレビュー

                    // Unlike the BDJ form, the thumbnail F2 binding is added only when a thumbnail
                    // child exists.
                    if (exist_TE)
                    {
                        // サムネイル変更用のコマンドバインドを追加する
                        KeyGesture keyGesture1 = new KeyGesture(Key.F2);

                        RoutedCommand command1 = new RoutedCommand();
                        command1.InputGestures.Add(keyGesture1);
                        CommandBinding controlBinding1 = new CommandBinding(command1, ExecutedChangeThumbCommand, CanExecuteChangeThumbCommand);
                        ((Control)this.m_owner).CommandBindings.Add(controlBinding1);
                        if (this.m_textBox != null)
                        {
                            this.m_textBox.CommandBindings.Add(controlBinding1);
                        }
                    }
                }
                else
                {
                    // With no title edit child this branch adds no F2 binding at all.
                    if (exist_TTE)
                    {
                        // タイトル編集用のコマンドバインドを追加する
                        KeyGesture keyGesture1 = new KeyGesture(Key.F2);

                        RoutedCommand command1 = new RoutedCommand();
                        command1.InputGestures.Add(keyGesture1);
                        CommandBinding controlBinding1 = new CommandBinding(command1, ExecutedRenameCommand, CanExecuteRenameCommand);
                        ((Control)this.m_owner).CommandBindings.Add(controlBinding1);
                        if (this.m_textBox != null)
                        {
                            this.m_textBox.CommandBindings.Add(controlBinding1);
                        }
                        ((Control)this.m_owner).CommandBindings.Add(controlBinding1);
                    }

                    itemHeader = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CT-2"); // 再生
                }

                playItem = new MenuItem();
                playItem.Click += new RoutedEventHandler(playItem_Click);
                playItem.Header = itemHeader;
                this.Items.Add(playItem);
            }
            else
            {
                // プレビュー以外の場所からのメニュー作成

                // 編集メニュー作成
                MenuItem editItem = new MenuItem();
                editItem.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CP-3"); // タイトル名変更
                editItem.Click += new RoutedEventHandler(editItem_Click);
                editItem.IsEnabled = editCmd_IsEnable;
                this.Items.Add(editItem);

                // セパレーター
                Separator separator = new Separator();
                this.Items.Add(separator);

                // サムネイル変更メニュー作成
                MenuItem changeThumbItem = new MenuItem();
                changeThumbItem.IsEnabled = false;

                changeThumbItem.Header = m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CP-1");
                changeThumbItem.Click += new RoutedEventHandler(editThumbItem_Click);
                this.Items.Add(changeThumbItem);

                // セパレーター
                Separator separator1 = new Separator();
                this.Items.Add(separator1);

                itemHeader = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CP-2"); // プレビュー

                // 再生メニュー作成
                MenuItem playItem = new MenuItem();
                playItem.IsEnabled = false;
                playItem.Click += new RoutedEventHandler(playItem_Click);
                playItem.Header = itemHeader;
                this.Items.Add(playItem);
            }

            // The text box gets this menu in both branches, as long as a title edit child led to
            // it being found.
            if (exist_TTE)
            {
                // このコントロールのみ、ショートカット実装
                if (this.m_textBox != null)
                {
                    this.m_textBox.ContextMenu = this;
                }
            }
        }

        #region メニュー選択時の動作

        private void playItem_Click(object sender, RoutedEventArgs e)
        {
            this.m_commandProcesser = null;

            PlayOptInformation playOptInfo = this.m_commandInformation.OperationInfo as PlayOptInformation;
            if (playOptInfo != null)
            {
                this.m_commandProcesser = new PlayCommandProcesser(this.m_commandInformation);
            }

            if (this.m_commandProcesser != null)
            {
                this.m_commandProcesser.Process();
            }
        }

        private void editItem_Click(object sender, RoutedEventArgs e)
        {
            // タイトル編集処理を実行
            if (this.m_textBox != null)
            {
                ((TitleEditCommandProcesser)this.m_textBox.CommandProcesser).TBoxPreMLBtnDownOpt(null, null);
            }
        }

        private void editThumbItem_Click(object sender, RoutedEventArgs e)
        {
            this.m_commandProcesser = null;

            if (this.m_thumbnailCommandInformation != null)
            {
                this.m_commandProcesser = new ThumbnailEditCommandProcesser(this.m_thumbnailCommandInformation, TemujinBaseUI.GetMainUI());
                if (this.m_commandProcesser != null)
                {
                    this.m_commandProcesser.Process();
                }
            }
        }
        #endregion

        #region F2キー押下時の動作

        /// <summary>
        /// Same action as editThumbItem_Click; a new processer is built on every press.
        /// </summary>
        private void ExecutedChangeThumbCommand(object sender, ExecutedRoutedEventArgs e)
        {
            this.m_commandProcesser = null;

            if (this.m_thumbnailCommandInformation != null)
            {
                this.m_commandProcesser = new ThumbnailEditCommandProcesser(this.m_thumbnailCommandInformation, TemujinBaseUI.GetMainUI());
                if (this.m_commandProcesser != null)
                {
                    this.m_commandProcesser.Process();
                }
            }
        }

        /// <summary>
        /// Casts the owner to Control, so the control passed to the constructor must derive from
        /// Control.
        /// </summary>
        private void CanExecuteChangeThumbCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            if (((Control)this.m_owner).IsEnabled)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Does nothing when no text box was found; otherwise starts the rename through the text
        /// box's TitleEditCommandProcesser.
        /// </summary>
        private void ExecutedRenameCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.m_textBox != null)
            {
                ((TitleEditCommandProcesser)this.m_textBox.CommandProcesser).TBoxPreMLBtnDownOpt(null, null);
            }
        }

        /// <summary>
        /// The owner-level binding can exist even when no text box was found; the command then
        /// cannot execute.
        /// </summary>
        private void CanExecuteRenameCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.m_textBox != null && this.m_textBox.IsEnabled)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }
        #endregion

        /// <summary>
        /// MatchingId must be strictly greater than this value to pick the thumbnail layout, so
        /// 10000 itself still gives the title layout; the field is static and shared by every DVD
        /// menu.
        /// </summary>
        private static int m_ChapterBase = 10000;

    }

}
