/*
 * Builds tooltip text for a media item from 13 bound values by filling localized format strings
 * loaded by key through StringLoader. Movie and still items show file name, taken time, duration
 * for movies, image size and, when a map datum is present and GPS display is on, latitude,
 * longitude and datum. Other file types show two shooting-date lines. Helper methods turn
 * milliseconds into hh:mm:ss, decimal degrees into direction, degree, minute and second strings,
 * and a datum name into its display form. Missing values become the no-data text. The GPS setting
 * is read from the registry on the first Convert and cached for the life of the instance.
 */
using System;
using System.Text;
using System.Windows.Data;
using Temujin.Model;
using Bravenia.UI.ResourceLoad;
using Bravenia.Utility;
using Bravenia.Model;

namespace Bravenia.UI.Base
{
    /// <summary>
    /// Generates the tooltip for Photo Scene Editor.
    /// </summary>
    public class ToolTipConverter : IMultiValueConverter
    {
        #region field

        /// <summary>
        /// One loader per converter instance serves every resource key used below.
        /// </summary>
        private StringLoader m_StringLoader = new StringLoader();
        private const string M_TOOLTIP_LINE_BLANK = " ";
        private const string M_TOOLTIP_LINE_BREAK = "\r\n";

        //非該当リソース
        private const string MES_COMMON_NON_PROPERTY_DATA = "DISC_COMMON_NON_PROPERTY_DATA";
        private const string M_TOOLTIP_FILE_NAME = "M_TRAY_TOOLTIP_TIP_1";
        private const string M_TOOLTIP_TAKENTIME = "M_TRAY_TOOLTIP_TIP_2";
        private const string M_TOOLTIP_DURATION = "M_TRAY_TOOLTIP_TIP_3";
        private const string M_TOOLTIP_DURATION_USED = "M_TRAY_TOOLTIP_TIP_3_1";
        private const string M_TOOLTIP_IMAGESIZE = "M_TRAY_TOOLTIP_TIP_4";
        private const string M_TOOLTIP_LATITUDE = "M_TRAY_TOOLTIP_TIP_5";
        private const string M_TOOLTIP_LONGITUDE = "M_TRAY_TOOLTIP_TIP_6";
        private const string M_TOOLTIP_MAPDATUM = "M_TRAY_TOOLTIP_TIP_7";

        //プロパティ
        private const string M_TOOLTIP_NORTH = "DISC_COMMON_NORTH";
        private const string M_TOOLTIP_SOUTH = "DISC_COMMON_SOUTH";
        private const string M_TOOLTIP_EAST = "DISC_COMMON_EAST";
        private const string M_TOOLTIP_WEST = "DISC_COMMON_WEST";
        private const string M_TOOLTIP_LATITUDE_FORMAT = "Scr-2-5T_STR_51";
        private const string M_TOOLTIP_LONGITUDE_FORMAT = "Scr-2-5T_STR_53";
        private const string M_TOOLTIP_MAPDATUM_FORMAT = "Scr-2-5T_STR_55";

        /// <summary>影素材の状態</summary>
        /// <remarks>オリジナル</remarks>
        private const string MovieOriginalState = "original";
        /// <summary>影素材の状態</summary>
        /// <remarks>加工済み</remarks>
        private const string MovieChangedState = "changed";

        //ワンクリック文言
        private const string M_TOOLTIP_ONLINEALBUM_SHOOT = "M_TRAY_TOOLTIP_TIP_9";
        private const string M_TOOLTIP_ONLINEALBUM_PASS = "M_TRAY_TOOLTIP_TIP_10";

        /// <summary>
        /// Coordinates are accepted only when their magnitude is strictly under this value, in
        /// either sign. Otherwise GPSDirection returns null and the no-data text is shown.
        /// </summary>
        private const double M_LATITUDELONGITUDE_LIMIT = 200;
        private const double M_LATITUDELONGITUDE_UNIT = 60;
        /// <summary>
        /// Coordinates with a magnitude below this are treated as absent and shown as no data.
        /// </summary>
        private const double M_NO_VALUE = 1e-20;
        /// <summary>
        /// The datum is recognized only in these three spellings, compared case-insensitively in
        /// GPSMapDatum.
        /// </summary>
        private const string M_MAPDATUM_DATA_1 = "WGS-84";
        private const string M_MAPDATUM_DATA_2 = "WGS84";
        private const string M_MAPDATUM_DATA_3 = "WGS 84";

        //GPS表示設定
        private const string M_USEGPS_KEY = "UseGps";
        private const string M_USEGPS_DISABLE = "0";
        /// <summary>
        /// Null until the first Convert, then holds the registry setting for all later calls.
        /// </summary>
        private bool? m_bIsUseGPS = null;

        //Discタイプ
        private const string M_DISC_BDJ_TYPE = "BD-J";
        /// <summary>
        /// Divides millisecond durations into whole seconds. oneHour and oneSec are the seconds per
        /// hour and per minute used in DurationConvert, and ten is the threshold for zero-padding.
        /// </summary>
        private const int millisecond = 1000;
        private const int oneHour = 3600;
        private const int oneSec = 60;
        private const int ten = 10;

        #endregion

        #region method


        #region IMultiValueConverter_Member

        /// <summary>
        /// Generates the tooltip
        /// </summary>
        /// <param name="values">String of properties used in tooltip.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">culture.</param>
        /// <returns>Tooltip string</returns>
        object IMultiValueConverter.Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any registry value other than exactly the disable string, including a missing or
            // empty one, leaves GPS display on.
            if (!m_bIsUseGPS.HasValue)
            {
                RegistryEditor registryEditor = new RegistryEditor();
                string useGps = registryEditor.ReadValue(PelvovanProject.PelvovanPhotoCreator, TemujinModule.Temujin, M_USEGPS_KEY);
                m_bIsUseGPS = true;
                if (!String.IsNullOrEmpty(useGps) && useGps.Equals(M_USEGPS_DISABLE))
                {
                    m_bIsUseGPS = false;
                }
            }
            StringBuilder tooltipString = new StringBuilder();
            string nonPropertyData = m_StringLoader.GetString(MES_COMMON_NON_PROPERTY_DATA);
            // Only a binding with exactly 13 values produces text. Any other count returns an
            // empty string.
            if (values.Length == 13)
            {
                FileType filetype = FileType.Unknown;
                string filename = String.Empty;
                string takentime = String.Empty;
                string shootday = String.Empty;
                string bitrate = String.Empty;
                string duration = String.Empty;
                string durationUsed = String.Empty;
                string usedDuration = String.Empty;
                int imagesizewidth = 0;
                int imagesizeheight = 0;
                double latitude = 0;
                double longitude = 0;
                string mapdatum = String.Empty;

                // Each slot keeps its default when the bound value is null. The non-null casts
                // expect a FileType, strings, ints for the image size and doubles for the
                // coordinates.
                if (values[0] != null)
                {
                    filetype = (FileType)values[0];
                }
                if (values[1] != null)
                {
                    filename = (string)values[1];
                }
                if (values[2] != null)
                {
                    takentime = (string)values[2];
                }
                if (values[3] != null)
                {
                    shootday = (string)values[3];
                }
                if (values[4] != null)
                {
                    bitrate = (string)values[4];
                }
                if (values[5] != null)
                {
                    // Duration slots are taken through ToString, so numeric bindings work as well.
                    // Both durations are parsed as integer milliseconds further down.
                    duration = values[5].ToString();
                }
                if (values[6] != null)
                {
                    durationUsed = values[6].ToString();
                }
                if (values[7] != null)
                {
                    usedDuration = values[7].ToString();
                }
                if (values[8] != null)
                {
                    imagesizewidth = (int)values[8];
                }
                if (values[9] != null)
                {
                    imagesizeheight = (int)values[9];
                }
                if (values[10] != null)
                {
                    latitude = (double)values[10];
                }
                if (values[11] != null)
                {
                    longitude = (double)values[11];
                }
                if (values[12] != null)
                {
                    mapdatum = values[12].ToString();
                }

                // Every format string is loaded before any is filled, and each is then replaced by
                // its formatted result.
                string f_Tooltip_FileName = m_StringLoader.GetString(M_TOOLTIP_FILE_NAME);
                string f_Tooltip_Taken = m_StringLoader.GetString(M_TOOLTIP_TAKENTIME);
                string f_Tooltip_ShootMovie = m_StringLoader.GetString(M_TOOLTIP_ONLINEALBUM_SHOOT);
                string f_Tooltip_ShootPhoto = m_StringLoader.GetString(M_TOOLTIP_ONLINEALBUM_PASS);
                string f_Tooltip_Duration = m_StringLoader.GetString(M_TOOLTIP_DURATION);
                string f_Tooltip_DurationUsed = m_StringLoader.GetString(M_TOOLTIP_DURATION_USED);
                string f_Tooltip_ImageSize = m_StringLoader.GetString(M_TOOLTIP_IMAGESIZE);
                string f_Tooltip_Latitude = m_StringLoader.GetString(M_TOOLTIP_LATITUDE);
                string f_Tooltip_Longitude = m_StringLoader.GetString(M_TOOLTIP_LONGITUDE);
                string f_Tooltip_Mapdatum = m_StringLoader.GetString(M_TOOLTIP_MAPDATUM);

                // Any exception while formatting or appending ends the work silently. The tooltip
                // then holds whatever lines were appended so far, and may be empty.
                try
                {
                    if (!String.IsNullOrEmpty(filename))
                    {
                        f_Tooltip_FileName = String.Format(f_Tooltip_FileName, filename);
                    }
                    else
                    {
                        f_Tooltip_FileName = String.Format(f_Tooltip_FileName, nonPropertyData);
                    }
                    if (!String.IsNullOrEmpty(takentime))
                    {
                        f_Tooltip_Taken = String.Format(f_Tooltip_Taken, takentime);
                        // The taken time fills both the taken-time line and the second
                        // shooting-date line used for non-media types.
                        f_Tooltip_ShootPhoto = String.Format(f_Tooltip_ShootPhoto, takentime);
                    }
                    else
                    {
                        f_Tooltip_Taken = String.Format(f_Tooltip_Taken, nonPropertyData);
                        f_Tooltip_ShootPhoto = String.Format(f_Tooltip_ShootPhoto, nonPropertyData);
                    }
                    if (!String.IsNullOrEmpty(shootday))
                    {
                        f_Tooltip_ShootMovie = String.Format(f_Tooltip_ShootMovie, shootday);
                    }
                    else
                    {
                        f_Tooltip_ShootMovie = String.Format(f_Tooltip_ShootMovie, nonPropertyData);
                    }
                    if (!String.IsNullOrEmpty(duration))
                    {
                        // Integer division truncates to whole seconds. For example, 3725999 ms
                        // becomes 3725 s and is shown as 01:02:05.
                        f_Tooltip_Duration = String.Format(f_Tooltip_Duration, DurationConvert(int.Parse(duration) / millisecond));
                    }
                    else
                    {
                        f_Tooltip_Duration = String.Format(f_Tooltip_Duration, nonPropertyData);
                    }
                    // The used-duration line exists only when slot 6 equals the processed state.
                    // Otherwise it is set to null, and the append below skips it.
                    if (durationUsed == MovieChangedState)
                    {
                        f_Tooltip_DurationUsed = String.Format(f_Tooltip_DurationUsed, DurationConvert(int.Parse(usedDuration) / millisecond));
                    }
                    else
                    {
                        f_Tooltip_DurationUsed = null;
                    }
                    // Width and height are filled even when they are zero. Zero means the binding
                    // supplied null.
                    f_Tooltip_ImageSize = String.Format(f_Tooltip_ImageSize, imagesizewidth, imagesizeheight);
                    // Each helper returns a string array, and String.Format spreads its elements
                    // over the placeholders {0}, {1}, and so on. For example, 35.5125 gives
                    // direction north, 35, 30 and 45.
                    f_Tooltip_Latitude = String.Format(f_Tooltip_Latitude, GPSFromDoubleToString(latitude.ToString(), LatiOrLongitude.Latitude));
                    f_Tooltip_Longitude = String.Format(f_Tooltip_Longitude, GPSFromDoubleToString(longitude.ToString(), LatiOrLongitude.Longitude));
                    f_Tooltip_Mapdatum = String.Format(f_Tooltip_Mapdatum, GPSMapDatum(mapdatum));

                    // Lines are joined with AppendLine, but the last line uses Append, so the
                    // tooltip has no trailing line break.
                    if (filetype == FileType.Movie || filetype == FileType.Still)
                    {
                        tooltipString.AppendLine(f_Tooltip_FileName);
                        tooltipString.AppendLine(f_Tooltip_Taken);
                        if (filetype == FileType.Movie)
                        {
                            tooltipString.AppendLine(f_Tooltip_Duration);
                            if (!string.IsNullOrEmpty(f_Tooltip_DurationUsed))
                            {
                                tooltipString.AppendLine(f_Tooltip_DurationUsed);
                            }
                        }

                        // Without a datum, or with GPS display turned off, image size is the last
                        // line and no coordinate lines appear, even when the latitude and
                        // longitude are set.
                        if ((string.IsNullOrEmpty(mapdatum)) || (m_bIsUseGPS == false))
                        {
                            tooltipString.Append(f_Tooltip_ImageSize);
                        }
                        else
                        {
                            tooltipString.AppendLine(f_Tooltip_ImageSize);

                            tooltipString.AppendLine(f_Tooltip_Latitude);
                            tooltipString.AppendLine(f_Tooltip_Longitude);
                            tooltipString.Append(f_Tooltip_Mapdatum);
                        }
                    }
                    else
                    {
                        // Any other file type, including Unknown, shows only the two shooting-date
                        // lines.
                        tooltipString.AppendLine(f_Tooltip_ShootMovie);
                        tooltipString.Append(f_Tooltip_ShootPhoto);
                    }
                }
                catch
                {
                }
            }

            return tooltipString.ToString();
        }

        /// <summary>
        /// Converts properties to tooltip text.
        /// </summary>
        /// <param name="value">Always null.</param>
        /// <param name="targetTypes">Always null.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture"></param>
        /// <returns>Always null.</returns>
        object[] IMultiValueConverter.ConvertBack(object value, System.Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter is one-way and never turns tooltip text back into values.
            return null;
        }

        #endregion

        /// <summary>
        /// Converts duration. from second to hh:mm:ss.
        /// </summary>
        /// <param name="nduration">duration.</param>
        /// <returns>Tooltip text for duration.</returns>
        private string DurationConvert(int nduration)
        {
            int hour = 0;
            int minute = 0;
            int second = 0;
            string hourStr = String.Empty;
            string minuteStr = String.Empty;
            string secondStr = String.Empty;

            // Splits whole seconds into hours, minutes and seconds. For 3725: hour 3725/3600 = 1,
            // minute (3725 % 3600)/60 = 2, second 125 % 60 = 5.
            hour = nduration / oneHour;
            minute = (nduration % oneHour) / oneSec;
            second = ((nduration % oneHour) % oneSec) % oneSec;

            // Each part below 10 gets a leading zero. Hours are not capped, so 100 hours or more
            // prints three or more digits.
            if (hour < ten)
            {
                hourStr = "0" + hour;
            }
            else
            {
                hourStr = hour.ToString();
            }

            if (minute < ten)
            {
                minuteStr = ":0" + minute;
            }
            else
            {
                minuteStr = ":" + minute;
            }

            if (second < ten)
            {
                secondStr = ":0" + second;
            }
            else
            {
                secondStr = ":" + second;
            }

            // For example, 3725 gives 01:02:05.
            return hourStr + minuteStr + secondStr;
        }

        /// <summary>
        /// Converts latitude or longitude. from double to string.
        /// </summary>
        /// <param name="odegree">GPS</param>
        /// <param name="lltude">latitude or longitude</param>
        /// <returns>tooltip text for GPS</returns>
        private string[] GPSFromDoubleToString(string odegree, LatiOrLongitude lltude)
        {
            string nonPropertyData = m_StringLoader.GetString(MES_COMMON_NON_PROPERTY_DATA);
            // The default result has an empty direction and no-data text for degree, minute and
            // second. It is returned whenever the value cannot be parsed, has no direction, is
            // near zero, or a part comes out as NaN.
            string[] latiOrLongitude = new string[4];
            latiOrLongitude[0] = "";
            latiOrLongitude[1] = nonPropertyData;
            latiOrLongitude[2] = nonPropertyData;
            latiOrLongitude[3] = nonPropertyData;

            double degree;
            if (!double.TryParse(odegree, out degree))
            {
                return latiOrLongitude;
            }

            // A null direction covers zero and magnitudes of 200 or more, so these values never
            // reach the split into degrees, minutes and seconds.
            string direction = GPSDirection(degree, lltude);
            if (String.IsNullOrEmpty(direction))
            {
                return latiOrLongitude;
            }

            if (Math.Abs(degree).CompareTo(M_NO_VALUE) < 0)
            {
                latiOrLongitude[0] = "";
                latiOrLongitude[1] = nonPropertyData;
                latiOrLongitude[2] = nonPropertyData;
                latiOrLongitude[3] = nonPropertyData;

                return latiOrLongitude;
            }

            // The sign has already been turned into the direction, so the split uses the
            // magnitude.
            degree = Math.Abs(degree);
            double deg = Math.Truncate(degree);
            // Worked example for 35.5125: deg is 35, min is the truncated 0.5125 × 60 = 30.75, so
            // 30, and sec is (30.75 − 30) × 60 = 45.0.
            double min = GPSMinute(degree, deg);
            if (Double.IsNaN(min))
            {
                latiOrLongitude[0] = "";
                latiOrLongitude[1] = nonPropertyData;
                latiOrLongitude[2] = nonPropertyData;
                latiOrLongitude[3] = nonPropertyData;

                return latiOrLongitude;
            }
            // The fractional degrees times 60 are passed in together with the whole minutes, so
            // the seconds come from the remaining fraction of a minute.
            double sec = GPSSecond((degree - deg) * M_LATITUDELONGITUDE_UNIT, min);
            if (Double.IsNaN(sec))
            {
                latiOrLongitude[0] = "";
                latiOrLongitude[1] = nonPropertyData;
                latiOrLongitude[2] = nonPropertyData;
                latiOrLongitude[3] = nonPropertyData;

                return latiOrLongitude;
            }

            // Element 0 is the localized direction, and elements 1 to 3 are degree, minute and
            // second formatted with the current culture.
            latiOrLongitude[0] = direction;
            latiOrLongitude[1] = deg.ToString();
            latiOrLongitude[2] = min.ToString();
            latiOrLongitude[3] = sec.ToString();

            return latiOrLongitude;
        }

        /// <summary>
        /// Adds the direction. Nonreadable direction cannot be converted.
        /// </summary>
        /// <param name="degree"></param>
        /// <param name="lltude"></param>
        /// <returns></returns>
        private string GPSDirection(double degree, LatiOrLongitude lltude)
        {
            try
            {
                // A positive value under the limit is north for latitude or east for longitude. A
                // negative value with magnitude under the limit is south or west. Zero, or a
                // magnitude of 200 or more, falls through to null.
                if ((degree.CompareTo(0) > 0) && (degree.CompareTo(M_LATITUDELONGITUDE_LIMIT) < 0))
                {
                    if (lltude == LatiOrLongitude.Latitude)
                    {
                        return m_StringLoader.GetString(M_TOOLTIP_NORTH);
                    }
                    else
                    {
                        return m_StringLoader.GetString(M_TOOLTIP_EAST);
                    }
                }
                else if (degree.CompareTo(0) < 0)
                {
                    if (Math.Abs(degree).CompareTo(M_LATITUDELONGITUDE_LIMIT) < 0)
                    {
                        if (lltude == LatiOrLongitude.Latitude)
                        {
                            return m_StringLoader.GetString(M_TOOLTIP_SOUTH);
                        }
                        else
                        {
                            return m_StringLoader.GetString(M_TOOLTIP_WEST);
                        }
                    }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Converts the minute.
        /// </summary>
        /// <param name="degree"></param>
        /// <param name="deg"></param>
        /// <returns></returns>
        private double GPSMinute(double degree, double deg)
        {
            try
            {
                // Whole minutes from the fractional part of a degree. For example, 0.5125 × 60 =
                // 30.75 becomes 30.
                return Math.Truncate((degree - deg) * M_LATITUDELONGITUDE_UNIT); //60
            }
            catch
            {
                return Double.NaN;
            }
        }

        /// <summary>
        /// Converts second.
        /// </summary>
        /// <param name="degree"></param>
        /// <param name="deg"></param>
        /// <returns></returns>
        private double GPSSecond(double degree, double deg)
        {
            try
            {
                // Here degree is the fractional minutes and deg the whole minutes. The remainder
                // times 60 is rounded to one decimal, so 30.75 and 30 give 45.0.
                return Math.Round((degree - deg) * M_LATITUDELONGITUDE_UNIT, 1);//60
            }
            catch
            {
                return Double.NaN;
            }
        }

        /// <summary>
        /// Converts datum.
        /// </summary>
        /// <param name="mapdatum"></param>
        /// <returns></returns>
        private string[] GPSMapDatum(string mapdatum)
        {
            // Two elements for the format's placeholders: the datum text, or no-data text, and an
            // always-empty second element.
            string[] map = new string[2];
            string nonPropertyData = m_StringLoader.GetString(MES_COMMON_NON_PROPERTY_DATA);
            map[0] = nonPropertyData;
            map[1] = "";
            if (String.IsNullOrEmpty(mapdatum))
            {
                map[0] = nonPropertyData;
                map[1] = "";
                return map;
            }

            // Matching is case-insensitive, so wgs84 and WGS-84 are both accepted. Any other datum
            // is shown as no data.
            string lowerdata = mapdatum.ToLower();
            if (lowerdata != M_MAPDATUM_DATA_1.ToLower() && lowerdata != M_MAPDATUM_DATA_2.ToLower() && lowerdata != M_MAPDATUM_DATA_3.ToLower())
            {
                map[0] = nonPropertyData;
                map[1] = "";
                return map;
            }

            // The datum is shown in its original casing, not the lowered form used for the
            // comparison.
            map[0] = mapdatum;
            return map;
        }
        #endregion
    }
}
