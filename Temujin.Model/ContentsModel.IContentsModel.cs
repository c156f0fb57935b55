using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using Bravenia.Model;
using PMBLabel;

namespace Temujin.Model
{
	/// <summary>
	/// The content edits of the contents editor (011) on the tray files and playlists of this
	/// model: IContentsModel. Files are MediaFileProperty entries of the tray, or tray IDs (int),
	/// as in AddMediaFile.
	/// </summary>
	public partial class ContentsModel : IContentsModel
	{
		/// <summary>RenamePlaylist: the name was taken</summary>
		public const int RENAME_OK = 1;
		/// <summary>RenamePlaylist: another playlist of the same kind has that name</summary>
		public const int RENAME_SAME_NAME = 2;

		private Dictionary<FileType, string> m_defaultPlaylistNames = new Dictionary<FileType, string>();
		private ArrayList m_playlistIcons = new ArrayList();
		private ArrayList m_specialIcons = new ArrayList();
		private object m_videoIcon = null;
		private DisplayModel m_displayModel = DisplayModel.ThumbModel;
		private DiscChangeOpeType m_discChangeOpeType;
		private List<MediaFileAddInfo> m_fileAddInfos = new List<MediaFileAddInfo>();
		private List<ProgressInfo> m_progressObjs = new List<ProgressInfo>();
		private ArrayList m_samepathFiles = new ArrayList();
		private CancleOperation m_addingCancelState = CancleOperation.CancelAddingFileDecommit;
		private int m_stillCount = int.MaxValue;
		private int m_movieCount = int.MaxValue;
		private int m_trayChapterNumber = int.MaxValue;
		private int m_playlistChapterNumber = int.MaxValue;
		/// <summary>SetPlaylistNumRule: how many playlists of each kind the disc takes</summary>
		private Dictionary<FileType, int> m_playlistNumRules = new Dictionary<FileType, int>();
		/// <summary>IsPMBLabelInfo: the files of each PMB label</summary>
		private Dictionary<string, ArrayList> m_labelFiles = new Dictionary<string, ArrayList>();
		private string m_noLabelName = string.Empty;
		/// <summary>Numbers the playlists made from the material tray (ClearChapterNum restarts it)</summary>
		private int m_chapterNum = 0;
		private bool m_isMTrayEventClustering = false;
		/// <summary>Files added as movie story (VMP) files</summary>
		private List<string> m_vmpFiles = new List<string>();
		private PlaylistData m_mtreePlaylist = null;

		/// <summary>Removes the files from the playlist (every place they stand in it).</summary>
		public bool DeleteMediaFile(ArrayList fileList, PlaylistData playlist)
		{
			if (playlist == null || fileList == null)
			{
				return false;
			}
			foreach (object item in fileList)
			{
				MediaFileProperty prop = ToFile(item);
				while (prop != null && playlist.ContentsData.Remove(prop))
				{
				}
			}
			UpdatePlaylistIcons();
			return true;
		}

		/// <summary>Moves the file at position from of the playlist to position to.</summary>
		public bool SortMediaFile(PlaylistData playlist, int from, int to)
		{
			if (playlist == null || !IsIndex(from, playlist.ContentsData.Count) || !IsIndex(to, playlist.ContentsData.Count))
			{
				return false;
			}
			playlist.ContentsData.Move(from, to);
			return true;
		}

		public bool DeletePlaylist(PlaylistData playlist)
		{
			bool removed = m_playlists.Remove(playlist);
			UpdatePlaylistIcons();
			return removed;
		}

		/// <summary>
		/// Gives the playlist the name curPlaylistName, or checks the name already set on it when
		/// curPlaylistName is null. RENAME_SAME_NAME when another playlist of its kind has the name
		/// (ignoring case), and the playlist keeps its old name.
		/// </summary>
		public int RenamePlaylist(PlaylistData orgPlaylist, string curPlaylistName)
		{
			string name = curPlaylistName ?? orgPlaylist.Name;
			foreach (PlaylistData playlist in m_playlists)
			{
				if (playlist != orgPlaylist && playlist.Type == orgPlaylist.Type && !playlist.IsAddModel
					&& string.Equals(playlist.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return RENAME_SAME_NAME;
				}
			}
			orgPlaylist.Name = name;
			UpdatePlaylistIcons();
			return RENAME_OK;
		}

		/// <summary>
		/// Moves the playlist at position from among the playlists of the kind to position to.
		/// </summary>
		public bool SortPlaylist(FileType type, int from, int to)
		{
			ObservableCollection<PlaylistData> ofType = GetUIBindingData(type);
			if (!IsIndex(from, ofType.Count) || !IsIndex(to, ofType.Count))
			{
				return false;
			}
			PlaylistData moved = ofType[from];
			int target = m_playlists.IndexOf(ofType[to]);
			m_playlists.Remove(moved);
			m_playlists.Insert(target, moved);
			UpdatePlaylistIcons();
			return true;
		}

		/// <summary>
		/// Turns the pictures by rotateDirection degrees (90 clockwise, -90 back); Direction stays
		/// within 0 to 359.
		/// </summary>
		public bool PictureRotate(ArrayList picList, int rotateDirection)
		{
			if (picList == null)
			{
				return false;
			}
			foreach (object item in picList)
			{
				MediaFileProperty prop = ToFile(item);
				if (prop != null)
				{
					prop.Direction = ((prop.Direction + rotateDirection) % 360 + 360) % 360;
				}
			}
			return true;
		}

		/// <summary>
		/// Takes back the files that AddMediaSource left waiting for conversion: a file whose
		/// intermediate file was made (FileFullPath) is read, one whose conversion failed leaves the
		/// tray and the playlists. fileList holds such files, or the paths AddMediaSource returned
		/// as the conversion left them: each the intermediate file of the file added in its place
		/// (whose source becomes its PreConvertedPath), or empty when none was made. The views
		/// following the add are told its end (the files were counted when AddMediaSource took them).
		/// </summary>
		public SourceAddError AddConvertedMediaSource(ArrayList fileList, PlaylistData playlist)
		{
			SourceAddError error = SourceAddError.None;
			if (fileList == null)
			{
				return error;
			}
			ArrayList failed = new ArrayList();
			List<MediaFileProperty> waiting;
			m_waitingFiles.TryGetValue(fileList, out waiting);
			m_waitingFiles.Remove(fileList);
			for (int i = 0; i < fileList.Count; i++)
			{
				MediaFileProperty prop = fileList[i] as MediaFileProperty;
				if (prop == null && waiting != null && i < waiting.Count)
				{
					prop = waiting[i];
					prop.PreConvertedPath = prop.FileFullPath;
					prop.FileFullPath = fileList[i] as string;
				}
				if (prop != null)
				{
					if (!string.IsNullOrEmpty(prop.FileFullPath) && File.Exists(prop.FileFullPath))
					{
						MediaFileManager.GetInstance().GetMediaFileProperty(prop.FileFullPath, prop, false);
					}
					else
					{
						failed.Add(prop);
						error = SourceAddError.FileNotExist;
					}
				}
			}
			DeleteMediaSource(failed);
			ReportAddEnd(new Collection<ErrorInfo>());
			return error;
		}

		/// <summary>Files dropped on the tray (playlist null) or on a playlist.</summary>
		public ArrayList DragDropAdd(ArrayList fileList, Object playlist, ref SourceAddError error)
		{
			return AddMediaSource(fileList, playlist as PlaylistData, false, false, ref error);
		}

		/// <summary>The playlists of the kind, in their order.</summary>
		public ObservableCollection<PlaylistData> GetUIBindingData(FileType type)
		{
			ObservableCollection<PlaylistData> ofType = new ObservableCollection<PlaylistData>();
			foreach (PlaylistData playlist in m_playlists)
			{
				if (playlist.Type == type)
				{
					ofType.Add(playlist);
				}
			}
			return ofType;
		}

		/// <summary>Puts the given playlists in place of the model's playlists.</summary>
		public bool SetPlaylistData(Collection<PlaylistData> playlistData)
		{
			m_playlists.Clear();
			foreach (PlaylistData playlist in playlistData)
			{
				m_playlists.Add(playlist);
			}
			UpdatePlaylistIcons();
			return true;
		}

		/// <summary>The name (before its number) that CreatePlaylist gives an unnamed playlist of the kind.</summary>
		public bool SetDefaultPlaylistName(string name, FileType type)
		{
			m_defaultPlaylistNames[type] = name;
			return true;
		}

		/// <summary>
		/// Moves the files from playlist from to the end of playlist to; with no from, the files are
		/// copied there. Returns the number of files put in to.
		/// </summary>
		public int CutPasteContents(Collection<MediaFileProperty> fileList, PlaylistData from, PlaylistData to)
		{
			int count = 0;
			if (fileList == null || to == null)
			{
				return count;
			}
			foreach (MediaFileProperty prop in fileList)
			{
				if (from != null)
				{
					from.ContentsData.Remove(prop);
				}
				to.ContentsData.Add(prop);
				count++;
			}
			UpdatePlaylistIcons();
			return count;
		}

		/// <summary>Sorts the tray by the column; files that compare equal keep their order.</summary>
		public bool ResourceTraySort(TraySortType type, SortDirection dir)
		{
			Comparison<MediaFileProperty> compare;
			switch (type)
			{
				case TraySortType.FileName:
					compare = (a, b) => string.Compare(a.FileName, b.FileName, StringComparison.OrdinalIgnoreCase);
					break;
				case TraySortType.MovieDuration:
					compare = (a, b) => a.Duration.CompareTo(b.Duration);
					break;
				case TraySortType.State:
					compare = (a, b) => a.State.CompareTo(b.State);
					break;
				case TraySortType.TakenTimetag:
					compare = (a, b) => TakenTimeOf(a).CompareTo(TakenTimeOf(b));
					break;
				case TraySortType.FileType:
					compare = (a, b) => a.Type.CompareTo(b.Type);
					break;
				case TraySortType.MakerName:
				case TraySortType.ModelName:
					compare = (a, b) => string.Compare(a.Model, b.Model, StringComparison.OrdinalIgnoreCase);
					break;
				default:
					return false;
			}
			if (dir == SortDirection.Descending)
			{
				Comparison<MediaFileProperty> ascending = compare;
				compare = (a, b) => ascending(b, a);
			}
			Reorder(m_trayData, compare);
			return true;
		}

		/// <summary>
		/// Sorts the files of the playlist by the sort type and keeps the type on the playlist.
		/// OneRotate leaves the order as it is.
		/// </summary>
		public bool PlaylistContentsAutoSort(PlaylistData playlist, SortType type)
		{
			if (playlist == null)
			{
				return false;
			}
			switch (type)
			{
				case SortType.TakenTime:
					Reorder(playlist.ContentsData, (a, b) => TakenTimeOf(a).CompareTo(TakenTimeOf(b)));
					break;
				case SortType.UpdateTime:
					Reorder(playlist.ContentsData, (a, b) => UpdateTimeOf(a).CompareTo(UpdateTimeOf(b)));
					break;
			}
			playlist.PreSortType = playlist.SType;
			playlist.SType = type;
			return true;
		}

		/// <summary>Takes the edited shooting dates: a movie whose date changed counts as changed.</summary>
		public bool UpdateVideoTakenTime(ArrayList videoList)
		{
			if (videoList == null)
			{
				return false;
			}
			foreach (object item in videoList)
			{
				MediaFileProperty prop = ToFile(item);
				if (prop != null && prop.TakenTime != prop.OldTakenTime)
				{
					prop.State = FileState.changed;
				}
			}
			return true;
		}

		public int SetPlaylistIcons(ArrayList icons)
		{
			m_playlistIcons = icons ?? new ArrayList();
			return m_playlistIcons.Count;
		}

		public int SetVideoIcon(object icon)
		{
			m_videoIcon = icon;
			return 0;
		}

		public int SetSpecialIcons(ArrayList icons)
		{
			m_specialIcons = icons ?? new ArrayList();
			return m_specialIcons.Count;
		}

		public bool SetDisplayModel(DisplayModel model)
		{
			m_displayModel = model;
			return true;
		}

		/// <summary>
		/// Splits the playlist (or, with none, every playlist of the kind) into one playlist per
		/// shooting day, in date order, named by the date; files with no shooting date go last,
		/// under the old playlist's name. The new playlists stand where the old one stood; the old
		/// PlaylistData objects are left as they were, so that Undo can put them back.
		/// </summary>
		public EvcOpeError EventClustering(PlaylistData playlist, FileType type)
		{
			List<PlaylistData> targets = new List<PlaylistData>();
			if (m_isMTrayEventClustering)
			{
				return ClusterMaterialTray(playlist, type);
			}
			if (playlist != null)
			{
				if (m_playlists.Contains(playlist) && playlist.ContentsData.Count > 0)
				{
					targets.Add(playlist);
				}
			}
			else
			{
				foreach (PlaylistData candidate in m_playlists)
				{
					if (candidate.Type == type && !candidate.IsAddModel && candidate.ContentsData.Count > 0)
					{
						targets.Add(candidate);
					}
				}
			}
			if (targets.Count == 0)
			{
				return EvcOpeError.NoTgtEvent;
			}

			foreach (PlaylistData target in targets)
			{
				SortedDictionary<DateTime, PlaylistData> events = new SortedDictionary<DateTime, PlaylistData>();
				PlaylistData undated = null;
				foreach (MediaFileProperty prop in target.ContentsData)
				{
					DateTime taken = TakenTimeOf(prop);
					PlaylistData eventList;
					if (taken == DateTime.MaxValue)
					{
						if (undated == null)
						{
							undated = NewPlaylist(target.Type, target.Name);
						}
						eventList = undated;
					}
					else if (!events.TryGetValue(taken.Date, out eventList))
					{
						eventList = NewPlaylist(target.Type, taken.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture));
						events.Add(taken.Date, eventList);
					}
					eventList.ContentsData.Add(prop);
				}
				int index = m_playlists.IndexOf(target);
				m_playlists.RemoveAt(index);
				foreach (PlaylistData eventList in events.Values)
				{
					m_playlists.Insert(index++, eventList);
				}
				if (undated != null)
				{
					m_playlists.Insert(index, undated);
				}
			}
			UpdatePlaylistIcons();
			return EvcOpeError.NoError;
		}

		/// <summary>Takes away the "add a playlist" entries; returns how many there were.</summary>
		public int CancelAddModel()
		{
			int count = 0;
			for (int i = m_playlists.Count - 1; i >= 0; i--)
			{
				if (m_playlists[i].IsAddModel)
				{
					m_playlists.RemoveAt(i);
					count++;
				}
			}
			return count;
		}

		/// <summary>Registers a view that follows the adding of files; returns the number registered.</summary>
		public int SetFileAddInfoIf(MediaFileAddInfo info)
		{
			if (info != null && !m_fileAddInfos.Contains(info))
			{
				m_fileAddInfos.Add(info);
			}
			return m_fileAddInfos.Count;
		}

		public int DelFileAddInfoIf(MediaFileAddInfo info)
		{
			m_fileAddInfos.Remove(info);
			return m_fileAddInfos.Count;
		}

		public bool SetDiscChangeOpeType(DiscChangeOpeType opeType)
		{
			m_discChangeOpeType = opeType;
			return true;
		}

		/// <summary>
		/// Files added under a path that the tray already holds, kept until they are dealt with;
		/// returns the number kept.
		/// </summary>
		public int AddSamepathFiles(ArrayList files)
		{
			if (files != null)
			{
				m_samepathFiles.AddRange(files);
			}
			return m_samepathFiles.Count;
		}

		public int DeleteSamepathFiles(ArrayList files)
		{
			if (files != null)
			{
				foreach (object file in files)
				{
					m_samepathFiles.Remove(file);
				}
			}
			return m_samepathFiles.Count;
		}

		/// <summary>
		/// The files of the playlist from startIndex to endIndex (both included, cut to the
		/// playlist), whose thumbnails the views show.
		/// </summary>
		public ArrayList GetImageThumbnail(PlaylistData playlist, int startIndex, int endIndex)
		{
			ArrayList files = new ArrayList();
			if (playlist == null)
			{
				return files;
			}
			for (int i = Math.Max(0, startIndex); i <= endIndex && i < playlist.ContentsData.Count; i++)
			{
				files.Add(playlist.ContentsData[i]);
			}
			return files;
		}

		/// <summary>
		/// Sets how many pictures and movies the disc takes; returns the tray files beyond those
		/// numbers (in tray order), which the disc cannot hold.
		/// </summary>
		public ArrayList SetStillMovieCount(int stillCount, int movieCount)
		{
			m_stillCount = stillCount;
			m_movieCount = movieCount;
			ArrayList over = new ArrayList();
			int stills = 0;
			int movies = 0;
			foreach (MediaFileProperty prop in m_trayData)
			{
				if (prop.Type == FileType.VIDEO)
				{
					if (++movies > m_movieCount)
					{
						over.Add(prop);
					}
				}
				else if (prop.Type == FileType.IMAGE)
				{
					if (++stills > m_stillCount)
					{
						over.Add(prop);
					}
				}
			}
			return over;
		}

		/// <summary>
		/// Sets how many chapters a tray movie and a playlist may have; returns the tray files and
		/// the playlists that have more.
		/// </summary>
		public ArrayList SetChapterNumber(int sourceTrayChapter, int playlistChapter)
		{
			m_trayChapterNumber = sourceTrayChapter;
			m_playlistChapterNumber = playlistChapter;
			ArrayList over = new ArrayList();
			foreach (MediaFileProperty prop in m_trayData)
			{
				if (ChapterCount(prop) > m_trayChapterNumber)
				{
					over.Add(prop);
				}
			}
			foreach (PlaylistData playlist in m_playlists)
			{
				int chapters = 0;
				foreach (MediaFileProperty prop in playlist.ContentsData)
				{
					chapters += ChapterCount(prop);
				}
				if (chapters > m_playlistChapterNumber)
				{
					over.Add(playlist);
				}
			}
			return over;
		}

		public void AttachProgressObj(ProgressInfo obj)
		{
			if (obj != null && !m_progressObjs.Contains(obj))
			{
				m_progressObjs.Add(obj);
			}
		}

		public void DetachProgressObj(ProgressInfo obj)
		{
			m_progressObjs.Remove(obj);
		}

		/// <summary>
		/// Makes a playlist when the chapters and contents that exist leave room for it under the
		/// numbers set by SetChapterNumber and SetStillMovieCount; null when they do not.
		/// </summary>
		public PlaylistData CreateSpecPlaylist(FileType type, string playlistName, int existsChapterNumber, int existsContentsNumber)
		{
			int contentsLimit = type == FileType.VIDEO ? m_movieCount : m_stillCount;
			if (existsChapterNumber >= m_playlistChapterNumber || existsContentsNumber >= contentsLimit)
			{
				return null;
			}
			return CreatePlaylist(type, playlistName, false);
		}

		/// <summary>Keeps the step of cancelling the running file add.</summary>
		public bool CancelAddingFileOperation(CancleOperation operation)
		{
			m_addingCancelState = operation;
			return true;
		}

		/// <summary>The program ends: the contents and the views attached to the model are let go.</summary>
		public bool SystemShutdown()
		{
			m_fileAddInfos.Clear();
			m_progressObjs.Clear();
			m_samepathFiles.Clear();
			ClearContents();
			return true;
		}

		/// <summary>The number of playlists of the kind ("add a playlist" entries not counted).</summary>
		public int GetPlaylistCount(FileType type)
		{
			int count = 0;
			foreach (PlaylistData playlist in m_playlists)
			{
				if (playlist.Type == type && !playlist.IsAddModel)
				{
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Reads the PMB labels of the files (paths) into the label map that GetresultMap hands
		/// out; true when any file has a label.
		/// </summary>
		public bool IsPMBLabelInfo(ArrayList fileList)
		{
			m_labelFiles.Clear();
			if (fileList == null)
			{
				return false;
			}
			foreach (object item in fileList)
			{
				string path = item as string;
				if (string.IsNullOrEmpty(path))
				{
					continue;
				}
				foreach (string label in PMBLabelDatabase.GetInstance().GetLabels(path))
				{
					ArrayList files;
					if (!m_labelFiles.TryGetValue(label, out files))
					{
						files = new ArrayList();
						m_labelFiles.Add(label, files);
					}
					files.Add(path);
				}
			}
			return m_labelFiles.Count > 0;
		}

		public Dictionary<string, ArrayList> GetresultMap()
		{
			return m_labelFiles;
		}

		/// <summary>The name of the playlist that takes the files with no PMB label.</summary>
		public bool SetNoLableStringResource(string name)
		{
			m_noLabelName = name ?? string.Empty;
			return true;
		}

		public bool SetPlaylistNumRule(FileType type, int maxCount)
		{
			m_playlistNumRules[type] = maxCount;
			return true;
		}

		/// <summary>
		/// Makes a playlist of the kind for each PMB label of the files (and one under the
		/// no-label name for files with none), as far as the playlist rule of the kind allows;
		/// CONTENT_REACH_LIMIT when a label got no playlist.
		/// </summary>
		public bool CreatePlaylistByLabelFromPMB(FileType type, ArrayList fileList, bool isAddModel, ref SourceAddError error)
		{
			bool created = false;
			foreach (string label in LabelsOf(fileList))
			{
				if (FindPlaylist(type, label) != null)
				{
					continue;
				}
				if (GetPlaylistCount(type) >= PlaylistNumRule(type))
				{
					error = SourceAddError.CONTENT_REACH_LIMIT;
					break;
				}
				CreatePlaylist(type, label, isAddModel);
				created = true;
			}
			return created;
		}

		/// <summary>
		/// Adds the files (paths) to the tray and to the playlists of the kind named after their
		/// PMB labels (the no-label playlist for files with none); returns the files that wait for
		/// conversion.
		/// </summary>
		public ArrayList AddMediaSourceFromPMB(FileType type, ArrayList fileList, bool isFromImporter, bool isFromProject, ref SourceAddError error)
		{
			Dictionary<PlaylistData, ArrayList> filesOfPlaylist = new Dictionary<PlaylistData, ArrayList>();
			if (fileList != null)
			{
				foreach (object item in fileList)
				{
					string path = item as string;
					List<string> labels = LabelsOfFile(path);
					foreach (string label in labels)
					{
						PlaylistData playlist = FindPlaylist(type, label);
						if (playlist == null)
						{
							error = SourceAddError.CONTENT_REACH_LIMIT;
							continue;
						}
						ArrayList files;
						if (!filesOfPlaylist.TryGetValue(playlist, out files))
						{
							files = new ArrayList();
							filesOfPlaylist.Add(playlist, files);
						}
						files.Add(path);
					}
				}
			}
			return AddMediaSource2MutiPlaylist(filesOfPlaylist, isFromImporter, isFromProject);
		}

		/// <summary>
		/// Adds each list of files (paths) to the tray once and to its playlist; returns the files
		/// that wait for conversion.
		/// </summary>
		public ArrayList AddMediaSource2MutiPlaylist(Dictionary<PlaylistData, ArrayList> filesOfPlaylist, bool isFromImporter, bool isFromProject)
		{
			ArrayList preConverted = new ArrayList();
			if (filesOfPlaylist == null)
			{
				return preConverted;
			}
			Collection<ErrorInfo> errors = new Collection<ErrorInfo>();
			List<MediaFileProperty> waiting = new List<MediaFileProperty>();
			Dictionary<string, MediaFileProperty> added = new Dictionary<string, MediaFileProperty>(StringComparer.OrdinalIgnoreCase);
			foreach (KeyValuePair<PlaylistData, ArrayList> pair in filesOfPlaylist)
			{
				ArrayList newFiles = new ArrayList();
				foreach (object item in pair.Value)
				{
					string path = item as string;
					MediaFileProperty prop;
					if (path != null && added.TryGetValue(path, out prop))
					{
						pair.Key.ContentsData.Add(prop);
					}
					else
					{
						newFiles.Add(item);
					}
				}
				int trayCount = m_trayData.Count;
				SourceAddError error = SourceAddError.None;
				preConverted.AddRange(AddSources(newFiles, pair.Key, isFromProject, errors, waiting, ref error));
				for (int i = trayCount; i < m_trayData.Count; i++)
				{
					MediaFileProperty prop = m_trayData[i];
					string key = prop.FileFullPath ?? prop.PreConvertedPath;
					if (key != null && !added.ContainsKey(key))
					{
						added.Add(key, prop);
					}
				}
			}
			if (waiting.Count > 0)
			{
				m_waitingFiles[preConverted] = waiting;
			}
			ReportAddEnd(errors);
			return preConverted;
		}

		/// <summary>The kind of the playlist, or of the tray file, with the ID; false when none has it.</summary>
		public bool GetItemTypeById(int id, out FileType type)
		{
			foreach (PlaylistData playlist in m_playlists)
			{
				if (playlist.PlaylistID == id)
				{
					type = playlist.Type;
					return true;
				}
			}
			MediaFileProperty prop = FindByID(id);
			if (prop != null)
			{
				type = prop.Type;
				return true;
			}
			type = FileType.Unknown;
			return false;
		}

		/// <summary>
		/// Renames the playlist with the ID; false when there is none, or when another playlist of
		/// its kind has the name.
		/// </summary>
		public bool RenamePlaylistByID(int id, string name, out FileType type)
		{
			type = FileType.Unknown;
			foreach (PlaylistData playlist in m_playlists)
			{
				if (playlist.PlaylistID == id)
				{
					type = playlist.Type;
					return RenamePlaylist(playlist, name) == RENAME_OK;
				}
			}
			return false;
		}

		/// <summary>
		/// In the playlist with playlistID (any playlist for -1): the file holding the chapter with
		/// the ID, with that chapter; or the file with the ID and no chapter; null when none.
		/// </summary>
		public MediaFileProperty GetChapterByID(int playlistID, int id, out Chapter chapter)
		{
			chapter = null;
			MediaFileProperty fileWithID = null;
			foreach (PlaylistData playlist in m_playlists)
			{
				if (playlistID != -1 && playlist.PlaylistID != playlistID)
				{
					continue;
				}
				foreach (MediaFileProperty prop in playlist.ContentsData)
				{
					if (prop.ChapterList != null)
					{
						foreach (Chapter candidate in prop.ChapterList)
						{
							if (candidate.ID == id)
							{
								chapter = candidate;
								return prop;
							}
						}
					}
					if (fileWithID == null && prop.ID == id)
					{
						fileWithID = prop;
					}
				}
			}
			return fileWithID;
		}

		/// <summary>Lets go of what the model keeps only while files are added.</summary>
		public bool KillTemStorage()
		{
			m_samepathFiles.Clear();
			m_labelFiles.Clear();
			m_progressObjs.Clear();
			return true;
		}

		/// <summary>
		/// Adds one item of an online album to the playlist as it arrives; false when the playlist
		/// already holds it.
		/// </summary>
		public bool AddOnlineContentsOneByOne(PlaylistData playlist, MediaFileProperty file)
		{
			if (playlist == null || file == null || playlist.ContentsData.Contains(file))
			{
				return false;
			}
			file.IsOnlineContent = true;
			playlist.ContentsData.Add(file);
			UpdatePlaylistIcons();
			return true;
		}

		public void ClearChapterNum()
		{
			m_chapterNum = 0;
		}

		/// <summary>While set, EventClustering makes playlists of the material tray's files.</summary>
		public void SetMTrayEventClusteringFlag(bool isMTray)
		{
			m_isMTrayEventClustering = isMTray;
		}

		/// <summary>
		/// Puts the files (paths of the material tray's files) of the kind into playlists:
		/// AddToCurrentPlaylist into the last playlist of the kind (a new one when there is none),
		/// SplitPlaylist one new playlist per folder while the playlist rule of the kind allows
		/// (the rest into the last one, with CONTENT_REACH_LIMIT). The files join the tray.
		/// Returns the playlists that took files.
		/// </summary>
		public ObservableCollection<PlaylistData> SplitPlayList(PlaylistData source, CreatePlaylistType createType, FileType type, ArrayList fileList, ref SourceAddError error)
		{
			ObservableCollection<PlaylistData> filled = new ObservableCollection<PlaylistData>();
			if (source == null || fileList == null)
			{
				return filled;
			}
			List<string> groupNames = new List<string>();
			Dictionary<string, ArrayList> groups = new Dictionary<string, ArrayList>(StringComparer.OrdinalIgnoreCase);
			foreach (object item in fileList)
			{
				MediaFileProperty prop = FindInPlaylist(source, item as string);
				if (prop == null)
				{
					error = SourceAddError.FileNotExist;
					continue;
				}
				string group = createType == CreatePlaylistType.SplitPlaylist
					? Path.GetFileName(Path.GetDirectoryName(prop.FileFullPath)) : string.Empty;
				ArrayList files;
				if (!groups.TryGetValue(group, out files))
				{
					files = new ArrayList();
					groups.Add(group, files);
					groupNames.Add(group);
				}
				files.Add(prop);
			}

			PlaylistData target = null;
			foreach (string group in groupNames)
			{
				if (createType == CreatePlaylistType.SplitPlaylist)
				{
					if (GetPlaylistCount(type) < PlaylistNumRule(type))
					{
						target = CreatePlaylist(type, string.IsNullOrEmpty(group) ? DefaultPlaylistName(type) + (++m_chapterNum) : group, false);
					}
					else
					{
						error = SourceAddError.CONTENT_REACH_LIMIT;
						if (target == null)
						{
							target = LastPlaylist(type);
						}
					}
				}
				else
				{
					target = LastPlaylist(type);
					if (target == null)
					{
						target = CreatePlaylist(type, DefaultPlaylistName(type) + (++m_chapterNum), false);
					}
				}
				if (target == null)
				{
					continue;
				}
				foreach (MediaFileProperty prop in groups[group])
				{
					if (!m_trayData.Contains(prop))
					{
						prop.ID = ++m_curID;
						m_trayData.Add(prop);
					}
					target.ContentsData.Add(prop);
				}
				if (!filled.Contains(target))
				{
					filled.Add(target);
				}
			}
			UpdatePlaylistIcons();
			return filled;
		}

		/// <summary>Adds files to the material tray's playlist (and the tray).</summary>
		public ArrayList AddMTreeMediaSource(ArrayList fileList, PlaylistData playlist, bool isFromProject, ref SourceAddError error)
		{
			return AddMediaSource(fileList, playlist, false, isFromProject, ref error);
		}

		/// <summary>Adds a movie story (VMP) file, which CheckFileIsVMP then knows.</summary>
		public ArrayList AddVMSMediaSoure(string fileName, PlaylistData playlist, ref SourceAddError error)
		{
			if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName) && !CheckFileIsVMP(fileName))
			{
				m_vmpFiles.Add(fileName);
			}
			return AddMediaSource(new ArrayList { fileName }, playlist, false, false, ref error);
		}

		public bool CheckFileIsVMP(string fileName)
		{
			foreach (string vmpFile in m_vmpFiles)
			{
				if (string.Equals(vmpFile, fileName, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>Sets the files to be shown as 3D.</summary>
		public bool SetContentFrom2Dto3D(ArrayList fileList)
		{
			if (fileList == null)
			{
				return false;
			}
			foreach (object item in fileList)
			{
				MediaFileProperty prop = ToFile(item);
				if (prop != null)
				{
					prop.IsSetTo3D = true;
				}
			}
			return true;
		}

		/// <summary>
		/// Puts in changeList the files of fileList that change when set to 3D (isTo3D: those not
		/// shown as 3D yet) or back to 2D (those set to 3D); returns their number.
		/// </summary>
		public int GetContentTo2DorTo3DList(ArrayList fileList, ArrayList changeList, bool isTo3D)
		{
			if (fileList == null || changeList == null)
			{
				return 0;
			}
			foreach (object item in fileList)
			{
				MediaFileProperty prop = ToFile(item);
				if (prop != null && prop.IsSetTo3D != isTo3D)
				{
					changeList.Add(prop);
				}
			}
			return changeList.Count;
		}

		/// <summary>The playlist that the material tray shows, made on the first call.</summary>
		public PlaylistData CreateMTreePlaylist()
		{
			if (m_mtreePlaylist == null)
			{
				m_mtreePlaylist = NewPlaylist(FileType.VIDEL_IMAGE, string.Empty);
			}
			return m_mtreePlaylist;
		}

		/// <summary>
		/// Clusters the files of the material tray's playlist by shooting day into new playlists
		/// of the kind at the end of the playlists (the tray's playlist stays as it is);
		/// EVE_SPLIT when they make one day only, for which no playlist is made.
		/// </summary>
		private EvcOpeError ClusterMaterialTray(PlaylistData source, FileType type)
		{
			if (source == null || source.ContentsData.Count == 0)
			{
				return EvcOpeError.NoTgtEvent;
			}
			SortedDictionary<DateTime, ArrayList> days = new SortedDictionary<DateTime, ArrayList>();
			foreach (MediaFileProperty prop in source.ContentsData)
			{
				DateTime day = TakenTimeOf(prop).Date;
				ArrayList files;
				if (!days.TryGetValue(day, out files))
				{
					files = new ArrayList();
					days.Add(day, files);
				}
				files.Add(prop);
			}
			if (days.Count == 1)
			{
				return EvcOpeError.EVE_SPLIT;
			}
			foreach (KeyValuePair<DateTime, ArrayList> day in days)
			{
				string name = day.Key == DateTime.MaxValue.Date ? DefaultPlaylistName(type) + (++m_chapterNum)
					: day.Key.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
				PlaylistData playlist = CreatePlaylist(type, name, false);
				foreach (MediaFileProperty prop in day.Value)
				{
					if (!m_trayData.Contains(prop))
					{
						prop.ID = ++m_curID;
						m_trayData.Add(prop);
					}
					playlist.ContentsData.Add(prop);
				}
			}
			UpdatePlaylistIcons();
			return EvcOpeError.NoError;
		}

		private int PlaylistNumRule(FileType type)
		{
			int maxCount;
			return m_playlistNumRules.TryGetValue(type, out maxCount) ? maxCount : int.MaxValue;
		}

		/// <summary>The labels of the files (in the order met), the no-label name for files with none.</summary>
		private List<string> LabelsOf(ArrayList fileList)
		{
			List<string> labels = new List<string>();
			if (fileList != null)
			{
				foreach (object item in fileList)
				{
					foreach (string label in LabelsOfFile(item as string))
					{
						if (!labels.Contains(label))
						{
							labels.Add(label);
						}
					}
				}
			}
			return labels;
		}

		private List<string> LabelsOfFile(string path)
		{
			List<string> labels = new List<string>();
			foreach (KeyValuePair<string, ArrayList> pair in m_labelFiles)
			{
				if (path != null && pair.Value.Contains(path))
				{
					labels.Add(pair.Key);
				}
			}
			if (labels.Count == 0)
			{
				labels.Add(m_noLabelName);
			}
			return labels;
		}

		private PlaylistData FindPlaylist(FileType type, string name)
		{
			foreach (PlaylistData playlist in m_playlists)
			{
				if (playlist.Type == type && !playlist.IsAddModel && string.Equals(playlist.Name, name, StringComparison.OrdinalIgnoreCase))
				{
					return playlist;
				}
			}
			return null;
		}

		private PlaylistData LastPlaylist(FileType type)
		{
			for (int i = m_playlists.Count - 1; i >= 0; i--)
			{
				if (m_playlists[i].Type == type && !m_playlists[i].IsAddModel)
				{
					return m_playlists[i];
				}
			}
			return null;
		}

		private static MediaFileProperty FindInPlaylist(PlaylistData playlist, string path)
		{
			if (path != null)
			{
				foreach (MediaFileProperty prop in playlist.ContentsData)
				{
					if (string.Equals(prop.FileFullPath, path, StringComparison.OrdinalIgnoreCase))
					{
						return prop;
					}
				}
			}
			return null;
		}

		private MediaFileProperty ToFile(object item)
		{
			MediaFileProperty prop = item as MediaFileProperty;
			if (prop == null && item is int)
			{
				prop = FindByID((int)item);
			}
			return prop;
		}

		/// <summary>A playlist that is not yet among the model's playlists.</summary>
		private PlaylistData NewPlaylist(FileType type, string name)
		{
			PlaylistData playlist = new PlaylistData();
			playlist.Type = type;
			playlist.PlaylistID = ++m_curID;
			playlist.Name = name;
			return playlist;
		}

		private string DefaultPlaylistName(FileType type)
		{
			string name;
			return m_defaultPlaylistNames.TryGetValue(type, out name) ? name : "Playlist";
		}

		private static bool IsIndex(int index, int count)
		{
			return index >= 0 && index < count;
		}

		private static int ChapterCount(MediaFileProperty prop)
		{
			return prop.ChapterList == null ? 0 : prop.ChapterList.Count;
		}

		/// <summary>The shooting date of the file; DateTime.MaxValue when it has none.</summary>
		private static DateTime TakenTimeOf(MediaFileProperty prop)
		{
			DateTime taken;
			if (!string.IsNullOrEmpty(prop.TakenTime)
				&& DateTime.TryParse(prop.TakenTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out taken))
			{
				return taken;
			}
			return DateTime.MaxValue;
		}

		private static DateTime UpdateTimeOf(MediaFileProperty prop)
		{
			if (!string.IsNullOrEmpty(prop.FileFullPath) && File.Exists(prop.FileFullPath))
			{
				return File.GetLastWriteTime(prop.FileFullPath);
			}
			return DateTime.MaxValue;
		}

		/// <summary>A stable sort of the collection in place, so that bound views follow it.</summary>
		private static void Reorder(ObservableCollection<MediaFileProperty> files, Comparison<MediaFileProperty> compare)
		{
			List<MediaFileProperty> sorted = new List<MediaFileProperty>(files);
			List<int> order = new List<int>();
			for (int i = 0; i < sorted.Count; i++)
			{
				order.Add(i);
			}
			order.Sort((x, y) =>
			{
				int result = compare(sorted[x], sorted[y]);
				return result != 0 ? result : x.CompareTo(y);
			});
			for (int i = 0; i < order.Count; i++)
			{
				int from = i;
				while (!object.ReferenceEquals(files[from], sorted[order[i]]))
				{
					from++;
				}
				if (from != i)
				{
					files.Move(from, i);
				}
			}
		}
	}
}
