/*
 * Holds one template's name, description, movie path, picture path and index for a list, and
 * builds the objects used to show it. The constructor loads the picture as a BitmapImage only when
 * the file exists, and always builds a Uri for the movie. Each item creates its own MediaPlayer.
 * TemplateItemRelease drops the player, the image and both Uris, after which TemplatePlayer,
 * TemplateImageSource and UriMovieFile return null. The name, description, paths and index are
 * kept.
 */
using System;
using System.IO;

using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows;


namespace Briradex.PoolBar.Area.TemplateView
{
    public class TemplateListItem
    {
        #region member

        private string          m_Name = string.Empty;
        private string          m_Description = string.Empty;
        private string          m_MovieFile = string.Empty;
        private string          m_PictureFile = string.Empty;
        /// <summary>
        /// Stays -1 only until the constructor assigns the given index.
        /// </summary>
        private int             m_TemplateIndex = -1;
        private ImageSource     m_TemplateImageSource = null;
        private Uri             m_UriPictureFile = null;

        /// <summary>
        /// Created with the item, so every item has a separate player until TemplateItemRelease
        /// clears it.
        /// </summary>
        private MediaPlayer     m_player = new MediaPlayer();

        private Uri     m_UriMovieFile = null;

        #endregion


        #region construct

        //! construct
        internal TemplateListItem(string name, string description, string movieFile, string pictureFile, int templateIndex)
        {
            m_Name = name;
            m_Description = description;
            m_MovieFile = movieFile;
            m_PictureFile = pictureFile;
            m_TemplateIndex = templateIndex;

            // When the picture is missing, TemplateImageSource stays null instead of an exception
            // being thrown.
            if (System.IO.File.Exists(pictureFile))
            {
                m_UriPictureFile = new Uri(m_PictureFile);
                m_TemplateImageSource = new BitmapImage(m_UriPictureFile);
            }

            // Built without checking that the file exists; the Uri constructor throws on null or
            // on a path that isn't an absolute URI.
            m_UriMovieFile = new Uri(movieFile);
        }

        #endregion

        #region member access

        //! template name
        public string TemplateName
        {
            get { return m_Name; }
        }

        //! template comment
        public string TemplateDescription
        {
            get { return m_Description; }
        }

        //! movie file
        public string MovieFile
        {
            get { return m_MovieFile; }
        }

        //! picture file
        public string PictureFile
        {
            get { return m_PictureFile; }
        }

        //! template index
        public int TemplateIndex
        {
            get { return m_TemplateIndex; }
        }

        //! player
        public MediaPlayer TemplatePlayer
        {
            get { return m_player; }
        }

        //! image
        public ImageSource TemplateImageSource
        {
            get { return m_TemplateImageSource; }
        }

        //! movie url
        public Uri UriMovieFile
        {
            get { return m_UriMovieFile; }
        }


        //! release resource
        public void TemplateItemRelease()
        {
            m_UriPictureFile = null;
            // From here on, callers get null from TemplatePlayer, so nothing should play from this
            // item after release.
            m_player = null;
            m_TemplateImageSource = null;
            m_UriMovieFile = null;
        }


        #endregion
    }
}
