/*
 * Builds context menus that only start playback, in a BDJ and a DVD form, with no edit commands or
 * F2 bindings. Each constructor stores the command information and calls CreateMenuItem, which
 * adds items only when the operation information is PlayOptInformation and leaves the menu empty
 * otherwise. The BDJ form shows a disabled thumbnail-change entry, a separator and a play item for
 * chapter folders, and a single play item for every other folder type. Every click creates a new
 * PlayCommandProcesser from the stored command information and calls Process.
 */
using System;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// Play-only menu whose item layout depends on the current menu folder type of the
    /// BDJDiscPreviewPage.
    /// </summary>
    class PlayOnlyContextMenuForBDJ : ContextMenu
    {
        private StringLoader m_stringLoader = null;
        private CommandProcesser m_commandProcesser = null;

        private CommandInformation m_commandInformation;
        /// <summary>
        /// Exposes the command information the menu was built from.
        /// </summary>
        public CommandInformation CommandInformation
        {
            get { return this.m_commandInformation; }
        }

        private String m_menuFolderType = string.Empty;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PlayOnlyContextMenuForBDJ(CommandInformation cmdInfo)
        {
            this.m_stringLoader = new StringLoader();

            this.m_commandInformation = cmdInfo;

            CreateMenuItem();
        }

        /// <summary>
        /// With no play operation the menu stays empty, and the cast below assumes the operating
        /// page is a BDJDiscPreviewPage.
        /// </summary>
        private void CreateMenuItem()
        {
            PlayOptInformation playOptInfo = this.m_commandInformation.OperationInfo as PlayOptInformation;
            if (playOptInfo != null)
            {
                this.m_menuFolderType = ((BDJDiscPreviewPage)playOptInfo.OperatePage).CurrentMenuFolder.MenuFolderType;
                // The playlist labels carry no statements of their own, so they share the default
                // branch with every other folder type that is not a chapter type.
                switch (this.m_menuFolderType)
                {
                    case "OnlineChapters":
                    case "Chapters":
                        // This entry uses the thumbnail-change text but is disabled and has no
                        // click handler, so it only keeps the layout in line with the editable
                        // menus.
                        MenuItem playItem1 = new MenuItem();
                        playItem1.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CP-1");
                        playItem1.IsEnabled = false;
                        this.Items.Add(playItem1);
                        Separator separator = new Separator();
                        this.Items.Add(separator);
                        MenuItem playItem = new MenuItem();
                        playItem.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-CP-2");
                        playItem.Click += new RoutedEventHandler(menuItem_Click);
                        this.Items.Add(playItem);
                        break;

                    case "PartOfPlayLists":
                    case "PartOfOnlinePlayLists":

                    default:
                        MenuItem defaultItem = new MenuItem();
                        defaultItem.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-C-1");
                        defaultItem.Click += new RoutedEventHandler(menuItem_Click);
                        this.Items.Add(defaultItem);
                        break;
                }
            }
        }

        /// <summary>
        /// Shared by both play entries; it checks the operation type again, so nothing is processed
        /// unless it is PlayOptInformation.
        /// </summary>
        private void menuItem_Click(object sender, RoutedEventArgs e)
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
    }

    /// <summary>
    /// Play-only menu for DVD, holding at most one item that does not depend on the folder type.
    /// </summary>
    class PlayOnlyContextMenuForDVD : ContextMenu
    {
        private StringLoader m_stringLoader = null;
        private CommandProcesser m_commandProcesser = null;

        private CommandInformation m_commandInformation;
        public CommandInformation CommandInformation
        {
            get { return this.m_commandInformation; }
        }

        private String m_menuFolderType = string.Empty;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PlayOnlyContextMenuForDVD(CommandInformation cmdInfo)
        {
            this.m_stringLoader = new StringLoader();

            this.m_commandInformation = cmdInfo;

            CreateMenuItem();
        }

        /// <summary>
        /// Adds a single play item when the operation is a play operation; otherwise the menu stays
        /// empty.
        /// </summary>
        private void CreateMenuItem()
        {
            PlayOptInformation playOptInfo = this.m_commandInformation.OperationInfo as PlayOptInformation;
            if (playOptInfo != null)
            {
                MenuItem playItem = new MenuItem();
                playItem.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-C-1");
                playItem.Click += new RoutedEventHandler(menuItem_Click);
                this.Items.Add(playItem);
            }
        }

        /// <summary>
        /// Creates a new PlayCommandProcesser on each click and calls Process, or does nothing for
        /// other operation types.
        /// </summary>
        private void menuItem_Click(object sender, RoutedEventArgs e)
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
    }

}
