/*
 * Hosts the total-station setup as a tabbed activity built on BaseTabFormActivity, with fragments
 * for station, backsight, free-station, remote-elevation and result pages. OnCreate reads the
 * shared document and instrument from MainActivity and copies the document's TPS configuration
 * into a separate TPSSetup. It also records the datum layer's visibility and the CAD options, then
 * overrides both. OnDestroy restores those saved values, writes the horizontal-angle mode back to
 * the settings file if it changed, and disposes every fragment. OnResume and OnPause add and
 * remove the manual-instrument measurement handler, so it is attached only while the activity is
 * in the foreground.
 */
using System;
using System.Collections.Generic;
using MIRITIA;
using MIRITIA.Core;
using Android.App;
using Android.OS;
using Android.Support.V4.View;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments.TPS;
using XPAD;
using XPAD.Document;
using XPAD.Instruments;
using XPAD.Survey;
using XPAD.CAD;
using Surveying;

namespace XPAD.TPS
{
  [Activity(Label = "TPSStationSetup")]
  public partial class TPSStationSetup : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
  {
    const short TabStation = 0;
    const short TabBackSight = 1;
    const short TabPosition = 2;
    const short TabMeasure = 3;
    const short TabResults = 4;
    const short TabFreeStation = 5;
    internal const short TabRemoteElev = 6;
    const short TabRemoteElevResults = 7;
    const short TabMultiBackSight = 8;
    internal const Int32 RequestCodeMeasure = 998;

    const short ModeStation = 0;
    const short ModeBackSight = 1;
    const short ModeFreeStation = 2;
    internal const short ModeRemoteElev = 3;
    const short ModeMultiBackSight = 4;
    const short ModeSetupOnly = 5;

    const short ActionSelectPoint = 100;
    const short ActionMeasure = 101;
    const short ActionSetBackSight = 102;
    const short ActionReset = 103;
    internal const short ActionStore = 104;
    const short ActionNextPoint = 105;
    const short ActionPreviousPoint = 106;
    const short ActionConfirm = 107;
    const short ActionCancel = 108;

    //Param name list
    public const string PARAM_STATIONNAME = "_stat";
    public const string PARAM_BACKSIGHTNAME = "_bs";
    public const string PARAM_SETUP_ONLYFREESTATION = "_setupFreeStation";
    public const string PARAM_SELECTPOINT_ONLYDATUM = "_selectpoint_OnlyDatum";

    const short ToggleDatum = 1;
    const short ToggleBackSight = 2;

    private String[] pageTitles;

    /// <summary>
    /// Set in OnCreate and checked in OnResume, which then reassigns it from a resource value. That
    /// value decides whether a later resume reads the station and backsight names from the intent
    /// again.
    /// </summary>
    private bool resumeFromIntent;

    /// <summary>
    /// A new object filled from StationContext.TpsConfig through Assign, not a reference to that
    /// configuration.
    /// </summary>
    internal XPAD.Document.TPSSetup DocumentSetup;

    internal TPSSetupMode SetupMode;

    private string stationLabel;

    private TTopoPoint pendingTopoPoint;
    internal List<ConfigEntry> ReportLines;

    private bool DisplayOnly;

    internal Boolean KeepStationData;
    internal Boolean KeepStationFlag;

    private TPSMeasureMode measureMode;
    private String backsightName;

    internal List<FieldbookMeasureTPS> Measures;
    internal XYZPoint StationPoint;
    internal double AzimuthCorrection;

    XDouble EastDelta;
    XDouble NorthDelta;
    XDouble ElevDelta;
    XDouble AuxValue;
    /// <summary>
    /// Together with savedCadOptions, holds the document state from before OnCreate changed it, so
    /// that OnDestroy can put it back.
    /// </summary>
    private bool datumLayerWasVisible;

    private CADOptions savedCadOptions;

    private XYZPoint ToPoint;
    private XYZPoint FromPoint;
    private double Tolerance;
    private XYZPoint refPlaneDestPoint2;
    private XYZPoint refPlaneDestPoint1;
    private double lastAngle;

    private FieldbookMeasureTPS currentMeasure;
    internal List<FieldbookMeasureTPS> pendingMeasures;

    internal double AngleSum;

    internal CommandLineInvoker StationContext;
    internal MIRITIA.Instruments.TPS.TPSInstrument Instrument;
    private StationMeasurement activeSurvey;


    internal FragmentCurrent CurrentFragment;
    internal FragmentSelect SelectFragment;
    internal FragmentPosition PositionFragment;
    internal FragmentBS1Point BackSight1PointFragment;
    internal FragmentResults ResultsFragment;
    internal FragmentFreeStation FreeStationFragment;
    internal FragmentRemoteElev RemoteElevFragment;
    internal FragmentRemoteElevRes RemoteElevResultsFragment;
    internal FragmentMultiBS MultiBsFragment;

    private bool AdjustAngle;
    internal string[] Labels;

    public TPSStationSetup()
      : base((AppBarOptions)ResourceIds.GetInt(292497))
    {
    }

    protected override void OnCreate(Bundle bundle)
    {
      base.OnCreate(bundle);
      Labels = LanguageManager.LoadStrings(ResourceIds.GetInt(286261));
      // Both flags come from intent extras; when an extra is absent, the default is whether a
      // resource integer is non-zero.
      KeepStationData = this.Intent.GetBooleanExtra(StringTable.GetString2(12701), ResourceIds.GetInt(286265) != 0);
      KeepStationFlag = this.Intent.GetBooleanExtra(StringTable.GetString2(12736), ResourceIds.GetInt(286269) != 0);
      StationContext = MainActivity.AppActivity.Document;
      DisplayOnly = StationContext.SurveyConfig.CheckEBubble;
      SetupMode = StationContext.TpsConfig.SetupMode;
      DocumentSetup = new XPAD.Document.TPSSetup();
      DocumentSetup.Assign(StationContext.TpsConfig);
      Instrument = MainActivity.AppActivity.TpsInstrument;
      Instrument.SetLaserPlummet(ResourceIds.GetInt(286273) != 0);
      ReportLines = new List<ConfigEntry>();
      resumeFromIntent = ResourceIds.GetInt(286277) != 0;
      activeSurvey = null;
      StationPoint = default(XYZPoint);
      AzimuthCorrection = ResourceIds.GetDouble(286281);
      EastDelta = default(XDouble);
      NorthDelta = default(XDouble);
      ElevDelta = default(XDouble);
      AuxValue = default(XDouble);
      Measures = new List<FieldbookMeasureTPS>();
      measureMode = (TPSMeasureMode)ResourceIds.GetInt(286289);
      pendingMeasures = new List<FieldbookMeasureTPS>();
      AngleSum = ResourceIds.GetDouble(286293);
      stationLabel = "";
      // The snapshots must be taken before the overrides on the next two lines, otherwise
      // OnDestroy would restore the overridden values.
      datumLayerWasVisible = StationContext.Layers[StationContext.CadConfig.LayerDatumPoints].IsOn;
      savedCadOptions = StationContext.CadConfig.CADOptions;
      StationContext.Layers[StationContext.CadConfig.LayerDatumPoints].IsOn = ResourceIds.GetInt(286301) != 0;
      // A bitwise OR adds the resource-supplied flag bits and keeps every CAD option bit already
      // set.
      StationContext.CadConfig.CADOptions = (CADOptions)((int)StationContext.CadConfig.CADOptions | ResourceIds.GetInt(286305));
      currentMeasure = null;
      backsightName = "";

      this.SetContentView(ResourceIds.GetInt(286309));
      SetupBars();
      TraverseCalculator.ResetSecondaryAdjustment();
    }

    protected override void OnDestroy()
    {
      // Undoes the two changes OnCreate made to the document: the datum layer's visibility and the
      // CAD options.
      base.OnDestroy();
      StationContext.Layers[StationContext.CadConfig.LayerDatumPoints].IsOn = datumLayerWasVisible;
      StationContext.CadConfig.CADOptions = savedCadOptions;

      // The removal uses a new delegate instance; this works because C# delegate removal matches
      // on target and method, so it drops the handler OnResume added. The cast is only done when
      // the profile identifies the manual instrument.
      if (Instrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
        ((MIRITIA.Instruments.TPS.TPS_Manual)Instrument).OnTPSReadMeasure -= new OnTPSReadMeasureEventHandler(StartManualMeasure);

        if (BackSight1PointFragment != null)
        {
            // The mode chosen on the backsight page is saved to the document settings file only
            // when it differs from the stored value, which avoids a save on every close.
            XPAD.Survey.TPSSetHorizontalAngleMode setHorizAngleMode = BackSight1PointFragment.GetSetHorizontalAngleMode;
            if (StationContext.SurveyConfig.SetHorizAngleMode != setHorizAngleMode)
            {
                StationContext.SurveyConfig.SetHorizAngleMode = setHorizAngleMode;
                StationContext.SurveyConfig.Save(StationContext.SettingsFile);
            }
        }

        // The null-conditional calls are needed because a fragment field may still be null if its
        // page was never created.
        CurrentFragment?.Dispose();
        SelectFragment?.Dispose();
        PositionFragment?.Dispose();
        BackSight1PointFragment?.Dispose();
        ResultsFragment?.Dispose();
        FreeStationFragment?.Dispose();
        RemoteElevFragment?.Dispose();
        RemoteElevResultsFragment?.Dispose();
        MultiBsFragment?.Dispose();

        // Clears the static OnSelectPoint hook on TPSSurveyPos. Because the field is static, it
        // would otherwise still hold its last handler after this activity is gone.
        TPSSurveyPos.OnSelectPoint = null;
        MainActivity.AppActivity.SmartPoleManager.ResetStartActivity();
    }

    protected override void OnPause()
    {
      base.OnPause();
      // Pairs with the subscription at the end of OnResume, so manual readings do not reach
      // StartManualMeasure while the activity is paused.
      if (Instrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
        ((MIRITIA.Instruments.TPS.TPS_Manual)Instrument).OnTPSReadMeasure -= new OnTPSReadMeasureEventHandler(StartManualMeasure);
    }

    protected override void OnResume()
    {
      base.OnResume();
      if (resumeFromIntent)
      {
        resumeFromIntent = ResourceIds.GetInt(286313) != 0;
        // The station and backsight names come from intent extras; if either is null, the whole
        // block is skipped.
        String StName = this.Intent.GetStringExtra(StringTable.GetString2(897));
        String BSName = this.Intent.GetStringExtra(StringTable.GetString2(8136));
        if (StName != null)
        {
          if (BSName != null)
          {
            // Both names must be longer than their resource-supplied length limits before anything
            // changes. If a check fails, the mode, configuration and tab all stay as they were.
            if (StName.Length > ResourceIds.GetInt(286317))
            {
              if (BSName.Length > ResourceIds.GetInt(286321))
              {
                SetupMode = (TPSSetupMode)ResourceIds.GetInt(286325);
                // The names are written straight into the document's TpsConfig, not into the
                // DocumentSetup copy made in OnCreate.
                StationContext.TpsConfig.StationName = StName;
                StationContext.TpsConfig.BSPointName = BSName;
                // Moves the tab indicator to a resource-defined page after the setup mode is set.
                Indicator.SetCurrentItem(ResourceIds.GetInt(286329));
              }
            }
          }
        }
      }
      // Re-attaches the manual-measure handler on every resume. The removal in OnPause keeps the
      // subscription count at one.
      if (Instrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
        ((MIRITIA.Instruments.TPS.TPS_Manual)Instrument).OnTPSReadMeasure += new OnTPSReadMeasureEventHandler(StartManualMeasure);
    }
  }
}
