/*
 * Shows the progress of the disc writing stage: the current phase name, a per-phase bar with
 * percent and remaining time, and an overall bar with percent. All text comes from localized
 * strings that StringLoader supplies once in the constructor, and the update methods only format
 * numbers into those cached strings. Callers push updates through UpdateDiscWritePhaseIno,
 * UpdateDiscWriteProgressInfo and UpdateDiscWriteTotalProgressInfo, and can read the last
 * percentages back through the two Current properties.
 */
using System;
using System.Windows.Controls;
using Bravenia.UI.ResourceLoad;

namespace Bravenia.UI.DiscExporterProgress
{
    /// <summary>
    /// DiscExporterDiscWrite.xaml 的互動邏輯
    /// </summary>
    public partial class DiscExporterDiscWrite : Page
    {
        /// <summary>
        /// Values start at 1, so zero or any other unlisted value matches no case in
        /// UpdateDiscWritePhaseIno and leaves the phase text unchanged.
        /// </summary>
        public enum DiscWritePhase
        {
            BDJUpdate = 1,
            DiscImageCreate,
            DiscWrite
        };

        // 1 hour = 3600 seconds, 1 minute = 60 Seconds
        private const int SECOND_HOUR_CONVERT = 3600;
        private const int SECONDMINUTE_MINUTEHOUR_CONVERT = 60;
        /// <summary>
        /// String identifier for Formatting per total
        /// </summary>
        private const string ID_SINGLETOTAL_PERCEMT = "Src-Prog1_STR_2-7";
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
        /// String identifier for BD-J update phase 
        /// </summary>
        private const string ID_BDJ_UPDATE = "Src-Prog1_STR_2-6-1";
        /// <summary>
        /// String identifier for Disc image making phase 
        /// </summary>
        private const string ID_DISCIMAGE_MAKE = "Src-Prog1_STR_2-2-4";
        /// <summary>
        /// String identifier for Disc writing phase 
        /// </summary>
        private const string ID_DISC_WRITE = "Src-Prog1_STR_2-6";
        /// <summary>
        /// Created in the constructor and used only by LoadResourceString; the strings it returns
        /// are cached in the fields below.
        /// </summary>
        private StringLoader m_stringLoader = null;

        /// <summary>
        /// Composite format into which the percent is placed as argument {0}, shared by the phase
        /// and total percent labels.
        /// </summary>
        private string m_percentFormat              = string.Empty;
        /// <summary>
        /// Remaining-time pieces joined by FormatRemainTime: head, then a number, then the hour or
        /// minute unit; m_remainTimeOther replaces number and unit when no time is left. Every
        /// field starts as string.Empty, so a failed load leaves blanks rather than nulls.
        /// </summary>
        private string m_remainTimeHead             = string.Empty;
        private string m_remainTimeHour             = string.Empty;
        private string m_remainTimeMin              = string.Empty;
        private string m_remainTimeOther            = string.Empty;
        private string m_BDJUpdatePhase             = string.Empty;
        private string m_makeDiscImagePhase         = string.Empty;
        private string m_writeDiscPhase             = string.Empty;

        /// <summary>
        /// Last percentages passed to the update methods, kept so callers can read them back
        /// without querying the progress bars.
        /// </summary>
        private uint m_currentDiscWriteProgress = 0;
        private uint m_currentDiscWriteTotalProgress = 0;

        public DiscExporterDiscWrite()
        {
            InitializeComponent();

            m_stringLoader = new StringLoader();

            // Must run after the loader is created, since it does nothing when m_stringLoader is
            // null and every text this page shows is built from the fields it fills.
            LoadResourceString();
        }

        /// <summary>
        /// To update disc writing phase information
        /// </summary>
        /// <param name="currentPhase"></param>
        public void UpdateDiscWritePhaseIno(DiscWritePhase currentPhase)
        {
            try
            {
                switch (currentPhase)
                {
                    case DiscWritePhase.BDJUpdate:
                        DiscWriting_InfoTxtBlk.Text = m_BDJUpdatePhase;
                        break;

                    case DiscWritePhase.DiscImageCreate:
                        DiscWriting_InfoTxtBlk.Text = m_makeDiscImagePhase;
                        break;

                    case DiscWritePhase.DiscWrite:
                        DiscWriting_InfoTxtBlk.Text = m_writeDiscPhase;
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// To update disc writing phase progress
        /// </summary>
        /// <param name="progressPercentVal"></param>
        /// <param name="remainTimeVal"></param>
        public void UpdateDiscWriteProgressInfo(uint progressPercentVal, uint remainTimeVal)
        {
            try
            {
                // One percent value drives the bar, the stored value and the label, while the
                // remaining seconds are turned into text by FormatRemainTime.
                DiscWriting_ProgressPrgBr.Value = progressPercentVal;
                m_currentDiscWriteProgress = progressPercentVal;
                DiscWriting_PercentDisplayTxtBlk.Text = String.Format(m_percentFormat, progressPercentVal);
                DiscWriting_RemainTimeInfoTxtBlk.Text = FormatRemainTime(remainTimeVal);
            }
            catch
            {
            }
        }

        /// <summary>
        /// To update disc writing phase total progress
        /// </summary>
        /// <param name="progressPercentVal"></param>
        /// <param name="remainTimeVal"></param>
        public void UpdateDiscWriteTotalProgressInfo(uint progressPercentVal, uint remainTimeVal)
        {
            try
            {
                // Only the overall bar, its stored value and its percent label change here; the
                // remaining-time line is written only by UpdateDiscWriteProgressInfo.
                DiscWriting_TotalProgressPrgBr.Value = progressPercentVal;
                m_currentDiscWriteTotalProgress = progressPercentVal;
                DiscWriting_TotalPercentDisplayTxtBlk.Text = String.Format(m_percentFormat, progressPercentVal);
            }
            catch
            {
            }
        }

        /// <summary>
        /// To get disc writing progress
        /// </summary>
        public uint CurrentDiscWriteProgress
        {
            get
            {
                return m_currentDiscWriteProgress;
            }
        }

        /// <summary>
        /// To get disc writing total progress
        /// </summary>
        public uint CurrentDiscWriteTotalProgress
        {
            get
            {
                return m_currentDiscWriteTotalProgress;
            }
        }

        /// <summary>
        /// To Format Disc Writing Remain Time 
        /// </summary>
        /// <param name="remainTime"></param>
        /// <returns></returns>
        private string FormatRemainTime(uint remainTime)
        {
            string remianTimeStr = string.Empty;
            try
            {
                // Hours branch: for 3725 seconds, 3725 / 3600 = 1 hour and (3725 - 3600) / 60 = 2
                // minutes, giving head + "1" + hour unit + "2" + minute unit; leftover seconds are
                // dropped by integer division.
                if (remainTime / SECOND_HOUR_CONVERT != 0)
                {
                    uint remainTimeHourVal = remainTime / SECOND_HOUR_CONVERT;
                    uint remainTimeMinVal = (remainTime - (remainTimeHourVal * SECOND_HOUR_CONVERT)) / SECONDMINUTE_MINUTEHOUR_CONVERT;
                    remianTimeStr = m_remainTimeHead + remainTimeHourVal.ToString() + m_remainTimeHour +
                        remainTimeMinVal.ToString() + m_remainTimeMin;
                }
                else
                {
                    // Under an hour: 150 seconds gives 150 / 60 = 2 minutes, while any value from
                    // 1 to 59 seconds is shown as 1 minute rather than 0.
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

                // Zero seconds first lands in the 1-minute branch above, so this check has to come
                // after it to replace that text with head + m_remainTimeOther.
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
            // If any GetString call throws, loading stops there and the fields not yet reached
            // keep string.Empty.
            try
            {
                if (m_stringLoader != null)
                {
                    // Load FormatPercentPhase strings
                    m_percentFormat     = m_stringLoader.GetString(ID_SINGLETOTAL_PERCEMT);
                    m_remainTimeHead    = m_stringLoader.GetString(ID_REMAIN_TIME_HEAD);
                    m_remainTimeHour    = m_stringLoader.GetString(ID_REMAIN_TIME_HOUR);
                    m_remainTimeMin     = m_stringLoader.GetString(ID_REMAIN_TIME_MIN);
                    m_remainTimeOther   = m_stringLoader.GetString(ID_REMAIN_TIME_OTHER);
                    m_BDJUpdatePhase    = m_stringLoader.GetString(ID_BDJ_UPDATE);
                    m_makeDiscImagePhase = m_stringLoader.GetString(ID_DISCIMAGE_MAKE);
                    m_writeDiscPhase    = m_stringLoader.GetString(ID_DISC_WRITE);
                }
            }
            catch
            {
            }
        }
    }
}
