using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using View = Android.Views.View;
using Console = System.Console;
using MIRITIA;
using Binding = Surveying.CommandLineInvoker;
using R = XPAD.Resource;

namespace XPAD.Survey
{
    // This fragment is shown as the tab page for selecting the points of the hidden points alignment and offset calculation
    public partial class HiddenPointsAlignOff_PointsFragment : Android.Support.V4.App.Fragment
    {
        // Reference to the current view
        public View view;
        // Reference to the calling activity
        private HiddenPointsAlignOff activity;
        // Reference to the XDocument
        private Binding aCurrentDocument;

        // Reference to some panels
        private PanelLabelInput lblSurvey;
        internal PanelTopoPointInput secondPointInput;
        internal PanelTopoPointInput firstPointInput;

        // The current Topo Point
        private TTopoPoint CurrentTarget
        {
            get;
            set;
        }
        private TTopoPoint CurrentStation
        {
            get;
            set;
        }


        public HiddenPointsAlignOff_PointsFragment() : this(null)
        {
        }

        // This Fragment is created with the calling Activity as parameter
        // Finds the Survey file and check for first topopoints
        public HiddenPointsAlignOff_PointsFragment(HiddenPointsAlignOff activity)
        {
            // Save referens to calling activity
            this.activity = activity;

            this.aCurrentDocument = MainActivity.AppActivity.Document;
            // We assume there is at least one Topo point
            this.CurrentTarget = FindLastPoint();
            // The station search must run after the target is set, because it skips whatever point
            // the target holds; with ordinary points A, B, C the target becomes B and this becomes
            // A.
            this.CurrentStation = FindNextStationAfter(this.CurrentTarget);
        }


        /// <summary>
        /// This screen is loaded just as it is hidden behind another active screen.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// This method is called to create the contents on the Screen view
        /// </summary>
        /// <param name="inflater"></param>
        /// <param name="container"></param>
        /// <param name="savedInstanceState"></param>
        /// <returns></returns>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflate the current view with the User Interface (UI) screen
            view = inflater.Inflate(R.Layout.HiddenPointsAlignOff_PointsFragment, container, false);
            if (activity == null)
                activity = (HiddenPointsAlignOff)Activity;
            // Locate and save the UI elements (controls) inside the view layout
            lblSurvey = view.FindViewById<PanelLabelInput>(R.Id.labelSurvey);
            // The panel named for the target shows the target point and the panel named for the
            // station shows the station point, as set in BindSelectedPoints.
            firstPointInput = view.FindViewById<PanelTopoPointInput>(R.Id.panelTargetPoint);
            secondPointInput = view.FindViewById<PanelTopoPointInput>(R.Id.panelStationPoint);
            FirstBaseDistance = view.FindViewById<PanelDistanceInput>(R.Id.FirstBaseDistance);
            SecondBaseDistance = view.FindViewById<PanelDistanceInput>(R.Id.SecondBaseDistance);
            // Fill in static text that are loaded from language table
            lblSurvey.Caption = activity.LocalizedStrings[R.String.HiddenPointsAlignOff_PointsFragment_lblTextView];
            firstPointInput.Caption = activity.LocalizedStrings[R.String.HiddenPointsAlignOff_PointsFragment_tPlanarStationPoint];
            firstPointInput.EditComponent.Hint = activity.LocalizedStrings[R.String.HiddenPointsAlignOff_Alert_tTargetPointHint];
            firstPointInput.MeasureAndSavePoint = false;
            firstPointInput.MeasureType = PanelTopoPointInput.MeasurePointType.mpTopoPoint;
            secondPointInput.Caption = activity.LocalizedStrings[R.String.HiddenPointsAlignOff_PointsFragment_tStationPoint];
            secondPointInput.EditComponent.Hint = activity.LocalizedStrings[R.String.HiddenPointsAlignOff_Alert_tStationPointHint];
            secondPointInput.MeasureAndSavePoint = false;
            secondPointInput.MeasureType = PanelTopoPointInput.MeasurePointType.mpTopoPoint;
            FirstBaseDistance.Caption = activity.LocalizedStrings[32];
            SecondBaseDistance.Caption = activity.LocalizedStrings[33];
            // Binding needs the panels found above, so it must come after the FindViewById calls.
            BindSelectedPoints();
            // No controls needed to implment for this screen

            // Return the current view, which forces the screen to be updated on the mobile device
            return view;
        }
        /// <summary>
        /// Either point may be null when the survey has too few ordinary points, so the panels can
        /// receive null.
        /// </summary>
        internal void BindSelectedPoints()
        {
            // Show Available points
            firstPointInput.PointSelected = CurrentTarget;
            secondPointInput.PointSelected = CurrentStation;
        }
        /// <summary>
        /// Call only after OnCreateView has run, since BindSelectedPoints dereferences the panel
        /// fields.
        /// </summary>
        internal void ReloadPoints()
        {

            // Load Pointes
            this.CurrentTarget = FindLastPoint();
            // Same order as in the constructor: the target first, then a different ordinary point
            // for the station.
            this.CurrentStation = FindNextStationAfter(this.CurrentTarget);

            BindSelectedPoints();
        }
        // Finds the first point that is not a station and differs from the given point
        private TTopoPoint FindNextStationAfter(TTopoPoint aPoint)
        {
            // Stays null when the survey has no ordinary point other than aPoint.
            TTopoPoint F = null;
            // Looping from first point to last in the application survey
            for (int i = 0; i < aCurrentDocument.Survey.TopoPoints.Count; i++)
            {
                // The cast throws InvalidCastException if an entry is not a TTopoPoint.
                TTopoPoint P = (TTopoPoint)aCurrentDocument.Survey.TopoPoints[i];
                // We only select points, not stations
                if (P.PointType != TPointType.Station && P.PointType != TPointType.PointGPSBase)
                {
                    // This will prevent that the the point and station becomes same!!
                    // If found set pointer and quit
                    if (aPoint == null || P != aPoint)
                    {
                        // Only the first match is kept, so with a target of B in A, B, C this
                        // returns A, the earliest ordinary point.
                        F = P;
                        break;
                    }

                }


            }
            // The method will return null if not found
            return F;
        }
        // Finds the second point in the survey that is not a station
        private TTopoPoint FindLastPoint()
        {
            // Stays null when the survey holds fewer than two ordinary points; the station search
            // then falls back to the first ordinary point, or null on an empty survey.
            TTopoPoint F = null;
            // Looping from first point to last in the application survey
            bool IsStationFound = false;
            for (int i = 0; i < aCurrentDocument.Survey.TopoPoints.Count; i++)
            {
                TTopoPoint P = (TTopoPoint)aCurrentDocument.Survey.TopoPoints[i];
                // We only select points, not stations
                if (P.PointType != TPointType.Station && P.PointType != TPointType.PointGPSBase)
                {
                    // If found set pointer and quit
                    if (IsStationFound == false)
                    {
                        // The flag actually marks that the first ordinary point has been passed,
                        // not a station.
                        IsStationFound = true;
                    }
                    else
                    {
                        // The second ordinary point in survey order: with Station, A, GPSStation,
                        // B, C this is B.
                        F = P;
                        break;
                    }
                }

            }
            // The method will return null if not found
            return F;
        }
    }
}
