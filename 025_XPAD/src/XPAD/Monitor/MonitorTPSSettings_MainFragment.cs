/*
 * Builds and runs a form for editing the monitor TPS settings of the host
 * MonitorTPSSettingsActivity. Init copies the activity's TPSSettings into private fields and fills
 * the two spinner item lists from localizedStrings. OnCreateView then inflates the layout, finds
 * the panels and sets their captions, units and limits, and SetControlsVisibility pushes the
 * cached fields into the panels. OnPause reads the panels back into the same fields, so a later
 * OnCreateView shows what the user left. Init must run before OnCreateView touches mActivity, so
 * OnCreateView calls it when the parameterless constructor was used.
 */
using System;
using System.Collections;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Widget;
using Android.Util;
using Android.Content.PM;
using Android.Views;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using Surveying;


namespace XPAD.Monitor
{
  /// <summary>
  /// A support-library Fragment whose panel fields are internal, so other code in the same assembly
  /// can read the entered values.
  /// </summary>
  public class MonitorTPSSettings_MainFragment : Android.Support.V4.App.Fragment
  {

    #region Private Fields

    /// <summary>
    /// Supplies localizedStrings and monitorSettings; it stays null after the parameterless
    /// constructor until OnCreateView calls Init.
    /// </summary>
    MonitorTPSSettingsActivity mActivity;
    /// <summary>
    /// The panel fields are null until OnCreateView assigns them, so OnPause and the handlers
    /// depend on that call having run first.
    /// </summary>
    internal PanelLabelInput identifierInput;
    internal PanelDistanceInput distanceToleranceInput;
    internal PanelDistanceInput elevationToleranceInput;
    internal PanelLabelInput descriptionInput;
    internal PanelUpDownIntegerInput pointIndexInput;
    internal PanelSwitchInput measureF1F2Input;
    internal PanelUpDownIntegerInput measuresToPointCountInput;
    internal PanelComboInput measureRateInput;
    internal PanelIntegerInput customMeasureRateInput;
    internal PanelTimeInput measureRefTimeInput;
    internal PanelComboInput atrSearchingModeInput;

        /// <summary>
        /// Spinner items for the measure rate. A list index is the spinner position, and
        /// settings_MeasureRate stores that position.
        /// </summary>
        ArrayList arrayList_MeasureRate;
    /// <summary>
    /// Three spinner items whose positions match the values stored in settings_ATRSearchingMode.
    /// </summary>
    ArrayList arrayList_ATRMode;

    /// <summary>
    /// Cached copies that carry values between Init, OnPause and SetControlsVisibility while this
    /// fragment instance lives.
    /// </summary>
    double settings_DistanceTolerance;
    double settings_ElevationTolerance;
    bool settings_MeasureF1F2;
    int settings_MeasuresToPointCount;
    short settings_MeasureRate;
    /// <summary>
    /// Kept as uint to match MeasureRateCustom and cast to and from the panel's integer value.
    /// </summary>
    uint settings_measureRateCustom;
    DateTime settings_MeasureRefTime;
    /// <summary>
    /// Not read from TPSSettings: Init derives it from the document's exchange-measure PointsCount,
    /// and it is shown in pointIndexInput.
    /// </summary>
    int settings_TotalOrientationCount;
    short settings_ATRSearchingMode;

    #endregion
    #region Construction

          /// <summary>
          /// Holds the layout inflated by OnCreateView, which is also its return value.
          /// </summary>
          public View view;
    /// <summary>
    /// Used when the system recreates the fragment; it leaves mActivity null, which makes
    /// OnCreateView load settings from Activity.
    /// </summary>
    public MonitorTPSSettings_MainFragment()
    {
        

    }

    /// <summary>
    /// Loads settings at construction, before any view exists.
    /// </summary>
    public MonitorTPSSettings_MainFragment(MonitorTPSSettingsActivity activity)
    {
      Init(activity);
    }

    /// <summary>
    /// Needs a non-null activity with localizedStrings and monitorSettings already set.
    /// </summary>
    private void Init(MonitorTPSSettingsActivity activity)
    {
    mActivity = activity;
    
      arrayList_MeasureRate = new ArrayList();
      // The order of these Add calls fixes the spinner positions, and the ItemSelected handler
      // treats position 0 differently from the rest.
      arrayList_MeasureRate.Add(mActivity.localizedStrings[ResourceIds.GetInt(320505)]);
      arrayList_MeasureRate.Add(mActivity.localizedStrings[ResourceIds.GetInt(320509)]);
      arrayList_MeasureRate.Add(mActivity.localizedStrings[ResourceIds.GetInt(320513)]);
      arrayList_MeasureRate.Add(mActivity.localizedStrings[ResourceIds.GetInt(320517)]);
      arrayList_MeasureRate.Add(mActivity.localizedStrings[ResourceIds.GetInt(320521)]);
      arrayList_MeasureRate.Add(mActivity.localizedStrings[ResourceIds.GetInt(320525)]);
      arrayList_MeasureRate.Add(mActivity.localizedStrings[ResourceIds.GetInt(320529)]);
      arrayList_MeasureRate.Add(mActivity.localizedStrings[ResourceIds.GetInt(320533)]);
      arrayList_MeasureRate.Add(mActivity.localizedStrings[ResourceIds.GetInt(320537)]);
      arrayList_MeasureRate.Add(mActivity.localizedStrings[ResourceIds.GetInt(320541)]);

    arrayList_ATRMode = new ArrayList();
      arrayList_ATRMode.Add(mActivity.localizedStrings[ResourceIds.GetInt(320545)]);
      arrayList_ATRMode.Add(mActivity.localizedStrings[ResourceIds.GetInt(320549)]);
      arrayList_ATRMode.Add(mActivity.localizedStrings[ResourceIds.GetInt(320553)]);

      // Default settings
          
    settings_DistanceTolerance = mActivity.monitorSettings.TPSSettings.DistanceTolerance;
    settings_ElevationTolerance = mActivity.monitorSettings.TPSSettings.ElevationTolerance;
    settings_MeasureF1F2 = mActivity.monitorSettings.TPSSettings.MeasureF1F2;
    settings_MeasuresToPointCount = mActivity.monitorSettings.TPSSettings.MeasuresToPointCount;
    settings_MeasureRate = mActivity.monitorSettings.TPSSettings.MeasureRate;
    settings_measureRateCustom = mActivity.monitorSettings.TPSSettings.MeasureRateCustom;
    settings_MeasureRefTime = mActivity.monitorSettings.TPSSettings.MeasureRefTime;
    // For example, a PointsCount of 4 gives 4 plus the value returned by
    // ResourceIds.GetInt(320557).
    settings_TotalOrientationCount = 
      MainActivity.AppActivity.Document.DocumentSettings.ExchangeMeasures.PointsCount + 
      ResourceIds.GetInt(320557);
    // Cast to short because the field stores a spinner position.
    settings_ATRSearchingMode = (short) mActivity.monitorSettings.TPSSettings.ATRSearchingMode; 
  	} 

    #endregion

    #region Event Handlers

            /// <summary>
            /// Reads the values back from the panels so the next SetControlsVisibility restores the
            /// user's edits instead of the TPSSettings values loaded by Init.
            /// </summary>
            public override void OnPause()
    {
      base.OnPause();
      
      // Save display data
      settings_DistanceTolerance = distanceToleranceInput.EditComponent.Value;
      settings_ElevationTolerance = elevationToleranceInput.EditComponent.Value;
      settings_MeasureF1F2 = measureF1F2Input.SwitchComponent.Checked;
      settings_MeasuresToPointCount = measuresToPointCountInput.EditComponent.Value;
      // Stores the spinner position, which is an index into arrayList_MeasureRate.
      settings_MeasureRate = (short) measureRateInput.ComboComponent.SelectedItemPosition;
      settings_measureRateCustom = (uint) customMeasureRateInput.EditComponent.Value;
      settings_MeasureRefTime = measureRefTimeInput.EditComponent.Time;
      // Replaces the value derived in Init, so after the first pause the panel shows the number
      // the user last entered.
      settings_TotalOrientationCount = pointIndexInput.EditComponent.Value;

      settings_ATRSearchingMode = (short) atrSearchingModeInput.ComboComponent.SelectedItemPosition;

    }


    /// <summary>
    /// Called when instantiate the fragment 
    /// </summary>
      public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
    {
           // The attach-to-root flag is true only when the looked-up value is nonzero.
           view = inflater.Inflate(ResourceIds.GetInt(320341), container, ResourceIds.GetInt(320345) != 0);

      // Recreated by the system through the parameterless constructor: load from the host activity
      if (mActivity == null)
        Init((MonitorTPSSettingsActivity) Activity);

      // Assign resources
      identifierInput = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(320349));
      // FindViewById returns null for an id missing from the layout, and the caption assignments
      // below would then throw.
      distanceToleranceInput = view.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(320353));
      elevationToleranceInput = view.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(320357));
      descriptionInput = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(320361));
      pointIndexInput = view.FindViewById<PanelUpDownIntegerInput>(ResourceIds.GetInt(320365));
      measureF1F2Input = view.FindViewById<PanelSwitchInput>(ResourceIds.GetInt(320369));
      measuresToPointCountInput = view.FindViewById<PanelUpDownIntegerInput>(ResourceIds.GetInt(320373));
      measureRateInput = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(320377));
      customMeasureRateInput = view.FindViewById<PanelIntegerInput>(ResourceIds.GetInt(320381));
      measureRefTimeInput = view.FindViewById<PanelTimeInput>(ResourceIds.GetInt(320385));
      atrSearchingModeInput = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(320389));

      // Captions
      identifierInput.Caption = mActivity.localizedStrings[ResourceIds.GetInt(320393)];
      distanceToleranceInput.Caption = mActivity.localizedStrings[ResourceIds.GetInt(320397)];
      elevationToleranceInput.Caption = mActivity.localizedStrings[ResourceIds.GetInt(320401)];
      descriptionInput.Caption = mActivity.localizedStrings[ResourceIds.GetInt(320405)];
      pointIndexInput.Caption = mActivity.localizedStrings[ResourceIds.GetInt(320409)];
      measureF1F2Input.Caption = mActivity.localizedStrings[ResourceIds.GetInt(320413)];
      measuresToPointCountInput.Caption = mActivity.localizedStrings[ResourceIds.GetInt(320417)];
      measureRateInput.Caption = mActivity.localizedStrings[ResourceIds.GetInt(320421)];
      customMeasureRateInput.Caption = mActivity.localizedStrings[ResourceIds.GetInt(320425)];
      // Sets the starting visibility of the custom-rate panel; the measure-rate handler changes it
      // later.
      customMeasureRateInput.Visibility = (ViewStates) ResourceIds.GetInt(320429);
      // These bounds are enforced only when the matching Check flag below is true.
      customMeasureRateInput.EditComponent.MinValue = ResourceIds.GetInt(320433);
      customMeasureRateInput.EditComponent.MaxValue = ResourceIds.GetInt(320437);
      // Each check flag is true only when the looked-up value is nonzero.
      customMeasureRateInput.EditComponent.CheckMinValue = ResourceIds.GetInt(320441) != 0;
      customMeasureRateInput.EditComponent.CheckMaxValue = ResourceIds.GetInt(320445) != 0;
      measureRefTimeInput.Caption = mActivity.localizedStrings[ResourceIds.GetInt(320449)];
      atrSearchingModeInput.Caption = mActivity.localizedStrings[ResourceIds.GetInt(320453)];


      // Init settings ////////////////////////////////////////////////////////////

      // General
      distanceToleranceInput.EditComponent.DistanceType = 
        MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
      distanceToleranceInput.EditComponent.DecDigits = 
        (int) MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;

      elevationToleranceInput.EditComponent.DistanceType = 
        MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
      elevationToleranceInput.EditComponent.DecDigits = 
        (int) MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
      
      // Measure parameters
      measuresToPointCountInput.EditComponent.MinValue = ResourceIds.GetInt(320457);
      measuresToPointCountInput.EditComponent.CheckMinValue = ResourceIds.GetInt(320461) != 0;

      pointIndexInput.EditComponent.MinValue = ResourceIds.GetInt(320465);
      pointIndexInput.EditComponent.CheckMinValue = ResourceIds.GetInt(320469) != 0;

      
      // Subscribed before SetControlsVisibility selects the stored position, so the handler is
      // already attached when that selection is reported.
      measureRateInput.ComboComponent.ItemSelected +=  
        new System.EventHandler<AdapterView.ItemSelectedEventArgs>(panelComboInput_MeasureRate_ItemSelected);

      // Show current values
      SetControlsVisibility();

      return view;
    }

    /// <summary>
    /// Set values onscreen
    /// </summary>
    private void SetControlsVisibility()
    {

      distanceToleranceInput.EditComponent.Value = settings_DistanceTolerance;
      elevationToleranceInput.EditComponent.Value = settings_ElevationTolerance;
      measureF1F2Input.SwitchComponent.Checked = settings_MeasureF1F2;
      measuresToPointCountInput.EditComponent.Value = settings_MeasuresToPointCount;
      // The stored rate must be a valid position in arrayList_MeasureRate, which has ten entries
      // (0 to 9).
      measureRateInput.ComboComponent.
              SetSpinner(measureRateInput.Caption, 
                                   arrayList_MeasureRate, (int) settings_MeasureRate);
      // Cast back from uint to the panel's int value.
      customMeasureRateInput.EditComponent.Value = (int) settings_measureRateCustom;
      measureRefTimeInput.EditComponent.Time = settings_MeasureRefTime;
      pointIndexInput.EditComponent.Value = settings_TotalOrientationCount;

      // The stored mode must be a valid position among the three entries of arrayList_ATRMode.
      atrSearchingModeInput.ComboComponent.
        SetSpinner(atrSearchingModeInput.Caption, 
        arrayList_ATRMode, (int) settings_ATRSearchingMode);
    }

    /// <summary> 
    /// Method that change some controls visibility whene a value is selected in
    /// some spinners
    /// </summary>
    private void panelComboInput_MeasureRate_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
    {
      // Control visibility
      if (e.Position == 0)
      {
        measureRateInput.Separator_Visibility = (ViewStates) ResourceIds.GetInt(320473);
        customMeasureRateInput.Visibility = (ViewStates) ResourceIds.GetInt(320477);
        measureRefTimeInput.Visibility = (ViewStates) ResourceIds.GetInt(320481);
      }
      else
      {
        measureRateInput.Separator_Visibility = (ViewStates) ResourceIds.GetInt(320485);
        measureRefTimeInput.Visibility = (ViewStates) ResourceIds.GetInt(320489);
        // The custom panel gets a default visibility here first, so any non-zero position other
        // than the custom one keeps it.
        customMeasureRateInput.Visibility = (ViewStates) ResourceIds.GetInt(320493);
        // user custom option
        if (e.Position == ResourceIds.GetInt(320497))
        {
          // Runs after the default above, so it overrides the custom panel's visibility only for
          // the position matched on the line before.
          customMeasureRateInput.Visibility = (ViewStates) ResourceIds.GetInt(320501);
        }
      }
       
    }
    #endregion

  }
}
