using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PbCore;
using PbResource;

namespace PbApplication
{
    /// <summary>
    /// PbAbout.xaml 的交互逻辑
    /// </summary>
    public partial class PbAbout : Window
    {
        #region member

        /// <summary>
        /// Global string loader, kept for the format strings used by the three formatting methods.
        /// </summary>
        private StringLoader m_stringLoader;

        #endregion member

        #region private enum

        /// <summary>
        /// Selects which registry subkey and which set of string IDs the formatters use; Ksl maps
        /// to the VIO properties.
        /// </summary>
        internal enum InfoType
        {
            Ctd,
            Vms,
            Ksl,
        }

        #endregion private enum

        #region constructor

        /// <summary>
        /// The text box is filled after InitializeComponent, because tbxApplicationsInfo is a
        /// markup field that is only set during that call.
        /// </summary>
        public PbAbout()
        {
            this.m_stringLoader = StringLoader.GlobalStringLoader;
            PositonItemContainer.Register(this, ItemLifetime.Url);
            this.InitializeComponent();
            this.AddVersionToListBox();
        }

        #endregion constructor

        #region property

        /// <summary>
        /// AppName of Registry
        /// </summary>
        public static string ClicktoDiskAppName
        {
            // Each of these static properties reads the registry again on every access.
            // AddVersionToListBox tests the Ctd and VIO values with IsNullOrEmpty, so a null or
            // empty result hides that block.
            get
            {
                string pbAppString = RegisterManager.RegEntry.GetKey(RegisterEntry.LocalMachineKey, "SOFTWARE\\Sony Corporation\\Click to Disc Editor\\1.0", "ApplicationName");

                return pbAppString;
            }
        }

        /// <summary>
        /// CurrnetVersion of Registry
        /// </summary>
        public static string ClicktoDiskVersion
        {
            get
            {
                // The Ctd and VIO groups read a value named Version, while the VMS group reads
                // CurrentVersion.
                string pbCurrentVersion = RegisterManager.RegEntry.GetKey(RegisterEntry.LocalMachineKey, "SOFTWARE\\Sony Corporation\\Click to Disc Editor\\1.0", "Version");

                return pbCurrentVersion;
            }
        }

        /// <summary>
        /// CopyrightYear of Registry
        /// </summary>
        public static string ClicktoDiskCopyrightYear
        {
            get
            {
                string pbCopyrightYear = RegisterManager.RegEntry.GetKey(RegisterEntry.LocalMachineKey, "SOFTWARE\\Sony Corporation\\Click to Disc Editor\\1.0", "CopyrightYear");

                return pbCopyrightYear;
            }
        }

        /// <summary>
        /// AppName of Registry
        /// </summary>
        public static string VMSAppName
        {
            get
            {
                // The VMS values are formatted without any check. string.Format writes a null
                // argument as an empty string, so the block still appears with an empty
                // placeholder.
                string pbAppString = RegisterManager.RegEntry.GetKey(RegisterEntry.LocalMachineKey, "SOFTWARE\\Sony Corporation\\PELVOVAN Movie Story\\1.0\\App", "ApplicationName");

                return pbAppString;
            }
        }

        /// <summary>
        /// CurrnetVersion of Registry
        /// </summary>
        public static string VMSVersion
        {
            get
            {
                string pbCurrentVersion = RegisterManager.RegEntry.GetKey(RegisterEntry.LocalMachineKey, "SOFTWARE\\Sony Corporation\\PELVOVAN Movie Story\\1.0\\App", "CurrentVersion");

                return pbCurrentVersion;
            }
        }

        /// <summary>
        /// CopyrightYear of Registry
        /// </summary>
        public static string VMSCopyrightYear
        {
            get
            {
                string pbCopyrightYear = RegisterManager.RegEntry.GetKey(RegisterEntry.LocalMachineKey, "SOFTWARE\\Sony Corporation\\PELVOVAN Movie Story\\1.0\\App", "CopyrightYear");

                return pbCopyrightYear;
            }
        }

        /// <summary>
        /// AppName of Registry
        /// </summary>
        public static string VIOAppName
        {
            get
            {
                // Read for the block that AddVersionToListBox writes as InfoType.Ksl.
                string pbAppString = RegisterManager.RegEntry.GetKey(RegisterEntry.LocalMachineKey, "SOFTWARE\\Sony Corporation\\PELVOVAN Image Optimizer\\1.0", "ApplicationName");

                return pbAppString;
            }
        }

        /// <summary>
        /// CurrnetVersion of Registry
        /// </summary>
        public static string VIOVersion
        {
            get
            {
                string pbCurrentVersion = RegisterManager.RegEntry.GetKey(RegisterEntry.LocalMachineKey, "SOFTWARE\\Sony Corporation\\PELVOVAN Image Optimizer\\1.0", "Version");

                return pbCurrentVersion;
            }
        }

        /// <summary>
        /// CopyrightYear of Registry
        /// </summary>
        public static string VIOCopyrightYear
        {
            get
            {
                string pbCopyrightYear = RegisterManager.RegEntry.GetKey(RegisterEntry.LocalMachineKey, "SOFTWARE\\Sony Corporation\\PELVOVAN Image Optimizer\\1.0", "CopyrightYear");

                return pbCopyrightYear;
            }
        }

        /// <summary>
        /// Version of this Application
        /// </summary>
        public string Version
        {
            get
            {
                // Comes from VersonGetter, not from the registry like the static properties.
                return VersonGetter.GetVerson();
            }
        }

        #endregion property

        #region event handler

        /// <summary>
        /// Click ok button, close dialog
        /// </summary>
        private void OnBtnOkClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Deal with key event
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Escape closes the dialog just as OK does; base.OnKeyDown is not called.
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Click show the dialog of software rule
        /// </summary>
        private void OnBtnLisenceClick(object sender, RoutedEventArgs e)
        {
            // Owned by this window and centered on it; ShowDialog blocks until the licence dialog
            // is closed.
            PbLisence pbLisence = new PbLisence();
            pbLisence.Owner = this;
            pbLisence.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            pbLisence.ShowDialog();
        }

        #endregion event handler

        #region private member function

        /// <summary>
        /// Add Application's Information to listBox.
        /// </summary>
        private void AddVersionToListBox()
        {
            string newLine = "\n";

            // Each property is read twice, once for this check and again inside the formatter, so
            // a shown Ctd block queries the registry six times.
            if (!string.IsNullOrEmpty(ClicktoDiskAppName))
            {
                if (!string.IsNullOrEmpty(ClicktoDiskVersion))
                {
                    if (!string.IsNullOrEmpty(ClicktoDiskCopyrightYear))
                    {
                        tbxApplicationsInfo.AppendText(GetInfoFromRegistry(InfoType.Ctd));
                        tbxApplicationsInfo.AppendText(newLine);
                        tbxApplicationsInfo.AppendText(GetVersionString(InfoType.Ctd));
                        tbxApplicationsInfo.AppendText(newLine);
                        tbxApplicationsInfo.AppendText(GetCopyRightInfo(InfoType.Ctd));
                        tbxApplicationsInfo.AppendText(newLine);
                        // Appending string.Empty adds nothing; the newline after it is what leaves
                        // the blank line between blocks.
                        tbxApplicationsInfo.AppendText(string.Empty);
                        tbxApplicationsInfo.AppendText(newLine);
                    }
                }
            }

            // The Vms block is written with no registry check.
            tbxApplicationsInfo.AppendText(GetInfoFromRegistry(InfoType.Vms));
            tbxApplicationsInfo.AppendText(newLine);
            tbxApplicationsInfo.AppendText(GetVersionString(InfoType.Vms));
            tbxApplicationsInfo.AppendText(newLine);
            tbxApplicationsInfo.AppendText(GetCopyRightInfo(InfoType.Vms));
            tbxApplicationsInfo.AppendText(newLine);
            tbxApplicationsInfo.AppendText(string.Empty);

            if (!string.IsNullOrEmpty(VIOAppName))
            {
                if (!string.IsNullOrEmpty(VIOVersion))
                {
                    if (!string.IsNullOrEmpty(VIOCopyrightYear))
                    {
                        // This block opens with a newline because the Vms block ends without one.
                        tbxApplicationsInfo.AppendText(newLine);
                        tbxApplicationsInfo.AppendText(GetInfoFromRegistry(InfoType.Ksl));
                        tbxApplicationsInfo.AppendText(newLine);
                        tbxApplicationsInfo.AppendText(GetVersionString(InfoType.Ksl));
                        tbxApplicationsInfo.AppendText(newLine);
                        tbxApplicationsInfo.AppendText(GetCopyRightInfo(InfoType.Ksl));
                        tbxApplicationsInfo.AppendText(string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// get application's AppNameString from resource file
        /// </summary>
        private string GetInfoFromRegistry(InfoType infoType)
        {
            // Each formatter picks a string ID for the InfoType and passes the registry value as
            // argument {0}. For example, if the loaded format were "Name: {0}" and the value "X",
            // the line would read "Name: X".
            string localizedText, infoTypeString;
            string printAppType = string.Empty;

            switch (infoType)
            {
                case InfoType.Ctd:
                    printAppType = this.m_stringLoader.GetString("D_VER_STR_9");

                    infoTypeString = ClicktoDiskAppName;
                    localizedText = string.Format(printAppType, infoTypeString);

                    break;
                case InfoType.Vms:
                    printAppType = this.m_stringLoader.GetString("D_VER_STR_12");

                    infoTypeString = VMSAppName;
                    localizedText = string.Format(printAppType, infoTypeString);

                    break;
                case InfoType.Ksl:
                    printAppType = this.m_stringLoader.GetString("D_VER_STR_15");

                    infoTypeString = VIOAppName;
                    localizedText = string.Format(printAppType, infoTypeString);

                    break;
                default:
                    // Only reached for a value outside the three members, such as (InfoType)3,
                    // which gives an empty line.
                    localizedText = string.Empty;
                    break;
            }

            return localizedText;
        }

        /// <summary>
        /// get application's Version from resource file
        /// </summary>
        private string GetVersionString(InfoType infoType)
        {
            string localizedText, infoTypeString;
            string printAppType = string.Empty;

            switch (infoType)
            {
                case InfoType.Ctd:
                    printAppType = this.m_stringLoader.GetString("D_VER_STR_10");

                    infoTypeString = ClicktoDiskVersion;
                    localizedText = string.Format(printAppType, infoTypeString);

                    break;
                case InfoType.Vms:
                    printAppType = this.m_stringLoader.GetString("D_VER_STR_13");

                    infoTypeString = VMSVersion;
                    localizedText = string.Format(printAppType, infoTypeString);
                    break;
                case InfoType.Ksl:
                    printAppType = this.m_stringLoader.GetString("D_VER_STR_16");

                    infoTypeString = VIOVersion;
                    localizedText = string.Format(printAppType, infoTypeString);

                    break;
                default:
                    localizedText = string.Empty;
                    break;
            }

            return localizedText;
        }

        /// <summary>
        /// get application's CopyRight from resource file
        /// </summary>
        private string GetCopyRightInfo(InfoType infoType)
        {
            string localizedText, infoTypeString;
            string printAppType = string.Empty;

            switch (infoType)
            {
                case InfoType.Ctd:
                    printAppType = this.m_stringLoader.GetString("D_VER_STR_11");

                    infoTypeString = ClicktoDiskCopyrightYear;
                    localizedText = string.Format(printAppType, infoTypeString);

                    break;
                case InfoType.Vms:
                    printAppType = this.m_stringLoader.GetString("D_VER_STR_14");

                    infoTypeString = VMSCopyrightYear;
                    localizedText = string.Format(printAppType, infoTypeString);

                    break;
                case InfoType.Ksl:
                    printAppType = this.m_stringLoader.GetString("D_VER_STR_17");

                    infoTypeString = VIOCopyrightYear;
                    localizedText = string.Format(printAppType, infoTypeString);

                    break;
                default:
                    localizedText = string.Empty;
                    break;
            }

            return localizedText;
        }

        #endregion private member function
    }
}
