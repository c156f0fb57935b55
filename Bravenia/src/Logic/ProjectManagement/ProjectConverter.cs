/*
 * Turns the project's media into lists of export entries and hands them to a disc-format-specific
 * XML writer for preview, burning or size estimation. SetProjectData must run first, because the
 * other methods that use the project read the stored reference without a null check. GetVideoList
 * picks one of two paths. The BD path walks the resource tray and takes only media shown in a
 * playlist. The DVD/HDMV path walks the playlists in order and skips image playlists. Both paths
 * pass each media item through AddDataToVideoList, which splits edited media into chapter runs.
 * The preview, export and estimation builders reset the shared content-ID counter from the
 * contents model before building the list, and each run cut from edited chapters takes the next
 * ID.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;

using Bravenia.Utility;
using Temujin.Model;

namespace Bravenia.Logic.ProjectManagement
{
	/// <summary>
	/// プロジェクトコンバータ
	/// </summary>
    public class ProjectConverter : IProjectConverter
    {
        /// <summary>
        /// プロジェクトデーター
        /// </summary>
        private TemujinProjectData m_projectData = null;

        /// <summary>
        /// 動画リスト
        /// </summary>
        private ArrayList m_videoList = null;

        /// <summary>
        /// YES
        /// </summary>
        private const string YES = "Yes";

        /// <summary>
        /// NO
        /// </summary>
        private const string NO = "No";

        /// <summary>
        /// コンテンツID
        /// </summary>
        private int m_contentID;

		/// <summary>
		/// ProjectConverter
		/// </summary>
		public ProjectConverter()
        {
        }

		/// <summary>
		/// 設置プロジェクトデータ
		/// </summary>
		/// <param name="projectData">プロジェクトデータ</param>
		public virtual void SetProjectData(TemujinProjectData projectData)
        {
            // Only the reference is stored. GetVideoList, GetDiscData, the three XML builders and
            // GetEstimateData all read it without checking for null, so a non-null project must be
            // set before any of them is called.
            this.m_projectData = projectData;
        }

		/// <summary>
		/// AddDataToVideoList
		/// </summary>
		/// <param name="videoList"></param>
		/// <param name="media"></param>
		/// <param name="rpVideo"></param>
		/// <param name="name"></param>
		public void AddDataToVideoList(ArrayList videoList, MediaFileProperty media, string rpVideo, string name)
        {
            // Edited media (state changed) are cut into exported chapter runs. Any other state
            // yields exactly one entry for the whole file, with all its chapters attached.
            if (media.State == FileState.changed)
            {
                Collection<Chapter> chapter = media.ChapterList;

                // チャプタがない場合
                if (0 == chapter.Count)
                {
                    // With no chapters, the whole edited file becomes one entry that keeps the
                    // media's own ID rather than drawing from m_contentID. Its inPoint and
                    // outPoint are left as constructed.
                    ExporterVideoData video = new ExporterVideoData();
                    video.isChanged = true;
                    video.sourceFilePath = media.FileFullPath;
                    video.title = media.FileName;
                    video.type = media.Type;
                    video.contentID = media.ID;
                    video.direction = media.Direction;
                    video.model = media.Model;
                    // コンテンツの登録時刻を設定
                    video.recordingDateTime = media.TakenTime;
                    video.channelName = media.ChannelName;
                    video.programInformation = media.ProgramInfomation;
                    // The default unchecked conversion makes a negative ThumbnailFrame wrap to a
                    // large unsigned value.
                    video.thumbnailFrame = (uint)media.ThumbnailFrame;
                    video.forceReEncodeIfMPEG = rpVideo;
                    video.durationMilliSec = media.OriDuration;
                    // Every branch of this method sets createNewMovieFolder to NO.
                    // forceReEncodeIfMPEG always carries the Yes/No string the caller derived from
                    // the repaired-video setting.
                    video.createNewMovieFolder = NO;
                    video.playListName = name;
                    videoList.Add(video);
                }
                else
                {
                    // inPoint indexes the first chapter of the run being collected. A chapter
                    // whose CutState is true extends the run, while a chapter that is not true, or
                    // the last chapter, closes it. Example: CutState [true, true, false, true]
                    // emits chapters 0..1 as one entry when j reaches 2, then chapter 3 alone at
                    // the end.
                    int inPoint = 0;
                    for (int j = 0; j < chapter.Count; j++)
                    {
                        // A true chapter that is not the last falls through without any action, so
                        // the open run keeps growing.
                        if (true != chapter[j].CutState || j == chapter.Count - 1)
                        {
                            // inPoint has already moved past j - 1, so no run is open yet.
                            // Advancing inPoint here skips a non-true chapter, or a true one still
                            // waiting for its run to end. The last chapter is exempt if true so that a
                            // trailing run is still emitted.
                            if ((inPoint > (j - 1)) && (j != (chapter.Count - 1) || true != chapter[j].CutState))
                            {
                                // Example: CutState [false, true, false]. At j=0 inPoint moves to
                                // 1, at j=1 nothing happens, and at j=2 the run 1..1 is emitted as
                                // a single-chapter entry.
                                inPoint++;
                                continue;
                            }

                            // (エクスポート用)チャプタの開始位置
                            Chapter inPointChapter = chapter[inPoint];
                            int outPoint;
                            Chapter tempChpater;
                            // チャプタの終了位置
                            if (j == (chapter.Count - 1) && chapter[j].CutState)
                            {
                                // A true last chapter belongs to the run, so the run ends on it.
                                outPoint = j;
                                tempChpater = chapter[j];
                            }
                            else
                            {
                                // Otherwise chapter j closes the run without being part of it, so
                                // the run ends at the chapter before it.
                                outPoint = j - 1;
								tempChpater = chapter[j-1];
                            }

                            ExporterVideoData video = new ExporterVideoData();

                            video.isChanged = true;

                            // A multi-chapter run spans from the first chapter's StartPosition to
                            // the last chapter's EndPosition and carries every chapter in that
                            // range. A single-chapter run gets the same span but no chapter list.
                            if (outPoint > inPoint)
                            {
                                //Not same Chapter Export
                                //先に追加されたチャプタ情報はクリアしてから追加する
                                video.chapterCollection.Clear();

                                // 開始位置
                                video.inPoint = (uint)inPointChapter.StartPosition;
                                // 終了位置
                                video.outPoint = (uint)tempChpater.EndPosition;
                                // 範囲内のチャプタリストを追加
                                for (int c = inPoint; c <= outPoint; c++)
                                {
                                    Chapter excChapter = chapter[c];
                                    video.chapterCollection.Add(excChapter);
                                }
                            }
                            else if (outPoint == inPoint)
                            {
                                //Same Chapter Export, So Not need Chapter
                                // 開始位置
                                video.inPoint = (uint)inPointChapter.StartPosition;
                                // 終了位置
                                video.outPoint = (uint)tempChpater.EndPosition;
                            }
                            else
                            {
                                // When outPoint is below inPoint, nothing is added, and inPoint
                                // stays unchanged because this continue also skips the reset
                                // further down.
                                continue;
                            }

                            video.sourceFilePath = media.FileFullPath;
                            video.type = media.Type;
                            // Each emitted run takes the next number from m_contentID, so if
                            // GetCurID returned 10, the first run gets 11 and the next 12. The
                            // number is written to the entry and to the run's first Chapter
                            // object, which changes that project chapter in place.
                            m_contentID++;
                            //Set Chapter ID, Correspond to Menu Button
                            inPointChapter.ID = m_contentID;
                            video.contentID = m_contentID;
                            video.title = media.FileName;
                            video.direction = media.Direction;
                            video.model = media.Model;
                            // コンテンツの登録時刻を設定
                            video.recordingDateTime = media.TakenTime;
                            video.channelName = media.ChannelName;
                            video.programInformation = media.ProgramInfomation;
                            video.thumbnailFrame = (uint)media.ThumbnailFrame;
                            video.forceReEncodeIfMPEG = rpVideo;
                            video.durationMilliSec = media.OriDuration;
                            video.createNewMovieFolder = NO;
                            video.playListName = name;
                            videoList.Add(video);
                            // This equals j + 1, so the next run can start no earlier than the
                            // chapter after the one that closed this run. If that chapter is not
                            // true, the skip check above steps past it.
                            inPoint = (j - 1) + 2;
                        }
                    }
                }
            }
            else
            {
                // ビデオ状態が通常の場合
                Collection<Chapter> chapter = media.ChapterList;

                // Unchanged media are exported whole, with isChanged false, the media's own ID and
                // no inPoint or outPoint set.
                ExporterVideoData video = new ExporterVideoData();
                video.isChanged = false;
                video.sourceFilePath = media.FileFullPath;
                video.title = media.FileName;
                // コンテンツの撮影時刻を設定
                video.recordingDateTime = media.TakenTime;
                video.type = media.Type;
                video.contentID = media.ID;
                video.direction = media.Direction;
                video.model = media.Model;
                video.channelName = media.ChannelName;
                video.programInformation = media.ProgramInfomation;
                video.thumbnailFrame = (uint)media.ThumbnailFrame;
                video.forceReEncodeIfMPEG = rpVideo;
                video.durationMilliSec = media.OriDuration;
                video.createNewMovieFolder = NO;
                video.playListName = name;
                // チャプタリスト
                if (0 != chapter.Count)
                {
                    // Every chapter is attached by reference in its original order. An empty
                    // chapter list leaves chapterCollection as constructed.
                    for (int j = 0; j < chapter.Count; j++)
                    {
                        Chapter excChap = chapter[j];
                        video.chapterCollection.Add(excChap);
                    }
                }
                videoList.Add(video);
            }
        }

		/// <summary>
		/// 取得DVD_HDMVビデオリスト
		/// </summary>
		/// <param name="videoList"></param>
		public bool GetDvdAndHDMVVideoList(ArrayList videoList)
        {
            // Entries are appended playlist by playlist, in each playlist's content order, so the
            // output follows the playlist layout. A media item in two playlists is added twice,
            // each time under its own playlist name.
            Collection<PlaylistData> dataCollection = new Collection<PlaylistData>();
           	m_projectData.GetContentsModel().GetPlaylistData(dataCollection);
            //Have Repaired Video
            string haveRpVideo;
            // The repaired-video setting is reduced to the Yes/No string that each entry carries
            // as forceReEncodeIfMPEG.
            if(m_projectData.GetDiscModel().GetDetailSetting().GetHaveRepairedVideo())
            {
                haveRpVideo = YES;
            }
            else
            {
                haveRpVideo = NO;
            }
            for (int i = 0; i < dataCollection.Count; i++)
            {
                PlaylistData temp = dataCollection[i];
                // Whole playlists of type IMAGE are skipped. Media inside any other playlist are
                // added regardless of their own type, and null slots are ignored.
                if(temp.Type != FileType.IMAGE)
                {
                    ObservableCollection<MediaFileProperty> mediaCollection = temp.ContentsData;
                    for (int j = 0; j < mediaCollection.Count; j++)
                    {
                        MediaFileProperty media = mediaCollection[j];
                        if(media != null)
                            AddDataToVideoList(videoList, media, haveRpVideo, temp.Name);
                    }
                }
            }
            string nullStr = "";
            // Only an end marker is logged, and the method returns true in every case, so callers
            // cannot tell an empty result from a filled one.
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?GetDvdAndHDMVVideoList@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FQ$AAM_NP$AAVArrayList@Collections@System@@@Z", 221, nullStr, "end", nullStr);

            return true;
        }

		/// <summary>
		/// 取得BDJビデオリスト
		/// </summary>
		/// <param name="videoList"></param>
		public bool GetBDJVideoList(ArrayList videoList)
        {
            string haveRpVideo;
			// 修理済みビデオがあるかどうかを取得
            if(m_projectData.GetDiscModel().GetDetailSetting().GetHaveRepairedVideo())
            {
                haveRpVideo = YES;
            }
            else
            {
                haveRpVideo = NO;
            }

            Collection<MediaFileProperty> mediaFileCollection = new Collection<MediaFileProperty>();
            // The BD path reads the resource tray instead of the playlists, and its entries get an
            // empty playlist name.
            m_projectData.GetContentsModel().GetResourceTrayData(mediaFileCollection);

            for (int i = 0; i < mediaFileCollection.Count; ++i)
			{
				MediaFileProperty media = mediaFileCollection[i];

				// Only non-null tray items that appear in at least one playlist (non-empty
				// PlayListIcons) are exported. Each such item is added once for its tray entry,
				// however many playlists show it.
				if (null != media)
				{
					// プレイリストにあるセルを出力動画アイテムリストに追加する
					if ((media.PlayListIcons != null) && (0 < media.PlayListIcons.Count))
					{
						AddDataToVideoList(videoList, media, haveRpVideo, string.Empty);
					}
				}
            }

            return true;
        }

		/// <summary>
		/// 取得ビデオリスト
		/// </summary>
		/// <param name="videoList"></param>
		public virtual bool GetVideoList(ArrayList videoList)
        {
            string nullStr = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?GetVideoList@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAM_NP$AAVArrayList@Collections@System@@@Z", 257, nullStr, "start", nullStr);
			
			// A null list returns false before anything is touched. Otherwise the list is emptied
			// first, so entries from an earlier call never mix with the new ones.
			if (null == videoList)
				return false;
            
            videoList.Clear();

			// Only DISC_FORMAT.BD takes the resource-tray path. DVD, HDMVRECBD and every other
			// value go through the playlist path.
			if ( DISC_FORMAT.BD == m_projectData.GetDiscModel().GetDiscFormat().GetDiscFormat() )
			{
				// 取得したBDJビデオリストをビデオリストで返す
				// BDJだったら
				return GetBDJVideoList(videoList);
			}
			else
			{
				// HDMV+DVDビデオ取得し、動画リストに戻す
				// HDMV或DVD（BDJ以外の場合）
				return GetDvdAndHDMVVideoList(videoList);
			}
        }

		/// <summary>
		/// 設置ビデオリスト
		/// </summary>
		/// <param name="videoList"></param>
		public virtual bool SetVideoList(ArrayList videoList)
        {
            string nullStr = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?SetVideoList@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAM_NP$AAVArrayList@Collections@System@@@Z", 284, nullStr, "start", nullStr);
            // The internal list is created on first use and emptied on each call, so it holds only
            // the most recent input.
            if (m_videoList == null)
            {
                m_videoList = new ArrayList();
            }
            m_videoList.Clear();

            // Each element must be an ExporterVideoData or the cast throws, and a null videoList
            // throws at Count.
            for (int i = 0; i < videoList.Count; i++)
            {
                ExporterVideoData temp = (ExporterVideoData)videoList[i];
                //Can not set same video data
                ExporterVideoData video = new ExporterVideoData();
                
                // Field values are copied into a fresh entry, so later assignments to the input
                // entries' fields do not reach the stored copies.
                video.isChanged = temp.isChanged;
                video.inPoint = temp.inPoint;
                video.outPoint = temp.outPoint;
                video.convertedFilePath = temp.convertedFilePath;
                video.isNeedConverted = temp.isNeedConverted;
                video.sourceFilePath = temp.sourceFilePath;
                video.title = temp.title;
                video.type = temp.type;
                video.direction = temp.direction;
                video.model = temp.model;
                video.contentID = temp.contentID;
                
                // コンテンツの撮影時刻を設定
                video.recordingDateTime = temp.recordingDateTime;
                video.channelName = temp.channelName;
                video.programInformation = temp.programInformation;
                video.thumbnailFrame = temp.thumbnailFrame;
                video.forceReEncodeIfMPEG = temp.forceReEncodeIfMPEG;
                video.durationMilliSec = temp.durationMilliSec;
                // chapterCollection below is assigned by reference, so each stored copy shares one
                // chapter collection with its input entry.
                video.createNewMovieFolder = temp.createNewMovieFolder;

                // チャプタリスト
                video.chapterCollection = temp.chapterCollection;
                video.playListName = temp.playListName;
                
                m_videoList.Add(video);
            }

            string resultStr = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?SetVideoList@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAM_NP$AAVArrayList@Collections@System@@@Z", 318, resultStr, "end", resultStr);

            return true;
        }

		/// <summary>
		/// 取得デイスクデータ
		/// </summary>
		/// <param name="format">指定フォーマット</param>
		/// <param name="IfNtsc">NTSCフラグ</param>
		/// <param name="onlyOne">Onlyoneフラグ</param>
		public virtual void GetDiscData(ref DISC_FORMAT format, ref bool IfNtsc, ref bool onlyOne)
        {
            string begin = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?GetDiscData@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAMXA$CAW4DISC_FORMAT@Model@4@A$CA_N1@Z", 29, begin, "start", begin);

            // The three ref arguments are overwritten from the disc model. A null disc model,
            // format selector or detail setting throws here.
            DiscModel disc = m_projectData.GetDiscModel();
            format = disc.GetDiscFormat().GetDiscFormat();
            // IfNtsc is true only for VIDEO_SYSTEM_MODEL.NTSC, and every other video system gives
            // false.
            IfNtsc = (disc.GetDetailSetting().GetVideoSystemModel() == VIDEO_SYSTEM_MODEL.NTSC);
            // onlyOne mirrors the disc model's adjust-bitrate flag.
            onlyOne = disc.GetAdjustBitrate();

            string end = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?GetDiscData@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAMXA$CAW4DISC_FORMAT@Model@4@A$CA_N1@Z", 43, end, "end", end);
        }

		/// <summary>
		/// プレビぅ用XMLファイル生成する
		/// </summary>
		/// <param name="filePath">出力したXMLファイル</param>
		/// <returns>成功/失敗</returns>
		public virtual bool MakePreviewFile(ref string filePath)
		{
            string begin = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?MakePreviewFile@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAM_NA$CAP$AAVString@System@@@Z", 324, begin, "start", begin);

			// XMLファイルライター
			XmlFileWriter xmlWriter = null;

			// 取得ビデオリスト
			ArrayList videoList = new ArrayList();

			bool ret = false;

			DiscModel discModel = m_projectData.GetDiscModel();

			// The content counter is reset from the contents model on every call, so IDs given to
			// chapter runs always continue from the project's current ID rather than from an
			// earlier build.
			m_contentID = m_projectData.GetContentsModel().GetCurID();

			// The list is built, including the disc-format read inside GetVideoList, before the
			// disc model is checked below.
			GetVideoList(videoList);

			// A null disc model or format selector returns false and leaves filePath as the caller
			// passed it.
			if (null == discModel)
				return false;

			DiscFormatSelect disc = discModel.GetDiscFormat();
			if (null == disc)
				return false;

			DISC_FORMAT discFormat = disc.GetDiscFormat();

			// DVD, BD (handled by the BD-J writer) and HDMVRECBD each choose their writer. Any
			// other format sets filePath to null and returns false.
			switch (discFormat)
			{
				case DISC_FORMAT.DVD:
					{
						xmlWriter = new WriteExporterDVDXml();
					}
					break;
				case DISC_FORMAT.BD:
					{
						xmlWriter = new WriteExporterBDJXml();
					}
					break;
				case DISC_FORMAT.HDMVRECBD:
					{
						xmlWriter = new WriteExporterMVXml();
					}
					break;
				default:
					{
						filePath = null;
						return false;
					}
			}

			// In preview mode only the preview flag is set, and the estimating and burning flags
			// are cleared.
			xmlWriter.SetEstimattingFlag(false);
			xmlWriter.SetPreviewFlag(true);
			xmlWriter.SetBurningFlag(false);

			xmlWriter.SetVideoList(videoList);

			// The writer receives both the built list and the whole project, and the path it
			// returns becomes filePath. True is returned whenever a writer was chosen, whatever
			// the path is.
			filePath = xmlWriter.WriteXMLFile(m_projectData);

            string end = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?MakePreviewFile@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAM_NA$CAP$AAVString@System@@@Z", 361, end, "end", end);

			ret = true;

			return ret;
		}

		/// <summary>
		/// 出力用XMLファイル生成する
		/// </summary>
		/// <param name="filePath">出力したXMLファイル</param>
		/// <returns>成功/失敗</returns>
		public virtual bool MakeExporterFile(ref string filePath)
		{
            string begin = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?MakeExporterFile@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAM_NA$CAP$AAVString@System@@@Z", 371, begin, "start", begin);

            // XMLファイルライター
            XmlFileWriter xmlWriter = null;

            // 取得ビデオリスト
            ArrayList videoList = new ArrayList();

            bool ret = false;

            DiscModel discModel = m_projectData.GetDiscModel();

            // The counter reset must come before GetVideoList so that the burned XML numbers its
            // runs from the project's current ID.
            m_contentID = m_projectData.GetContentsModel().GetCurID();

            GetVideoList(videoList);

            if (null == discModel)
                return false;

            DiscFormatSelect disc = discModel.GetDiscFormat();
            if (null == disc)
                return false;

            DISC_FORMAT discFormat = disc.GetDiscFormat();
            switch (discFormat)
            {
                case DISC_FORMAT.DVD:
                    {
                        xmlWriter = new WriteExporterDVDXml();
                    }
                    break;
                case DISC_FORMAT.BD:
                    {
                        xmlWriter = new WriteExporterBDJXml();
                    }
                    break;
                case DISC_FORMAT.HDMVRECBD:
                    {
                        xmlWriter = new WriteExporterMVXml();
                    }
                    break;
                default:
                    {
                        filePath = null;
                        return false;
                    }
            }

            // In burning mode only the burning flag is set. Apart from these flags, the steps
            // match the preview builder.
            xmlWriter.SetEstimattingFlag(false);
            xmlWriter.SetPreviewFlag(false);
            xmlWriter.SetBurningFlag(true);

            xmlWriter.SetVideoList(videoList);

            filePath = xmlWriter.WriteXMLFile(m_projectData);

            string end = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?MakeExporterFile@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAM_NA$CAP$AAVString@System@@@Z", 408, end, "end", end);

            ret = true;

            return ret;
		}

		/// <summary>
		/// 仮検証用XMLファイル生成する
		/// </summary>
		/// <param name="filePath">出力したXMLファイル</param>
		/// <returns>成功/失敗</returns>
		public virtual bool MakeEstimationFile(ref string filePath)
		{
            string begin = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?MakeEstimationFile@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAM_NA$CAP$AAVString@System@@@Z", 417, begin, "start", begin);

			// XMLファイルライター
			XmlFileWriter xmlWriter = null;

			// 取得ビデオリスト
			ArrayList videoList = new ArrayList();

			bool ret = false;

			DiscModel discModel = m_projectData.GetDiscModel();


			m_contentID = m_projectData.GetContentsModel().GetCurID();

			GetVideoList(videoList);

			if (null == discModel)
				return false;

			DiscFormatSelect disc = discModel.GetDiscFormat();
			if (null == disc)
				return false;

			DISC_FORMAT discFormat = disc.GetDiscFormat();
			switch (discFormat)
			{
				case DISC_FORMAT.DVD:
					{
						xmlWriter = new WriteExporterDVDXml();
					}
					break;
				case DISC_FORMAT.BD:
					{
						xmlWriter = new WriteExporterBDJXml();
					}
					break;
				case DISC_FORMAT.HDMVRECBD:
					{
						xmlWriter = new WriteExporterMVXml();
					}
					break;
				default:
					{
						filePath = null;
						return false;
					}
			}

			// In estimation mode only the estimating flag is set.
			xmlWriter.SetEstimattingFlag(true);
			xmlWriter.SetPreviewFlag(false);
			xmlWriter.SetBurningFlag(false);

			xmlWriter.SetVideoList(videoList);

			filePath = xmlWriter.WriteXMLFile(m_projectData);

			// The estimating flag is switched off only after WriteXMLFile has produced the file,
			// so the write itself runs in estimation mode.
			xmlWriter.SetEstimattingFlag(false);

            string end = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?MakeEstimationFile@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAM_NA$CAP$AAVString@System@@@Z", 455, end, "end", end);

			ret = true;

			return ret;
		}

		/// <summary>
		/// BDJ->DVD、BD->DVDのアップデートを実現
		/// </summary>
		/// <param name="filePath">出力したXMLファイル</param>
		/// <returns>成功/失敗</returns>
        public virtual bool MakeUpdateFile(ref string filePath)
        {
            string nullStr = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?MakeUpdateFile@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAM_NA$CAP$AAVString@System@@@Z", 464, nullStr, "start", nullStr);
            // XMLファイルライター
            //MakeUpdateから、BDJ専用に変更
            //アップデートだからBDJであって、スクラッチから作ったかどうかは関係ない
            WriteExporterBDJXml xmlWriter = new WriteExporterBDJXml();

            // The BD-J writer is used regardless of the project's disc format, and the
            // parameterless WriteXMLFile receives neither m_projectData nor a video list. True is
            // returned whatever path comes back.
            filePath = xmlWriter.WriteXMLFile();

            string resultStr = "";
            LogWrite.GetLogWrite().Log(".\\ProjectConverter.cpp", "?MakeUpdateFile@ProjectConverter@ProjectManagement@Logic@Temujin@@$$FU$AAM_NA$CAP$AAVString@System@@@Z", 470, resultStr, "end", resultStr);
            return true;
        }

		/// <summary>
		/// 推定データ取得する
		/// </summary>
		/// <param name="videoData">videoデータ</param>
		/// <param name="pictureData">画像データ</param>
		/// <returns>成功/失敗</returns>
		public virtual bool GetEstimateData(ArrayList videoData, ArrayList pictureData)
		{
			// Both lists must be non-null. Otherwise false is returned and neither list is
			// cleared.
			if (null != videoData && null != pictureData)
			{
				videoData.Clear();
				pictureData.Clear();

				// All playlists are walked, image playlists included, and each media item is
				// sorted by its own type. Types other than IMAGE and VIDEO add nothing.
				Collection<PlaylistData> dataCollection = new Collection<PlaylistData>();
				m_projectData.GetContentsModel().GetPlaylistData(dataCollection);

				// The counter is reset here but never advanced, because estimation entries carry
				// no content IDs.
				m_contentID = m_projectData.GetContentsModel().GetCurID();

				// アイテム列
				for (int j = 0; j < dataCollection.Count; j++)
				{
					// アイテム
					ObservableCollection<MediaFileProperty> mediaCollection = dataCollection[j].ContentsData;

					// セル列
					for (int i = 0; i < mediaCollection.Count; i++)
					{
						// セル
						MediaFileProperty media = mediaCollection[i];
						
						// 画像の場合：
						if (media.Type == FileType.IMAGE)
						{
							// A picture entry needs only its source path.
							EstimatePictureData picture = new EstimatePictureData();
							picture.sourcePath = media.FileFullPath;
							pictureData.Add(picture);

						}
						// 動画の場合：
						else if (media.Type == FileType.VIDEO)
						{
                            //ビデオ状態が改められた場合：
							if (media.State == FileState.changed)
							{
								// チャプタを取得する。
								Collection<Chapter> chapter = media.ChapterList;
								// チャプタがある場合：
								if (chapter.Count > 0)
								{
									//チャプタから、画像と動画を分別する
									int inPoint = 0;
									// This is the same run split as in AddDataToVideoList, but
									// each run becomes a time range in seconds from StartSec to
									// EndSec, and single- and multi-chapter runs are treated
									// alike. Example: CutState [true, false, true] gives two
									// ranges, chapter 0 alone and chapter 2 alone.
									for (int j2 = 0; j2 < chapter.Count; j2++)
									{
										if (true != chapter[j2].CutState || j2 == chapter.Count - 1)
										{
											if ((inPoint > (j2 - 1)) && (j2 != (chapter.Count - 1) || true != chapter[j2].CutState))
											{
												inPoint++;
												continue;
											}
											// (エクスポート用)チャプタの開始位置
											Chapter inPointChapter = chapter[inPoint];
											Chapter tempChpater;
											// チャプタの終了位置
											if ((j2 == (chapter.Count - 1)) && (chapter[j2].CutState))
											{
												tempChpater = chapter[j2];
											}
											else
											{
												tempChpater = chapter[j2 - 1];
											}

											EstimateVideoData et1 = new EstimateVideoData();
											et1.sourcePath = media.FileFullPath;
											et1.inPoint = inPointChapter.StartSec;
											et1.outPoint = tempChpater.EndSec;
											videoData.Add(et1);

											inPoint = (j2 - 1) + 2;
										}
									}

								}
                                //チャプタの数は０場合：
								else if (chapter.Count == 0)
								{
									// Edited media without chapters are estimated over their full
									// length, from 0 to Duration, whereas export entries carry
									// OriDuration.
									EstimateVideoData et = new EstimateVideoData();
									et.sourcePath = media.FileFullPath;
									et.inPoint = 0;
									et.outPoint = media.Duration;
									videoData.Add(et);
								}
							}
                            //ビデオ状態は通常場合：
							else
							{
								// Unchanged media are estimated whole as well, and any chapters
								// they have are ignored.
								EstimateVideoData et = new EstimateVideoData();
								et.sourcePath = media.FileFullPath;
								et.inPoint = 0;
								et.outPoint = media.Duration;
								videoData.Add(et);
							}
						}
					}
				}
				// True means both lists were rebuilt. It is returned even when no pictures or
				// videos were found.
				return true;
			}
			else
			{
				return false;
			}
		}
    }
}
