namespace Temujin.Model
{
	/// <summary>Detail settings of the disc.</summary>
	public class DetailSettingInfo
	{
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

		private FIRSTDAY_FOR_ONEWEEK m_firstDay = FIRSTDAY_FOR_ONEWEEK.SUNDAY;
		private DATE_FORMAT m_bdjDateFormat = DATE_FORMAT.YYYY_MM_DD;

		public FIRSTDAY_FOR_ONEWEEK GetFirstDayForOneweek() { return m_firstDay; }
		public void SetFirstDayForOneweek(FIRSTDAY_FOR_ONEWEEK day) { m_firstDay = day; }
		public void SetFirstDayForOneweek(System.DayOfWeek day) { m_firstDay = (FIRSTDAY_FOR_ONEWEEK)(((int)day + 6) % 7); }

		public DATE_FORMAT GetBDJDateFormat() { return m_bdjDateFormat; }
		public void SetBDJDateFormat(DATE_FORMAT format) { m_bdjDateFormat = format; }
	}
}
