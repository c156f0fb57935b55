using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Bravenia.Model;

namespace Temujin.Model
{
	/// <summary>
	/// The contents of the project: the media files of the resource tray and the playlists
	/// that play them. Every tray file has an ID, unique in the project; playlists refer to
	/// tray files by ID when they are filled from a project file.
	/// </summary>
	public partial class ContentsModel
	{
		private ObservableCollection<MediaFileProperty> m_trayData = new ObservableCollection<MediaFileProperty>();
		private Collection<PlaylistData> m_playlists = new Collection<PlaylistData>();
		private DiscType m_discType = DiscType.NONE_TYPE;
		/// <summary>Highest ID given to a tray file or playlist so far</summary>
		private int m_curID = 0;
		/// <summary>The files waiting for conversion of each list of paths an add returned, in its order</summary>
		private Dictionary<ArrayList, List<MediaFileProperty>> m_waitingFiles = new Dictionary<ArrayList, List<MediaFileProperty>>();

		/// <summary>The tray files, as the tray view binds them.</summary>
		public ObservableCollection<MediaFileProperty> GetTrayBindingData()
		{
			return m_trayData;
		}

		/// <summary>Copies the tray files into trayData; returns their number.</summary>
		public int GetResourceTrayData(Collection<MediaFileProperty> trayData)
		{
			foreach (MediaFileProperty file in m_trayData)
			{
				trayData.Add(file);
			}
			return m_trayData.Count;
		}

		/// <summary>Copies the playlists into playlistData; returns their number.</summary>
		public int GetPlaylistData(Collection<PlaylistData> playlistData)
		{
			foreach (PlaylistData playlist in m_playlists)
			{
				playlistData.Add(playlist);
			}
			return m_playlists.Count;
		}

		/// <summary>The highest ID given so far; IDs handed out after it are free.</summary>
		public int GetCurID()
		{
			return m_curID;
		}

		public bool SetDiscType(DiscType type)
		{
			m_discType = type;
			return true;
		}

		/// <summary>
		/// The tray file at filePath; a file not in the tray is read from disk, and null comes back
		/// when there is no such file.
		/// </summary>
		public MediaFileProperty GetFileProp(string filePath)
		{
			foreach (MediaFileProperty file in m_trayData)
			{
				if (string.Equals(file.FileFullPath, filePath, StringComparison.OrdinalIgnoreCase))
				{
					return file;
				}
			}
			MediaFileProperty prop = new MediaFileProperty();
			if (!MediaFileManager.GetInstance().GetMediaFileProperty(filePath, prop, false))
			{
				return null;
			}
			return prop;
		}

		/// <summary>
		/// Adds files to the tray and, when playlist is given, to the end of that playlist.
		/// fileList holds paths (files the user adds) or MediaFileProperty entries (files read from
		/// a project, which keep their IDs). Returns the entries that still wait for conversion
		/// (a source path and no converted file yet), and the paths of the .dvr-ms and .gif files
		/// added, with NeedConvertMid (their files are their sources until AddConvertedMediaSource
		/// takes their intermediate files); else error tells the last file that could not be
		/// added (missing, or of a kind the editor does not take). The views following the add
		/// (SetFileAddInfoIf, AttachProgressObj) are told each file, the errors and the end.
		/// From the importer, fileList is its list as XmlFileReader.GetFileList reads it: first
		/// the files (ImportedFileInfo), then its playlists, each made with its files.
		/// </summary>
		public ArrayList AddMediaSource(ArrayList fileList, PlaylistData playlist, bool isFromImporter, bool isFromProject, ref SourceAddError error)
		{
			Collection<ErrorInfo> errors = new Collection<ErrorInfo>();
			List<MediaFileProperty> waiting = new List<MediaFileProperty>();
			int trayCount = m_trayData.Count;
			ArrayList preConvertedList = AddSources(isFromImporter ? ImportedFiles(fileList) : fileList, playlist, isFromProject, errors, waiting, ref error);
			if (isFromImporter)
			{
				AddImportedPlaylists(fileList, trayCount);
			}
			if (waiting.Count > 0)
			{
				m_waitingFiles[preConvertedList] = waiting;
			}
			ReportAddEnd(errors);
			return preConvertedList;
		}

		/// <summary>The paths of the files of the importer's list (its first entry).</summary>
		private static ArrayList ImportedFiles(ArrayList importedList)
		{
			ArrayList paths = new ArrayList();
			foreach (ImportedFileInfo file in (ArrayList)importedList[0])
			{
				paths.Add(file.FilePath);
			}
			return paths;
		}

		/// <summary>
		/// Makes each playlist of the importer's list (its entries after the first) with its kind
		/// and name, holding those of its files that the add put in the tray (from trayCount on).
		/// </summary>
		private void AddImportedPlaylists(ArrayList importedList, int trayCount)
		{
			for (int i = 1; i < importedList.Count; i++)
			{
				ImportedFileInfo info = (ImportedFileInfo)importedList[i];
				PlaylistData playlist = CreatePlaylist(info.Type, info.PlaylistName, false);
				foreach (string path in info.Files)
				{
					for (int j = trayCount; j < m_trayData.Count; j++)
					{
						if (string.Equals(m_trayData[j].FileFullPath, path, StringComparison.OrdinalIgnoreCase))
						{
							playlist.ContentsData.Add(m_trayData[j]);
							break;
						}
					}
				}
			}
			UpdatePlaylistIcons();
		}

		private ArrayList AddSources(ArrayList fileList, PlaylistData playlist, bool isFromProject, Collection<ErrorInfo> errors,
			List<MediaFileProperty> waiting, ref SourceAddError error)
		{
			ArrayList preConvertedList = new ArrayList();
			error = SourceAddError.None;
			if (fileList == null)
			{
				return preConvertedList;
			}
			foreach (object item in fileList)
			{
				ReportHandledFile();
				MediaFileProperty prop = item as MediaFileProperty;
				if (prop == null)
				{
					string path = item as string;
					if (string.IsNullOrEmpty(path) || !File.Exists(path))
					{
						error = SourceAddError.FileNotExist;
						AddError(errors, error, item);
						continue;
					}
					if (!MediaFileManager.GetInstance().IsVideo(path) && !MediaFileManager.GetInstance().IsPicture(path))
					{
						error = SourceAddError.UNSUPPORTED_FILE;
						AddError(errors, error, path);
						continue;
					}
					prop = new MediaFileProperty();
					MediaFileManager.GetInstance().GetMediaFileProperty(path, prop, false);
					prop.ID = ++m_curID;
					string extension = Path.GetExtension(path).ToLowerInvariant();
					if (extension == ".dvr-ms" || extension == ".gif")
					{
						preConvertedList.Add(path);
						waiting.Add(prop);
					}
				}
				else
				{
					if (!string.IsNullOrEmpty(prop.FileFullPath))
					{
						MediaFileManager.GetInstance().GetMediaFileProperty(prop.FileFullPath, prop, false);
					}
					else if (!string.IsNullOrEmpty(prop.PreConvertedPath))
					{
						preConvertedList.Add(prop);
					}
					if (isFromProject)
					{
						m_curID = Math.Max(m_curID, prop.ID);
					}
					else
					{
						prop.ID = ++m_curID;
					}
				}
				m_trayData.Add(prop);
				if (playlist != null)
				{
					playlist.ContentsData.Add(prop);
				}
			}
			if (waiting.Count > 0)
			{
				error = SourceAddError.NeedConvertMid;
			}
			UpdatePlaylistIcons();
			return preConvertedList;
		}

		/// <summary>
		/// Makes a new, empty playlist of the given kind at the end of the playlists. A null or empty
		/// name gets the kind's default name ("Playlist" until SetDefaultPlaylistName) and the playlist's number.
		/// </summary>
		public PlaylistData CreatePlaylist(FileType type, string name, bool isAddModel)
		{
			PlaylistData playlist = new PlaylistData();
			playlist.Type = type;
			playlist.PlaylistID = ++m_curID;
			playlist.Name = string.IsNullOrEmpty(name) ? DefaultPlaylistName(type) + (m_playlists.Count + 1) : name;
			playlist.IsAddModel = isAddModel;
			m_playlists.Add(playlist);
			return playlist;
		}

		/// <summary>
		/// Appends files to a playlist: tray IDs (int) or MediaFileProperty entries. IDs not in the
		/// tray are skipped.
		/// </summary>
		public SourceAddError AddMediaFile(ArrayList mediaFileList, PlaylistData playlist, bool isCopyModel)
		{
			if (playlist == null || mediaFileList == null)
			{
				return SourceAddError.None;
			}
			foreach (object item in mediaFileList)
			{
				MediaFileProperty prop = item as MediaFileProperty;
				if (prop == null && item is int)
				{
					prop = FindByID((int)item);
				}
				if (prop != null)
				{
					playlist.ContentsData.Add(prop);
				}
			}
			UpdatePlaylistIcons();
			return SourceAddError.None;
		}

		/// <summary>Removes the files (MediaFileProperty) from the tray and from every playlist; returns how many left the tray.</summary>
		public int DeleteMediaSource(ArrayList fileList)
		{
			int count = 0;
			if (fileList == null)
			{
				return count;
			}
			foreach (object item in fileList)
			{
				MediaFileProperty prop = item as MediaFileProperty;
				if (prop == null)
				{
					continue;
				}
				if (m_trayData.Remove(prop))
				{
					count++;
				}
				foreach (PlaylistData playlist in m_playlists)
				{
					while (playlist.ContentsData.Remove(prop))
					{
					}
				}
			}
			UpdatePlaylistIcons();
			return count;
		}

		/// <summary>
		/// Takes the scenes of a movie as edited: the movie counts as changed, and its length becomes
		/// the part of the whole (OriDuration over OutPointFrame frames) that the kept scenes cover.
		/// </summary>
		public CutOpeError UpdateVideoCutInfo(MediaFileProperty prop)
		{
			if (prop == null || prop.ChapterList == null || prop.ChapterList.Count == 0)
			{
				return CutOpeError.NoError;
			}
			prop.State = FileState.changed;
			if (prop.OutPointFrame > 0)
			{
				long keptFrames = 0;
				foreach (Chapter chapter in prop.ChapterList)
				{
					if (chapter.CutState)
					{
						keptFrames += chapter.EndPosition - chapter.StartPosition;
					}
				}
				prop.Duration = prop.OriDuration * keptFrames / prop.OutPointFrame;
			}
			return CutOpeError.NoError;
		}

		/// <summary>Empties the tray and the playlists (another project is read or made).</summary>
		public void ClearContents()
		{
			m_trayData.Clear();
			m_playlists.Clear();
			m_curID = 0;
		}

		/// <summary>
		/// Marks each file with the playlists that hold it (PlayListIcons: the playlist's name and
		/// the icon of its place among the playlists of its kind, of SetPlaylistIcons), after the
		/// playlists or their files changed. A BD-J disc takes the tray files so marked.
		/// </summary>
		private void UpdatePlaylistIcons()
		{
			foreach (MediaFileProperty file in m_trayData)
			{
				file.PlayListIcons.Clear();
			}
			foreach (PlaylistData playlist in m_playlists)
			{
				foreach (MediaFileProperty file in playlist.ContentsData)
				{
					file.PlayListIcons.Clear();
				}
			}
			foreach (PlaylistData playlist in m_playlists)
			{
				int index = GetUIBindingData(playlist.Type).IndexOf(playlist);
				PlaylistIcon icon = new PlaylistIcon(playlist.Name, index < m_playlistIcons.Count ? m_playlistIcons[index] : null);
				foreach (MediaFileProperty file in playlist.ContentsData)
				{
					if (!file.PlayListIcons.Contains(icon))
					{
						file.AddPlaylistIcon(icon);
					}
				}
			}
		}

		/// <summary>Tells the attached progress views that one more file was handled.</summary>
		private void ReportHandledFile()
		{
			foreach (ProgressInfo progress in m_progressObjs)
			{
				progress.HandledFileNum(1);
			}
		}

		/// <summary>Tells the views following the add its errors, if any, and its end.</summary>
		private void ReportAddEnd(Collection<ErrorInfo> errors)
		{
			foreach (MediaFileAddInfo info in m_fileAddInfos.ToArray())
			{
				if (errors.Count > 0)
				{
					info.SourceAddErrorInfo(errors);
				}
				info.FinishedAddingFile();
			}
		}

		/// <summary>Puts the file in the add's entry for the error (one entry for each error).</summary>
		private static void AddError(Collection<ErrorInfo> errors, SourceAddError error, object file)
		{
			foreach (ErrorInfo info in errors)
			{
				if (info.Error == error)
				{
					info.RelateFiles.Add(file);
					return;
				}
			}
			ErrorInfo added = new ErrorInfo();
			added.Error = error;
			added.RelateFiles.Add(file);
			errors.Add(added);
		}

		private MediaFileProperty FindByID(int id)
		{
			foreach (MediaFileProperty file in m_trayData)
			{
				if (file.ID == id)
				{
					return file;
				}
			}
			return null;
		}
	}
}
