/*
 * Binds a list of JobData entries to a ListView, drawing each entry in one of two ways. Entries of
 * type Empty are headings and are drawn into a single group view that is inflated once. All other
 * entries are file rows in the supplied layout, showing the name without its extension, the
 * formatted size, and the short date and time of the last write. CurrentPath is set from outside
 * and picks which file row gets the peek icon. GetView casts the activity to JobsManager.
 */
namespace Surveying
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Android.App;
    using Android.Content;
    using Android.Views;
    using Android.Widget;
    using XPAD;

    /// <summary>
    /// Shows Empty-row headings and job files from one list; the activity passed in must be a
    /// JobsManager.
    /// </summary>
    class JobsListAdapter : BaseAdapter<XPAD.Document.JobData>
    {
        private Activity _activity;
        private int _layout;

        /// <summary>
        /// Stays null until the first Empty entry is drawn, then holds the heading view for the
        /// adapter's lifetime.
        /// </summary>
        private View normal_view;
        private List<XPAD.Document.JobData> _jobsList;
        /// <summary>
        /// While empty, every file row gets the none icon.
        /// </summary>
        internal string CurrentPath;

        public JobsListAdapter(Activity activity, Context mycontext, int layout, List<XPAD.Document.JobData> jobsList)
        {
            _activity = activity;
            _layout = layout;
            normal_view = null;
            _jobsList = jobsList;
            CurrentPath = "";
        }

        /// <summary>
        /// The id is just the position, so ids follow the order of _jobsList rather than the jobs
        /// themselves.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override XPAD.Document.JobData this[int position]
        {
            get { return _jobsList[position]; }
        }

        public override int Count
        {
            get { return _jobsList.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            int xx = ((XPAD.Document.JobsManager)_activity).JobsList.Count;
            XPAD.Document.JobData job = (XPAD.Document.JobData)GetItem(position);           

            // All Empty-row headings share one cached view, so every heading row displays the same
            // view object.
            if (job.Type == XPAD.Document.FileDataType.Empty)
            {
                if (normal_view == null)
                {
                    normal_view = _activity.LayoutInflater.Inflate(Resource.Layout.groupname, parent, false) as LinearLayout;
                }

                TextView FirstString = (TextView)normal_view.FindViewById(Resource.Id.jmlFirstGroupString);
                TextView SecondString = (TextView)normal_view.FindViewById(Resource.Id.jmlSecondGroupString);

                FirstString.Text = job.Message1;
                SecondString.Text = job.Message2;

                // This tag lets the recycling check below recognise the heading view and refuse to
                // reuse it as a file row.
                normal_view.Tag = "area_view";
                return normal_view;
            }

            Android.Views.View view;

            // A non-null Tag means convertView is the heading view, whose layout has none of the
            // file-row widgets, so a fresh row is inflated instead.
            if (convertView == null || convertView.Tag != null)
                view = _activity.LayoutInflater.Inflate(_layout, parent, false) as LinearLayout;
            else
                view = convertView;

            // Clearing the tag marks this as a file row, so a later GetView call may recycle it.
            view.Tag = null;

            ImageView ImgView = (ImageView)view.FindViewById(Resource.Id.jmlImage);
            // Both the directory and the file name must match. For example, CurrentPath
            // "/jobs/a.job" marks only a job with DirectoryName "/jobs" and Name "a.job", while an
            // "a.job" in another directory gets the none icon.
            if (CurrentPath.Length > 0)
            {
                if (System.IO.Path.GetDirectoryName(CurrentPath) == job.Info.DirectoryName)
                {
                    if (System.IO.Path.GetFileName(CurrentPath) == job.Info.Name)
                    {
                        ImgView.SetImageResource(Resource.Drawable.jm_pitem_peek);
                    }
                    else
                    {
                        ImgView.SetImageResource(Resource.Drawable.jm_pitem_none);
                    }
                }
                else
                {
                    ImgView.SetImageResource(Resource.Drawable.jm_pitem_none);
                }
            }
            else
            {
                ImgView.SetImageResource(Resource.Drawable.jm_pitem_none);
            }

            TextView FNameView = (TextView)view.FindViewById(Resource.Id.jmlFName);
            // "site.job" is shown as "site".
            FNameView.Text = System.IO.Path.GetFileNameWithoutExtension(job.Info.Name);

            TextView FSizeView = (TextView)view.FindViewById(Resource.Id.jmlFSize);
            FSizeView.Text = MIRITIA.Core.Common.FileLengthToString(job.Info.Length);

            TextView DateView = (TextView)view.FindViewById(Resource.Id.jmlDate);
            DateView.Text = MIRITIA.Core.Common.DateToStringShort(job.Info.LastWriteTime) + " " + MIRITIA.Core.Common.TimeToStringShort(job.Info.LastWriteTime);

            return view;
        }
    }
}
