/*
 * Shows the system warning icon on the disc error page once the page has loaded, converting the
 * GDI+ bitmap into a WPF image through an in-memory PNG.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;
using System.IO;

namespace Bravenia.UI.DiscExporterProgress
{
    /// <summary>
    /// DiscExporterDiscError.xaml 的互動邏輯
    /// </summary>
    public partial class DiscExporterDiscError : Page
    {
        public DiscExporterDiscError()
        {
            InitializeComponent();
        }

        // Display Warning image in Disc Error Information
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Any exception during the conversion is swallowed, so the page still opens and the
            // image simply has no source.
            try
            {
                Bitmap warningConfirmBmp = SystemIcons.Warning.ToBitmap();

                MemoryStream warningMS = new MemoryStream();
                MemoryStream warningConfirmMS = new MemoryStream();

                // The PNG is written to one stream and copied into a second one, which must be
                // rewound to zero because WriteTo leaves it positioned at its end.
                warningConfirmBmp.Save(warningMS, System.Drawing.Imaging.ImageFormat.Png);
                warningMS.WriteTo(warningConfirmMS);
                warningConfirmMS.Position = 0;

                System.Windows.Media.Imaging.BitmapImage warningConfirmBmpImg = new System.Windows.Media.Imaging.BitmapImage();
                warningConfirmBmpImg.BeginInit();
                warningConfirmBmpImg.StreamSource = warningConfirmMS;
                warningConfirmBmpImg.EndInit();
                DiscError_WarningImg.Source = warningConfirmBmpImg;

            }
            catch
            {
            }
        }
    }
}
