/*
 * Static helpers for list views and date names: one scrolls a ListView so a position is shown, and
 * the others map month numbers and days of the week to entries of Components.strList, returning an
 * empty string for anything out of range.
 */
using System;
using Android.Widget;

namespace MIRITIA.Components.UI
{
    public class Utils
    {
        public static void EnsureVisible(ListView listView, int pos)
        {
            if (listView == null) return;

            if (pos < 0 || pos >= listView.Adapter.Count) return;

            int first = listView.FirstVisiblePosition;
            int last = listView.LastVisiblePosition;

            if (pos < first)
            {
                listView.SetSelection(pos);
            }
            else if (pos >= last && last > -1)
            {
                // When pos is at or past the last visible row, the list is scrolled so pos lands
                // near the bottom: first 10, last 19, pos 25 gives SetSelection(17).
                listView.SetSelection(1 + pos - (last - first));
            }
            else
            {
                listView.SetSelection(pos);
            }
        }

        public static string MonthToString(int month)
        {

            Components.SetStrings();

            if (month >= 1 && month <= 12)
            {
                // Month 1 reads index 7 and month 12 reads index 18; the day names below use 19 to
                // 25.
                return Components.strList[6 + month];
            }
            else
            {
                return "";
            }
        }

        public static string DayToString(DayOfWeek day)
        {

            Components.SetStrings();

            if (day == DayOfWeek.Sunday)
            {
                return Components.strList[19];
            }
            else if (day == DayOfWeek.Monday)
            {
                return Components.strList[20];
            }
            else if (day == DayOfWeek.Tuesday)
            {
                return Components.strList[21];
            }
            else if (day == DayOfWeek.Wednesday)
            {
                return Components.strList[22];
            }
            else if (day == DayOfWeek.Thursday)
            {
                return Components.strList[23];
            }
            else if (day == DayOfWeek.Friday)
            {
                return Components.strList[24];
            }
            else if (day == DayOfWeek.Saturday)
            {
                return Components.strList[25];
            }
            else
            {
                return "";
            }
        }
    }
}
