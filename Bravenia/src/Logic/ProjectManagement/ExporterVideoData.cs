/*
 * Holds the settings for one video item being exported as plain public fields. The constructor
 * sets both paths and playListName to empty, the flags to false, in and out points to 0, and the
 * chapter list to an empty collection.
 */
using System;


using Temujin.Model;
using System.Collections.ObjectModel;

namespace Bravenia.Logic.ProjectManagement
{
	public class ExporterVideoData
	{
		public string model;
		public int direction;
		public int contentID;

		public FileType type;

		public string sourceFilePath ;
		public string convertedFilePath;

		public uint inPoint;
		public uint outPoint;

		public bool isNeedConverted;

		public uint videoBitrate;
		public string title;

		// VideoFragment用
		public string recordingDateTime;
		public string channelName;
		public string programInformation;

		public uint thumbnailFrame;
		public string forceReEncodeIfMPEG;
		public Int64 durationMilliSec;
		public string createNewMovieFolder;

		public bool isDVR_MS;
		public bool isChanged;// source path is changed
		public Collection<Chapter> chapterCollection;

		public string playListName;

		/// <summary>
		/// Constructer
		/// </summary>
		public ExporterVideoData()
		{
			string tmp = "";
			sourceFilePath = tmp;
			convertedFilePath = tmp;
			inPoint = 0;
			outPoint = 0;
			isNeedConverted = false;
			isDVR_MS = false;
			isChanged = false;

			playListName = string.Empty;

			// Starts empty rather than null, so callers can add chapters at once. model, title and
			// the other strings not set here stay null until assigned.
			chapterCollection = new Collection<Chapter> ();
		}
	}
}
