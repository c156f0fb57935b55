/*
 * Shows the progress of the conversion stage: the current step name, a per-step bar with percent
 * and remaining time, and an overall bar with percent. Localized strings are loaded once in the
 * constructor, which also sets the starting display to 0 percent, the initializing step and the
 * no-time-left text. The update methods push new values and step names. The Current properties
 * return the last percentages passed in, and they work out the current step by matching the shown
 * text against the loaded strings.
 */
using System;
using System.Windows.Controls;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.DiscExporterProgress
{
	/// <summary>
	/// DiscExporterFileConvert.xaml 的交互逻辑
	/// </summary>
	public partial class DiscExporterFileConvert : Page
	{
		/// <summary>
		/// Starts at 1; UnknownFileConvertState clears the step text, and CurrentFileConvertInfo
		/// returns it when the text matches none of the known steps.
		/// </summary>
		public enum FileConvertState
		{
			DiscInitiallizing = 1,
			DiscMenuMaking,
			FileConverting,
			DiscImageMaking,
			HTFFileConverting,
			UnknownFileConvertState
		};
		private const uint COMPLETE_PROGRESS_PERCENT = (uint)100;
		
		// 1 Hour = 3600 seconds, 1 Minute = 60 Seconds
		private const int SECOND_HOUR_CONVERT         = 3600;
		private const int SECONDMINUTE_MINUTEHOUR_CONVERT = 60;
		/// <summary>
		/// String identifier for Formatting per total
		/// </summary>
		private const string ID_SINGALTOTAL_PERCENT	= "Src-Prog1_STR_2-3";
        /// <summary>
		/// String identifier for Disc initiallizing
		/// </summary>
        private const string ID_DISC_INITIALLIZING = "Src-Prog1_STR_2-2-2";
        /// <summary>
		/// String identifier for Disc Menu Making
		/// </summary>
        private const string ID_DISC_MENU_MAKING = "Src-Prog1_STR_2-2-3";
        /// <summary>
		/// String identifier for File converting 
		/// </summary>
        private const string ID_FILE_CONVERTING = "Src-Prog1_STR_2-2";
        /// <summary>
		/// String identifier for Disc image making 
		/// </summary>
        private const string ID_DISC_IMAGE_MAKING = "Src-Prog1_STR_2-2-4";
		/// <summary>
		/// String identifier for Remain Time head 
		/// </summary>
        private const string ID_REMAIN_TIME_HEAD = "Src-Prog1_STR_2-12-1";
		/// <summary>
		/// String identifier for Remain Time hour 
		/// </summary>
        private const string ID_REMAIN_TIME_HOUR = "Src-Prog1_STR_2-12-2";
		/// <summary>
		/// String identifier for Remain Time minute 
		/// </summary>
        private const string ID_REMAIN_TIME_MIN = "Src-Prog1_STR_2-12-3";
		/// <summary>
		/// String identifier for Remain Time other 
		/// </summary>
        private const string ID_REMAIN_TIME_OTHER = "Src-Prog1_STR_2-12-5";
		/// <summary>
		/// String identifier for HTF file converting
		/// </summary>
        private const string ID_HTF_FILE_CONVERTING = "Src-Prog1_STR_2-2-5";
		/// <summary>
		/// Created in the constructor and read only by LoadResourceString, which caches its strings
		/// in the fields below.
		/// </summary>
		private StringLoader m_stringLoader         = null;

        /// <summary>
        /// Composite format that takes the percent as argument {0}, used for both percent labels
        /// and the initial 0 percent text.
        /// </summary>
        private string m_percentFormat              = string.Empty;
        private string m_discInitiallizeing          = string.Empty;
        private string m_discMenuMaking              = string.Empty;
        private string m_fileConverting              = string.Empty;
        private string m_discImageMaking             = string.Empty;
        /// <summary>
        /// Used only after m_fileConverting and a line break, for the HTF step, both when the text
        /// is shown and when it is matched.
        /// </summary>
        private string m_HTFFileConverting           = string.Empty;
        /// <summary>
        /// Pieces joined by FormatRemainTime into head + number + unit, with m_remainTimeOther
        /// standing in for the number when no time is left.
        /// </summary>
        private string m_remainTimeHead              = string.Empty;
        private string m_remainTimeHour              = string.Empty;
        private string m_remainTimeMin               = string.Empty;
        private string m_remainTimeOther          = string.Empty;

        /// <summary>
        /// Last percentages passed in, returned by the Current properties instead of being read
        /// from the bars.
        /// </summary>
        private uint m_currentFileConvertProgress       = 0;
        private uint m_currentFileConvertTotalProgress  = 0;
      
		public DiscExporterFileConvert()
		{
			this.InitializeComponent();

            m_stringLoader = new StringLoader();

            // Strings have to be loaded before the texts below, which are built from them; the
            // remaining-time text set here is the same one FormatRemainTime gives for zero
            // seconds.
            LoadResourceString();
            FileConvert_PercentDisplayTxtBlk.Text = String.Format(m_percentFormat, 0);
            FileConvert_TotalPercentDisplayTxtBlk.Text = String.Format(m_percentFormat, 0);
            FileConvert_InfoTxtBlk.Text = m_discInitiallizeing;
            FileConvert_RemainTimeInfoTxtBlk.Text = m_remainTimeHead + m_remainTimeOther;
        }

        /// <summary>
        /// To update information and progress of file converting.
        /// </summary>
        /// <param name="progressPercentVal"></param>
        /// <param name="remainTimeVal"></param>
        public void UpdateFileConvertProgressInfo(uint progressPercentVal, uint remainTimeVal)
        {
            try
            {
                // One percent value sets the bar, the stored value and the label; the remaining
                // seconds go through FormatRemainTime.
                FileConvert_ProgressPrgBr.Value = progressPercentVal;
                m_currentFileConvertProgress = progressPercentVal;
                FileConvert_PercentDisplayTxtBlk.Text = String.Format(m_percentFormat, progressPercentVal);
                FileConvert_RemainTimeInfoTxtBlk.Text = FormatRemainTime(remainTimeVal);
            }
            catch
            {
            }
        }

        /// <summary>
        /// To update information and progress of total file converting.
        /// </summary>
        /// <param name="progressPercentVal"></param>
        /// <param name="remainTimeVal"></param>
        public void UpdateFileConvertTotalProgressInfo(uint progressPercentVal, uint remainTimeVal)
        {
            try
            {
                // Only the overall bar, its stored value and its percent label change; the
                // remaining-time line belongs to UpdateFileConvertProgressInfo.
                FileConvert_TotalProgressPrgBr.Value = progressPercentVal;
                m_currentFileConvertTotalProgress = progressPercentVal;
                FileConvert_TotalPercentDisplayTxtBlk.Text = String.Format(m_percentFormat, progressPercentVal);
            }
            catch
            {
            }
        }

        /// <summary>
        /// To update convert phase 
        /// </summary>
        /// <param name="currentState"></param>
        public void UpdateFileConvertInfo(FileConvertState currentState)
        {
            try
            {
                switch (currentState)
                {
                    case FileConvertState.DiscInitiallizing:
                        FileConvert_InfoTxtBlk.Text = m_discInitiallizeing;
                        break;

                    case FileConvertState.DiscMenuMaking:
                        FileConvert_InfoTxtBlk.Text = m_discMenuMaking;
                        break;

                    case FileConvertState.FileConverting:
                        FileConvert_InfoTxtBlk.Text = m_fileConverting;
                        break;

                    case FileConvertState.DiscImageMaking:
                        FileConvert_InfoTxtBlk.Text = m_discImageMaking;
                        break;

                    case FileConvertState.HTFFileConverting:
                        // The HTF step text is the file-converting text, a CRLF, and then the HTF
                        // text. CurrentFileConvertInfo rebuilds this exact string to recognize the
                        // step, so the two places must change together.
                        FileConvert_InfoTxtBlk.Text = m_fileConverting + "\r\n" + m_HTFFileConverting;
                        break;

                    case FileConvertState.UnknownFileConvertState:
                        FileConvert_InfoTxtBlk.Text = string.Empty;
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// To get current file converting phase information 
        /// </summary>
        public FileConvertState CurrentFileConvertInfo
        {
            get
            {
                // The step is recovered from the displayed text rather than stored, so checks run
                // in this order and the first match wins. If loaded strings are equal, for example
                // all empty after a failed load, the empty text of the unknown state matches here
                // and DiscInitiallizing is returned.
                if (FileConvert_InfoTxtBlk.Text == m_discInitiallizeing)
                {
                    return FileConvertState.DiscInitiallizing;
                }
                else if (FileConvert_InfoTxtBlk.Text == m_discMenuMaking)
                {
                    return FileConvertState.DiscMenuMaking;
                }
                else if (FileConvert_InfoTxtBlk.Text == m_fileConverting)
                {
                    return FileConvertState.FileConverting;
                }
                else if (FileConvert_InfoTxtBlk.Text == m_discImageMaking)
                {
                    return FileConvertState.DiscImageMaking;
                }
                else if (FileConvert_InfoTxtBlk.Text == m_fileConverting + "\r\n" + m_HTFFileConverting)
                {
                    return FileConvertState.HTFFileConverting;
                }
                else
                {
                    // Reached for the empty text set by UnknownFileConvertState only while no
                    // loaded step string is itself empty.
                    return FileConvertState.UnknownFileConvertState;
                }
            }
        }

        /// <summary>
        /// To get file converting progress
        /// </summary>
        public uint CurrentFileConvertProgress
        {
            get
            {
                return m_currentFileConvertProgress;
            }
        }

        /// <summary>
        /// To get file converting total progress
        /// </summary>
        public uint CurrentFileConvertTotalProgress
        {
            get
            {
                return m_currentFileConvertTotalProgress;
            }
        }

        /// <summary>
        /// To Format Convert Remain Time 
        /// </summary>
        /// <param name="remainTime"></param>
        /// <returns></returns>
        private string FormatRemainTime(uint remainTime)
        {
            string remianTimeStr = string.Empty;
            try
            {
                // Hours branch: 7260 seconds gives 7260 / 3600 = 2 hours and (7260 - 7200) / 60 =
                // 1 minute, so the text is head + "2" + hour unit + "1" + minute unit, with
                // seconds truncated.
                if (remainTime / SECOND_HOUR_CONVERT != 0)
                {
                    uint remainTimeHourVal = remainTime / SECOND_HOUR_CONVERT;
                    uint remainTimeMinVal = (remainTime - (remainTimeHourVal * SECOND_HOUR_CONVERT)) / SECONDMINUTE_MINUTEHOUR_CONVERT; 
                    remianTimeStr = m_remainTimeHead + remainTimeHourVal.ToString() + m_remainTimeHour + 
                        remainTimeMinVal.ToString() + m_remainTimeMin ;
                }
                else
                {
                    // Under an hour: 61 and 119 seconds both show 1 minute, and anything from 1 to
                    // 59 seconds falls to the else branch, which also shows 1 minute.
                    if (remainTime / SECONDMINUTE_MINUTEHOUR_CONVERT != 0)
                    {
                        uint remainTimeMinVal = remainTime / SECONDMINUTE_MINUTEHOUR_CONVERT;
                        remianTimeStr = m_remainTimeHead + remainTimeMinVal.ToString() + m_remainTimeMin;
                    }
                    else
                    {
                        remianTimeStr = m_remainTimeHead + 1.ToString() + m_remainTimeMin;
                    }
                }

                // Zero seconds first takes the 1-minute branch, so this override must stay last to
                // show head + m_remainTimeOther instead.
                if (remainTime == 0)
                {
                    remianTimeStr = m_remainTimeHead + m_remainTimeOther;
                }
            }
            catch
            {
            }
            return remianTimeStr;
        }

        /// <summary>
        /// Loading String resource
        /// </summary>
        private void LoadResourceString()
        {
            // A throwing GetString ends loading at that point, and later fields stay string.Empty.
            try
            {
                if (m_stringLoader != null)
                {
                    // Load FormatPercentPhase strings
                    m_percentFormat = m_stringLoader.GetString(ID_SINGALTOTAL_PERCENT);
                    m_discInitiallizeing = m_stringLoader.GetString(ID_DISC_INITIALLIZING);
                    m_discMenuMaking = m_stringLoader.GetString(ID_DISC_MENU_MAKING);
                    m_fileConverting = m_stringLoader.GetString(ID_FILE_CONVERTING);
                    m_discImageMaking = m_stringLoader.GetString(ID_DISC_IMAGE_MAKING);
                    // Remain Time
                    m_remainTimeHead = m_stringLoader.GetString(ID_REMAIN_TIME_HEAD);
                    m_remainTimeHour = m_stringLoader.GetString(ID_REMAIN_TIME_HOUR);
                    m_remainTimeMin = m_stringLoader.GetString(ID_REMAIN_TIME_MIN);
                    m_remainTimeOther = m_stringLoader.GetString(ID_REMAIN_TIME_OTHER);
                    // Loaded last, so any earlier failure leaves it empty, and the HTF step text
                    // then ends with just the line break.
                    m_HTFFileConverting = m_stringLoader.GetString(ID_HTF_FILE_CONVERTING);
                    
                }
            }
            catch
            {
            }
        }
	}
}
