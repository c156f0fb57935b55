/*
 * A WPF window that shows a warning icon, a message title and a list of failed-file entries, and
 * closes when OK is clicked. The constructor loads the window title from a string resource and
 * uses an empty title when the loader returns null. Callers can then override the titles and
 * supply the error list through properties before the window loads. OnLoaded copies those values
 * into the named controls, converts the system warning icon into a PNG-backed BitmapImage, and
 * binds the list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Bravenia.UI.ResourceLoad;
using System.Drawing;
using System.IO;
using System.Windows.Interop;
using System.Windows.Media.Effects;


namespace Bravenia.UI.MessageDialog
{
    /// <summary>
    /// ErrorListDialog.xaml DIC
    /// </summary>
    public partial class ErrorListDialog : Window
    {

        #region Members

        private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
        //DISC_COMMON_PROGRAM_NAME
        private const string START_MESSAGE = "start/devuser";
        private const string END_MESSAGE = "end/devuser";

        private List<FileErrorMessage> m_ErrorList;
        private Bitmap m_BmpSource;

        private string m_WindowTitle = string.Empty;
        private string m_MessageTitle = string.Empty;

        private StringLoader m_StringLoader;

        #endregion

        public ErrorListDialog()
        {
            this.InitializeComponent();
            this.m_StringLoader = new StringLoader();
            this.m_WindowTitle = this.m_StringLoader.GetString(ID_COMMON_PROGRAM_NAME);
            if (this.m_WindowTitle == null)
            {
                this.m_WindowTitle = string.Empty;
            }
        }


        #region EventHandler

        /// <summary>
        /// Title and message text are copied into the controls only here. Setting WindowTitle or
        /// MessageTitle after load has no visible effect, and replacing ErrorList after load leaves
        /// the old list bound.
        /// </summary>
        private void OnLoaded(object sender, EventArgs e)
        {
            this.Title = this.m_WindowTitle;
            this.txtFailed.Text = this.m_MessageTitle;

            //Set Icon
            this.m_BmpSource = SystemIcons.Warning.ToBitmap();
            if (this.m_BmpSource != null)
            {
                MemoryStream memStream = new MemoryStream();
                MemoryStream outStream = new MemoryStream();
                // The icon is encoded as PNG so that BitmapImage can decode it from a stream.
                // WriteTo copies the whole buffer regardless of memStream's current position.
                this.m_BmpSource.Save(memStream, System.Drawing.Imaging.ImageFormat.Png);
                memStream.WriteTo(outStream);
                outStream.Position = 0;

                BitmapImage bit = new BitmapImage();
                bit.BeginInit();
                // BitmapImage is given the copy, rewound to its start after WriteTo.
                bit.StreamSource = outStream;
                bit.EndInit();
                this.imgError.Source = bit;

            }

            // A null list is replaced so the ListBox shows an empty list. The new list is stored
            // in the field, so the ErrorList getter returns it from then on.
            if (this.m_ErrorList == null)
            {
                this.m_ErrorList = new List<FileErrorMessage>();
            }

            this.lstFailedFiles.ItemsSource = this.m_ErrorList;

        }

        private void OnClickOk(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        #endregion


        #region Property

        public System.Collections.Generic.List<FileErrorMessage> ErrorList
        {
            get
            {
                return this.m_ErrorList;
            }
            set
            {
                // Null is accepted here because OnLoaded substitutes an empty list.
                this.m_ErrorList = value;
            }
        }

        public string WindowTitle
        {
            get
            {
                return this.m_WindowTitle;
            }
            set
            {
                // Null is ignored and the previous value is kept, so the window Title and message
                // text are never set to null.
                if (value != null)
                {
                    this.m_WindowTitle = value;
                }
            }
        }

        public string MessageTitle
        {
            get
            {
                return this.m_MessageTitle;
            }
            set
            {
                if (value != null)
                {
                    this.m_MessageTitle = value;
                }
            }
        }

        #endregion

    }
}
