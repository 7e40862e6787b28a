using Android.OS;
using Android.Views;
using Android.Widget;

using XPAD;
using XPAD.Misc;
using Fragment = Android.Support.V4.App.Fragment;

namespace Surveying
{
    public class InfoFragment : Fragment
    {
        public View RootView;
        internal AboutActivity ParentActivity;

        /// <summary>
        /// Parameterless constructor lets Android recreate the fragment; in that case
        /// ParentActivity is taken from the host activity in OnCreateView.
        /// </summary>
        public InfoFragment()
        {
        }
        /// <summary>
        /// Used by the pager adapter, which passes the owning activity so OnCreateView can read its
        /// LocalStrings.
        /// </summary>
        public InfoFragment(AboutActivity c)
        {
            ParentActivity = c;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // When Android recreates the fragment through the parameterless constructor this field
            // is empty, so it falls back to the host activity.
            if (ParentActivity == null)
                ParentActivity = Activity as AboutActivity;
            RootView = inflater.Inflate(Resource.Layout.fragment_info, container, false);
            ImageView logo = (ImageView)RootView.FindViewById(Resource.Id.ImageView_Logo);
            logo.SetImageResource(MainActivity.APP_LOGO);
            TextView versing = RootView.FindViewById<TextView>(Resource.Id.TextView_Version);
            // Depends on LocalStrings being loaded already; AboutActivity.OnCreate loads them
            // before it builds the pager.
            versing.Text = ParentActivity.LocalStrings[ 0]+" "+MainActivity.APP_VERSION;
            TextView copyright = RootView.FindViewById<TextView>(Resource.Id.TextView_Copyright);
            copyright.Text = MainActivity.APP_COPYRIGHT;

            return RootView;
        }
    }
}
