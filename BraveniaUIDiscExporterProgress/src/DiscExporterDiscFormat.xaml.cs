/*
 * Backs the page where the user confirms whether the disc should be formatted before export. The
 * page holds the parent progress UI and forwards the check box state to it through ToFormatDisc:
 * false when the page is built, then true or false as the box is checked or unchecked. It shows
 * the system information icon once loaded, and the parent can lock the check box and gray its
 * label.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;
using System.IO;

namespace Bravenia.UI.DiscExporterProgress
{
    /// <summary>
    /// DiscExporterDiscFormat.xaml 的互動邏輯
    /// </summary>
    public partial class DiscExporterDiscFormat : Page
    {
        /// <summary>
        /// Parent that receives the format choice; when it is null every handler skips the call and
        /// no choice is reported.
        /// </summary>
        private DiscExporterProgressUI m_discExporterProgUI = null;

        public DiscExporterDiscFormat(DiscExporterProgressUI discExporterProgMainUI)
        {
            InitializeComponent();

            m_discExporterProgUI = discExporterProgMainUI;
            
            // By default, disc will not be formatted
            if (m_discExporterProgUI != null)
            {
                // Reports false up front so the parent holds a "do not format" choice even if no
                // check box event ever fires.
                m_discExporterProgUI.ToFormatDisc(false);
            }
        }

        /// <summary>
        /// Only locks the check box and grays its label; the choice already reported to the parent
        /// is not touched, so a box that was checked before being disabled still requests
        /// formatting.
        /// </summary>
        public void SetDiscFormatCkBDisable()
        {
            try
            {
                // Disable to set disc format check box
                DiscFormat_FormatAndContinueInfoCkB.IsEnabled = false;
                DiscFormat_FormatAndContinueInfoATxt.Foreground = System.Windows.Media.Brushes.Gray;
            }
            catch
            {
            }
        }

        // Display image for disc format page
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Same conversion as the error page but with the information icon: PNG into one
                // memory stream, then copied into a second that feeds the BitmapImage.
                Bitmap warningConfirmBmp = SystemIcons.Information.ToBitmap();

                MemoryStream warningMS         = new MemoryStream();
                MemoryStream warningConfirmMS  = new MemoryStream();

                warningConfirmBmp.Save(warningMS, System.Drawing.Imaging.ImageFormat.Png);
                warningMS.WriteTo(warningConfirmMS);
                warningConfirmMS.Position = 0;

                System.Windows.Media.Imaging.BitmapImage warningConfirmBmpImg = new System.Windows.Media.Imaging.BitmapImage();
                warningConfirmBmpImg.BeginInit();
                // The copy is rewound to its start above, so BitmapImage reads the whole PNG.
                warningConfirmBmpImg.StreamSource = warningConfirmMS;
                warningConfirmBmpImg.EndInit();
                DiscFormat_ConfirmImg.Source = warningConfirmBmpImg;

            }
            catch
            {
            }
        }

        #region Disc format Confirm CheckBox event
        // Disc Format and continue information check box check event 
        private void OnDiscFormatCkBChecked(object sender, EventArgs e)
        {
            try
            {
                if (m_discExporterProgUI != null)
                {
                    // Each check and uncheck pushes the new state straight to the parent, so the
                    // last event received decides the value.
                    m_discExporterProgUI.ToFormatDisc(true);
                }
            }
            catch
            {
            }
        }

        // Disc Format and continue information check box unchecked event 
        private void OnDiscFormatCkBUnChecked(object sender, EventArgs e)
        {
            try
            {
                if (m_discExporterProgUI != null)
                {
                    m_discExporterProgUI.ToFormatDisc(false);
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
