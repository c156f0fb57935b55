/*
 * Turns a play command's options into a flat media playlist and raises the Navigated event so a
 * player screen can show it, or opens a help page or an error box for play types that are not
 * played. Process sends live previews down the Blu-ray path and every other preview type down the
 * DVD path; on the Blu-ray path, an online still in the first content definition switches to the
 * online album handling. Both disc paths run the same pipeline: each PlayContents entry's
 * definitions are filtered by command name, turned into MediaFileProperty items, sliced by from,
 * start and count, flattened into one list, and handed to a call-playlist method that wraps the
 * list for the list or slideshow player. The start indexes stored while slicing for PlaybackAll
 * are state shared by the slicing step and the call-playlist step. Slicing must therefore run
 * before navigation, and the indexes are cleared once navigation is raised.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Bravenia.UI.Play;
using System.Collections;
using System.Windows;

using Bravenia.Utility;
using Temujin.Model;
using Bravenia.UI.Base;
using Bravenia.UI.ResourceLoad;
using Bravenia.Model;
using Chapter = Bravenia.Model.Chapter;

namespace Bravenia.UI.Base.PreviewInlineEdit
{
    /// <summary>
    /// CommandProcesserクラスを継承したTemujin.UI.Base.PreviewInlineEdit.PlayCommandProcesser
    /// コマンド情報からPlay画面を表示するための
    /// 再生リストを作成するクラス
    /// </summary>
    internal class PlayCommandProcesser : CommandProcesser, IDiscPreviewNavigate
    {
        #region 定数
        /// <summary>
        /// Help IDs are passed as strings to ShowHelpDocument; both online album orderings share
        /// the same help ID.
        /// </summary>
        private const string HELP_MAIN_ID_PLAY_MIX = "016";
        /// <summary>
        /// Opened by ProcessBDJ for PlaybackDigest, while the mix ID above is opened for
        /// PlaybackSynchronized, so neither of these play types builds a playlist on the Blu-ray
        /// path.
        /// </summary>
        private const string HELP_MAIN_ID_PLAY_RADOM = "017";
        private const string HELP_MAIN_ID_PLAY_ONLINEALBUM_NEWCOMMENT = "015";
        private const string HELP_MAIN_ID_PLAY_ONLINEALBUM_UPLOAD = "015";

        //ヘルプとタイトル
        private const string ID_COMMON_PROGRAM_NAME = "DISC_COMMON_PROGRAM_NAME";
        /// <summary>
        /// Resource key whose loaded string becomes the caption of the untaken online album error
        /// box in ProcessBDJPlaybackOnlineUntakenOnlineAlbum.
        /// </summary>
        private const string ID_COMMON_TITLEBAR_NAME = "DISC_COMMON_TITLEBAR_NAME";

        /// <summary>
        /// Resource key for the message text of that error box; it is resolved through
        /// m_ResourceStringLoader when the box is shown.
        /// </summary>
        private const string ONLINE_ALBUM_ERROR_UnTaken_2 = "DISC_MSG_OA_GET_INFO_IN_PROGRESS";

        /// <summary>
        /// Compared against the lowercased last dot-separated part of a still's path to mark it as
        /// a 3D picture.
        /// </summary>
        private const string PICTURE_JPS                  = "jps"; 

        //再生種別のコマンド名
        private const string TEMUJIN_PB = "PlaybackAll";
        /// <summary>
        /// Each command name is compared with a definition's trimmed CommandType so that only
        /// definitions meant for the selected play type are kept; play types with no entry of their
        /// own use the PlaybackAll name.
        /// </summary>
        private const string TEMUJIN_PBD = "PlaybackDigest";
        private const string TEMUJIN_PBS = "PlaybackSynchronizedPlay";
        private const string TEMUJIN_PBV = "PlaybackVideoOnly";
        private const string TEMUJIN_PSS = "PlaybackSlideShow";

        #endregion

        /// <summary>
        /// Null when the command carries some other operation type; NavigateProcess is the only
        /// method that checks it for null, and the processing methods read it directly.
        /// </summary>
        private PlayOptInformation m_playOptInformation;
        private ThumbnailEditOptInformation m_thumbnailEditOptInformation;

        /// <summary>
        /// Loads resource strings and opens help documents; it is created with the object and only
        /// assigned here, so the null checks made before each use always pass.
        /// </summary>
        Bravenia.UI.ResourceLoad.StringLoader m_ResourceStringLoader =
            new Bravenia.UI.ResourceLoad.StringLoader();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cmdInfo"></param>
        public PlayCommandProcesser(CommandInformation cmdInfo)
            : base(cmdInfo)
        {
            // The cast gives null for other operation types, and Process then throws on the
            // PreviewType check.
            m_playOptInformation = cmdInfo.OperationInfo as PlayOptInformation;

            // A command with no child collection leaves the thumbnail edit options null.
            if (cmdInfo.ChildCollection != null)
            {
                // Only the first child with a thumbnail edit command is kept.
                for (int i = 0; i < cmdInfo.ChildCollection.Count; i++)
                {
                    // Children with no operation info are skipped instead of being dereferenced,
                    // so a partly filled child list does not throw.
                    if (cmdInfo.ChildCollection[i].OperationInfo != null && cmdInfo.ChildCollection[i].OperationInfo.CommandType == OperationType.ThumbnailEditCommand)
                    {
                        m_thumbnailEditOptInformation = (cmdInfo.ChildCollection[i].OperationInfo as ThumbnailEditOptInformation);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Set while building contents for PlaybackAll and reset to -1 after each navigation; with
        /// several play contents, the last one processed wins.
        /// </summary>
        private int m_contentStartIndex = -1;    //コンテンツを再生する上でのスタート位置
        /// <summary>
        /// Chapter index within the starting content, copied unchanged from the PlayContents entry;
        /// it stays -1 unless PlaybackAll contents were sliced since the last navigation.
        /// </summary>
        private int m_chapterStartIndex = -1;

        #region IMVNavigate メンバ

        /// <summary>
        /// Raised once per navigation with the playlist payload; subscribers tell the screens apart
        /// by the NavigateType in the event arguments.
        /// </summary>
        public event NavigateEventHandler Navigated;

        /// <summary>
        /// With no subscriber attached, nothing happens, so a Process call made before anyone
        /// subscribes builds the playlist and then discards it.
        /// </summary>
        private void RaiseNavigateEvent(NavigateEventArgs e)
        {
            if (Navigated != null)
            {
                Navigated(e);
            }
        }

        #endregion

        /// <summary>
        /// On a live preview, a null or empty PlayContentsCollection or a null definition list in
        /// its first entry ends the call without any navigation, help or message.
        /// </summary>
        public override void Process()
        {
            // Live preview is the Blu-ray path; every other preview type goes to DVD.
            if (m_playOptInformation.PreviewType == PreviewType.Live)
            {
                //Blu-rayの場合
                if (m_playOptInformation.PlayContentsCollection != null &&
                    m_playOptInformation.PlayContentsCollection.Count > 0 &&
                    m_playOptInformation.PlayContentsCollection[0].partsContenDef != null)
                {
                    // An online still in the first definition decides the online path for the
                    // whole collection.
                    if (m_playOptInformation.PlayContentsCollection[0].partsContenDef.Count > 0)
                    {
                        if (m_playOptInformation.PlayContentsCollection[0].partsContenDef[0] is PartsContenDefOnlineStill)
                        {
                            ProcessBDJOnline();
                        }
                        else
                        {
                            // Local media definitions go through the filtered and sliced list
                            // pipeline, where the play type decides between list, slideshow and
                            // help.
                            ProcessBDJ();
                        }
                    }
                    else
                    {
                        // With no definitions, only the online play types do anything, which shows
                        // the untaken album message or help.
                        switch (m_playOptInformation.PlayType)
                        {
                            case PlayType.PlaybackOnlineOrderByNormal:      //オンラインアルバム通常Playback
                            case PlayType.PlaybackOnlineOrderByNewComment:  //オンラインアルバム新着順Playback
                            case PlayType.PlaybackOnlineOrderByUpload:      //オンラインアルバム追加順Playback
                            case PlayType.PlaybackOnlineUntakenOnlineAlbum:  //非取得状態のオンラインアルバムのPlayback

                                // The normal online order reaches ProcessBDJOnlinePlaybackAll,
                                // which shows the untaken album message when the first entry's
                                // count is zero; the new-comment and upload orders open help, and
                                // the untaken type shows the message directly.
                                ProcessBDJOnline();
                                break;
                            default:
                                break;
                        }
                    }

                }
            }
            //DVDの場合
            else
            {
                // The DVD path is taken whatever the first definition's type is, so online stills
                // are never routed to the online player here.
                ProcessDVD();
            }
        }

        /// <summary>
        /// Maps the play type to a Blu-ray action; the online album play types fall to the default
        /// branch and do nothing when they reach this method.
        /// </summary>
        private void ProcessBDJ()
        {
            switch(m_playOptInformation.PlayType)
            {
                // Full and video-only playback share BDJPlayback; they differ only in the command
                // name used for filtering and in whether start indexes are sent along.
                case PlayType.PlaybackAll:
                    BDJPlayback();
                    break;
                case PlayType.PlaybackDigest:
                    // Digest and synchronized playback show help pages rather than playing on
                    // Blu-ray.
                    BDJHelp(HELP_MAIN_ID_PLAY_RADOM);
                    break;
                case PlayType.PlaybackSlideShow:
                    BDJPlaybackSlideShow();
                    break;
                case PlayType.PlaybackSynchronized:
                    BDJHelp(HELP_MAIN_ID_PLAY_MIX);
                    break;
                case PlayType.PlaybackVideoOnly:
                    BDJPlayback();
                    break;
                default:
                    break;
            }
        }

         /// <summary>
         /// Builds a three-item payload for the slideshow player from the filtered media and the
         /// slideshow settings; nothing is raised when filtering leaves no media.
         /// </summary>
         private void BDJPlaybackSlideShow()
        {
            ArrayList mediaProWithoutSlideShow = BDJGetMediaProWithoutSlideShow();
            // If any slideshow setting throws, such as a null SlideShowInformation, the same media
            // is played as a plain list instead.
            try
            {
                ArrayList slideShowInfo = new ArrayList();
                if (mediaProWithoutSlideShow != null)
                {
                    // Slideshow payload order: media list, then a list of play time followed by
                    // trimmed audio paths, then the shuffle flag.
                    slideShowInfo.Add(mediaProWithoutSlideShow);
                    ArrayList playInfomation = new ArrayList();
                    // The play time goes in first, so the audio paths that follow begin at the
                    // second position of this list.
                    playInfomation.Add(m_playOptInformation.SlideShowInformation.playTime);

                    if (m_playOptInformation.SlideShowInformation.audioList != null && m_playOptInformation.SlideShowInformation.audioList.Count != 0)
                    {
                        foreach (Audio audio in m_playOptInformation.SlideShowInformation.audioList)
                        {
                            if (audio.ContentPath != null)
                            {
                                // Audio entries with no ContentPath are dropped; the others are
                                // stored as trimmed strings, not as the original path objects.
                                playInfomation.Add(audio.ContentPath.ToString().Trim());
                            }
                        }
                    }
                    slideShowInfo.Add(playInfomation);
                    slideShowInfo.Add(m_playOptInformation.SlideShowInformation.useShuffle);

                    // Slideshow is not PlaybackAll, so BDJCallPlaylist passes this payload on as
                    // it is, without start indexes.
                    BDJCallPlaylist(TemujinChildrenUIType.SlideShowPlayer, slideShowInfo);
                }
            }
            catch
            {
                if (mediaProWithoutSlideShow != null)
                {
                    // Fallback list playback sends only the media list, so the slideshow timing,
                    // audio and shuffle settings are lost.
                    BDJCallPlaylist(TemujinChildrenUIType.ListPlayer, mediaProWithoutSlideShow);
                }
            }
        }

        /// <summary>
        /// Plain list playback; when filtering leaves no media, no navigation is raised and the
        /// call ends silently.
        /// </summary>
        private void BDJPlayback()
        {
            //プレイリストを作る
            ArrayList mediaProWithoutSlideShow = BDJGetMediaProWithoutSlideShow();

            if (mediaProWithoutSlideShow != null)
            {
                BDJCallPlaylist(TemujinChildrenUIType.ListPlayer, mediaProWithoutSlideShow);
            }
        }

        private ArrayList BDJGetMediaProWithoutSlideShow()
        {
            ArrayList allMedia = new ArrayList();
            ArrayList mediaProWithoutSlideShow = new ArrayList();
            // Flattens the per-contents lists into one list; null is returned when nothing matched
            // so callers skip navigation.
            allMedia = BDJGetPlayContentsList(m_playOptInformation.PlayContentsCollection);

            // Each element of allMedia is itself an ArrayList of MediaFileProperty, so the
            // boundaries between contents disappear in the flat list; only the stored start
            // indexes say where PlaybackAll begins.
            for (int i = 0; i < allMedia.Count; i++)
            {
                for (int j = 0; j < ((ArrayList)allMedia[i]).Count; j++)
                {
                    mediaProWithoutSlideShow.Add(((ArrayList)allMedia[i])[j]);
                }
            }

            if (mediaProWithoutSlideShow.Count == 0)
            {
                return null;
            }
            else
            {
                return mediaProWithoutSlideShow;
            }
        }

        /// <summary>
        /// Returns one list per processed PlayContents entry; the collection itself must not be
        /// null, or the foreach throws.
        /// </summary>
        private ArrayList BDJGetPlayContentsList(Collection<PlayContents> playContentsCollection)
        {
            ArrayList ContentsList = new ArrayList();

            foreach (PlayContents playContents in playContentsCollection)
            {
                if (playContents.partsContenDef == null ||
                    playContents.partsContenDef.Count == 0)
                {
                    // An entry with no definitions stops the scan, so later entries are dropped,
                    // not just skipped.
                    break;
                }

                // Null comes back only for an empty definition list, which the check above already
                // rules out, so a list is returned even when every definition was filtered out.
                ArrayList mediaFilePropertyList = BDJGetContentDefList(playContents.partsContenDef);

                if (mediaFilePropertyList != null)
                {
                    ArrayList content = new ArrayList();

                    if (PlayType.PlaybackAll == m_playOptInformation.PlayType)
                    {
                        // The start index is made relative to the slice that begins at from. For
                        // example, from 2 and start 5 give content index 3.
                        m_contentStartIndex = playContents.start - playContents.from;
                        m_chapterStartIndex = playContents.startChapterIndex;
                        // PlaybackAll takes count items from from; indexes past the end of the
                        // list are skipped rather than thrown.
                        for (int i = playContents.from; i < (playContents.from) + (playContents.count); i++)
                        {
                            if (i < mediaFilePropertyList.Count)
                            {
                                content.Add(mediaFilePropertyList[i]);
                            }
                        }

                        // Even an empty slice is added, so the outer list holds one entry for each
                        // PlayContents processed before the first empty one.
                        ContentsList.Add(content);
                    }
                    else
                    {
                        // Other play types begin at start but keep the same end, from plus count.
                        // For example, from 2, start 5 and count 6 give items 5 to 7.
                        for (int i = playContents.start; i < playContents.count + playContents.from; i++)
                        {
                            // When start is at or past from plus count, the slice is empty; for
                            // example from 2, count 3 and start 6 give an end of 5 and no items.
                            if (i < mediaFilePropertyList.Count)
                            {
                                content.Add(mediaFilePropertyList[i]);
                            }
                        }

                        ContentsList.Add(content);
                    }
                }
            }

            return ContentsList;
        }

        /// <summary>
        /// Converts each definition that matches the current play type into a MediaFileProperty,
        /// keeping the order of the definitions; the play type name is worked out again for each
        /// definition but does not change within one call.
        /// </summary>
        private ArrayList BDJGetContentDefList(Collection<PartsContenDef> partsContenDefCollection)
        {
            if (partsContenDefCollection == null ||
                partsContenDefCollection.Count == 0)
            {
                return null;
            }

            ArrayList mediaFilePropertyList = new ArrayList();

            foreach (PartsContenDef partsListtype in partsContenDefCollection)
            {
                MediaFileProperty mediaFileProperty = new MediaFileProperty();

                string playType = null;
                switch (m_playOptInformation.PlayType)
                {
                    case PlayType.PlaybackAll:
                        playType = TEMUJIN_PB;
                        break;
                    case PlayType.PlaybackDigest:
                        playType = TEMUJIN_PBD;
                        break;
                    case PlayType.PlaybackSynchronized:
                        playType = TEMUJIN_PBS;
                        break;
                    case PlayType.PlaybackVideoOnly:
                        playType = TEMUJIN_PBV;
                        break;
                    case PlayType.PlaybackSlideShow:
                        playType = TEMUJIN_PSS;
                        break;
                    default:
                        playType = TEMUJIN_PB;
                        break;
                }
                // As on the DVD path, a null CommandType is kept for every play type.
                if ((null != partsListtype.CommandType) &&
                    (playType != partsListtype.CommandType.Trim()))
                {
                    // Skipped definitions are left out of the returned list, so from, start and
                    // count in the caller index the kept definitions, not the original ones.
                    continue;
                }

                // Resource types other than Movie and Still get only the path and the 3D settings,
                // with the default Type of a new MediaFileProperty.
                if (partsListtype.ResourceType == SourceType.Movie)
                {
                    // A Movie definition that is not a PartsContenDefMovie, or that has no
                    // ChaptersList, becomes a movie with no chapters.
                    PartsContenDefMovie movieContents = partsListtype as PartsContenDefMovie;
                    mediaFileProperty.Type = FileType.Movie;

                    if (movieContents != null && movieContents.ChaptersList != null)
                    {
                        // Each chapter runs from its own start up to one frame before the next
                        // start, all shifted by the in point. For example, in point 100 and starts
                        // 0 and 50 give 100 to 149, then 150 to the out point.
                        for (int j = 0; j <= movieContents.ChaptersList.Count - 1; j++)
                        {
                            Chapter chapter = new Chapter();
                            if (j == 0)  // 最初のチャプター
                            {
                                //最初のチャプターの場合は、チャプター情報のStartframeが０になっている
                                chapter.StartPosition = Convert.ToInt32((movieContents.ChaptersList[j].startFrame)) + movieContents.InPointFrame;
                            }
                            else    // 最初のチャプターではない
                            {
                                chapter.StartPosition = Convert.ToInt32((movieContents.ChaptersList[j].startFrame)) + movieContents.InPointFrame;
                            }
                            if (j == movieContents.ChaptersList.Count - 1)  // 最後のチャプター
                            {
                                // The last chapter ends at the out point itself, not one frame
                                // before a following start.
                                chapter.EndPosition = (long)movieContents.OutPointFrame;
                            }
                            else    // 最後のチャプターではない
                            {
                                chapter.EndPosition = Convert.ToInt32(movieContents.ChaptersList[j + 1].startFrame) - 1 + movieContents.InPointFrame;
                            }

                            try
                            {
                                // A failed read falls back to thumbnail frame 0; a negative value
                                // leaves the default in place.
                                if (movieContents.ChaptersList[j].thumbnailFrame >= 0)
                                {
                                    chapter.ThumbnailFrameNum = movieContents.ChaptersList[j].thumbnailFrame;
                                }
                            }
                            catch
                            {
                                chapter.ThumbnailFrameNum = 0;
                            }

                            // Every chapter built on this path is marked with CutState set to
                            // true.
                            chapter.CutState = true;

                            mediaFileProperty.ChapterList.Add(chapter);

                            mediaFileProperty.Type = FileType.Movie;
                        }
                    }
                }
                else if (partsListtype.ResourceType == SourceType.Still)
                {
                    PartsContenDefStill still = partsListtype as PartsContenDefStill;
                    if (still != null)
                    {
                        // Rotation is copied only when the definition is a PartsContenDefStill;
                        // Type is set to Still again below either way.
                        mediaFileProperty.Direction = still.RotatePic;
                        mediaFileProperty.Type = FileType.Still;
                    }

                    // A .jps still is marked as 3D whatever the manual 3D settings say.
                    if (IsJPSPictureFile(partsListtype.SourcePath))
                    {
                        mediaFileProperty.Is3D = true;
                        mediaFileProperty.IsSetJPS3D = true;

                    }

                    mediaFileProperty.Type = FileType.Still;

                }

                // Path and 3D settings are copied for every kept definition, whatever its resource
                // type.
                mediaFileProperty.FileFullPath = partsListtype.SourcePath;
                mediaFileProperty.IsSetTo3D = partsListtype.IsSetTo3D;    //4.1
                mediaFileProperty.ManualSet3DType = partsListtype.ManualSet3DType;    //4.1

                mediaFilePropertyList.Add(mediaFileProperty);
            }

            return mediaFilePropertyList;
        }

        /// <summary>
        /// Looks only at the text after the last dot, lowercased first, so both photo.JPS and
        /// a.b.jps match; a null path throws on Split.
        /// </summary>
        private bool IsJPSPictureFile(string picName)
        {
            bool isJPSPicture = false;

            // A path with no dot yields the whole path as its extension, which matches only if the
            // path is exactly "jps".
            string[] fileNameStrings = picName.Split('.');
            int arrayLength = fileNameStrings.Length;
            string fileExtesion = (string)fileNameStrings.GetValue(arrayLength - 1);
            fileExtesion = fileExtesion.ToLower();

            if (String.Compare(fileExtesion, PICTURE_JPS) == 0)
            {
                isJPSPicture = true;
            }

            return isJPSPicture;
        }

        /// <summary>
        /// Turns the target UI type into a NavigateType and raises Navigated; any other target type
        /// raises nothing.
        /// </summary>
        private void NavigateProcess(TemujinChildrenUIType targetType,object args)
        {
            // Navigation needs play options even though only args are passed on.
            if(m_playOptInformation == null)
            {
                return;
            }

            switch(targetType)
            {
                case TemujinChildrenUIType.ListPlayer:
                    RaiseNavigateEvent(new NavigateEventArgs(args, NavigateType.NavigateListPlay));
                    break;
                case TemujinChildrenUIType.SlideShowPlayer:
                    RaiseNavigateEvent(new NavigateEventArgs(args, NavigateType.NavigatteSlideShowPlay));
                    break;
                // Used only by the online album path.
                case TemujinChildrenUIType.OnlineMultiPlayer:
                    RaiseNavigateEvent(new NavigateEventArgs(args, NavigateType.NavigateOnlineMultiPlay));
                    break;

            }
        }      

        /// <summary>
        /// Must run after the content list was built, because for PlaybackAll it reads the start
        /// indexes stored by that step.
        /// </summary>
        private void BDJCallPlaylist(TemujinChildrenUIType childrenUIType, ArrayList MediaPropertyList)
        {
            // An empty or null list raises no navigation.
            if (MediaPropertyList == null || 0 == MediaPropertyList.Count)
            {
                return;
            }

            TemujinBaseUI mainWindow = TemujinBaseUI.GetMainUI();

            // Only PlaybackAll sends start indexes; other types send the bare list, so the player
            // starts at the first item.
            if (m_playOptInformation.PlayType == PlayType.PlaybackAll)
            {
                DiscPreviewListPlayInfo playInfo = new DiscPreviewListPlayInfo();
                playInfo.mediaProList = MediaPropertyList;
                playInfo.startContentIndex = this.m_contentStartIndex;
                playInfo.startChapterIndex = this.m_chapterStartIndex;
                NavigateProcess(childrenUIType, playInfo);
                // The indexes are reset so a later call without PlaybackAll contents does not
                // reuse them.
                this.m_contentStartIndex = -1;
                this.m_chapterStartIndex = -1;
            }
            else
            {
                NavigateProcess(childrenUIType, MediaPropertyList);
            }
        }

        
        #region ヘルプ
        /// <summary>
        /// Opens the help document for the given ID through the resource loader; no playback
        /// navigation is raised.
        /// </summary>
        void BDJHelp(string helpID)
        {
            if (null != m_ResourceStringLoader)
            {
                m_ResourceStringLoader.ShowHelpDocument(helpID);
            }
        }
        #endregion

        private void ProcessDVD()
        {
            // DVD supports only full, video-only and slideshow playback; other types do nothing.
            switch(m_playOptInformation.PlayType)
            {
                case PlayType.PlaybackAll:
                    DVDPlayback();
                    break;
                case PlayType.PlaybackVideoOnly:
                    DVDPlayback();
                    break;
                case PlayType.PlaybackSlideShow:
                    DVDPlaybackSlideShow();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same flow as BDJPlayback, but the media come from the DVD content builder.
        /// </summary>
        private void DVDPlayback()
        {
            //プレイリストを作る
            ArrayList mediaProWithoutSlideShow = DVDGetMediaProWithoutSlideShow();

            if (mediaProWithoutSlideShow != null)
            {
                DVDCallPlaylist(TemujinChildrenUIType.ListPlayer, mediaProWithoutSlideShow);
            }
        }

        /// <summary>
        /// Builds the same three-item payload as the Blu-ray slideshow; any exception thrown while
        /// reading the slideshow settings falls back to list playback.
        /// </summary>
        private void DVDPlaybackSlideShow()
        {
            ArrayList mediaProWithoutSlideShow = DVDGetMediaProWithoutSlideShow();

            try
            {
                if (mediaProWithoutSlideShow != null)
                {
                    ArrayList slideShowInfo = new ArrayList();
                    slideShowInfo.Add(mediaProWithoutSlideShow);
                    ArrayList playInfomation = new ArrayList();
                    // A null SlideShowInformation throws here, so control moves to the catch below
                    // and the media are played as a plain list.
                    playInfomation.Add(m_playOptInformation.SlideShowInformation.playTime);
                    if(m_playOptInformation.SlideShowInformation.audioList != null && m_playOptInformation.SlideShowInformation.audioList.Count != 0)
                    {
                        foreach (Audio audio in m_playOptInformation.SlideShowInformation.audioList)
                        {
                            if (audio.ContentPath != null)
                            {
                                playInfomation.Add(audio.ContentPath.ToString().Trim());
                            }
                        }
                    }
                    slideShowInfo.Add(playInfomation);
                    slideShowInfo.Add(m_playOptInformation.SlideShowInformation.useShuffle);

                    DVDCallPlaylist(TemujinChildrenUIType.SlideShowPlayer, slideShowInfo);
                }
            }
            catch
            {
                if (mediaProWithoutSlideShow != null)
                {
                    DVDCallPlaylist(TemujinChildrenUIType.ListPlayer, mediaProWithoutSlideShow);
                }
            }
        }

        /// <summary>
        /// Flattens the DVD content lists into one list, or returns null when nothing is left so
        /// that the callers raise no navigation.
        /// </summary>
        private ArrayList DVDGetMediaProWithoutSlideShow()
        {
            ArrayList allMedia = new ArrayList();
            ArrayList mediaProWithoutSlideShow = new ArrayList();
            // The collection is passed on without a null check, so a null PlayContentsCollection
            // throws in the foreach of the builder.
            allMedia = DVDGetPlayContentsList(m_playOptInformation.PlayContentsCollection);

            for (int i = 0; i < allMedia.Count; i++)
            {
                for (int j = 0; j < ((ArrayList)allMedia[i]).Count; j++)
                {
                    mediaProWithoutSlideShow.Add(((ArrayList)allMedia[i])[j]);
                }
            }

            if (mediaProWithoutSlideShow.Count == 0)
            {
                return null;
            }
            else
            {
                return mediaProWithoutSlideShow;
            }
        }

        /// <summary>
        /// Slices each entry exactly as the Blu-ray builder does, including stopping at the first
        /// entry with no definitions and storing the start indexes for PlaybackAll.
        /// </summary>
        private ArrayList DVDGetPlayContentsList(System.Collections.ObjectModel.Collection<PlayContents> playContentsCollection)
        {
            ArrayList ContentsList = new ArrayList();

            foreach (PlayContents playContents in playContentsCollection)
            {
                if (playContents.partsContenDef == null ||
                    0 == playContents.partsContenDef.Count)
                {
                    break;
                }

                ArrayList mediaFilePropertyList = DVDGetContentDefList(playContents.partsContenDef);

                if (mediaFilePropertyList != null)
                {
                    ArrayList content = new ArrayList();

                    if (PlayType.PlaybackAll == m_playOptInformation.PlayType)
                    {
                        // For example, from 1, start 1 and count 4 give content index 0 and take
                        // items 1 to 4 of the filtered list.
                        m_contentStartIndex = playContents.start - playContents.from;
                        m_chapterStartIndex = playContents.startChapterIndex;
                        for (int i = playContents.from; i < (playContents.from) + (playContents.count); i++)
                        {
                            if (i < mediaFilePropertyList.Count)
                            {
                                content.Add(mediaFilePropertyList[i]);
                            }
                        }

                        ContentsList.Add(content);
                    }
                    else
                    {
                        // A start below from adds items before from; for example from 3, start 1
                        // and count 2 give items 1 to 4.
                        for (int i = playContents.start; i < playContents.count + playContents.from; i++)
                        {
                            if (i < mediaFilePropertyList.Count)
                            {
                                content.Add(mediaFilePropertyList[i]);
                            }
                        }

                        ContentsList.Add(content);
                    }
                }
            }

            return ContentsList;
        }

        /// <summary>
        /// Builds DVD media entries; unlike the Blu-ray version, movies ignore the chapter list
        /// except for the thumbnail frame of its first chapter.
        /// </summary>
        private ArrayList DVDGetContentDefList(System.Collections.ObjectModel.Collection<PartsContenDef> partsContenDefCollection)
        {
            if (null == partsContenDefCollection ||
                0 == partsContenDefCollection.Count)
            {
                return null;
            }

            ArrayList mediaFilePropertyList = new ArrayList();

            foreach (PartsContenDef partsListtype in partsContenDefCollection)
            {
                MediaFileProperty mediaFileProperty = new MediaFileProperty();

                string playType = null;
                switch (m_playOptInformation.PlayType)
                {
                    case PlayType.PlaybackAll:
                        playType = TEMUJIN_PB;
                        break;
                    case PlayType.PlaybackDigest:
                        playType = TEMUJIN_PBD;
                        break;
                    case PlayType.PlaybackSynchronized:
                        playType = TEMUJIN_PBS;
                        break;
                    case PlayType.PlaybackVideoOnly:
                        playType = TEMUJIN_PBV;
                        break;
                    case PlayType.PlaybackSlideShow:
                        playType = TEMUJIN_PSS;
                        break;
                    default:
                        playType = TEMUJIN_PB;
                        break;
                }

                // On DVD a null CommandType is kept for every play type.
                if ((null != partsListtype.CommandType) &&
                    (playType != partsListtype.CommandType.Trim()))
                {
                    continue;
                }

                if (partsListtype.ResourceType == SourceType.Movie)
                {
                    mediaFileProperty.Type = FileType.Movie;

                    // On DVD a movie becomes a single chapter spanning its in and out points; only
                    // the first chapter's thumbnail frame is used.
                    Chapter currentChapter = new Chapter();
                    // The in and out points are read from the base definition, so this part works
                    // for any definition whose ResourceType is Movie.
                    currentChapter.StartPosition = partsListtype.InPointFrame;
                    currentChapter.EndPosition = partsListtype.OutPointFrame;
                    currentChapter.CutState = true;

                    try
                    {
                        PartsContenDefMovie partsListtypeMovie =
                        partsListtype as PartsContenDefMovie;

                        // A non-movie definition or an empty ChaptersList throws here and falls
                        // back to thumbnail frame 0.
                        if (partsListtypeMovie.ChaptersList[0].thumbnailFrame >= 0)
                        {
                            currentChapter.ThumbnailFrameNum = partsListtypeMovie.ChaptersList[0].thumbnailFrame;
                        }
                    }
                    catch
                    {
                        currentChapter.ThumbnailFrameNum = 0;
                    }

                    mediaFileProperty.ChapterList.Add(currentChapter);
                }
                else if (partsListtype.ResourceType == SourceType.Still)
                {
                    // Type is set to Still after this block whether or not the cast succeeded;
                    // only the rotation depends on it.
                    PartsContenDefStill partsListStill = partsListtype as PartsContenDefStill;
                    if (partsListStill != null)
                    {
                        mediaFileProperty.Direction = partsListStill.RotatePic;
                    }

                    if (IsJPSPictureFile(partsListtype.SourcePath))
                    {
                        mediaFileProperty.Is3D = true;
                        mediaFileProperty.IsSetJPS3D = true;

                    }

                    mediaFileProperty.Type = FileType.Still;

                }

                // Shared tail: path and 3D settings are copied for every kept definition, the same
                // as on the Blu-ray path.
                mediaFileProperty.FileFullPath = partsListtype.SourcePath;
                mediaFileProperty.IsSetTo3D = partsListtype.IsSetTo3D;    //4.1
                mediaFileProperty.ManualSet3DType = partsListtype.ManualSet3DType;    //4.1

                mediaFilePropertyList.Add(mediaFileProperty);
            }

            return mediaFilePropertyList;
        }

        /// <summary>
        /// DVD counterpart of BDJCallPlaylist, with the same empty list check, the same start index
        /// wrapping for PlaybackAll and the same reset afterwards.
        /// </summary>
        private void DVDCallPlaylist(TemujinChildrenUIType childrenUIType, ArrayList MediaPropertyList)
        {
            if (MediaPropertyList == null || 0 == MediaPropertyList.Count)
            {
                return;
            }

            TemujinBaseUI mainWindow = TemujinBaseUI.GetMainUI();

            if (m_playOptInformation.PlayType == PlayType.PlaybackAll)
            {
                DiscPreviewListPlayInfo playInfo = new DiscPreviewListPlayInfo();
                playInfo.mediaProList = MediaPropertyList;
                playInfo.startContentIndex = this.m_contentStartIndex;
                playInfo.startChapterIndex = this.m_chapterStartIndex;
                NavigateProcess(childrenUIType, playInfo);
                this.m_contentStartIndex = -1;
                this.m_chapterStartIndex = -1;
            }
            else
            {
                NavigateProcess(childrenUIType, MediaPropertyList);
            }
        }
        /// <summary>
        /// Dispatches the online album play types; PlaybackAll is handled the same way as the
        /// normal online order.
        /// </summary>
        private void ProcessBDJOnline()
        {
            switch (m_playOptInformation.PlayType)
            {
                case PlayType.PlaybackAll:
                case PlayType.PlaybackOnlineOrderByNormal:      //オンラインアルバム通常
                    ProcessBDJOnlinePlaybackAll();
                    break;

                case PlayType.PlaybackOnlineOrderByNewComment:  //オンラインアルバム新着順Playback
                    ProcessBDJPlaybackOnlineOrderByNewComment();
                    break;

                case PlayType.PlaybackOnlineOrderByUpload:      //オンラインアルバム追加順Playback
                    ProcessBDJPlaybackOnlineOrderByUpload();
                    break;

                case PlayType.PlaybackOnlineUntakenOnlineAlbum:  //非取得状態のオンラインアルバムのPlayback
                    ProcessBDJPlaybackOnlineUntakenOnlineAlbum();   
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Plays the source of one online still in the online multi player, together with optional
        /// slideshow settings.
        /// </summary>
        private void ProcessBDJOnlinePlaybackAll()
        {
            // A count of zero means the album contents have not been fetched yet, so the message
            // box is shown instead.
            if (m_playOptInformation.PlayContentsCollection[0].count == 0)
            {
                ProcessBDJPlaybackOnlineUntakenOnlineAlbum();
                return;
            }

            TemujinBaseUI mainWindow = TemujinBaseUI.GetMainUI();

            // The start index picks the one online still whose source is played; it is not
            // relative to from.
            int index = m_playOptInformation.PlayContentsCollection[0].start;

            // The cast gives null if that item is not an online still, and reading onlineSource
            // then throws.
            PartsContenDefOnlineStill playcontents = m_playOptInformation.PlayContentsCollection[0].partsContenDef[index] as PartsContenDefOnlineStill;

            ArrayList arrayListInfo = new ArrayList();
            // The source is taken from the selected still and placed first in the payload.
            OnlineSource onlineSource = playcontents.onlineSource;
            arrayListInfo.Add(onlineSource);

            if (m_playOptInformation.SlideShowInformation != null)
            {
                ArrayList audioList = new ArrayList();
                SliderShowInfo sliderShowInfo = null;
                // A null audioList leaves the list empty.
                if (m_playOptInformation.SlideShowInformation.audioList != null)
                {
                    foreach (Bravenia.Utility.Audio audio in m_playOptInformation.SlideShowInformation.audioList)
                    {
                        // ContentPath is stored as it is, not converted to a trimmed string as in
                        // the disc slideshows.
                        audioList.Add(audio.ContentPath);
                    }
                }
                // With no audio, null is still added, so the list always has two items: the source
                // and then the slideshow settings or null.
                if (0 != audioList.Count)
                {
                    // The play time is cast to int for SliderShowInfo; the shuffle flag is passed
                    // on unchanged.
                    sliderShowInfo = new SliderShowInfo(audioList, (int)m_playOptInformation.SlideShowInformation.playTime, m_playOptInformation.SlideShowInformation.useShuffle);
                }
                   

                arrayListInfo.Add(sliderShowInfo);
            }
            else
            {
                arrayListInfo.Add(null);
            }

            // Navigates directly with this list, without the start index wrapping that the disc
            // playlists use.
            NavigateProcess(TemujinChildrenUIType.OnlineMultiPlayer, arrayListInfo);
        }

        /// <summary>
        /// Opens the online album help page instead of playing; the upload order below opens the
        /// same page.
        /// </summary>
        private void ProcessBDJPlaybackOnlineOrderByNewComment()//オンラインアルバム新着順Playback
        {
           BDJHelp(HELP_MAIN_ID_PLAY_ONLINEALBUM_NEWCOMMENT);
        }

        private void ProcessBDJPlaybackOnlineOrderByUpload()      //オンラインアルバム追加順Playback
        {
            BDJHelp(HELP_MAIN_ID_PLAY_ONLINEALBUM_UPLOAD);
        }

        /// <summary>
        /// Also reached from ProcessBDJOnlinePlaybackAll when the first entry's count is zero.
        /// </summary>
        private void ProcessBDJPlaybackOnlineUntakenOnlineAlbum()
        {
            // Shows an error dialog in place of playback.
            if (null != m_ResourceStringLoader)
            {
                // Both strings are loaded by resource key; MessageBox.Show is modal, so Process
                // returns only after the box is closed.
                MessageBox.Show(m_ResourceStringLoader.GetString(ONLINE_ALBUM_ERROR_UnTaken_2), m_ResourceStringLoader.GetString(ID_COMMON_TITLEBAR_NAME), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
