/*
 * Builds a TPS fieldbook measure from the activity's current angle and distance fields, the
 * station setup and the instrument profile, then closes the activity with a result. When enabled,
 * it also saves a copy of the point, stores the measure in the database and in the line
 * processor's fieldbook, and leaves it as the only entry in the temporary measure list. The rest
 * of the file holds the quick-action menu, which opens the settings or pole setup activity for a
 * result. It also holds scans of the topo point list that ask the user about the first point of a
 * given type.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Hardware;

using Android.Content.PM;

using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

using XPAD.Settings;
using Android.Graphics;
using MIRITIA.Instruments;
using Surveying;

namespace XPAD.Survey
{
  public partial class TPSSurveyPos : BaseActivity, IOnBarListener, ISensorEventListener
  {
    #region "Activity events"

    /// <summary>
    /// ptAux1 and ptAux2 are stored unchanged as the measure's auxiliary points. The method ends by
    /// calling Finish, so it must be the last step of the measurement flow.
    /// </summary>
    private void SaveMeasureAndFinish(XYZPoint ptAux1, XYZPoint ptAux2)
    {
      TTopoPoint ttp1 = null;

      // ttp1 stays null when KeepPointName is set, and that skips the PointID assignment and the
      // last-point name update further down.
      if (!KeepPointName)
      {
        // Creates a new point 
        ttp1 = new TTopoPoint();
        ttp1.GPSData = topoPoint.GPSData;
        ttp1.PointGPSPosition = topoPoint.PointGPSPosition;
        ttp1.PointName = topoPoint.PointName;
        ttp1.XYZData = topoPoint.XYZData;
        // The position is copied only when XYZData is set; otherwise the copy keeps the position a
        // new TTopoPoint starts with.
        if (ttp1.XYZData)
        {
          ttp1.PointPosition = topoPoint.PointPosition;
        }
        ttp1.PointType = (TPointType)ResourceIds.GetInt(285209);
        ttp1.PointCode = topoPoint.PointCode;
        ttp1.PointDesc = topoPoint.PointDesc;
        ttp1.LayerIndex = topoPoint.LayerIndex;
        ttp1.ColorIndex = topoPoint.ColorIndex;
        ttp1.PointSymbol = topoPoint.PointSymbol;
        ttp1.SymbolSize = topoPoint.SymbolSize;
        ttp1.ReflectorLess = topoPoint.ReflectorLess;

        ttp1.TargetType = instrument.TPSProfile.TPSSettings.ReflectorType;
        ttp1.PrismType = instrument.TPSProfile.TargetIR.PrismType;

        // The copy is saved and listed only when isPointSaved is set. isSensorRegistered chooses
        // between the DatumPoints and TopoPoints lists, and the same flag later chooses which
        // last-point name is updated.
        if (isPointSaved)
        {
          ttp1.SaveWithSound(SurveyContext.Database);
          if (isSensorRegistered)
            SurveyContext.LineProcessor.DatumPoints.Insert(ResourceIds.GetInt(285213), ttp1);
          else
            SurveyContext.LineProcessor.TopoPoints.Insert(ResourceIds.GetInt(285217), ttp1);
        }
        UseAutoFace = ResourceIds.GetInt(285221) != 0;
      }
      else
      {
        UseAutoFace = ResourceIds.GetInt(285225) != 0;
      }

      // The fieldbookMeasure field is created on the first call and reset on later calls, so one
      // object is reused across measurements.
      if (fieldbookMeasure == null)
      {
        fieldbookMeasure = new FieldbookMeasureTPS();
      }
      else
      {
        fieldbookMeasure.Reset();
      }

      fieldbookMeasure.LayerIndex = SurveyContext.ProjectFile.LayerMeasures;
      fieldbookMeasure.AzimutCorr = SurveyContext.StationSetup.CorrectionAngle;
      fieldbookMeasure.Refraction = instrument.TPSProfile.TPSSettings.RefractionSfericity;
      fieldbookMeasure.HorizAngle = horizontalAngle;
      fieldbookMeasure.VertAngle = verticalAngle;
      // SlopeDist is taken from the slopeDistance field. Other methods in this class must leave the
      // measured slope distance there before this is called.
      fieldbookMeasure.SlopeDist = slopeDistance;
      fieldbookMeasure.InstrumentHeight = SurveyContext.StationSetup.InstrumHeight;
      fieldbookMeasure.StationID = SurveyContext.StationSetup.StationID;
      fieldbookMeasure.StationName = SurveyContext.StationSetup.StationName;
      fieldbookMeasure.StationPos = SurveyContext.StationSetup.StationPos;
      fieldbookMeasure.PointName = topoPoint.PointName;
      fieldbookMeasure.PointCode = topoPoint.PointCode;
      fieldbookMeasure.PointDesc = topoPoint.PointDesc;
      fieldbookMeasure.PointPos = topoPoint.PointPosition;
      // PointID is assigned only when a point copy was made above.
      if (ttp1 != null)
        fieldbookMeasure.PointID = ttp1.DataFlags;
      fieldbookMeasure.PrismHeight = GetTargetHeight();
      fieldbookMeasure.PointAux1 = ptAux1;
      fieldbookMeasure.PointAux2 = ptAux2;
      fieldbookMeasure.ReflectorType = instrument.TPSProfile.TPSSettings.ReflectorType;
      fieldbookMeasure.MeasureMode = measureMode;
      // Only the offset fields of the branch that matches measureMode are assigned here. For any
      // other mode the Offset fields are not touched by this method.
      if ((int)measureMode == ResourceIds.GetInt(285229))
      {
        fieldbookMeasure.OffsetDistance = deltaX;
        fieldbookMeasure.OffsetOffset = deltaY;
        fieldbookMeasure.OffsetVertical = deltaZ;
      }
      else if ((int)measureMode == ResourceIds.GetInt(285233))
      {
        // In this mode only the distance field takes a measured value. The other two offset fields
        // get fixed values read from ResourceIds.
        fieldbookMeasure.OffsetDistance = offsetHorizontal;
        fieldbookMeasure.OffsetOffset = ResourceIds.GetDouble(285237);
        fieldbookMeasure.OffsetVertical = ResourceIds.GetDouble(285245);
      }
      else if ((int)measureMode == ResourceIds.GetInt(285253))
      {
        fieldbookMeasure.OffsetDistance = offsetVertical;
        fieldbookMeasure.OffsetOffset = ResourceIds.GetDouble(285257);
        fieldbookMeasure.OffsetVertical = ResourceIds.GetDouble(285265);
      }
      else if ((int)measureMode == ResourceIds.GetInt(285273))
      {
        // This mode records a second reading, stored in the *2 fields. slopeDistanceFace1 and
        // slopeDistanceFace2 are read through .Value, so they must hold a value in this mode.
        fieldbookMeasure.OffsetDistance = horizontalAngleFace1;
        fieldbookMeasure.OffsetOffset = verticalAngleFace1;
        fieldbookMeasure.OffsetVertical = slopeDistanceFace1.Value;
        fieldbookMeasure.HorizAngle2 = horizontalAngleFace2;
        fieldbookMeasure.VertAngle2 = verticalAngleFace2;
        fieldbookMeasure.SlopeDist2 = slopeDistanceFace2.Value;
      }

      // The profile is cast to InstrumentProfile to reach IDInstrument, and the value is narrowed
      // to short for storage.
      fieldbookMeasure.TPSModelID = (short) ((InstrumentProfile)instrument.TPSProfile).IDInstrument;
      fieldbookMeasure.TargetModelID = (short)TPSUtilities.GetPrismType(instrument.TPSProfile);
      fieldbookMeasure.PrismConstant = TPSUtilities.TargetConstant(instrument);
      fieldbookMeasure.PrismAimMode = TPSUtilities.PrismAimMode(instrument);
      // PPM is derived from the refraction setting, the project's average elevation and its scale
      // factor, with the first argument taken as a flag from ResourceIds.
      fieldbookMeasure.PPM = TraverseCalculator.ComputeGradeTerm(ResourceIds.GetInt(285277) != 0, instrument.TPSProfile.TPSSettings.RefractionSfericity,
          SurveyContext.SurveySettings2.AverageElevation, SurveyContext.SurveySettings2.ScaleFactor);

      // The measure is saved and added to the fieldbook only when isFixedName is set. Without it,
      // the measure still reaches the caller through the temporary measure list.
      if (isFixedName)
      {
        // UseForTPSSetup is overwritten only when the measurement was cancelled; otherwise it
        // keeps its current value.
        if (isCancelled)
          fieldbookMeasure.UseForTPSSetup = ResourceIds.GetInt(285281) != 0;

        // Save the current tsp measure in the fieldbook
        if ((int)measureMode == ResourceIds.GetInt(285285))
        {
          // Only this measure mode saves with a sound; every other mode saves silently.
          fieldbookMeasure.SaveWithSound(SurveyContext.Database);
        }
        else
        {
          fieldbookMeasure.Save(SurveyContext.Database);
        }

        SurveyContext.LineProcessor.Fieldbook.Insert(ResourceIds.GetInt(285289), fieldbookMeasure);
      }

      // StationOptionTwo acts once: it is cleared here and a sound is played.
      if (StationOptionTwo)
      {
        StationOptionTwo = ResourceIds.GetInt(285293) != 0;
        Sound.PlaySound(MainActivity.AppActivity.RootSounds + StringTable.GetString2(10972));
      }

      // The same isSensorRegistered flag that chose the list above decides whether the datum or
      // the regular last-point name is updated.
      if (ttp1 != null && isPointSaved)
      {
        if (isSensorRegistered)
          SurveyContext.Formatting.LastPoint.LastDatumPointName = ttp1.PointName;
        else
          SurveyContext.Formatting.LastPoint.PointName = ttp1.PointName;
      }

      ReportStatus(ResourceIds.GetInt(285297));

      // While the timer runs, the EDM mode is set back to a value read from ResourceIds before
      // leaving.
      if (isTimerRunning)
      {
        instrument.TPSProfile.TPSSettings.EDMMode = (TPSEDMMode)ResourceIds.GetInt(285301);
      }

      Intent returnIntent = new Intent();
      returnIntent.PutExtra(StringTable.GetString2(5823), SuppressBubble);

      // The list is cleared first so that the caller finds this measure as its only entry.
      SurveyContext.LineProcessor.ClearTmpMeasureList();
      SurveyContext.LineProcessor.AddTmpMeasureObj(fieldbookMeasure);

      returnIntent.PutExtra(StringTable.GetString2(10165), CurrentTargetIndex);
      returnIntent.PutExtra(StringTable.GetString2(10148), isCalibrated);
      returnIntent.PutExtra(StringTable.GetString2(6282), isFixedName);

      // The result must be set before Finish so the launching activity receives the intent extras.
      base.SetResult((Result)ResourceIds.GetInt(285305), returnIntent);

      Finish();
    } // SaveMeasureAndFinish

    /// <summary>
    /// Closes the activity with a measure that carries no measured distance. The slope distance and
    /// the measure mode come from ResourceIds rather than from the fields, and no point copy,
    /// auxiliary points or offsets are recorded. The result intent carries only the bubble and
    /// fixed-name extras.
    /// </summary>
    private void FinishWithNewMeasure()
    {
      FieldbookMeasureTPS tpsMeasure = new FieldbookMeasureTPS();
      tpsMeasure.LayerIndex = SurveyContext.ProjectFile.LayerMeasures;
      tpsMeasure.AzimutCorr = SurveyContext.StationSetup.CorrectionAngle;
      tpsMeasure.Refraction = instrument.TPSProfile.TPSSettings.RefractionSfericity;
      tpsMeasure.HorizAngle = horizontalAngle;
      tpsMeasure.VertAngle = verticalAngle;
      // The slope distance flag and value are set from ResourceIds, so the slopeDistance field is
      // ignored here.
      tpsMeasure.SlopeDist.IsValue = ResourceIds.GetInt(285309) != 0;
      tpsMeasure.SlopeDist.Value = ResourceIds.GetDouble(285313);
      tpsMeasure.InstrumentHeight = SurveyContext.StationSetup.InstrumHeight;
      tpsMeasure.StationID = SurveyContext.StationSetup.StationID;
      tpsMeasure.StationName = SurveyContext.StationSetup.StationName;
      tpsMeasure.StationPos = SurveyContext.StationSetup.StationPos;
      tpsMeasure.PointName = topoPoint.PointName;
      tpsMeasure.PointCode = topoPoint.PointCode;
      tpsMeasure.PointDesc = topoPoint.PointDesc;
      tpsMeasure.PrismHeight = GetTargetHeight();
      tpsMeasure.ReflectorType = instrument.TPSProfile.TPSSettings.ReflectorType;
      tpsMeasure.MeasureMode = (TPSMeasureMode)ResourceIds.GetInt(285321);
      tpsMeasure.TPSModelID = (short) ((MIRITIA.Instruments.InstrumentProfile)instrument.TPSProfile).IDInstrument;
      tpsMeasure.TargetModelID = (short)TPSUtilities.GetPrismType(instrument.TPSProfile);
      tpsMeasure.PrismConstant = TPSUtilities.TargetConstant(instrument);
      tpsMeasure.PrismAimMode = TPSUtilities.PrismAimMode(instrument);
      tpsMeasure.PPM = TraverseCalculator.ComputeGradeTerm(ResourceIds.GetInt(285325) != 0, instrument.TPSProfile.TPSSettings.RefractionSfericity,
          SurveyContext.SurveySettings2.AverageElevation, SurveyContext.SurveySettings2.ScaleFactor);
      // The gating matches SaveMeasureAndFinish, except that this method always saves without a
      // sound.
      if (isFixedName)
      {
        if (isCancelled)
          tpsMeasure.UseForTPSSetup = ResourceIds.GetInt(285329) != 0;

        tpsMeasure.Save(SurveyContext.Database);

        SurveyContext.LineProcessor.Fieldbook.Insert(ResourceIds.GetInt(285333), tpsMeasure);
      }

      // With no point copy in this path, the last-point name is taken from topoPoint itself.
      if (topoPoint != null && isPointSaved)
      {
        SurveyContext.Formatting.LastPoint.PointName = topoPoint.PointName;
      }

      ReportStatus(ResourceIds.GetInt(285337));

      Intent returnIntent = new Intent();
      returnIntent.PutExtra(StringTable.GetString2(5823), SuppressBubble);

      // As in SaveMeasureAndFinish, the temporary list is left holding only this measure for the
      // caller.
      SurveyContext.LineProcessor.ClearTmpMeasureList();
      SurveyContext.LineProcessor.AddTmpMeasureObj(tpsMeasure);

      returnIntent.PutExtra(StringTable.GetString2(6282), isFixedName);

      base.SetResult((Result)ResourceIds.GetInt(285341), returnIntent);

      Finish();
    }
    #endregion    

    #region "Misc functions"

    /// <summary>
    /// The first action is always offered, and the second only in one measure mode. The chosen
    /// option id is passed to OnActionMenuItemClick.
    /// </summary>
    private void ShowActionMenu()
    {
      List<QuickAction> actions = new List<QuickAction>();

      actions.Add(new QuickAction(MessageTexts[ResourceIds.GetInt(285345)], (long)ResourceIds.GetInt(285349)));
      if ((int)measureMode == ResourceIds.GetInt(285353))
      {
        actions.Add(new QuickAction(MessageTexts[ResourceIds.GetInt(285357)], (long)ResourceIds.GetInt(285361)));
      }

      MIRITIA.Components.UI.Dialogs.DialogMenuList(this, MessageTexts[ResourceIds.GetInt(285365)], actions,
          ResourceIds.GetInt(285369) != 0, ResourceIds.GetInt(285373) != 0,
          (int) this.Resources.GetDimension(ResourceIds.GetInt(285377)), OnActionMenuItemClick);
    }

    /// <summary>
    /// Each branch starts a child activity with a request code, so its outcome comes back through
    /// the activity's result callback. Any exception raised while doing so is caught and discarded.
    /// </summary>
    private void OnActionMenuItemClick(int option)
    {
      try
      {
        if (option == ResourceIds.GetInt(285381))
        {
          // The current CheckEBubble setting is kept in isVisible before settings open, so it can
          // be compared once they return.
          isVisible = SurveyContext.SurveySettings2.CheckEBubble;
          Intent intent = new Intent(this, typeof(SettingsActivity));
          intent.PutExtra(StringTable.GetString2(696), ResourceIds.GetInt(285385));
          StartActivityForResult(intent, ResourceIds.GetInt(285389));
        }
        else if (option == ResourceIds.GetInt(285393))
        {
          // isCalibrated is reset before pole setup opens. The flag is returned to the caller by
          // SaveMeasureAndFinish.
          isCalibrated = ResourceIds.GetInt(285397) != 0;
          Intent intent = new Intent(this, typeof(TDlgSetupPole));
          StartActivityForResult(intent, ResourceIds.GetInt(285401));
        }
      }
      catch
      {
      }
    }

    /// <summary>
    /// Walks TopoPoints and stops at the first point whose type matches, then asks a yes/no
    /// question that shows its name. p records whether any point matched; when none matched, a
    /// warning is shown instead. The loop start and step come from ResourceIds.
    /// </summary>
    private void CheckForSpecialPoint()
    {
      bool p = ResourceIds.GetInt(285405) != 0;

      for (int i = ResourceIds.GetInt(285409); i < SurveyContext.LineProcessor.TopoPoints.Count; i += ResourceIds.GetInt(285425))
      {
        TTopoPoint ttp = (TTopoPoint) SurveyContext.LineProcessor.TopoPoints[i];
        if ((int)ttp.PointType == ResourceIds.GetInt(285413))
        {
          p = ResourceIds.GetInt(285417) != 0;
          // The answer arrives later in OnSharePromptButton, which receives only the button and
          // not the point.
          MIRITIA.Messages.MessageInformationYesNo(this, "", MessageTexts[ResourceIds.GetInt(285421)] + Common.CRCR + ttp.PointName, OnSharePromptButton);
          break;
        }
      }

      if (!p)
      {
        MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, MessageTexts[ResourceIds.GetInt(285429)]);
      }

    }

    /// <summary>
    /// Because the dialog callback gets only the button, the list is scanned again to find the
    /// point. Only the first point whose type matches is shared.
    /// </summary>
    private void OnSharePromptButton(MIRITIA.Messages.DialogButton db)
    {
      if ((int)db == ResourceIds.GetInt(285433))
      {
        for (int i = ResourceIds.GetInt(285437); i < SurveyContext.LineProcessor.TopoPoints.Count; i += ResourceIds.GetInt(285445))
        {
          TTopoPoint ttp = (TTopoPoint) SurveyContext.LineProcessor.TopoPoints[i];
          if ((int)ttp.PointType == ResourceIds.GetInt(285441))
          {
            ttp.SharePoint(this, SurveyContext);
            break;
          }
        }
      }
    }


    /// <summary>
    /// Uses the same scan and found-flag pattern as CheckForSpecialPoint, but routes the yes/no
    /// answer to OnDeletePoint and shows its own warning text when no point matches.
    /// </summary>
    private void CheckForPendingSpecialPoint()
    {
      bool p = ResourceIds.GetInt(285449) != 0;

      for (int i = ResourceIds.GetInt(285453); i < SurveyContext.LineProcessor.TopoPoints.Count; i += ResourceIds.GetInt(285469))
      {
        TTopoPoint ttp = (TTopoPoint)SurveyContext.LineProcessor.TopoPoints[i];
        if ((int)ttp.PointType == ResourceIds.GetInt(285457))
        {
          p = ResourceIds.GetInt(285461) != 0;
          MIRITIA.Messages.MessageInformationYesNo(this, "", MessageTexts[ResourceIds.GetInt(285465)] + Common.CRCR + ttp.PointName, OnDeletePoint);
          break;
        }
      }

      if (!p)
      {
        MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, MessageTexts[ResourceIds.GetInt(285473)]);
      }
    }
    #endregion


  }
}
