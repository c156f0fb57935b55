/*
 * A modal yes/no/cancel dialog window with a check box, whose visible controls and button labels
 * depend on the DialogMode given through Mode. Set Mode before calling SetDialogContent or
 * SetButtonContent, because both switch on it. Each of the three buttons stores a
 * MessageBoxResult, allows closing and closes the window. OnClosing cancels any close until that
 * flag is set. After the window has closed, callers read EditMesBoxResult and EditMesBoxIsCheck.
 * The SetBtnContent and SetTitleAndMessage overloads fill the controls without looking at the
 * mode.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

using BB = System.Drawing.Bitmap;
using IF = System.Drawing.Imaging.ImageFormat;
namespace Bravenia.UI.Base
{
    /// <summary>
    /// Interaction logic for ContentEditMesBox.xaml
    /// </summary>
    public partial class ContentEditMesBox : Window
    {
        /// <summary>
        /// Unknown is the starting mode, and neither mode-based setter changes any control in it.
        /// Video and Videos affect only the button setup.
        /// </summary>
        public enum DialogMode
        {
            Picture,
            Pictures,
            Video,
            Videos,
            Unknown
        }

        public enum Result
        {
            Yes,
            No,
            Cancel,
            UnKnow
        }

        public enum WarningType
        {
            Warning,
            Error,
            Information
        }

        #region Field

        private WarningType warningType; // Error, Warning, Information
        /// <summary>
        /// This starts as Cancel and changes only through a button click or the EditMesBoxResult
        /// setter.
        /// </summary>
        public MessageBoxResult mesResult = MessageBoxResult.Cancel;

        private DialogMode _mode = DialogMode.Unknown;

        /// <summary>
        /// The check box state is copied here when the window closes, so it is still available
        /// after the window is gone.
        /// </summary>
        public bool m_IsCheck = false;
        /// <summary>
        /// When this is false, OnClosing blocks every attempt to close the window, including the
        /// title-bar close button.
        /// </summary>
        public bool m_IsCanClose = false;

        #endregion Field

        #region Constructor and ComponentInitialize

        public ContentEditMesBox()
        {           
            InitializeComponent();          
        }

        #endregion Constructor and ComponentInitialize

        #region Properties
       
        /// <summary>
        /// This property is write-only. It must be assigned before the mode-dependent setters run,
        /// or they see Unknown and do nothing.
        /// </summary>
        public DialogMode Mode
        {
            set
            {
                _mode = value;
            }
        }

            // label title

        public void SetDialogTitle(string title)
        {
            // Any exception from setting the title is swallowed, and the dialog keeps its previous
            // title.
            try
            {
                this.Title = title;
            }
            catch (Exception)
            {
            }
        }

        // label content
        public void SetDialogContent(string message, string strText, string strCheck, string strNote)
        {
            try
            {
                // Both handled modes do the same thing: they show the message and check-box text,
                // hide the text and note areas, and ignore strText and strNote. Other modes leave
                // the content as it is.
                switch (_mode)
                {
                    case DialogMode.Picture:
                    {
                        MesBoxContent.Text = message;
                        MesBoxText.Visibility = Visibility.Hidden;
                        CheckContent.Text = strCheck;
                        MesBoxNote.Visibility = Visibility.Hidden;
                        break;
                    }
                    case DialogMode.Pictures:
                    {
                        MesBoxContent.Text = message;
                        MesBoxText.Visibility = Visibility.Hidden;
                        CheckContent.Text = strCheck;
                        MesBoxNote.Visibility = Visibility.Hidden;
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public void SetButtonContent(string strBtnYes, string strBtnNo, string strBtnCancel)
        {
            try
            {
                // The single-item modes (Picture, Video) hide the cancel button. The plural modes
                // (Pictures, Videos) label it with strBtnCancel. Unknown changes nothing.
                switch (_mode)
                {
                    case DialogMode.Picture:
                        {
                            btnALLOK.Content = strBtnYes;
                            btnALLCancel.Content = strBtnNo;
                            btnCancel.Visibility = Visibility.Hidden;
                            break;
                        }
                    case DialogMode.Pictures:
                        {
                            btnALLOK.Content = strBtnYes;
                            btnALLCancel.Content = strBtnNo;
                            btnCancel.Content = strBtnCancel;
                            break;
                        }
                    case DialogMode.Video:
                        {
                            btnALLOK.Content = strBtnYes;
                            btnALLCancel.Content = strBtnNo;
                            btnCancel.Visibility = Visibility.Hidden;
                            break;
                        }
                    case DialogMode.Videos:
                        {
                            btnALLOK.Content = strBtnYes;
                            btnALLCancel.Content = strBtnNo;
                            btnCancel.Content = strBtnCancel;
                            break;
                        }
                }
            }
            catch (Exception)
            {
            }
        }
       
        public void SetWaringType(WarningType typeOfWarning)
        {
            this.warningType = typeOfWarning;

        }
        // Bitmap to BitmapImage
        public static BitmapImage GetBitmap(BB bmp)
        {
            // The bitmap is encoded as PNG into one stream, and that stream is copied into a
            // second one that the BitmapImage reads. A null bitmap returns null.
            if (bmp != null)
            {
                MemoryStream memmory = new MemoryStream();
                MemoryStream newMemory = new MemoryStream();
                bmp.Save(memmory, System.Drawing.Imaging.ImageFormat.Png);
                memmory.WriteTo(newMemory);
                // The stream is rewound so the image decodes from the first byte rather than from
                // the end of the copy.
                newMemory.Position = 0;

                BitmapImage bm = new BitmapImage();
                bm.BeginInit();
                bm.StreamSource = newMemory;
                bm.EndInit();

                return bm;
            }
            return null;
        }

        #endregion Properties

        #region Event Handler

        public MessageBoxResult EditMesBoxResult
        {
            get { return mesResult; }
            set { mesResult = value; }
        }

        public bool EditMesBoxIsCheck
        {
            get { return m_IsCheck; }
        }

        public bool IsCanClose
        {
            get { return m_IsCanClose; }
            set { m_IsCanClose = value; }
        }

        // 全て上書きする
        private void btnALLOK_Click(object sender, EventArgs e)
        {
            // Each button handler follows the same three steps: store the result, allow closing,
            // then close. The flag must be set before Close so OnClosing lets the close through.
            this.mesResult = MessageBoxResult.Yes;
            m_IsCanClose = true;
            this.Close();
        }

        // 全て上書きしない
        private void btnALLCancel_Click(object sender, EventArgs e)
        {
            this.mesResult = MessageBoxResult.No;
            m_IsCanClose = true;
            this.Close();
        }

         // 上書きをキャンセルする
        private void btnCance_Click(object sender, EventArgs e)
        {
            this.mesResult = MessageBoxResult.Cancel;
            m_IsCanClose = true;
            this.Close();
        }

        /// <summary>
        /// All three labels are set whatever the mode is. Hidden buttons stay hidden.
        /// </summary>
        public void SetBtnContent(string mesAllOK, string mesAllCancel, string mesCancel)
        {
            btnALLOK.Content = mesAllOK;
            btnALLCancel.Content = mesAllCancel;
            btnCancel.Content = mesCancel;
        }

        public void SetBtnContent(string mesAllOK, string mesAllCancel)
        {
            btnALLOK.Content = mesAllOK;
            btnALLCancel.Content = mesAllCancel;
        }

        public void SetTitleAndMessage(string title, string message, string strText, string strCheck, string strNote)
        {
            this.EditMesBoxWindow.Title = title;
            this.MesBoxContent.Text = message;
            this.CheckContent.Text = strCheck;
            this.MesBoxText.Text = strText;
            this.MesBoxNote.Text = strNote;
        }

        /// <summary>
        /// This overload has no strText. It hides the text area and the cancel button, which leaves
        /// a two-button dialog.
        /// </summary>
        public void SetTitleAndMessage(string title, string message, string strCheck, string strNote)
        {
            this.EditMesBoxWindow.Title = title;
            this.MesBoxContent.Text = message;
            this.MesBoxNote.Text = strNote;
            this.CheckContent.Text = strCheck;
            this.MesBoxText.Visibility = Visibility.Hidden;
            btnCancel.Visibility = Visibility.Hidden;
        }
        #endregion Event Handler

        #region Local Event Handler

        void OnClose(object sender, EventArgs e)
        {
            // This reads the check box at close, so EditMesBoxIsCheck reflects the state the user
            // left it in.
            m_IsCheck = ckbContent.IsChecked.Value;
        }

        void OnClosing(object sender, CancelEventArgs e)
        {
            // Closing is allowed only after a button handler, or the IsCanClose setter, has set
            // the flag. Otherwise the close request is cancelled.
            if (m_IsCanClose)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        #endregion Local Event Handler
    }
}
