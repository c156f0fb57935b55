/*
 * Backs the page where the user chooses between appending to the data already on the disc and
 * overwriting it. The two radio buttons forward the choice to the parent progress UI through
 * DiscSuperaddOrCover, and choosing overwrite also requests formatting through ToFormatDisc(true).
 * Appending is reported as soon as the page is built. The parent can lock both buttons or only the
 * overwrite one, and the page shows the system information icon once loaded.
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
    /// DiscExporterDiscSuperadd.xaml 的互動邏輯
    /// </summary>
    public partial class DiscExporterDiscSuperadd : Page
    {
        /// <summary>
        /// Parent that receives the append or overwrite choice; a null parent turns every handler
        /// into a no-op.
        /// </summary>
        private DiscExporterProgressUI m_discExporterProgUI = null;

        /// <summary>
        /// Appending is reported to the parent by default, matching the preselected choice.
        /// </summary>
        public DiscExporterDiscSuperadd(DiscExporterProgressUI discExporterProgMainUI)
        {
            InitializeComponent();

            m_discExporterProgUI = discExporterProgMainUI;
            // By default, Superadd will be setted 
            if (m_discExporterProgUI != null)
            {
                m_discExporterProgUI.DiscSuperaddOrCover(true);
            }
        }
        /// <summary>
        /// Locks both choices and grays every label, leaving whatever choice was last reported to
        /// the parent in place.
        /// </summary>
        public void SetSuperAddRbtDisable()
        {
            try
            {
                DiscSuperadd_SuperaddInfoRbtn.IsEnabled     = false;
                DiscSuperadd_CoverInfoRbtn.IsEnabled        = false;
                DiscSuperadd_SuperaddInfoATxt.Foreground    = System.Windows.Media.Brushes.Gray;
                DiscSuperadd_SuperaddInfoTxtBlk.Foreground  = System.Windows.Media.Brushes.Gray;
                DiscSuperadd_CoverInfoATxt.Foreground       = System.Windows.Media.Brushes.Gray;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Locks only the overwrite option, so appending stays selectable and the append button and
        /// its labels keep their normal look.
        /// </summary>
        public void SetEreaseRbtDisable()
        {
            try
            {
                DiscSuperadd_CoverInfoRbtn.IsEnabled    = false;
                DiscSuperadd_CoverInfoATxt.Foreground   = System.Windows.Media.Brushes.Gray;
            }
            catch
            {
            }
        }

        // Display image for disc Superadd page
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Information icon turned into a WPF image via a rewound PNG memory stream, as on
                // the other confirmation pages.
                Bitmap warningConfirmBmp    = SystemIcons.Information.ToBitmap();
                MemoryStream warningMS      = new MemoryStream();
                MemoryStream warningConfirmMS = new MemoryStream();

                warningConfirmBmp.Save(warningMS, System.Drawing.Imaging.ImageFormat.Png);
                warningMS.WriteTo(warningConfirmMS);
                warningConfirmMS.Position = 0;

                System.Windows.Media.Imaging.BitmapImage warningConfirmBmpImg = new System.Windows.Media.Imaging.BitmapImage();
                warningConfirmBmpImg.BeginInit();
                warningConfirmBmpImg.StreamSource   = warningConfirmMS;
                warningConfirmBmpImg.EndInit();
                DiscSuperadd_ConfirmImg.Source      = warningConfirmBmpImg;
            }
            catch
            {
            }
        }

        #region Disc Superadd Checkbox event
        // Disc Superadd and Format checked event
        private void OnDiscSuperaddRbtnChecked(object sender, EventArgs e)
        {
            try
            {
                if (m_discExporterProgUI != null)
                {
                    // Reports append only; ToFormatDisc is not called here, so a format request
                    // made by an earlier overwrite selection stays with the parent.
                    m_discExporterProgUI.DiscSuperaddOrCover(true);
                }
            }
            catch
            {
            }
        }

        // Disc Cover and Format checked event
        private void OnDiscCoverRtbnChecked(object sender, EventArgs e)
        {
            try
            {
                if (m_discExporterProgUI != null)
                {
                    // Overwrite is reported together with a format request, in this order; because
                    // the try surrounds both calls, an exception from the first skips the second.
                    m_discExporterProgUI.DiscSuperaddOrCover(false);
                    m_discExporterProgUI.ToFormatDisc(true);
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
