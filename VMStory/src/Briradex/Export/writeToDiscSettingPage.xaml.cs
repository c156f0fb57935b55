/*
 * Export option page that shows the global PBEnvironment.WithMaterials flag in a checkbox and
 * writes changes back to it. Before export it refuses to go on when PBEnvironment.TorontoVersion
 * is below 3.0, and shows the version error message.
 */
using System.Windows;
using System.Windows.Controls;
using PbCore;
using System;

namespace Briradex.Export
{
    /// <summary>
    /// WriteToDiscSettingPage.xaml の相互作用ロジック
    /// </summary>
    public partial class WriteToDiscSettingPage : System.Windows.Controls.Page, IExportOptionPage
    {
        public WriteToDiscSettingPage()
        {
            this.InitializeComponent();

            // Only the value 1 shows as checked; 0 or any other value leaves the box clear.
            if (PBEnvironment.WithMaterials == 1)
            {
                this.chckboWithMaterials.IsChecked = true;
            }
            else
            {
                this.chckboWithMaterials.IsChecked = false;
            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            if(this.chckboWithMaterials.IsChecked.Value)
            {
                // Writes exactly 1 or 0, so the constructor's test reads the same state back when
                // the page is built again.
                PBEnvironment.WithMaterials = 1;
            }
            else
            {
                PBEnvironment.WithMaterials = 0;
            }
        }

        /// <summary>
        /// エクスポート前処理
        /// </summary>
        /// <returns></returns>
        public bool PrepareExport()
        {
            // A parsable version is compared numerically, so "10.0" and "3.0.1" pass. Any other
            // value falls back to an ordinal string compare.
            Version installedVersion;
            // For example "3" does not parse, because Version needs at least major and minor.
            // Ordinal compare puts it before "3.0", so it is rejected. A null version also
            // compares below "3.0" and is rejected.
            if (Version.TryParse(PBEnvironment.TorontoVersion, out installedVersion)
                ? installedVersion < new Version(3, 0)
                : 0 > String.Compare(PBEnvironment.TorontoVersion, "3.0", StringComparison.Ordinal))
            {
                PbMessageBox.ShowTorontoVersionErrorInfo(null);
                return false;
            }

            return true;
        }
    }
}
