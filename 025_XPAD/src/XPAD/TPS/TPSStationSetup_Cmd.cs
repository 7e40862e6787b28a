/*
 * Drives the station-setup wizard: it moves between pages, takes in results from child activities,
 * builds the toolbar and closes the activity. ProcessNavigation saves the current page, then uses
 * the returned page index and SetupMode to reset setup state, check input and choose the next page
 * through RestorePage. OnActivityResult branches on the request code. Most branches read a
 * temporary measure from the survey, clear the temporary list and pass the measure on to
 * RunMeasureOrConfirm, SetBacksightAngle, AddMeasure or ValidateStationPoint. The methods share
 * StationContext.TpsConfig, the measure lists, SetupMode and the page fragments.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;

using MIRITIA;
using MIRITIA.Components.UI;

using Surveying;

namespace XPAD.TPS
{
  #region TPSStationSetup ------------------------------------------

  public partial class TPSStationSetup  
  {
    /// <summary>
    /// Branches that move the wizard on end with RestorePage and return; a failed check or an
    /// unhandled case falls through and leaves the current page showing.
    /// </summary>
    private void ProcessNavigation ()
    {
      // SavePageData gets a flag built by comparing a resource value with zero, and returns the
      // page index that every later branch tests.
      int selIdx = SavePageData (ResourceIds.GetInt (286649) != 0);

      if (selIdx == ResourceIds.GetInt (286653))
      {
        // SetupMode is taken from the selection fragment first, so every mode comparison below
        // uses the mode just chosen.
        SetupMode = SelectFragment.SelectedMode;

        // For this mode setup starts at once through ConfirmStartSetup, so config and measures are
        // not reset.
        if ((int)SetupMode == ResourceIds.GetInt (286657))
        {
          ConfirmStartSetup ();
          return;
        }

        // The config is reset before the correction angle is assigned, so the reset cannot wipe
        // out that angle.
        StationContext.TpsConfig.Reset ();

        if ((int)SetupMode == ResourceIds.GetInt (286661))
          StationContext.TpsConfig.CorrectionAngle = ResourceIds.GetDouble (286665);

        // Measures, pendingMeasures and currentMeasure are all cleared so no measurement from an
        // earlier mode carries over.
        Measures.Clear ();
        pendingMeasures.Clear ();
        currentMeasure = null;

        // The fragments can still be null, so their adapters are notified only when they exist,
        // which makes the lists show the cleared data.
        if (FreeStationFragment != null)
          FreeStationFragment.adapter.NotifyDataSetChanged ();
        if (MultiBsFragment != null)
          MultiBsFragment.pointAdapter.NotifyDataSetChanged ();

        // The default mode and the six listed modes go on to a fixed page; any other mode stays on
        // the current page.
        if (SetupMode == default(XPAD.Document.TPSSetupMode) ||
          (int)SetupMode == ResourceIds.GetInt (286673) || (int)SetupMode == ResourceIds.GetInt (286677) ||
          (int)SetupMode == ResourceIds.GetInt (286681) || (int)SetupMode == ResourceIds.GetInt (286685) ||
          (int)SetupMode == ResourceIds.GetInt (286689) || (int)SetupMode == ResourceIds.GetInt (286693))
        {
          // The datum-point count is checked only when KeepStationData is set and the mode is one
          // of these three.
          if (KeepStationData)
          {
            if ((int)SetupMode == ResourceIds.GetInt (286697) || (int)SetupMode == ResourceIds.GetInt (286701) ||
              (int)SetupMode == ResourceIds.GetInt (286705))
            {
              // With fewer datum points than the resource minimum, a warning is shown and the
              // method returns without changing page.
              if (StationContext.Survey.CountDatumPoints (ResourceIds.GetInt (286709) != 0) < ResourceIds.GetInt (286713))
              {                 
                Messages.MessageWarningOK (this, Labels[ResourceIds.GetInt (286717)], Labels[ResourceIds.GetInt (286721)]);
                return;
              }
            }
          }

          RestorePage (ResourceIds.GetInt (286725));
          return;
        }
      }
      else if (selIdx == ResourceIds.GetInt (286729))
      {
        // Each group of modes leads to its own page, but only when GetStationPosition returns
        // true. That call fills TpsConfig by ref and sets stationLabel and pendingTopoPoint.
        if ((int)SetupMode == ResourceIds.GetInt (286733) || (int)SetupMode == ResourceIds.GetInt (286737))
        {
          if (PositionFragment.GetStationPosition (ref StationContext.TpsConfig, out stationLabel, out pendingTopoPoint))
          {
            RestorePage (ResourceIds.GetInt (286741));
            return;
          }
        }
        else if ((int)SetupMode == ResourceIds.GetInt (286745) || (int)SetupMode == ResourceIds.GetInt (286749) ||
          (int)SetupMode == ResourceIds.GetInt (286753))
        {
          if (PositionFragment.GetStationPosition (ref StationContext.TpsConfig, out stationLabel, out pendingTopoPoint))
          {
            RestorePage (ResourceIds.GetInt (286757));
            return;
          }
        }
        else if ((int)SetupMode == ResourceIds.GetInt (286761))
        {
          if (PositionFragment.GetStationPosition (ref StationContext.TpsConfig, out stationLabel, out pendingTopoPoint))
          {
            RestorePage (ResourceIds.GetInt (286765));
            return;
          }
        }
      }
      else
      {
        // These four page indices need no navigation step, so the method returns at once.
        if (selIdx == ResourceIds.GetInt (286769) || selIdx == ResourceIds.GetInt (286773) ||
          selIdx == ResourceIds.GetInt (286777) || selIdx == ResourceIds.GetInt (286781))
          return;

        if (selIdx == ResourceIds.GetInt (286785))
        {
          // The survey position is started only when CheckData accepts the station name and
          // position.
          if (RemoteElevFragment.CheckData (StationContext.TpsConfig.StationName, StationContext.TpsConfig.StationPos))
          {
            StartSurveyPosition ();    
            return;                
          }
        }
      }
    }


    //=======================================================================

    protected override void OnActivityResult(int requestCode, [GeneratedEnumAttribute] Result resultCode, Intent data)
    {
      base.OnActivityResult(requestCode, resultCode, data);

      if (requestCode == ResourceIds.GetInt(286793))
      {
        // DisplayOnly is updated from the intent extra before the result code is tested, so it
        // changes even when the result code does not match.
        DisplayOnly = data.GetBooleanExtra(StringTable.GetString2(5823), ResourceIds.GetInt(286797) != 0);

        if ((int)resultCode == ResourceIds.GetInt(286801))
        {
          // The measure is read from the temporary list before that list is cleared.
          FieldbookMeasureTPS measureTmp = (FieldbookMeasureTPS)StationContext.Survey.GetTmpMeasureObj(ResourceIds.GetInt(286805));

          StationContext.Survey.ClearTmpMeasureList();

          if (BackSight1PointFragment != null)
          {
            XPAD.Survey.TPSSetHorizontalAngleMode oriAzimMode = BackSight1PointFragment.GetSetHorizontalAngleMode;

            // In Heading mode the azimuth correction is the entered azimuth minus the measured
            // horizontal angle. For example, 100.0 entered and 37.5 measured gives 62.5. The
            // coordinate is then recalculated with the survey's average elevation and scale
            // factor.
            if (oriAzimMode == XPAD.Survey.TPSSetHorizontalAngleMode.Heading)
            {        
              measureTmp.AzimutCorr = BackSight1PointFragment.AzimuthInput.EditComponent.Value - measureTmp.HorizAngle; 
              bool calcOK = measureTmp.CalcCoordinate(StationContext.SurveyConfig.AverageElevation, StationContext.SurveyConfig.ScaleFactor);
            }
          }

          // OnRemoveMeasureResult is passed as the callback for RunMeasureOrConfirm.
          RunMeasureOrConfirm(measureTmp, OnRemoveMeasureResult);
          return;
        }
      }
      else if (requestCode == ResourceIds.GetInt(286809))
      {
        DisplayOnly = data.GetBooleanExtra(StringTable.GetString2(5823), ResourceIds.GetInt(286813) != 0);

        if ((int)resultCode == ResourceIds.GetInt(286817))
        {
          bool forMultistation = data.GetBooleanExtra(StringTable.GetString2(6282), ResourceIds.GetInt(286821) != 0);

          FieldbookMeasureTPS measure1 = (FieldbookMeasureTPS)StationContext.Survey.GetTmpMeasureObj(ResourceIds.GetInt(286825));
          measure1.UseForTPSSetup = ResourceIds.GetInt(286829) != 0;

          StationContext.Survey.ClearTmpMeasureList();

          if (forMultistation)
          {
            FieldbookBase baseMeasure1;

            // When the survey holds a measure with the same Id, its backsight flag is set and it
            // is saved to the database. Its point name is also copied into the current datum. CoBS
            // is set to backsightName whether or not the measure was found.
            if (StationContext.Survey.FindMeasureByID(measure1.Id, out baseMeasure1))
            {
              (baseMeasure1 as FieldbookMeasureTPS).Backsight = ResourceIds.GetInt(286833) != 0;
              (baseMeasure1 as FieldbookMeasureTPS).Save(StationContext.Database);

              StationContext.LineStore.CurDatum.PointName = (baseMeasure1 as FieldbookMeasureTPS).PointName;                
            }

            StationContext.LineStore.CurDatum.CoBS = backsightName;
          }

          // currentMeasure is assigned before SetBacksightAngle receives the measure's horizontal
          // angle.
          currentMeasure = measure1;
          SetBacksightAngle(measure1.HorizAngle);
          return;
        }
      }
      else if (requestCode == ResourceIds.GetInt(286837))
      {
        try
        {
          // Any exception in this branch is written to the log file with its message and then
          // rethrown, so the caller still sees it.
          MainActivity.AppActivity.Document.PointCollections.TmpChkPointsName.Clear();
          DisplayOnly = data.GetBooleanExtra(StringTable.GetString2(5823), ResourceIds.GetInt(286841) != 0);

          if ((int)resultCode == ResourceIds.GetInt(286845))
          {
            FieldbookMeasureTPS measure2 = (FieldbookMeasureTPS)StationContext.Survey.GetTmpMeasureObj(ResourceIds.GetInt(286849));
            StationContext.Survey.ClearTmpMeasureList();

            // The measure's mode is stored in measureMode before the measure is added.
            measureMode = measure2.MeasureMode;
            AddMeasure(measure2);
          }

          // The point-selection callback is cleared after this result, whatever the result code
          // was.
          XPAD.Survey.TPSSurveyPos.OnSelectPoint = null;
        }
        catch (Exception ex)
        {
          LogManager.WriteLogFile(string.Concat(StringTable.GetString2(61041), ex.Message));
          throw;
        }
      }
      else
      {
        if (requestCode == ResourceIds.GetInt(286853))
        {
          DisplayOnly = data.GetBooleanExtra(StringTable.GetString2(5823), ResourceIds.GetInt(286857) != 0);

          if ((int)resultCode == ResourceIds.GetInt(286861))
          {
            FieldbookMeasureTPS measure1 = (FieldbookMeasureTPS)StationContext.Survey.GetTmpMeasureObj(ResourceIds.GetInt(286865));
            // ValidateStationPoint gets OnClearMeasuresConfirmed as its callback.
            ValidateStationPoint(measure1, OnClearMeasuresConfirmed);
          }

          XPAD.Survey.TPSSurveyPos.OnSelectPoint = null;
          return;
        }

        if (requestCode == ResourceIds.GetInt(286869) && (int)resultCode == ResourceIds.GetInt(286873))
        {
          if ((int)SetupMode == ResourceIds.GetInt(286877))
          {
            // The backsight angle comes from an intent extra with a resource default, and is
            // applied only for one setup mode.
            SetBacksightAngle(data.GetDoubleExtra(StringTable.GetString2(1459), ResourceIds.GetDouble(286881)));
            return;
          }
        }
        else if (requestCode == ResourceIds.GetInt(286889))
        {
          // The Z valid flag is copied from DocumentSetup before the result code is tested, so it
          // is updated even on a non-matching result.
          StationContext.TpsConfig.StationPos.Z.IsValue = DocumentSetup.StationPos.Z.IsValue;

          if ((int)resultCode == ResourceIds.GetInt(286893))
          {
            RestorePage(ResourceIds.GetInt(286897));

            FieldbookMeasureTPS measure2 = (FieldbookMeasureTPS)StationContext.Survey.GetTmpMeasureObj(ResourceIds.GetInt(286901));
            StationContext.Survey.ClearTmpMeasureList();

            // The remote elevation is the entered distance minus the height difference between the
            // measured point and the station. For example, 2.50 entered, point Z 105.20 and
            // station Z 104.00 give 2.50 − 1.20 = 1.30.
            RemoteElevResultsFragment.SetRemoteElevation(((DoubleEdit)RemoteElevFragment.DistanceInput.EditComponent).Value - 
              (measure2.PointPos.Z.Value - StationContext.TpsConfig.StationPos.Z.Value));
            return;
          }
        }
        else if (requestCode == MainActivity.AppActivity.SmartPoleManager.RC_SMARTPOLE_SELECT_AUX_INSTRUMENT)
        {
          // The backsight point is measured and stored only while the smart pole manager is
          // enabled.
          if (MainActivity.AppActivity.SmartPoleManager.Enabled)
          {
            BackSight1PointFragment.BsPointInput.DoCmd_MeasureAndStore_SmartPole();
            return;
          }
        }
        else if (requestCode == ResourceIds.GetInt(286905) && (int)resultCode == ResourceIds.GetInt(286909))
        {
          double measuredElevation = data.GetDoubleExtra(StringTable.GetString2(3735), ResourceIds.GetDouble(286913));
          bool errWhileMeas = data.GetBooleanExtra(StringTable.GetString2(3752), ResourceIds.GetInt(286921) != 0);

          // The new StationMeasurement is kept in activeSurvey and prepared at once with the
          // returned elevation and error flag.
          activeSurvey = new StationMeasurement(this, measuredElevation, errWhileMeas);
          activeSurvey.PrepareMeasurement();
        }
      }
    }

    //==============================================================================
    // Toolbar-Routinen
    //
    private void SetupBars()
    {
      AppBar.Title = Labels[ResourceIds.GetInt(286925)];                

      BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(286929));

      BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(286933), Labels[ResourceIds.GetInt(286937)], (ViewStates)ResourceIds.GetInt(286941));

      BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(286945), Labels[ResourceIds.GetInt(286949)]);

      BottomBar.AddButtonWithImage (ResourceIds.GetInt(286953), Labels[ResourceIds.GetInt(286957)], (ViewStates)ResourceIds.GetInt(286961), ResourceIds.GetInt(286965));

      BottomBar.AddButton ((BottomBarButton)ResourceIds.GetInt(286969), Labels[ResourceIds.GetInt(286973)], (ViewStates)ResourceIds.GetInt(286977));

      BottomBar.AddButtonWithImage (ResourceIds.GetInt(286981), Labels[ResourceIds.GetInt(286985)], (ViewStates)ResourceIds.GetInt(286989), ResourceIds.GetInt(286993));

      BottomBar.RegisterBarListener (this);

      // Pages are initialized after the bars and the listener are set up, and before the indicator
      // is moved to a page.
      InitializePages ();

      // A station already set up opens on a different page than a new setup.
      if (StationContext.TpsConfig.SetupDone)
      {        
        Indicator.SetCurrentItem (ResourceIds.GetInt(286997));
        OnPageSelected (ResourceIds.GetInt(287001));
        return;
      }

      Indicator.SetCurrentItem (ResourceIds.GetInt(287005));
      OnPageSelected (ResourceIds.GetInt(287009)); 
    }
    //==============================================================================

    private void FinishWithResult(Result resultCode)
    {
      // The laser plummet is set from a resource flag before the result is set and the activity
      // finishes.
      Instrument.SetLaserPlummet(ResourceIds.GetInt(287013) != 0);

      SetResult(resultCode);
      this.Finish();
    }   
    //=======================================================================

    private void StartManualMeasure (bool createIntersect, bool proFaceLeft, 
    bool overwriteAzimut, double azimut, double horizAngleCorr, MIRITIA.Core.XDouble lastHeightDiff)
    {
      Intent TPSView = new Intent(this, typeof (TPSManualMeasure));
      TPSView.PutExtra (StringTable.GetString2(1450), createIntersect);
      TPSView.PutExtra (StringTable.GetString2(1466), proFaceLeft);
      TPSView.PutExtra (StringTable.GetString2(1482), overwriteAzimut);

      TPSView.PutExtra (StringTable.GetString2(1459), azimut);
      TPSView.PutExtra (StringTable.GetString2(1475), horizAngleCorr);
      // Only the Value of lastHeightDiff goes into the intent; the rest of the XDouble is not
      // passed on.
      TPSView.PutExtra (StringTable.GetString2(1491), lastHeightDiff.Value);

      StartActivityForResult(TPSView, ResourceIds.GetInt(287017));
    }
  }
  #endregion
}
