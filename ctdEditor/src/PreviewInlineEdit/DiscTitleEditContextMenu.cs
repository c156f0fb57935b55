/*
 * Builds a one-item context menu for a LayoutDiscTitleTextBox and binds F2 on that text box to the
 * same action. The constructor stores the command information and the owner before CreateMenuItem
 * runs, because building the item and the F2 binding reads both. Clicking the item and pressing F2
 * both end in TBoxPreMLBtnDownOpt on the owner's command processer, cast to
 * DiscTitleEditCommandProcesser.
 */
using System.Text;
using System.Windows.Controls;
using System.Windows;
using Bravenia.UI.ResourceLoad;
using System.Windows.Input;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    class DiscTitleEditContextMenu : ContextMenu
    {
        private StringLoader m_stringLoader = null;

        private CommandInformation m_commandInformation;
        private LayoutDiscTitleTextBox m_owner = null;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DiscTitleEditContextMenu(CommandInformation cmdInfo, IDynamicControl dynamicControl)
        {
            this.m_stringLoader = new StringLoader();

            // CreateMenuItem adds a binding to m_owner without a null check, so dynamicControl
            // must be a LayoutDiscTitleTextBox for construction to succeed.
            this.m_owner = dynamicControl as LayoutDiscTitleTextBox;
            this.m_commandInformation = cmdInfo;

            CreateMenuItem();
        }

        private void CreateMenuItem()
        {
            MenuItem playItem = new MenuItem();
            playItem.Header = this.m_stringLoader.GetString("DISC_POPUP_STR_Scr-1_4-T-1");
            playItem.Click += new RoutedEventHandler(menuItem_Click);
            // The enabled state is read once here from the command information and is not
            // refreshed while the menu exists.
            playItem.IsEnabled = this.m_commandInformation.ContorlInfo.IsEnable;

            // ショートカット
            KeyGesture keyGesture1 = new KeyGesture(Key.F2);

            // A fresh RoutedCommand carrying the F2 gesture is bound on the owner, so F2 works
            // while focus is inside the text box without the menu being opened.
            RoutedCommand command1 = new RoutedCommand();
            command1.InputGestures.Add(keyGesture1);
            CommandBinding controlBinding1 = new CommandBinding(command1, ExecutedRenameCommand, CanExecuteRenameCommand);
            this.m_owner.CommandBindings.Add(controlBinding1);

            this.Items.Add(playItem);
        }

        private void menuItem_Click(object sender, RoutedEventArgs e)
        {
            if (this.m_owner != null)
            {
                ((DiscTitleEditCommandProcesser)this.m_owner.CommandProcesser).TBoxPreMLBtnDownOpt(null, null);
            }
        }

        private void ExecutedRenameCommand(object sender, ExecutedRoutedEventArgs e)
        {
            if (this.m_owner != null)
            {
                ((DiscTitleEditCommandProcesser)this.m_owner.CommandProcesser).TBoxPreMLBtnDownOpt(null, null);
            }
        }
        /// <summary>
        /// F2 availability follows the owner's IsEnabled, not the IsEnable flag of the command
        /// information that decides the menu item's state.
        /// </summary>
        private void CanExecuteRenameCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.m_owner.IsEnabled)
            {
                e.CanExecute = true;
            }
            else
            {
                e.CanExecute = false;
            }
        }

    }
}
