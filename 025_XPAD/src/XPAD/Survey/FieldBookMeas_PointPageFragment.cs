/*
 * Shows one stored field-book measurement (a GPS point, a GPS distance-distance or
 * alignment-offset point, or a TPS measurement) in a read-only panel. Depending on the basePoint
 * flag, it shows either the measured point or its base/station. OnCreateView inflates the layout,
 * finds the inputs, sets their units, precision and captions from the activity's document, and
 * then calls DisplayDialog. DisplayDialog picks a Display* method from the runtime type of the
 * activity's CurrentMeasure. A private Bundle keeps the name and height between view recreations:
 * it is filled on the first display and in OnPause, and read back on later displays of a base
 * point.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

using MIRITIA.Core;
using Surveying;


namespace XPAD.Survey
{
    /// <summary>
    /// This called when the point is selected
    /// It displays the point information
    /// </summary>
    public class FieldBookMeas_PointPageFragment : Android.Support.V4.App.Fragment
    {
        #region =================== Variables

        /// <summary>
        /// Root view inflated in OnCreateView; it is replaced each time the view is recreated.
        /// </summary>
        public View view;
        /// <summary>
        /// Hides the base Fragment.Activity property with the concrete activity type. Only the
        /// two-argument constructor sets it, and every display method reads the document, strings
        /// and current measure through it.
        /// </summary>
        internal new FieldBookMeasActivity Activity;
        /// <summary>
        /// Name and height are the only inputs that can become editable, and that happens only for
        /// a base point or station or when the activity is kept open.
        /// </summary>
        internal MIRITIA.Components.UI.PanelTextInput NameInput;
        internal MIRITIA.Components.UI.PanelDistanceInput HeightInput;
        ImageView Img_Point_ShowHide;
        RelativeLayout RLay_PointXYZ;
        /// <summary>
        /// The first and second coordinate boxes hold either X/Y or Y/X, depending on the
        /// document's CoordOrderXY setting.
        /// </summary>
        internal MIRITIA.Components.UI.PanelDistanceInput FirstCoordInput;
        internal MIRITIA.Components.UI.PanelDistanceInput SecondCoordInput;
        internal MIRITIA.Components.UI.PanelDistanceInput ElevationInput;
        internal MIRITIA.Components.UI.PanelLatLongInput LatitudeInput;
        internal MIRITIA.Components.UI.PanelLatLongInput LongitudeInput;
        internal MIRITIA.Components.UI.PanelDistanceInput GpsHeightInput;
        internal MIRITIA.Components.UI.PanelTextInput DateTimeInput;

        /// <summary>
        /// True from the constructor, so the first DisplayDialog seeds ShowMore and the bundle from
        /// the measure. After that it is false, so later displays of a base point restore the
        /// bundled name and height instead.
        /// </summary>
        bool WasDataModified;
        /// <summary>
        /// Whether the extra coordinate and GPS inputs are shown; it is flipped by the show/hide
        /// image.
        /// </summary>
        bool ShowMore;
        /// <summary>
        /// A private Bundle created in the constructor, separate from the framework bundle passed
        /// to OnCreateView. It holds the name text and height value keyed by resource-id strings.
        /// </summary>
        Bundle savedInstanceState;
        /// <summary>
        /// True to display the GPS base or TPS station, false to display the measured point itself.
        /// </summary>
        bool basePoint;

        #endregion

        #region =================== Constructor

        /// <summary>
        /// constructor
        /// </summary>
        public FieldBookMeas_PointPageFragment()
        {
        }

        /// <summary>
        /// Keeps the owning activity and the point/base choice, and starts with an empty bundle and
        /// the first-display flag set.
        /// </summary>
        public FieldBookMeas_PointPageFragment(FieldBookMeasActivity activity, bool basePoint)
        {
            this.Activity = activity;
            this.WasDataModified = true;
            this.savedInstanceState = new Bundle();
            this.basePoint = basePoint;
        }

        #endregion

        #region =================== compulsory callback to create the view

        /// <summary>
        /// called when the view is created
        /// </summary>
        /// <param name="savedInstanceState"></param>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with attachToRoot false; the returned view is attached by the fragment
            // machinery.
            this.view = inflater.Inflate(Resource.Layout.surveyfieldbookmeaspoint, container, false);
            this.NameInput = this.view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.Panel_Name);
            this.HeightInput = this.view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.Panel_RodHeight);
            this.RLay_PointXYZ = this.view.FindViewById<RelativeLayout>(Resource.Id.RLay_PointXYZ);
            this.LatitudeInput = this.view.FindViewById<MIRITIA.Components.UI.PanelLatLongInput>(Resource.Id.Panel_Lat);
            this.LongitudeInput = this.view.FindViewById<MIRITIA.Components.UI.PanelLatLongInput>(Resource.Id.Panel_Lon);
            this.GpsHeightInput = this.view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.Panel_H);
            this.FirstCoordInput = this.view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.Panel_X);
            this.SecondCoordInput = this.view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.Panel_Y);
            this.ElevationInput = this.view.FindViewById<MIRITIA.Components.UI.PanelDistanceInput>(Resource.Id.Panel_Z);
            this.Img_Point_ShowHide = this.view.FindViewById<ImageView>(Resource.Id.Point_ImgMore);
            this.DateTimeInput = this.view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Resource.Id.Panel_Date);

            // Default point captions; the base and station branches of the display methods
            // overwrite the name and height captions later.
            this.NameInput.Caption = this.Activity.Strings[(int)StringTable.Indices.STR_FBM_POINT_PANEL_NAME];
            this.HeightInput.Caption = this.Activity.Strings[(int)StringTable.Indices.STR_FBM_POINT_PANEL_HP];
            this.DateTimeInput.Caption = this.Activity.Strings[(int)StringTable.Indices.STR_SHARE_DATE];

            // Latitude and longitude use the document's angle type and angle decimal count, and
            // each is flagged as latitude or longitude.
            this.LatitudeInput.EditComponent.LatitudeInput = true;
            this.LatitudeInput.EditComponent.AngleType = this.Activity.Document.LineStore.Units.AngleType;
            this.LatitudeInput.EditComponent.DecDigits = (int)this.Activity.Document.LineStore.Precision.AngleDecimals;
            this.LongitudeInput.EditComponent.LongitudeInput = true;
            this.LongitudeInput.EditComponent.AngleType = this.Activity.Document.LineStore.Units.AngleType;
            this.LongitudeInput.EditComponent.DecDigits = (int)this.Activity.Document.LineStore.Precision.AngleDecimals;
            // Plan coordinates use the distance decimal count, while elevation and GPS height use
            // the height decimal count; all four share the distance unit type.
            this.FirstCoordInput.EditComponent.DistanceType = this.Activity.Document.LineStore.Units.DistanceType;
            this.FirstCoordInput.EditComponent.DecDigits = (int)this.Activity.Document.LineStore.Precision.DistanceDecimals;
            this.SecondCoordInput.EditComponent.DistanceType = this.Activity.Document.LineStore.Units.DistanceType;
            this.SecondCoordInput.EditComponent.DecDigits = (int)this.Activity.Document.LineStore.Precision.DistanceDecimals;
            this.ElevationInput.EditComponent.DistanceType = this.Activity.Document.LineStore.Units.DistanceType;
            this.ElevationInput.EditComponent.DecDigits = (int)this.Activity.Document.LineStore.Precision.HeightDecimals;
            this.GpsHeightInput.EditComponent.DistanceType = this.Activity.Document.LineStore.Units.DistanceType;
            this.GpsHeightInput.EditComponent.DecDigits = (int)this.Activity.Document.LineStore.Precision.HeightDecimals;

            // Coordinate, GPS and date inputs are both disabled and read-only here, and no later
            // step in this class re-enables them.
            this.FirstCoordInput.EditComponent.Enabled = false;
            this.SecondCoordInput.EditComponent.Enabled = false;
            this.ElevationInput.EditComponent.Enabled = false;
            this.LatitudeInput.EditComponent.Enabled = false;
            this.LongitudeInput.EditComponent.Enabled = false;
            this.GpsHeightInput.EditComponent.Enabled = false;
            this.DateTimeInput.EditComponent.Enabled = false;
            this.FirstCoordInput.EditComponent.ReadOnly = true;
            this.SecondCoordInput.EditComponent.ReadOnly = true;
            this.ElevationInput.EditComponent.ReadOnly = true;
            this.LatitudeInput.EditComponent.ReadOnly = true;
            this.LongitudeInput.EditComponent.ReadOnly = true;
            this.GpsHeightInput.EditComponent.ReadOnly = true;
            this.DateTimeInput.EditComponent.ReadOnly = true;

            // Captions follow the document's axis order: with CoordOrderXY the first box is
            // captioned with the east name, otherwise with the north name. The display methods
            // fill values in the same order.
            if (this.Activity.Document.LineStore.Coordinates.CoordOrderXY == true)
            {
                this.FirstCoordInput.Caption = this.Activity.Document.LineStore.Coordinates.EastName;
                this.SecondCoordInput.Caption = this.Activity.Document.LineStore.Coordinates.NorthName;
            }
            else
            {
                this.FirstCoordInput.Caption = this.Activity.Document.LineStore.Coordinates.NorthName;
                this.SecondCoordInput.Caption = this.Activity.Document.LineStore.Coordinates.EastName;
            }
            this.ElevationInput.Caption = this.Activity.Document.LineStore.Coordinates.ElevName;

            // Each tap flips ShowMore and reapplies visibility and the button image; the new state
            // is not written back to the document.
            this.Img_Point_ShowHide.Click += delegate(object sender, EventArgs e)
                {
                    this.ShowMore = !this.ShowMore;
                    ShowHideMore();
                };
            // Name editing depends on the activity's KeepOpen flag. The base/station branches of
            // DisplayGPSPoint and DisplayTPS enable it afterwards regardless.
            if (Activity.KeepOpen)
            {
                this.NameInput.EditComponent.Enabled = true;
            }
            else
            {
                this.NameInput.EditComponent.Enabled = false;
            }
            // Must run after all lookups and unit setup above, because it writes values into these
            // inputs and relies on their formatting settings.
            DisplayDialog();
            return this.view;
        }

        /// <summary>
        /// Snapshots the current name and height whenever the fragment pauses, so a recreated view
        /// for a base point can restore user edits.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            SaveData();
        }

        /// <summary>
        /// Keys are the integer resource ids converted to strings; DisplayDialog reads them back
        /// with the same keys.
        /// </summary>
        private void SaveData()
        {
            this.savedInstanceState.PutString(XPAD.Resource.Id.Panel_Name.ToString(), this.NameInput.EditComponent.Text);
            this.savedInstanceState.PutDouble(XPAD.Resource.Id.Panel_RodHeight.ToString(), this.HeightInput.EditComponent.Value);
        }

        private void DisplayDialog()
        {
            // Dispatch is by runtime type, tested in this order. A measure of any other type
            // leaves the point inputs as configured in OnCreateView, and only the date line below
            // is still filled.
            if (this.Activity.CurrentMeasure is FieldbookMeasureGPS)
            {
                // GPS
                FieldbookMeasureGPS fb = (FieldbookMeasureGPS)Activity.CurrentMeasure;
                DisplayGPSPoint(fb);
            }
            else if (this.Activity.CurrentMeasure is FieldbookMeasureGPSDistDist)
            {
                // GPS
                FieldbookMeasureGPSDistDist fb = (FieldbookMeasureGPSDistDist)Activity.CurrentMeasure;
                DisplayGPSDistDist(fb);
            }
            else if (this.Activity.CurrentMeasure is FieldbookMeasureGPSAlignOffset)
            {
                // GPS Alignment
                FieldbookMeasureGPSAlignOffset fb = (FieldbookMeasureGPSAlignOffset)Activity.CurrentMeasure;
                DisplayGPSAlign(fb);
            }
            else if (this.Activity.CurrentMeasure is FieldbookMeasureTPS)
            {
                // TPS
                FieldbookMeasureTPS fb = (FieldbookMeasureTPS)Activity.CurrentMeasure;
                DisplayTPS(fb);
            }
            // First display: take the document's ShowMore default, apply visibility, and snapshot
            // name and height just loaded from the measure.
            if (this.WasDataModified == true)
            {
                this.WasDataModified = false;
                this.ShowMore = this.Activity.Document.LineStore.ShowMore;
                ShowHideMore();
                SaveData();
            }
            else
            {
                // Later displays overwrite the measure's base name and height with the bundled
                // values, using 0 as the height if none was stored. Non-base points keep the
                // measure's values.
                if (this.basePoint == true)
                {
                    this.NameInput.EditComponent.Text = this.savedInstanceState.GetString(XPAD.Resource.Id.Panel_Name.ToString());
                    this.HeightInput.EditComponent.Value = this.savedInstanceState.GetDouble(XPAD.Resource.Id.Panel_RodHeight.ToString(), 0);
                }
            }
            // Record time is converted to local time, and the long date and long time strings are
            // joined by eight spaces.
            this.DateTimeInput.EditComponent.Text = Common.DateToStringLong(Activity.CurrentMeasure.RecordDateTime.ToLocalTime()) + "        " + Common.TimeToStringLong(Activity.CurrentMeasure.RecordDateTime.ToLocalTime());
        }

        /// <summary>
        /// Fills the inputs for a plain GPS measurement from either its base (BaseName, BasePos,
        /// BaseGPSPos) or its rover point (PointName, PointPos, PointGPSPos).
        /// </summary>
        private void DisplayGPSPoint(FieldbookMeasureGPS point)
        {
            if (this.basePoint == true)
            {
                this.NameInput.EditComponent.Text = point.BaseName;
                // For the base, the height box shows the base antenna height under the base
                // caption and becomes editable along with the name.
                this.HeightInput.EditComponent.Value = (double)point.BaseAntennaHeight;
                this.NameInput.Caption = this.Activity.Strings[(int)StringTable.Indices.STR_FBM_BASE_POINT_PANEL_NAME];
                this.HeightInput.Caption = this.Activity.Strings[(int)StringTable.Indices.STR_FBM_BASE_POINT_PANEL_HA];

                this.NameInput.EditComponent.Enabled = true;
                this.HeightInput.EditComponent.Enabled = true;
                this.NameInput.EditComponent.ReadOnly = false;
                this.HeightInput.EditComponent.ReadOnly = false;

                // Projected coordinates are shown only when the state equals Valid exactly. A
                // state combining Valid with any other bit blanks them here, unlike the bit test
                // in the dist-dist and alignment methods.
                if ((int)point.State == (int)MeasureGPSState.Valid)
                {
                    if (this.Activity.Document.LineStore.Coordinates.CoordOrderXY == true)
                    {
                        // With CoordOrderXY, X goes to the first box; otherwise Y goes first. For
                        // example, X=1000, Y=2000 shows 2000 then 1000 when the order is not XY.
                        this.FirstCoordInput.EditComponent.Value = point.BasePos.X;
                        this.SecondCoordInput.EditComponent.Value = point.BasePos.Y;
                    }
                    else
                    {
                        this.FirstCoordInput.EditComponent.Value = point.BasePos.Y;
                        this.SecondCoordInput.EditComponent.Value = point.BasePos.X;
                    }
                    // Elevation is optional; without a Z value the box is cleared to empty text
                    // instead of showing a number.
                    if (point.BasePos.Z.IsValue == true)
                    {
                        this.ElevationInput.EditComponent.Value = point.BasePos.Z.Value;
                    }
                    else
                    {
                        this.ElevationInput.EditComponent.Text = "";
                    }
                }
                else
                {
                    this.FirstCoordInput.EditComponent.Text = "";
                    this.SecondCoordInput.EditComponent.Text = "";
                    this.ElevationInput.EditComponent.Text = "";
                }

                // Geographic latitude, longitude and height are written whatever the state, so
                // they can show values while the projected boxes are blank.
                this.LatitudeInput.EditComponent.Value = point.BaseGPSPos.Latitude;
                this.LongitudeInput.EditComponent.Value = point.BaseGPSPos.Longitude;
                this.GpsHeightInput.EditComponent.Value = point.BaseGPSPos.Height;
            }
            else
            {
                // Rover point: the height box shows the rover antenna height under the default
                // prism-height caption set in OnCreateView.
                this.NameInput.EditComponent.Text = point.PointName;
                this.HeightInput.EditComponent.Value = (double)point.RoverAntennaHeight;

                if ((int)point.State == (int)MeasureGPSState.Valid)
                {
                    if (this.Activity.Document.LineStore.Coordinates.CoordOrderXY == true)
                    {
                        this.FirstCoordInput.EditComponent.Value = point.PointPos.X;
                        this.SecondCoordInput.EditComponent.Value = point.PointPos.Y;
                    }
                    else
                    {
                        this.FirstCoordInput.EditComponent.Value = point.PointPos.Y;
                        this.SecondCoordInput.EditComponent.Value = point.PointPos.X;
                    }
                    if (point.PointPos.Z.IsValue == true)
                    {
                        this.ElevationInput.EditComponent.Value = point.PointPos.Z.Value;
                    }
                    else
                    {
                        this.ElevationInput.EditComponent.Text = "";
                    }
                }
                else
                {
                    this.FirstCoordInput.EditComponent.Text = "";
                    this.SecondCoordInput.EditComponent.Text = "";
                    this.ElevationInput.EditComponent.Text = "";
                }

                this.LatitudeInput.EditComponent.Value = point.PointGPSPos.Latitude;
                this.LongitudeInput.EditComponent.Value = point.PointGPSPos.Longitude;
                this.GpsHeightInput.EditComponent.Value = point.PointGPSPos.Height;
            }
        }

        /// <summary>
        /// Distance-distance GPS points have no height of their own, so only name, coordinates and
        /// geographic position are filled.
        /// </summary>
        private void DisplayGPSDistDist(FieldbookMeasureGPSDistDist point)
        {
            this.NameInput.EditComponent.Text = point.PointName;
            // Invisible keeps the height panel's space in the layout, so the other panels do not
            // shift.
            this.HeightInput.Visibility = ViewStates.Invisible;
            // Bit test: any state with the Valid bit set counts as valid, even if other flags are
            // present.
            if (((int)point.State & (int)MeasureGPSState.Valid) == (int)MeasureGPSState.Valid)
            {
                if (this.Activity.Document.LineStore.Coordinates.CoordOrderXY == true)
                {
                    this.FirstCoordInput.EditComponent.Value = point.PointPos.X;
                    this.SecondCoordInput.EditComponent.Value = point.PointPos.Y;
                }
                else
                {
                    this.FirstCoordInput.EditComponent.Value = point.PointPos.Y;
                    this.SecondCoordInput.EditComponent.Value = point.PointPos.X;
                }
                if (point.PointPos.Z.IsValue == true)
                {
                    this.ElevationInput.EditComponent.Value = point.PointPos.Z.Value;
                }
                else
                {
                    this.ElevationInput.EditComponent.Text = "";
                }
            }
            else
            {
                this.FirstCoordInput.EditComponent.Text = "";
                this.SecondCoordInput.EditComponent.Text = "";
                this.ElevationInput.EditComponent.Text = "";
            }
            // As in DisplayGPSPoint, the geographic values are filled regardless of validity.
            this.LatitudeInput.EditComponent.Value = point.PointGPSPos.Latitude;
            this.LongitudeInput.EditComponent.Value = point.PointGPSPos.Longitude;
            this.GpsHeightInput.EditComponent.Value = point.PointGPSPos.Height;
        }

        /// <summary>
        /// Same filling as the distance-distance case, for alignment-offset GPS points.
        /// </summary>
        private void DisplayGPSAlign(FieldbookMeasureGPSAlignOffset point)
        {
            this.NameInput.EditComponent.Text = point.PointName;
            this.HeightInput.Visibility = ViewStates.Invisible;
            if (((int)point.State & (int)MeasureGPSState.Valid) == (int)MeasureGPSState.Valid)
            {
                if (this.Activity.Document.LineStore.Coordinates.CoordOrderXY == true)
                {
                    this.FirstCoordInput.EditComponent.Value = point.PointPos.X;
                    this.SecondCoordInput.EditComponent.Value = point.PointPos.Y;
                }
                else
                {
                    this.FirstCoordInput.EditComponent.Value = point.PointPos.Y;
                    this.SecondCoordInput.EditComponent.Value = point.PointPos.X;
                }
                if (point.PointPos.Z.IsValue == true)
                {
                    this.ElevationInput.EditComponent.Value = point.PointPos.Z.Value;
                }
                else
                {
                    this.ElevationInput.EditComponent.Text = "";
                }
            }
            else
            {
                this.FirstCoordInput.EditComponent.Text = "";
                this.SecondCoordInput.EditComponent.Text = "";
                this.ElevationInput.EditComponent.Text = "";
            }
            this.LatitudeInput.EditComponent.Value = point.PointGPSPos.Latitude;
            this.LongitudeInput.EditComponent.Value = point.PointGPSPos.Longitude;
            this.GpsHeightInput.EditComponent.Value = point.PointGPSPos.Height;
        }

        /// <summary>
        /// TPS measurements have no geographic position, so the latitude, longitude and GPS height
        /// panels, the XYZ group and the show/hide button are hidden.
        /// </summary>
        private void DisplayTPS(FieldbookMeasureTPS point)
        {
            this.LatitudeInput.Visibility = ViewStates.Invisible;
            this.LongitudeInput.Visibility = ViewStates.Invisible;
            this.GpsHeightInput.Visibility = ViewStates.Invisible;
            this.RLay_PointXYZ.Visibility = ViewStates.Invisible;
            this.Img_Point_ShowHide.Visibility = ViewStates.Invisible;
            // Station view: name and instrument height become editable under the station captions,
            // and the station position is always shown, with no state check.
            if (this.basePoint == true)
            {
                // Station
                this.NameInput.EditComponent.Text = point.StationName;
                // The instrument height is cast to double to match the height input's Value type.
                this.HeightInput.EditComponent.Value = (double)point.InstrumentHeight;
                this.NameInput.Caption = this.Activity.Strings[(int)StringTable.Indices.STR_FBM_STATION_PANEL_NAME];
                this.HeightInput.Caption = this.Activity.Strings[(int)StringTable.Indices.STR_FBM_STATION_PANEL_HINSTR];
                this.NameInput.EditComponent.Enabled = true;
                this.HeightInput.EditComponent.Enabled = true;
                this.NameInput.EditComponent.ReadOnly = false;
                this.HeightInput.EditComponent.ReadOnly = false;
                if (this.Activity.Document.LineStore.Coordinates.CoordOrderXY == true)
                {
                    this.FirstCoordInput.EditComponent.Value = point.StationPos.X;
                    this.SecondCoordInput.EditComponent.Value = point.StationPos.Y;
                }
                else
                {
                    this.FirstCoordInput.EditComponent.Value = point.StationPos.Y;
                    this.SecondCoordInput.EditComponent.Value = point.StationPos.X;
                }
                // A missing station Z clears the elevation box in the same way as for GPS points.
                if (point.StationPos.Z.IsValue == true)
                {
                    this.ElevationInput.EditComponent.Value = point.StationPos.Z.Value;
                }
                else
                {
                    this.ElevationInput.EditComponent.Text = "";
                }
            }
            else
            {
                // Point
                this.NameInput.EditComponent.Text = point.PointName;
                // Point view: shows the prism height under the point caption, and leaves the name
                // caption as set in OnCreateView.
                this.HeightInput.EditComponent.Value = (double)point.PrismHeight;
                this.HeightInput.Caption = this.Activity.Strings[(int)StringTable.Indices.STR_FBM_POINT_PANEL_HP];
                // Only non-manual measurements have computed coordinates; a manual entry blanks
                // all three boxes.
                if (point.MeasureMode != TPSMeasureMode.Manual)
                {
                    if (this.Activity.Document.LineStore.Coordinates.CoordOrderXY == true)
                    {
                        this.FirstCoordInput.EditComponent.Value = point.PointPos.X;
                        this.SecondCoordInput.EditComponent.Value = point.PointPos.Y;
                    }
                    else
                    {
                        this.FirstCoordInput.EditComponent.Value = point.PointPos.Y;
                        this.SecondCoordInput.EditComponent.Value = point.PointPos.X;
                    }
                    if (point.PointPos.Z.IsValue == true)
                    {
                        this.ElevationInput.EditComponent.Value = point.PointPos.Z.Value;
                    }
                    else
                    {
                        this.ElevationInput.EditComponent.Text = "";
                    }
                }
                else
                {
                    this.FirstCoordInput.EditComponent.Text = "";
                    this.SecondCoordInput.EditComponent.Text = "";
                    this.ElevationInput.EditComponent.Text = "";
                }
            }
        }

        /// <summary>
        /// What to do when we click on +/- of more stuff
        /// </summary>
        private void ShowHideMore()
        {
            // Switches all six coordinate and GPS inputs together and swaps the button image
            // between its hide and show drawables. Invisible keeps their layout space.
            if (this.ShowMore == true)
            {
                this.Img_Point_ShowHide.SetImageResource(Resource.Drawable.mnmeas_xyzhidebutton);
                this.FirstCoordInput.Visibility = ViewStates.Visible;
                this.SecondCoordInput.Visibility = ViewStates.Visible;
                this.ElevationInput.Visibility = ViewStates.Visible;
                this.LatitudeInput.Visibility = ViewStates.Visible;
                this.LongitudeInput.Visibility = ViewStates.Visible;
                this.GpsHeightInput.Visibility = ViewStates.Visible;
            }
            else
            {
                this.Img_Point_ShowHide.SetImageResource(Resource.Drawable.mnmeas_xyzshowbutton);
                this.LatitudeInput.Visibility = ViewStates.Invisible;
                this.LongitudeInput.Visibility = ViewStates.Invisible;
                this.GpsHeightInput.Visibility = ViewStates.Invisible;
                this.FirstCoordInput.Visibility = ViewStates.Invisible;
                this.SecondCoordInput.Visibility = ViewStates.Invisible;
                this.ElevationInput.Visibility = ViewStates.Invisible;
            }
        }

        #endregion
    }
}
