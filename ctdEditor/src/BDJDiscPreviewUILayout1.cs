/*
 * Shows a preview image file in the preview area and switches that area from its placeholder to
 * the image. Every failure returns false instead of throwing. BDJDisPlayDiscAreaImage calls it and
 * makes the area visible again only on success. The two help methods show the untaken-album error
 * or a help page through the resource string loader and swallow any exception.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Bravenia.Logic.DiscPreview;
using Temujin.Model;

namespace Bravenia.UI.Base
{
    public partial class BDJDiscPreviewPage
    {
        #region Image_display_and_visible
        /// <summary>
        /// Shows the preview image at its native size, as read by ImageEditor. OnLoad caching
        /// decodes during EndInit, so the file stream can be closed straight away without locking
        /// the file. DoEvents pumps messages so the image is painted before the caller goes on.
        /// </summary>
        private bool BDJPreViewAreaShowIamge(string str)
        {
            // A null or empty path returns false, so the caller leaves the area as it was.
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }

            try
            {
                System.IO.FileInfo myFile = new System.IO.FileInfo(str);
                if (myFile.Exists == true)
                {
                    edit = new ImageEditor();
                    // Only a file that ImageEditor can open goes on to be decoded. Otherwise the
                    // method returns false.
                    bool isOk = edit.OpenFile(str);
                    if (isOk == true)
                    {
                        try
                        {
                            int width = 0;
                            int height = 0;
                            // The decode size is set to the dimensions reported by ImageEditor, so
                            // the bitmap is decoded at that size.
                            edit.GetDimension(ref width, ref height);
                            BitmapImage img = new BitmapImage();
                            img.BeginInit();
                            img.CacheOption = BitmapCacheOption.OnLoad;
                            img.DecodePixelHeight = height;
                            img.DecodePixelWidth = width;
                            // FileShare.Read lets other readers open the same file while it is
                            // being decoded.
                            System.IO.FileStream stream = System.IO.File.Open(str, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                            img.StreamSource = stream;
                            img.EndInit();
                            stream.Close();
                            currentImage.Source = img;

                            BDJDisPlayImageVisibility();
                                                       
                            System.Windows.Forms.Application.DoEvents();
                            return true;
                        }
                        catch
                        {
                            // A decode or stream failure returns false and leaves currentImage
                            // holding its previous source.
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
        #region topMenu_help
        private void OnlineUntakenOnlineAlbum()
        {
            try
            {
                // Before the first Loaded the loader is null, and no error box is shown.
                if (m_ResourceStringLoader != null)
                {
                    MessageBox.Show(m_ResourceStringLoader.GetString(ONLINE_ALBUM_ERROR_UnTaken_2), m_ResourceStringLoader.GetString(ID_COMMON_PROGRAM_NAME), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch
            {
            }
        }

        private void BDJHelp(string helpID)
        {
            try
            {
                if (m_ResourceStringLoader != null)
                {
                    m_ResourceStringLoader.ShowHelpDocument(helpID);
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
