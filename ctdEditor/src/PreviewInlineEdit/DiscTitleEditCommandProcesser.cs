/*
 * Runs inline editing of the disc title on the disc preview page. The constructor hooks focus and
 * mouse events on the layout text box and loads the current title, falling back to the main UI's
 * default title. Clicking a read-only box opens it for editing. Text changes set the
 * pending-change flags and register this processer with the main UI. Tab or losing focus runs
 * m_layoutTextBox_ManageTextEvent, which trims, stores and publishes the title, and then calls
 * Process to refresh the preview. Most handlers catch and discard every exception, so a failing
 * step leaves the box in whatever state it had reached.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using Temujin.Model;
using Bravenia.Model;
using Bravenia.Logic.DiscEditor;
using Bravenia.UI.ResourceLoad;
using Bravenia.Logic.TemujinApp;
using System.Windows.Input;
namespace Bravenia.UI.Base.PreviewInlineEdit
{
    class DiscTitleEditCommandProcesser : CommandProcesser
    {
        private static readonly String DEFAULT_DISC_TITLE = String.Empty;

        private const int MAX_OUT_LENGTH = 2147483647;


        /// <summary>
        /// Only one of the two page fields is set, because the operate page is cast to both the
        /// BD-J page type and the regular page type and the other cast gives null. The starting
        /// title is the disc editor's title, or the default title when that is empty and the user
        /// has not yet edited it.
        /// </summary>
        public DiscTitleEditCommandProcesser(CommandInformation cmdInfo, LayoutDiscTitleTextBox layoutTextBox):base(cmdInfo)
        {
            m_layoutTextBox = layoutTextBox;
            m_layoutTextBox.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(TBoxLostKeyboardFocus);            
            m_layoutTextBox.MouseEnter += new MouseEventHandler(TBoxMouseEnter); 
            m_mainUI = TemujinBaseUI.GetMainUI();

            m_TemujinApp = TemujinEntrance.GetTJApp();
            m_DiscEditorManager = this.m_TemujinApp.GetDiscEditorInterface();

            m_BDJDiscPreviewUI = cmdInfo.OperationInfo.OperatePage as BDJDiscPreviewPage;
            m_DiscPreviewUI = cmdInfo.OperationInfo.OperatePage as DiscPreviewPage;
            m_tempContentEditBase = ContentEditBase.GetEditBase();

            m_currentValue = m_DiscEditorManager.GetDiscTitle();
            if (String.IsNullOrEmpty(m_currentValue) && !m_mainUI.DiscTitleEdittedFlag)
            {
                m_currentValue = m_mainUI.DefaultTitle;
            }
            m_MaxLetterNum = layoutTextBox.MaxLetterNum;
        }

        #region TitleTextBox Event Handling

        /// <summary>
        /// Hovering over the box registers this processer on the preview image of the page that
        /// matches the export format: the BD-J page for FORMAT_BDJ and the regular preview page for
        /// every other format.
        /// </summary>
        private void TBoxMouseEnter(object sender, MouseEventArgs e)
        {
            if (m_mainUI.ExportFormat == Bravenia.Model.DISC_FORMAT.FORMAT_BDJ)
            {
                m_BDJDiscPreviewUI.discPreviewImg.DiscTitleEditCommandProcesser = this;
            }
            else
            {
                m_DiscPreviewUI.discPreviewImg.DiscTitleEditCommandProcesser = this;
            }
        }

        /// <summary>
        /// A pending change survives the loss of keyboard focus. The box is locked and emptied only
        /// when the box reports a real focus loss and nothing is waiting to be committed.
        /// </summary>
        public void TBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (m_layoutTextBox.IsLostFocus && m_isChangedName == false)
            {
                m_layoutTextBox.IsReadOnly = true;
                m_layoutTextBox.Text = String.Empty;
                m_isChangedName = false;
            }
        }

        /// <summary>
        /// GotFocus Operation
        /// </summary>
        public void TBoxGotFocusOpt(Object sender, RoutedEventArgs e)
        {
            try
            {
                m_layoutTextBox.ManageTextEvent +=
                    new TitleTextBox.UpdateManageText(this.m_layoutTextBox_ManageTextEvent);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Textbox KeyDown
        /// </summary>
        public void TBoxKeyDownOpt(Object sender, KeyEventArgs e)
        {
            // Escape drops the pending change before the reset, because ResetTextBox does nothing
            // while a change is pending.
            try { 
            if (e.Key == Key.Escape)
            {
                m_isChangedName = false;
                ResetTextBox();
            }

            // Enter commits nothing in this class. An emptied box with a non-empty current title
            // is marked as a pending change, which is a clear of the title. Any other case without
            // a pending change resets the box.
            if (e.Key == Key.Enter)
            {
                if (string.IsNullOrEmpty(m_layoutTextBox.Text))
                {
                    if (m_currentValue != m_layoutTextBox.Text)
                    {
                        m_mainUI.SetDiscTitleEditCommandProcesser(this);
                        m_isChangedName = true;
                        m_mainUI.DiscTitleEdittedFlag = true;
                        m_isHandle = true;
                    }
                    else
                    {
                        m_isChangedName = false;
                    }
                }
                if (m_isChangedName == false)
                {
                    this.ResetTextBox();
                }
            }

            // Tab commits a pending edit in an editable box. Setting Handled keeps the Tab key
            // from also moving focus.
            if (e.Key == Key.Tab && m_layoutTextBox.IsReadOnly == false && m_isChangedName)
            {
                this.m_layoutTextBox_ManageTextEvent();
                e.Handled = true;
            }
            else if (m_isChangedName == false)
            {
                m_isHandle = false;
            }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Textbox LostFocus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TBoxLostfocusOpt(Object sender, RoutedEventArgs e)
        {
            this.m_layoutTextBox_ManageTextEvent();
            this.m_layoutTextBox.ManageTextEvent -=
                new TitleTextBox.UpdateManageText(this.m_layoutTextBox_ManageTextEvent);

            if (m_isChangedName == false)
            {
                m_layoutTextBox.IsReadOnly = true;
                m_layoutTextBox.Text = String.Empty;
                m_isHandle = false;
            }
        }

        /// <summary>
        /// Textbox PreviewMouseLDown
        /// </summary>
        public void TBoxPreMLBtnDownOpt(Object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A click only matters on a locked box, which it turns into an editable one.
                if (m_layoutTextBox.IsReadOnly)
                {
                    GetOriginalName();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Textbox SizeChanged
        /// </summary>
        public void TBoxSizeChangedOpt(Object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Converts the new height from pixels to whole points (1/72 inch) at the system
                // DPI, with m_minFontzie as the lower limit. Example: height 40 at 96 DPI gives
                // floor(2880/96) = 30 points. Height 12 gives 9, so the font size is raised to 10.
                Int32 iDPI = SystemInfo.GetSystemDPI();
                double fontSizeInPoint = 0;

                fontSizeInPoint = Math.Floor((e.NewSize.Height * 72) / iDPI);

                if (fontSizeInPoint > 0)
                {
                    if (fontSizeInPoint > m_minFontzie)
                    {
                        m_layoutTextBox.FontSize = fontSizeInPoint;
                    }
                    else
                    {
                        m_layoutTextBox.FontSize = m_minFontzie;
                    }
                }
                else
                {
                    m_layoutTextBox.FontSize = m_minFontzie;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Textbox TextChanged
        /// </summary>
        public void TBoxTextChangedOpt(Object sender, TextChangedEventArgs e)
        {
            try
            {
                // Any text other than the stored title counts as a change, but only while the box
                // is editable. Emptying the box or setting text on a read-only box clears both
                // flags. This is why the reset paths make the box read-only before they clear its
                // text.
                m_originalName = m_currentValue;

                if (!m_originalName.Equals(m_layoutTextBox.Text) && !m_layoutTextBox.IsReadOnly)
                {
                    if (this.m_layoutTextBox.Text.Length > 0)
                    {
                        m_isChangedName = true;
                        m_changedName = m_layoutTextBox.Text;

                        m_mainUI.SetDiscTitleEditCommandProcesser(this);
                        m_isHandle = true;
                    }
                    else
                    {
                        m_isHandle = false;
                        m_isChangedName = false;
                    }
                }
                else
                {
                    m_isHandle = false;
                    m_isChangedName = false;
                }
            }
            catch
            {

            }
        }

        #endregion

        #region TitleText Operation methords

        /// <summary>
        /// Opens the box for editing. If the current title equals the default title, the box starts
        /// empty with the caret at 0. Otherwise it is pre-filled with the current title and the
        /// caret is placed at its end.
        /// </summary>
        private void GetOriginalName()
        {
            try
            {
                m_isChangedName = false;

                m_layoutTextBox.IsReadOnly = false;

                if (m_mainUI != null)
                {
                    if (m_mainUI.DefaultTitle == m_currentValue)
                    {
                        m_layoutTextBox.Text = String.Empty;
                        m_isChangedName = false;
                        m_layoutTextBox.SelectionStart = 0;
                    }
                    else
                    {
                        m_originalName = m_currentValue;
                        m_layoutTextBox.Text = m_originalName;
                        m_layoutTextBox.SelectionStart = m_originalName.Length;
                    }
                }

                m_layoutTextBox.Focus();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Outside the editor window, this processer is registered with the main UI only for the
        /// length of Process and is then unregistered. In every case the pending-change flag is
        /// cleared.
        /// </summary>
        private void UpdateDiscTitle()
        {
            if (!m_mainUI.IsEditorWin)
            {
                m_isHandle = true;
                m_mainUI.SetDiscTitleEditCommandProcesser(this);
                this.Process();
                m_mainUI.SetDiscTitleEditCommandProcesser(null);
            }
            m_isChangedName = false;
        }

        #endregion

        #region Interface

        public bool IsChangedName
        {
            get
            {
                return m_isChangedName;
            }
        }

        /// <summary>
        /// Commits the edit. If no change is pending, the box is locked and emptied. If a change is
        /// pending and the box is editable, the title is finalised and published.
        /// </summary>
        public void m_layoutTextBox_ManageTextEvent()
        {
            if (this.m_isChangedName == false)
            {
                m_isChangedName = false;
                this.m_layoutTextBox.IsReadOnly = true;
                this.m_layoutTextBox.Text = String.Empty;
                return;
            }

            if ((m_isChangedName == true) &&
                (m_layoutTextBox.IsReadOnly == false))
            {
                // An emptied box means an empty title once the user has edited the title before,
                // and the default title if not.
                if (m_layoutTextBox.Text == String.Empty)
                {
                    if (m_mainUI.DiscTitleEdittedFlag)
                    {
                        m_changedName = m_layoutTextBox.Text;
                    }
                    else
                    {
                        m_changedName = m_mainUI.DefaultTitle;
                    }
                }
                else
                {
                    m_changedName = m_layoutTextBox.Text;
                }

                // Cuts the title to m_MaxLetterNum characters. Example: with a limit of 5,
                // "ABCDEFG" becomes "ABCDE". A title of exactly 5 characters stays the same.
                if(m_changedName.Length >= m_MaxLetterNum)
                    m_changedName = m_changedName.Substring(0, m_MaxLetterNum);


                // m_changedName is already captured here, so locking and emptying the box
                // afterwards does not lose the new title.
                m_mainUI.DiscTitleEdittedFlag = true;
                m_layoutTextBox.IsReadOnly = true;
                m_layoutTextBox.Text = String.Empty;

                m_isHandle = false;

                //DiskNameはDiskEditorに伝える
                if (!m_mainUI.IsEditorWin)
                {
                    // When the disc editor is present, the title is also written to the main UI's
                    // title field and becomes the new m_currentValue. UpdateDiscTitle then
                    // refreshes the preview even when there is no disc editor. Inside the editor
                    // window, only the box and the edited flag change.
                    if (m_DiscEditorManager != null)
                    {
                        if (m_changedName == m_mainUI.DefaultTitle)
                        {
                            m_DiscEditorManager.SetDiscTitle(m_mainUI.DefaultTitle);
                        }
                        else
                        {
                            m_DiscEditorManager.SetDiscTitle(m_changedName);
                        }

                        m_mainUI.txtDiscTitle.Text = m_changedName;
                        m_currentValue = m_changedName;
                    }
                    UpdateDiscTitle();
                }
                this.m_isChangedName = false;
                return;
            }
            // This point is reached only when a change is pending but the box is already
            // read-only. The change is dropped.
            m_isChangedName = false;
            m_layoutTextBox.IsReadOnly = true;
            m_layoutTextBox.Text = String.Empty;
        }

        /// <summary>
        /// Does nothing while a change is pending, so Escape must clear the flag first.
        /// </summary>
        public void ResetTextBox()
        {
            if (m_isChangedName == false)
            {
                m_layoutTextBox.IsReadOnly = true;
                m_layoutTextBox.Text = String.Empty;
                m_isHandle = false;
                m_isChangedName = false;
            }
        }

        /// <summary>
        /// True while a changed title is waiting to be committed. The commit and reset paths set it
        /// back to false.
        /// </summary>
        public bool IsHandled
        {
            get
            {
                return m_isHandle;
            }
        }

        public TextBox Owner
        {
            get
            {
                return m_layoutTextBox;
            }
        }

        #endregion

        /// <summary>
        /// When the edit window is closing under BD-J, the update is marked as cancelled instead of
        /// refreshing the preview. Otherwise the disc preview is redrawn and the cancelled flag is
        /// cleared.
        /// </summary>
        public override void Process()
        {
            if (m_mainUI.IsEditWndClosing && m_mainUI.ExportFormat == DISC_FORMAT.FORMAT_BDJ)
            {
                TemujinBaseUI.GetMainUI().IsUpdateCancelled = true;
            }
            else
            {
                m_mainUI.RushDiscPreviewUI(true, false, false);
                TemujinBaseUI.GetMainUI().IsUpdateCancelled = false;
            }
            
            base.Process();
        }

        #region Dataemmbers
        private LayoutDiscTitleTextBox m_layoutTextBox = null;
        private Boolean m_isChangedName = false;

        private IDiscEditorManager m_DiscEditorManager;
        private TemujinApp m_TemujinApp;
        private TemujinBaseUI m_mainUI;
        private BDJDiscPreviewPage m_BDJDiscPreviewUI;
        private DiscPreviewPage m_DiscPreviewUI;
        private ContentEditBase m_tempContentEditBase;

        private string m_originalName = String.Empty;
        private string m_changedName = String.Empty;
        private String m_currentValue = String.Empty;

        /// <summary>
        /// Smallest font size, in points, that TBoxSizeChangedOpt will set.
        /// </summary>
        private double m_minFontzie = 10;
        /// <summary>
        /// The constructor replaces this with the text box's MaxLetterNum.
        /// </summary>
        private Int32 m_MaxLetterNum = 2147483647;//max
        private bool m_isHandle = false;


        #endregion
    }
}
