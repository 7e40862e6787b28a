// Stand-in for the Android platform: DatePickerDialog and TimePickerDialog. Pressing the positive
// button (or Pick) hands the picker's values to the listener, as on Android.
using System;
using Android.Content;
using Android.Widget;

namespace Android.App
{
    public partial class DatePickerDialog : AlertDialog
    {
        readonly IOnDateSetListener listener;
        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            this.listener = listener;
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, month, dayOfMonth);
            SetButton((int)DialogButtonType.Positive, "OK", (s, e) => listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth));
        }
        public DatePicker DatePicker { get; }
        public void UpdateDate(int year, int month, int dayOfMonth) => DatePicker.UpdateDate(year, month, dayOfMonth);
        /// <summary>Picks a date as the user would and confirms it.</summary>
        public void Pick(int year, int month, int dayOfMonth) { DatePicker.UpdateDate(year, month, dayOfMonth); Press(DialogButtonType.Positive); }
        public interface IOnDateSetListener : Android.Runtime.IJavaObject { void OnDateSet(DatePicker view, int year, int month, int dayOfMonth); }
    }

    public partial class TimePickerDialog : AlertDialog
    {
        readonly TimePicker picker;
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            picker = new TimePicker(context) { Hour = hourOfDay, Minute = minute };
            picker.SetIs24HourView(is24HourView);
            SetButton((int)DialogButtonType.Positive, "OK", (s, e) => listener?.OnTimeSet(picker, picker.Hour, picker.Minute));
        }
        public void UpdateTime(int hourOfDay, int minute) { picker.Hour = hourOfDay; picker.Minute = minute; }
        /// <summary>Picks a time as the user would and confirms it.</summary>
        public void Pick(int hourOfDay, int minute) { UpdateTime(hourOfDay, minute); Press(DialogButtonType.Positive); }
        public interface IOnTimeSetListener : Android.Runtime.IJavaObject { void OnTimeSet(TimePicker view, int hourOfDay, int minute); }
    }
}
