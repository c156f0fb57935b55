/*
 * Drives the slide-show settings window. OnLoad prepares the disc editor's slide-show collection
 * and creates the setting pages. By disc format it fills the left menu and m_PageList in the same
 * order: music and show settings for PMW_SDVD and PMW_DVD_VR; music, express and other settings
 * for PMW_BD. GetSlideShowInfo then pushes the stored settings into the pages, a menu selection
 * shows the page at the same index, and OnOK gathers the pages' values into a new collection,
 * saving it only when IsChanged is set. OnUnLoaded releases the collection that OnLoad prepared.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Bravenia.Logic.CtdeProject;
using Bravenia.Logic.DiscEditor;
using Bravenia.Logic.Player;
using Bravenia.Model;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.SliderShowSetting
{
    public partial class SliderShowSettingUI : Window
    {
        /// <summary>
        /// Resource keys passed to StringLoader.GetString in the constructor for the program title,
        /// the error template and the four menu labels.
        /// </summary>
        private const string ID_UNEXPECTED_ERROR_WITH_ID   = "DISC_MSG_UNEXPECTED_ERROR_WITH_ID";
        private const string ID_COMMON_PROGRAM_NAME        = "DISC_COMMON_PROGRAM_NAME";
        private const string MUSIC_SET_MENU_ID             = "Scr-5_STR_2-2";
        private const string SHOW_OTHER_SET_MENU_ID        = "Scr-5_STR_2-3";
        private const string EXPRESS_SET_MENU_ID           = "Scr-5_STR_2-4";
        private const string OTHER_SET_MENU_ID             = "Scr-5_STR_2-5";
       
        /// <summary>
        /// Help topic passed to ShowHelpDocument in OnHelp.
        /// </summary>
        private const string IDH_SLIDESHOW                 = "044";
        private const string HELPFILE_NAME_E               = "ctde_e.chm";
        private const string HELPFILE_NAME_J               = "ctde_j.chm";
        private const string CULTURE_NAME_J                = "ja-JP";
        private const int NUMBER_ONE = 1;

        public static RoutedCommand ONHELPDOC = new RoutedCommand();

        public static RoutedCommand AccessKeyTitleChange = new RoutedCommand();

        private StringLoader m_newStringLoader = new StringLoader();
        private string m_ApplicationTitle = string.Empty;
        private string m_UnexpectedErrorWithID = string.Empty;
        private string m_MusicSettingMenu = string.Empty;
        private string m_ShowOtherSettingMenu = string.Empty;
        private string m_ExpressSettingMenu = string.Empty;
        private string m_OtherSettingMenu = string.Empty;
        /// <summary>
        /// Holds the page for each menu entry at the same index as lstSetMenu.Items; OnListChanged
        /// relies on the two lists staying in step.
        /// </summary>
        private ObservableCollection<DiscExportPage> m_PageList = new ObservableCollection<DiscExportPage>();

        private MusicSettingPage m_musicSettingPage;
        private ShowOtherSettingPage m_showOtherSettingPage;
        private ExpressSettingPage m_expressSettingPage;
        private OtherSettingPage m_otherSettingPage;
        private IDiscEditorManager m_discEditor;
        private PlayerWrapper m_pPlayer;
        private Model.DISC_FORMAT currentDiscFormat;
        /// <summary>
        /// Only a true value makes OnOK save the slide-show collection; it is set through IsChanged
        /// from outside this class.
        /// </summary>
        private bool m_IsChanged = false;

        /// <summary>
        /// Scratch reference: used while OnLoad builds m_PageList, then holds the entry last chosen
        /// in OnListChanged.
        /// </summary>
        private DiscExportPage m_discExportPage;
        /// <summary>
        /// Set true in OnLoad; until then OnOK returns without doing anything.
        /// </summary>
        private bool m_isActiveWindow;

        public Model.DISC_FORMAT CurrentDiscFormat
        {
            get { return currentDiscFormat; }
        }

        public bool IsChanged
        {
            get { return m_IsChanged; }
            set { m_IsChanged = value; }
        }

        public bool IsActivewindow
        {
            get { return m_isActiveWindow; }
            set { m_isActiveWindow = value; }
        }

        private void WriteLog(string logMessage)
        {
        }

         /// <summary>
         /// Must be called before the window loads, since OnLoad, OnOK and OnUnLoaded call
         /// m_discEditor directly.
         /// </summary>
         public void SetLogicInterface(IDiscEditorManager discEditor, PlayerWrapper mediaPlay)
         {
             this.m_pPlayer = mediaPlay;
             this.m_discEditor = discEditor;

             WriteLog("SetLogicInterface");
         }

         /// <summary>
         /// Formats in two steps: both IDs go into ERROR_ID_FORMAT, and that text fills the
         /// localized error template. For IDs 3 and 12, the template receives the ERROR_ID_FORMAT
         /// text built from "3" and "12".
         /// </summary>
         private void ShowMessageWithErrorID(int firstID, int secondID)
         {
             string ErrorMsg = string.Empty;
             ErrorMsg = string.Format(StringLoader.ERROR_ID_FORMAT, firstID.ToString(), secondID.ToString());
             ErrorMsg = string.Format(m_UnexpectedErrorWithID, ErrorMsg);
             MessageBox.Show(ErrorMsg, m_ApplicationTitle, MessageBoxButton.OK, MessageBoxImage.Exclamation);             
         }

         public PlayerWrapper GetPlayer()
         {
             WriteLog("GetPlayer");

             return m_pPlayer;
         }

         public IDiscEditorManager GetDiscEditorManager()
         {
            WriteLog("GetDiscEditorManager");

            return m_discEditor;
         }

        /// <summary>
        /// Loads the localized title, error template and menu labels once; OnLoad and
        /// ShowMessageWithErrorID use these cached strings.
        /// </summary>
        public SliderShowSettingUI()
         {
             InitializeComponent();
             m_ApplicationTitle         = m_newStringLoader.GetString(ID_COMMON_PROGRAM_NAME);
             m_UnexpectedErrorWithID    = m_newStringLoader.GetString(ID_UNEXPECTED_ERROR_WITH_ID);

             m_MusicSettingMenu         = m_newStringLoader.GetString(MUSIC_SET_MENU_ID);
             m_ShowOtherSettingMenu     = m_newStringLoader.GetString(SHOW_OTHER_SET_MENU_ID);
             m_ExpressSettingMenu       = m_newStringLoader.GetString(EXPRESS_SET_MENU_ID);
             m_OtherSettingMenu = m_newStringLoader.GetString(OTHER_SET_MENU_ID);
             WriteLog("SliderShowSettingUI");
         }

        /// <summary>
        /// Order matters here. The disc editor's slide-show collection is prepared before the
        /// format is read. The pages exist before the menu is filled and before GetSlideShowInfo
        /// writes into them. Any format other than the three handled here adds no menu items or
        /// pages.
        /// </summary>
        private void OnLoad(object sender, EventArgs e)
         {
             try
             {
                 IsActivewindow = true;

                 m_discEditor.InitlizeSlideShowCollection();
                 currentDiscFormat = m_discEditor.GetDiscFormat().GetDiscFormat();
                 
                 m_musicSettingPage = new MusicSettingPage(this);
                 m_expressSettingPage = new ExpressSettingPage(this);
                 m_showOtherSettingPage = new ShowOtherSettingPage(this);
                 m_otherSettingPage = new OtherSettingPage(this);

                 if (currentDiscFormat == DISC_FORMAT.PMW_SDVD || DISC_FORMAT.PMW_DVD_VR == currentDiscFormat)
                 {
                     lstSetMenu.Items.Add(m_MusicSettingMenu);
                     lstSetMenu.Items.Add(m_ShowOtherSettingMenu);

                     m_discExportPage = new DiscExportPage();
                     m_discExportPage.ShowPage = m_musicSettingPage;
                     m_PageList.Add(m_discExportPage);

                     m_discExportPage = new DiscExportPage();
                     m_discExportPage.ShowPage = m_showOtherSettingPage;
                     m_PageList.Add(m_discExportPage);

                     // Set only after m_PageList is filled, as OnListChanged indexes it by the
                     // selected index.
                     lstSetMenu.SelectedIndex = CommonDefine.INDEX_ZERO;
                 }
                 else if (DISC_FORMAT.PMW_BD == currentDiscFormat)
                 {
                     lstSetMenu.Items.Add(m_MusicSettingMenu);
                     lstSetMenu.Items.Add(m_ExpressSettingMenu);
                     lstSetMenu.Items.Add(m_OtherSettingMenu);

                     m_discExportPage = new DiscExportPage();
                     m_discExportPage.ShowPage = m_musicSettingPage;
                     m_PageList.Add(m_discExportPage);

                     m_discExportPage = new DiscExportPage();
                     m_discExportPage.ShowPage = m_expressSettingPage;
                     m_PageList.Add(m_discExportPage);

                     m_discExportPage = new DiscExportPage();
                     m_discExportPage.ShowPage = m_otherSettingPage;
                     m_PageList.Add(m_discExportPage);

                     lstSetMenu.SelectedIndex = CommonDefine.INDEX_ZERO;
                 }
                 GetSlideShowInfo();
             }
             catch
             {
                 // A load failure is reported with the disc editor's last error, but only when a
                 // player was set; both values start at SUCCESS.
                 int iErrorSource = CommonDefine.SUCCESS;
                 int iErrorType = CommonDefine.SUCCESS;
                 if (null != m_pPlayer)
                 {
                     m_discEditor.GetLastError(ref iErrorSource, ref iErrorType);
                     ShowExceptionErrorMessage(iErrorSource, iErrorType);
                 }
             }
             finally
             {
                 WriteLog("OnLoad");
             }
         }

        /// <summary>
        /// Common to all functions in the UI. Used to show any possible errors you may encounter.
        /// </summary>
        /// <param name="errorSource">Sytem value source of error</param>
        /// <param name="errorType">The type of error that occurred</param>
        private void ShowExceptionErrorMessage(int errorSource, int errorType)
        {
            // Authoring-server errors are passed, with the window's dispatcher, to the shared
            // AuthoringServerErrorInfo object; nothing is shown when that object is null.
            if (StringLoader.AUTHORING_SERVER_ID == errorSource)
            {
                AuthoringServerErrorInfo errInfo = AuthoringServerErrorInfo.GetAuthoringServerErrorInfoObject();

                if (null != errInfo)
                {
                    errInfo.ApplicationAuthoringServerErrorInfo((ASProxy.AuthoringServerResult)errorType, this.Dispatcher);
                }
            }
            else
            {
                // Every other source gets the generic message carrying both numbers.
                ShowMessageWithErrorID(errorSource, errorType);
            }
        }

        /// <summary>
        /// Undoes InitlizeSlideShowCollection from OnLoad; a failure is reported the same way as in
        /// OnLoad.
        /// </summary>
        private void OnUnLoaded(object sender, EventArgs e)
        {
            try
            {
                m_discEditor.ReleaseSlideShowCollection();
            }
            catch
            {
                int iErrorSource = CommonDefine.SUCCESS;
                int iErrorType = CommonDefine.SUCCESS;
                if (null != m_pPlayer)
                {
                    m_discEditor.GetLastError(ref iErrorSource, ref iErrorType);
                    ShowExceptionErrorMessage(iErrorSource, iErrorType);
                }
           }
        }

        /// <summary>
        /// Shows the page stored at the selected index of m_PageList. On PMW_BD, choosing the
        /// express entry also calls IsPlay(true) on that page; the entry is matched by its label
        /// text.
        /// </summary>
        public void OnListChanged(object sender, RoutedEventArgs e)
         {
             int selectindex = lstSetMenu.SelectedIndex;

             m_discExportPage = m_PageList[selectindex];

             ShowRightPage.Navigate(m_discExportPage.ShowPage);
             if (DISC_FORMAT.PMW_BD == currentDiscFormat)
             {
                 if (m_ExpressSettingMenu == lstSetMenu.Items[selectindex].ToString())
                 {
                     m_expressSettingPage.IsPlay(true);
                 }
             }
         }

        /// <summary>
        /// These four methods navigate straight to a page without changing the menu selection.
        /// </summary>
        public void OnShowMusicSetting()
        {
            ShowRightPage.Navigate(m_musicSettingPage);

            WriteLog("OnShowMusicSetting");
        }

        public void OnShowOtherSetting()
        {
            ShowRightPage.Navigate(m_showOtherSettingPage);

            WriteLog("OnShowOtherSetting");
        }

        public void OnExpressSetting()
        {
            ShowRightPage.Navigate(m_expressSettingPage);
            // Calls IsPlay(true) the same way OnListChanged does for this page.
            m_expressSettingPage.IsPlay(true);

            WriteLog("OnExpressSetting");
        }

        public void OnOtherSetting()
        {
            ShowRightPage.Navigate(m_otherSettingPage);

            WriteLog("OnOtherSetting");
        }

        /// <summary>
        /// Builds a fresh SlideShowCollection from the pages and hands it to SaveSlideShow; fields
        /// not set for the current format keep the values a new collection has. Shuffle is read
        /// only for PMW_SDVD, and picture span and audio file for both DVD formats. BD reads
        /// picture span and audio file too, and adds auto adjust, random transition, transition
        /// index and caption.
        /// </summary>
        private void SetSlideShowInfo()
        {
            SlideShowCollection slideShowCollection = new SlideShowCollection();

            if (m_discEditor.GetDiscFormat().GetDiscFormat() == DISC_FORMAT.PMW_SDVD)
            {
                slideShowCollection.ShufValue = m_musicSettingPage.GetShufState();
            }

            if (m_discEditor.GetDiscFormat().GetDiscFormat() == DISC_FORMAT.PMW_SDVD
                || DISC_FORMAT.PMW_DVD_VR == m_discEditor.GetDiscFormat().GetDiscFormat())
            {
                slideShowCollection.PictureSpan = m_showOtherSettingPage.GetShowPicSpan();
                slideShowCollection.SetAudioFile(m_musicSettingPage.GetAutoFile());
            }
            else if (DISC_FORMAT.PMW_BD == m_discEditor.GetDiscFormat().GetDiscFormat())
            {
                slideShowCollection.PictureSpan = m_expressSettingPage.GetShowPicSpan();
                slideShowCollection.AutoAdjust = m_expressSettingPage.GetAutoAdjustFlag();
                slideShowCollection.RandomTransition = m_expressSettingPage.GetRandomtransitionUseCase();
                slideShowCollection.SetCurrentTransitionIndex(m_expressSettingPage.GetTransitionCurIndex());
                slideShowCollection.UseCaption = m_otherSettingPage.GetShowCaptionFlag();
                slideShowCollection.SetAudioFile(m_musicSettingPage.GetAutoFile());
            }

            m_discEditor.SaveSlideShow(slideShowCollection);

            WriteLog("slideShowCollection");
        }

        /// <summary>
        /// The reverse of SetSlideShowInfo: takes the editor's collection and pushes each stored
        /// value into the page that shows it. BD also hands the transition list to the express
        /// page. Each page's load handler is then called with null arguments, so it runs after the
        /// values are in place.
        /// </summary>
        private void GetSlideShowInfo()
        {
            SlideShowCollection slideShowCollection = new SlideShowCollection();
            slideShowCollection = m_discEditor.GetSlideShowCollection();

            if (m_discEditor.GetDiscFormat().GetDiscFormat() == DISC_FORMAT.PMW_SDVD
                || DISC_FORMAT.PMW_DVD_VR == m_discEditor.GetDiscFormat().GetDiscFormat())
            {
                m_showOtherSettingPage.SetShowPicSpan(slideShowCollection.PictureSpan);
                m_musicSettingPage.SetAutoFile(slideShowCollection.GetAudioFile());

                m_showOtherSettingPage.OnLoad(null, null);
            }
            else if (DISC_FORMAT.PMW_BD == m_discEditor.GetDiscFormat().GetDiscFormat())
            {
                m_expressSettingPage.SetShowPicSpan(slideShowCollection.PictureSpan);
                m_expressSettingPage.SetAutoAdjustFlag(slideShowCollection.AutoAdjust);
                m_expressSettingPage.SetRandomtransitionUseCase(slideShowCollection.RandomTransition);
                m_expressSettingPage.SetTransitionCurIndex(slideShowCollection.GetCurrentTransitionIndex());
                m_otherSettingPage.SetShowCaptionFlag(slideShowCollection.UseCaption);
                m_musicSettingPage.SetAutoFile(slideShowCollection.GetAudioFile());
                m_expressSettingPage.SetTransitionList(slideShowCollection.GetSlideShowCollection());
                
                m_expressSettingPage.OnLoad(null, null);
                m_otherSettingPage.OnLoaded(null, null);
            }

            WriteLog("GetSlideShowInfo");
        }

        /// <summary>
        /// Ignored until the window has loaded, and while the music page's IsReadingMusicSign is
        /// false. RegistryManager.SaveRegistryValue runs on every accepted OK. Without a change the
        /// window just closes. Otherwise the settings are saved, and the window closes in finally
        /// even when saving fails and an error is shown.
        /// </summary>
        public void OnOK(object sender, EventArgs e)
         {
             if (!IsActivewindow)
             {
                 return;
             }

             if (!m_musicSettingPage.IsReadingMusicSign)
             {
                 return;
             } 
             
             RegistryManager.SaveRegistryValue();

             if (!m_IsChanged)
             {
                 Close();
                 return;
             }

             try
             {
                 SetSlideShowInfo();
             }
             catch
             {
                 int iErrorSource = CommonDefine.SUCCESS;
                 int iErrorType = CommonDefine.SUCCESS;
                 if (null != m_pPlayer)
                 {
                     m_discEditor.GetLastError(ref iErrorSource, ref iErrorType);
                     ShowExceptionErrorMessage(iErrorSource, iErrorType);
                 }
             }
             finally
             {
                 WriteLog("OnOK");

                 Close();
             }
         }

         /// <summary>
         /// Closes without calling SetSlideShowInfo, so page edits are not handed to the disc
         /// editor.
         /// </summary>
         public void OnCancel(object sender, EventArgs e)
         {
             WriteLog("OnCancel");

             Close();
         }

        /// <summary>
        /// Forwards the F2 command to the music page only once that page is loaded; any exception
        /// is ignored.
        /// </summary>
        private void OnTitleChangeForF2(object sender, RoutedEventArgs e)
        {
            try
            {
                if (m_musicSettingPage.IsLoaded)
                {
                    m_musicSettingPage.OnTitleChangeForF2(sender, e);
                } 
            }
            catch
            {
            }
        }

         /// <summary>
         /// Opens help topic IDH_SLIDESHOW; a failure to open it is ignored.
         /// </summary>
         private void OnHelp(object sender, RoutedEventArgs e)
         {
             try
             {
                 m_newStringLoader.ShowHelpDocument(IDH_SLIDESHOW);
             }
             catch
             {
             }
         }
    }

    /// <summary>
    /// Wraps one settings page so that m_PageList can hold the page for each menu entry.
    /// </summary>
    class DiscExportPage
    {
        private Page m_page;

        public Page ShowPage
        {
            get { return m_page; }
            set { m_page = value; }
        }
    }
}
