/*
 * Lets the user give the single point of a local system, either by typing east, north and
 * elevation values or by picking an existing point, which copies that point's coordinates into the
 * fields and locks them. The point name and position come from the owning activity's PointData,
 * either through the constructor or, when the framework builds the fragment with no arguments, in
 * OnCreateView, which also registers the fragment as the activity's CoordFragment. OnCreateView
 * sets up the panels and calls FillData to show the cached name and position, and OnPause copies
 * the edited values back into the cached position. The CoordOrderXY option decides which panel
 * carries X and which carries Y in every one of these copies.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4;
using MIRITIA.Core;
using Android.Text;
using XPAD.Survey;
using MIRITIA.Components.UI;

namespace XPAD.CoordSystems
{
    public class LocalSystem_SinglePointCoordFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// Owning activity, which supplies PointData, the caption Labels and the SurveyDocument
        /// whose LineStore sets units, decimals and coordinate names.
        /// </summary>
        private LocalSystem1PointActivity LocalSystem1PointActivity;

        private PanelLabelInput PanelLabelInput_Name;
        internal PanelTopoPointInput TopoPointInput;
        internal PanelDistanceInput EastInput;
        internal PanelDistanceInput NorthInput;
        internal PanelDistanceInput ElevationInput;

        /// <summary>
        /// Cached point name and position, which carry the user's entries across OnPause and a
        /// later FillData.
        /// </summary>
        string _NamePointRead;
        XYZPoint _OriginalPoint;

        /// <summary>
        /// Android recreates fragments through a public parameterless constructor, so every field
        /// stays null here until OnCreateView resolves them from Activity.
        /// </summary>
        public LocalSystem_SinglePointCoordFragment() { }

        public LocalSystem_SinglePointCoordFragment(LocalSystem1PointActivity activity)
        {
            LocalSystem1PointActivity = activity;

            _NamePointRead = LocalSystem1PointActivity.PointData.Address;
            _OriginalPoint = LocalSystem1PointActivity.PointData.CartesianPosition;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // Only true after a framework recreation, because the other constructor has already
            // set the activity and the cached values.
            if (LocalSystem1PointActivity == null)
            {
                LocalSystem1PointActivity = (LocalSystem1PointActivity)Activity;
                LocalSystem1PointActivity.CoordFragment = this;
                _NamePointRead = LocalSystem1PointActivity.PointData.Address;
                _OriginalPoint = LocalSystem1PointActivity.PointData.CartesianPosition;
            }

            view = inflater.Inflate(Resource.Layout.layout_2cooord1point, container, false);

            PanelLabelInput_Name = view.FindViewById<PanelLabelInput>(Resource.Id.PanelLabelInput_localSystemName);

            TopoPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.PanelTopoPointInput_localSystemCentralPoint);
            // Typing in the name box and picking from the list both lead to the same handler, so
            // editing the name re-checks the selection and unlocks the fields when no point is
            // selected.
            TopoPointInput.EditComponent.AfterTextChanged += PanelTopoPointInput_Point_AfterTextChanged;
            TopoPointInput.OnSelectedPoint += PanelTopoPointInput_Point_OnSelectedPoint;
            TopoPointInput.Caption = LocalSystem1PointActivity.Labels[26];
            TopoPointInput.SmartPoleMeasure = MainActivity.AppActivity.Document.SurveyConfig.CheckEBubble;

            EastInput = view.FindViewById<PanelDistanceInput>(Resource.Id.PanelDistanceInput_localSystemxcoord);
            NorthInput = view.FindViewById<PanelDistanceInput>(Resource.Id.PanelDistanceInput_localSystemycoord);
            ElevationInput = view.FindViewById<PanelDistanceInput>(Resource.Id.PanelDistanceInput_localSystemzcoord);

            EastInput.EditComponent.DistanceType = LocalSystem1PointActivity.SurveyDocument.LineStore.Units.Distance;
            EastInput.EditComponent.DecDigits = (int)LocalSystem1PointActivity.SurveyDocument.LineStore.Precision.CoordDecimals;
            NorthInput.EditComponent.DistanceType = LocalSystem1PointActivity.SurveyDocument.LineStore.Units.Distance;
            NorthInput.EditComponent.DecDigits = (int)LocalSystem1PointActivity.SurveyDocument.LineStore.Precision.CoordDecimals;
            ElevationInput.EditComponent.DistanceType = LocalSystem1PointActivity.SurveyDocument.LineStore.Units.Distance;
            // Elevation uses HeightDecimals, while east and north use CoordDecimals.
            ElevationInput.EditComponent.DecDigits = (int)LocalSystem1PointActivity.SurveyDocument.LineStore.Precision.HeightDecimals;

            // When CoordOrderXY is false, the panel named EastInput gets the NorthName caption
            // and, in FillData, holds Y, so its caption and its value stay swapped together.
            if (LocalSystem1PointActivity.SurveyDocument.LineStore.CoordinateOptions.CoordOrderXY)
            {
                EastInput.Caption = LocalSystem1PointActivity.SurveyDocument.LineStore.CoordinateOptions.EastName;
                NorthInput.Caption = LocalSystem1PointActivity.SurveyDocument.LineStore.CoordinateOptions.NorthName;
            }
            else
            {
                EastInput.Caption = LocalSystem1PointActivity.SurveyDocument.LineStore.CoordinateOptions.NorthName;
                NorthInput.Caption = LocalSystem1PointActivity.SurveyDocument.LineStore.CoordinateOptions.EastName;
            }
            ElevationInput.Caption = LocalSystem1PointActivity.SurveyDocument.LineStore.CoordinateOptions.ElevName;

            // FillData writes into the panels, so it can only run after all of them have been
            // found above.
            FillData();

            return view;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
        }

        public override void OnPause()
        {
            base.OnPause();

            // Reverses the mapping in FillData: with CoordOrderXY false, X is read from NorthInput
            // and Y from EastInput.
            _NamePointRead = TopoPointInput.EditComponent.Text;
            if (LocalSystem1PointActivity.SurveyDocument.LineStore.CoordinateOptions.CoordOrderXY)
            {
                _OriginalPoint.X = EastInput.EditComponent.Value;
                _OriginalPoint.Y = NorthInput.EditComponent.Value;
            }
            else
            {
                _OriginalPoint.X = NorthInput.EditComponent.Value;
                _OriginalPoint.Y = EastInput.EditComponent.Value;
            }
            // The elevation flag is taken from the activity's PointData and not from the elevation
            // field, so clearing that field does not mark Z as missing.
            _OriginalPoint.Z.IsValue = LocalSystem1PointActivity.PointData.CartesianPosition.Z.IsValue;
            _OriginalPoint.Z.Value = ElevationInput.EditComponent.Value;

        }

        public void FillData()
        {
            PanelLabelInput_Name.Caption = LocalSystem1PointActivity.Labels[28];

            TopoPointInput.EditComponent.Text = _NamePointRead;

            // Only locks the fields here; when no point is selected they keep their current
            // enabled state.
            if (TopoPointInput.PointSelected != null)
            {
                EastInput.EditComponent.Enabled = false;
                NorthInput.EditComponent.Enabled = false;
                ElevationInput.EditComponent.Enabled = false;
            }

            // Same axis mapping as in OnCreateView. For example, with CoordOrderXY false and a
            // point with X=100, Y=200, EastInput shows 200 and NorthInput shows 100.
            if (LocalSystem1PointActivity.SurveyDocument.LineStore.CoordinateOptions.CoordOrderXY)
            {
                EastInput.EditComponent.Value = _OriginalPoint.X;
                NorthInput.EditComponent.Value = _OriginalPoint.Y;
            }
            else
            {
                EastInput.EditComponent.Value = _OriginalPoint.Y;
                NorthInput.EditComponent.Value = _OriginalPoint.X;
            }
            ElevationInput.EditComponent.Value = _OriginalPoint.Z.Value;

            TopoPointInput.EditComponent.RequestFocus();
        }

        private void PanelTopoPointInput_Point_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            // Passes null sender and args, which the selection handler never reads.
            PanelTopoPointInput_Point_OnSelectedPoint(null, null);
        }

        private void PanelTopoPointInput_Point_OnSelectedPoint(object sender, EventArgs e)
        {
            // With a selected point, its coordinates replace whatever the user typed, and the
            // fields are locked so they cannot drift from that point.
            if (TopoPointInput.PointSelected != null)
            {
                if (LocalSystem1PointActivity.SurveyDocument.LineStore.CoordinateOptions.CoordOrderXY)
                {
                    EastInput.EditComponent.Value = TopoPointInput.PointSelected.PointPosition.X;
                    NorthInput.EditComponent.Value = TopoPointInput.PointSelected.PointPosition.Y;
                }
                else
                {
                    EastInput.EditComponent.Value = TopoPointInput.PointSelected.PointPosition.Y;
                    NorthInput.EditComponent.Value = TopoPointInput.PointSelected.PointPosition.X;
                }
                // A point with no elevation clears the field instead of showing a value.
                if (TopoPointInput.PointSelected.PointPosition.Z.IsValue)
                    ElevationInput.EditComponent.Value = TopoPointInput.PointSelected.PointPosition.Z.Value;
                else
                    ElevationInput.EditComponent.Text = "";

                EastInput.EditComponent.Enabled = false;
                NorthInput.EditComponent.Enabled = false;
                ElevationInput.EditComponent.Enabled = false;
            }
            else
            {
                // With no selected point, for example after the name is typed by hand, the fields
                // unlock but keep their last values.
                EastInput.EditComponent.Enabled = true;
                NorthInput.EditComponent.Enabled = true;
                ElevationInput.EditComponent.Enabled = true;
            }
        }
    }
}
