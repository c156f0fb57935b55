/*
 * Code-behind for a WPF page where the user picks the drag type in a combo box and can request
 * that the screen be restored. Each Loaded event reloads two localized strings into static fields
 * and maps the parent's DragType onto a combo index. Selection changes write the chosen type back
 * to the parent. The restore button shows a message and records the request, which is exposed
 * through isRestoration.
 */
using System;
using System.Windows.Controls;
using System.Windows;

using Bravenia.UI.ResourceLoad;
using Bravenia.Model;
using Temujin.Model;
using Bravenia.Logic.DiscEditor;
using Bravenia.UI;

namespace Bravenia.UI.DiscDetailSetting
{
    /// <summary>
    /// Interaction logic for MessagePage.xaml
    /// </summary>
    public partial class MessagePage : Page
    {
        private const string MessageReviewReset = "DISC_MSG_MESSAGE_REVIEW_RESET";
        private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";

        /// <summary>
        /// Combo index of the move-drag entry; index 0 is menu drag, matching the mapping in
        /// OnLoaded.
        /// </summary>
        private const int    MOVE_DRAG = 1;
    
        /// <summary>
        /// Static, so these strings are shared by every MessagePage instance. They are filled by
        /// GetResources and stay empty until a load succeeds.
        /// </summary>
        private static string m_ApplicationTitle = string.Empty;
        private static string m_MessageReviewReset = string.Empty;

        private bool m_isRestoration = false;

        private DiscDetailSettingUI m_parentUI;
        /// <summary>
        /// True until the end of the first OnLoaded; while it is true, selection changes are not
        /// reported as edits.
        /// </summary>
        private bool mFirstLoaded = true;
        private StringLoader m_StringLoader;

        public MessagePage(DiscDetailSettingUI parentUI)
        {
            InitializeComponent();

            this.m_parentUI = parentUI;
            this.m_StringLoader = new StringLoader();
        }

        public void OnLoaded(object sender, EventArgs e)
        {
            // The bool result is ignored; on failure the message strings keep their previous
            // values, possibly empty.
            this.GetResources();

            DRAG_TYPE type = this.m_parentUI.DragType;
            try
            {
                // A DragType other than these two leaves the current selection as it is.
                switch (type)
                {
                    case DRAG_TYPE.MENU_DRAG:
                        this.cbDorpType.SelectedIndex = 0;
                        break;
                    case DRAG_TYPE.MOVE_DRAG:
                        this.cbDorpType.SelectedIndex = 1;
                        break;
                }
            }
            catch
            {
                // Any exception while setting the index falls back to the menu-drag entry.
                this.cbDorpType.SelectedIndex = 0;
            }

            mFirstLoaded = false;
        }

        public void OnDorpTypeSelectionChanged(object sender, RoutedEventArgs e)
        {
            //初期表示時なら変更フラグを立てない
            if (!mFirstLoaded)
            {
                this.m_parentUI.ControlChanged = true;
            }            

            int index = this.cbDorpType.SelectedIndex;

            // Other indices, such as -1 when nothing is selected, leave the parent's DragType
            // unchanged, although the change flag above may already be set.
            switch (index)
            {
                case 0:
                    this.m_parentUI.DragType = DRAG_TYPE.MENU_DRAG;
                    break;
                case MOVE_DRAG:
                    this.m_parentUI.DragType = DRAG_TYPE.MOVE_DRAG;
                    break;
            }
        }

        private bool GetResources()
        {
            try
            {
                if (this.m_StringLoader != null)
                {
                    MessagePage.m_MessageReviewReset = this.m_StringLoader.GetString(MessagePage.MessageReviewReset);
                    MessagePage.m_ApplicationTitle = this.m_StringLoader.GetString(MessagePage.ID_COMMON_PROGRAM_NAME);
                }
                else
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        public void BtnRestorationClick(object sender, RoutedEventArgs e)
        {
            // Uses the strings loaded by GetResources; before a successful load, both the caption
            // and the text are empty.
            MessageBox.Show(MessagePage.m_MessageReviewReset, MessagePage.m_ApplicationTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);

            //画面復元時は変更しているのと同じ
            m_isRestoration = true;
            // m_isRestoration is never cleared in this class, so after one click isRestoration
            // stays true for this page instance.
            this.m_parentUI.ControlChanged = true;
        }

        public bool isRestoration
        {
            get
            {
                return m_isRestoration;
            }
        }
    }
}
