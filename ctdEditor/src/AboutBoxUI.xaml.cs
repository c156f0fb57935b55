using System.Windows.Controls;
using System.Windows;
using System;
using Microsoft.Win32;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Bravenia.Model;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// AboutBoxUI
    /// </summary>
    public partial class AboutBoxUI : Window
    {
        /// <summary>
        /// Pack URIs that resolve to resources built into the application assembly. Each
        /// BitmapImage in LoadLicenseInfo and in the icon handler loads from one of these.
        /// </summary>
        private const string DOLBY_IMAGE_URISOURCE = "pack://application:,,,/res/Dolby_Digital_5[1].1_Creator_660cmyk.png";
        private const string COLOR_IMAGE_URISOURCE = "pack://application:,,,/res/xvColor_logo.png";
        private const string EVENT_IMAGE_URISOURCE = "pack://application:,,,/res/event_Logo-SS.png";
        private const string EATRAC_IMAGE_URISOURCE = "pack://application:,,,/res/ATRAC.png";
        private const string PICASA_IMAGE_URISOURCE = "pack://application:,,,/res/PicasaLogo_w.png";
        private const string HEIHTLIGHT_IMAGE_URISOURCE = "pack://application:,,,/res/highlight.png";
        private const string TONE_IMAGE_URISOURCE = "pack://application:,,,/res/12tone.png";
        private const string APP_ICO = "pack://application:,,,/res/ClicktoDiscEditor.ico";
        /// <summary>
        /// Each group of four margin values follows the Thickness order of left, top, right,
        /// bottom.
        /// </summary>
        private const int DOLBYIMAGE_MARGIN_LEFT = 15;
        private const int DOLBYIMAGE_MARGIN_TOP = 10;
        private const int DOLBYIMAGE_MARGIN_RIGHT = 0;
        private const int DOLBYIMAGE_MARGIN_BOTTOM = 10;
        private const int COLORIMAGE_MARGIN_LEFT = 3;
        private const int COLORIMAGE_MARGIN_TOP = 0;
        private const int COLORIMAGE_MARGIN_RIGHT = 0;
        private const int COLORIMAGE_MARGIN_BOTTOM = 0;
        private const int EVENTIMAGE_MARGIN_LEFT = 25;
        private const int EVENTIMAGE_MARGIN_TOP = 20;
        private const int EVENTIMAGE_MARGIN_RIGHT = 0;
        private const int EVENTIMAGE_MARGIN_BOTTOM = 20;
        private const int ATRAC_MARGIN_LEFT = 25;
        private const int ATRAC_MARGIN_TOP = 20;
        private const int ATRAC_MARGIN_RIGHT = 0;
        private const int ATRAC_MARGIN_BOTTOM = 20;
        private const int COLOR_IMAGE_WIDTH = 167;
        private const int COLOR_IMAGE_HEIGHT = 67;
        private const int EVENT_IMAGE_WIDTH = 167;
        private const int EVENT_IMAGE_HEIGHT = 47;
        private const int HEIHTLIGHT_IMAGE_WIDTH = 150;
        private const int HEIHTLIGHT_IMAGE_HEIGHT = 70;
        private const int TONE_IMAGE_WIDTH = 150;
        private const int TONE_IMAGE_HEIGHT = 70;
        private const int DOLBY_IMAGE_WIDTH = 150;
        private const int DOLBY_IMAGE_HEIGHT = 113;
        private const int ATRAC_IMAGE_WIDTH = 142;
        private const int ATRAC_IMAGE_HEIGHT = 18;
        private const int WEB_IMAGE_WIDTH = 250;
        private const int WEB_IMAGE_HEIGHT = 25;
        private const int HEIGHLIGHT_IMAGE_LEFT = 13;
        /// <summary>
        /// Help identifier that ShowAboutBoxHelp passes to StringLoader.ShowHelpDocument.
        /// </summary>
        private const string BASE_HELP_ID = "001";
        private const string VERSION_DISPLAY_FORMAT = "{0}.{1}.{2:D2}.{3:D5}";
        private const string VERSION_FILE_NAME = "Version.txt";
        private const string SPECIAL_STRING_POINT = ".";
        private const int READ_WINLIVE_VAL = 2;
        /// <summary>
        /// String resource identifiers looked up through StringLoader. The text behind
        /// ID_WINDOW_TITLE is used as a format string, and its {0} receives the common program
        /// name.
        /// </summary>
        private const string ID_COMMON_RTOGNAME = "DISC_COMMON_PROGRAM_NAME";
        private const string ID_WINDOW_TITLE = "D_VER_STR_1";
        private const string ID_APP_NAME = "D_VER_STR_4";
        /// <summary>
        /// Each of these is read once in LoadLicenseInfo. The order on screen comes from the Add
        /// calls there, not from the numbering here.
        /// </summary>
        private const string ID_LIST_ITEM1 = "D_VER_STR_105";
        private const string ID_LIST_ITEM2 = "D_VER_STR_106";
        private const string ID_LIST_ITEM3 = "D_VER_STR_107";
        private const string ID_LIST_ITEM4 = "D_VER_STR_108";
        private const string ID_LIST_ITEM6 = "D_VER_STR_110";
        private const string ID_LIST_ITEM7 = "D_VER_STR_111";
        private const string ID_LIST_ITEM9 = "D_VER_STR_113";
        private const string ID_LIST_ITEM11 = "D_VER_STR_115";
        private const string ID_LIST_ITEM12 = "D_VER_STR_116";
        private const string ID_LIST_ITEM14 = "D_VER_STR_118";
        private const string ID_LIST_ITEM16 = "D_VER_STR_120";
        private const string ID_LIST_ITEM18 = "D_VER_STR_122";
        private const string ID_LIST_ITEM22 = "D_VER_STR_126";
        private const string ID_LIST_ITEM24 = "D_VER_STR_128";
        private const string ID_LIST_ITEM27 = "D_VER_STR_131";
        private const string ID_LIST_ITEM28 = "D_VER_STR_132";
        private const string ID_LIST_APP_NAME = "D_VER_STR_9";
        private const string ID_LIST_APP_VERSION = "D_VER_STR_10";
        private const string ID_LIST_COPYRIGHT = "D_VER_STR_11";
        /// <summary>
        /// Paths are relative to HKEY_LOCAL_MACHINE. Ctd and Ksl each have a parent key and an App
        /// subkey, while all three values for Vms come from its App subkey.
        /// </summary>
        private const string REGISTRY_LOCALTION_CTD_VER = "SOFTWARE\\Sony Corporation\\Click to Disc Editor\\1.0\\App";
        private const string REGISTRY_LOCALTION_CTD = "SOFTWARE\\Sony Corporation\\Click to Disc Editor\\1.0";
        private const string REGISTRY_LOCALTION_VMS = "SOFTWARE\\Sony Corporation\\PELVOVAN Movie Story\\1.0\\App";
        private const string REGISTRY_LOCALTION_KSL_VER = "SOFTWARE\\Sony Corporation\\PELVOVAN Image Optimizer\\1.0\\App";
        private const string REGISTRY_LOCALTION_KSL = "SOFTWARE\\Sony Corporation\\PELVOVAN Image Optimizer\\1.0";
        /// <summary>
        /// "CurrentVersion" is read only from App subkeys. "Version" is read only from the Ctd and
        /// Ksl parent keys, as the version fallback and in the Ksl installed check.
        /// </summary>
        private const string REGISTRY_VERSION_KEYNAME_VMS = "CurrentVersion";
        private const string REGISTRY_VERSION_KEYNAME = "Version";
        private const string REGISTRY_COPYRIRHT_KEYNAME = "CopyrightYear";
        private const string REGISTRY_APPNAME_KEYNAME = "ApplicationName";

        /// <summary>
        /// This is null until the constructor assigns it. After that, every string lookup and the
        /// help call go through it.
        /// </summary>
        private StringLoader m_stringLoader;
        /// <summary>
        /// Set once in the constructor and read only by LoadTitle.
        /// </summary>
        private string m_commonProgramTitle;

        /// <summary>
        /// A single static command object shared by every AboutBoxUI instance.
        /// </summary>
        public static RoutedCommand m_AboutBoxHelpAccessKey = new RoutedCommand();

            // /////////////////////////////////////
            // Constructor and Destructor
            // /////////////////////////////////////
        

            /// <summary>
            /// constructor
            /// </summary>
            public AboutBoxUI()
            {
                // The string loader must exist before LoadTitle and AddVersionToListBox, which
                // both read strings through it.
                InitializeComponent();

				m_stringLoader = new StringLoader();
				// Unlike the lookup in LoadTitle, this one has no try block around it, so an
				// exception here leaves the constructor.
				m_commonProgramTitle = m_stringLoader.GetString(ID_COMMON_RTOGNAME);

                // Set before the window is first shown, so the centering applies on that first
                // show.
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
                
                // Example: if the title text is "About {0}" and the program name is "X", the title
                // becomes "About X".
                LoadTitle();
                // Fills the window's own text control during construction. LoadLicenseInfo is not
                // called here, so its ListBox is only filled when a caller passes one in.
                AddVersionToListBox();

            }

	        /// <summary>
	        /// Load Title
	        /// </summary>
	        void LoadTitle()
	        {
		        // If the title format string cannot be formatted, the window title is simply left
		        // as it is.
		        try
		        {
                    // string.Format throws if the format is null or refers to a placeholder beyond
                    // {0}, for example "{1}". Both cases end in the empty catch below.
                    Title = string.Format(m_stringLoader.GetString(ID_WINDOW_TITLE ), m_commonProgramTitle);
		        }
		        catch 
		        {
		        }
	        }

        // /////////////////////////////////////
        // Public method of AboutBoxUI
        // /////////////////////////////////////


        /// <summary>
        /// Load Lisence information.
        /// </summary>
        public void LoadLicenseInfo( ListBox lisenceList )
        {
            // Any exception stops filling the list part-way. Items added before it stay, and
            // nothing is reported.
            try
            {
                // All texts are read into locals and all images are built before the first Add. A
                // throw anywhere up to that point therefore leaves the list unchanged.
                string appName = m_stringLoader.GetString(ID_LIST_ITEM1);
                string copyright = m_stringLoader.GetString(ID_LIST_ITEM2);
                string dolby = m_stringLoader.GetString(ID_LIST_ITEM3);
                string textLast = m_stringLoader.GetString(ID_LIST_ITEM4);

                string productName = m_stringLoader.GetString(ID_LIST_ITEM6);

                string picasaItem4 = m_stringLoader.GetString(ID_LIST_ITEM7);

                string upholdKidsSecurity1 = m_stringLoader.GetString(ID_LIST_ITEM9);

                string upholdKidsSecurity2 = m_stringLoader.GetString(ID_LIST_ITEM11);
                // This result is thrown away and never added to the list.
                m_stringLoader.GetString(ID_LIST_ITEM12);
                string heighlight = m_stringLoader.GetString(ID_LIST_ITEM14);
                string tone = m_stringLoader.GetString(ID_LIST_ITEM16);
                string colorName = m_stringLoader.GetString(ID_LIST_ITEM18);
                string event1 = m_stringLoader.GetString(ID_LIST_ITEM22);
                string event2 = m_stringLoader.GetString(ID_LIST_ITEM24);
                string atrac = m_stringLoader.GetString(ID_LIST_ITEM27);
                string eatrac = m_stringLoader.GetString(ID_LIST_ITEM28);
                

                // The list mixes strings and Image elements, and the order they are added is the
                // order they are shown.
                Image WebImg = new Image();
                Image DolbyImg = new Image();
                Image ColorImg = new Image();
                Image EventImg = new Image();

                BitmapImage WebBimg = new BitmapImage();
                BitmapImage DolbyBimg = new BitmapImage();
                BitmapImage ColorBimg = new BitmapImage();
                BitmapImage EventBimg = new BitmapImage();

                Image HeightLightImg = new Image();
                Image ToneImg = new Image();

                BitmapImage HeighLightBimg = new BitmapImage();
                BitmapImage ToneBimg = new BitmapImage();
                Image EatracLogo = new Image();

                BitmapImage EatracLogoBimg = new BitmapImage();
                
                // UriSource only takes effect when set between BeginInit and EndInit. Each bitmap
                // below follows the same three steps.
                WebBimg.BeginInit();
                WebBimg.UriSource = new System.Uri(PICASA_IMAGE_URISOURCE);
                WebBimg.EndInit();

                DolbyBimg.BeginInit();
                DolbyBimg.UriSource = new System.Uri(DOLBY_IMAGE_URISOURCE);
                DolbyBimg.EndInit();

                ColorBimg.BeginInit();
                ColorBimg.UriSource = new System.Uri(COLOR_IMAGE_URISOURCE);
                ColorBimg.EndInit();

                EventBimg.BeginInit();
                EventBimg.UriSource = new System.Uri(EVENT_IMAGE_URISOURCE);
                EventBimg.EndInit();

                HeighLightBimg.BeginInit();
                HeighLightBimg.UriSource = new System.Uri(HEIHTLIGHT_IMAGE_URISOURCE);
                HeighLightBimg.EndInit();

                ToneBimg.BeginInit();
                ToneBimg.UriSource = new System.Uri(TONE_IMAGE_URISOURCE);
                ToneBimg.EndInit();

                EatracLogoBimg.BeginInit();
                EatracLogoBimg.UriSource = new System.Uri(EATRAC_IMAGE_URISOURCE);
                EatracLogoBimg.EndInit();
                
                // These sizes and margins repeat the named constants above, so a change there has
                // no effect here.
                WebImg.Margin = new Thickness(25, 20, 0, 20);
                // Only a height is set here. With the Image's default Uniform stretch, the width
                // follows the picture's aspect ratio.
                WebImg.Height = 25;
                WebImg.Source = WebBimg;

                DolbyImg.Margin = new Thickness(15, 10, 0, 10);
                DolbyImg.Width = 150;
                DolbyImg.Height = 113;
                DolbyImg.Source = DolbyBimg;

                ColorImg.Margin = new Thickness(3, 0, 0, 0);
                ColorImg.Height = 67;
                ColorImg.Width = 167;
                ColorImg.Source = ColorBimg;

                EventImg.Margin = new Thickness(25, 20, 0, 20);
                EventImg.Height = 47;
                EventImg.Width = 167;
                EventImg.Source = EventBimg;


                HeightLightImg.Margin = new Thickness(13, 0, 0, 0);
                HeightLightImg.Height = 70;
                HeightLightImg.Width = 150;
                HeightLightImg.Source = HeighLightBimg;

                ToneImg.Margin = new Thickness(13, 0, 0, 0);
                ToneImg.Height = 70;
                ToneImg.Width = 150;
                ToneImg.Source = ToneBimg;



                EatracLogo.Margin = new Thickness(25, 20, 0, 20);
                EatracLogo.Width = 142;
                EatracLogo.Height = 18;
                EatracLogo.Source = EatracLogoBimg;
                // These first six items are always texts and are always added, in this order.
                lisenceList.Items.Add(appName);
                lisenceList.Items.Add(copyright);
                lisenceList.Items.Add(dolby);
                lisenceList.Items.Add(textLast);
                lisenceList.Items.Add(productName);
                lisenceList.Items.Add(picasaItem4);

                // The extra security text only shows when the proxy reports exactly two services.
                // Any other count or an exception hides it.
                bool isEFSInstalled = false;
                int serviceCount;
                try
                {                    
                    // The catch below swallows any exception from this query, so a failed query
                    // hides the extra text instead of aborting the rest of the list.
                    serviceCount = OnlineServiceProxy.GetInstance().GetServiceCount();
                    if (serviceCount == 2)
                    {
                        isEFSInstalled = true;
                    }
                    else
                    {
                        isEFSInstalled = false;
                    }
                }
                catch
                {
                    isEFSInstalled = false;
                }

                // Only upholdKidsSecurity1 depends on the flag. upholdKidsSecurity2 is added after
                // the web image in every case.
                if (isEFSInstalled)
                {
                    lisenceList.Items.Add(upholdKidsSecurity1);
                }
                // From here on, images and texts alternate as written, starting with an image. The
                // display order is exactly the order of these Add calls.
                lisenceList.Items.Add(WebImg);
                lisenceList.Items.Add(upholdKidsSecurity2);
                lisenceList.Items.Add(DolbyImg);
                lisenceList.Items.Add(heighlight);

                lisenceList.Items.Add(ColorImg);
                lisenceList.Items.Add(tone);

                lisenceList.Items.Add(EventImg);
                lisenceList.Items.Add(colorName);
                lisenceList.Items.Add(HeightLightImg);
                lisenceList.Items.Add(event1);
                lisenceList.Items.Add(ToneImg);
                lisenceList.Items.Add(event2);

                bool isAtractExist = false;

                // The ATRAC logo and its text only appear if the check passes, but the last text
                // is always added.
                isAtractExist = global::ResourceLoad.SelectAtracFiler.SelectAtracFilerSingleton.CheckAtracFunction();

                if(isAtractExist)
                {
                    lisenceList.Items.Add(EatracLogo);
                    lisenceList.Items.Add(atrac);
                }
                lisenceList.Items.Add(eatrac);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Load version infomation.
        /// </summary>
        private void AddVersionToListBox()
        {
            string crlfString = "\n";
            AboutBox_InformationLstBx.AppendText(GetInfoFromRegistry(REGISTRY_LOCALTION_CTD, 
                                                                        REGISTRY_APPNAME_KEYNAME));
            AboutBox_InformationLstBx.AppendText(crlfString);
            AboutBox_InformationLstBx.AppendText(GetVersionString(InfoType.Ctd));
            AboutBox_InformationLstBx.AppendText(crlfString);
            AboutBox_InformationLstBx.AppendText(GetCopyRightInfo(InfoType.Ctd));
            AboutBox_InformationLstBx.AppendText(crlfString);
            AboutBox_InformationLstBx.AppendText(string.Empty);

            // The Vms block starts with its own newline. Because the previous block already ended
            // with one, a blank line separates the two blocks.
            if (CheckVmsInstalled()) 
            {
                AboutBox_InformationLstBx.AppendText(crlfString);
                AboutBox_InformationLstBx.AppendText(GetInfoFromRegistry(REGISTRY_LOCALTION_VMS,
                                                                            REGISTRY_APPNAME_KEYNAME));
                AboutBox_InformationLstBx.AppendText(crlfString);
                AboutBox_InformationLstBx.AppendText(GetVersionString(InfoType.Vms));
                AboutBox_InformationLstBx.AppendText(crlfString);
                AboutBox_InformationLstBx.AppendText(GetCopyRightInfo(InfoType.Vms));
                AboutBox_InformationLstBx.AppendText(crlfString);
                AboutBox_InformationLstBx.AppendText(string.Empty);
            }

            if (CheckKslInstalled()) 
            {
                AboutBox_InformationLstBx.AppendText(crlfString);
                AboutBox_InformationLstBx.AppendText(GetInfoFromRegistry(REGISTRY_LOCALTION_KSL,
                                                                            REGISTRY_APPNAME_KEYNAME));
                AboutBox_InformationLstBx.AppendText(crlfString);
                AboutBox_InformationLstBx.AppendText(GetVersionString(InfoType.Ksl));
                AboutBox_InformationLstBx.AppendText(crlfString);
                AboutBox_InformationLstBx.AppendText(GetCopyRightInfo(InfoType.Ksl));
                // The last block has no line break after it.
                AboutBox_InformationLstBx.AppendText(string.Empty);
            }
        }


        private void OnOK(object sender, System.EventArgs e)
        {
            try
            {
                // Any exception thrown while closing is ignored, and the window may stay open.
                Close();
            }
            catch
            {
            }
        }

        private void ShowAboutBoxHelp(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from showing help is ignored, so the user sees nothing if help
                // cannot open.
                m_stringLoader.ShowHelpDocument(BASE_HELP_ID);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads a value under HKEY_LOCAL_MACHINE. A missing key or value gives string.Empty
        /// because the null dereference is caught. The opened key is never closed.
        /// </summary>
        private string GetInfoFromRegistry(string local, string key)
        {
            string ret = string.Empty;

            RegistryKey reg = Registry.LocalMachine;

            // The single-argument OpenSubKey opens the key read-only. Because the call sits
            // outside the try block, an exception thrown by OpenSubKey itself reaches the caller.
            RegistryKey subReg =  reg.OpenSubKey(local);

            try
            {
                // ToString turns values that are not strings into text. For example, a numeric
                // value of 5 becomes "5".
                ret = subReg.GetValue(key).ToString();
            }
            catch        
            {
                ret = string.Empty;
            }
            return ret;
        }

        private string GetCopyRightInfo(InfoType type)
        {
            string ret;

            // The format is read on every call. The three cases differ only in which parent key
            // the year comes from.
            string format = m_stringLoader.GetString(ID_LIST_COPYRIGHT);
            string year;

            switch (type)
            {
                case InfoType.Ctd: 
                    year = GetInfoFromRegistry(REGISTRY_LOCALTION_CTD, REGISTRY_COPYRIRHT_KEYNAME);
                    ret = string.Format(format, year);
                    break;
                case InfoType.Vms:
                    year = GetInfoFromRegistry(REGISTRY_LOCALTION_VMS, REGISTRY_COPYRIRHT_KEYNAME);
                    ret = string.Format(format, year);
                    break;
                case InfoType.Ksl:
                    year = GetInfoFromRegistry(REGISTRY_LOCALTION_KSL, REGISTRY_COPYRIRHT_KEYNAME);
                    ret = string.Format(format, year);
                    break;
                // Any InfoType value other than the three handled above gets an empty string
                // rather than the format text.
                default: ret = string.Empty; 
                    break;
            }
            return ret;
        }

        /// <summary>
        /// For Ctd and Ksl the "CurrentVersion" value under the App subkey is tried first. If it is
        /// empty, "Version" under the parent key is used instead.
        /// </summary>
        private string GetVersionString(InfoType type)
        {
            string ret;

            // The format is read on every call and filled once, whichever source supplies the
            // version.
            string format = m_stringLoader.GetString(ID_LIST_APP_VERSION);
            string version;

            switch (type)
            {
                case InfoType.Ctd: 
                    version = GetInfoFromRegistry(REGISTRY_LOCALTION_CTD_VER, REGISTRY_VERSION_KEYNAME_VMS);
                    // An empty result covers a missing key, a missing value or a value set to
                    // empty text, and each of these triggers the fallback. Example: with no
                    // App\CurrentVersion but a parent Version of "1.0", the line shows the format
                    // filled with "1.0".
                    if (string.Empty == version)
                    {
                        version = GetInfoFromRegistry(REGISTRY_LOCALTION_CTD, REGISTRY_VERSION_KEYNAME);
                    }
                    // If both reads are empty, the format text is still shown, with an empty
                    // version.
                    ret = string.Format(format, version);
                    break;
                case InfoType.Vms:
                    // Vms has no fallback and reads only "CurrentVersion".
                    version = GetInfoFromRegistry(REGISTRY_LOCALTION_VMS, REGISTRY_VERSION_KEYNAME_VMS);
                    ret = string.Format(format, version);
                    break;
                case InfoType.Ksl:
                    version = GetInfoFromRegistry(REGISTRY_LOCALTION_KSL_VER, REGISTRY_VERSION_KEYNAME_VMS);
                    if (string.Empty == version)
                    {
                        version = GetInfoFromRegistry(REGISTRY_LOCALTION_KSL, REGISTRY_VERSION_KEYNAME);
                    }
                    ret = string.Format(format, version);
                    break;
                default: 
                    ret = string.Empty;
                    break;
            }
            return ret;
        }

		private void OnLisenceInfoClick(object sender, RoutedEventArgs e)
		{
			// The dialog is modal and owned by this window, so it stays on top of it and blocks it
			// until closed.
			AboutboxLisenceInfo infoDialog = new AboutboxLisenceInfo();
			infoDialog.Owner = (Window)this;
			infoDialog.ShowDialog();
		}


		/// <summary>
		/// Escape closes the window, the same as the OK button.
		/// </summary>
		void OnKeyDown( object sender, KeyEventArgs e )
		{
			// Other keys pass through untouched, and e.Handled is never set.
			if ( e.Key == Key.Escape ) { Close(); }
		}

        #region Private Method
        private bool CheckVmsInstalled()
        {
            bool ret = false;

            // All three reads use the Vms App subkey, the same places AddVersionToListBox and the
            // two Get methods read for Vms. If any value is empty, the whole Vms block is skipped.
            string appName = GetInfoFromRegistry(REGISTRY_LOCALTION_VMS, REGISTRY_APPNAME_KEYNAME);
            string version = GetInfoFromRegistry(REGISTRY_LOCALTION_VMS, REGISTRY_VERSION_KEYNAME_VMS);
            string copyrightyear = GetInfoFromRegistry(REGISTRY_LOCALTION_VMS, REGISTRY_COPYRIRHT_KEYNAME);

            if (!string.IsNullOrEmpty(appName) &&
                !string.IsNullOrEmpty(version) &&
                !string.IsNullOrEmpty(copyrightyear))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Ksl counts as installed when "Version" under the parent key is set, even though the
        /// version display reads the App subkey first.
        /// </summary>
        private bool CheckKslInstalled()
        {
            bool ret = false;

            string appName = GetInfoFromRegistry(REGISTRY_LOCALTION_KSL, REGISTRY_APPNAME_KEYNAME);
            string version = GetInfoFromRegistry(REGISTRY_LOCALTION_KSL, REGISTRY_VERSION_KEYNAME);
            string copyrightyear = GetInfoFromRegistry(REGISTRY_LOCALTION_KSL, REGISTRY_COPYRIRHT_KEYNAME);

            if (!string.IsNullOrEmpty(appName) &&
                !string.IsNullOrEmpty(version) &&
                !string.IsNullOrEmpty(copyrightyear))
            {
                ret = true;
            }

            return ret;
        }
        #endregion


        #region Control Event
        /// <summary>
        /// The icon is loaded when the Image element loads, not in the constructor.
        /// </summary>
        private void AboutBox_AppImg_Loaded(object sender, RoutedEventArgs e)
        {
            // A new bitmap is created and assigned each time the Loaded event fires. Loaded can
            // fire more than once if the element is added to the visual tree again.
            BitmapImage Bimg = new BitmapImage();
            Bimg.BeginInit();
            Bimg.UriSource = new System.Uri(APP_ICO);
            Bimg.EndInit();
            AboutBox_AppImg.Source = Bimg;
        }
        #endregion
        
    }
}
