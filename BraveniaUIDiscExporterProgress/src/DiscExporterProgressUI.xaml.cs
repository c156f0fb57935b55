/*
 * Each Show…Page method builds a new page, fills its text blocks from string resources by id, and
 * installs it in ProgressFrame through ShowPage. It then returns the page to the caller. ShowPage
 * clears the confirmation flag on every page change, so IsConfirmed reflects only an OK pressed on
 * the page shown last. The format and append pages get this window in their constructors. The
 * flags start as append with no format.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.DiscExporterProgress
{
    /// <summary>
    /// Host window of the disc export pages. It shows one page at a time (file conversion, disc
    /// writing, the format or append choice, the error page), fills the page texts, and keeps the
    /// format and append choices that the pages report.
    /// OK is offered on the choice and error pages and sets IsConfirmed before closing; Cancel
    /// closes the window without it.
    /// </summary>
    public partial class DiscExporterProgressUI : Window
    {
        /// <summary>
        /// Keys passed to StringLoader.GetString for the window title and for the texts of each
        /// page.
        /// </summary>
        private const string ID_WINDOW_TITLE = "DISC_COMMON_PROGRAM_NAME";
        private const string ID_FILECONVERT_TITLE = "DiscExporter_FileConvert_Title";
        private const string ID_FILECONVERT_TOTAL = "DiscExporter_FileConvert_TotalInfo";
        private const string ID_DISCWRITE_TITLE = "DiscExporter_DiscWrite_Title";
        private const string ID_DISCWRITE_TOTAL = "DiscExporter_DiscWrite_TotalInfo";
        private const string ID_DISCFORMAT_TITLE = "DiscExporter_DiscFormat_Title";
        private const string ID_DISCFORMAT_WARNING = "DiscExporter_DiscFormat_WarningInfo";
        private const string ID_DISCFORMAT_CONTINUE = "DiscExporter_DiscFormat_FormatAndContinueInfo";
        private const string ID_SUPERADD_TITLE = "DiscExporter_DiscSuperadd_Title";
        private const string ID_SUPERADD_CONFIRM = "DiscExporter_DiscSuperadd_ConfirmInfo";
        private const string ID_SUPERADD_SUPERADD = "DiscExporter_DiscSuperadd_SuperaddInfo";
        private const string ID_SUPERADD_SUPERADD_NOTE = "DiscExporter_DiscSuperadd_SuperaddNote";
        private const string ID_SUPERADD_COVER = "DiscExporter_DiscSuperadd_CoverInfo";
        private const string ID_DISCERROR_TITLE = "DiscExporter_DiscError_Title";

        private StringLoader m_stringLoader = new StringLoader();

        private bool m_isFormatDisc = false;
        /// <summary>
        /// Defaults until a page reports a choice: append rather than write over, and no format.
        /// </summary>
        private bool m_isDiscSuperadd = true;
        /// <summary>
        /// Cleared by ShowPage on every page change and set only by OnClickOK.
        /// </summary>
        private bool m_isConfirmed = false;

        public DiscExporterProgressUI()
        {
            InitializeComponent();

            this.Title = m_stringLoader.GetString(ID_WINDOW_TITLE);
        }

        #region Choices reported by the pages

        /// <summary>
        /// Whether the disc is formatted before it is written.
        /// </summary>
        public bool IsFormatDisc
        {
            get { return m_isFormatDisc; }
        }

        /// <summary>
        /// Whether the project is appended to the disc (true) or writes over it (false).
        /// </summary>
        public bool IsDiscSuperadd
        {
            get { return m_isDiscSuperadd; }
        }

        /// <summary>
        /// Whether the user closed the window with OK.
        /// </summary>
        public bool IsConfirmed
        {
            get { return m_isConfirmed; }
        }

        /// <summary>
        /// Records the format choice as given; a later DiscSuperaddOrCover(true) resets it to
        /// false, so the order of the two calls matters.
        /// </summary>
        public void ToFormatDisc(bool isFormatDisc)
        {
            m_isFormatDisc = isFormatDisc;
        }

        /// <summary>
        /// True records append and false records write over; choosing write over leaves the format
        /// choice as it was, so it must be set through ToFormatDisc.
        /// </summary>
        public void DiscSuperaddOrCover(bool isSuperadd)
        {
            m_isDiscSuperadd = isSuperadd;
            // Appending keeps what the disc holds, so it never formats it.
            if (isSuperadd)
            {
                m_isFormatDisc = false;
            }
        }

        #endregion

        #region Pages

        /// <summary>
        /// Progress pages offer only Cancel, so IsConfirmed stays false while one is shown.
        /// </summary>
        public DiscExporterFileConvert ShowFileConvertPage()
        {
            DiscExporterFileConvert page = new DiscExporterFileConvert();
            page.FileConvert_TitleTxtBlk.Text = m_stringLoader.GetString(ID_FILECONVERT_TITLE);
            page.FileConvert_TotalInfoTxtBlk.Text = m_stringLoader.GetString(ID_FILECONVERT_TOTAL);
            ShowPage(page, false, true);
            return page;
        }

        public DiscExporterDiscWrite ShowDiscWritePage()
        {
            DiscExporterDiscWrite page = new DiscExporterDiscWrite();
            page.DiscWritting_TitleTxtBlk.Text = m_stringLoader.GetString(ID_DISCWRITE_TITLE);
            page.DiscWriting_TotalInfoTxtBlk.Text = m_stringLoader.GetString(ID_DISCWRITE_TOTAL);
            ShowPage(page, false, true);
            return page;
        }

        public DiscExporterDiscFormat ShowDiscFormatPage()
        {
            DiscExporterDiscFormat page = new DiscExporterDiscFormat(this);
            page.DiscFormat_TitleTxtBlk.Text = m_stringLoader.GetString(ID_DISCFORMAT_TITLE);
            page.DiscFormat_WarningInfoTxtBlk.Text = m_stringLoader.GetString(ID_DISCFORMAT_WARNING);
            page.DiscFormat_FormatAndContinueInfoATxt.Text = m_stringLoader.GetString(ID_DISCFORMAT_CONTINUE);
            // Choice pages offer both OK and Cancel.
            ShowPage(page, true, true);
            return page;
        }

        public DiscExporterDiscSuperadd ShowDiscSuperaddPage()
        {
            DiscExporterDiscSuperadd page = new DiscExporterDiscSuperadd(this);
            page.DiscSuperadd_TitleTxtBlk.Text = m_stringLoader.GetString(ID_SUPERADD_TITLE);
            page.DiscSuperadd_ConfirmInfoTxtBlk.Text = m_stringLoader.GetString(ID_SUPERADD_CONFIRM);
            page.DiscSuperadd_SuperaddInfoATxt.Text = m_stringLoader.GetString(ID_SUPERADD_SUPERADD);
            page.DiscSuperadd_SuperaddInfoTxtBlk.Text = m_stringLoader.GetString(ID_SUPERADD_SUPERADD_NOTE);
            page.DiscSuperadd_CoverInfoATxt.Text = m_stringLoader.GetString(ID_SUPERADD_COVER);
            ShowPage(page, true, true);
            return page;
        }

        /// <summary>
        /// The warning text is shown as given, not looked up by id, and the page offers only OK.
        /// </summary>
        public DiscExporterDiscError ShowDiscErrorPage(string warningInfo)
        {
            DiscExporterDiscError page = new DiscExporterDiscError();
            page.DiscError_TitleTxtBlk.Text = m_stringLoader.GetString(ID_DISCERROR_TITLE);
            page.DiscError_WarningInfoTxtBlk.Text = warningInfo;
            ShowPage(page, true, false);
            return page;
        }

        /// <summary>
        /// Replaces the frame's content with the page and collapses the buttons the page does not
        /// offer; a collapsed button takes no layout space.
        /// </summary>
        private void ShowPage(Page page, bool showOK, bool showCancel)
        {
            // Reset so that an OK from an earlier page never counts for this one.
            m_isConfirmed = false;
            ProgressFrame.Content = page;
            btnOK.Visibility = showOK ? Visibility.Visible : Visibility.Collapsed;
            btnCancel.Visibility = showCancel ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        private void OnClickOK(object sender, RoutedEventArgs e)
        {
            // Set before Close so that code that runs while the window closes already sees the
            // confirmation.
            m_isConfirmed = true;
            this.Close();
        }

        private void OnClickCancel(object sender, RoutedEventArgs e)
        {
            // Leaves IsConfirmed false, as ShowPage set it.
            this.Close();
        }
    }
}
