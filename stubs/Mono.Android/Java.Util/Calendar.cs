// Stand-in for the Android platform: Java.Util.Calendar (a Gregorian calendar) over System.DateTime,
// with Java's field numbering (months from 0, weekdays from 1 = Sunday).
using System;

namespace Java.Util
{
    public enum CalendarField
    {
        Era = 0, Year = 1, Month = 2, WeekOfYear = 3, WeekOfMonth = 4, Date = 5, DayOfMonth = 5,
        DayOfYear = 6, DayOfWeek = 7, DayOfWeekInMonth = 8, AmPm = 9, Hour = 10, HourOfDay = 11,
        Minute = 12, Second = 13, Millisecond = 14
    }

    public partial class Calendar : Java.Lang.Object, ICloneable
    {
        DateTime time;

        public TimeZone TimeZone { get; private set; }

        protected Calendar(TimeZone zone)
        {
            TimeZone = zone ?? TimeZone.Default;
            time = TimeZone.Now();
        }

        public static Calendar GetInstance(TimeZone zone) => new Calendar(zone);
        public static Calendar Instance => new Calendar(TimeZone.Default);

        public int Get(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Year: return time.Year;
                case CalendarField.Month: return time.Month - 1;
                case CalendarField.DayOfMonth: return time.Day;
                case CalendarField.DayOfYear: return time.DayOfYear;
                case CalendarField.DayOfWeek: return (int)time.DayOfWeek + 1;
                case CalendarField.HourOfDay: return time.Hour;
                case CalendarField.Hour: return time.Hour % 12;
                case CalendarField.AmPm: return time.Hour < 12 ? 0 : 1;
                case CalendarField.Minute: return time.Minute;
                case CalendarField.Second: return time.Second;
                case CalendarField.Millisecond: return time.Millisecond;
                // Era, WeekOfYear, WeekOfMonth and DayOfWeekInMonth throw here, where Java returns
                // a value for every field.
                default: throw new ArgumentException("field " + field + " is not kept");
            }
        }

        /// <summary>Sets one field; a value out of its range rolls into the next ones, as Java's lenient calendar does.</summary>
        public void Set(CalendarField field, int value)
        {
            switch (field)
            {
                case CalendarField.Year: time = time.AddYears(value - time.Year); break;
                // AddMonths clamps to the month's last day, so setting Month to 1 on 31 January
                // gives 28 or 29 February, where Java's lenient calendar rolls into March; Year
                // set on 29 February clamps the same way.
                case CalendarField.Month: time = time.AddMonths(value - (time.Month - 1)); break;
                case CalendarField.DayOfMonth: time = time.AddDays(value - time.Day); break;
                case CalendarField.DayOfYear: time = time.AddDays(value - time.DayOfYear); break;
                case CalendarField.HourOfDay: time = time.AddHours(value - time.Hour); break;
                case CalendarField.Minute: time = time.AddMinutes(value - time.Minute); break;
                case CalendarField.Second: time = time.AddSeconds(value - time.Second); break;
                case CalendarField.Millisecond: time = time.AddMilliseconds(value - time.Millisecond); break;
                default: throw new ArgumentException("field " + field + " is not kept");
            }
        }

        public void Set(int year, int month, int date)
        {
            time = new DateTime(year, 1, 1, time.Hour, time.Minute, time.Second, time.Millisecond).AddMonths(month).AddDays(date - 1);
        }

        public int GetActualMaximum(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Month: return 11;
                case CalendarField.DayOfMonth: return DateTime.DaysInMonth(time.Year, time.Month);
                case CalendarField.DayOfYear: return DateTime.IsLeapYear(time.Year) ? 366 : 365;
                case CalendarField.DayOfWeek: return 7;
                case CalendarField.HourOfDay: return 23;
                case CalendarField.Minute:
                case CalendarField.Second: return 59;
                default: throw new ArgumentException("field " + field + " is not kept");
            }
        }

        public int GetActualMinimum(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.DayOfMonth:
                case CalendarField.DayOfYear:
                case CalendarField.DayOfWeek: return 1;
                default: return 0;
            }
        }

        public long TimeInMillis
        {
            get { return (long)(time - new DateTime(1970, 1, 1)).TotalMilliseconds - (long)TimeZone.Offset.TotalMilliseconds; }
            set { time = new DateTime(1970, 1, 1).AddMilliseconds(value) + TimeZone.Offset; }
        }

        public object Clone() => MemberwiseClone();
    }

    public partial class TimeZone : Java.Lang.Object
    {
        /// <summary>
        /// One fixed offset, read from the machine's zone when the object is made, serves every
        /// date, so daylight-saving changes that Java applies per date are not followed.
        /// </summary>
        internal TimeSpan Offset { get; private set; }

        TimeZone(TimeSpan offset) { Offset = offset; }

        /// <summary>The machine's zone.</summary>
        public static TimeZone Default => new TimeZone(TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow));

        internal DateTime Now() => DateTime.UtcNow + Offset;
    }
}
