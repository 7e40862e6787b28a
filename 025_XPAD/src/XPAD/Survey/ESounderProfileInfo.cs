using System;

using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AWidgets = Android.Widget;

namespace XPAD.Survey
{
    /// <summary>
    /// Shows the vertex count and the accumulated length of one ESounderLine as a single centred
    /// line. Every constructor builds the TextView through construct. SetESounderProfile sets the
    /// line, and Update redraws the text; it falls back to a "none" string when no line is set.
    /// </summary>
    public class ESounderProfileInfo : RelativeLayout
    {
        private TextView txtValue;
        private ESounderLine polyline;
        public ESounderProfileInfo(Context context) : base(context)
        {
            construct(context);
        }

        public ESounderProfileInfo(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            construct(context);
        }

        public ESounderProfileInfo(Context context, Android.Util.IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            construct(context);
        }

        private void construct(Context context)
        {
            txtValue = new TextView(context);
            txtValue.SetTextAppearance(context, Resource.Style.PanelTextStyle);
            txtValue.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            txtValue.Gravity = Android.Views.GravityFlags.Center;
            this.AddView(txtValue);
        }

        public void SetESounderProfile(ESounderLine polyline)
        {
            this.polyline = polyline;
        }

        public void Update()
        {
            if (polyline != null)
            {
                // Gives the label, the count, two spaces and the distance; for example 12 vertices
                // and a 350.5 length give the label followed by "12  " and the formatted 350.5.
                // The length is the AddDistance total, not a value measured from the vertices.
                txtValue.Text = Resources.GetText(Resource.String.XPadPoints) + polyline.Vertices.Count.ToString() + "  " + MainActivity.AppActivity.Document.DocumentSettings.FormatDistance(polyline.CurrentLength);
            }
            else
            {
                // Covers the case where SetESounderProfile was never called or was given null.
                txtValue.Text = Resources.GetText(Resource.String.XPadNone);
            }
        }
    }

}
