/*
 * Computes and reports the orientation of a total-station setup, and can instead take a station
 * setup already stored on the instrument. CalculateOrientation goes through the pending measures
 * flagged for horizontal use and looks up each point's coordinates. It averages the
 * station-to-point azimuth minus the measured horizontal angle into AngleSum and puts the spread
 * in AuxValue. ShowOrientationResult checks that spread against the survey tolerance; once the
 * user accepts, BuildSummary fills ReportLines from the same shared fields and page 1 is restored.
 * ConfirmStartSetup starts a WaitingDialogTask that runs ReadInstrumentSetup and passes its result
 * to OnReadSetupCompleted.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using static MIRITIA.Messages;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Collaborative;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Dialogs;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using XPAD.Survey;
using Math = System.Math;
using Object = Java.Lang.Object;
using XPAD.Document;
using Surveying;

namespace XPAD.TPS
{
    #region Station Setup

    public partial class TPSStationSetup : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
    {

        #region Operations

        /// <summary>
        /// Returns true only when at least one measure contributed. AngleSum and AuxValue are reset
        /// first, and AuxValue.IsValue is set only on success, so a failed call leaves no mean or
        /// spread behind.
        /// </summary>
        private bool CalculateOrientation()
        {
            AngleSum = 0;
            AuxValue.Reset();
            int n = 0;
            double delta;
            TTopoPoint auxPoint;
            FieldbookMeasureTPS fbm;
            List<double> LDelta = new List<double>();
            for (int i = 0; i < pendingMeasures.Count; i++)
            {
                fbm = pendingMeasures[i];
                // A measure that is not flagged, or whose point is not found among the survey
                // points, gets PointAux1 reset, so coordinates from an earlier call cannot linger
                // on it.
                if (fbm.FreeStationUseH == true)
                {
                    // Find Point from DBPoints and from LastPoints
                    if (StationContext.Survey.FindPointByName(fbm.PointName, true, true, out auxPoint))
                    {
                        fbm.PointAux1 = auxPoint.PointPosition;
                        // Azimuth from the station to the known point minus the measured
                        // horizontal angle gives this sighting's orientation correction.
                        delta = Maths.SegmentAzimut(StationContext.TpsConfig.StationPos.X, StationContext.TpsConfig.StationPos.Y, fbm.PointAux1.X, fbm.PointAux1.Y) - fbm.HorizAngle;
                        // Adjust angle to the interval 0 , 360
                        delta = Maths.AdjustAngle(delta, AngleType.atDegree);
                        // Adjust angle to the interval -200 , 200
                        if (delta > 200.0)
                        {
                            // Values above 200 are folded down by 400, so corrections just either
                            // side of zero stay close together in the mean. For example, an
                            // adjusted 398 becomes -2, which averages with a 1 to -0.5 rather than
                            // 199.5.
                            delta = delta - 400.0;
                        }
                        // n counts only the measures that contributed. LDelta keeps each folded
                        // delta so the spread can be computed afterwards.
                        n = n + 1;
                        AngleSum = AngleSum + delta;
                        LDelta.Add(delta);
                    }
                    else
                    {
                        fbm.PointAux1.Reset();
                    }
                }
                else
                {
                    fbm.PointAux1.Reset();
                }
            }

            if (n > 0)
            {
                // Plain mean of the folded deltas; for example, -50 and -48 give AngleSum -49.
                AngleSum = AngleSum / n;
                // Spread of the individual deltas around their mean, later compared with the
                // tolerance and shown in the summary.
                AuxValue.Value = Maths.CalcStandardDeviation(LDelta);
                AuxValue.IsValue = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        private void ShowOrientationResult()
        {
            string displayMessage;

            if (CalculateOrientation())
            {
                // A spread beyond TPSHATolerance asks a yes/no question that shows both the spread
                // and the tolerance. A spread within tolerance calls the same handler directly
                // with Yes, so both paths finish in OnOrientationConfirmed.
                if (Math.Abs(AuxValue.Value) > StationContext.SurveyConfig.TPSHATolerance)
                {
                    displayMessage = Labels[1] + Common.CR + Common.CR +
                        StationContext.LineStore.FormatAngle(AuxValue.Value) + StringTable.GetString2(2669) +
                        StationContext.LineStore.FormatAngle(StationContext.SurveyConfig.TPSHATolerance) + StringTable.GetString2(2681);

                    MessageInformationYesNo(this, AppBar.Title, displayMessage, OnOrientationConfirmed);
                }
                else
                {
                    OnOrientationConfirmed(DialogButton.Yes);
                }
            }
            else
            {
                // No pending measure matched a known point, so only a warning is shown and the
                // page and report stay as they were.
                MessageWarningOK(this, AppBar.Title, Labels[2] + Common.CRCR + Labels[3]);
            }
        }

        private void OnOrientationConfirmed(DialogButton a_Result)
        {
            if (a_Result == DialogButton.Yes)
            {
                // The summary uses the AngleSum and AuxValue just computed. Answering No leaves
                // both the report and the current page unchanged.
                BuildSummary();
                RestorePage(1);
            }
        }

        private void BuildSummary()
        {
            // The list is cleared first so that confirming again rebuilds the report instead of
            // appending a second copy.
            ReportLines.Clear();

            ReportLines.Add(new ConfigEntry(Labels[8], true, ""));
            ReportLines.Add(new ConfigEntry(Labels[11], true, StationContext.TpsConfig.StationName));
            ReportLines.Add(new ConfigEntry(Labels[9], true, StationContext.LineStore.FormatHeight(StationContext.TpsConfig.InstrumHeight)));
            // Parameterless entries are placed between the station, orientation and coordinate
            // groups.
            ReportLines.Add(new ConfigEntry());
            ReportLines.Add(new ConfigEntry(StringTable.GetString2(61295), true, StationContext.LineStore.FormatAngle(AngleSum)));
            ReportLines.Add(new ConfigEntry(StringTable.GetString2(61314), true, StationContext.LineStore.FormatAngle(AuxValue.Value)));
            ReportLines.Add(new ConfigEntry());
            ReportLines.Add(new ConfigEntry(Labels[7], true, ""));
            // CoordOrderXY decides whether the east row comes before the north row. The elevation
            // row is added only when Z holds a value.
            if (StationContext.LineStore.CoordinateOptions.CoordOrderXY)
            {
                ReportLines.Add(new ConfigEntry(StationContext.LineStore.CoordinateOptions.EastName, true, StationContext.LineStore.FormatDistanceAlt(StationPoint.X)));
                ReportLines.Add(new ConfigEntry(StationContext.LineStore.CoordinateOptions.NorthName, true, StationContext.LineStore.FormatDistanceAlt(StationPoint.Y)));
            }
            else
            {
                ReportLines.Add(new ConfigEntry(StationContext.LineStore.CoordinateOptions.NorthName, true, StationContext.LineStore.FormatDistanceAlt(StationPoint.Y)));
                ReportLines.Add(new ConfigEntry(StationContext.LineStore.CoordinateOptions.EastName, true, StationContext.LineStore.FormatDistanceAlt(StationPoint.X)));
            }
            if (StationPoint.Z.IsValue)
            {
                ReportLines.Add(new ConfigEntry(StationContext.LineStore.CoordinateOptions.ElevName, true, StationContext.LineStore.FormatHeight(StationPoint.Z.Value)));
            }
        }

        private void ConfirmStartSetup()
        {
            // Nothing is read from the instrument until the user answers Yes.
            MessageWarningYesNo(this, MainActivity.APP_NAME, Labels[5] + Common.CRCR + Labels[6], OnStartSetupConfirmed);
        }

        private void OnStartSetupConfirmed(DialogButton a_Result)
        {
            if (a_Result == DialogButton.Yes)
            {
                // ReadInstrumentSetup runs under a waiting dialog showing Labels[4], and its bool
                // return is passed to OnReadSetupCompleted.
                WaitingDialogTask dialogTask = new WaitingDialogTask(this, AppBar.Title, Labels[4], ReadInstrumentSetup, OnReadSetupCompleted);
                var result = dialogTask.Execute();
            }
        }

        private bool ReadInstrumentSetup(WaitingDialogTaskUpdateMessage a_UI, params Java.Lang.String[] arg)
        {
            double x;
            double y;
            double z;
            double c;

            // On success the setup switches to FS mode and overwrites the station configuration.
            // The height comes from c narrowed to float, the name from the next free point name,
            // and the position is marked as holding values. If the read fails, TpsConfig is left
            // untouched.
            if (Instrument.ReadStationSetup(out x, out y, out z, out c))
            {
                SetupMode = TPSSetupMode.FS;

                StationContext.TpsConfig.Code = "";
                StationContext.TpsConfig.Desc = "";
                StationContext.TpsConfig.InstrumHeight = (float)c;
                StationContext.TpsConfig.SessionSetupDone = true;
                StationContext.TpsConfig.SetupDone = true;
                StationContext.TpsConfig.SetupMode = SetupMode;
                StationContext.TpsConfig.StationName = StationContext.NextPointNameFromList6();
                StationContext.TpsConfig.StationPos = new XYZPoint(x, y, z, true);
                // The geographic station position is recomputed only when a horizontal
                // localization exists; otherwise StationGPSPos keeps its earlier values.
                if (StationContext.GpsStore.HasHorizontalLocalization())
                {
                    StationContext.GpsStore.Inverse(StationContext.TpsConfig.StationPos.X, StationContext.TpsConfig.StationPos.Y, StationContext.TpsConfig.StationPos.Z,
                        out StationContext.TpsConfig.StationGPSPos.Latitude, out StationContext.TpsConfig.StationGPSPos.Longitude, out StationContext.TpsConfig.StationGPSPos.Height);
                }
                // Backsight direction, correction angle and backsight point are cleared, and the
                // pending point is dropped, so nothing from an earlier orientation is carried into
                // the read setup.
                StationContext.TpsConfig.BSDirection = 0;
                StationContext.TpsConfig.CorrectionAngle = 0;

                StationContext.TpsConfig.BSPointName = "";
                StationContext.TpsConfig.BSPointID = 0;
                pendingTopoPoint = null;

                return true;
            }
            else
            {
                return false;
            }
        }

        private void OnReadSetupCompleted(bool a_Result)
        {
            // After a successful read the user is told, page 1 is restored and the position
            // fragment refreshes from the new configuration. A failed read shows only a message.
            if (a_Result == true)
            {
                MessageInformationOK(this, MainActivity.APP_NAME, Labels[10]);

                RestorePage(1);

                PositionFragment.UpdateData();
            }
            else
            {
                MessageInformationOK(this, MainActivity.APP_NAME, Labels[12]);
            }
        }

        #endregion

        #region Activity lifecycle

        /// <summary>
        /// Nine page titles are loaded from the string table. The adapter is assigned to the pager
        /// before the indicator is bound to it. The indicator is then hidden, and this activity
        /// becomes its page-change listener.
        /// </summary>
        private void InitializePages()
        {
            TPSStationSetup activity = this;

            activity.pageTitles = new string[]
        {
            StringTable.GetString2(57511), StringTable.GetString2(57522),
            StringTable.GetString2(57533), StringTable.GetString2(57602),
            StringTable.GetString2(61331), StringTable.GetString2(61342),
            StringTable.GetString2(61353), StringTable.GetString2(61364),
            StringTable.GetString2(61375)
    };

            // Page controlers

            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.XPADTPSStationSetup_AdvanceTabFormPager_Tabs);
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)PageControl).PagerEnabled = true;

            Indicator = FindViewById<TabPageIndicator>(Resource.Id.XPADTPSStationSetup_TabPageIndicatorTabs);

            Indicator.SetViewPager(PageControl);
            ((TabPageIndicator)Indicator).Visibility = ViewStates.Gone;
            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
        }

        #endregion

    }

    #endregion
}
