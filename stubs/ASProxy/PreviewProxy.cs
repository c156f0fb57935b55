// Stand-in for the authoring server's disc menu preview (reached through the ASProxy library). It
// builds a plain menu from the authoring definition it is handed: a top menu holding a playlists
// folder with one playlist folder for each content list of the definition (DVD/HDMV:
// VideoContentList / StillContentList; BD-J: the ContentTray as one list), each playing its
// contents. The details of the top menu (and of the playlists folder) hold the playlist folders
// that its buttons lead to, each with its play command; a playlist is numbered by its matchingId
// where it has one. Every page shows the same plain menu picture (AuthoringServer/Menu.png, the
// page's size, which the pages' buttons are sized against); it renders none. Files are written
// in the server's work folder (the temporary folder when none was set):
//   PreviewDefinition.xml  <PreviewDefinition><MenuFolder id type visible selectable caption>...
//   PreviewDetail_<id>.xml <PreviewDetail><ContentTray/><PlayListData/><MenuFolder ...><Option>...
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace ASProxy
{
    public class PreviewProxy : IPreviewProxy
    {
        private const int TOP_MENU_ID = 1;
        private const int PLAYLISTS_ID = 2;
        private const int FIRST_PLAYLIST_ID = 3;

        private class Item
        {
            public int ContentId;
            public string Type;
            public string FilePath;
            public string InPoint = "0";
            public string OutPoint = "0";
        }

        private class List
        {
            public string Title;
            public string MatchingId;
            public bool IsStill;
            public string PlayTime;
            public readonly List<Item> Items = new List<Item>();
        }

        private readonly AuthoringServerProxy m_server;
        private readonly object m_lock = new object();
        private string m_discTitle;
        private List<List> m_lists;
        private int m_request;

        public PreviewProxy(AuthoringServerProxy server)
        {
            m_server = server;
        }

        public AuthoringServerResult SetContentsList(string authoringDefinitionFile)
        {
            if (string.IsNullOrEmpty(authoringDefinitionFile) || !File.Exists(authoringDefinitionFile))
            {
                return AuthoringServerResult.ERROR_FILE;
            }
            XElement root;
            try
            {
                root = XDocument.Load(authoringDefinitionFile).Root;
            }
            catch (Exception)
            {
                return AuthoringServerResult.ERROR_FILE;
            }
            List<List> lists = new List<List>();
            int contentId = 0;
            XElement contentList = root.Element("ContentList");
            if (contentList != null)
            {
                foreach (XElement listElement in contentList.Elements())
                {
                    List list = new List();
                    list.Title = (string)listElement.Attribute("Title") ?? string.Empty;
                    list.MatchingId = (string)listElement.Attribute("matchingId");
                    list.IsStill = listElement.Name.LocalName.StartsWith("Still", StringComparison.Ordinal);
                    XElement slideShow = listElement.Element("SlideShowInformation");
                    list.PlayTime = slideShow != null ? (string)slideShow.Attribute("play_time") : null;
                    foreach (XElement content in listElement.Elements().Where(e => e.Element("Source") != null))
                    {
                        Item item = new Item();
                        item.ContentId = ++contentId;
                        item.Type = list.IsStill ? "still" : "movie";
                        item.FilePath = (string)content.Element("Source").Attribute("FilePath") ?? string.Empty;
                        list.Items.Add(item);
                    }
                    lists.Add(list);
                }
            }
            XElement tray = root.Element("ContentTray");
            if (tray != null && tray.Elements("ContentDef").Any(e => (string)e.Attribute("type") != "audio"))
            {
                List list = new List();
                list.Title = (string)root.Element("DiscInformation")?.Attribute("Title") ?? string.Empty;
                foreach (XElement content in tray.Elements("ContentDef").Where(e => (string)e.Attribute("type") != "audio"))
                {
                    Item item = new Item();
                    item.ContentId = (int)content.Attribute("contentId");
                    item.Type = (string)content.Attribute("type");
                    item.FilePath = (string)content.Element("Source")?.Attribute("filePath") ?? string.Empty;
                    item.InPoint = (string)content.Attribute("inPointFrame") ?? "0";
                    item.OutPoint = (string)content.Attribute("outPointFrame") ?? "0";
                    list.Items.Add(item);
                }
                list.IsStill = list.Items.All(i => i.Type == "still");
                lists.Add(list);
            }
            lock (m_lock)
            {
                m_discTitle = (string)root.Element("DiscInformation")?.Attribute("Title") ?? string.Empty;
                m_lists = lists;
            }
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult GetPreviewDefinitionFile(ref string definitionFile)
        {
            lock (m_lock)
            {
                if (m_lists == null)
                {
                    return AuthoringServerResult.ERROR_OTHER;
                }
                XElement top = Folder(TOP_MENU_ID, "TopMenu", m_discTitle, true);
                XElement playlists = Folder(PLAYLISTS_ID, "PlayLists", "PlayLists", false);
                for (int i = 0; i < m_lists.Count; i++)
                {
                    playlists.Add(Folder(FIRST_PLAYLIST_ID + i, "PlayList", m_lists[i].Title, true, m_lists[i].MatchingId));
                }
                top.Add(playlists);
                definitionFile = Path.Combine(WorkFolder(), "PreviewDefinition.xml");
                new XDocument(new XElement("PreviewDefinition", top)).Save(definitionFile);
            }
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult GetDetailsFile(uint menuFolderID, ref string detailsFile)
        {
            lock (m_lock)
            {
                if (m_lists == null)
                {
                    return AuthoringServerResult.ERROR_OTHER;
                }
                XElement folder;
                if (menuFolderID == TOP_MENU_ID || menuFolderID == PLAYLISTS_ID)
                {
                    folder = menuFolderID == TOP_MENU_ID
                        ? Folder(TOP_MENU_ID, "TopMenu", m_discTitle, true)
                        : Folder(PLAYLISTS_ID, "PlayLists", "PlayLists", false);
                    XElement play = new XElement("Command", new XAttribute("type", "PlaybackAll"), new XAttribute("caption", "PlaybackAll"));
                    for (int i = 0; i < m_lists.Count; i++)
                    {
                        play.Add(PlayContents(i));
                    }
                    folder.Add(new XElement("Option", new XElement("SubOption", new XAttribute("caption", "Play"), play)));
                    XElement playlists = menuFolderID == TOP_MENU_ID ? Folder(PLAYLISTS_ID, "PlayLists", "PlayLists", false) : folder;
                    for (int i = 0; i < m_lists.Count; i++)
                    {
                        playlists.Add(PlayListFolder(i));
                    }
                    if (playlists != folder)
                    {
                        folder.Add(playlists);
                    }
                }
                else if (menuFolderID >= FIRST_PLAYLIST_ID && menuFolderID < FIRST_PLAYLIST_ID + m_lists.Count)
                {
                    folder = PlayListFolder((int)menuFolderID - FIRST_PLAYLIST_ID);
                }
                else
                {
                    return AuthoringServerResult.ERROR_OTHER;
                }
                folder.AddFirst(new XElement("Image", new XAttribute("filePath", m_server.GetMenuPicture())));
                XElement tray = new XElement("ContentTray");
                XElement playListData = new XElement("PlayListData");
                for (int i = 0; i < m_lists.Count; i++)
                {
                    XElement playList = new XElement("PlayList", new XAttribute("id", ListId(i)));
                    foreach (Item item in m_lists[i].Items)
                    {
                        tray.Add(new XElement("ContentDef",
                            new XAttribute("contentId", item.ContentId), new XAttribute("type", item.Type),
                            new XAttribute("inPointFrame", item.InPoint), new XAttribute("outPointFrame", item.OutPoint),
                            new XElement("Source", new XAttribute("filePath", item.FilePath))));
                        playList.Add(new XElement("Content",
                            new XAttribute("contentId", item.ContentId),
                            new XAttribute("inPointFrame", item.InPoint), new XAttribute("outPointFrame", item.OutPoint)));
                    }
                    playListData.Add(playList);
                }
                detailsFile = Path.Combine(WorkFolder(), "PreviewDetail_" + menuFolderID.ToString(CultureInfo.InvariantCulture) + ".xml");
                new XDocument(new XElement("PreviewDetail", tray, playListData, folder)).Save(detailsFile);
            }
            return AuthoringServerResult.ASR_OK;
        }

        /// <summary>
        /// Writes the details file on a worker thread and reports it through the callback
        /// (PreviewProgress, then AuthoringCompleted; PreviewFailed on an error; PreviewAborted
        /// when CancelGetDetailsFile came first).
        /// </summary>
        public AuthoringServerResult GetDetailsFileAsync(uint menuFolderID, IPreviewCallbackRef callback)
        {
            if (callback == null)
            {
                return AuthoringServerResult.ERROR_OTHER;
            }
            int request = Interlocked.Increment(ref m_request);
            ThreadPool.QueueUserWorkItem(delegate
            {
                string detailsFile = null;
                AuthoringServerResult result = GetDetailsFile(menuFolderID, ref detailsFile);
                if (request != Volatile.Read(ref m_request))
                {
                    callback.PreviewAborted();
                }
                else if (result != AuthoringServerResult.ASR_OK)
                {
                    callback.PreviewFailed(result);
                }
                else
                {
                    PreviewProgressInfo info = new PreviewProgressInfo();
                    info.previewDetailFilePath = detailsFile;
                    callback.PreviewProgress(info);
                    callback.AuthoringCompleted();
                }
            });
            return AuthoringServerResult.ASR_OK;
        }

        public AuthoringServerResult CancelGetDetailsFile()
        {
            Interlocked.Increment(ref m_request);
            return AuthoringServerResult.ASR_OK;
        }

        private XElement PlayContents(int listIndex)
        {
            return new XElement("PlayContents",
                new XAttribute("playlistId", ListId(listIndex)), new XAttribute("from", 0),
                new XAttribute("count", m_lists[listIndex].Items.Count));
        }

        private string ListId(int listIndex)
        {
            string matchingId = m_lists[listIndex].MatchingId;
            return string.IsNullOrEmpty(matchingId) ? (listIndex + 1).ToString(CultureInfo.InvariantCulture) : matchingId;
        }

        /// <summary>A playlist's folder with its play command (a slideshow for a list of pictures).</summary>
        private XElement PlayListFolder(int index)
        {
            List list = m_lists[index];
            XElement folder = Folder(FIRST_PLAYLIST_ID + index, "PlayList", list.Title, true, list.MatchingId);
            string type = list.IsStill ? "PlaybackSlideShow" : "PlaybackAll";
            XElement play = new XElement("Command", new XAttribute("type", type), new XAttribute("caption", type));
            if (list.IsStill && list.PlayTime != null)
            {
                play.Add(new XElement("SlideShowInformation", new XAttribute("playTime", list.PlayTime)));
            }
            play.Add(PlayContents(index));
            folder.Add(new XElement("Option", new XElement("SubOption", new XAttribute("caption", "Play"), play)));
            return folder;
        }

        private static XElement Folder(int id, string type, string caption, bool selectable, string matchingId = null)
        {
            XElement folder = new XElement("MenuFolder", new XAttribute("id", id), new XAttribute("type", type));
            if (!string.IsNullOrEmpty(matchingId))
            {
                folder.Add(new XAttribute("matchingId", matchingId));
            }
            folder.Add(new XAttribute("visible", "Yes"), new XAttribute("selectable", selectable ? "Yes" : "No"),
                new XAttribute("caption", caption ?? string.Empty));
            return folder;
        }

        private string WorkFolder()
        {
            string folder = m_server.GetWorkFolder();
            return string.IsNullOrEmpty(folder) || !Directory.Exists(folder) ? Path.GetTempPath() : folder;
        }
    }
}
