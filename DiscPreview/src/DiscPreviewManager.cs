/*
 * Builds the disc-menu preview from files the authoring server writes. StartPreviewReady must
 * succeed first: it sends the project's preview file, then fetches and stores the definition file
 * and the top menu's details file. GetDiscPreviewTreeData and the string overload of
 * GetCurrentNodeInfoAsync read those stored paths. Details of other folders are fetched with
 * GetCurrentNodeInfo, synchronously, or through the server's async request and a callback. The
 * reader's MenuFolder, Command and PlayContents objects become the preview's DiscPreview types and
 * the page editors' Parts, with content IDs resolved through the content tray. Failures come back
 * through the ref errCode and errType arguments rather than exceptions.
 */
using System;
using System.Collections.ObjectModel;
using ASProxy;
using Bravenia.Logic.ProjectManagement;
using Bravenia.Utility;

namespace Bravenia.Logic.DiscPreview
{
    /// <summary>
    /// The disc menu preview over the authoring server: the project is written as a preview file
    /// (ProjectConverter.MakePreviewFile) and handed to the server, which describes the disc menu
    /// in a definition file (the menu tree) and a details file per menu folder (the contents and
    /// the folder's play commands). Both are read with XmlFileReader.ReadPreviewXMLFile and turned
    /// into the preview's tree, play menus and play lists.
    /// </summary>
    public class DiscPreviewManager : IDiscPreview
    {
        /// <summary>
        /// Compared with MenuFolder.type by ordinal equality. STILL alone is compared ignoring
        /// case, against a content definition's type.
        /// </summary>
        private const string ONLINE_PLAYLISTS = "OnlinePlayLists";
        private const string CALENDER_LIST = "PartOfYearLists";
        private const string MAP_VIEW = "MapView";
        private const string STILL = "still";
        private const string TOP_MENU = "TopMenu";
        private const string PLAYLIST = "PlayList";
        /// <summary>
        /// The page size in which MakeParts lays out the buttons.
        /// </summary>
        private const int PAGE_WIDTH = 720;
        private const int PAGE_HEIGHT = 480;

        private readonly IProjectManager m_projectManager;
        private IAuthoringServerProxy m_authoringServer;
        /// <summary>
        /// Both paths stay null until StartPreviewReady succeeds and are replaced only by a later
        /// success.
        /// </summary>
        private string m_definitionFile;
        private string m_detailFile;

        public DiscPreviewManager(IProjectManager projectManager)
        {
            m_projectManager = projectManager;
        }

        public void SetAuthoringServerInterface(IAuthoringServerProxy authoringServer)
        {
            m_authoringServer = authoringServer;
        }

        private IPreviewProxy Server
        {
            // The preview interface is fetched from the proxy on each use; null when no proxy is
            // set.
            get { return m_authoringServer == null ? null : m_authoringServer.GetPreviewInterface(); }
        }

        public void SetContentsList(ref uint errCode, ref DiscPreviewErrorType errType, XMLFILETYPE fileType)
        {
            if (Server == null)
            {
                errType = DiscPreviewErrorType.ConnectError;
                return;
            }
            ProjectConverter converter = new ProjectConverter();
            converter.SetProjectData(m_projectManager.GetProjectData());
            string previewFile = null;
            if (!converter.MakePreviewFile(ref previewFile) || string.IsNullOrEmpty(previewFile))
            {
                errType = DiscPreviewErrorType.FileAccessError;
                return;
            }
            // errCode is written only for the server's own failure; the earlier failures set
            // errType alone.
            AuthoringServerResult result = Server.SetContentsList(previewFile);
            if (result != AuthoringServerResult.ASR_OK)
            {
                errCode = (uint)result;
                errType = DiscPreviewErrorType.DiscPreviewErrType_AuthoringServerError;
                return;
            }
            errType = DiscPreviewErrorType.NoError;
        }

        public bool StartPreviewReady(ref uint errCode, ref DiscPreviewErrorType errType)
        {
            SetContentsList(ref errCode, ref errType, XMLFILETYPE.PROJECT);
            if (errType != DiscPreviewErrorType.NoError)
            {
                return false;
            }
            string definitionFile = null;
            // The definition file is fetched first, because the top menu's ID is read from it.
            AuthoringServerResult result = Server.GetPreviewDefinitionFile(ref definitionFile);
            string detailFile = null;
            if (result == AuthoringServerResult.ASR_OK)
            {
                // TopMenuID takes the first menu folder of the definition file, or 0 when it can't
                // be read. A failure of either call reports ConnectError with the server's code.
                result = Server.GetDetailsFile(TopMenuID(definitionFile), ref detailFile);
            }
            if (result != AuthoringServerResult.ASR_OK)
            {
                errCode = (uint)result;
                errType = DiscPreviewErrorType.ConnectError;
                return false;
            }
            // Stored only when both calls succeed, so a failed retry keeps the earlier pair.
            m_definitionFile = definitionFile;
            m_detailFile = detailFile;
            return true;
        }

        /// <summary>
        /// The menu tree: the menu folders of the details and definition files under RootMenu, a
        /// folder given in both once (as the definition file holds it, with its subfolders).
        /// Null when the files can't be read.
        /// </summary>
        public DiscPreviewTreeData GetDiscPreviewTreeData()
        {
            PreviewDefinition preview = new XmlFileReader().ReadPreviewXMLFile(m_detailFile, m_definitionFile);
            if (preview == null)
            {
                return null;
            }
            DiscPreviewTreeData data = new DiscPreviewTreeData();
            data.RootMenu.MenuFolderList = new ObservableCollection<DiscPreviewMenuFolder>();
            foreach (MenuFolder folder in preview.menuFolderList)
            {
                DiscPreviewMenuFolder converted = ToMenuFolder(folder);
                // An earlier folder with the same ID is removed and the new one appended, so the
                // last one read wins and moves to the end: IDs 1, 2, 1 give 2, 1.
                for (int i = 0; i < data.RootMenu.MenuFolderList.Count; i++)
                {
                    if (data.RootMenu.MenuFolderList[i].MenuFolderID == converted.MenuFolderID)
                    {
                        data.RootMenu.MenuFolderList.RemoveAt(i);
                        break;
                    }
                }
                data.RootMenu.MenuFolderList.Add(converted);
            }
            return data;
        }

        public ObservableCollection<DiscPreviewSubOption> GetCurrentNodeInfo(uint menuFolderID, ref string imagePath, ref uint errCode,
            ref DiscPreviewErrorType errType, ref Parts parts, DISCTYPE discType)
        {
            if (Server == null)
            {
                errType = DiscPreviewErrorType.ConnectError;
                return null;
            }
            string detailFile = null;
            AuthoringServerResult result = Server.GetDetailsFile(menuFolderID, ref detailFile);
            if (result != AuthoringServerResult.ASR_OK)
            {
                errCode = (uint)result;
                errType = DiscPreviewErrorType.DiscPreviewErrType_AuthoringServerError;
                return null;
            }
            // The synchronous path reuses the string overload. A null from it means the details
            // file couldn't be read, which becomes FileAccessError with errCode left unchanged.
            ObservableCollection<DiscPreviewSubOption> options = GetCurrentNodeInfoAsync(detailFile, ref imagePath, ref parts);
            errType = options == null ? DiscPreviewErrorType.FileAccessError : DiscPreviewErrorType.NoError;
            return options;
        }

        public void GetCurrentNodeInfoAsync(uint menuFolderID, ref uint errCode, ref DiscPreviewErrorType errType, IPreviewCallbackRef callback)
        {
            if (Server == null)
            {
                errType = DiscPreviewErrorType.ConnectError;
                return;
            }
            AuthoringServerResult result = Server.GetDetailsFileAsync(menuFolderID, callback);
            if (result != AuthoringServerResult.ASR_OK)
            {
                errCode = (uint)result;
                errType = DiscPreviewErrorType.ConnectError;
                return;
            }
            // Success here means only that the server accepted the request; the details arrive
            // later through the callback.
            errType = DiscPreviewErrorType.Success;
        }

        /// <summary>
        /// The play menu of the menu folder that a details file describes, with its menu picture
        /// and its buttons (MakeParts); null when the file can't be read.
        /// </summary>
        public ObservableCollection<DiscPreviewSubOption> GetCurrentNodeInfoAsync(string detailFile, ref string imagePath, ref Parts parts)
        {
            PreviewDefinition preview = new XmlFileReader().ReadPreviewXMLFile(detailFile, m_definitionFile);
            if (preview == null || preview.menuFolderList.Count == 0)
            {
                return null;
            }
            // Only the first folder of the details file is taken as the page.
            MenuFolder node = preview.menuFolderList[0];
            imagePath = (node.image != null && node.image.path != null) ? node.image.path : string.Empty;
            // Parts are built before the option check, so a page without an option still gets its
            // buttons.
            parts = MakeParts(node, preview);
            ObservableCollection<DiscPreviewSubOption> options = new ObservableCollection<DiscPreviewSubOption>();
            if (node.option == null)
            {
                return options;
            }
            if (node.option.subOption != null)
            {
                // Each sub option becomes one entry holding all its commands. The option's loose
                // commands follow, one entry each, captioned by the command.
                foreach (SubOption subOption in node.option.subOption)
                {
                    DiscPreviewSubOption converted = new DiscPreviewSubOption();
                    converted.Captions = subOption.caption ?? string.Empty;
                    converted.CommandList = new ObservableCollection<DiscPreviewCommand>();
                    foreach (Command command in subOption.comList)
                    {
                        converted.CommandList.Add(ToCommand(command, preview));
                    }
                    options.Add(converted);
                }
            }
            if (node.option.comList != null)
            {
                foreach (Command command in node.option.comList)
                {
                    DiscPreviewSubOption converted = new DiscPreviewSubOption();
                    converted.Captions = command.caption ?? string.Empty;
                    converted.CommandList = new ObservableCollection<DiscPreviewCommand> { ToCommand(command, preview) };
                    options.Add(converted);
                }
            }
            return options;
        }

        public void CancelGetDetailsFileAsyc(ref uint errCode, ref DiscPreviewErrorType errType)
        {
            if (Server == null)
            {
                errType = DiscPreviewErrorType.ConnectError;
                return;
            }
            // errCode receives the server's result even on success.
            AuthoringServerResult result = Server.CancelGetDetailsFile();
            errCode = (uint)result;
            errType = result == AuthoringServerResult.ASR_OK ? DiscPreviewErrorType.NoError : DiscPreviewErrorType.ConnectError;
        }

        /// <summary>
        /// The buttons of a menu page as the preview pages lay them out: a root part over the page
        /// and one part per button, each on a row of its own (the details file gives no layout).
        /// The disc title on a top menu; then for each playlist folder of the page (the page's own,
        /// or those under it) its title box where it names a playlist of the project, its link
        /// where it is another page, and its play button, which holds the thumbnail edit of the
        /// first chapter where the playlist has a movie with chapters.
        /// </summary>
        private Parts MakeParts(MenuFolder node, PreviewDefinition preview)
        {
            Parts root = Part();
            // The root spans the full 720x480 page. Left is never set by Rect, so every part
            // starts at the page's left edge.
            root.rect = Rect(0, PAGE_WIDTH, PAGE_HEIGHT);
            root.partsList = new Collection<Parts>();
            if (node.type == TOP_MENU)
            {
                Parts discTitle = Part();
                discTitle.commandData.discTitleEditCommand = new DiscTitleEditCommand();
                discTitle.commandData.discTitleEditCommand.enable = true;
                root.partsList.Add(discTitle);
            }
            // Collected depth-first, so buttons follow the order of the folders in the details
            // file.
            Collection<MenuFolder> playlists = new Collection<MenuFolder>();
            PlayListsOf(node, playlists);
            foreach (MenuFolder playlist in playlists)
            {
                // A matchid above 0 ties the folder to a project playlist; other folders get no
                // title box.
                if (playlist.matchid > 0)
                {
                    Parts title = Part();
                    title.commandData.titleEditCommand = new TitleEditCommand();
                    title.commandData.titleEditCommand.matchingId = playlist.matchid;
                    title.commandData.titleEditCommand.currentValue = playlist.caption;
                    root.partsList.Add(title);
                }
                // A link is added only for playlist folders under the page, not when the page is
                // itself the playlist.
                if (playlist != node)
                {
                    Parts link = Part();
                    link.commandData.transitCommand = new TransitCommand();
                    link.commandData.transitCommand.linkedMenuFolderID = playlist.id;
                    root.partsList.Add(link);
                }
                // The first command of the first sub option that has any; without one the folder
                // gets no play button.
                Command command = FirstCommand(playlist.option);
                if (command != null)
                {
                    Parts play = Part();
                    play.commandData.playCommand = ToPlayCommand(command, preview);
                    // Looked up in the project, not the preview files, by the folder's matchid.
                    Bravenia.Model.Chapter chapter = FirstChapter(playlist.matchid);
                    if (chapter != null)
                    {
                        Parts thumbnail = Part();
                        thumbnail.commandData.thumbnailEditCommand = new ThumbnailEditCommand();
                        thumbnail.commandData.thumbnailEditCommand.matchingId = chapter.ID;
                        play.partsList = new Collection<Parts> { thumbnail };
                    }
                    root.partsList.Add(play);
                }
            }
            for (int i = 0; i < root.partsList.Count; i++)
            {
                // Equal bands by integer division: 3 parts give 0-160, 160-320 and 320-480, and 7
                // parts give bands of 68 or 69 pixels.
                int top = PAGE_HEIGHT * i / root.partsList.Count;
                int bottom = PAGE_HEIGHT * (i + 1) / root.partsList.Count;
                root.partsList[i].rect = Rect(top, PAGE_WIDTH, bottom);
                if (root.partsList[i].partsList != null)
                {
                    // Only play parts get a child list, holding just the thumbnail, which shares
                    // the band at a quarter width (180).
                    root.partsList[i].partsList[0].rect = Rect(top, PAGE_WIDTH / 4, bottom);
                }
            }
            return root;
        }

        private static Parts Part()
        {
            Parts part = new Parts();
            part.commandData = new CommandData();
            return part;
        }

        private static Rects Rect(int top, int right, int bottom)
        {
            Rects rect = new Rects();
            rect.top = top;
            rect.right = right;
            rect.bottom = bottom;
            return rect;
        }

        private static void PlayListsOf(MenuFolder folder, Collection<MenuFolder> playlists)
        {
            // Recursion stops at a PlayList folder; folders inside it are not searched.
            if (folder.type == PLAYLIST)
            {
                playlists.Add(folder);
                return;
            }
            foreach (MenuFolder child in folder.menuFolderList)
            {
                PlayListsOf(child, playlists);
            }
        }

        private static Command FirstCommand(Option option)
        {
            if (option != null)
            {
                // Only sub options are searched; commands directly on the option are not
                // considered here.
                foreach (SubOption subOption in option.subOption)
                {
                    if (subOption.comList.Count > 0)
                    {
                        return subOption.comList[0];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// A play command as a play button plays it: each play contents with the contents it
        /// names, from its first one, and the slideshow's music with its files.
        /// </summary>
        private static PlayCommand ToPlayCommand(Command command, PreviewDefinition preview)
        {
            // The reader's own objects are filled in place, and the returned PlayCommand shares
            // these lists rather than copies.
            foreach (Bravenia.Utility.PlayContents playContents in command.playContents)
            {
                playContents.partsContenDef = ContentsOf(playContents.playlistId, command.type, preview);
                playContents.start = playContents.from;
            }
            // Music paths are written into the slideshow's own Audio objects, which the
            // PlayCommand also shares.
            if (command.slideShow != null && command.slideShow.audioList != null)
            {
                foreach (Audio audio in command.slideShow.audioList)
                {
                    audio.ContentPath = AudioPath(audio, preview);
                }
            }
            PlayCommand play = new PlayCommand();
            play.caption = command.caption;
            play.type = command.type;
            play.slideShow = command.slideShow;
            play.playContents = command.playContents;
            play.enable = command.enable;
            return play;
        }

        /// <summary>
        /// The first chapter of the first movie with chapters in the project's playlist of the ID
        /// (the chapter editor is opened on a chapter); null when there is none.
        /// </summary>
        private Bravenia.Model.Chapter FirstChapter(int playlistID)
        {
            Collection<Bravenia.Model.PlaylistData> playlists = new Collection<Bravenia.Model.PlaylistData>();
            // All playlists of the project are gathered, and those whose PlaylistID differs are
            // skipped.
            m_projectManager.GetProjectData().GetContentsModel().GetPlaylistData(playlists);
            foreach (Bravenia.Model.PlaylistData playlist in playlists)
            {
                if (playlist.PlaylistID != playlistID)
                {
                    continue;
                }
                foreach (Bravenia.Model.MediaFileProperty file in playlist.ContentsData)
                {
                    // The first video file, in playlist order, that has at least one chapter gives
                    // the chapter; stills and chapterless movies are passed over.
                    if (file.Type == Bravenia.Model.FileType.VIDEO && file.ChapterList.Count > 0)
                    {
                        return file.ChapterList[0];
                    }
                }
            }
            return null;
        }

        private static uint TopMenuID(string definitionFile)
        {
            PreviewDefinition definition = new XmlFileReader().ReadXmlFile(definitionFile);
            // 0 when the file can't be read or lists no folder; otherwise the first folder's id as
            // uint.
            return (definition != null && definition.menuFolderList != null && definition.menuFolderList.Count > 0)
                ? (uint)definition.menuFolderList[0].id : 0;
        }

        private static DiscPreviewMenuFolder ToMenuFolder(MenuFolder folder)
        {
            DiscPreviewMenuFolder converted = new DiscPreviewMenuFolder();
            converted.MenuFolderID = folder.id;
            converted.MenuFolderType = folder.type ?? string.Empty;
            converted.MenuFolderCaption = folder.caption ?? string.Empty;
            converted.MenuFolderVisible = folder.visible;
            converted.SelectTable = folder.selectable;
            converted.MenuFolderList = new ObservableCollection<DiscPreviewMenuFolder>();
            if (folder.menuFolderList != null)
            {
                foreach (MenuFolder child in folder.menuFolderList)
                {
                    // Children of the three special types go to their own lists, made on first use
                    // and so left null when none occur; all other children go to MenuFolderList.
                    // Each child's subtree is converted recursively.
                    if (child.type == ONLINE_PLAYLISTS)
                    {
                        if (converted.OnlinePlayListsList == null)
                        {
                            converted.OnlinePlayListsList = new ObservableCollection<DiscPreviewMenuFolder>();
                        }
                        converted.OnlinePlayListsList.Add(ToMenuFolder(child));
                    }
                    else if (child.type == CALENDER_LIST)
                    {
                        if (converted.CalenderList == null)
                        {
                            converted.CalenderList = new ObservableCollection<DiscPreviewMenuFolder>();
                        }
                        converted.CalenderList.Add(ToMenuFolder(child));
                    }
                    else if (child.type == MAP_VIEW)
                    {
                        if (converted.MapViewList == null)
                        {
                            converted.MapViewList = new ObservableCollection<DiscPreviewMenuFolder>();
                        }
                        converted.MapViewList.Add(ToMenuFolder(child));
                    }
                    else
                    {
                        converted.MenuFolderList.Add(ToMenuFolder(child));
                    }
                }
            }
            return converted;
        }

        private static DiscPreviewCommand ToCommand(Command command, PreviewDefinition preview)
        {
            DiscPreviewCommand converted = new DiscPreviewCommand();
            converted.CommandCaption = command.caption ?? string.Empty;
            converted.CommandType = command.type ?? string.Empty;
            converted.PlayContentsList = new ObservableCollection<PlayContents>();
            if (command.playContents != null)
            {
                foreach (Bravenia.Utility.PlayContents playContents in command.playContents)
                {
                    // Unlike ToPlayCommand, new objects are built here and the reader's are left
                    // unchanged. StartPoint begins at From.
                    PlayContents converting = new PlayContents();
                    converting.ContentDef = ContentsOf(playContents.playlistId, command.type, preview);
                    converting.From = playContents.from;
                    converting.Count = playContents.count;
                    converting.StartPoint = playContents.from;
                    converted.PlayContentsList.Add(converting);
                }
            }
            if (command.slideShow != null)
            {
                DiscPreviewSliderShow slideShow = new DiscPreviewSliderShow();
                slideShow.PlayTime = command.slideShow.playTime;
                if (command.slideShow.audioList != null)
                {
                    foreach (Audio audio in command.slideShow.audioList)
                    {
                        DiscPreviewAudio converting = new DiscPreviewAudio();
                        converting.ContentPath = AudioPath(audio, preview);
                        slideShow.AudioList.Add(converting);
                    }
                }
                converted.SliderShowInfo = slideShow;
            }
            return converted;
        }

        /// <summary>
        /// The contents of a playlist, in its order, as the menu's content definitions.
        /// </summary>
        private static ObservableCollection<PartsContenDef> ContentsOf(int playlistId, string commandType, PreviewDefinition preview)
        {
            ObservableCollection<PartsContenDef> contents = new ObservableCollection<PartsContenDef>();
            // Gives an empty list rather than null when the menu has no playlists.
            if (preview.playListData == null || preview.playListData.playList == null)
            {
                return contents;
            }
            foreach (PlayList playList in preview.playListData.playList)
            {
                // Every playlist entry with the ID contributes its contents, in file order.
                if (playList.id != playlistId || playList.contentList == null)
                {
                    continue;
                }
                foreach (Content content in playList.contentList)
                {
                    // Contents whose ID has no definition in the content tray are skipped.
                    ContentsDef contentDef = FindContent(content.contentID, preview);
                    if (contentDef == null)
                    {
                        continue;
                    }
                    PartsContenDef converted;
                    // Only a "still" type, in any case, makes a still. Any other type, or none, is
                    // treated as a movie with its chapters.
                    if (string.Equals(contentDef.type, STILL, StringComparison.OrdinalIgnoreCase))
                    {
                        converted = new PartsContenDefStill();
                        converted.ContenType = "Still";
                    }
                    else
                    {
                        PartsContenDefMovie movie = new PartsContenDefMovie();
                        if (contentDef.chapterList != null && contentDef.chapterList.list != null)
                        {
                            foreach (Bravenia.Utility.Chapter chapter in contentDef.chapterList.list)
                            {
                                movie.AddChapter(chapter.startFrame, chapter.matchingId, chapter.thumbnailFrame);
                            }
                        }
                        converted = movie;
                        converted.ContenType = "Movie";
                    }
                    // IDs and frames are cast to uint for the preview's types.
                    converted.ContentID = (uint)contentDef.contentID;
                    converted.InPointFrame = (uint)content.inPointFrame;
                    converted.OutPointFrame = (uint)content.outPointFrame;
                    converted.SourcePath = contentDef.source != null ? contentDef.source.filePath : string.Empty;
                    converted.ResidePlayListID = playlistId;
                    converted.CommandType = commandType;
                    contents.Add(converted);
                }
            }
            return contents;
        }

        /// <summary>The file of a slideshow's music; empty when the menu names none.</summary>
        private static string AudioPath(Audio audio, PreviewDefinition preview)
        {
            ContentsDef content = FindContent(audio.contentID, preview);
            return (content != null && content.source != null) ? content.source.filePath : string.Empty;
        }

        private static ContentsDef FindContent(int contentID, PreviewDefinition preview)
        {
            if (preview.contentTray == null || preview.contentTray.contensDef == null)
            {
                return null;
            }
            // The first definition with the ID is returned; null when the tray is absent or holds
            // no match.
            foreach (ContentsDef contentDef in preview.contentTray.contensDef)
            {
                if (contentDef.contentID == contentID)
                {
                    return contentDef;
                }
            }
            return null;
        }
    }
}
