using System.Windows.Controls;

namespace Briradex.Export
{
    /// <summary>
    /// The page the file export progress dialog shows when the movie file is written.
    /// </summary>
    public partial class FileExportFinishedPage : Page
    {
        public FileExportFinishedPage()
        {
            this.InitializeComponent();
        }
    }
}
