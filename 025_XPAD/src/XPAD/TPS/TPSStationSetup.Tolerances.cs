/*
 * Computes a station elevation by network adjustment and checks the free station result against
 * survey tolerances, then walks the user through a chain of dialogs. CheckTolerances applies the
 * result, compares the east, north and elevation deltas with the limits in
 * StationContext.SurveyConfig and, when any limit is exceeded, builds a message listing the
 * offending axes. Each dialog answer goes to a callback: OnToleranceWarningAnswered asks about a
 * missing station height, and OnNoHeightWarningAnswered builds the report lines and restores a
 * page.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;

using static MIRITIA.Components.UI.ToolBar;

using Surveying;

namespace XPAD.TPS
{
    public partial class TPSStationSetup : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener
    {
        private bool TryGetDeltas(out XDouble elevation, out XDouble elevationStdDev, List<FieldbookMeasureTPS> listMeasures)
        {
            // The returned flag is read from ResourceIds and is never changed by the solve; only
            // the out values depend on TrySolve.
            bool bRet = ResourceIds.GetInt(288877) != 0;
            // Both out values are seeded from ResourceIds first, so they hold defined content even
            // when the network fails to solve.
            elevation.IsValue = ResourceIds.GetInt(288881) != 0;
            elevation.Value = ResourceIds.GetDouble(288885);
            elevationStdDev.IsValue = ResourceIds.GetInt(288893) != 0;
            elevationStdDev.Value = ResourceIds.GetDouble(288897);

            Network network = new Network();
            // The station is the one unknown node, seeded with the initial elevation; its
            // Correction and StdDev are read once the network is solved.
            Node stationNode = network.AddUnknownNode(ResourceIds.GetInt(288905), elevation.Value);
            // The loop start and step both come from ResourceIds rather than being fixed at 0 and
            // 1.
            for (int i = ResourceIds.GetInt(288909); i < listMeasures.Count; i += ResourceIds.GetInt(288945))
            {
                FieldbookMeasureTPS measure = listMeasures[i];
                if (measure.FreeStationUseV)
                {
                    // A measure contributes only if it is flagged FreeStationUseV and its
                    // MeasureMode differs from a resource value.
                    if ((int)measure.MeasureMode != ResourceIds.GetInt(288913))
                    {
                        double height = measure.PointAux2.Y;
                        // A measure without a Z value on PointAux1 adds nothing to the network.
                        if (measure.PointAux1.Z.IsValue == true)
                        {
                            // Each usable measure adds its own known node, keyed by its index plus
                            // an offset, so node ids stay distinct across measures.
                            network.AddKnownNode(i + ResourceIds.GetInt(288917), ResourceIds.GetDouble(288921));
                            // The observation is PointAux1.Z minus PointAux2.Y. For example, Z
                            // 102.50 and Y 1.60 give 100.90.
                            network.AddMeasurement(i + ResourceIds.GetInt(288929), ResourceIds.GetInt(288933), measure.PointAux1.Z.Value - height, ResourceIds.GetDouble(288937));
                        }
                    }
                }
            }
            // If TrySolve fails, the out values keep the seeded values from the top of the method.
            if (network.TrySolve(ResourceIds.GetInt(288949) != 0))
            {
                elevation.IsValue = ResourceIds.GetInt(288953) != 0;
                elevation.Value = stationNode.Correction;
                elevationStdDev.Value = stationNode.StdDev;
                elevationStdDev.IsValue = ResourceIds.GetInt(288957) != 0;
            }

            return bRet;
        }
        private void CheckTolerances()
        {
            // When ApplyFreeStationResult returns false, no tolerance check runs and only the
            // warning in the else branch is shown.
            if (ApplyFreeStationResult(ResourceIds.GetInt(288961) != 0, ResourceIds.GetInt(288965) != 0))
            {
                // East and north are compared against DistanceTolerance, and elevation against
                // ElevTolerance. Any single excess opens the dialog.
                if (EastDelta.Value > StationContext.SurveyConfig.DistanceTolerance || NorthDelta.Value > StationContext.SurveyConfig.DistanceTolerance || ElevDelta.Value > StationContext.SurveyConfig.ElevTolerance)
                {
                    string heading = Labels[ResourceIds.GetInt(288969)] + Common.CR;
                    if (EastDelta.Value > StationContext.SurveyConfig.DistanceTolerance || NorthDelta.Value > StationContext.SurveyConfig.DistanceTolerance)
                    {
                        // CoordOrderXY chooses whether the east line or the north line is listed
                        // first. Both lines are added whenever either axis is over tolerance.
                        if (StationContext.LineStore.CoordinateOptions.CoordOrderXY)
                        {
                            heading += Common.CR + StationContext.LineStore.CoordinateOptions.EastName + StringTable.GetString2(435) + StationContext.LineStore.FormatDistance(EastDelta.Value) + StringTable.GetString2(2669) + StationContext.LineStore.FormatDistance(StationContext.SurveyConfig.DistanceTolerance) + StringTable.GetString2(2681) + Common.CR;
                            heading += StationContext.LineStore.CoordinateOptions.NorthName + StringTable.GetString2(435) + StationContext.LineStore.FormatDistance(NorthDelta.Value) + StringTable.GetString2(2669) + StationContext.LineStore.FormatDistance(StationContext.SurveyConfig.DistanceTolerance) + StringTable.GetString2(2681);
                        }
                        else
                        {
                            heading += Common.CR + StationContext.LineStore.CoordinateOptions.NorthName + StringTable.GetString2(435) + StationContext.LineStore.FormatDistance(NorthDelta.Value) + StringTable.GetString2(2669) + StationContext.LineStore.FormatDistance(StationContext.SurveyConfig.DistanceTolerance) + StringTable.GetString2(2681) + Common.CR;
                            heading += StationContext.LineStore.CoordinateOptions.EastName + StringTable.GetString2(435) + StationContext.LineStore.FormatDistance(EastDelta.Value) + StringTable.GetString2(2669) + StationContext.LineStore.FormatDistance(StationContext.SurveyConfig.DistanceTolerance) + StringTable.GetString2(2681);
                        }
                    }
                    // The elevation line is added only when ElevDelta holds a value.
                    if (ElevDelta.IsValue == true && ElevDelta.Value > StationContext.SurveyConfig.ElevTolerance)
                    {
                        heading += Common.CR + StationContext.LineStore.CoordinateOptions.ElevName + StringTable.GetString2(435) + StationContext.LineStore.FormatHeight(ElevDelta.Value) + StringTable.GetString2(2669) + StationContext.LineStore.FormatHeight(StationContext.SurveyConfig.ElevTolerance) + StringTable.GetString2(2681);
                    }
                    // The user's answer continues in OnToleranceWarningAnswered. The else branch
                    // calls the same callback directly with a resource value in place of an
                    // answer.
                    MIRITIA.Messages.MessageInformationYesNo(this, AppBar.Title, heading, OnToleranceWarningAnswered);
                }
                else
                    OnToleranceWarningAnswered((MIRITIA.Messages.DialogButton)ResourceIds.GetInt(289153));
            }
            else
            {
                // This OK-only warning has no callback, so the flow stops here.
                string heading = Labels[ResourceIds.GetInt(289157)] + Common.CRCR + Labels[ResourceIds.GetInt(289161)];
                MIRITIA.Messages.MessageWarningOK(this, AppBar.Title, heading);
            }
        }
        private void OnToleranceWarningAnswered(MIRITIA.Messages.DialogButton result)
        {
            // Only an answer equal to this resource value continues; any other answer ends the
            // flow silently.
            if ((int)result == ResourceIds.GetInt(289165))
            {
                // A station point without a Z value triggers a second yes/no prompt. Otherwise
                // that prompt is skipped by calling the next callback directly.
                if (!StationPoint.Z.IsValue)
                {
                    MIRITIA.Messages.MessageInformationYesNo(this, AppBar.Title, Labels[ResourceIds.GetInt(289169)] + Common.CRCR + Labels[ResourceIds.GetInt(289173)], OnNoHeightWarningAnswered);
                }
                else
                {
                    OnNoHeightWarningAnswered((MIRITIA.Messages.DialogButton)ResourceIds.GetInt(289177));
                }
            }
        }
        private void OnNoHeightWarningAnswered(MIRITIA.Messages.DialogButton result)
        {
            // The report lines are built and the page is restored only when the answer matches
            // this resource value.
            if ((int)result == ResourceIds.GetInt(289181))
            {
                BuildReportLines();
                RestorePage(ResourceIds.GetInt(289185));
            }
        }
    }
}
