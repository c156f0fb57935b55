/*
 * Holds the disc's detail settings as private fields behind Get/Set pairs, plus two
 * auto-properties. Unset fields keep their defaults: NTSC, Sunday, year-month-day date format, the
 * menu played first and DVD-only making. DiscModel.LoadDefaultDetailSettingInfo overwrites the
 * video system, first day and date format from the registry. SaveSystemSettingForDetailSetting
 * writes those three back as ints. CloneDetailSetting copies every field of another instance into
 * this one.
 */
namespace Temujin.Model
{
	/// <summary>Detail settings of the disc.</summary>
	public class DetailSettingInfo
	{
		/// <summary>
		/// Stays NTSC when the registry has no saved video system, since the loader leaves an
		/// unparsable value untouched.
		/// </summary>
		private VIDEO_SYSTEM_MODEL m_videoSystem = VIDEO_SYSTEM_MODEL.NTSC;
		private bool m_haveRepairedVideo = false;
		private bool m_haveRepairedAudio = false;

		public VIDEO_SYSTEM_MODEL GetVideoSystemModel() { return m_videoSystem; }
		public void SetVideoSystemModel(VIDEO_SYSTEM_MODEL model) { m_videoSystem = model; }

		/// <summary>Whether MPEG movies are re-encoded when written (ForceReEncodeIfMPEG)</summary>
		public bool GetHaveRepairedVideo() { return m_haveRepairedVideo; }
		public void SetHaveRepairedVideo(bool flag) { m_haveRepairedVideo = flag; }

		/// <summary>Whether chapters keep bilingual audio</summary>
		public bool GetHaveRepairedAudio() { return m_haveRepairedAudio; }
		public void SetHaveRepairedAudio(bool flag) { m_haveRepairedAudio = flag; }

		/// <summary>Work folder of the authoring server</summary>
		public string ASPathWorkFolder { get; set; } = string.Empty;

		/// <summary>
		/// SUNDAY is value 6 of the Monday-first list, so the stored int for this default is 6, not
		/// 0.
		/// </summary>
		private FIRSTDAY_FOR_ONEWEEK m_firstDay = FIRSTDAY_FOR_ONEWEEK.SUNDAY;
		/// <summary>
		/// Saved and loaded as a plain int, so any DATE_FORMAT value, including the region-only F_
		/// ones, round-trips through the registry.
		/// </summary>
		private DATE_FORMAT m_bdjDateFormat = DATE_FORMAT.YYYY_MM_DD;

		public FIRSTDAY_FOR_ONEWEEK GetFirstDayForOneweek() { return m_firstDay; }
		public void SetFirstDayForOneweek(FIRSTDAY_FOR_ONEWEEK day) { m_firstDay = day; }
		/// <summary>
		/// Shifts System.DayOfWeek, which starts at Sunday = 0, onto the Monday-first list: Sunday
		/// 0 gives (0+6)%7 = 6 = SUNDAY, Monday 1 gives 7%7 = 0 = MONDAY, and Saturday 6 gives 12%7
		/// = 5 = SATURDAY.
		/// </summary>
		public void SetFirstDayForOneweek(System.DayOfWeek day) { m_firstDay = (FIRSTDAY_FOR_ONEWEEK)(((int)day + 6) % 7); }

		public DATE_FORMAT GetBDJDateFormat() { return m_bdjDateFormat; }
		public void SetBDJDateFormat(DATE_FORMAT format) { m_bdjDateFormat = format; }

		private bool m_haveSaveSourceFile = false;
		private bool m_canDisplayMovieSubtitle = false;
		private FIRST_PLAY m_firstPlay = FIRST_PLAY.MENU;
		private bool m_useTranscodeOnCapture = false;
		private bool m_isLoadForeData = false;
		private bool m_theFlyBurning = false;
		/// <summary>
		/// ONLY_DVD and FIRST_BOOT_TIME are both 0, so the detail settings' first-boot choice is
		/// stored here as this default.
		/// </summary>
		private DISC_MAKE_METHOD m_discMakeMethod = DISC_MAKE_METHOD.ONLY_DVD;
		private bool m_useCaseOfCut = false;
		/// <summary>
		/// Counted in minutes and taken unchecked by SetChapterTime; 0 is the default and is read
		/// together with m_useCaseOfCut.
		/// </summary>
		private uint m_chapterTime = 0;
		private bool m_thumbnailSettingDisplay = false;
		private bool m_isShowingMessage = false;
		private DRAG_TYPE m_dragType = DRAG_TYPE.MENU_DRAG;

		/// <summary>Whether the source files are kept with the project</summary>
		public bool GetHaveSaveSourceFile() { return m_haveSaveSourceFile; }
		public void SetHaveSaveSourceFile(bool flag) { m_haveSaveSourceFile = flag; }

		public bool GetCanDisplayMovieSubtitle() { return m_canDisplayMovieSubtitle; }
		public void SetCanDisplayMovieSubtitle(bool flag) { m_canDisplayMovieSubtitle = flag; }

		public FIRST_PLAY GetFirstPlay() { return m_firstPlay; }
		public void SetFirstPlay(FIRST_PLAY firstPlay) { m_firstPlay = firstPlay; }

		/// <summary>Whether material is converted when it is taken in</summary>
		public bool GetUseTranscodeOnCaptureFlag() { return m_useTranscodeOnCapture; }
		public void SetUseTranscodeOnCaptureFlag(bool flag) { m_useTranscodeOnCapture = flag; }

		/// <summary>Whether the earlier data is read when a project is opened</summary>
		public bool GetIsLoadForeDataFlag() { return m_isLoadForeData; }
		public void SetIsLoadForeDataFlag(bool flag) { m_isLoadForeData = flag; }

		public bool GetTheFlyBurning() { return m_theFlyBurning; }
		public void SetTheFlyBurning(bool flag) { m_theFlyBurning = flag; }

		public DISC_MAKE_METHOD GetDiscMakeMethod() { return m_discMakeMethod; }
		public void SetDiscMakeMethod(DISC_MAKE_METHOD method) { m_discMakeMethod = method; }

		/// <summary>Whether chapters are cut every GetChapterTime() minutes</summary>
		public bool GetUseCaseOfCut() { return m_useCaseOfCut; }
		public void SetUseCaseOfCut(bool flag) { m_useCaseOfCut = flag; }

		public uint GetChapterTime() { return m_chapterTime; }
		public void SetChapterTime(uint minutes) { m_chapterTime = minutes; }

		public bool GetThumbnailSettingDisplay() { return m_thumbnailSettingDisplay; }
		public void SetThumbnailSettingDisplay(bool flag) { m_thumbnailSettingDisplay = flag; }

		/// <summary>Whether the messages hidden by "do not show again" are shown again</summary>
		public void SetIsShowingMessage(bool flag) { m_isShowingMessage = flag; }

		public DRAG_TYPE GetDragType() { return m_dragType; }
		public void SetDragType(DRAG_TYPE type) { m_dragType = type; }

		/// <summary>Disc types the settings were made for (bits: 1 DVD, 2 HDMV, 4 BD-J)</summary>
		public ushort DiscType { get; set; }

		/// <summary>Takes every setting of source (the detail settings window starts from the stored ones).</summary>
		public void CloneDetailSetting(DetailSettingInfo source)
		{
			// Copies field by field, so a field added to the class but not listed here keeps its
			// own value after a clone. A null source throws NullReferenceException on this first
			// read.
			m_videoSystem = source.m_videoSystem;
			m_haveRepairedVideo = source.m_haveRepairedVideo;
			m_haveRepairedAudio = source.m_haveRepairedAudio;
			ASPathWorkFolder = source.ASPathWorkFolder;
			m_firstDay = source.m_firstDay;
			m_bdjDateFormat = source.m_bdjDateFormat;
			m_haveSaveSourceFile = source.m_haveSaveSourceFile;
			m_canDisplayMovieSubtitle = source.m_canDisplayMovieSubtitle;
			m_firstPlay = source.m_firstPlay;
			m_useTranscodeOnCapture = source.m_useTranscodeOnCapture;
			m_isLoadForeData = source.m_isLoadForeData;
			m_theFlyBurning = source.m_theFlyBurning;
			m_discMakeMethod = source.m_discMakeMethod;
			m_useCaseOfCut = source.m_useCaseOfCut;
			m_chapterTime = source.m_chapterTime;
			m_thumbnailSettingDisplay = source.m_thumbnailSettingDisplay;
			// Copied even though the class shows no getter for it, so the flag still carries over
			// to the copy.
			m_isShowingMessage = source.m_isShowingMessage;
			m_dragType = source.m_dragType;
			// DiscType is a bit set (1 DVD, 2 HDMV, 4 BD-J) and is copied whole, so a value such
			// as 3 (DVD and HDMV) carries over unchanged.
			DiscType = source.DiscType;
		}
	}
}
