/*
 * Applies a free-station or orientation solution to the station setup. It computes the solution,
 * recomputes each measure's coordinates from it and reports the east, north and elevation deltas.
 * With a physical instrument it also writes the used measures to the fieldbook and tries to set
 * the instrument's horizontal angle. StationPoint and AzimuthCorrection are shared state: they are
 * zeroed first, read back after ApplyFreeStation or ComputeOrientation runs, and copied into each
 * measure. The result is false when the computation fails, or when a physical instrument with
 * AdjustAngle refuses the new angle.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.View;
using Android.Widget;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using System;
using System.Linq;
using System.Threading;
using Surveying;
using XPAD.Document;
using XPAD.Instruments;

namespace XPAD.TPS
{
  public partial class TPSStationSetup : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
  {
    #region Method : ApplyFreeStationResult

    /// <summary>
    /// pPhysicalTPS turns on fieldbook writing and instrument angle setting; pShowMessage turns off
    /// every fragment message and the final Update.
    /// </summary>
    internal bool ApplyFreeStationResult(bool pPhysicalTPS, bool pShowMessage = true)
    {
      bool FResult = false;
      // Starting from a zero station and correction keeps values from an earlier run out of this
      // one.
      StationPoint.X = 0;
      StationPoint.Y = 0;
      StationPoint.Z.IsValue = false;
      StationPoint.Z.Value = 0;
      AzimuthCorrection = 0;
      FieldbookMeasureTPS FItem;
      bool FIsOk;
      if (SetupMode == TPSSetupMode.tpsStandPoint)
      {
        // Standpoint mode solves the position; other modes only compute orientation. Each flag is
        // a resource integer, where nonzero means true.
        FIsOk = ApplyFreeStation(ResourceIds.GetInt(287953) != 0);
      }
      else
      {
        FIsOk = ComputeOrientation(ResourceIds.GetInt(287957) != 0);
      }
      if (FIsOk)
      {
        if (SetupMode == TPSSetupMode.tpsStandPoint)
        {
          // The secondary adjustment opened here is closed after the loop under the same mode
          // check, so the two calls always pair.
          TraverseCalculator.StartSecondaryAdjustment(FromPoint.X, FromPoint.Y, FromPoint.Z.Value, ToPoint.X, ToPoint.Y, ToPoint.Z.Value, Tolerance);
        }
        for (int i = 0; i < Measures.Count; i = i + 1)
        {
          FItem = Measures[i];
          // Only measures flagged for horizontal use take the solution; the rest are marked as
          // errors.
          if (FItem.FreeStationUseH)
          {
            FItem.StationPos.X = StationPoint.X;
            FItem.StationPos.Y = StationPoint.Y;
            FItem.StationPos.Z = StationPoint.Z;
            FItem.AzimutCorr = AzimuthCorrection;
            MIRITIA.Core.XYZPoint FOldP1 = FItem.PointAux1;
            FItem.PointAux1.Reset();
            FItem.PointAux2.Reset();
            bool FBack;
            // A HAVA measure has no distance, so it becomes HAVAD for the duration of
            // CalcCoordinate and is switched back afterwards.
            if (FItem.MeasureMode == TPSMeasureMode.tpsHAVA)
            {
              FBack = true;
              FItem.MeasureMode = TPSMeasureMode.tpsHAVAD;
              double FDist = MIRITIA.Core.Maths.Distance2D(StationPoint.X, StationPoint.Y, FOldP1.X, FOldP1.Y);
              FItem.SlopeDist.IsValue = true;
              // The horizontal distance is divided by sin(VertAngle). For a distance of 50 and
              // VertAngle π/2 the divisor is 1, giving 50; for π/3 it is about 0.866, giving about
              // 57.74.
              FItem.SlopeDist.Value = FDist / Math.Cos(Math.PI / 2 - FItem.VertAngle);
            }
            else
            {
              FBack = false;
            }
            // A failed calculation only sets FreeStationError, and the loop goes on to the next
            // measure.
            if (FItem.CalcCoordinate(StationContext.SurveyConfig.AverageElevation, StationContext.SurveyConfig.ScaleFactor))
            {
              FItem.FreeStationError = false;
            }
            else
            {
              FItem.FreeStationError = true;
            }
            FItem.PointAux1 = FOldP1;
            if (FBack)
            {
              FItem.MeasureMode = TPSMeasureMode.tpsHAVA;
              FItem.SlopeDist.IsValue = false;
              FItem.SlopeDist.Value = 0;
            }
            if (pPhysicalTPS)
            {
              //--- update horizontal angle and azimut corrections
              if (AdjustAngle)
              {
                // The correction is folded into the stored angle and AzimutCorr is zeroed, so the
                // correction is held only in the angle.
                FItem.HorizAngle = MIRITIA.Core.Maths.AdjustAngle(FItem.HorizAngle + AzimuthCorrection, MIRITIA.Core.AngleType.atDegree);
                FItem.AzimutCorr = 0;
              }
              FItem.PointAux1.Reset();
              FItem.UseForTPSSetup = true;
              FItem.Save(StationContext.Document);
              // Inserting at index 0 leaves the saved measures in the fieldbook in the reverse of
              // their order in Measures.
              StationContext.Survey.Fieldbook.Insert(0, FItem);
            }
          }
          else
          {
            FItem.FreeStationError = true;
          }
        }
        if (SetupMode == TPSSetupMode.tpsStandPoint)
        {
          TraverseCalculator.ResetSecondaryAdjustment();
        }
        FResult = true;
      }
      if (FResult)
      {
        string[] FMessage = new string[9];
        FMessage[0] = Labels[0];
        FMessage[1] = StringTable.GetString2(435);
        FMessage[2] = StationContext.Formatting.CoordinateOptions.EastName;
        FMessage[3] = StringTable.GetString2(435);
        // Each delta uses the configured decimals plus a resource-defined extra count, and every
        // part is joined with the same separator string.
        FMessage[4] = MIRITIA.Core.Maths.DistanceToString(EastDelta.Value, StationContext.Formatting.DistanceUnits2.DistanceFormat, StationContext.Formatting.Precision.DistanceDecimals + ResourceIds.GetInt(288085), ResourceIds.GetInt(288089) != 0);
        FMessage[5] = StringTable.GetString2(435);
        FMessage[6] = StationContext.Formatting.CoordinateOptions.NorthName;
        FMessage[7] = StringTable.GetString2(435);
        FMessage[8] = MIRITIA.Core.Maths.DistanceToString(NorthDelta.Value, StationContext.Formatting.DistanceUnits2.DistanceFormat, StationContext.Formatting.Precision.DistanceDecimals + ResourceIds.GetInt(288109), ResourceIds.GetInt(288113) != 0);
        string FResultMessage = string.Concat(FMessage);
        if (ElevDelta.IsValue)
        {
          string[] FM2 = new string[5];
          FM2[0] = FResultMessage;
          FM2[1] = StringTable.GetString2(435);
          FM2[2] = StationContext.Formatting.CoordinateOptions.ElevName;
          FM2[3] = StringTable.GetString2(435);
          FM2[4] = MIRITIA.Core.Maths.DistanceToString(ElevDelta.Value, StationContext.Formatting.DistanceUnits2.DistanceFormat, StationContext.Formatting.Precision.ElevDecimals + ResourceIds.GetInt(288141), ResourceIds.GetInt(288145) != 0);
          FResultMessage = string.Concat(FM2);
        }
        else
        {
          // Without an elevation delta, the elevation name is followed by a fixed string in place
          // of a number.
          FResultMessage = string.Concat(FResultMessage, StringTable.GetString2(435), StationContext.Formatting.CoordinateOptions.ElevName, StringTable.GetString2(10292));
        }
        if(pShowMessage)
        {
          FreeStationFragment.OKResultMessage(Labels[1], FResultMessage);
        }
        if (pPhysicalTPS && AdjustAngle)
        {
          bool FOk = true;
          // The return value now reports whether the instrument accepted the angle, even though
          // the success message may already have been shown.
          FResult = false;
          string FErrorMsg = string.Empty;
          if (Instrument.CurrentLockStatus == MIRITIA.Instruments.TPS.TPSLockStatus.LockedIn)
          {
            bool FR = Instrument.UnlockTarget();
          }
          // Up to six attempts are made. A success breaks out before the sleep, and each failure
          // waits one second, so the worst case blocks the calling thread for about six seconds.
          for(int FCont = 0; FCont < 6; FCont= FCont + 1)
          {
            FOk = true;
            double FHA, FVA;
            MIRITIA.Core.XDouble FSD;
            // A manual profile takes the current horizontal angle instead of reading data from the
            // instrument.
            if (Instrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_MANUAL)
            {
              MIRITIA.Core.XDouble FHAXD = Instrument.CurrentHA;
              FHA = FHAXD.Value;
              FOk = true;
            }
            else
            {
              if (!Instrument.ReadTPSData(true, false, out FHA, out FVA, out FSD))
              {
                FOk = false;
              }
            }
            if (FOk)
            {
              if (Instrument.SetHorizontalAngle(FHA + AzimuthCorrection))
              {
                AzimuthCorrection = 0;
                FResult = true;
                break;
              }
              else
              {
                // FCont counts from 0, so the first attempt is reported as 0.
                FErrorMsg = string.Concat(FErrorMsg, MIRITIA.Core.Common.CR, StringTable.GetString2(61088) + FCont.ToString() + StringTable.GetString2(2681));
              }
            }
            else
            {
              FErrorMsg = string.Concat(FErrorMsg, MIRITIA.Core.Common.CR, StringTable.GetString2(61139));
            }
            Thread.Sleep(1000);
          }
          if (!FResult)
          {
            MIRITIA.Messages.MessageError(this, string.Concat(Labels[2], MIRITIA.Core.Common.CRCR, FErrorMsg));
          }
        }
      }
      else
      {
        // On failure every measure is flagged, including those that were not marked for use.
        for (int i = 0; i < Measures.Count; i = i + 1)
        {
          FItem = Measures[i];
          FItem.FreeStationError = true;
        }
        if(pShowMessage)
        {
          if (Measures.Count == 0)
          {
            FreeStationFragment.EmptyListMessage();
          }
          else
          {
            FreeStationFragment.NoResultMessage();
          }
        }
      }
      if(pShowMessage)
      {
        // The fragment is refreshed only when messages are enabled.
        FreeStationFragment.Update();
      }
      return FResult;
    }
    #endregion
  }
}
