/*
 * Lets the user pick Picasa or Windows Live as the online album service, or open either service's
 * web page in Internet Explorer. The first construction in a process asks the OnlineServiceProxy
 * singleton for the service count and addresses, and stores them in static fields that every later
 * window reads. Each construction then reads the registry flag that decides whether the
 * information dialog shows, and hides the Windows Live item when only one service exists. Choosing
 * a service records it in IsSelectedService and SelectService, closes the window, raises
 * ShowInfomationDialogEvent, and writes the flag back only if it changed.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Diagnostics;
using Bravenia.Utility;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using System.Collections;

namespace OnlineAlbumSetting
{
    public delegate void ShowInfomationDialogEventHandler(object sender, EventArgs e);

    /// <summary>
    /// ServiceSelectUI.xaml の相互作用ロジック
    /// </summary>
    public partial class ServiceSelectUI
    {
        private const string HelpID = "057";

        private const int NUM_ONE = 1;
        private const int NUM_ZERO = 0;
        /// <summary>
        /// Number of characters removed from a localized string, starting at its '{', as traced in
        /// OnLoad.
        /// </summary>
        private const int NUM_3 = 3;

        private const string ID_PICASA_TEXT = "Scr-OA-CL-1-5";
        private const string ID_PICASA_LINK = "Scr-OA-CL-1-5-link";
        private const string ID_WINLIVE_TEXT = "Scr-OA-CL-2-5";
        private const string ID_WINLIVE_LINK = "Scr-OA-CL-2-5-link";

        /// <summary>
        /// Registry value name under the OnlineAlbum module; it holds 1 to show the information
        /// dialog or 0 to hide it.
        /// </summary>
        private const string ShowInfoDialogKey = "ShowOnlineAlbumInfoDialog";

        private bool m_IsSelectedService = false;
        private Bravenia.Model.ServiceType m_SelectService = Bravenia.Model.ServiceType.Picasa;
        private RegistryEditor mRegistryEditor = new RegistryEditor();
        private bool m_IsShowInfoDialog = true;
        /// <summary>
        /// Copy of the flag as read from the registry; SaveRegistry compares against it so an
        /// unchanged flag causes no write.
        /// </summary>
        private bool m_IsShowInfoDialogOld = true;
        /// <summary>
        /// Static and public, so the address loaded by the first constructor is shared by every
        /// window; the literal is only the default kept when the proxy gives none.
        /// </summary>
        public static string STR_PICASA_WEB = "picasaweb.google.com";
        public static string STR_FRAME_IT = "frameit.live.com";

        private StringLoader m_stringLoader = new StringLoader();
        /// <summary>
        /// Built from the Program Files folder; both link handlers start this executable with the
        /// service address as its argument.
        /// </summary>
        private string IE_PATH = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles) + "\\Internet Explorer\\IExplore.exe";

        private string m_PicasaText = string.Empty;
        private string m_PicasaLink = string.Empty;
        private string m_WinLiveText = string.Empty;
        private string m_WinLiveLink = string.Empty;
        public static RoutedCommand m_AccessKey_ShowHelp = new RoutedCommand();
        /// <summary>
        /// Static guard so the service addresses are fetched once per process, unless a fetched
        /// address was empty.
        /// </summary>
        private static bool execOnce4URL = true;

        public ServiceSelectUI()
        {
            // Example: a count of 2 and details ["a", ""] set STR_PICASA_WEB to "a", keep
            // STR_FRAME_IT, and set the guard back to true so the next window fetches again. A
            // count other than 1 or 2 changes neither address and leaves the guard false.
            if (execOnce4URL)
            {
                execOnce4URL = false;
                int serviceCount = Bravenia.Model.OnlineServiceProxy.GetInstance().GetServiceCount();
                ArrayList serviceTypeList = new ArrayList();
                serviceTypeList.Add(Bravenia.Model.ServiceType.Picasa);
                // Picasa is always requested and Windows Live only with two services, so the
                // details list is read by position: index 0 for Picasa, index 1 for Windows Live.
                if (serviceCount == 2)
                {
                    serviceTypeList.Add(Bravenia.Model.ServiceType.WindowsLive);
                }
                ArrayList detailInfoList = new ArrayList();
                detailInfoList = Bravenia.Model.OnlineServiceProxy.GetInstance().GetServiceDetailInfo(serviceTypeList);
                if ((serviceCount == 1 || serviceCount == 2) && detailInfoList.Count > 0 && !string.IsNullOrEmpty(detailInfoList[0].ToString()))
                {
                    ServiceSelectUI.STR_PICASA_WEB = detailInfoList[0].ToString();
                }
                else if ((serviceCount == 1 || serviceCount == 2) && detailInfoList.Count > 0 && string.IsNullOrEmpty(detailInfoList[0].ToString()))
                {
                    // An empty Picasa address re-arms the guard, so a later window retries instead
                    // of keeping the default for the whole process.
                    execOnce4URL = true;
                }
                // With two services the second entry is read only when the list holds it;
                // otherwise STR_FRAME_IT keeps its built-in default address.
                if (serviceCount == 2 && detailInfoList.Count > 1 && !string.IsNullOrEmpty(detailInfoList[1].ToString()))
                {
                    ServiceSelectUI.STR_FRAME_IT = detailInfoList[1].ToString();
                }
                else if (serviceCount == 2 && detailInfoList.Count > 1 && string.IsNullOrEmpty(detailInfoList[1].ToString()))
                {
                    execOnce4URL = true;
                }
            }
            // InitializeComponent must run first, because ReadRegistryInfo sets windowsLiveItem's
            // visibility.
            InitializeComponent();
            ReadRegistryInfo();
        }

    #region 事件

            /// <summary>
            /// Raised by the selection handlers after the window has closed; the registry write
            /// happens after the handlers return.
            /// </summary>
            public event ShowInfomationDialogEventHandler ShowInfomationDialogEvent;

            protected void OnShowInfomationDialogEvent()
            {
                if (ShowInfomationDialogEvent != null)
                {
                    ShowInfomationDialogEvent(this, new EventArgs());
                }
            }
#endregion

    #region 属性

        public bool IsSelectedService
        {
            get { return m_IsSelectedService; }
            set { m_IsSelectedService = value; }
        }

        public Bravenia.Model.ServiceType SelectService
        {
            get { return m_SelectService; }
            set { m_SelectService = value; }
        }

        public bool IsShowInfoDialog
        {
            get { return m_IsShowInfoDialog; }
            set { m_IsShowInfoDialog = value; }
        }

    #endregion

    #region 方法

        private void ReadRegistryInfo()
        {
            //show or not
            try
            {
                string isShowInfoDialog = mRegistryEditor.ReadValue(PelvovanProject.OnlineAlbumo, TemujinModule.OnlineAlbum, ShowInfoDialogKey);

                // Only a stored value of exactly 0 turns the dialog off; a missing or empty value
                // keeps the default true. A value that int.Parse rejects throws into the catch,
                // which also skips the visibility update below.
                if ((!string.IsNullOrEmpty(isShowInfoDialog)) && (int.Parse(isShowInfoDialog) == NUM_ZERO))
                {
                    //do not show
                    m_IsShowInfoDialog = false;
                    m_IsShowInfoDialogOld = false;
                }

                int serviceCount = Bravenia.Model.OnlineServiceProxy.GetInstance().GetServiceCount();

                // One service hides the Windows Live item; any count other than 1 or 2 leaves the
                // visibility set in the markup.
                switch (serviceCount)
                {
                    case 1:
                        windowsLiveItem.Visibility = Visibility.Collapsed;
                        break;
                    case 2:
                        windowsLiveItem.Visibility = Visibility.Visible;
                        break;
                    default:
                        break;
                }
            }
            catch
            {
                //Do nothing        
            }
        }

        /// <summary>
        /// The registry write follows the event, so it saves the flag as handlers left it through
        /// IsShowInfoDialog.
        /// </summary>
        private void ShowNormalInfoDialog()
        {
            OnShowInfomationDialogEvent();

            SaveRegistry();
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="dialogUI"></param>
        private void InitAndShowDialog(Window dialogUI)
        {
            // Setting the owner and hiding the taskbar entry keeps the dialog tied to this window;
            // ShowDialog blocks until it closes.
            dialogUI.Owner = this;
            dialogUI.ShowInTaskbar = false;

            dialogUI.ShowDialog();
        }

        private void SaveRegistry()
        {
            // Writes 1 for show and 0 for hide, and only when the flag differs from the value read
            // at startup.
            if (!m_IsShowInfoDialog.Equals(m_IsShowInfoDialogOld))
            {
                int value = NUM_ZERO;
                if (m_IsShowInfoDialog)
                {
                    value = NUM_ONE;
                }
                else
                {
                    value = NUM_ZERO;
                }

                mRegistryEditor.WriteValue(PelvovanProject.OnlineAlbumo, TemujinModule.OnlineAlbum, ShowInfoDialogKey, value);
            }
        }

        /// <summary>
        /// Only forwards to ShowNormalInfoDialog; both selection handlers call it after closing.
        /// </summary>
        private void GudgeIsShowInfoDialog()
        {
            ShowNormalInfoDialog();
        }

        #region 定义界面控件事件

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            m_PicasaText = m_stringLoader.GetString(ID_PICASA_TEXT);
            m_PicasaLink = m_stringLoader.GetString(ID_PICASA_LINK);

            // The three characters starting at the first '{' are cut out, and the rest goes to one
            // of two text blocks. Example: "ab{0}cd" has index 2, becomes "abcd" and fills
            // tbpicasa1; "{0}cd" has index 0, becomes "cd" and fills tbpicasa2.
            int index = m_PicasaText.IndexOf('{');

            if (index > 0)
            {
                m_PicasaText = m_PicasaText.Remove(index, NUM_3);
                tbpicasa1.Text = m_PicasaText;
            }
            else
            {
                m_PicasaText = m_PicasaText.Remove(index, NUM_3);
                tbpicasa2.Text = m_PicasaText;
            }

            linkPicasa.Text = m_PicasaLink;

            m_WinLiveText = m_stringLoader.GetString(ID_WINLIVE_TEXT);
            m_WinLiveLink = m_stringLoader.GetString(ID_WINLIVE_LINK);

            // Same split for the Windows Live text, filling tbWinlive1 or tbWinlive2.
            index = m_WinLiveText.IndexOf('{');

            if (index > 0)
            {
                m_WinLiveText = m_WinLiveText.Remove(index, NUM_3);
                tbWinlive1.Text = m_WinLiveText;
            }
            else
            {
                m_WinLiveText = m_WinLiveText.Remove(index, NUM_3);
                tbWinlive2.Text = m_WinLiveText;
            }

            linkFrameIT.Text = m_WinLiveLink;

            btnPicasa.Focus();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickToPicasa(object sender, RoutedEventArgs e)
        {
            // Opens the current static address, which may have been replaced by the proxy value in
            // the first constructor.
            Process.Start(IE_PATH, STR_PICASA_WEB);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickToFrameIt(object sender, RoutedEventArgs e)
        {
            Process.Start(IE_PATH, STR_FRAME_IT);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnShowInfoDialog(object sender, RoutedEventArgs e)
        {
            // Passes the current flag so the dialog starts from it; it is shown modally through
            // InitAndShowDialog.
            InformationDialog requestUI = new InformationDialog(m_IsShowInfoDialog, false);

            InitAndShowDialog(requestUI);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHelp(object sender, RoutedEventArgs e)
        {
            // Any exception from showing help is swallowed, leaving the window open.
            try
            {
                m_stringLoader.ShowHelpDocument(HelpID);
            }
            catch
            {

            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickForPicasa(object sender, RoutedEventArgs e)
        {
            // The click also routes here when it starts on the hlPicasa hyperlink inside the
            // button; that case opens the web page and leaves the selection untouched.
            Hyperlink hyperlink = e.OriginalSource as Hyperlink;

            if (hyperlink != null && ReferenceEquals(hyperlink, this.hlPicasa))
            {
                this.OnClickToPicasa(sender, e);
                return;
            }

            // The selection is stored before Close so the owner can read IsSelectedService and
            // SelectService after the window closes; the info event fires only after Close.
            m_IsSelectedService = true;
            m_SelectService = Bravenia.Model.ServiceType.Picasa;

            Close();
            GudgeIsShowInfoDialog();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClickForWinLive(object sender, RoutedEventArgs e)
        {
            Hyperlink hyperlink = e.OriginalSource as Hyperlink;

            // Same split as the Picasa handler: hlFrameIT opens the STR_FRAME_IT address, and any
            // other source selects Windows Live.
            if (hyperlink != null && ReferenceEquals(hyperlink, this.hlFrameIT))
            {
                this.OnClickToFrameIt(sender, e);
                return;
            }

            m_IsSelectedService = true;
            m_SelectService = Bravenia.Model.ServiceType.WindowsLive;

            Close();
            GudgeIsShowInfoDialog();
        }

    #endregion

    #endregion
    }
}
