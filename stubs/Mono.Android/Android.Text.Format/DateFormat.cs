// Stand-in for the Android platform: Android.Text.Format.DateFormat, formatting a calendar's date
// with Android's pattern letters (d, M, y, H, h, m, s as .NET takes them; E for the weekday, a for AM/PM).
using System;
using System.Text.RegularExpressions;
using Java.Util;

namespace Android.Text.Format
{
    public partial class DateFormat : Java.Lang.Object
    {
        public static string Format(string inFormat, Calendar inDate)
        {
            var d = new DateTime(inDate.Get(CalendarField.Year), inDate.Get(CalendarField.Month) + 1, inDate.Get(CalendarField.DayOfMonth),
                inDate.Get(CalendarField.HourOfDay), inDate.Get(CalendarField.Minute), inDate.Get(CalendarField.Second));
            string pattern = Regex.Replace(inFormat ?? "", "E+", m => m.Length >= 4 ? "dddd" : "ddd").Replace("a", "tt");
            return d.ToString(pattern, System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}
