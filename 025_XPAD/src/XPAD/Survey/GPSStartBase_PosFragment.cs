/*
 * Edits a base station's start position as geographic values (latitude, longitude, height) and,
 * when GpsStore reports a horizontal localization, as grid values (first, second, elevation).
 * OnCreateView finds the panels, sets units, precision and captions from the document's LineStore,
 * then calls RefreshLayout, which sets visibility, then editability, then the starting values.
 * Edits to one group are converted into the other through GpsStore.GeographicToGrid or
 * LocalToGeographic. Before writing into the other group, each conversion detaches that group's
 * AfterTextChanged handlers, so its own writes cannot start the reverse conversion. Picking a
 * stored point fills one group and converts it into the other.
 */
using System;

using Android.App;
using Android.Content;

using Android.Views.InputMethods;
using Android.OS;
using Android.Support.V4.App;
using Android.Util;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Dialogs;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Survey
{
    /// <summary>
    /// Fragment holding the base station's start position: geographic fields (latitude, longitude,
    /// height) and, when GpsStore.HasHorizontalLocalization() holds, projected fields (first, second, elevation)
    /// that are kept in step with them by conversion in both directions.
    /// </summary>
    public class GPSStartBase_PosFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout. OnCreateView assigns it and returns it.
        /// </summary>
        public View view;
        internal GPSStartBase ParentActivity;
        /// <summary>
        /// The activity's Document, cached by Init. Every LineStore, GpsStore and SurfaceStore read
        /// in this class goes through it.
        /// </summary>
        private CommandLineInvoker _XPADManagerConfig;

        internal PanelLabelInput namePanel;
        internal PanelTopoPointInput pointPanel;
        private ImageView _imageGPS_Settings;
        internal PanelDistanceInput firstCoordPanel;
        internal PanelDistanceInput secondCoordPanel;
        internal PanelDistanceInput elevationPanel;
        internal PanelLatLongInput latitudePanel;
        internal PanelLatLongInput longitudePanel;
        internal PanelDistanceInput heightPanel;
        private BottomBar _BottomBar;
        /// <summary>
        /// Set from a resource value in Init and toggled by the image click. In Mode 0 with a
        /// localization, it decides which group of fields can be edited and which image the button
        /// shows.
        /// </summary>
        internal bool IsPointPickerActive;
        /// <summary>
        /// The two AfterTextChanged handlers run a conversion only while this is false.
        /// updateValues sets it before and after its writes.
        /// </summary>
        private bool ignoreTextChange;

        /// <summary>
        /// Android recreates fragments through a public parameterless constructor, so this one has
        /// to stay. ParentActivity and _XPADManagerConfig are then assigned by OnCreateView.
        /// </summary>
        public GPSStartBase_PosFragment()
        {
        }

        /// <summary>
        /// Used when the activity builds the fragment itself, so ParentActivity is ready before
        /// OnCreateView.
        /// </summary>
        public GPSStartBase_PosFragment(GPSStartBase activity)
        {
            Init(activity);
        }

        /// <summary>
        /// The activity must be set here because OnCreateView and every refresh read
        /// ParentActivity.Document, its Mode and its LocalizedStrings: from the constructor that
        /// takes the activity or, after the parameterless one, from OnCreateView.
        /// </summary>
        void Init(GPSStartBase activity)
        {
            ParentActivity = activity;
            _XPADManagerConfig = ParentActivity.Document;
            // Only the starting state. Later changes come from _imageGPS_Settings_OnClick, and
            // RefreshLayout reads the current value.
            IsPointPickerActive = ResourceIds.GetInt(260841) != 0;
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // After Android recreates the fragment through the parameterless constructor, the host
            // activity is cast to GPSStartBase. The fragment must therefore be hosted by that
            // activity type, or the cast throws.
            if (ParentActivity == null)
                Init((GPSStartBase)Activity);
            // Use this to return your custom view for this Fragment
            view = inflater.Inflate(ResourceIds.GetInt(260461), container, ResourceIds.GetInt(260465) != 0);

            namePanel = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(260469));

            pointPanel = view.FindViewById<PanelTopoPointInput>(ResourceIds.GetInt(260473));
            _imageGPS_Settings = view.FindViewById<ImageView>(ResourceIds.GetInt(260477));

            firstCoordPanel = view.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(260481));
            secondCoordPanel = view.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(260485));
            elevationPanel = view.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(260489));
            latitudePanel = view.FindViewById<PanelLatLongInput>(ResourceIds.GetInt(260493));
            longitudePanel = view.FindViewById<PanelLatLongInput>(ResourceIds.GetInt(260497));
            heightPanel = view.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(260501));
            _BottomBar = view.FindViewById<BottomBar>(ResourceIds.GetInt(260505));
            // The bottom bar's row layout and visibility come from resource values. One image
            // button is added below.
            _BottomBar.OneRow = ResourceIds.GetInt(260509) != 0;
            _BottomBar.Visibility = (ViewStates)ResourceIds.GetInt(260513);

            namePanel.Caption = ParentActivity.LocalizedStrings[ResourceIds.GetInt(260517)];
            // Grid coordinates take CoordinateDecimals, and elevation and height take
            // HeightDecimals. All four use the line store's distance type.
            firstCoordPanel.EditComponent.DistanceType = _XPADManagerConfig.LineStore.DistanceUnits2.DistanceType;
            (firstCoordPanel.EditComponent as DoubleEdit).DecDigits = (int)_XPADManagerConfig.LineStore.Precision.CoordinateDecimals;
            secondCoordPanel.EditComponent.DistanceType = _XPADManagerConfig.LineStore.DistanceUnits2.DistanceType;
            (secondCoordPanel.EditComponent as DoubleEdit).DecDigits = (int)_XPADManagerConfig.LineStore.Precision.CoordinateDecimals;
            elevationPanel.EditComponent.DistanceType = _XPADManagerConfig.LineStore.DistanceUnits2.DistanceType;
            (elevationPanel.EditComponent as DoubleEdit).DecDigits = (int)_XPADManagerConfig.LineStore.Precision.HeightDecimals;
            heightPanel.EditComponent.DistanceType = _XPADManagerConfig.LineStore.DistanceUnits2.DistanceType;
            (heightPanel.EditComponent as DoubleEdit).DecDigits = (int)_XPADManagerConfig.LineStore.Precision.HeightDecimals;
            firstCoordPanel.EditComponent.AcceptBlankField = ResourceIds.GetInt(260521) != 0;
            secondCoordPanel.EditComponent.AcceptBlankField = ResourceIds.GetInt(260525) != 0;
            elevationPanel.EditComponent.AcceptBlankField = ResourceIds.GetInt(260529) != 0;
            // Latitude and longitude use the document's angle type and SecondDec as their decimal
            // count, so their display follows the project's angle settings.
            latitudePanel.EditComponent.LatitudeInput = ResourceIds.GetInt(260533) != 0;
            (latitudePanel.EditComponent as AzimuthEdit).AngleType = ParentActivity.Document.LineStore.DistanceUnits2.AngleType;
            (latitudePanel.EditComponent as AzimuthEdit).DecDigits = (int)ParentActivity.Document.LineStore.Precision.SecondDec;
            longitudePanel.EditComponent.LongitudeInput = ResourceIds.GetInt(260537) != 0;
            (longitudePanel.EditComponent as AzimuthEdit).AngleType = ParentActivity.Document.LineStore.DistanceUnits2.AngleType;
            (longitudePanel.EditComponent as AzimuthEdit).DecDigits = (int)ParentActivity.Document.LineStore.Precision.SecondDec;
            pointPanel.Caption = ParentActivity.LocalizedStrings[ResourceIds.GetInt(260541)];
            // The captions follow the document's coordinate order. With CoordOrderXY the first
            // panel is East and the second is North; otherwise the two are swapped. Every read and
            // write of the two panels below uses the same test.
            if (ParentActivity.Document.LineStore.CoordinateOptions.CoordOrderXY)
            {
                firstCoordPanel.Caption = ParentActivity.Document.LineStore.CoordinateOptions.EastName;
                secondCoordPanel.Caption = ParentActivity.Document.LineStore.CoordinateOptions.NorthName;
            }
            else
            {
                firstCoordPanel.Caption = ParentActivity.Document.LineStore.CoordinateOptions.NorthName;
                secondCoordPanel.Caption = ParentActivity.Document.LineStore.CoordinateOptions.EastName;
            }
            elevationPanel.Caption = ParentActivity.Document.LineStore.CoordinateOptions.ElevName;
            latitudePanel.Visibility = (ViewStates)ResourceIds.GetInt(260545);
            longitudePanel.Visibility = (ViewStates)ResourceIds.GetInt(260549);
            heightPanel.Visibility = (ViewStates)ResourceIds.GetInt(260553);
            latitudePanel.Caption = ParentActivity.LocalizedStrings[ResourceIds.GetInt(260557)];
            longitudePanel.Caption = ParentActivity.LocalizedStrings[ResourceIds.GetInt(260561)];
            heightPanel.Caption = ParentActivity.LocalizedStrings[ResourceIds.GetInt(260565)];

            // Picking a point fills the fields, and the image click toggles which group is
            // editable.
            pointPanel.OnSelectedPoint += comboBoxListPoints_SelectedIndexChanged;
            _imageGPS_Settings.Click += _imageGPS_Settings_OnClick;

            _BottomBar.AddButtonWithImage(ResourceIds.GetInt(260569), ParentActivity.LocalizedStrings[ResourceIds.GetInt(260573)], (ViewStates)ResourceIds.GetInt(260577), ResourceIds.GetInt(260581));

            // RefreshLayout fills the fields before the geographic handlers below are attached.
            // Its first writes to latitude, longitude and height therefore reach none of them.
            RefreshLayout();
            // In Mode 0, editing a geographic field recomputes the grid fields, and editing a grid
            // field recomputes the geographic ones. Both go through the handlers at the end of the
            // class.
            if (ParentActivity.Mode == 0)
            {
                latitudePanel.EditComponent.AfterTextChanged += TextChangedHandlerGeographicCoordinatesEnterSave;
                longitudePanel.EditComponent.AfterTextChanged += TextChangedHandlerGeographicCoordinatesEnterSave;
                heightPanel.EditComponent.AfterTextChanged += TextChangedHandlerGeographicCoordinatesEnterSave;
                firstCoordPanel.EditComponent.AfterTextChanged += TextChangedHandlerCartesianCoordinatesEnterSave;
                secondCoordPanel.EditComponent.AfterTextChanged += TextChangedHandlerCartesianCoordinatesEnterSave;
                elevationPanel.EditComponent.AfterTextChanged += TextChangedHandlerCartesianCoordinatesEnterSave;
            }
            return view;
        }

        /// <summary>
        /// Must run after OnCreateView, because it uses the panels found there. The order is
        /// visibility, then editability (updateInputState), then values (updateValues).
        /// </summary>
        internal void RefreshLayout()
        {
            if (ParentActivity.Mode == 0)
            {
                pointPanel.Visibility = (ViewStates)ResourceIds.GetInt(260585);
            }
            else
            {
                pointPanel.Visibility = (ViewStates)ResourceIds.GetInt(260589);
            }
            if (IsPointPickerActive == true)
            {
                _imageGPS_Settings.SetImageResource(ResourceIds.GetInt(260593));
            }
            else
            {
                _imageGPS_Settings.SetImageResource(ResourceIds.GetInt(260597));
            }
            // The toggle image is shown with one resource visibility only in Mode 0 with a
            // localization, because only then is there a choice of which group to edit.
            if (ParentActivity.Mode == 0 && _XPADManagerConfig.GpsStore.HasHorizontalLocalization() == true)
            {
                _imageGPS_Settings.Visibility = (ViewStates)ResourceIds.GetInt(260601);
            }
            else
            {
                _imageGPS_Settings.Visibility = (ViewStates)ResourceIds.GetInt(260605);
            }
            // The grid panels, and the separator under height, depend on the localization. The
            // separator also depends on whether IsLandscape reports a landscape screen.
            if (_XPADManagerConfig.GpsStore.HasHorizontalLocalization() == true)
            {
                if (MIRITIA.Core.Utils.IsLandscape(ParentActivity))
                {//Landscape
                    heightPanel.Separator_Visibility = (ViewStates)ResourceIds.GetInt(260609);
                }
                else
                {
                    heightPanel.Separator_Visibility = (ViewStates)ResourceIds.GetInt(260613);
                }
                firstCoordPanel.Visibility = (ViewStates)ResourceIds.GetInt(260617);
                secondCoordPanel.Visibility = (ViewStates)ResourceIds.GetInt(260621);
                elevationPanel.Visibility = (ViewStates)ResourceIds.GetInt(260625);
            }
            else
            {
                heightPanel.Separator_Visibility = (ViewStates)ResourceIds.GetInt(260629);
                firstCoordPanel.Visibility = (ViewStates)ResourceIds.GetInt(260633);
                secondCoordPanel.Visibility = (ViewStates)ResourceIds.GetInt(260637);
                elevationPanel.Visibility = (ViewStates)ResourceIds.GetInt(260641);
            }
            updateInputState();
            updateValues();
        }

        /// <summary>
        /// Mode 0 is handled first. Modes matching one of three resource values get fixed settings
        /// from resources. Any other mode leaves every panel's enabled state as it was.
        /// </summary>
        private void updateInputState()
        {
            if (ParentActivity.Mode == 0)
            {
                // With a localization, the geographic edit components follow IsPointPickerActive,
                // while the grid panels' own Enabled is computed separately from a resource value.
                if (_XPADManagerConfig.GpsStore.HasHorizontalLocalization() == true)
                {
                    latitudePanel.EditComponent.Enabled = IsPointPickerActive;
                    longitudePanel.EditComponent.Enabled = IsPointPickerActive;
                    heightPanel.EditComponent.Enabled = IsPointPickerActive;
                    // A grid panel is enabled exactly when the picker state as 0 or 1 equals the
                    // resource value. With value k, picker true gives 1 == k and picker false
                    // gives 0 == k.
                    firstCoordPanel.Enabled = (IsPointPickerActive ? 1 : 0) == ResourceIds.GetInt(260645);
                    secondCoordPanel.Enabled = (IsPointPickerActive ? 1 : 0) == ResourceIds.GetInt(260649);
                    elevationPanel.Enabled = (IsPointPickerActive ? 1 : 0) == ResourceIds.GetInt(260653);
                    return;
                }
                // Without a localization only the geographic fields exist, so only their enabled
                // state is set, from resource flags.
                latitudePanel.EditComponent.Enabled = ResourceIds.GetInt(260657) != 0;
                longitudePanel.EditComponent.Enabled = ResourceIds.GetInt(260661) != 0;
                heightPanel.EditComponent.Enabled = ResourceIds.GetInt(260665) != 0;
                return;
            }
            // The mode is compared as an int against three resource values. The grid edit
            // components are touched only when a localization makes them present.
            if ((int)ParentActivity.Mode == ResourceIds.GetInt(260669) || (int)ParentActivity.Mode == ResourceIds.GetInt(260673) || (int)ParentActivity.Mode == ResourceIds.GetInt(260677))
            {
                latitudePanel.EditComponent.Enabled = ResourceIds.GetInt(260681) != 0;
                longitudePanel.EditComponent.Enabled = ResourceIds.GetInt(260685) != 0;
                heightPanel.EditComponent.Enabled = ResourceIds.GetInt(260689) != 0;
                if (_XPADManagerConfig.GpsStore.HasHorizontalLocalization() == true)
                {
                    firstCoordPanel.EditComponent.Enabled = ResourceIds.GetInt(260693) != 0;
                    secondCoordPanel.EditComponent.Enabled = ResourceIds.GetInt(260697) != 0;
                    elevationPanel.EditComponent.Enabled = ResourceIds.GetInt(260701) != 0;
                }
            }
        }

        /// <summary>
        /// Resets both groups to resource values, then, in one mode, loads the surface store's last
        /// position. The ignoreTextChange value set at the start decides whether these writes reach
        /// the conversion handlers. The value set at the end decides it for later user edits.
        /// </summary>
        private void updateValues()
        {
            ignoreTextChange = ResourceIds.GetInt(260705) != 0;
            (latitudePanel.EditComponent as AzimuthEdit).Value = ResourceIds.GetDouble(260709);
            (longitudePanel.EditComponent as AzimuthEdit).Value = ResourceIds.GetDouble(260717);
            (heightPanel.EditComponent as DoubleEdit).Value = ResourceIds.GetDouble(260725);
            // The grid values are written and then their text is blanked, so the grid fields start
            // out showing empty text.
            if (_XPADManagerConfig.GpsStore.HasHorizontalLocalization() == true)
            {
                (firstCoordPanel.EditComponent as DoubleEdit).Value = ResourceIds.GetDouble(260733);
                (secondCoordPanel.EditComponent as DoubleEdit).Value = ResourceIds.GetDouble(260741);
                (elevationPanel.EditComponent as DoubleEdit).Value = ResourceIds.GetDouble(260749);
                (firstCoordPanel.EditComponent as TextView).Text = "";
                (secondCoordPanel.EditComponent as TextView).Text = "";
                (elevationPanel.EditComponent as TextView).Text = "";
            }
            // Only the mode equal to this resource value takes its start from recorded samples.
            // Other modes keep the reset values.
            if ((int)ParentActivity.Mode == ResourceIds.GetInt(260757))
            {
                // The last position is used only when the number of samples exceeds a resource
                // count. SurfaceStore.Samples must not be null here.
                if (_XPADManagerConfig.SurfaceStore.Samples.Length > ResourceIds.GetInt(260761))
                {
                    (latitudePanel.EditComponent as AzimuthEdit).Value = _XPADManagerConfig.SurfaceStore.LastPosition.Latitude;
                    (longitudePanel.EditComponent as AzimuthEdit).Value = _XPADManagerConfig.SurfaceStore.LastPosition.Longitude;
                    (heightPanel.EditComponent as DoubleEdit).Value = _XPADManagerConfig.SurfaceStore.LastPosition.Height;
                    // Converts the position just loaded, so the grid fields match it whether or
                    // not ignoreTextChange suppressed the handlers.
                    UpdateDerivedCoordinates();
                }
            }
            ignoreTextChange = ResourceIds.GetInt(260765) != 0;
        }

        /// <summary>
        /// Converts the three geographic field values into grid values. It does nothing without a
        /// localization. On success it fills the grid fields in the document's coordinate order; on
        /// failure it blanks all three.
        /// </summary>
        internal void UpdateDerivedCoordinates()
        {
            if (_XPADManagerConfig.GpsStore.HasHorizontalLocalization() == true)
            {
                // Detached so that writing the grid fields cannot run
                // updateValuesCartesianEnterSave, which would convert back and overwrite the
                // geographic input.
                firstCoordPanel.EditComponent.AfterTextChanged -= TextChangedHandlerCartesianCoordinatesEnterSave;
                secondCoordPanel.EditComponent.AfterTextChanged -= TextChangedHandlerCartesianCoordinatesEnterSave;
                elevationPanel.EditComponent.AfterTextChanged -= TextChangedHandlerCartesianCoordinatesEnterSave;
                try
                {
                    double pNEast;
                    double pNNorth;
                    XDouble pNElevation;
                    // GeographicToGrid returns whether the conversion succeeded. Elevation is an
                    // XDouble because it may have no value, even when east and north do.
                    if (_XPADManagerConfig.GpsStore.GeographicToGrid(
                      (latitudePanel.EditComponent as AzimuthEdit).Value,
                      (longitudePanel.EditComponent as AzimuthEdit).Value,
                      (heightPanel.EditComponent as DoubleEdit).Value,
                      out pNEast,
                      out pNNorth,
                      out pNElevation))
                    {
                        // For example, east 500000 and north 4100000 with CoordOrderXY show 500000
                        // first and 4100000 second. Without CoordOrderXY the first panel shows
                        // 4100000.
                        if (_XPADManagerConfig.LineStore.CoordinateOptions.CoordOrderXY)
                        {
                            (firstCoordPanel.EditComponent as DoubleEdit).Value = pNEast;
                            (secondCoordPanel.EditComponent as DoubleEdit).Value = pNNorth;
                        }
                        else
                        {
                            (firstCoordPanel.EditComponent as DoubleEdit).Value = pNNorth;
                            (secondCoordPanel.EditComponent as DoubleEdit).Value = pNEast;
                        }
                        // An elevation without a value leaves the elevation field as empty text
                        // rather than showing a number.
                        if (pNElevation.IsValue)
                        {
                            (elevationPanel.EditComponent as DoubleEdit).Value = pNElevation.Value;
                        }
                        else
                        {
                            (elevationPanel.EditComponent as TextView).Text = "";
                        }
                    }
                    else
                    {
                        (firstCoordPanel.EditComponent as TextView).Text = "";
                        (secondCoordPanel.EditComponent as TextView).Text = "";
                        (elevationPanel.EditComponent as TextView).Text = "";
                    }
                }
                finally
                {
                    // Re-attached in finally, so an exception in the conversion does not leave the
                    // grid fields disconnected from the reverse conversion.
                    firstCoordPanel.EditComponent.AfterTextChanged += TextChangedHandlerCartesianCoordinatesEnterSave;
                    secondCoordPanel.EditComponent.AfterTextChanged += TextChangedHandlerCartesianCoordinatesEnterSave;
                    elevationPanel.EditComponent.AfterTextChanged += TextChangedHandlerCartesianCoordinatesEnterSave;
                }
            }
        }

        /// <summary>
        /// Converts given geographic values without touching any field. Every out value is preset
        /// from resource values first, because C# requires out parameters assigned on every path.
        /// Without a localization those presets and a resource-determined result are returned.
        /// </summary>
        internal bool TryConvertCoordinates(double pLatitude, double pLongitude, double pHeight, out double pEast, out double pNorth, out XDouble pElevation)
        {
            pEast = ResourceIds.GetDouble(260769);
            pNorth = ResourceIds.GetDouble(260777);
            pElevation.IsValue = ResourceIds.GetInt(260785) != 0;
            pElevation.Value = ResourceIds.GetDouble(260789);
            // GeographicToGrid overwrites the presets, so with a localization the result and
            // outputs are exactly those of the store.
            if (_XPADManagerConfig.GpsStore.HasHorizontalLocalization())
            {
                return _XPADManagerConfig.GpsStore.GeographicToGrid(
                    pLatitude,
                    pLongitude,
                    pHeight,
                    out pEast,
                    out pNorth,
                    out pElevation);

            }
            return ResourceIds.GetInt(260797) != 0;
        }

        /// <summary>
        /// The reverse of UpdateDerivedCoordinates. The geographic fields are first reset to
        /// resource values, then replaced by LocalToGeographic's result when a localization exists
        /// and the conversion succeeds. On failure the reset values remain.
        /// </summary>
        private void updateValuesCartesianEnterSave()
        {
            // Detached so that writing latitude, longitude and height cannot run
            // UpdateDerivedCoordinates and overwrite the grid values being converted. They are
            // restored in finally.
            latitudePanel.EditComponent.AfterTextChanged -= TextChangedHandlerGeographicCoordinatesEnterSave;
            longitudePanel.EditComponent.AfterTextChanged -= TextChangedHandlerGeographicCoordinatesEnterSave;
            heightPanel.EditComponent.AfterTextChanged -= TextChangedHandlerGeographicCoordinatesEnterSave;
            try
            {
                (latitudePanel.EditComponent as AzimuthEdit).Value = ResourceIds.GetDouble(260801);
                (longitudePanel.EditComponent as AzimuthEdit).Value = ResourceIds.GetDouble(260809);
                (heightPanel.EditComponent as DoubleEdit).Value = ResourceIds.GetDouble(260817);
                // Without a localization there are no grid values to convert, so the reset values
                // are left in the geographic fields.
                if (_XPADManagerConfig.GpsStore.HasHorizontalLocalization() == true)
                {
                    double pLatitude;
                    double pLongitude;
                    double pHeigth;
                    double pNorth;
                    double pEast;
                    // Mirrors the order used when the panels are written. Without CoordOrderXY the
                    // first panel holds North, so it is read into pNorth.
                    if (_XPADManagerConfig.LineStore.CoordinateOptions.CoordOrderXY)
                    {
                        pEast = (firstCoordPanel.EditComponent as DoubleEdit).Value;
                        pNorth = (secondCoordPanel.EditComponent as DoubleEdit).Value;
                    }
                    else
                    {
                        pEast = (secondCoordPanel.EditComponent as DoubleEdit).Value;
                        pNorth = (firstCoordPanel.EditComponent as DoubleEdit).Value;
                    }

                    XDouble pNZ;
                    // The elevation's validity comes from a resource flag, not from whether the
                    // field's text is empty. The field's current Value is passed either way.
                    pNZ.Value = (elevationPanel.EditComponent as DoubleEdit).Value;
                    pNZ.IsValue = ResourceIds.GetInt(260825) != 0;
                    // LocalToGeographic returns whether it succeeded. Only then are the three
                    // geographic fields replaced.
                    if (_XPADManagerConfig.GpsStore.LocalToGeographic(
                      pEast,
                      pNorth,
                      pNZ,
                      out pLatitude,
                      out pLongitude,
                      out pHeigth))
                    {
                        (latitudePanel.EditComponent as AzimuthEdit).Value = pLatitude;
                        (longitudePanel.EditComponent as AzimuthEdit).Value = pLongitude;
                        (heightPanel.EditComponent as DoubleEdit).Value = pHeigth;
                    }
                }
            }
            finally
            {
                // Re-attached in finally, even when the conversion throws.
                latitudePanel.EditComponent.AfterTextChanged += TextChangedHandlerGeographicCoordinatesEnterSave;
                longitudePanel.EditComponent.AfterTextChanged += TextChangedHandlerGeographicCoordinatesEnterSave;
                heightPanel.EditComponent.AfterTextChanged += TextChangedHandlerGeographicCoordinatesEnterSave;
            }
        }

        /// <summary>
        /// Toggles which group is editable, swaps the button image to match, and reapplies
        /// enabling. Field values are left as they are.
        /// </summary>
        private void _imageGPS_Settings_OnClick(object sender, EventArgs e)
        {
            // The new state is true exactly when the old state as 0 or 1 equals a resource value.
            IsPointPickerActive = (IsPointPickerActive ? 1 : 0) == ResourceIds.GetInt(260829);
            if (IsPointPickerActive == true)
            {
                _imageGPS_Settings.SetImageResource(ResourceIds.GetInt(260833));
            }
            else
            { //Boton no pulsado
                _imageGPS_Settings.SetImageResource(ResourceIds.GetInt(260837));
            }
            updateInputState();
        }

        /// <summary>
        /// Fills the fields from the point chosen in the point panel. A point with GPS data sets
        /// the geographic fields and derives the grid ones. Otherwise, with a localization, a point
        /// with XYZ data sets the grid fields and derives the geographic ones.
        /// </summary>
        private void comboBoxListPoints_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Nothing happens when the selection is cleared. Nothing happens either for a point
            // with neither kind of data, or a non-GPS point without a localization.
            if (pointPanel.PointSelected != null)
            {
                if (pointPanel.PointSelected.GPSData)
                {
                    (latitudePanel.EditComponent as AzimuthEdit).Value = pointPanel.PointSelected.PointGPSPosition.Latitude;
                    (longitudePanel.EditComponent as AzimuthEdit).Value = pointPanel.PointSelected.PointGPSPosition.Longitude;
                    (heightPanel.EditComponent as DoubleEdit).Value = pointPanel.PointSelected.PointGPSPosition.Height;
                    // Called directly, because the geographic writes above may be suppressed by
                    // ignoreTextChange, or no handler may be attached in this mode.
                    UpdateDerivedCoordinates();
                }
                else
                {
                    // Grid coordinates can only be turned into geographic ones through a
                    // localization, so without one a non-GPS point changes nothing.
                    if (_XPADManagerConfig.GpsStore.HasHorizontalLocalization())
                    {
                        if (pointPanel.PointSelected.XYZData)
                        {
                            if (_XPADManagerConfig.LineStore.CoordinateOptions.CoordOrderXY)
                            {
                                (firstCoordPanel.EditComponent as DoubleEdit).Value = pointPanel.PointSelected.PointPosition.X;
                                (secondCoordPanel.EditComponent as DoubleEdit).Value = pointPanel.PointSelected.PointPosition.Y;
                            }
                            else
                            {
                                (firstCoordPanel.EditComponent as DoubleEdit).Value = pointPanel.PointSelected.PointPosition.Y;
                                (secondCoordPanel.EditComponent as DoubleEdit).Value = pointPanel.PointSelected.PointPosition.X;
                            }
                            // When Z has no value the elevation field is cleared, its value as well
                            // as its text, so no earlier value goes into the reverse conversion.
                            if (pointPanel.PointSelected.PointPosition.Z.IsValue)
                            {
                                (elevationPanel.EditComponent as DoubleEdit).Value = pointPanel.PointSelected.PointPosition.Z.Value;
                            }
                            else
                            {
                                (elevationPanel.EditComponent as DoubleEdit).Value = 0;
                                (elevationPanel.EditComponent as TextView).Text = "";
                            }
                            // Converts the point's grid coordinates back, so latitude, longitude
                            // and height match the selected point.
                            updateValuesCartesianEnterSave();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised by edits to latitude, longitude or height. It recomputes the grid fields unless
        /// updateValues has suppressed conversions.
        /// </summary>
        private void TextChangedHandlerGeographicCoordinatesEnterSave(object sender, Android.Text.AfterTextChangedEventArgs args)
        {
            if (!ignoreTextChange)
            {
                UpdateDerivedCoordinates();
            }
        }

        /// <summary>
        /// Raised by edits to the grid fields. It recomputes the geographic fields unless
        /// ignoreTextChange is set.
        /// </summary>
        private void TextChangedHandlerCartesianCoordinatesEnterSave(object sender, Android.Text.AfterTextChangedEventArgs args)
        {
            if (!ignoreTextChange)
            {
                updateValuesCartesianEnterSave();
            }
        }
    }
}
