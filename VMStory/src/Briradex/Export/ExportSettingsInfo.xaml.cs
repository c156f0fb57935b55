/*
 * Shows a summary of the current export settings, filling its text boxes from the static
 * PbExportManager values through localized format strings. It then caps their widths to the space
 * left beside StackPanel1. The label row is shown only when IsPMBInstalled is true and is
 * collapsed at load otherwise.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;

using Briradex.Export;
using static PbResource.StringLoader;

namespace Briradex.Export
{
    public partial class ExportSettingsInfo : UserControl
    {
        public ExportSettingsInfo()
        {
            InitializeComponent();
        }

        private void On_Loaded(object sender, RoutedEventArgs e)
        {
            // Collapsing the label box here, before SetSettingsInfo runs, makes SetTextBlockWidth
            // leave it uncapped.
            if (!PbExportManager.IsPMBInstalled)
            {
                this.PMBLabelTxt.Visibility = Visibility.Collapsed;
                this.PMBLabelstxtBox.Visibility = Visibility.Collapsed;
            }
            SetSettingsInfo();
        }

        public void SetSettingsInfo()
        {
            this.FileNameTxtBox.Text = string.Format(GlobalStringLoader.GetString("D_OPT_STR_22"), PbExportManager.FileName);
            this.FileExPortToDir.Text = string.Format(GlobalStringLoader.GetString("D_OPT_STR_24"), PbExportManager.ExportFolderExportMgr);

            if (PbExportManager.IsPMBInstalled)
            {
                this.PMBLabelstxtBox.Text = string.Format(GlobalStringLoader.GetString("D_OPT_STR_26"), PbExportManager.CheckedLabelNames);
            }

            SetTextBlockWidth();
        }

        private void SetTextBlockWidth()
        {
            // 50 is a fixed margin: an InfoBorder 400 wide with StackPanel1 at 150 gives a 200
            // maximum. Before layout both widths can be 0, making the value negative, so nothing
            // is capped.
            double width = this.InfoBorder.ActualWidth - this.StackPanel1.ActualWidth - 50;

            if (this.PMBLabelstxtBox.Visibility == Visibility.Visible && width > 0)
                this.PMBLabelstxtBox.MaxWidth = width;

            if (width > 0)
            {
                this.FileNameTxtBox.MaxWidth = width;
                this.FileExPortToDir.MaxWidth = width;
            }
        }
    }
}
