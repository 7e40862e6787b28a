// Stand-in for the Android platform: DatePicker and TimePicker (the picked values as state; months 0-based as on Android).
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public partial class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Year { get; private set; } = DateTime.Today.Year;
        public int Month { get; private set; } = DateTime.Today.Month - 1;
        public int DayOfMonth { get; private set; } = DateTime.Today.Day;
        public long MinDate { get; set; }
        public long MaxDate { get; set; }
        /// <summary>
        /// The date is stored as given here, not held between MinDate and MaxDate as on Android.
        /// </summary>
        public void UpdateDate(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }
    }

    public partial class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context) { }
        public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Hour { get; set; }
        public int Minute { get; set; }
        public bool Is24HourView { get; private set; }
        public void SetIs24HourView(bool is24HourView) => Is24HourView = is24HourView;
    }
}
