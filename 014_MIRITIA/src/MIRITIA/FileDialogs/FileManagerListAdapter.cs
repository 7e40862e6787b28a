/*
 * Renders the rows of the file picker's list view from FileData items. File rows come from the
 * base adapter's layout and are then filled with name, extension, size and modification time.
 * Message rows, such as an empty-folder notice, use a single text view inflated separately. During
 * recycling a view's Tag tells the two kinds apart: message views carry a tag, and file rows have
 * it cleared. FileLengthToString formats byte counts and can also be called on its own.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using Android.OS;
using Android.App;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Runtime;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using SolriFen;

namespace MIRITIA.FileDialogs
{
    /// <summary>
    /// Inheritance from AdvanceListViewAdapter.
    /// </summary>
    internal class FileManagerListAdapter : AdvanceListViewAdapter
    {
        /// <summary>
        /// Owning activity; it supplies the layout inflater, the text styles and the storage type
        /// that decides where size and date come from.
        /// </summary>
        private OpenFileActivity activity;
        private int m_rowResourceId;
        /// <summary>
        /// One message view, inflated on first need and then reused for every message row of this
        /// adapter.
        /// </summary>
        private Android.Views.View m_viewMsg;

        public FileManagerListAdapter(OpenFileActivity activity, Context context, ListView listView, List<FileData> objects, int idLayout)
            : base(activity, context, listView, objects,  idLayout, 0)
        {
            this.activity = activity;
            m_rowResourceId = idLayout;
            m_viewMsg = null;
            items = objects;
        }

        private List<FileData> items = null;

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            FileData fData = (FileData)GetItem(position);
            // Message rows bypass recycling: they ignore convertView and return the cached view.
            if (fData.Type == FileDataType.Message)
            {
                if (m_viewMsg == null)
                {
                    m_viewMsg = ((Activity)activity).LayoutInflater.Inflate(Resource.Layout.ListSimpleTextRow, parent, false) as LinearLayout;
                }
                TextView msg1 = m_viewMsg.FindViewById<TextView>(Resource.Id.cellMsg1);
                msg1.Text = fData.Message;
                msg1.SetTextAppearance(activity, Common.StyleManager.BoldFontLarge);

                // A non-null Tag marks this as a message view, so when the list later offers it as
                // convertView a fresh file-row layout is inflated instead of reusing it.
                m_viewMsg.Tag = 1;

                return m_viewMsg;
            }

            // 1. Create a view for this row
            Android.Views.View view;
            if (convertView == null)
            {
                view = base.GetView(position, convertView, parent);
            }
            else
            {
                if (convertView.Tag != null)
                {
                    // We have to create a layout, because previous view has special style (messages for example)
                    view = base.GetView(position, null, parent);
                }
                else
                {
                    view = base.GetView(position, convertView, parent);
                }
            }

            if (view != null)
            {
                // Clearing the Tag marks a file row, so it can be recycled as a file row next
                // time.
                view.Tag = null;

                TextView cellFileName = view.FindViewById<TextView>(Resource.Id.cellFileName);
                TextView cellExt = view.FindViewById<TextView>(Resource.Id.cellExt);
                TextView cellSize = view.FindViewById<TextView>(Resource.Id.cellSize);
                TextView cellDateTime = view.FindViewById<TextView>(Resource.Id.cellDateTime);

                cellFileName.SetTextAppearance(activity, Common.StyleManager.BoldFont);
                cellExt.SetTextAppearance(activity, Common.StyleManager.NormalFontSmall);
                cellSize.SetTextAppearance(activity, Common.StyleManager.NormalFontSmall);
                cellDateTime.SetTextAppearance(activity, Common.StyleManager.NormalFontSmall);

                // For "report.final.txt" the name cell shows "report.final" and the extension cell
                // shows "txt".
                cellFileName.Text = Path.GetFileNameWithoutExtension(fData.Info.Name);
                cellExt.Text = Path.GetExtension(fData.Info.Name).Replace(".", "");
                // For USB storage on these two controller models, LoadFilesList builds the
                // FileInfo from a bare name only, so size and date come from the values copied out
                // of the USB file system.
                if (activity.m_StorageType == OpenFileActivity.StorageType.USB && (Core.Utils.ControllerModel == TControllerModel.GeoTabPro || Core.Utils.ControllerModel == TControllerModel.AlgizRT7))
                {
                    cellSize.Text = FileLengthToString(fData.FileSize);
                    cellDateTime.Text = Common.DateToStringShort(fData.DateLastModified) + " " + Common.TimeToStringShort(fData.DateLastModified);
                }
                else
                {
                    cellSize.Text = FileLengthToString(fData.Info.Length);
                    cellDateTime.Text = Common.DateToStringShort(fData.Info.LastWriteTime) + " " + Common.TimeToStringShort(fData.Info.LastWriteTime);
                }

                CheckBox chDelete = view.FindViewById<CheckBox>(Resource.Id.chDelete);
                // The delete checkbox is made visible only in multi-select state; this method
                // never hides it.
                if (State == AdvanceListViewAdapter.AdapterState.MultiSelect) chDelete.Visibility = ViewStates.Visible;
            }

            return view;
        }

        /// <summary>
        /// Uses decimal units. Below 1000 it gives bytes, e.g. 999 gives "999 bytes". Up to and
        /// including 1000000 it gives whole kilobytes by integer division, e.g. 1500 gives "1
        /// Kbytes" and 1000000 gives "1000 Kbytes". Above that it gives megabytes with one decimal,
        /// e.g. 2500000 gives "2.5 Mbytes".
        /// </summary>
        public static string FileLengthToString(long iLength)
        {
            if (iLength < 1000)
            {
                return (iLength.ToString() + " bytes");
            }
            else
            {
                if (iLength > (1000000))
                {
                    double iSize = iLength / 1000000.0;
                    return (iSize.ToString("F1") + " Mbytes");
                }
                return ((iLength / 1000).ToString() + " Kbytes");
            }
        }
    }
}
