namespace Bravenia.Model
{
	/// <summary>The column the resource tray is sorted by.</summary>
	public enum TraySortType
	{
		FileName = 0,
		MovieDuration,
		State,
		TakenTimetag,
		FileType,
		MakerName,
		ModelName,
		PlayListName,
		ContentSize,
		UpdateTime,

		// the names the content edit windows give the columns above
		TS_Name = FileName,
		TYPE_FILE_NAME = FileName,
		Duration = MovieDuration,
		TS_Duration = MovieDuration,
		TYPE_MOVIEDURATION = MovieDuration,
		Status = State,
		TS_Analysis = State,
		TYPE_STATE = State,
		TakenTime = TakenTimetag,
		TakeTime = TakenTimetag,
		TS_Date = TakenTimetag,
		TYPE_TAKENDATE = TakenTimetag,
		ByRecordedDate = TakenTimetag,
		TrayByDateTaken = TakenTimetag,
		SortByTakenTime = TakenTimetag,
		SORT_BY_TAKEN_TIME = TakenTimetag,
		SORT_RECORDEDDATETIME = TakenTimetag,
		TS_FileType = FileType,
		TYPE_FILE_KIND = FileType,
		TS_CameraMaker = MakerName,
		TYPE_MAKERNAME = MakerName,
		TS_CameraModel = ModelName,
		TYPE_MODELNAME = ModelName,
		Playlist = PlayListName,
		TS_PlayList = PlayListName,
		TYPE_PLAYLISTNAME = PlayListName,
		TS_ContentSize = ContentSize,
		TYPE_MOVIESIZE = ContentSize,
		ByUpdateTime = UpdateTime,
		ByChangedDate = UpdateTime,
		TrayByDateModified = UpdateTime,
		SortByCreateTime = UpdateTime,
		SORT_BY_UPDATE_TIME = UpdateTime,
		SORT_UPDATEDATE = UpdateTime
	}

}
