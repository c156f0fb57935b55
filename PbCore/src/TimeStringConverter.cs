using System;
using System.Globalization;

namespace PbCore
{
    /// <summary>Converts play times between milliseconds and their "mm:ss" / "hh:mm:ss" texts.</summary>
    public static class TimeStringConverter
    {
        /// <summary>Whole minutes and seconds, e.g. 83500 gives "01:23" and 3725000 gives "62:05".</summary>
        public static string MsecToMMSS(ulong msec)
        {
            ulong seconds = msec / 1000;
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}", seconds / 60, seconds % 60);
        }

        /// <summary>
        /// Milliseconds of a "hh:mm:ss", "mm:ss" or "ss" text (seconds may have a fraction);
        /// -1 when the text is no time.
        /// </summary>
        public static long HHMMSSToMsec(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return -1;
            }
            string[] parts = text.Trim().Split(':');
            if (parts.Length > 3)
            {
                return -1;
            }
            double total = 0;
            foreach (string part in parts)
            {
                double value;
                if (!double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0)
                {
                    return -1;
                }
                total = total * 60 + value;
            }
            return (long)Math.Round(total * 1000);
        }
    }
}
