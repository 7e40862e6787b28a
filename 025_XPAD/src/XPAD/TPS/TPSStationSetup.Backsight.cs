/*
 * Reads the backsight entered on the backsight tab through
 * BackSight1PointFragment.CheckBSPointData and turns it into either a preset horizontal direction
 * or a correction angle, depending on the chosen horizontal-angle mode. The result is then either
 * sent to a TPSSurveyPos activity for a measurement or written straight into
 * StationContext.TpsConfig. SetBacksightAngle and ApplyFieldbookBacksight store the setup, rebuild
 * ReportLines as a summary and return to page 1. StationContext.TpsConfig, ReportLines and
 * currentMeasure are shared across these handlers, and RunMeasureOrConfirm chooses whether a
 * measured point needs a tolerance check before the confirm callback.
 */
using Android.App;
using Android.OS;
using Android.Support.V4.View;
using Android.Widget;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments.TPS;
using XPAD.Survey;
using MIRITIA.Components.UI;
using Android.Runtime;
using Android.Content.PM;
using Android.Content;
using XPAD.Document;
using MIRITIA.Core;
using MIRITIA.Components;
using static MIRITIA.Messages;
using MIRITIA;
using Surveying;

namespace XPAD.TPS
{
    public partial class TPSStationSetup : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
    {

        #region Events handling

        /// <summary>
        /// Prepares the backsight direction for the current mode, then opens TPSSurveyPos with
        /// request code TPSSurveyPos; the result comes back through the activity's result callback.
        /// </summary>
        private void LaunchSurveyPos()
        {
            double measuredBSDir;
            TTopoPoint bsPoint;
            bool existPoint;
            // Nothing happens unless the backsight data passes this check, which also supplies the
            // measured direction, the backsight point and whether that point exists.
            if (BackSight1PointFragment.CheckBSPointData(
                StationContext.TpsConfig.StationName, StationContext.TpsConfig.StationPos,
                out bsPoint, out measuredBSDir, out existPoint))
            {
                XDouble presetBSDir = new XDouble();
                // Each mode either passes a preset direction to the survey activity, with IsValue
                // true, or stores a correction angle in TpsConfig, but never both.
                switch (BackSight1PointFragment.GetSetHorizontalAngleMode)
                {
                    case TPSSetHorizontalAngleMode.ExistingBSCorrection:
                        // Here no preset is sent, and the measured direction itself is kept as the
                        // correction angle.
                        presetBSDir.Value = double.MaxValue;
                        presetBSDir.IsValue = false;
                        StationContext.TpsConfig.CorrectionAngle = measuredBSDir;
                        break;
                    case TPSSetHorizontalAngleMode.TPS_BS:
                        // The measured direction becomes the preset. CorrectionAngle is set to
                        // double.MaxValue, and ApplyFieldbookBacksight later keeps that stored
                        // value in every mode except THASetZero.
                        presetBSDir.Value = measuredBSDir;
                        presetBSDir.IsValue = true;
                        StationContext.TpsConfig.CorrectionAngle = double.MaxValue;
                        break;
                    default:
                        presetBSDir.Value = double.MaxValue;
                        presetBSDir.IsValue = false;
                        // Correction is the measured direction minus the instrument's current
                        // horizontal angle, for example 45 - 30 = 15.
                        StationContext.TpsConfig.CorrectionAngle = measuredBSDir - Instrument.CurrentHA.Value;
                        break;
                }

                Intent intent = new Intent(this, typeof(TPSSurveyPos));
                // The two branches differ only in the first two extras: a flag, and a name that is
                // taken from NextPointNameFromList5 or from the SameKoord label.
                if (existPoint)
                {
                    intent.PutExtra(TMSParameters.cc4a467fbbc7d110af36e04b641d4c8f8, true)
                        .PutExtra(TMSParameters.c881b7d6b04824f89c9c4f1cee2b672de, StationContext.NextPointNameFromList5())
                        .PutExtra(TMSParameters.c2dd3394a0ab74e3ca8b281c8b07dc4f1, false)
                        .PutExtra(TMSParameters.cbf54f5a9ad6281d9728977e035d7ce8b, false)
                        .PutExtra(TMSParameters.c7cede186c482c90fac7bdc4b3149a34f, false);
                }
                else
                {
                    intent.PutExtra(TMSParameters.cc4a467fbbc7d110af36e04b641d4c8f8, false)
                        .PutExtra(TMSParameters.c881b7d6b04824f89c9c4f1cee2b672de, Labels[(int)eTPSTool.SameKoord])
                        .PutExtra(TMSParameters.c2dd3394a0ab74e3ca8b281c8b07dc4f1, false)
                        .PutExtra(TMSParameters.cbf54f5a9ad6281d9728977e035d7ce8b, false)
                        .PutExtra(TMSParameters.c7cede186c482c90fac7bdc4b3149a34f, false);
                }

                // These extras are sent in both cases and carry the preset's flag and value taken
                // from presetBSDir.
                intent.PutExtra(TMSParameters.c054b1b6d73ebfd541601d518a5d07983, DisplayOnly)
                    .PutExtra(TMSParameters.ca92b0c41059fb1315eb5e86891d1bad8, Labels[(int)TMSStakeoutOptions.FirstLeft])
                    .PutExtra(TMSParameters.c9c974c7f341d60caaa7461b334d4d7a4, false)
                    .PutExtra(TMSParameters.c41129961547ea8301b8850017ef1c9cd, presetBSDir.IsValue)
                    .PutExtra(TMSParameters.c692412e3cd27e9b78e28f8ca2c13063b, presetBSDir.Value)
                    .PutExtra(TMSParameters.cbc55dd7b865e1ffe7a665a70bbf2f0ce, false);

                backsightName = AppState.Formatting.c928e5d5c59f5460837ac9fd8efff14fd.cfd2fcbce98d253b7fcaeee4b6b0770b0;
                StartActivityForResult(intent, (int)tpsActivity.TPSSurveyPos);
            }
        }

        /// <summary>
        /// Records the backsight setup without a measured backsight point. In the first two modes
        /// the tpsToBSDist argument is overwritten, so only the default mode uses the caller's
        /// value.
        /// </summary>
        private void SetBacksightAngle(double tpsToBSDist)
        {
            double measuredBSDir;
            TTopoPoint bsPoint;
            bool existPoint;
            if (BackSight1PointFragment.CheckBSPointData(
                StationContext.TpsConfig.StationName, StationContext.TpsConfig.StationPos,
                out bsPoint, out measuredBSDir, out existPoint))
            {
                double distBS_Station;
                // Each mode fills the two values that BuildBacksightCheckList adds together.
                switch (BackSight1PointFragment.GetSetHorizontalAngleMode)
                {
                    case TPSSetHorizontalAngleMode.ExistingBSCorrection:
                        tpsToBSDist = double.MaxValue;
                        distBS_Station = measuredBSDir;
                        break;
                    case TPSSetHorizontalAngleMode.TPS_BS:
                        tpsToBSDist = measuredBSDir;
                        distBS_Station = double.MaxValue;
                        break;
                    default:
                        // For example, a measured direction of 80 and a tpsToBSDist of 20 give 60
                        // here.
                        distBS_Station = measuredBSDir - tpsToBSDist;
                        break;
                }

                // save tps setup data
                StationContext.TpsConfig.BSDirection = measuredBSDir;
                // The value chosen by the switch replaces any correction angle stored by an
                // earlier launch.
                StationContext.TpsConfig.CorrectionAngle = distBS_Station;
                // This path stores an empty backsight name and the ID from Constant, because no
                // point was measured.
                StationContext.TpsConfig.BSPointName = string.Empty;
                StationContext.TpsConfig.BSPointID = Constant.cc8323194388b993f793c27f99490ac5d;
                // The summary is built after TpsConfig is updated, because it reads BSDirection
                // back from it.
                BuildBacksightCheckList(tpsToBSDist, distBS_Station);
                RestorePage(1);
            }
        }

        /// <summary>
        /// Rebuilds ReportLines from scratch: a setup header, the station name, the instrument
        /// height, a blank row, then a direction header and the set angle.
        /// </summary>
        private void BuildBacksightCheckList(double tpsToBSDist, double distBS_Station)
        {
            // show summary report
            ReportLines.Clear();
            ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.ParameoTPSSetupData], true, ""));
            ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.StationPoint], false, StationContext.TpsConfig.StationName));
            ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.InstrumentHeight], false, AppState.Formatting.FormatHeight(StationContext.TpsConfig.InstrumHeight)));
            ReportLines.Add(new ConfigEntry());
            ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.BsDirSetup], true, ""));
            // In the default mode the two values add back up to the measured direction, so with 80
            // and 20 the result is 80 - (60 + 20) = 0.
            double bsdir = Maths.AdjustAngle((StationContext.TpsConfig.BSDirection - (distBS_Station + tpsToBSDist)), AngleType.atDegree);
            // A result above 360 is reduced by one turn, so 365 is shown as 5.
            if (bsdir>360)
            {
                bsdir -= 360;
            }

            ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.rptSetAngle], false, AppState.Formatting.FormatAngle(bsdir)));
        }

        /// <summary>
        /// Works like LaunchSurveyPos, but it sends the backsight point's own name and leaves out a
        /// few of the extras.
        /// </summary>
        private void LaunchPointMeasure()
        {
            // Clears any earlier measure, so only a measure set by ApplyFieldbookBacksight is held
            // afterwards.
            currentMeasure = null;

            double measuredBSDir;
            TTopoPoint bsPoint;
            bool existPoint;
            if (BackSight1PointFragment.CheckBSPointData(
                StationContext.TpsConfig.StationName, StationContext.TpsConfig.StationPos,
                out bsPoint, out measuredBSDir, out existPoint))
            {
                XDouble presetBSDir = new XDouble();
                switch (BackSight1PointFragment.GetSetHorizontalAngleMode)
                {
                    case TPSSetHorizontalAngleMode.ExistingBSCorrection:
                        presetBSDir.Value = double.MaxValue;
                        presetBSDir.IsValue = false;
                        StationContext.TpsConfig.CorrectionAngle = measuredBSDir;
                        break;
                    case TPSSetHorizontalAngleMode.TPS_BS:
                        presetBSDir.Value = measuredBSDir;
                        presetBSDir.IsValue = true;
                        StationContext.TpsConfig.CorrectionAngle = double.MaxValue;
                        break;
                    default:
                        presetBSDir.Value = double.MaxValue;
                        presetBSDir.IsValue = false;
                        StationContext.TpsConfig.CorrectionAngle = measuredBSDir - Instrument.CurrentHA.Value;
                        break;
                }

                Intent intent = new Intent(this, typeof(TPSSurveyPos));
                // Unlike LaunchSurveyPos, this always sets the first flag extra to true and passes
                // bsPoint.PointName.
                intent.PutExtra(TMSParameters.c054b1b6d73ebfd541601d518a5d07983, DisplayOnly)
                    .PutExtra(TMSParameters.ca92b0c41059fb1315eb5e86891d1bad8, Labels[(int)TMSStakeoutOptions.FirstLeft])
                    .PutExtra(TMSParameters.cc4a467fbbc7d110af36e04b641d4c8f8, true)
                    .PutExtra(TMSParameters.c881b7d6b04824f89c9c4f1cee2b672de, bsPoint.PointName)
                    .PutExtra(TMSParameters.cbf54f5a9ad6281d9728977e035d7ce8b, false)
                    .PutExtra(TMSParameters.c7cede186c482c90fac7bdc4b3149a34f, false)
                    .PutExtra(TMSParameters.c41129961547ea8301b8850017ef1c9cd, presetBSDir.IsValue)
                    .PutExtra(TMSParameters.c692412e3cd27e9b78e28f8ca2c13063b, presetBSDir.Value)
                    .PutExtra(TMSParameters.cbc55dd7b865e1ffe7a665a70bbf2f0ce, false);

                StartActivityForResult(intent, (int)tpsActivity.TPSSurveyPos);
            }
        }



        /// <summary>
        /// Marks the measurement as a backsight used for TPS setup, keeps it in currentMeasure,
        /// then stores the setup from the backsight data.
        /// </summary>
        private void ApplyFieldbookBacksight(FieldbookMeasureTPS newPointMeasured)
        {
            // These fields are set before the check below, so they stay set even when the check
            // fails. PointID takes the BSPointID that was stored before this call.
            newPointMeasured.PointID = StationContext.TpsConfig.BSPointID;
            newPointMeasured.Backsight = true;
            newPointMeasured.UseForTPSSetup = true;
            currentMeasure = newPointMeasured;

            double measuredBSDir;
            TTopoPoint bsPoint;
            bool existPoint;
            if (BackSight1PointFragment.CheckBSPointData(
                StationContext.TpsConfig.StationName, StationContext.TpsConfig.StationPos,
                out bsPoint, out measuredBSDir, out existPoint))
            {
                double sdm;

                // set the setup values with the measured values
                if (BackSight1PointFragment.GetSetHorizontalAngleMode == TPSSetHorizontalAngleMode.THASetZero)
                {
                    // With THASetZero the correction is the measured direction minus the measured
                    // horizontal angle, for example 120 - 0.5 = 119.5.
                    sdm = measuredBSDir - newPointMeasured.HorizAngle;
                }
                else
                {
                    // Any other mode keeps the correction stored by LaunchSurveyPos or
                    // LaunchPointMeasure.
                    sdm = StationContext.TpsConfig.CorrectionAngle;
                }

                StationContext.TpsConfig.BSDirection = measuredBSDir;
                StationContext.TpsConfig.CorrectionAngle = sdm;
                StationContext.TpsConfig.BSPointName = bsPoint.PointName;
                // The point's DataFlags are stored as the backsight ID.
                StationContext.TpsConfig.BSPointID = bsPoint.DataFlags;
                BuildFieldbookCheckList(newPointMeasured, bsPoint);
                RestorePage(1);
            }
        }

        /// <summary>
        /// Like BuildBacksightCheckList, but it also lists the backsight name, the prism height
        /// and, when they apply, the distance and height difference.
        /// </summary>
        private void BuildFieldbookCheckList(FieldbookMeasureTPS newPointMeasured, TTopoPoint bsPoint)
        {
            ReportLines.Clear();
            ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.ParameoTPSSetupData], true, ""));
            ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.StationPoint], false, StationContext.TpsConfig.StationName));
            ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.InstrumentHeight], false, AppState.Formatting.FormatHeight(StationContext.TpsConfig.InstrumHeight)));
            ReportLines.Add(new ConfigEntry());
            ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.rptBacksight], false, StationContext.TpsConfig.BSPointName));
            ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.rptPrismHeight], false, AppState.Formatting.FormatHeight(newPointMeasured.PrismHeight)));
            ReportLines.Add(new ConfigEntry());
            ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.BsDirSetup], true, ""));
            // The direction is computed from the stored backsight direction minus the measured
            // horizontal angle plus its azimuth correction, and is then reduced the same way as
            // above.
            double bsdir = Maths.AdjustAngle((StationContext.TpsConfig.BSDirection - (newPointMeasured.HorizAngle + newPointMeasured.AzimutCorr)), AngleType.atDegree);
            if (bsdir > 360)
            {
                bsdir -= 360;
            }

            ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.rptSetAngle], false, AppState.Formatting.FormatAngle(bsdir)));
            // The distance row is left out for tpsHAVA measurements.
            if (newPointMeasured.MeasureMode != TPSMeasureMode.tpsHAVA)
            {
                ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.rptDistBsStat], false, AppState.Formatting.FormatName(Maths.Distance2D(bsPoint.PointPosition, newPointMeasured.PointPos))));
            }
            // The height difference is shown only when both heights are valid, for example 102.5 -
            // 100.0 = 2.5.
            if (bsPoint.PointPosition.Z.IsValue && newPointMeasured.PointPos.Z.IsValue)
            {
                ReportLines.Add(new ConfigEntry(Labels[(int)TMSTitles.rptHeightDiffBsStat], false, AppState.Formatting.FormatHeight(bsPoint.PointPosition.Z.Value - newPointMeasured.PointPos.Z.Value)));
            }
        }


        /// <summary>
        /// Sends a measured point either through CheckStationTolerance or straight to onConfirm as
        /// if Yes had been chosen.
        /// </summary>
        private void RunMeasureOrConfirm(FieldbookMeasureTPS newPointMeasured, MessageWithParaProc onConfirm)
        {
            // check if a point is inputted in the search tab and in the backsight tab
            TTopoPoint pointStation = PositionFragment.topoPointPanel.PointSelected;
            TTopoPoint pointBS = BackSight1PointFragment.BsPointInput.PointSelected;
            // The tolerance check needs both a selected station point and a selected backsight
            // point, and it is skipped for tpsHAVA measurements.
            if (pointStation != null && pointBS != null && newPointMeasured.MeasureMode != TPSMeasureMode.tpsHAVA)
            {
                // set the TPS at the selected point
                CheckStationTolerance(newPointMeasured, pointStation, pointBS, onConfirm);
            }
            else
            {
                // set the TPS with the selected BS
                onConfirm(DialogButton.Yes, newPointMeasured);
            }
        }

        #endregion
    }
}
