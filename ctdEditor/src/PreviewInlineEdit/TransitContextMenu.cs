/*
 * Builds context menus with one entry that starts a transit operation, in a BDJ and a DVD form
 * that behave the same. Each constructor stores the command information and calls CreateMenuItem,
 * which always adds the single item whatever the operation type. On click, a new
 * TransitCommandProcesser is created and run only when the operation information is
 * TransitOptInformation; for any other type the click does nothing.
 */
using Bravenia.UI.ResourceLoad;
using System.Windows.Controls;
using System.Windows;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// BDJ form of the one-item transit menu.
    /// </summary>
    class TransitContextMenuForBDJ : ContextMenu
    {
        private StringLoader m_stringLoader = null;
        private CommandProcesser m_commandProcesser = null;

        private CommandInformation m_commandInformation;
        public CommandInformation CommandInformation
        {
            get { return this.m_commandInformation; }
        }

        public TransitContextMenuForBDJ(CommandInformation cmdInfo)
        {
            this.m_stringLoader = new StringLoader();

            this.m_commandInformation = cmdInfo;

            CreateMenuItem();
        }

        /// <summary>
        /// The item is added without checking the operation type; that check happens only on click.
        /// </summary>
        private void CreateMenuItem()
        {
            MenuItem playItem = new MenuItem();
            playItem.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-C-1");
            playItem.Click += new RoutedEventHandler(menuItem_Click);
            this.Items.Add(playItem);
        }

        /// <summary>
        /// Clears the previous processer, then builds and runs a new one only for
        /// TransitOptInformation.
        /// </summary>
        private void menuItem_Click(object sender, RoutedEventArgs e)
        {
            this.m_commandProcesser = null;

            TransitOptInformation transitOptInfo = this.m_commandInformation.OperationInfo as TransitOptInformation;
            if (transitOptInfo != null)
            {
                this.m_commandProcesser = new TransitCommandProcesser(this.m_commandInformation);
            }

            if (this.m_commandProcesser != null)
            {
                this.m_commandProcesser.Process();
            }
        }
    }

    /// <summary>
    /// DVD form of the one-item transit menu, the same as the BDJ form.
    /// </summary>
    class TransitContextMenuForDVD : ContextMenu
    {
        private StringLoader m_stringLoader = null;
        private CommandProcesser m_commandProcesser = null;

        private CommandInformation m_commandInformation;
        public CommandInformation CommandInformation
        {
            get { return this.m_commandInformation; }
        }

        public TransitContextMenuForDVD(CommandInformation cmdInfo)
        {
            this.m_stringLoader = new StringLoader();

            this.m_commandInformation = cmdInfo;

            CreateMenuItem();
        }

        /// <summary>
        /// Always adds the single item, using the same header key as the play menus' single play
        /// item.
        /// </summary>
        private void CreateMenuItem()
        {
            MenuItem playItem = new MenuItem();
            playItem.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-C-1");
            playItem.Click += new RoutedEventHandler(menuItem_Click);
            this.Items.Add(playItem);
        }

        /// <summary>
        /// Clears the previous processer, then creates and runs a new one only when the operation
        /// is a transit operation.
        /// </summary>
        private void menuItem_Click(object sender, RoutedEventArgs e)
        {
            this.m_commandProcesser = null;

            TransitOptInformation transitOptInfo = this.m_commandInformation.OperationInfo as TransitOptInformation;
            if (transitOptInfo != null)
            {
                this.m_commandProcesser = new TransitCommandProcesser(this.m_commandInformation);
            }

            if (this.m_commandProcesser != null)
            {
                this.m_commandProcesser.Process();
            }
        }
    }

}
