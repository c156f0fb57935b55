namespace Bravenia.Model
{
	/// <summary>How the contents of a playlist are sorted automatically.</summary>
	public enum SortType
	{
		/// <summary>No automatic order: the contents stay as the user put them</summary>
		OneRotate = 0,
		/// <summary>By the time each file was taken</summary>
		TakenTime,
		/// <summary>By the time each file was last written</summary>
		UpdateTime,
		/// <summary>Sorted once by the user's choice and left so</summary>
		Sort,
		// the names the content edit windows give the orders above
		None = OneRotate,
		NoSort = OneRotate,
		Default = OneRotate,
		DefaultSorting = OneRotate,
		Menu = OneRotate,
		userDefine = OneRotate,
		Manual = OneRotate,
		MANUAL = OneRotate,
		Title = OneRotate,
		Auto = OneRotate,
		Add = OneRotate,
		byAddedOrder = OneRotate,
		SORT_NAME = OneRotate,
		TakenDate = TakenTime,
		ByDateTaken = TakenTime,
		ByRecordedDate = TakenTime,
		ShootingTimeSorting = TakenTime,
		PlaylistInTraySortByTakenTime = TakenTime,
		SORT_BY_TAKEN_TIME = TakenTime,
		SORT_BY_RECORD_DATE = TakenTime,
		SORT_RECORDEDDATETIME = TakenTime,
		SORT_TAKEN_DATE = TakenTime,
		Asc = TakenTime,
		UpdatedTime = UpdateTime,
		ByUpdateTime = UpdateTime,
		ByDateModified = UpdateTime,
		ByChangedDate = UpdateTime,
		UpdateTimeSorting = UpdateTime,
		PlaylistInTraySortByUpdateTime = UpdateTime,
		SORT_BY_UPDATE_TIME = UpdateTime,
		SORT_BY_CHANGE_DATE = UpdateTime,
		SORT_UPDATEDATE = UpdateTime,
		SORT_UPDATEDATETIME = UpdateTime,
		SORT_UPDATE_TIME = UpdateTime,
		Dec = UpdateTime
	}
}
