/*
 * Handles inline renaming of a title shown in a text box on the disc preview page, and keeps the
 * edit state in m_isChangedName, m_isHandle and the Tab and Enter flags. A preview mouse-down on
 * the read-only box makes it editable and loads the current value. Text changes mark the name as
 * changed and register this processor with the main UI. Enter, Tab or loss of focus then runs
 * m_layoutTextBox_ManageTextEvent, which truncates the text, rejects an empty name for some item
 * types, and renames through the contents editor. On success it refreshes the preview through
 * Process; on failure it restores the original text and may show a duplicate-name message.
 */
using System;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;
using Bravenia.Logic;
using Bravenia.Logic.TemujinApp;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.UI.Base.DiscPreview;
using Bravenia.Utility.StateManagerLogic;
using System.Windows;
using Bravenia.Model;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    class TitleEditCommandProcesser : CommandProcesser
    {
        private static readonly string DEFAULT_DISC_TITLE = "";
        /// <summary>
        /// Resource keys passed to StringLoader.GetString for message and caption text.
        /// </summary>
        private static readonly string M_MESID_PLAYLIST_EMPTY_NAME = "DISC_MSG_NON_PLAYLIST_NAME";
        private static readonly string M_MESID_PLAYLIST_SAME_NAME = "DISC_MSG_ERROR_SAME_PLAYLIST_NAME_BDJ";
        private static readonly string M_MESID_VIDEO_PLAYLIST_SAME_NAME = "DISC_MSG_ERROR_SAME_MOVIE_PLAYLIST_NAME_HDMV_DVDVIDEO";
        private static readonly string M_MESID_PICTURE_PLAYLIST_SAME_NAME = "DISC_MSG_ERROR_SAME_PHOTO_PLAYLIST_NAME_HDMV_DVDVIDEO";
        private static readonly string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_TITLEBAR_NAME";

        /// <summary>
        /// Starting limit on name length; the constructor replaces it with the text box's own
        /// MaxLetterNum.
        /// </summary>
        private const int MAX_OUT_LENGTH = Int32.MaxValue;
        /// <summary>
        /// Items whose matching ID is below this value are renamed as playlists through
        /// RenamePlaylistByID; IDs at or above it are looked up as chapters or media files through
        /// GetChapterByID.
        /// </summary>
        private static readonly int CONTENTBASE = 10000;

        private LayoutTitleTextBox m_layoutTextBox;
        /// <summary>
        /// True between a text edit that differs from the current value and the end of that edit;
        /// most handlers check it to decide between committing and resetting.
        /// </summary>
        private bool m_isChangedName = false;

        private IContentsEditor m_ContentsEditor = null;
        private TemujinApp m_TemujinApp = null;
        private TemujinBaseUI m_mainUI = null;
        private BDJDiscPreviewPage m_BDJDiscPreviewUI = null;
        private DiscPreviewPage m_DiscPreviewUI = null;
        private ContentEditBase m_tempContentEditBase = null;

        public bool IsChangedName
        {
            get { return this.m_isChangedName; }
        }

        /// <summary>
        /// let InlineEditCommandProcesser object and InlineEditOptInformation object associated
        /// </summary>
        /// <param name="cmdInfo"></param>
        /// <param name="layoutTextBox"></param>
        public TitleEditCommandProcesser(CommandInformation cmdInfo, LayoutTitleTextBox layoutTextBox)
            : base(cmdInfo)
        {
            //Init member
            m_originalName = string.Empty;
            // The constructor attaches only the focus-loss, context-menu and mouse-enter handlers;
            // the public handlers ending in Opt must be attached by whoever owns the text box.
            m_changedName = string.Empty;
            m_FileType = Model.FileType.ASPECT_UNDEF;
            m_stringLoader = new Bravenia.UI.ResourceLoad.StringLoader();
            m_playListID = -1;
            m_minFontzie = 7d;
            m_MaxLetterNum = MAX_OUT_LENGTH;
            //Setting Parameters
            m_layoutTextBox = layoutTextBox;
            m_layoutTextBox.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(TBoxLostKeyboardFocus);
            m_layoutTextBox.ContextMenuOpening += new ContextMenuEventHandler(TBoxContextMenuOpening);
            m_layoutTextBox.MouseEnter += new MouseEventHandler(TBoxMouseEnter);
            m_mainUI = Bravenia.UI.Base.TemujinBaseUI.GetMainUI();
            m_TemujinApp = TemujinEntrance.GetTJApp();
            m_ContentsEditor = m_TemujinApp.GetContentsEditorInterface();
            m_BDJDiscPreviewUI = cmdInfo.OperationInfo.OperatePage as BDJDiscPreviewPage;
            m_DiscPreviewUI = cmdInfo.OperationInfo.OperatePage as DiscPreviewPage;
            m_tempContentEditBase = ContentEditBase.GetEditBase();
            // OperationInfo must be a TitleEditOptInformation, otherwise this cast throws
            // InvalidCastException; the matching ID and the current value are captured once here.
            m_matchingID = ((TitleEditOptInformation)m_commandInformation.OperationInfo).MatchingId;
            m_currentValue = ((TitleEditOptInformation)m_commandInformation.OperationInfo).CurrentValue;
            // The item type decides which rename path CheckIsNoSameTitle and CheckTitleIsEmpty
            // take; it stays ASPECT_UNDEF only if the editor leaves it unchanged.
            m_ContentsEditor.GetItemTypeById(m_matchingID, out m_FileType);
            m_MaxLetterNum = layoutTextBox.MaxLetterNum;
        }

        private void TBoxMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Registers this processor with the preview image of the Blu-ray page or of the other
            // disc page, depending on the export format.
            if (m_mainUI.ExportFormat == Bravenia.Model.DISC_FORMAT.DISCFORMAT_BLURAY)
            {
                m_BDJDiscPreviewUI.discPreviewImg.TitleEditCommandProcesser = this;
                return;
            }
            m_DiscPreviewUI.discPreviewImg.TitleEditCommandProcesser = this;
        }

        public void TBoxContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Clearing the flag first makes ResetTextBox always take its reset branch, so opening
            // the context menu throws away any pending edit.
            m_isChangedName = false;
            ResetTextBox();
        }

        public void TBoxLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Clears and locks the box only when it reports lost focus and no changed name is
            // pending, so a pending edit survives until it is committed.
            if (m_layoutTextBox.IsLostFocus == true && m_isChangedName == false)
            {
                m_layoutTextBox.IsReadOnly = true;
                m_layoutTextBox.Text = string.Empty;
                m_isChangedName = false;
            }
        }

        public void TBoxGotFocusOpt(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Subscribes the commit method to the box's ManageTextEvent; TBoxLostfocusOpt
                // unsubscribes it, so each focus gain should be paired with a loss to avoid
                // duplicate handlers.
                m_layoutTextBox.ManageTextEvent += new TitleTextBox.UpdateManageText(m_layoutTextBox_ManageTextEvent);
            }
            catch
            {
            }
        }

        public void TBoxKeyDownOpt(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                #region Key.Escape
                if (e.Key == Key.Escape)
                {
                    m_isChangedName = false;
                    // Escape always discards the edit, because the flag is cleared before
                    // ResetTextBox checks it.
                    ResetTextBox();
                }
                #endregion
                #region Key.Return
                if (e.Key == Key.Return)
                {
                    if (m_isChangedName == false)
                    {
                        ResetTextBox();
                    }
                    // Enter only sets a flag here and does not commit; the flag makes a later
                    // failed rename show its message even while the mouse is over the box.
                    m_IsEnterPress = true;
                }
                #endregion
                #region Key.Tab
                // Tab commits at once while an edit is pending, and e.Handled stops focus from
                // moving, so a failed rename keeps the caret in the box.
                if (e.Key == Key.Tab && m_layoutTextBox.IsReadOnly == false && m_isChangedName == true)
                {
                    m_IsTabPress = true;
                    m_layoutTextBox_ManageTextEvent();
                    e.Handled = true;
                }
                else if (!m_isChangedName)
                {
                    m_isHandle = false;
                }
                #endregion
            }
            catch
            {
            }
        }

        public void TBoxLostfocusOpt(object sender, System.Windows.RoutedEventArgs e)
        {
            // The commit runs before the unsubscription, so a pending edit is applied on focus
            // loss even though the event is detached right after.
            m_layoutTextBox_ManageTextEvent(); ;

            m_layoutTextBox.ManageTextEvent -= new TitleTextBox.UpdateManageText(m_layoutTextBox_ManageTextEvent);

            if (m_isChangedName == false)
            {
                m_layoutTextBox.IsReadOnly = true;
                m_layoutTextBox.Text = string.Empty;
                m_isHandle = false;
            }
        }

        public void TBoxPreMLBtnDownOpt(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (m_layoutTextBox.IsReadOnly == true)
                {
                    // Only a read-only box is opened for editing on preview mouse-down; clicks
                    // inside a box already being edited leave its text alone.
                    GetOriginalName();
                }

            }
            catch { }

        }

        public void TBoxSizeChangedOpt(object sender, System.Windows.SizeChangedEventArgs e)
        {
            try
            {
                int dpi = SystemInfo.GetSystemDPI();
                double fontSize = 0;

                // Converts the box height from pixels to points and never goes below m_minFontzie:
                // a height of 20 at 96 DPI gives floor(15) = 15, while a height of 9 gives
                // floor(6.75) = 6, which is raised to 7.
                fontSize = Math.Floor(e.NewSize.Height * 72d / dpi);
                if (fontSize > 0)
                {
                    if (fontSize > m_minFontzie)
                    {
                        m_layoutTextBox.FontSize = fontSize;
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

        public void TBoxTextChangedOpt(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The comparison is always against the value captured at construction, so typing
                // text back to that value clears the changed state.
                m_originalName = m_currentValue;
                if (!m_originalName.Equals(m_layoutTextBox.Text) && !m_layoutTextBox.IsReadOnly)
                {
                    m_isChangedName = true;
                    m_changedName = m_layoutTextBox.Text;
                    // Registers this processor with the main UI as soon as the text differs, so it
                    // knows an edit is pending.
                    m_mainUI.SetTitleEditCommandProcesser(this);
                    m_isHandle = true;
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

        // a internal method
        private void GetOriginalName()
        {
            try
            {
                m_isChangedName = false;
                m_layoutTextBox.IsReadOnly = false;
                m_originalName = m_currentValue;
                m_layoutTextBox.Text = m_originalName;
                // Puts the caret after the last character and focuses the box, so typing appends
                // to the loaded name.
                m_layoutTextBox.SelectionStart = m_originalName.Length;
                m_layoutTextBox.Focus();
            }
            catch
            {
            }
        }

        //this method make sure that change title value only from disc preview
        private void UpdateDiscTitle()
        {
            // Process runs only outside the editor window, with this processor registered with the
            // main UI only for the duration of the call.
            if (!m_mainUI.IsEditorWin)
            {
                m_isHandle = true;
                m_mainUI.SetTitleEditCommandProcesser(this);
                Process();
                m_mainUI.SetTitleEditCommandProcesser(null);
            }
            m_isChangedName = false;
        }

        // a internal method
        private bool CheckTitleIsEmpty()
        {
            bool isTitleEmpty = false;

            // An empty name is refused for discs, for playlists with IDs below CONTENTBASE and for
            // video filters of any ID; in these cases the original name is restored and true is
            // returned.
            if (string.IsNullOrEmpty(m_layoutTextBox.Text) == true)
            {
                if (FileType.ASPECT_DISC == m_FileType)// disc as playlist
                {
                    GetOriginalName();
                    isTitleEmpty = true;
                    m_IsTabPress = false;
                    m_IsEnterPress = false;
                }
                else if (m_FileType == FileType.ASPECT_PLIST)
                {
                    // A playlist ID at or above CONTENTBASE with empty text falls through and
                    // returns false, so the empty name then goes on to the chapter path of
                    // CheckIsNoSameTitle.
                    if (m_matchingID < CONTENTBASE)
                    {
                        isTitleEmpty = true;
                        GetOriginalName();
                        m_IsTabPress = false;
                        m_IsEnterPress = false;
                    }
                }
                else if (FileType.ASPECT_VFILTER == m_FileType)// video filter
                {
                    isTitleEmpty = true;
                    GetOriginalName();
                    m_IsTabPress = false;
                    m_IsEnterPress = false;
                }
            }

            if (isTitleEmpty)
            {
                m_layoutTextBox.Focus();
                m_layoutTextBox.SelectionStart = m_layoutTextBox.Text.Length;
            }

            return isTitleEmpty;
        }

        /// <summary>
        /// Applies the rename and returns whether it took effect; it is false for item types not
        /// handled below.
        /// </summary>
        private bool CheckIsNoSameTitle()
        {
            bool isTitleCorrect = false;
            Model.FileType fileType = Model.FileType.ASPECT_UNDEF;

            if (m_ContentsEditor != null)
            {
                if (FileType.ASPECT_DISC == m_FileType)// disc as playlist
                {
                    // RenamePlaylistByID returning false is treated as a duplicate name: the
                    // pending event is cancelled, the original text is restored and the Tab and
                    // Enter flags are cleared.
                    isTitleCorrect = m_ContentsEditor.RenamePlaylistByID(m_matchingID, m_changedName, out fileType);
                    if (isTitleCorrect)
                    {
                        m_originalName = m_changedName;
                    }
                    else
                    {
                        if (TemujinBaseUI.GetMainUI().mye != null)
                        {
                            TemujinBaseUI.GetMainUI().mye.Cancel = true;
                        }
                        // The message is shown only when the user has left the box or pressed Tab
                        // or Enter, not while the mouse is still over a focused box.
                        if (m_layoutTextBox.IsMouseOver == false || m_layoutTextBox.IsLostFocus == true || m_IsTabPress || m_IsEnterPress)
                        {
                            m_mainUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_PLAYLIST_SAME_NAME)
                                       , m_stringLoader.GetString(ID_COMMON_PROGRAM_NAME),
                                               MessageBoxButton.OK,
                                               MessageBoxImage.None);
                        }
                        m_IsTabPress = false;
                        m_IsEnterPress = false;
                        GetOriginalName();
                    }
                }
                else if (m_FileType == FileType.ASPECT_PLIST)
                {
                    if (m_matchingID < CONTENTBASE)
                    {
                        isTitleCorrect = m_ContentsEditor.RenamePlaylistByID(m_matchingID, m_changedName, out fileType);
                        if (isTitleCorrect)
                        {
                            m_originalName = m_changedName;
                        }
                        else
                        {
                            if (TemujinBaseUI.GetMainUI().mye != null)
                            {
                                TemujinBaseUI.GetMainUI().mye.Cancel = true;
                            }
                            if (m_layoutTextBox.IsMouseOver == false || m_layoutTextBox.IsLostFocus == true || m_IsTabPress || m_IsEnterPress)
                            {
                                m_mainUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_PLAYLIST_SAME_NAME)
                                       , m_stringLoader.GetString(ID_COMMON_PROGRAM_NAME),
                                               MessageBoxButton.OK,
                                               MessageBoxImage.None);
                            }
                            m_IsTabPress = false;
                            m_IsEnterPress = false;
                            GetOriginalName();
                        }
                    }
                    else
                    {
                        // A playlist ID of -1 is passed with the matching ID so the lookup goes by
                        // the matching ID alone.
                        m_playListID = -1;

                        m_mediaFileProperty = m_ContentsEditor.GetChapterByID(m_playListID, m_matchingID, out m_chapter);
                        if (m_chapter != null)
                        {
                            // A chapter found by the ID is renamed directly and the project is
                            // flagged as changed; no duplicate check is made on this path.
                            m_chapter.Name = m_changedName;

                            StateManager.GetStateManagerInstance().SetProjectChange(true);
                            isTitleCorrect = true;
                        }
                        else if (m_mediaFileProperty != null && FileType.ASPECT_VFILTER == m_mediaFileProperty.Type)
                        {
                            m_mediaFileProperty.Title = m_changedName;

                            StateManager.GetStateManagerInstance().SetProjectChange(true);
                            isTitleCorrect = true;
                        }
                    }
                }
                else if (FileType.ASPECT_VFILTER == m_FileType)// video filter
                {
                    // Video filters follow the same split as playlists: below CONTENTBASE they are
                    // renamed as playlists, at or above it they go through the chapter lookup.
                    if (m_matchingID < CONTENTBASE)
                    {
                        isTitleCorrect = m_ContentsEditor.RenamePlaylistByID(m_matchingID, m_changedName, out fileType);
                        if (isTitleCorrect)
                        {
                            m_originalName = m_changedName;
                        }
                        else
                        {
                            if (TemujinBaseUI.GetMainUI().mye != null)
                            {
                                TemujinBaseUI.GetMainUI().mye.Cancel = true;
                            }
                            if (m_layoutTextBox.IsMouseOver == false || m_layoutTextBox.IsLostFocus == true || m_IsTabPress || m_IsEnterPress)
                            {
                                m_mainUI.ShowMessageBox(m_stringLoader.GetString(M_MESID_PLAYLIST_SAME_NAME)
                                       , m_stringLoader.GetString(ID_COMMON_PROGRAM_NAME),
                                               MessageBoxButton.OK,
                                               MessageBoxImage.None);
                            }
                            m_IsTabPress = false;
                            m_IsEnterPress = false;
                            GetOriginalName();
                        }
                    }
                    else
                    {
                        m_playListID = -1;

                        m_mediaFileProperty = m_ContentsEditor.GetChapterByID(m_playListID, m_matchingID, out m_chapter);
                        if (m_chapter != null)
                        {
                            m_chapter.Name = m_changedName;

                            StateManager.GetStateManagerInstance().SetProjectChange(true);
                            isTitleCorrect = true;
                        }
                        else if (m_mediaFileProperty != null && FileType.ASPECT_VFILTER == m_mediaFileProperty.Type)
                        {
                            m_mediaFileProperty.Title = m_changedName;

                            StateManager.GetStateManagerInstance().SetProjectChange(true);
                            isTitleCorrect = true;
                        }
                    }
                }
            }

            if (!isTitleCorrect)
            {
                // After a refused rename the box keeps focus with the caret at the end, so the
                // user can correct the name.
                m_layoutTextBox.Focus();
                m_layoutTextBox.SelectionStart = m_layoutTextBox.Text.Length;
            }
            return isTitleCorrect;
        }

        // this method will effect TBoxTextChangedOpt(object sender, TextChangedEventArgs e) and TBoxKeyDownOpt(object sender, KeyEventArgs e)
        public void m_layoutTextBox_ManageTextEvent()
        {
            // add  m_isChangedName == true to prevent this method to be excuted by determining m_layoutTextBox.IsReadOnly == false
            // m_layoutTextBox.IsReadOnly == false exit means : when the actual mouse click event(not Preview mouse click event) happens,
            // the m_layoutTextBox text will remian the original value or user input a new value
            // m_layoutTextBox.IsReadOnly = false && m_isChangedName == true exit means: user input a new value,then click enter to change
            // the value or click mouse left in non m_layoutTextBox to change value
            if (m_isChangedName == true && m_layoutTextBox.IsReadOnly == false)
            {
                m_changedName = m_layoutTextBox.Text;
                // Names at or over the limit are cut to m_MaxLetterNum characters: with a limit of
                // 5, "abcdefg" becomes "abcde".
                if (m_changedName.Length >= m_MaxLetterNum)
                {
                    m_changedName = m_changedName.Substring(0, m_MaxLetterNum);
                }
                // Short-circuit order matters: no rename is tried when CheckTitleIsEmpty has
                // already refused and restored an empty name.
                if (!CheckTitleIsEmpty() && CheckIsNoSameTitle())
                {
                    // On success the box goes back to read-only and empty, and the preview is
                    // updated only outside the editor window; on failure the box stays editable
                    // with the text restored by the checks.
                    m_layoutTextBox.IsReadOnly = true;
                    m_layoutTextBox.Text = string.Empty;
                    m_isHandle = false;
                    if (!m_mainUI.IsEditorWin)
                    {
                        UpdateDiscTitle();
                    }
                    m_isChangedName = false;
                    return;
                }
            }
            else
            {
                // Without a pending edit the box is simply closed; the changed-name flag is
                // cleared first so later handlers see no edit.
                m_isChangedName = false;
                m_layoutTextBox.IsReadOnly = true;
                m_layoutTextBox.Text = string.Empty;
            }

        }

        /// <summary>
        /// set the textbox to the original value and clear temproty value
        /// </summary>
        public void ResetTextBox()
        {
            // Does nothing while an edit is pending; callers that must discard an edit clear
            // m_isChangedName first.
            if (m_isChangedName == false)
            {
                m_layoutTextBox.IsReadOnly = true;
                m_layoutTextBox.Text = string.Empty;
                m_IsEnterPress = false;
                m_IsTabPress = false;
                m_isHandle = false;

                m_isChangedName = false;
            }
        }

        public bool IsHandled
        {
            // True while a differing name is pending and not yet committed or discarded.
            get { return m_isHandle; }
        }

        public TextBox Owner
        {
            get { return m_layoutTextBox; }
        }

        #region Override method
        public override void Process()
        {
            // When the edit window is closing in Blu-ray format, the preview is not refreshed and
            // the main UI is told the update was cancelled; otherwise the preview is refreshed
            // first, then the base processing runs in both cases.
            if (m_mainUI.IsEditWndClosing && m_mainUI.ExportFormat == Bravenia.Model.DISC_FORMAT.DISCFORMAT_BLURAY)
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
        #endregion

        #region class TitleEditCommandProcesser member
        /// <summary>
        /// m_originalName follows the name last loaded or applied, and m_changedName holds the text
        /// being committed after any truncation.
        /// </summary>
        string m_originalName, m_changedName;
        Bravenia.Model.FileType m_FileType;
        Bravenia.UI.ResourceLoad.StringLoader m_stringLoader;
        /// <summary>
        /// Always set to -1 before a chapter lookup, so only the matching ID selects the chapter.
        /// </summary>
        int m_playListID;
        /// <summary>
        /// Lower bound, in points, for the font size set by TBoxSizeChangedOpt.
        /// </summary>
        double m_minFontzie;
        int m_MaxLetterNum;

        /// <summary>
        /// Set by Tab or Enter so that a failed rename shows its message; they are cleared after an
        /// empty-name refusal, a duplicate-name refusal or a reset.
        /// </summary>
        bool m_IsTabPress = false;
        bool m_IsEnterPress = false;

        bool m_isHandle;
        int m_matchingID;
        string m_currentValue;

        //special property, just for check for chapter
        MediaFileProperty m_mediaFileProperty;
        /// <summary>
        /// Filled by GetChapterByID in CheckIsNoSameTitle and renamed there when it is not null.
        /// </summary>
        Chapter m_chapter;
        #endregion
    }
}
