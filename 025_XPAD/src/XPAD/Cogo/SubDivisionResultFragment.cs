/*
 * Displays the coordinates of the subdivision point selected in the host COGO_SubDivision
 * activity. OnCreateView builds the east, north and elevation panels with the document's distance
 * units, precision and coordinate names, and registers the fragment with the host when the
 * framework created it. ShowCurrentPoint, which needs those panels in place, copies the point's X
 * and Y into the first two panels and swaps them when the coordinate order is not XY.
 */
using System;
using Android.OS;
using Android.Widget;
using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using Android.Views;
using Android.Support.V4.App;
using Android.App;
using XPAD.Cogo;
using Surveying;

namespace XPAD.Cogo
{

        public class SubDivisionResultFragment : Android.Support.V4.App.Fragment
        {

            public View view;
            COGO_SubDivision Activity;
            CommandLineInvoker mainActivity;

            private PanelLabelInput LayerInput;
            internal PanelDistanceInput eastInput;
            internal PanelDistanceInput northInput;
            internal PanelDistanceInput elevationInput;



            /// <summary>
            /// Parameterless constructor for the framework. Activity is taken from the host
            /// activity when the view is created.
            /// </summary>
            public SubDivisionResultFragment()
            {
                // The host is not known yet, so OnCreateView takes it from base.Activity.
                this.mainActivity = MainActivity.AppActivity.Document;
            }

            /// <summary>
            /// Used when the host constructs the fragment; OnCreateView then skips the lookup and
            /// the ResultFragment registration.
            /// </summary>
            public SubDivisionResultFragment(COGO_SubDivision activity)
            {
                this.Activity = activity;
                this.mainActivity = MainActivity.AppActivity.Document;
            }

            public override void OnDestroy()
            {
                base.OnDestroy();
            }

            public override void OnResume()
            {
                base.OnResume();
            }

            public override void OnPause()
            {
                base.OnPause();
            }

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
            {
                // Activity is null only after the parameterless constructor; the host is fetched
                // and given this instance as its result fragment.
                if (Activity == null)
                {
                    Activity = base.Activity as COGO_SubDivision;
                    Activity.ResultFragment = this;
                }
                view = inflater.Inflate(ResourceIds.GetInt(248857), container, ResourceIds.GetInt(248861) != 0);

                LayerInput = (PanelLabelInput)view.FindViewById(ResourceIds.GetInt(248865));
                eastInput = (PanelDistanceInput)view.FindViewById(ResourceIds.GetInt(248869));
                northInput = (PanelDistanceInput)view.FindViewById(ResourceIds.GetInt(248873));
                elevationInput = (PanelDistanceInput)view.FindViewById(ResourceIds.GetInt(248877));

                LayerInput.Caption = Activity.Strings[ResourceIds.GetInt(248881)];
                eastInput.EditComponent.DistanceType = mainActivity.LineStore.DistanceUnits2.DistanceType;
                // The horizontal panels use length precision, while elevation uses height
                // precision.
                eastInput.EditComponent.DecDigits = (int)mainActivity.LineStore.Precision.LengthDecimalDigits;
                northInput.EditComponent.DistanceType = mainActivity.LineStore.DistanceUnits2.DistanceType;
                northInput.EditComponent.DecDigits = (int)mainActivity.LineStore.Precision.LengthDecimalDigits;
                elevationInput.EditComponent.DistanceType = mainActivity.LineStore.DistanceUnits2.DistanceType;
                elevationInput.EditComponent.DecDigits = (int)mainActivity.LineStore.Precision.HeightDecimalDigits;
                // Elevation may be left blank, and its visibility comes from a resource state;
                // ShowCurrentPoint never writes to it.
                elevationInput.EditComponent.AcceptBlankField = (ResourceIds.GetInt(248885) != 0);
                elevationInput.Visibility = (ViewStates)ResourceIds.GetInt(248889);
                northInput.Separator_Visibility = (ViewStates)ResourceIds.GetInt(248893);
                
                // Whether each coordinate panel is enabled comes from a separate resource flag.
                eastInput.EditComponent.Enabled = (ResourceIds.GetInt(248897) != 0);
                northInput.EditComponent.Enabled = (ResourceIds.GetInt(248901) != 0);
                elevationInput.EditComponent.Enabled = (ResourceIds.GetInt(248905) != 0);

                // Captions swap with the coordinate order, so each panel is labelled with the name
                // of the value ShowCurrentPoint puts there.
                if (mainActivity.LineStore.CoordinateOptions.CoordOrderXY == true)
                {
                    eastInput.Caption = mainActivity.LineStore.CoordinateOptions.EastName;
                     northInput.Caption = mainActivity.LineStore.CoordinateOptions.NorthName;
                }
                else
                {
                    eastInput.Caption = mainActivity.LineStore.CoordinateOptions.NorthName;
                    northInput.Caption = mainActivity.LineStore.CoordinateOptions.EastName;

                }
                elevationInput.Caption = mainActivity.LineStore.CoordinateOptions.ElevName;
                return view;
            }


        /// <summary>
        /// Does nothing when the selected index is below the resource lower bound or at or past the
        /// end of Points, so the panels keep their previous values.
        /// </summary>
        internal void ShowCurrentPoint() {
            if (Activity.SelectedPointIndex >= ResourceIds.GetInt(248909))
            {
                if (Activity.SelectedPointIndex < Activity.Points.Count)
                {
                    XYZPoint current = Activity.Points[Activity.SelectedPointIndex];
                    // Uses the same order test as the captions: XY order puts X in the first panel
                    // and Y in the second, and otherwise they are reversed.
                    if (mainActivity.LineStore.CoordinateOptions.CoordOrderXY == true)
                    {
                        eastInput.EditComponent.Value = (double)current.X;
                        northInput.EditComponent.Value = (double)current.Y;
                    }
                    else
                    {
                        eastInput.EditComponent.Value = (double)current.Y;
                        northInput.EditComponent.Value = (double)current.X;
                    }
                }
            }
        }
        }
}
