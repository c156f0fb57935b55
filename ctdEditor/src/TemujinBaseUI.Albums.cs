using System.Collections;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    public partial class TemujinBaseUI
    {
        /// <summary>
        /// The web albums of an opened project are read again from their services, with the
        /// album progress window up while they are (the first album's name in it). The project's
        /// album list is handed to the service first so it knows which albums are in use. An
        /// album whose service cannot be used keeps the pictures the project named.
        /// </summary>
        private void ShowAlbumProgress(ArrayList albumList, string firstAlbumName, bool isFromProject)
        {
            if (albumList == null || albumList.Count == 0)
            {
                return;
            }
            OnlineServiceProxy proxy = OnlineServiceProxy.GetInstance();
            ArrayList albumIds = new ArrayList();
            ArrayList readable = new ArrayList();
            foreach (object item in albumList)
            {
                AlbumInfoInProject album = item as AlbumInfoInProject;
                if (album == null)
                {
                    continue;
                }
                albumIds.Add(album.AlbumID);
                if (proxy.GetService(album.Type))
                {
                    readable.Add(album);
                }
            }
            if (isFromProject)
            {
                proxy.UpdateAlbumlistInProejct(albumIds);
            }
            if (readable.Count == 0)
            {
                return;
            }

            OnlineAlbumProgressUI progress = new OnlineAlbumProgressUI();
            progress.AlbumName = firstAlbumName;
            progress.Owner = this.MainWindow;
            progress.Show();
            try
            {
                foreach (AlbumInfoInProject album in readable)
                {
                    progress.AlbumName = album.AlbumName;
                    proxy.RefreshAlbumContent(album.AlbumID, album.Type);
                }
            }
            finally
            {
                progress.Close();
            }
        }
    }
}
