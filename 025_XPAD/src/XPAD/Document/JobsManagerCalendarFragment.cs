/*
 * Shows the documents of a JobsManager activity on a Monday-first month grid, marking each day
 * with its file jobs, and lets the user page through months and open a document. The fragment owns
 * one Java Calendar, month, and passes that same object to CalendarAdapter. The previous and next
 * buttons therefore change what the adapter reads, and RefreshCalendar then rebuilds the day
 * strings and the title. A job's day is its CreationDate, or its file's LastAccessTime when that
 * year is below 1000; the cell counts and openWorkPhoto both use this rule. Tapping a day lists
 * its jobs in a dialog, and picking one returns the file path to the caller and finishes the
 * activity.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Provider;
using Android.Support.V4.App;

using Java.Util;
using Java.Lang;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using Surveying;


namespace XPAD.Document
{
    public class JobsManagerCalendarFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        JobsManager jobsManager;
        
        public Java.Util.Calendar month;
        public CalendarAdapter adapter;
        public List<string> items;

        /// <summary>
        /// Kept as a field rather than a local so the dialog callback in openWorkPhoto can index
        /// the same list the dialog was built from.
        /// </summary>
        List<JobData> subJobsList;

        /// <summary>
        /// Leaves jobsManager null; OnCreateView then takes it from the host Activity.
        /// </summary>
        public JobsManagerCalendarFragment()
        {
        }

        public JobsManagerCalendarFragment(JobsManager jm)
        {
            jobsManager = jm;
        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Covers the parameterless constructor, where no JobsManager was passed in.
            if (jobsManager == null) {
                jobsManager = Activity as JobsManager;
            }

            view = inflater.Inflate (Resource.Layout.jobs_manager_calendar, container, false);

            // Starts at the current date; the adapter clones it as "today" before moving it to day
            // 1.
            month = Java.Util.Calendar.GetInstance (Java.Util.TimeZone.Default);
            items = new List<string> ();
            adapter = new CalendarAdapter (jobsManager, month);

            GridView gridview = (GridView)view.FindViewById (Resource.Id.gridview);
            gridview.Adapter = adapter;

            // Blank leading cells have empty text, so only real day numbers reach openWorkPhoto.
            gridview.ItemClick += (o, e) => {
                TextView v = (TextView)e.View.FindViewById (Resource.Id.title);

                if (v != null) {
                    if (!v.Text.Equals ("")) {
                        openWorkPhoto (v.Text);
                    }
                }  
            };

            // SetItems stores the activity's own list reference, not a copy, so later changes to
            // JobsList show up on the next NotifyDataSetChanged, as in UpdateCalendar.
            jobsManager.RunOnUiThread (() => {
                adapter.SetItems (jobsManager.JobsList);
                adapter.NotifyDataSetChanged ();
            });

            // Calendar title/month
            TextView title = (TextView)view.FindViewById (Resource.Id.title);
            title.Text = Android.Text.Format.DateFormat.Format (StringTable.GetString2 (14514), month);

            // Previous Month
            ImageButton previous = (ImageButton)view.FindViewById (Resource.Id.btnPrevCalendar);
            previous.Click += (object sender, EventArgs e) => {
                // At the first month the year is decremented and the month set to the last one.
                // Day 1 is set explicitly, and the adapter already pinned day 1, so changing only
                // the month field never rolls over from a long month into the next.
                if (month.Get (CalendarField.Month) == month.GetActualMinimum (CalendarField.Month)) {
                    month.Set(month.Get (CalendarField.Year) - 1, month.GetActualMaximum (CalendarField.Month), 1);
                } else {
                    month.Set (CalendarField.Month, month.Get (CalendarField.Month) - 1);
                }
                RefreshCalendar ();
            };

            // Next Month
            ImageButton next = (ImageButton)view.FindViewById (Resource.Id.btnNextCalendar);
            next.Click += delegate {
                // Mirror of the previous button: past the last month the year goes up and the
                // month wraps to the first, again on day 1.
                if (month.Get (CalendarField.Month) == month.GetActualMaximum (CalendarField.Month)) {
                    month.Set(month.Get (CalendarField.Year) + 1, month.GetActualMinimum (CalendarField.Month), 1);
                } else {
                    month.Set (CalendarField.Month, month.Get (CalendarField.Month) + 1);
                }
                RefreshCalendar ();
            };

            return view;
        }

        /// <summary>
        /// Must run after month changes, because the adapter's day array is only rebuilt by
        /// refreshDays and does not follow the calendar by itself.
        /// </summary>
        public void RefreshCalendar ()
        {
            view.Invalidate ();
            TextView title = (TextView) view.FindViewById (Resource.Id.title);
            adapter.refreshDays ();
            adapter.NotifyDataSetChanged ();
            title.Text = GetMese (month) + " " + month.Get (CalendarField.Year);
        }


        string GetMese (Java.Util.Calendar c)
        {
            // Java months are zero-based, so March gives 2 and becomes 3 here, which reads
            // MenuLabels[6]; months 1 to 12 map to indices 4 to 15.
            int xml_month = c.Get (CalendarField.Month) + 1;

            if (xml_month >= 1 && xml_month <= 12) {
                return jobsManager.MenuLabels[3 + xml_month];
            } else {
                return "";
            }
        }

        /// <summary>
        /// Builds the tapped date from the shown month and the cell text, collects the file jobs on
        /// that date, and only opens a dialog when at least one matches.
        /// </summary>
        void openWorkPhoto (string day)
        {
            System.DateTime selectedDay = new System.DateTime (month.Get (CalendarField.Year), month.Get (CalendarField.Month) + 1, Common.StringToInt(day));
            
            subJobsList = new List<JobData> ();

            foreach (JobData job in jobsManager.JobsList) {
                if ((job.Type == FileDataType.File) && (job.Info != null)) {
                    DateTime d = job.CreationDate;

                    // A year below 1000 is treated as an unset creation date, so the file's last
                    // access time is used instead.
                    if (d.Year < 1000) {
                        d = ((FileSystemInfo)job.Info).LastAccessTime;
                    }

                    if (d.Year == selectedDay.Year) {
                        if (d.Month == selectedDay.Month) {
                            if (d.Day == selectedDay.Day) {
                                subJobsList.Add (job);
                            }
                        }
                    }
                }
            }

            if (subJobsList.Count > 0) {

                JobsListAdapter adapter = new JobsListAdapter (jobsManager, jobsManager, Resource.Layout.jobs_manager_list_item, subJobsList);
                Dialogs.DialogMenuList (jobsManager, jobsManager.MenuLabels [13], adapter,(o) => {
                    
                    if (subJobsList != null) {
                        // Indexes outside the list, such as a negative value, are ignored.
                        if (o >= 0) {
                            
                            if (o < subJobsList.Count) {
                                openWorkDocument (subJobsList [o]);
                            }
                        }
                    }
                });
            }
        }

        void openWorkDocument (JobData j)
        {
            Intent intent = new Intent ();
            intent.PutExtra ("FILE", ((FileSystemInfo)j.Info).FullName);
            intent.PutExtra ("isNewDoc", false);
            intent.PutExtra ("gpsData", "");
            intent.PutExtra ("cpData", "");
            intent.PutExtra ("CadModelConfig", "");
            intent.PutExtra ("caption",""); 
            intent.PutExtra ("typeOfMeasure",(int)ModellingData.MeasureType.None); 
            intent.PutExtra ("model3dPath", "");
            // Ok with the file under "FILE", as the list page answers, so the calling screen opens
            // it. The empty extras mean no GPS, control-point or model data is passed.
            jobsManager.SetResult (Android.App.Result.Ok, intent);
            // Ending JobsManager, which hosts this fragment, is what delivers the result just set.
            jobsManager.Finish ();
        }

        /// <summary>
        /// Only redraws cells with the current day array; it does not call refreshDays, so it suits
        /// job changes, not month changes.
        /// </summary>
        public void UpdateCalendar ()
        {
            adapter.NotifyDataSetChanged ();
        }

        public class CalendarAdapter : BaseAdapter
        {
            JobsManager activity;
            /// <summary>
            /// calendar is the fragment's month object itself; otherDaysCalendar is a copy taken at
            /// construction and serves as "today" for highlighting.
            /// </summary>
            Java.Util.Calendar calendar, otherDaysCalendar;
            List<JobData> jobsList;

            /// <summary>
            /// Offset for Java's DayOfWeek numbering, where Sunday is 1 and Monday is 2, used to
            /// lay out the grid with Monday in the first column.
            /// </summary>
            static int _firstDayMonths = 1;
            public string[] days;

            public CalendarAdapter (JobsManager activity, Java.Util.Calendar monthCalendar)
            {
                calendar = monthCalendar;
                // The clone must come before setting day 1 below, or the copy would lose today's
                // date.
                otherDaysCalendar = (Java.Util.Calendar)monthCalendar.Clone ();
                this.activity = activity;
                // Day 1 makes DayOfWeek in refreshDays give the weekday on which the month starts.
                calendar.Set (CalendarField.DayOfMonth, 1);
                jobsList = new List<JobData> ();

                refreshDays ();
            }

            public void SetItems (List<JobData> items)
            {
                jobsList = items;
            }

            /// <summary>
            /// The grid has only leading blanks plus the month's days, with no trailing padding to
            /// a full week.
            /// </summary>
            public override int Count {
                get {
                    return days.Count ();
                }
            }

            /// <summary>
            /// Cells carry no item object; clicks read the day number back from the cell's title
            /// text.
            /// </summary>
            public override Java.Lang.Object GetItem (int position)
            {
                return null;
            }

            public override long GetItemId (int position)
            {
                return 0;
            }

            // --- Create a new View for each day Add the Textview to the view.
            public override View GetView (int position, View convertView, ViewGroup parent)
            {
                View v = convertView;
                
                // Recycled views keep their old state, so each branch below resets background,
                // number text and visibility.
                if (convertView == null) {
                    LayoutInflater vi = (LayoutInflater)activity.GetSystemService (Context.LayoutInflaterService);
                    v = vi.Inflate (Resource.Layout.jobs_manager_calendar_item, null);
                }
                
                var textView = (TextView)v.FindViewById (Resource.Id.title);
                var viewNumber = (TextView)v.FindViewById (Resource.Id.number);
                
                if (days [position].Equals ("")) {
                    textView.Clickable = false;
                    textView.Focusable = false;
                    v.SetBackgroundResource (Resource.Drawable.border);
                    viewNumber.Visibility = ViewStates.Invisible;
                } else {
                    System.DateTime day = new System.DateTime (calendar.Get (CalendarField.Year), calendar.Get (CalendarField.Month) + 1, Common.StringToInt (days [position]));
                    int num;
                    string name;

                    if (thereIsJobsInDay (day, out num, out name)) {
                        // A single job shows its file name, several show how many there are.
                        if (num == 1) {
                            viewNumber.Text = name;
                        } else {
                            viewNumber.Text = num.ToString ();
                        }

                        viewNumber.Visibility = ViewStates.Visible;
                    } else {
                        viewNumber.Text = "";
                        viewNumber.Visibility = ViewStates.Invisible;
                    }

                    bool isToday = false;

                    // Today is only highlighted while the shown year and month equal those of the
                    // date captured at construction.
                    if (calendar.Get (CalendarField.Year) == otherDaysCalendar.Get (CalendarField.Year)) {
                        if (calendar.Get (CalendarField.Month) == otherDaysCalendar.Get (CalendarField.Month)) {
                            if(days [position].Equals(otherDaysCalendar.Get (CalendarField.Date).ToString())){
                            
                                v.SetBackgroundResource (Resource.Drawable.view_calendar_item);
                                textView.SetTextColor (activity.Resources.GetColor (Resource.Color.white));
                                isToday = true;
                            }
                        }
                    }
                
                    if (!isToday) {
                        // In the Monday-first grid, columns 5 and 6 are Saturday and Sunday.
                        if (position % 7 == 5 || position % 7 == 6) {
                            v.SetBackgroundResource (Resource.Drawable.gridview_grayborder1);
                            textView.SetTextColor (activity.Resources.GetColor (Resource.Color.blue_watchet));
                        } else {
                            v.SetBackgroundResource (Resource.Drawable.border);
                            textView.SetTextColor (Color.Black);
                        }
                    }
                }
                
                textView.Text = days [position];
            
                return v;
            }

            // --- number of documents in $num ---
            bool thereIsJobsInDay (System.DateTime day, out int num, out string name)
            {
                num = 0;
                name = "";

                foreach (JobData job in jobsList) {
                    if ((job.Type == FileDataType.File) && (job.Info != null)) {
                        DateTime d = job.CreationDate;

                        if (d.Year < 1000) {
                            d = ((FileSystemInfo)job.Info).LastAccessTime;
                        }

                        if (d.Year == day.Year) {
                            if (d.Month == day.Month) {
                                if (d.Day == day.Day) {
                                    name = System.IO.Path.GetFileNameWithoutExtension(((FileSystemInfo)job.Info).Name);
                                    num = num + 1;
                                }
                            }
                        }
                    }
                }

                return num > 0;
            }

            // --- create a new Calenday Set day text in it ---
            public void refreshDays ()
            {
                // Array size is the month's days plus blanks before the first: 6 when the month
                // starts on Sunday (dayNumber 1), otherwise dayNumber minus 2, so a Monday start
                // has none.
                int actualMaximum = calendar.GetActualMaximum (CalendarField.DayOfMonth);
                int dayNumber = calendar.Get (CalendarField.DayOfWeek);

                if (dayNumber == 1) {
                    days = new string[actualMaximum + _firstDayMonths * 6];
                } else {
                    days = new string[actualMaximum + dayNumber - (_firstDayMonths + 1)];
                }

                int j = _firstDayMonths;

                if (dayNumber > 1) {
                    j = 0;
                    // This fills dayNumber minus 1 blanks, one too many, but the day loop below
                    // starts at j minus 1 and overwrites the last one. For a 30-day month starting
                    // Wednesday (4), length is 32, indices 0 to 1 stay blank and 2 to 31 hold "1"
                    // to "30".
                    for (; j < dayNumber - _firstDayMonths; j = j + 1) {
                        days [j] = "";
                    }
                } else {
                    for (j = 0; j < _firstDayMonths * 6; j = j + 1) {
                        days [j] = "";
                    }
                    // Set to 7 so the day loop starts at index 6, right after the six Sunday-start
                    // blanks.
                    j = _firstDayMonths * 6 + 1;
                }

                int currentDay = 1;
                for (int i = j - 1; i < days.Length; i = i + 1) {
                    days [i] = "" + currentDay;
                    currentDay += 1;
                }
            }
        }
    }
}
