using System;

using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Instruments;
using AWidgets = Android.Widget;

namespace XPAD.Survey
{
    /// <summary>
    /// Shows the current echo-sounder depth as one centred line of text. All three constructors go
    /// through construct, so the TextView exists however the view is created. A caller hands over
    /// the data source with SetESounderData and then calls Update to refresh the text.
    /// </summary>
    public class ESounderPanelInfo : RelativeLayout
    {
        private TextView txtValue;
        private MIRITIA.Instruments.ESounder.ESounder_Data data;
        public ESounderPanelInfo(Context context) : base(context)
        {
            construct(context);
        }

        public ESounderPanelInfo(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
        {
            construct(context);
        }

        public ESounderPanelInfo(Context context, Android.Util.IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            construct(context);
        }

        private void construct(Context context)
        {
            txtValue = new TextView(context);
            txtValue.SetTextAppearance(context, Resource.Style.PanelReadingTextStyle);
            txtValue.Gravity = Android.Views.GravityFlags.Center;

            txtValue.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            this.AddView(txtValue);
        }

        public void SetESounderData(MIRITIA.Instruments.ESounder.ESounder_Data data)
        {
            this.data = data;
        }

        public void Update()
        {

            double depth;

            // data is not null-checked, so SetESounderData must be called before Update.
            if(data.GetData(out depth)==true)
            {
                // Depth is formatted with the document's height format, so it follows the
                // document's unit settings.
                txtValue.Text = MainActivity.AppActivity.Document.DocumentSettings.FormatHeight(depth);
            }
            else
            {
                // Shown when GetData reports no reading.
                txtValue.Text = Resources.GetText(Resource.String.XPadNone);
            }
        }
    }

}
