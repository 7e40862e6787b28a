/*
 * Supplies the pages of the inverse GPS activity's tabbed form. Positions 0 to 3 map to four
 * fragments that are stored on the enclosing activity, so each one is built only once and then
 * shared. Any other position gets a plain empty fragment. The page count and the tab titles both
 * come from the activity's TabTitles array, so the pager and its title strip always agree.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;

using Android.Support.V4.App;
using Android.Support.V4.View;

using MIRITIA.Collaborative;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments;

using XPAD.Cogo;
using static MIRITIA.Components.UI.ToolBar;

using XPAD.Survey;
using Android.Util;
using MIRITIA.Dialogs;
using PubNubMessaging.Core;
using Android.Hardware;
using Surveying;

namespace XPAD.Cogo
{
    public partial class COGO_InversaGPS : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener, ISensorEventListener
    {
        #region Delegates

        delegate void ConfigHolder(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir);
        delegate void FailureCallback();

        #endregion

        #region Adapters

        public partial class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            /// <summary>
            /// Builds each fragment only on its first request and stores it on the activity, so
            /// later calls get the same instance. For example, two calls with position 2 both
            /// return one PosFragment, which the activity can also reach directly.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment f = null;
                switch (position)
                {
                    case 0:
                        if (activity.RifFragment == null)
                        {
                            activity.RifFragment = new InversaRifFragment(activity);
                        }
                        f = activity.RifFragment;
                        break;

                    case 1:
                        if (activity.ParamFragment == null)
                        {
                            activity.ParamFragment = new InversaParamFragment(activity);
                        }
                        f = activity.ParamFragment;
                        break;

                    case 2:
                        if (activity.PosFragment == null)
                        {
                            activity.PosFragment = new InversaPosFragment(activity);
                        }
                        f = activity.PosFragment;
                        break;
                    case 3:
                        if (activity.ResultFragment == null)
                        {
                            activity.ResultFragment = new InversaResultFragment(activity);
                        }
                        f = activity.ResultFragment;
                        break;
                    // Count allows more than four positions when TabTitles has more than four
                    // entries; each such position gets a new, uncached empty fragment on every
                    // call.
                    default:
                        f = new Android.Support.V4.App.Fragment();
                        break;
                }
                return f;
            }

            /// <summary>
            /// Page count follows the length of TabTitles, not the four cases handled in GetItem.
            /// </summary>
            public override int Count
            {
                get
                {
                    return activity.TabTitles.Length;
                }
            }

            /// <summary>
            /// The value returned for every page comes from a ResourceIds lookup rather than a
            /// literal.
            /// </summary>
            public override int GetItemPosition(Java.Lang.Object p0)
            {
                return ResourceIds.GetInt(345641);
            }

            /// <summary>
            /// The modulo wraps the index into the title array; with 4 titles, position 5 gives
            /// title 1. Titles are shown in upper case.
            /// </summary>
            public string GetTitle(int position)
            {
                return activity.TabTitles[position % activity.TabTitles.Length].ToUpper();
            }

            /// <summary>
            /// Every tab is reported as visible.
            /// </summary>
            public bool IsVisible(int position)
            {
                return true;
            }
        }

        #endregion
    }

}
