/*
 * Lets the user pick a movie use (combo index 0–2), turns it into an export media type in
 * PbExportManager, and checks the target before export. The page works on static state. It reads
 * PBEnvironment.UseFor when built, keeps working values in PbExportManager, and copies them back
 * to PBEnvironment only from PrepareExport. PrepareExport runs its checks in a fixed order: path
 * validity, output folder, free space, HD confirmation. It stops at the first failure and saves
 * only when all of them pass. Each prompt uses PbExportManager.Parent as its message box owner.
 */
using System;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Forms;

using PbCore;
using PbResource;
using PbAreas;
using PreviewControls;
using PbControls;
using Poolbar.DataSource.RenderData;
using Microsoft.Win32;


namespace Briradex.Export
{
    /// <summary>
    /// Interaction logic for FileExportSettingPage.xaml
    /// </summary>
    public partial class FileExportSettingPage : Page, IExportOptionPage
    {
        private const String NETPATH_MARK = "\\\\";
        private const String DIRECTORY_SLASH = "\\";

        /// 不足512MB时的提示
        private const Double LEFTSPACE = 512 * 1024 * 1024;

        /// <summary>
        /// InitializeComponent must run first because it creates cboMovieUse, which
        /// InitMovieUseComboBox writes to.
        /// </summary>
        public FileExportSettingPage()
        {
            InitializeComponent();
            InitMovieUseComboBox();
        }

        /// <summary>
        /// 初始化Movie Use组合框信息
        /// </summary>
        private void InitMovieUseComboBox()
        {
            if (0 <= PBEnvironment.UseFor && PBEnvironment.UseFor < 3)
            {
                this.cboMovieUse.SelectedIndex = PBEnvironment.UseFor;
            }
            PbExportManager.MovieUseFor = PBEnvironment.UseFor;
        }

        /// <summary>
        /// 根据SelectionChangedEventHandler事件，响应Movie Use修改动作
        /// </summary>		
        private void On_SelectionChangedEventHandler(Object sender, EventArgs e)
        {
            // Index 0 maps to WMV9, or to WMV9 HD when HDTypeExportMgr is 1; 1 maps to MPEG4 and 2
            // to MPEG2. Any other index, such as -1 when nothing is selected, leaves
            // ExportFileType as it was.
            PbExportManager.MovieUseFor = this.cboMovieUse.SelectedIndex;
            switch (PbExportManager.MovieUseFor)
            {
                case 0:
                    if (1 == PbExportManager.HDTypeExportMgr)
                    {
                        PbExportManager.ExportFileType = ExportMediaType.emtWindowsMediaVideo9HD;
                    }
                    else
                    {
                        PbExportManager.ExportFileType = ExportMediaType.emtWindowsMediaVideo9;
                    }
                    break;
                case 1:
                    PbExportManager.ExportFileType = ExportMediaType.emtMpeg4Video;
                    break;
                case 2:
                    PbExportManager.ExportFileType = ExportMediaType.emtMpeg2Video;
                    break;
                default:
                    break;
            }
            // The file path is rebuilt only after ExportFileType changes, so it follows the new
            // type; the info area then shows the result.
            PbExportManager.InitializeFilePath();
            this.ExportSettingsInfoArea.SetSettingsInfo();
        }
        #region 处理Setting按钮，点击弹出Detail Settings Dialog的点确定之后的处理
        /// <summary>
        /// 根据Click事件，响应点击setting按钮，弹出Detail dialog
        /// </summary>
        private void On_BtnClickDetailSettings(object sender, RoutedEventArgs e)
        {
            // The dialog is modal. The info area is refreshed after it closes, whichever button
            // closed it.
            FileExportDetailSettingsDlg dlgFileExportDetailSettings = new FileExportDetailSettingsDlg();
            dlgFileExportDetailSettings.Owner = PbExportManager.Parent.WPFWindow;
            dlgFileExportDetailSettings.ShowDialog();
            this.ExportSettingsInfoArea.SetSettingsInfo();

        }

        #endregion

        #region IExportOptionPage 成员
        /// <summary>
        /// 准备导出文件
        /// </summary>
        /// <returns></returns>
        public Boolean PrepareExport()
        {
            Boolean bIsSettingDataSaved = true;

            // && short-circuits, so later prompts appear only if the earlier checks passed. For
            // example, an invalid path shows no folder or space prompt.
            if (PbExportManager.IsFilePathValid(PbExportManager.FilePath)
                && IsOutputFolderCanCreat()
                && IsDriveSpaceEnough()
                && IsOutputtingHDFile()
                )
            {
                SaveSettingsData();
            }
            else
            {
                bIsSettingDataSaved = false;
            }

            return bIsSettingDataSaved;
        }

        /// <summary>
        /// 导出目录是否可以创建
        /// </summary>
        /// <returns></returns>
        private Boolean IsOutputFolderCanCreat()
        {
            // Starts false, so declining the prompt or a failed creation both make PrepareExport
            // fail.
            Boolean bIsOutputFolderCanCreat = false;

            if (!Directory.Exists(PbExportManager.ExportFolderExportMgr))
            {
                MessageBoxResult msgResult =
                    PbMessageBox.ShowConfirmCreatFolderInfo(PbExportManager.Parent);
                if (MessageBoxResult.Yes == msgResult)
                {
                    try
                    {
                        Directory.CreateDirectory(PbExportManager.ExportFolderExportMgr);
                        bIsOutputFolderCanCreat = true;
                    }
                    catch
                    {
                        // Any exception from CreateDirectory is reported to the user and
                        // swallowed, leaving the result false.
                        PbMessageBox.ShowCantCreatFolderInfo(PbExportManager.Parent);
                    }
                }
            }
            else
            {
                bIsOutputFolderCanCreat = true;
            }

            return bIsOutputFolderCanCreat;
        }

        /// <summary>
        /// 判断是否所在盘的剩余空间小于512MB
        /// </summary>
        /// <returns></returns>
        private bool IsDriveSpaceEnough()
        {
            Boolean bIsDriveSpaceEnough = true;

            // IsDiscSpaceLess is not reset here. Once set, later calls skip the measurement and
            // ask again each time.
            if (PbExportManager.IsDiscSpaceLess == false)
            {
                double dLeftSpace = VMSDirectoryInfo.MGetDiskAvailableFreeSpace(PbExportManager.ExportFolderExportMgr);
                // LEFTSPACE is 512 × 1024 × 1024 = 536,870,912 bytes. With 300 MB free,
                // 314,572,800 < 536,870,912, so the flag is set and the prompt follows.
                if (dLeftSpace < LEFTSPACE)
                {
                    PbExportManager.IsDiscSpaceLess = true;
                }
            }

            if (PbExportManager.IsDiscSpaceLess)
            {
                // Takes the first character of FilePath, for example "D" from "D:\Movies\a.wmv",
                // for the prompt text.
                String strDriveLetter = PbExportManager.FilePath.Substring(0, 1);

                MessageBoxResult msgResult =
                    PbMessageBox.ShowConfirmNotEnoughSpaceInfo(PbExportManager.Parent, strDriveLetter);
                // Only an explicit No stops the export; any other answer continues despite low
                // space.
                if (MessageBoxResult.No == msgResult)
                {
                    bIsDriveSpaceEnough = false;
                }
            }

            return bIsDriveSpaceEnough;
        }

        /// <summary>
        /// 判断是否正输出HD文件格式
        /// </summary>
        /// <returns></returns>
        private Boolean IsOutputtingHDFile()
        {
            Boolean bIsOutputtingHD = true;

            // Only the HD Windows Media type triggers the prompt; the non-HD and MPEG types
            // pass without a prompt.
            if (ExportMediaType.emtWindowsMediaVideo9HD == PbExportManager.ExportFileType)
            {
                MessageBoxResult msgResult =
                    PbMessageBox.ShowConfirmOutputHDFileInfo(PbExportManager.Parent);
                // Only an explicit No stops the export.
                if (MessageBoxResult.No == msgResult)
                {
                    bIsOutputtingHD = false;
                }
            }

            return bIsOutputtingHD;
        }

        /// <summary>
        /// 保存界面的设置到公用类
        /// </summary>
        private void SaveSettingsData()
        {
            // Runs only after every check has passed, so a declined prompt leaves PBEnvironment
            // with its earlier values.
            PBEnvironment.UseFor = PbExportManager.MovieUseFor;
            PBEnvironment.WithLabels = PbExportManager.WithLabels;
            PBEnvironment.Format = PbExportManager.VideoFormatExportMgr;
            PBEnvironment.ExporteFolder = PbExportManager.ExportFolderExportMgr;
            PBEnvironment.HDType = PbExportManager.HDTypeExportMgr;
            PBEnvironment.AVCHDQuality = PbExportManager.AVCHDQualityExportMgr;
            PBEnvironment.MPEG2Quality = PbExportManager.MPEG2QualityExportMgr;
            PBEnvironment.MP4Quality = PbExportManager.MP4QualityExportMgr;
            PBEnvironment.Optimize = PbExportManager.OptimizeExportMgr;
        }

        #endregion
    }
}
