/*
 * Runs a modal WPF window where the user edits the export settings for the current movie and
 * writes them back when OK passes validation. Settings covered are file name, output folder, file
 * type, video quality and an optimize option, all read from and saved to PbExportManager.
 * On_Loaded fills the controls through a fixed chain of Init methods and only then clears
 * m_bIsLoading; from then on, each file type or quality change re-estimates the output size and
 * redraws the disk-usage bar. The size path runs CalculateFileSize, one Calculate*FileSize method,
 * GetPreUseSize, CaulateDiskUseInfo and CaculateUint, which share the m_d* size fields. A folder
 * chosen in the browser dialog must pass drive, location and write tests before it replaces
 * m_strOutfolder.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using System.ComponentModel;

using PbCore;
using PbResource;
using Poolbar.HelperFacade;
using Poolbar.DataSource.RenderData;

namespace Briradex.Export
{
    /// <summary>
    /// Interaction logic for FileExportDetailSettingsDlg.xaml
    /// </summary>
    public partial class FileExportDetailSettingsDlg : System.Windows.Window, IMessageBoxParent, System.Windows.Forms.IWin32Window
    {
        #region const 
        /// <summary>
        /// Minimum free space to keep on the target disk, in bytes: 512 × 1024 × 1024 =
        /// 536,870,912. GetPreUseSize compares both the free space and the free space minus the
        /// estimate against it.
        /// </summary>
        private const double LEFTSPACE = 512 * 1024 * 1024.0f;
        /// <summary>
        /// Every size estimate is multiplied by this, so a raw estimate of 1,000 MB is stored as
        /// 1,100 MB in m_dPrepareUsedSize.
        /// </summary>
        private const double ESTIMATED_PARAMETER = 1.1;
        private const int VIDEO_MODE_PAL = 1;
        private const int VIDEO_MODE_NTSC = 0;
        /// <summary>
        /// As an escaped C# literal this is two backslashes; a chosen folder whose path starts with
        /// it is rejected in On_FileOutputFolderChanged.
        /// </summary>
        private const string NETPATH_MARK = "\\\\";
        /// <summary>
        /// Regex character class matched against the trimmed file name in On_Click; any one of
        /// these characters anywhere in the name rejects it.
        /// </summary>
        private const string INVALIDFILENAMECHAR = "[\\\\/:*?<>|\"]";
        /// <summary>
        /// Upper bound for the path length test in On_Click, which adds folder, name, extension,
        /// separator allowance and TMPPATHLENGTH before comparing.
        /// </summary>
        private const int MAXPATHLENGHT = 259;
        private const int TMPPATHLENGTH = 4;
        private const int CHANNEL_2 = 2;
        private const string FILETYPE_HDV = ".m2t";
        private const string FILETYPE_AVCHD = ".m2ts";
        private const string FILETYPE_MPEG2 = ".mpg";
        private const string FILETYPE_MP4 = ".mp4";
        /// <summary>
        /// IsFolderValid rejects any upper-cased full path that contains this text anywhere, not
        /// only as a prefix.
        /// </summary>
        private const string ADRIVE = "A:";
        private const char BACKSLASH = '\\';
        /// <summary>
        /// Base name of the probe file that IsCanCreateFile writes and deletes to test write
        /// access; a counter is appended to it.
        /// </summary>
        private const string TEMP_FILENAME = "temp.tmp";
        #endregion        
        /// <summary>
        /// The string given to each command is the name of the control its handler focuses;
        /// cboVideoTypeGotFocusCommand, for example, moves focus to cboFileType.
        /// </summary>
        public static RoutedCommand txtFileNameGotFocusCommand = new RoutedCommand("FileNameTxtBox", typeof(FileExportDetailSettingsDlg), null);
        public static RoutedCommand txtExportFolderGotFocusCommand = new RoutedCommand("FileExPortToDir",typeof(FileExportDetailSettingsDlg), null);
        public static RoutedCommand cboVideoTypeGotFocusCommand = new RoutedCommand("cboFileType", typeof(FileExportDetailSettingsDlg), null);
        public static RoutedCommand cboVideoQualityGotFocusCommand = new RoutedCommand("cboVideoQuality", typeof(FileExportDetailSettingsDlg), null);
        public static RoutedCommand rdoVideoModeGotFocusCommand = new RoutedCommand("rdobtnNTSC", typeof(FileExportDetailSettingsDlg), null);
        public static RoutedCommand ckboxHDCheckGotFocusCommand = new RoutedCommand("chckboHD", typeof(FileExportDetailSettingsDlg), null);

        #region  member veriable
        /// <summary>
        /// Disk figures for the drive of m_strOutfolder. GetPreUseSize fills them in bytes, then
        /// CaculateUint overwrites used and total in place with converted, rounded values, so they
        /// hold bytes only between those two calls.
        /// </summary>
        double m_dTotalSize;//The Total fo Size for the output folder.
        double m_dUsedSize;//The used fo Size for the output folder.
        double m_dFreeSize;//The free fo Size for the output folder.
        /// <summary>
        /// Estimated output size in bytes, margin included, set by the Calculate*FileSize methods
        /// and kept until the next estimate.
        /// </summary>
        double m_dPrepareUsedSize;//The Size for Export The output file.
        /// <summary>
        /// The same estimate converted into the display unit picked by CaulateDiskUseInfo, then
        /// rounded in CaculateUint.
        /// </summary>
        double m_dPrepareUsedSizeConvert;//The Size for Export The output file.
        /// <summary>
        /// True when the disk's free space is below LEFTSPACE; saved as
        /// PbExportManager.IsDiscSpaceLess.
        /// </summary>
        bool m_bIsLess = false;
        /// <summary>
        /// Cleared at the end of On_Loaded; while it is set, CalculateFileSize returns at once, so
        /// no estimate is made against combo boxes that are still being filled.
        /// </summary>
        bool m_bIsLoading = true;//Flag to indicate whether if the window is loading.
        string m_strOutfolder = string.Empty;
        /// <summary>
        /// False when free space minus the estimate is below LEFTSPACE. It is only updated when
        /// free space itself is at least LEFTSPACE, and it is saved as
        /// PbExportManager.IsMemoryEnough.
        /// </summary>
        bool m_bIsEnough = true;

        /// <summary>
        /// Set to VIDEO_MODE_NTSC by InitNTSCOrPAL and saved as VideoFormatExportMgr.
        /// </summary>
        int m_iVideoType;
        string m_strFileName = string.Empty;
        /// <summary>
        /// cboFileType item lists, one per movie use type; InitOutPutType fills all three and binds
        /// only the one for the current use type.
        /// </summary>
        private BindingList<string> m_HDFileTypeList = new BindingList<string>();
        private BindingList<string> m_SDFileTypeList = new BindingList<string>();
        private BindingList<string> m_WEBFileTypeList = new BindingList<string>();

        /// <summary>
        /// Use type read from PbExportManager.MovieUseFor in InitOutPutType; the quality, size and
        /// save switches all branch on it.
        /// </summary>
        private MovieUseType m_enMovieUseType;

        /// <summary>
        /// Quality levels passed to the size converters; only the Calculate*FileSize methods set
        /// and read them.
        /// </summary>
        private AVCHD1080iVideoquality m_enAVCHD1080iVideoquality;
        private MPEG2Videoquality m_enMPEG2Videoquality;
        private MPEG4Videoquality m_enMPEG4Videoquality = MPEG4Videoquality.LOW;

        /// <summary>
        /// cboVideoQuality item lists. The saved value is the position in the list, so the order of
        /// the Add calls in InitVideoQuality fixes how indexes map to render qualities.
        /// </summary>
        private BindingList<string> m_HDVQualityList = new BindingList<string>();
        private BindingList<string> m_AVCHDQualityList = new BindingList<string>();
        private BindingList<string> m_MP4QualityList = new BindingList<string>();
        private BindingList<string> m_MPEG2QualityList = new BindingList<string>();

        /// <summary>
        /// Extension with its dot, set from use type and file type in On_Click and set again in
        /// SaveOutputFileType before FilePath is composed.
        /// </summary>
        private string m_strExtendName = string.Empty;

        /// <summary>
        /// 1 when optimize is wanted. It starts from the stored setting and follows the checkbox,
        /// so InitOptimize can restore the user's choice after the box is disabled and re-enabled.
        /// </summary>
        private int m_iOptimize = 0;
        /// <summary>
        /// Read once when the dialog is created; each size estimate starts from this value.
        /// </summary>
        private long m_lMovieLength = PbProjectMgr.CurrentMovieLength;
        /// <summary>
        /// Program Files and Windows folder paths, upper-cased so IsFolderValid can compare them
        /// ordinally with upper-cased candidate paths.
        /// </summary>
        private string m_programFiles = string.Empty;
        private string m_systemRoot = string.Empty;
        #endregion
        /// <summary>
        /// Only the PMB checkbox is set up here; every other control is filled in On_Loaded.
        /// </summary>
        public FileExportDetailSettingsDlg()
        {
            InitializeComponent();
            m_iOptimize = PbExportManager.OptimizeExportMgr;
            m_programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToUpper();
            // The parent of the system folder, e.g. C:\WINDOWS\SYSTEM32 gives C:\WINDOWS, so the
            // whole Windows folder is barred as an output target.
            m_systemRoot = (new System.IO.DirectoryInfo((Environment.GetFolderPath(Environment.SpecialFolder.System)))).Parent.FullName.ToUpper();
            // Without PMB the checkbox is hidden. With it, the file-type text is moved down to
            // make room, and the box is forced checked and locked when the stored folder is
            // registered; otherwise the label area starts disabled and the box follows
            // PBEnvironment.RegisterFolder.
            if (!PbExportManager.IsPMBInstalled)
            {
                this.ckboPMBFolder.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.fileTypeTxt.Margin = new Thickness(0, 67, 0, 0);
                if (true == PbExportManager.IsRegisteredFolder)
                {
                    this.ckboPMBFolder.IsChecked = true;
                    this.ckboPMBFolder.IsEnabled = false;
                }
                else
                {
                    this.PMBLabelAreaControl.IsEnabled = false;
                    if (PBEnvironment.RegisterFolder == 1)
                    {
                        this.ckboPMBFolder.IsChecked = true;
                    }
                    else
                    {
                        this.ckboPMBFolder.IsChecked = false;
                    }
                }
             }
        }
        #region Event handle
        /// <summary>
        /// The order matters: the quality list depends on the file type chosen in InitOutPutType,
        /// and InitOptimize reads the quality selection. Any exception from these steps is
        /// swallowed; m_bIsLoading then stays true and no size estimate is ever shown.
        /// </summary>
        private void On_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                InitFileName();
                InitOutputFolder();
                //Init and save default option of output file type including video type and clip format
                InitOutPutType();
                InitVideoQuality();
                InitNTSCOrPAL();
                OptimizeVisible();
                InitOptimize();
                //If start Save Event,the Disk Size Information can not display,because of its loading.
                this.m_bIsLoading = false;
                // First estimate, made once all selections are final; it also draws the disk bar.
                CalculateFileSize();
            }
            catch
            {
            }
        }

        #region RouteUIEvent
        private void txtFileNameGotFocusOnCommand(object sender, RoutedEventArgs e)
        {
            this.FileNameTxtBox.Focus();
        }
        private void txtExportFolderGotFocusOnCommand(object sender, RoutedEventArgs e)
        {
            this.FileExPortToDir.Focus();
        }
        private void cboVideoTypeGotFocusOnCommand(object sender, RoutedEventArgs e)
        {
            this.cboFileType.Focus();
        }
        private void cboVideoQualityGotFocusOnCommand(object sender, RoutedEventArgs e)
        {
            this.cboVideoQuality.Focus();
        }
        private void rdoVideoModeGotFocusOnCommand(object sender, RoutedEventArgs e)
        {
            this.rdobtnNTSC.Focus();
        }
        /// <summary>
        /// Unlike the other focus handlers, this one also flips the check state, and it does
        /// nothing while the box is disabled.
        /// </summary>
        private void ckboxHDCheckGotFocusOnCommand(object sender, RoutedEventArgs e)
        {
            if (!this.chckboHD.IsEnabled)
            {
                return;
            }

            this.chckboHD.Focus();
            this.chckboHD.IsChecked = !this.chckboHD.IsChecked;
            return;
        }
        #endregion routeUIEvent

        /// <summary>
        /// The stored name goes through a resource format string for display; m_strFileName keeps
        /// the raw value until On_Click reads the text box back.
        /// </summary>
        private void InitFileName()
        {
            m_strFileName = PbExportManager.FileName;
            this.FileNameTxtBox.Text  = string.Format(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_4"),
                m_strFileName);
        }
        /// <summary>
        /// m_strOutfolder keeps the raw stored path while the text box shows it through a resource
        /// format; a folder picked later is stored as the formatted, trimmed text instead.
        /// </summary>
        private void InitOutputFolder()
        {
            m_strOutfolder = PbExportManager.ExportFolderExportMgr;
            this.FileExPortToDir.Text = string.Format(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_6"),
                m_strOutfolder);
        }
        /// <summary>
        /// Fills all three file-type lists but binds only one. For HD, a stored HDTypeExportMgr of
        /// 1 selects index 0 (HDV) and any other value selects index 1 (AVCHD), the inverse of what
        /// SaveOutputFileType writes. An unknown use type leaves the combo with no items source.
        /// </summary>
        private void InitOutPutType()
        {
            m_SDFileTypeList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_11_1"));
            m_HDFileTypeList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_11_2"));
            m_HDFileTypeList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_11_3"));
            m_WEBFileTypeList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_11_4"));
            switch (PbExportManager.MovieUseFor)
            {
                case (int)MovieUseType.SD:
                    m_enMovieUseType = MovieUseType.SD;
                    this.cboFileType.ItemsSource = m_SDFileTypeList;
                    break;
                case (int)MovieUseType.HD:
                    m_enMovieUseType = MovieUseType.HD;
                    this.cboFileType.ItemsSource = m_HDFileTypeList;
                    if (PbExportManager.HDTypeExportMgr == 1)
                    {
                        this.cboFileType.SelectedIndex = 0;
                    }
                    else
                    {
                        this.cboFileType.SelectedIndex = 1;
                    }
                    break;
                case (int)MovieUseType.WEB:
                    m_enMovieUseType = MovieUseType.WEB;
                    this.cboFileType.ItemsSource = m_WEBFileTypeList;
                    break;
                default:
                    break;
            }

            // a private bug, so that cat't change file type again even there is only one type for all option;
            if (this.cboFileType.Items.Count == 1)
            {
                this.cboFileType.SelectedIndex = 0;
                this.cboFileType.IsEnabled = false;
            }
        }

        /// <summary>
        /// Fills every quality list once, then binds the one matching the current use type and file
        /// type.
        /// </summary>
        private void InitVideoQuality()
        {
            m_MPEG2QualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_1"));
            m_MPEG2QualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_2"));
            m_MPEG2QualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_3"));

            m_HDVQualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_4"));

            m_AVCHDQualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_5"));
            m_AVCHDQualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_6"));
            m_AVCHDQualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_7"));

            m_MP4QualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_8"));
            m_MP4QualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_9"));
            m_MP4QualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_10"));
            m_MP4QualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_11"));
            m_MP4QualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_12"));
            m_MP4QualityList.Add(PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_13_14"));

            InitCurrentVideoQuality();
        }
        /// <summary>
        /// Called at load and again on every file type change; an unknown use type falls back to
        /// the HD rules.
        /// </summary>
        private void InitCurrentVideoQuality()
        {
            switch (m_enMovieUseType)
            {
                case MovieUseType.HD:
                    VideoQualityForHD();
                    break;
                case MovieUseType.SD:
                    VideoQualityForSD();
                    break;
                case MovieUseType.WEB:
                    VideoQualityForWEB();
                    break;
                default:
                    VideoQualityForHD();
                    break;

            }
        }
        /// <summary>
        /// Index 0 (HDV) has one fixed quality, so it is selected and the combo locked. Index 1
        /// (AVCHD) restores the stored quality only when it is 0–2, the three entries added for it;
        /// a larger stored value leaves the selection unchanged. With no file type selected (-1)
        /// nothing is touched.
        /// </summary>
        private void VideoQualityForHD()
        {
            int iSelectedIndexFileType = this.cboFileType.SelectedIndex;
            switch (iSelectedIndexFileType)
            {
                case 0:
                    this.cboVideoQuality.ItemsSource = m_HDVQualityList;
                    this.cboVideoQuality.SelectedIndex = 0;
                    this.cboVideoQuality.IsEnabled = false;
                    break;
                case 1:
                    this.cboVideoQuality.ItemsSource = m_AVCHDQualityList;
                    if (PbExportManager.AVCHDQualityExportMgr < 3)
                    {
                        this.cboVideoQuality.SelectedIndex = (int)PbExportManager.AVCHDQualityExportMgr;
                    }
                    this.cboVideoQuality.IsEnabled = true;
                    break;
                default:
                    return;
            }
        }
        /// <summary>
        /// The stored index is applied only when below MPEG2_COUNT; otherwise the combo gets no new
        /// selection.
        /// </summary>
        private void VideoQualityForSD()
        {
            this.cboVideoQuality.ItemsSource = m_MPEG2QualityList;
            if (PbExportManager.MPEG2QualityExportMgr < (int)RenderMPEG2Quality.MPEG2_COUNT)
            {
                this.cboVideoQuality.SelectedIndex = (int)PbExportManager.MPEG2QualityExportMgr;
            }
            this.cboVideoQuality.IsEnabled = true;
        }
        /// <summary>
        /// The stored index is applied only when below MP4_COUNT; otherwise the combo gets no new
        /// selection.
        /// </summary>
        private void VideoQualityForWEB()
        {
            this.cboVideoQuality.ItemsSource = m_MP4QualityList;
            if (PbExportManager.MP4QualityExportMgr < (int)RenderMP4AVCQuality.MP4_COUNT)
            {
                this.cboVideoQuality.SelectedIndex = (int)PbExportManager.MP4QualityExportMgr;
            }
            this.cboVideoQuality.IsEnabled = true;
            return;
        }

        /// <summary>
        /// The video mode is fixed to NTSC; no stored value is restored.
        /// </summary>
        private void InitNTSCOrPAL()
        {
            m_iVideoType = VIDEO_MODE_NTSC;
            return;
        }

        /// <summary>
        /// The optimize checkbox and its description are shown only when PBEnvironment.KSTPath is
        /// non-empty and names an existing file; an exception during the check counts as missing.
        /// When hidden, the panel margin is zeroed so no gap remains.
        /// </summary>
        private bool OptimizeVisible()
        {
            bool bIsOptimizeExistAndValidate = true;
            if (string.IsNullOrEmpty(PBEnvironment.KSTPath))
            {
                bIsOptimizeExistAndValidate = false;
            }
            else
            {
                try
                {
                    if (false == System.IO.File.Exists(PBEnvironment.KSTPath.Trim()))
                    {
                        bIsOptimizeExistAndValidate = false;
                    }
                }
                catch
                {
                    bIsOptimizeExistAndValidate = false;
                }
            }


            if (false == bIsOptimizeExistAndValidate)
            {
                HDCheckPanel.Margin = new Thickness(0);
                chckboHD.Visibility = Visibility.Collapsed;
                chckboDescription.Visibility = Visibility.Collapsed;
            }
            else
            {
                chckboHD.Visibility = Visibility.Visible;
                chckboDescription.Visibility = Visibility.Visible;
            }

            return bIsOptimizeExistAndValidate;
        }
        /// <summary>
        /// Runs after OptimizeVisible and after every quality change. HD always allows the option,
        /// WEB only at quality index 0, SD never. When allowed, the check state is restored from
        /// m_iOptimize; when not, the box is disabled and SaveOptimize skips it.
        /// </summary>
        private void InitOptimize()
        {
            // A collapsed checkbox reports IsVisible false, so nothing changes when
            // OptimizeVisible hid it.
            if (false == this.chckboHD.IsVisible)
            {
                return;
            }

            bool bValidOptimize = false;
            switch (m_enMovieUseType)
            {
                case MovieUseType.HD:
                    bValidOptimize = true;
                    break;
                case MovieUseType.WEB:
                    if (this.cboVideoQuality.SelectedIndex == 0)
                    {
                        bValidOptimize = true;
                    }
                    break;
            }

            if (bValidOptimize)
            {
                this.chckboHD.IsEnabled = true;
                this.chckboDescription.IsEnabled = true;
                if (m_iOptimize == 0)
                {
                    this.chckboHD.IsChecked = false;
                }
                else
                {
                    this.chckboHD.IsChecked = true;
                }

            }
            else
            {
                this.chckboHD.IsEnabled = false;
                this.chckboDescription.IsEnabled = false;
            }
            return;
        }

        private void On_Closed(object sender, EventArgs e)
        {
        }
    
        /// <summary>
        /// Handles both buttons; any sender other than btnOK just closes. For OK, the extension is
        /// chosen first because the length test below counts it.
        /// </summary>
        private void On_Click(object sender, RoutedEventArgs e)
        {
            bool bIsValidOk = false;
            if (sender == btnOK)
            {
                m_strFileName = FileNameTxtBox.Text.Trim();
                switch (m_enMovieUseType)
                {
                    case MovieUseType.HD:
                        if (this.cboFileType.SelectedIndex == 0)
                        {
                            m_strExtendName = FILETYPE_HDV;
                        }
                        else
                        {
                            m_strExtendName = FILETYPE_AVCHD;
                        }
                        break;
                    case MovieUseType.SD:
                        m_strExtendName = FILETYPE_MPEG2;
                        break;
                    case MovieUseType.WEB:
                        m_strExtendName = FILETYPE_MP4;
                        break;
                }

                // Checks run in order and only the first failure is reported: empty name,
                // forbidden character, then path length. Example: a 200-character folder, a
                // 50-character name and .m2ts give 200 + 50 + 5 + 2 + 4 = 261, above 259, so it is
                // rejected.
                if (string.IsNullOrEmpty(m_strFileName) )
                {
                    PbMessageBox.ShowInputFileNameInfo(this);
                }
                else if(System.Text.RegularExpressions.Regex.IsMatch( m_strFileName,INVALIDFILENAMECHAR) )
                {
                    PbMessageBox.ShowInvalidFileNameInputInfo(this);
                }
                else if( ( m_strOutfolder.Length + m_strFileName.Length + m_strExtendName.Length + 2 + TMPPATHLENGTH ) > MAXPATHLENGHT)
                {
                    PbMessageBox.ShowMaxPathOverInfo(this);
                }
                else
                {
                    bIsValidOk = true;
                    // If the target file exists, a counter in parentheses is appended until a free
                    // name is found: with movie.mpg present the loop tries movie(1).mpg, then
                    // movie(2).mpg, and so on.
                    const string SAMPLE_FILENAME = "({0})";
                    string strValidName = m_strFileName;
                    string strFileFormat = m_strOutfolder + @"\{0}" + m_strExtendName;
                    string strTestPath = string.Format(strFileFormat, strValidName);
                    if (System.IO.File.Exists(strTestPath))
                    {                        
                        int i = 1;
                        do
                        {
                            strValidName = m_strFileName + string.Format(SAMPLE_FILENAME,i);
                            strTestPath = string.Format(strFileFormat, strValidName);
                            ++i;
                        }
                        while (System.IO.File.Exists(strTestPath));
                    }

                    // A suffixed name is longer, so the length limit is tested again, here adding
                    // 1 rather than 2. The suffixed name is kept in m_strFileName even when this
                    // test fails.
                    if (!m_strFileName.Equals(strValidName) &&
                        (m_strOutfolder.Length + strValidName.Length + m_strExtendName.Length + 1 + TMPPATHLENGTH) > MAXPATHLENGHT)
                    {
                        PbMessageBox.ShowMaxPathOverInfo(this);
                        bIsValidOk = false;
                    }
                    m_strFileName = strValidName;

                }
                // With PMB installed the dialog stays open unless the label area saves
                // successfully; the settings are already written at that point.
                if (bIsValidOk)
                {
                    SaveSettings();
                    if (PbExportManager.IsPMBInstalled)
                    {
                        if (true == this.PMBLabelAreaControl.PMBLabelSave())
                        {
                            this.Close();
                        }
                    }
                    else
                    {
                        this.Close();
                    }
               }
            }
            else
            {
                this.Close();
            }
        }
        /// <summary>
        /// Writes every choice back to PbExportManager. SaveOutputFileType sets m_strExtendName
        /// again before FilePath is built, and FilePath uses the possibly suffixed name from
        /// On_Click.
        /// </summary>
        private void SaveSettings()
        {
            SaveFileName();
            SaveVideoFormat();
            SaveOutputFolder();
            SaveOutputFileType();
            SaveVideoQuality();
            SaveOptimize();
            SaveVideoWidthAndHeight();

            // Example: folder D:\Movies, name trip(1) and .mp4 give D:\Movies\trip(1).mp4.
            PbExportManager.FilePath = m_strOutfolder + "\\" + m_strFileName + m_strExtendName;
            //Save the Operate Flag
            PbExportManager.IsDiscSpaceLess = this.m_bIsLess;
            PbExportManager.IsMemoryEnough = m_bIsEnough;

            // The registered flag is looked up for the folder being saved, which may differ from
            // the one the dialog opened with.
            IHelperFacade helperfacade = PbFacadeManager.CreateHelperFacde();
            bool isRegisteredFolder = helperfacade.IsRegisteredPath(m_strOutfolder);
            PbExportManager.IsRegisteredFolder = isRegisteredFolder;


            //pmb registered option
            if (System.Windows.Visibility.Visible == ckboPMBFolder.Visibility)
            {
                if (true == ckboPMBFolder.IsChecked)
                {
                    PbExportManager.IsForceToRegisterFolder = true;
                    PBEnvironment.RegisterFolder = 1;

                }
                else
                {
                    PBEnvironment.RegisterFolder = 0;
                    PbExportManager.IsForceToRegisterFolder = false;
                }
            }
        }
        private void SaveFileName()
        {
            PbExportManager.FileName = m_strFileName;
        }
        /// <summary>
        /// Stores m_iVideoType and NTSC as the export standard.
        /// </summary>
        private void SaveVideoFormat()
        {
            PbExportManager.VideoFormatExportMgr = m_iVideoType;
            PbExportManager.VideoMode = ExportStandar.NTSC;
        }
        private void SaveOutputFolder()
        {
            PbExportManager.ExportFolderExportMgr = m_strOutfolder;
        }
        /// <summary>
        /// HD index 0 saves HDTypeExportMgr 1 with HDV, any other index saves 0 with AVCHD. SD and
        /// WEB also reset their PBEnvironment subtype to 0.
        /// </summary>
        private void SaveOutputFileType()
        {
            switch (m_enMovieUseType)
            {
                case MovieUseType.HD:
                    if (this.cboFileType.SelectedIndex == 0)
                    {
                        PbExportManager.HDTypeExportMgr = 1;
                        PbExportManager.ExportFileType = ExportMediaType.MEDIATYPE_HDV;
                        m_strExtendName = FILETYPE_HDV;
                    }
                    else
                    {
                        PbExportManager.HDTypeExportMgr = 0;
                        m_strExtendName = FILETYPE_AVCHD;
                        PbExportManager.ExportFileType = ExportMediaType.MEDIATYPE_AVCHD;
                        
                    }
                    break;
                case MovieUseType.SD:
                    PBEnvironment.SDType = 0;
                    m_strExtendName = FILETYPE_MPEG2;
                    PbExportManager.ExportFileType = ExportMediaType.MEDIATYPE_MPEG2;
                    break;
                case MovieUseType.WEB:
                    PBEnvironment.WebType = 0;
                    m_strExtendName = FILETYPE_MP4;
                    PbExportManager.ExportFileType = ExportMediaType.MEDIATYPE_YOUTUBE;
                    break;
            }
        }
        private void SaveVideoQuality()
        {
            switch (m_enMovieUseType)
            {
                case MovieUseType.HD:
                    SaveVideoQualityHD();
                    break;
                case MovieUseType.SD:
                    SaveVideoQualitySD();
                    break;
                case MovieUseType.WEB:
                    SaveVideoQualityWeb();
                    break;
            }
        }
        /// <summary>
        /// Only AVCHD (file type index 1) has a selectable quality; for HDV nothing is saved. The
        /// raw index is stored for VideoQualityForHD and also mapped to a render quality; an index
        /// outside 0–2 leaves AVCHD_COUNT.
        /// </summary>
        private void SaveVideoQualityHD()
        {
            if (1 != this.cboFileType.SelectedIndex)
            {
                return;
            }
            RenderAVCHDQuality enRenderAVCHDQuality = RenderAVCHDQuality.AVCHD_COUNT;
            PbExportManager.AVCHDQualityExportMgr = (int)this.cboVideoQuality.SelectedIndex;
            switch (this.cboVideoQuality.SelectedIndex)
            {
                case 0:
                    enRenderAVCHDQuality = RenderAVCHDQuality.HP24;
                    break;
                case 1:
                    enRenderAVCHDQuality = RenderAVCHDQuality.HP16;
                    break;
                case 2:
                    enRenderAVCHDQuality = RenderAVCHDQuality.HP9;
                    break;  
            }
            PbExportManager.AVCHDQuality = enRenderAVCHDQuality;
        }
        /// <summary>
        /// Indexes 0–2 map to highest, high and normal. With nothing selected, -1 is stored as the
        /// index and MPEG2_COUNT as the quality.
        /// </summary>
        private void SaveVideoQualitySD()
        {
            RenderMPEG2Quality enRenderMPEG2Quality = RenderMPEG2Quality.MPEG2_COUNT;
            PbExportManager.MPEG2QualityExportMgr = (int)this.cboVideoQuality.SelectedIndex;
            switch (this.cboVideoQuality.SelectedIndex)
            {
                case 0:
                    enRenderMPEG2Quality = RenderMPEG2Quality.MPEG2_Highest;
                    break;
                case 1:
                    enRenderMPEG2Quality = RenderMPEG2Quality.MPEG2_High;
                    break;
                case 2:
                    enRenderMPEG2Quality = RenderMPEG2Quality.MPEG2_Normal;
                    break;
                
            }
            PbExportManager.MPEG2Quality = enRenderMPEG2Quality;
        }
        /// <summary>
        /// Six indexes are mapped; any other, including -1, leaves MP4_COUNT. The raw index is also
        /// saved so VideoQualityForWEB can restore it.
        /// </summary>
        private void SaveVideoQualityWeb()
        {
            RenderMP4AVCQuality enRenderMP4AVCQuality = RenderMP4AVCQuality.MP4_COUNT;
            PbExportManager.MP4QualityExportMgr = this.cboVideoQuality.SelectedIndex;
            switch (this.cboVideoQuality.SelectedIndex)
            {
                case 0:
                    enRenderMP4AVCQuality = RenderMP4AVCQuality.AVC_HP_15M;
                    break;
                case 1:
                    enRenderMP4AVCQuality = RenderMP4AVCQuality.AVC_MP_9M;
                    break;
                case 2:
                    enRenderMP4AVCQuality = RenderMP4AVCQuality.AVC_MP_3M;
                    break;
                case 3:
                    enRenderMP4AVCQuality = RenderMP4AVCQuality.MP4_LOW;
                    break;
                case 4:
                    enRenderMP4AVCQuality = RenderMP4AVCQuality.MP4_NORMAL_LOW;
                    break;
                case 5:
                    enRenderMP4AVCQuality = RenderMP4AVCQuality.MP4_HIGHT;
                    break;
            }
            PbExportManager.MP4AVCQuality = enRenderMP4AVCQuality;
        }

        /// <summary>
        /// Writes only while the checkbox is enabled; otherwise the stored optimize values stay as
        /// they were. The 0 or 1 is cast straight to RenderEnhanceVideo.
        /// </summary>
        private void SaveOptimize()
        {
            if (this.chckboHD.IsEnabled)
            {
                int iOptimize = 0;
                if (this.chckboHD.IsChecked == true)
                {
                    iOptimize = 1;
                }
                PbExportManager.OptimizeExportMgr = iOptimize;
                PbExportManager.EnhanceVideo = (RenderEnhanceVideo)iOptimize;
            }

        }

        private void SaveVideoWidthAndHeight()
        {
            // Runs last in SaveSettings, after the file type and quality have been saved.
            PbExportManager.InitializeWidthAndHeight();
        }

        //add for size calculation
        private void RadioBtn_Checked(object sender, RoutedEventArgs e)
        {
            // The button that raised the event stays checked and becomes the only tab stop of the
            // pair, so Tab lands on the selected mode. The null checks cover the other button not
            // yet being assigned. The estimate is then refreshed.
            RadioButton currentSender = sender as RadioButton;
            if (currentSender != null)
            {
                if (currentSender == this.rdobtnPAL)
                {
                    this.rdobtnPAL.IsChecked = true;
                    this.rdobtnPAL.IsTabStop = true;
                    if (null != rdobtnNTSC)
                    {
                        this.rdobtnNTSC.IsTabStop = false;
                    }
                }
                else
                {
                    this.rdobtnNTSC.IsChecked = true;
                    this.rdobtnNTSC.IsTabStop = true;
                    if(null != rdobtnPAL)
                    {
                        this.rdobtnPAL.IsTabStop = false;
                    }
                }
                CalculateFileSize();
            }           
        }

        /// <summary>
        /// The arrow keys switch the checked item between the NTSC and PAL radio buttons.
        /// </summary>
        private void OnRadioButtonKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // With only two buttons the arrow direction is ignored; any arrow moves check and
            // focus to the other one. Marking the event handled keeps it from being routed
            // further.
            RadioButton currentSender = sender as RadioButton;
            if (currentSender != null)
            {
                if (Key.Left == e.Key || Key.Up == e.Key ||
                    Key.Right == e.Key || Key.Down == e.Key)
                {
                    if (currentSender == rdobtnNTSC)
                    {
                        this.rdobtnPAL.IsChecked = true;
                        this.rdobtnPAL.Focus();
                    }
                    else if (currentSender == rdobtnPAL)
                    {
                        this.rdobtnNTSC.IsChecked = true;
                        this.rdobtnNTSC.Focus();
                    }
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// The arrow keys move the focus between the OK and Cancel buttons.
        /// </summary>
        private void OnButtonKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Any arrow key moves focus to the other button; marking the event handled keeps it
            // from being routed further.
            Button currentSender = sender as Button;
            if (currentSender != null)
            {
                if (Key.Left == e.Key || Key.Up == e.Key ||
                    Key.Right == e.Key || Key.Down == e.Key)
                {
                    if (currentSender == btnOK)
                    {
                        this.btnCancel.Focus();
                    }
                    else if (currentSender == btnCancel)
                    {
                        this.btnOK.Focus();
                    }
                    e.Handled = true;
                }
            }
        }
        #region Calculate File Size
        /// <summary>
        /// Opens a folder browser owned by this window through WinForm, starting at the current
        /// folder text. A result other than OK changes nothing. On success the formatted, trimmed
        /// path becomes m_strOutfolder, the disk bar is redrawn with the current estimate, and the
        /// PMB box is locked checked for a registered folder or unlocked otherwise.
        /// </summary>
        private void On_FileOutputFolderChanged(object sender, RoutedEventArgs e)
        {
            bool isValidOutdir = false ;
            System.Windows.Forms.FolderBrowserDialog fDlg = new System.Windows.Forms.FolderBrowserDialog();
            fDlg.ShowNewFolderButton = true;
            fDlg.RootFolder = Environment.SpecialFolder.Desktop;
            fDlg.SelectedPath = this.FileExPortToDir.Text;
            System.Windows.Forms.DialogResult result = fDlg.ShowDialog(WinForm);
            if (fDlg.SelectedPath != null)
            {
                if (System.Windows.Forms.DialogResult.OK == result)
                {
                    System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(fDlg.SelectedPath);
                    // A path starting with two backslashes leaves isValidOutdir false, so the
                    // invalid-folder message is shown.
                    if (false == directoryInfo.ToString().StartsWith(NETPATH_MARK, StringComparison.Ordinal))
                    {
                        bool isValidFolder = false ;
                        System.IO.DriveInfo driveInfo;
                        driveInfo =  new System.IO.DriveInfo(directoryInfo.Root.ToString());
                        // Only fixed NTFS drives qualify; the finer location and write checks
                        // follow in IsFolderValid.
                        if (driveInfo.DriveType == System.IO.DriveType.Fixed   &&  driveInfo.DriveFormat.Equals("NTFS", System.StringComparison.OrdinalIgnoreCase))
                        {
                            if (IsFolderValid(directoryInfo))
                            {
                                isValidFolder = true;
                            }
                            else
                            {
                                isValidFolder = false;  
                            }

                        }
                        else
                        {
                            isValidFolder = false ;
                        }
                        
                        isValidOutdir = isValidFolder;
                    }
                    if (isValidOutdir)
                    {
                        string strPath = string.Format(
                                       PbResource.StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_6"),
                                       fDlg.SelectedPath);
                        m_strOutfolder = strPath.Trim();
                        this.FileExPortToDir.Text = m_strOutfolder;
                        // Reuses the last m_dPrepareUsedSize, since movie and quality have not
                        // changed; only the disk figures are reloaded.
                        GetPreUseSize();
                        IHelperFacade helperfacade = PbFacadeManager.CreateHelperFacde();
                        bool isRegisteredFolder = helperfacade.IsRegisteredPath(m_strOutfolder);
                        if (this.ckboPMBFolder.IsVisible)
                        {
                            if (isRegisteredFolder)
                            {
                                this.ckboPMBFolder.IsEnabled = false;
                                this.ckboPMBFolder.IsChecked = true;
                            }
                            else
                            {
                                this.ckboPMBFolder.IsEnabled = true;
                            }
                        }
                    }
                    else
                    {
                        PbMessageBox.ShowOutputFolderInvalidInfo(this);
                    }
                }
            }                       
        }
        //add for size calculation
        private void On_cboFileTypeSelectionChangedEventHandler(object sender, EventArgs e)
        {
            // The quality list must be rebound before the estimate, because the estimator reads
            // the quality index.
            InitCurrentVideoQuality();
            CalculateFileSize();
        }
        private void On_cboVideoQualitySelectionChangedEventHandler(object sender, EventArgs e)
        {
            // Runs after the estimate; WEB enables optimize only at quality index 0, so the box
            // can change state here.
            CalculateFileSize();
            InitOptimize();
        }
        /// <summary>
        /// Reads IsChecked instead of relying on which event fired, so the same handler serves
        /// check and uncheck.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (this.chckboHD.IsChecked == true)
            {
                m_iOptimize = 1;
            }
            else
            {
                m_iOptimize = 0;
            }
        }
        /// <summary>
        /// The label area is usable only while the PMB box is checked.
        /// </summary>
        private void PMBFolderCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if (true == ckboPMBFolder.IsChecked)
            {
                this.PMBLabelAreaControl.IsEnabled = true ;
            }
            else
            {
                this.PMBLabelAreaControl.IsEnabled = false;
            }
        }
        /// <summary>
        /// Reloads total and free space for the drive of m_strOutfolder, sets the space flags, then
        /// redraws the bar. Example: 2 GB free with a 1.7 GB estimate leaves 0.3 GB, below 512 MB,
        /// so m_bIsEnough becomes false; with 400 MB free, m_bIsLess is true and m_bIsEnough keeps
        /// its earlier value. Any exception leaves the bar as it was.
        /// </summary>
        private void GetPreUseSize()
        {
            try
            {
                // Tests that the root of the path exists, not the folder itself; a missing root
                // hides the bar.
                if (System.IO.Directory.Exists(System.IO.Directory.GetDirectoryRoot(this.m_strOutfolder)))
                {
                    m_dTotalSize = VMSDirectoryInfo.MGetDiskTotalSize(m_strOutfolder);
                    m_dFreeSize = VMSDirectoryInfo.MGetDiskAvailableFreeSpace(m_strOutfolder);
                    m_dUsedSize = m_dTotalSize - m_dFreeSize;

                    if (m_dFreeSize < LEFTSPACE)
                    {
                        m_bIsLess = true;
                    }
                    else
                    {
                        m_bIsLess = false;
                        if (m_dFreeSize - m_dPrepareUsedSize < LEFTSPACE)
                        {
                            m_bIsEnough = false;
                        }
                        else
                        {
                            m_bIsEnough = true;
                        }
                    }
                    CaulateDiskUseInfo();
                }
                else
                {
                    UpdateUIWhenNoDirectory();
                }
            }
            catch (Exception)
            {
                return;
            }
        }
        private void UpdateUIWhenNoDirectory()
        {
            this.grdFolderSpace.Visibility = Visibility.Hidden;
            this.txtblkFolderSpace.Text = string.Empty;
        }
        /// <summary>
        /// Picks one display unit from the total disk size: 1 KB up to 1 MB gives KB, 1 MB up to 1
        /// GB gives MB, 1 GB up to 1 TB gives GB, and anything else, including 1 TB or more, also
        /// gives GB. Only the estimate is converted here; CaculateUint converts used and total.
        /// </summary>
        private void CaulateDiskUseInfo()
        {
            const double CONST_1GB = 1073741824;
            const double CONST_1TB = 1099511627776;
            const double CONST_1KB = 1024;
            const double CONST_1MB = 1048576;
            string strUint = string.Empty;
            if (m_dTotalSize >= CONST_1GB && m_dTotalSize < CONST_1TB)
            {
                m_dPrepareUsedSizeConvert = VMSDirectoryInfo.ConvertToGB(m_dPrepareUsedSize);
                strUint = "GB";
            }
            else if (m_dTotalSize >= CONST_1MB && m_dTotalSize < CONST_1GB)
            {
                m_dPrepareUsedSizeConvert = VMSDirectoryInfo.ConvertToMB(m_dPrepareUsedSize);
                strUint = "MB";
            }
            else if (m_dTotalSize >= CONST_1KB && m_dTotalSize < CONST_1MB)
            {
                m_dPrepareUsedSizeConvert = VMSDirectoryInfo.ConvertToKB(m_dPrepareUsedSize);
                strUint = "KB";
            }
            else
            {
                m_dPrepareUsedSizeConvert = VMSDirectoryInfo.ConvertToGB(m_dPrepareUsedSize);
                strUint = "GB";
            }
            CaculateUint(strUint);
        }
        /// <summary>
        /// Converts used and total into the chosen unit, rounds all three to two decimals, and
        /// fills the resource format with used, estimate and total in that order, followed by the
        /// unit text.
        /// </summary>
        private void CaculateUint(string strUint)
        {
            string strUintType = string.Empty;
            string str = StringLoader.GlobalStringLoader.GetString("D_OPTF_STR_9");

            switch (strUint)
            {
                case "GB":
                    // These overwrite the byte values in place, so GetPreUseSize must reload them
                    // before this runs again.
                    m_dUsedSize = VMSDirectoryInfo.ConvertToGBReduce(m_dUsedSize);
                    m_dTotalSize = VMSDirectoryInfo.ConvertToGBReduce(m_dTotalSize);
                    strUintType = StringLoader.GlobalStringLoader.GetString("PB_SIZE_GB");
                    break;
                case "MB":
                    m_dUsedSize = VMSDirectoryInfo.ConvertToMB(m_dUsedSize);
                    m_dTotalSize = VMSDirectoryInfo.ConvertToMB(m_dTotalSize);
                    strUintType = StringLoader.GlobalStringLoader.GetString("PB_SIZE_MB");
                    break;
                case "KB":
                    m_dUsedSize = VMSDirectoryInfo.ConvertToKB(m_dUsedSize);
                    m_dTotalSize = VMSDirectoryInfo.ConvertToKB(m_dTotalSize);
                    strUintType = StringLoader.GlobalStringLoader.GetString("PB_SIZE_KB");
                    break;
                default:
                    m_dUsedSize = VMSDirectoryInfo.ConvertToGBReduce(m_dUsedSize);
                    m_dTotalSize = VMSDirectoryInfo.ConvertToGBReduce(m_dTotalSize);
                    strUintType = StringLoader.GlobalStringLoader.GetString("PB_SIZE_GB");
                    break;
            }
            m_dUsedSize = Math.Round(m_dUsedSize, 2);
            m_dPrepareUsedSizeConvert = Math.Round(m_dPrepareUsedSizeConvert, 2);
            m_dTotalSize = Math.Round(m_dTotalSize, 2);
            str = string.Format(str, m_dUsedSize, m_dPrepareUsedSizeConvert, m_dTotalSize);

            this.txtblkFolderSpace.Text = " " + str + strUintType;
            this.grdFolderSpace.Visibility = Visibility.Visible;
            // If used plus estimate reaches the total, the first column takes the whole width and
            // the red shapes replace the normal and orange ones.
            if (m_dUsedSize + m_dPrepareUsedSizeConvert >= m_dTotalSize)
            {
                GridLength gleUsedSize = new GridLength(1, GridUnitType.Star);
                GridLength gleExportSize = new GridLength(0, GridUnitType.Pixel);
                GridLength gleFreeSize = new GridLength(0, GridUnitType.Pixel);
                grdFolderSpace.ColumnDefinitions[0].Width = gleUsedSize;
                grdFolderSpace.ColumnDefinitions[1].Width = gleExportSize;
                grdFolderSpace.ColumnDefinitions[2].Width = gleFreeSize;
                this.Bar_Base_Inside1.Visibility = Visibility.Hidden;
                this.Bar_Base_Inside_Fill1.Visibility = Visibility.Hidden;
                this.Bar_Stroke1_red.Visibility = Visibility.Visible;
                this.Bar_Fill1_red.Visibility = Visibility.Visible;
                this.Bar_Stroke1.Visibility = Visibility.Hidden;
                this.Bar_Fill1.Visibility = Visibility.Hidden;
                this.Bar_Stroke_Orange.Visibility = Visibility.Hidden;
                this.Bar_Fill_Orange.Visibility = Visibility.Hidden;
            }
            else
            {
                // Star widths split the bar by share: used 300, estimate 50, total 500 give 0.6,
                // 0.1 and 0.3.
                GridLength gleUsedSize = new GridLength(this.m_dUsedSize / m_dTotalSize, GridUnitType.Star);
                GridLength gleExportSize = new GridLength(m_dPrepareUsedSizeConvert / m_dTotalSize, GridUnitType.Star);
                GridLength gleFreeSize = new GridLength((m_dTotalSize - m_dPrepareUsedSizeConvert - m_dUsedSize) / m_dTotalSize, GridUnitType.Star);
                grdFolderSpace.ColumnDefinitions[0].Width = gleUsedSize;
                grdFolderSpace.ColumnDefinitions[1].Width = gleExportSize;
                grdFolderSpace.ColumnDefinitions[2].Width = gleFreeSize;
                this.Bar_Base_Inside1.Visibility = Visibility.Visible;
                this.Bar_Base_Inside_Fill1.Visibility = Visibility.Visible;
                this.Bar_Stroke1_red.Visibility = Visibility.Hidden;
                this.Bar_Fill1_red.Visibility = Visibility.Hidden;
                this.Bar_Stroke1.Visibility = Visibility.Visible;
                this.Bar_Fill1.Visibility = Visibility.Visible;
                this.Bar_Stroke_Orange.Visibility = Visibility.Visible;
                this.Bar_Fill_Orange.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Chooses the estimator from use type and file type, then redraws the bar; an unknown use
        /// type is estimated as AVCHD.
        /// </summary>
        private void CalculateFileSize()
        {
            if (this.m_bIsLoading)
            {
                return;
            }

            switch(m_enMovieUseType)
            {
                case MovieUseType.HD:
                    if (this.cboFileType.SelectedIndex == 0)
                    {
                        CalculateHD1080iFileSize();
                    }
                    else
                    {
                        CalculateAVCHDFileSize();
                    }
                    break;
                case MovieUseType.SD:
                    CalculateMPEG2FileSize();
                    break;
                case MovieUseType.WEB:
                    CalculateMP4FileSize();
                    break;
                default:
                    CalculateAVCHDFileSize();
                    break;
            }
            // The disk bar is redrawn after every estimate, using the new m_dPrepareUsedSize.
            GetPreUseSize();
        }
        /// <summary>
        /// HDV has one fixed quality, so only the movie length goes into the conversion.
        /// </summary>
        private void CalculateHD1080iFileSize()
        {
            double dTotalSize = (double)m_lMovieLength;

            dTotalSize = CaculateFileSize.ConvertToHDV1080i(dTotalSize);
            m_dPrepareUsedSize = dTotalSize * ESTIMATED_PARAMETER;
        }

        /// <summary>
        /// Each index 0–5 picks its own level; any other, including -1 when nothing is selected,
        /// uses HP24.
        /// </summary>
        private void CalculateAVCHDFileSize()
        {
            switch (this.cboVideoQuality.SelectedIndex)
            {
                case 0:
                    this.m_enAVCHD1080iVideoquality = AVCHD1080iVideoquality.HP24;
                    break;
                case 1:
                    this.m_enAVCHD1080iVideoquality = AVCHD1080iVideoquality.HP16;
                    break;
                case 2:
                    this.m_enAVCHD1080iVideoquality = AVCHD1080iVideoquality.HP14;
                    break;
                case 3:
                    this.m_enAVCHD1080iVideoquality = AVCHD1080iVideoquality.HP9;
                    break;
                case 4:
                    this.m_enAVCHD1080iVideoquality = AVCHD1080iVideoquality.HP7;
                    break;
                case 5:
                    this.m_enAVCHD1080iVideoquality = AVCHD1080iVideoquality.HP5;
                    break;
                default:
                    this.m_enAVCHD1080iVideoquality = AVCHD1080iVideoquality.HP24;
                    break;
            }
            double dTotalSize = 0;
            dTotalSize = (double)m_lMovieLength;
            dTotalSize = CaculateFileSize.ConvertToAVCHD1080i(this.m_enAVCHD1080iVideoquality, dTotalSize);
            m_dPrepareUsedSize = dTotalSize * ESTIMATED_PARAMETER;
        }
        /// <summary>
        /// Indexes 0–2 pick 9, 6 and 3 Mbps levels; any other, including -1, uses the 9 Mbps level.
        /// </summary>
        private void CalculateMPEG2FileSize()
        {
            switch (this.cboVideoQuality.SelectedIndex)
            {
                case 0:
                    this.m_enMPEG2Videoquality = MPEG2Videoquality.NINEMBPS;
                    break;
                case 1:
                    this.m_enMPEG2Videoquality = MPEG2Videoquality.SIXMBPS;
                    break;
                case 2:
                    this.m_enMPEG2Videoquality = MPEG2Videoquality.THREEEMBPS;
                    break;
                default:
                    this.m_enMPEG2Videoquality = MPEG2Videoquality.NINEMBPS;
                    break;
            }
            double dTotalSize = 0;
            dTotalSize = (double)m_lMovieLength;
            dTotalSize = CaculateFileSize.ConvertToMpeg2(this.m_enMPEG2Videoquality, dTotalSize);
            m_dPrepareUsedSize = dTotalSize * ESTIMATED_PARAMETER;
        }
        /// <summary>
        /// Indexes 3, 4 and 7 map to LOW and 5 and 6 to HIGHT; any other index, including -1, also
        /// gives LOW.
        /// </summary>
        private void CalculateMP4FileSize()
        {
            switch (this.cboVideoQuality.SelectedIndex)
            {
                case 0:
                    this.m_enMPEG4Videoquality = MPEG4Videoquality.AVC_HP_15M;
                    break;
                case 1:
                    this.m_enMPEG4Videoquality = MPEG4Videoquality.AVC_MP_9M;
                    break;
                case 2:
                    this.m_enMPEG4Videoquality = MPEG4Videoquality.AVC_MP_3M;
                    break;
                case 3:
                    this.m_enMPEG4Videoquality = MPEG4Videoquality.LOW;
                    break;
                case 4:
                    this.m_enMPEG4Videoquality = MPEG4Videoquality.LOW;
                    break;
                case 5:
                    this.m_enMPEG4Videoquality = MPEG4Videoquality.HIGHT;
                    break;
                case 6:
                    this.m_enMPEG4Videoquality = MPEG4Videoquality.HIGHT;
                    break;
                case 7:
                    this.m_enMPEG4Videoquality = MPEG4Videoquality.LOW;
                    break;
                default:
                    this.m_enMPEG4Videoquality = MPEG4Videoquality.LOW;
                    break;
            }
            double dTotalSize = 0;
            dTotalSize = (double)m_lMovieLength;
            dTotalSize = CaculateFileSize.ConvertToMpeg4(this.m_enMPEG4Videoquality, dTotalSize);
            m_dPrepareUsedSize = dTotalSize * ESTIMATED_PARAMETER;
        }

        /// <summary>
        /// True when listing the folder's entries succeeds; any exception, such as denied access,
        /// gives false.
        /// </summary>
        private bool IsCanAccess(System.IO.DirectoryInfo directoryInfo)
        {
            bool bResult;

            try
            {
                System.IO.FileSystemInfo[] fileSystemInfoList = directoryInfo.GetFileSystemInfos();
                bResult = true;
            }
            catch
            {
                bResult = false;
            }
            return bResult;
        }
        /// <summary>
        /// Checks run in order and the first failure wins: the folder is listable, not a drive root
        /// such as D:\, not under Program Files or the Windows folder, has no A: in its path, has
        /// free space above zero, and accepts a probe file. Any exception counts as invalid.
        /// </summary>
        private bool IsFolderValid(System.IO.DirectoryInfo directoryInfo)
        {
            bool bIsValid = true;

            try
            {
                string strFullPath = directoryInfo.FullName;
                bIsValid = this.IsCanAccess(directoryInfo);
                if (bIsValid)
                {
                    if (strFullPath.Equals(System.IO.Directory.GetDirectoryRoot(strFullPath)))
                    {
                        bIsValid = false;
                    }
                    else if (strFullPath.ToUpper().StartsWith(m_programFiles, StringComparison.Ordinal))
                    {
                        bIsValid = false;
                    }
                    else if (strFullPath.ToUpper().StartsWith(m_systemRoot, StringComparison.Ordinal))
                    {
                        bIsValid = false;
                    }
                    else if (strFullPath.ToUpper().Contains(ADRIVE))
                    {
                        bIsValid = false;
                    }
                    else
                    {
                        System.IO.DriveInfo driveInfo = new System.IO.DriveInfo(strFullPath);
                        if (driveInfo.AvailableFreeSpace <= 0)
                        {
                            bIsValid = false;
                        }
                    }
                }
                if (bIsValid)
                {
                    // The write test runs only after every cheaper check has passed.
                    bIsValid = this.IsCanCreateFile(strFullPath); 
                }
            }
            catch
            {
                bIsValid = false;
            }
            return bIsValid;
        }
        /// <summary>
        /// Appends 0, 1, 2 and so on to temp.tmp until the name is free, for example temp.tmp0 then
        /// temp.tmp1, then creates, closes and deletes that file. A failure in any of these steps
        /// returns false.
        /// </summary>
        private bool IsCanCreateFile(string createPath)
        {
            bool bIsValid = true;
            try
            {
                string strFileName = createPath + BACKSLASH + TEMP_FILENAME;
                int iIndex = 0;
                string strTemp = strFileName;

                //try to confirm that the file is not existing
                do
                {
                    strTemp = strFileName+iIndex.ToString();
                    iIndex ++;
                }
                while (System.IO.File.Exists(strTemp));

                //Try to create the file.
                System.IO.FileStream fileStream = System.IO.File.Create(strTemp);
                fileStream.Close();
                System.IO.File.Delete(strTemp);
            }
            catch
            {
                bIsValid = false;
            }
            return bIsValid;
        }
        #endregion
        #endregion
        /// <summary>
        /// Escape closes the window, the same as Cancel.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }
        /// <summary>
        /// Holds the name as validated in On_Click, including any counter suffix.
        /// </summary>
        public string FileName
        {
            set { m_strFileName = value; }
            get { return m_strFileName; }
        }
        /// <summary>
        /// Lets WinForms dialogs such as FolderBrowserDialog take this window as their owner.
        /// </summary>
        public System.Windows.Forms.IWin32Window WinForm
        {
            get { return this; }
        }
        public Window WPFWindow
        {
            get { return this; }
        }
        /// <summary>
        /// The native window handle that IWin32Window requires, obtained from WindowHandleGetter.
        /// </summary>
        public IntPtr Handle
        {
            get { return WindowHandleGetter.GetWindowHandle(this); }
        }
    }
}
