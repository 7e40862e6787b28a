/*
 * Fills the result page of the distance-offset command: OnCreateView inflates the layout, finds
 * three read-only panels, captions them in the job's coordinate order and calls ShowResults, which
 * copies the owner's NewPoint into them. The owner can call ShowResults again later; before the
 * view exists that call does nothing.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using Surveying;

namespace XPAD.Cogo
{
    /// <summary>Last page of COGO_DistOffset: the coordinates of the point computed (COGO_DistOffset.NewPoint).</summary>
    public class DistOffsetResultFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Stays null until OnCreateView runs; ShowResults uses that to tell whether the panels
        /// exist yet.
        /// </summary>
        public View view;
        COGO_DistOffset owner;
        CommandLineInvoker document;

        PanelDistanceInput firstCoordPanel;
        PanelDistanceInput secondCoordPanel;
        PanelDistanceInput elevationPanel;

        public DistOffsetResultFragment() { }

        /// <summary>Only this constructor sets the owner and the document, which OnCreateView reads.</summary>
        public DistOffsetResultFragment(COGO_DistOffset activity)
        {
            owner = activity;
            document = MainActivity.AppActivity.Document;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.COGODistOffset_PageResult, container, false);

            firstCoordPanel = view.FindViewById<PanelDistanceInput>(Resource.Id.DistOffsetResult_panelCoord1);
            secondCoordPanel = view.FindViewById<PanelDistanceInput>(Resource.Id.DistOffsetResult_panelCoord2);
            elevationPanel = view.FindViewById<PanelDistanceInput>(Resource.Id.DistOffsetResult_panelElevation);

            // The results are shown, not typed.
            firstCoordPanel.EditComponent.Enabled = false;
            secondCoordPanel.EditComponent.Enabled = false;
            elevationPanel.EditComponent.Enabled = false;

            // The caption order follows the coordinate order, as the values in ShowResults do.
            if (document.Formatting.CoordinateOptions.CoordOrderXY)
            {
                firstCoordPanel.Caption = document.Formatting.CoordinateOptions.EastName;
                secondCoordPanel.Caption = document.Formatting.CoordinateOptions.NorthName;
            }
            else
            {
                firstCoordPanel.Caption = document.Formatting.CoordinateOptions.NorthName;
                secondCoordPanel.Caption = document.Formatting.CoordinateOptions.EastName;
            }
            elevationPanel.Caption = document.Formatting.CoordinateOptions.ElevName;

            // Runs after the panels are found and captioned, so the page shows the owner's current
            // NewPoint as soon as it is built.
            ShowResults();
            return view;
        }

        /// <summary>Shows the point computed; a point without height leaves the elevation blank.</summary>
        internal void ShowResults()
        {
            XYZPoint point = owner.NewPoint;
            // An early call returns here while the panels are still null; the call at the end of
            // OnCreateView shows the point later.
            if (view == null) return;

            // With CoordOrderXY the first panel, under EastName, gets X and the second gets Y;
            // otherwise the first gets Y under NorthName, so each value stays under its own
            // caption.
            if (document.Formatting.CoordinateOptions.CoordOrderXY)
            {
                firstCoordPanel.EditComponent.Value = point.X;
                secondCoordPanel.EditComponent.Value = point.Y;
            }
            else
            {
                firstCoordPanel.EditComponent.Value = point.Y;
                secondCoordPanel.EditComponent.Value = point.X;
            }

            // When Z has no value the component is cast to TextView and its text emptied, so the
            // panel shows nothing instead of a number.
            if (point.Z.IsValue)
                elevationPanel.EditComponent.Value = point.Z.Value;
            else
                ((TextView)elevationPanel.EditComponent).Text = string.Empty;
        }
    }
}
