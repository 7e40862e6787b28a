/*
 * Checks a measured GPS position against the stakeout target and then stores it or asks first.
 * ValidateAndStore reads a position from the receiver and can reproject it to grid. It computes
 * the offset to the target into the shared fields horizontalDistance and elevationDifference. When
 * either offset is outside the survey tolerances it shows a Yes/No prompt whose answer goes to
 * ForceStore; an in-tolerance fix goes straight there. ForceStore either opens the StakeoutResult
 * screen or saves at once, while StartStorePoint and ResolvePointName build the name and
 * description for a stored point.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using static MIRITIA.Components.UI.ToolBar;
using Surveying;

namespace XPAD.Stakeout
{
    public partial class GPSStakeoutPoint: BaseActivity, IOnBarListener, ISensorEventListener
    {
        
        private void ValidateAndStore()
		{
            // The receiver fills the position, the grid-converted flag and the grid point; when
            // convertToGrid is set, the grid values are then recomputed from the geodetic position
            // below.
            gpsReceiver.GPSData.MeasurePosition(out gpsPosition, out gridConverted, out gridPoint);
            if (convertToGrid)
            {
                // gridConverted takes the projection's return value, replacing what the receiver
                // reported.
                gridConverted = coordinateConverter.ToProjected(gpsPosition.Latitude, gpsPosition.Longitude, gpsPosition.Height,
                    out gridPoint.X, out gridPoint.Y, out gridPoint.Z.Value);
                // Whether the projected height counts as valid comes from the resource setting,
                // not from the conversion result.
                gridPoint.Z.IsValue = ResourceIds.GetInt(159047) != 0;
            }
            // The results land in the fields horizontalDistance and elevationDifference that every
            // check below reads.
            ComputeStakeoutOffset(gridPoint.X, gridPoint.Y, gridPoint.Z, GetCurrentDirection());
            // The combined prompt shows when the value from ComputeStakeoutOffset in
            // horizontalDistance exceeds the distance tolerance and the height check can run. Only a
            // valid elevationDifference is compared, so a missing height falls through to the
            // distance-only prompt below.
            if ((horizontalDistance > session.SurveyConfig.DistanceTolerance) && (elevationDifference.IsValue))
            {
                // The absolute value makes points above and below the target count alike, e.g. a
                // difference of -0.08 against a tolerance of 0.05 prompts because 0.08 > 0.05.
                if (Math.Abs(elevationDifference.Value) > session.SurveyConfig.ElevTolerance)
                {
                    // The prompt lists measured value and tolerance for both distance and height;
                    // ForceStore receives the chosen button, and the return keeps a second prompt
                    // from following.
                    Messages.MessageInformationYesNo(this, "", 
                        string.Concat(new string[] {
                            labels[ResourceIds.GetInt(159059)], Common.CRCR,
                            session.LineStore.FormatName(horizontalDistance), StringTable.GetString2(2669),
                            session.LineStore.FormatName(session.SurveyConfig.DistanceTolerance), StringTable.GetString2(2681), Common.CRCR,
                            session.LineStore.FormatHeight(elevationDifference.Value), StringTable.GetString2(2669),
                            session.LineStore.FormatHeight(session.SurveyConfig.ElevTolerance), StringTable.GetString2(2681), Common.CRCR,
                            labels[ResourceIds.GetInt(159111)] }), ForceStore);
                    return;
                }
            }
            // Reached with the distance out of tolerance when the height is within tolerance or
            // has no valid value.
            if (horizontalDistance > session.SurveyConfig.DistanceTolerance)
            {
                Messages.MessageInformationYesNo(this, "", 
                    string.Concat(new string[] {
                        labels[ResourceIds.GetInt(159123)], Common.CRCR,
                        session.LineStore.FormatName(horizontalDistance), StringTable.GetString2(2669),
                        session.LineStore.FormatName(session.SurveyConfig.DistanceTolerance), StringTable.GetString2(2681), Common.CRCR,
                        labels[ResourceIds.GetInt(159155)] }), ForceStore);
                return; 
            }
            // From here on the distance is within tolerance, so only the height can trigger a
            // prompt.
            if (elevationDifference.IsValue)
            {
                if (Math.Abs(elevationDifference.Value) > session.SurveyConfig.ElevTolerance)
                {
                    Messages.MessageInformationYesNo(this, "", 
                        string.Concat(new string[] {
                            labels[ResourceIds.GetInt(159167)], Common.CRCR,
                            session.LineStore.FormatHeight(elevationDifference.Value), StringTable.GetString2(2669),
                            session.LineStore.FormatHeight(session.SurveyConfig.ElevTolerance), StringTable.GetString2(2681), Common.CRCR,
                            labels[ResourceIds.GetInt(159199)] }), ForceStore);
                    return;
                }
            }
            // Every check passed, so storing proceeds as if the user had answered Yes.
            ForceStore(Messages.DialogButton.Yes);
        }

        /// <summary>
        /// Dialog callback: Yes stores; any other button clears isMapReady instead of storing.
        /// </summary>
        public void ForceStore(Messages.DialogButton button)
        {
            if (button == Messages.DialogButton.Yes)
            {
                // With ConfirmBeforeStore the user reviews the offsets on the result screen;
                // otherwise the point is saved at once with empty name fields.
                if (session.SurveyConfig.ConfirmBeforeStore)
                {
                    StartStakeoutResult();
                }
                else SavePoint("", "", "", false, 0, 0, 0, ResourceIds.GetSingle(159227));
            }
            else
            {
                isMapReady = false;
            }
        }

        private void StartStakeoutResult()
        {
            GPSFixQuality gpsQuality;
            Int16 satellitesUsed1, satellitesUsed2, satellitesUsed3, satellitesUsed4;
            int utcSecsOfWeek;
            float hdop, pdop,vdop, advisedPrecision, missing2;
            double undulation, missing1;
            DateTime utcDate, utcTime;
            // Quality is read fresh when the result screen opens; HDOP and PDOP from it are
            // forwarded.
            gpsReceiver.GPSData.MeasureQuality(out utcSecsOfWeek, out gpsQuality, out satellitesUsed1, out satellitesUsed2, out satellitesUsed3, out satellitesUsed4, 
                out hdop, out pdop, out vdop, out advisedPrecision, out undulation, out missing1, out missing2, out missing2, out missing2, out missing2, out utcDate, out utcTime);
            Intent intent = new Intent((Context)this, typeof(StakeoutResult));

            //pass pointname
            intent.PutExtra("PointName", pointName);
            //pass distance
            intent.PutExtra("CalculatedDistance", horizontalDistance);
            //pass elevation
            intent.PutExtra("CalculatedElevationValid", elevationDifference.IsValue);
            // The value is passed even when it is not valid, so the receiving screen must check
            // CalculatedElevationValid first.
            intent.PutExtra("CalculatedElevation", elevationDifference.Value);
            //pass data control
            intent.PutExtra("DataIsSaved", ResourceIds.GetInt(159235) != 0);
            // The DOP values are widened from float to double for the intent extras.
            intent.PutExtra("HDOP", (double)hdop);
            intent.PutExtra("PDOP", (double) pdop);
            //start activity
            StartActivityForResult(intent, messageResourceId);
        }

        private void StartStorePoint()
        {
            // These locals shadow the pointName field, which keeps holding the target's name for
            // ResolvePointName to read.
            ResolvePointName(out string pointName, out string pointDesc);
            Intent intent = new Intent((Context)this, typeof(Survey.StorePoint));
            //pass dialog control
            intent.PutExtra("Cmd_Added", true);
            intent.PutExtra("InStakeout", true);
            //pass pointname
            intent.PutExtra("PointName", pointName);
            //pass offset
            intent.PutExtra("PointOffset", "");
            //pass point description
            intent.PutExtra("PointDescription", pointDesc);
            //pass if pointcode needed
            intent.PutExtra("NeedsPointCode", false); 
            //start activity
            this.StartActivityForResult(intent, pointRequestCode);
        }
        private void ResolvePointName(out string pointName, out string pointDesc)
        {
            if (this.pointName.Length > 0)
            {
                // An empty template, or one without the substitution token, is reset to the
                // default template, and that change stays in AppSettings for later calls.
                if (MainActivity.AppActivity.AppSettings.StakeoutPointName.Length == 0 || 
                    MainActivity.AppActivity.AppSettings.StakeoutPointName.IndexOf(StringTable.GetString2(28970)) < 0)
                {
                    MainActivity.AppActivity.AppSettings.StakeoutPointName = StringTable.GetString2(28973);
                }
                // Every occurrence of the token is replaced by the target's name, so fixed text
                // around the token is kept.
                pointName = MainActivity.AppActivity.AppSettings.StakeoutPointName.Replace(StringTable.GetString2(28970), this.pointName);
                pointDesc = labels[ResourceIds.GetInt(159259)] + "#" + this.pointName;
                XPAD.Survey.TTopoPoint topoPoint;
                // A name already in the survey is replaced by the next name after it; that
                // replacement is not checked again.
                if (session.Survey.FindPointByName(pointName, false, false, out topoPoint))
                {
                    pointName = session.NextPointNameAfter(pointName);
                }
            }
            else
            {
                // With no target name, the next name from the session's list is used and the
                // description stays empty.
                pointName = session.NextPointNameFromList2();
                pointDesc = "";
            }
        }     
    }   
}
