using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace vmp
{
    /// <summary>
    /// The region defaults of the disc settings (video system, first day of the week, date format),
    /// read from vmpRegionConf.xml. A Region element whose Name is this machine's two-letter region
    /// wins over the one without a Name.
    /// </summary>
    public class RegionConfig
    {
        public enum VideoFormat
        {
            VIDEO_NTSC,
            VIDEO_PAL
        }

        public enum DateFormat
        {
            MM_DD_YYYY,
            YYYY_MM_DD,
            DD_MM_YYYY,
            MM_DD_YY,
            YYYY_M_DD,
            MM_DD_YYYYX,
            YYYY_DD_MMX,
            YYYY_G_DD,
            YYYY_DD_G
        }

        private readonly XElement m_region;

        public RegionConfig(string path)
        {
            string regionName = RegionInfo.CurrentRegion.TwoLetterISORegionName;
            XElement[] regions = XDocument.Load(path).Root.Elements("Region").ToArray();
            m_region = regions.FirstOrDefault(r => string.Equals((string)r.Attribute("Name"), regionName, StringComparison.OrdinalIgnoreCase))
                ?? regions.First(r => r.Attribute("Name") == null);
        }

        public VideoFormat GetVideoFormat()
        {
            return (VideoFormat)Enum.Parse(typeof(VideoFormat), (string)m_region.Attribute("VideoFormat"));
        }

        public DayOfWeek GetFirstDayOfWeek()
        {
            return (DayOfWeek)Enum.Parse(typeof(DayOfWeek), (string)m_region.Attribute("FirstDayOfWeek"));
        }

        public DateFormat GetDateFormat()
        {
            return (DateFormat)Enum.Parse(typeof(DateFormat), (string)m_region.Attribute("DateFormat"));
        }
    }
}
