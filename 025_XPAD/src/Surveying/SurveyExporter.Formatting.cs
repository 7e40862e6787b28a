#region using

using System;
using System.Text;
using MIRITIA.Core;

#endregion

namespace Surveying
{
    internal partial class SurveyExporter
    {
        #region private methods

        /// <summary>
        /// Displays the time in HH:MM:SS format.
        /// </summary>
        /// <param name="aTime"></param>
        /// <returns>string in HH:MM:SS format</returns>
        private string FormatTime(DateTime aTime)
        {
            // Each part is padded to two digits, so 9:05:03 becomes "09:05:03". Hour is on the
            // 24-hour clock, so 14:30:00 stays "14:30:00".
            StringBuilder sb = new StringBuilder();
            sb.Append(aTime.Hour.ToString().PadLeft(2, '0'));
            sb.Append(':');
            sb.Append(aTime.Minute.ToString().PadLeft(2, '0'));
            sb.Append(':');
            sb.Append(aTime.Second.ToString().PadLeft(2, '0'));
            return sb.ToString();
        }

        /// <summary>
        /// Splits value into exactly three numbers. Any other part count, such as no separator or
        /// an extra one, yields 0 for all three outputs, so a malformed value cannot be told apart
        /// from a real all-zero value.
        /// </summary>
        private void ParseDate(string value, out int year, out int month, out int day)
        {
            string[] str = value.Split(new char[] { (char)ResourceIds.GetInt(163675) });
            if (str.Length == 3)
            {
                year = Common.StringToInt(str[0]);
                month = Common.StringToInt(str[1]);
                day = Common.StringToInt(str[2]);
            }
            else
            {
                year = 0;
                month = 0;
                day = 0;
            }
        }

        /// <summary>
        /// Same three-part rule as ParseDate, but the separator comes from a different resource id,
        /// so the two can differ.
        /// </summary>
        private void ParseTime(string data, out int hour, out int minute, out int second)
        {
            string[] str = data.Split(new char[] { (char)ResourceIds.GetInt(163715) });
            if (str.Length == 3)
            {
                hour = Common.StringToInt(str[0]);
                minute = Common.StringToInt(str[1]);
                second = Common.StringToInt(str[2]);
            }
            else
            {
                hour = 0;
                minute = 0;
                second = 0;
            }

        }

        /// <summary>
        /// This will replace the carriage returns and special characters in a string and
        /// replace it with proper characters so that info can be stored without any problems.
        /// </summary>
        /// <param name="s"></param>
        /// <returns>string with carriage return and special characters updated.</returns>
        private string NormalizeNewlines(string s)
        {
            // Carriage returns become spaces before the character swap, so every line break in s
            // ends as a space.
            s = s.Replace(Common.CR, " ");//replaces carriage return with space
            return s.Replace((char)ResourceIds.GetInt(163747), (char)ResourceIds.GetInt(163751));//replaces special character with a replacement character
        }

        #endregion
    }
}
