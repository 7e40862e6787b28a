/*
 * Small holder classes keep an owning GPSSurvey and the data of one event, so a parameterless
 * method can act on them later. A collaborative point message from another user becomes a saved
 * and drawn topo point, and it also refreshes that user's entry in the owner's remotePositions
 * dictionary. A position update only inserts or replaces that dictionary entry, and a command id
 * selects one toolbar action. Each closure reads and writes the owner's state (surveyContext,
 * cadView, remotePositions, Collaboration), so Owner must be set before its method is called.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.Locations;
using Android.OS;
using Android.Runtime;
using Android.Telephony;
using Android.Views;
using Android.Widget;
using MIRITIA.Collaborative;
using MIRITIA.Communication;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Monitor;
using MIRITIA.Update;
using MIRITIA.Cad;
using Surveying;
using Math = System.Math;

namespace XPAD.Survey
{
    public partial class GPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener
	{
        private sealed class PointMessageClosure
        {
            public GPSSurvey Owner;
            public Collaborative_TopoPoint TopoMessage;
            public long TimeToken;

            /// <summary>
            /// Does nothing when the message is null, when it comes from the local user (same
            /// UserID as Owner.Collaboration), or when it carries neither GPS nor XYZ data. Any
            /// exception inside is caught and dropped, so a failed save or draw reports nothing and
            /// leaves LastDownloadPointMessageTimeToken unchanged.
            /// </summary>
            public void HandlePointMessage()
            {
                try
                {
                    if (TopoMessage != null)
                    {
                        if (TopoMessage.UserID != Owner.Collaboration.UserID)
                        {
                            if (TopoMessage.GPSData || TopoMessage.XYZData)
                            {
                                TTopoPoint point = new TTopoPoint();
                                point.PointType = (TPointType)ResourceIds.GetInt(351851);
                                // The point name is the sender's user code, a string-table
                                // separator, then the message's own name.
                                point.PointName = string.Concat(TopoMessage.UserCode, StringTable.GetString2(557), TopoMessage.Name);
                                point.PointCode = TopoMessage.Code;
                                point.PointDesc = TopoMessage.Descr;
                                bool converted;
                                // GPS data takes precedence: when both flags are set, the XYZ
                                // fields of the message are ignored.
                                if (TopoMessage.GPSData)
                                {
                                    point.GPSData = ResourceIds.GetInt(351855) != 0;
                                    point.PointGPSPosition = new GPSPosition(TopoMessage.Lat, TopoMessage.Lon, TopoMessage.Height);
                                    // Local coordinates are computed only when the store has a
                                    // horizontal localization; otherwise this branch leaves
                                    // XYZData as the new point had it.
                                    if (Owner.surveyContext.GpsStore.HasHorizontalLocalization())
                                    {
                                        // Forward writes straight into the PointPosition fields,
                                        // and its boolean result becomes XYZData, so a failed
                                        // conversion marks the point as having no usable XYZ.
                                        converted = Owner.surveyContext.GpsStore.Forward(TopoMessage.Lat, TopoMessage.Lon, TopoMessage.Height, out point.PointPosition.X, out point.PointPosition.Y, out point.PointPosition.Z);
                                        point.XYZData = converted;
                                    }
                                }
                                else if (TopoMessage.XYZData)
                                {
                                    point.XYZData = ResourceIds.GetInt(351859) != 0;
                                    point.PointPosition = new XYZPoint(TopoMessage.X, TopoMessage.Y, TopoMessage.Z, ResourceIds.GetInt(351863) != 0);
                                }
                                // The point is saved to the survey database first, then added to
                                // the in-memory list and drawn, then the view is repainted.
                                point.Save(Owner.surveyContext.Database);
                                Owner.surveyContext.Survey.TopoPoints.Insert(ResourceIds.GetInt(351867), point);
                                point.DrawWithLayer(Owner.surveyContext, Owner.cadView, (DrawingMode)ResourceIds.GetInt(351871));
                                Owner.cadView.Repaint();

                                // The sender's last known position is rebuilt from the message's
                                // Lat, Lon and Height, stamped with the local current time rather
                                // than with the message's TimeToken.
                                Collaborative_UserPos userPos = new Collaborative_UserPos();
                                userPos.UserID = TopoMessage.UserID;
                                userPos.UserCode = TopoMessage.UserCode;
                                userPos.Lat = TopoMessage.Lat;
                                userPos.Lon = TopoMessage.Lon;
                                userPos.Height = TopoMessage.Height;
                                userPos.TimeToken = Owner.Collaboration.DateTimeToUnixTimeStamp(DateTime.Now);
                                Collaborative_UserPos existing;
                                // Inserts or replaces the entry for this sender, so the dictionary
                                // holds at most one position per user id; DrawRemotePositions then
                                // redraws from it.
                                if (Owner.remotePositions.TryGetValue(TopoMessage.UserID, out existing))
                                {
                                    Owner.remotePositions[TopoMessage.UserID] = userPos;
                                }
                                else
                                {
                                    Owner.remotePositions.Add(userPos.UserID, userPos);
                                }
                                Owner.DrawRemotePositions();
                                // Set only after every earlier step succeeded, so the stored token
                                // reflects the last message that was fully handled.
                                Owner.Collaboration.LastDownloadPointMessageTimeToken = TimeToken;
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Inserts or replaces one user's position in Owner.remotePositions, keyed by UserID;
        /// unlike the point handler it does not redraw.
        /// </summary>
        private sealed class UserPosUpdateClosure
        {
            public GPSSurvey Owner;
            public Collaborative_UserPos UserPosition;

            public void StoreUserPosition()
            {
                Collaborative_UserPos existing;
                if (Owner.remotePositions.TryGetValue(UserPosition.UserID, out existing))
                {
                    Owner.remotePositions[UserPosition.UserID] = UserPosition;
                    return;
                }
                Owner.remotePositions.Add(UserPosition.UserID, UserPosition);
            }
        }

        private sealed class ButtonActionClosure
        {
            public GPSSurvey Owner;
            public int CommandId;

            /// <summary>
            /// CommandId is compared against ids read from ResourceIds in turn; the first match
            /// acts, and an unmatched id does nothing.
            /// </summary>
            public void HandleCommand()
            {
                if (CommandId == ResourceIds.GetInt(351875))
                {
                    Owner.ToggleMeasuring(ResourceIds.GetInt(351879) != 0);
                    return;
                }
                if (CommandId == ResourceIds.GetInt(351883))
                {
                    Owner.ToggleMeasuring(ResourceIds.GetInt(351887) != 0);
                    return;
                }
                if (CommandId == ResourceIds.GetInt(351891))
                {
                    // The status action runs only while the GPS panel is enabled, passing null
                    // sender and arguments.
                    if (Owner.gpsPanel.Enabled)
                    {
                        Owner.OnStatusClicked(null, null);
                        return;
                    }
                }
                else if (CommandId == ResourceIds.GetInt(351895))
                {
                    // Line-work commands are ignored while the receiver is measuring.
                    if (!Owner.gpsReceiver.GPSData.Measuring)
                    {
                        // When the line-work type differs from the resource value, one drawing
                        // command is set; when it matches, two commands are set one after the
                        // other.
                        if ((int)Owner.surveyContext.LineWorkManager.Type != ResourceIds.GetInt(351899))
                        {
                            Owner.surveyContext.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(351903));
                            return;
                        }
                        Owner.surveyContext.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(351907));
                        Owner.surveyContext.LineWorkManager.SetDrawingCommand(ResourceIds.GetInt(351911));
                        return;
                    }
                }
                else if (CommandId == ResourceIds.GetInt(351915))
                {
                    // Calls the survey timer tick handler directly, but only while the smart pole
                    // button is enabled.
                    if (Owner.SmartPoleButton.Enabled)
                    {
                        Owner.OnSurveyTimerTick(null, null);
                    }
                }
            }
        }

        #region Delegados Framework
        private delegate void ResetPointHandler();

        /// <summary>
        /// Signature for handlers that take a GPS position, a flag, an XYZ point and a direction
        /// value.
        /// </summary>
        private delegate void PositionUpdateHandler(
            GPSPosition gpsPos, 
            bool bCoords, 
            XYZPoint pos, 
            double dDir);

        private delegate void MapState();

        private delegate void CadState(TTopoPoint point);
        #endregion

    }
}
