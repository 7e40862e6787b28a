/*
 * Runs the CAD activity's menu commands, its object-snap choice and screenshot sharing, and shows
 * a live position fed by a GPS receiver and a TPS instrument. ConnectGPS creates the receiver if
 * there is none and starts polling on whichever devices are ready. It also starts one shared
 * timer, and each tick runs UpdateGpsPositionForVisibleView on the UI thread. DisconnectGPS stops
 * the timer and the polling, while DestroyGPS releases the receiver only when this activity
 * created it. The two update methods read gpsReceiver without a null check, so ConnectGPS must
 * have created it first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Views;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;

using Surveying;

namespace XPAD.CAD
{
    //-----------------------------------
    // Activity CAD 4D Android
    //-----------------------------------
    public partial class XCad4DActivity : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
    {
        //---------------------------------
        // Menu actions
        //---------------------------------
        private void HandleMenuAction(int id)
        {
            // Each menu id is compared against ids read from ResourceIds, in order. The first
            // match wins, and an id that matches none of them does nothing.
            if (id == ResourceIds.GetInt(132546))
            {
                // view layers
                Intent layerWindow = new Intent(this, typeof(LayerActivity));
                // The request code lets this activity recognise the layer window's result when it
                // comes back.
                StartActivityForResult(layerWindow, ResourceIds.GetInt(132550));
            }
            else if (id == ResourceIds.GetInt(132554))
            {
                // 2D view settings
                Intent settings = new Intent(this, typeof(CADSettingsActivity));
                StartActivityForResult(settings, ResourceIds.GetInt(132558));
            }
            else if (id == ResourceIds.GetInt(132562))
            {
                // DXF export
                Intent export = new Intent(this, typeof(XPAD.ImportExport.ExportDXFActivity));
                StartActivity(export);
            }
            else if (id == ResourceIds.GetInt(132566))
            {
                // open file
                MainActivity.AppActivity.DoOpenFileDialog(this, StringTable.GetString2(279), ResourceIds.GetInt(132570));
            }
            else if (id == ResourceIds.GetInt(132574))
            {
                // surfaces
                Intent modifySurface = new Intent(this, typeof(XPAD.Surfaces.dlgSurfaces));
                // PutExtra returns the same Intent, so the extra is stored on modifySurface, which
                // is the Intent that gets started.
                Intent newSurface = modifySurface.PutExtra(StringTable.GetString2(445), (short)ResourceIds.GetInt(132578));
                StartActivityForResult(modifySurface, ResourceIds.GetInt(132582));
            }
            else if (id == ResourceIds.GetInt(132586))
            {
                // view eSounder session data
                Intent eSounderSessions = new Intent(this, typeof(XPAD.Survey.ESounderSessions));
                // The extra lands on eSounderSessions itself, the same way the surfaces Intent
                // gets its extra.
                Intent modifyeSounders = eSounderSessions.PutExtra(StringTable.GetString2(445), (short)ResourceIds.GetInt(132590));
                StartActivityForResult(eSounderSessions, ResourceIds.GetInt(132594));
            }
            else if (id == ResourceIds.GetInt(132598))
            {
                // view documents of survey session
                Intent extDocsWindow = new Intent(this, typeof(XPAD.Document.dlgExtDocs));
                StartActivityForResult(extDocsWindow, ResourceIds.GetInt(132602));
            }
            else if (id == ResourceIds.GetInt(132606))
            {
                // capture screenshot
                if (mapViewer.Visibility == ViewStates.Visible)
                {
                    mapViewer.CaptureScreenView();
                }
                else
                {
                    Bitmap bmp = cadView.GetCurrentViewAsBitmap(ResourceIds.GetInt(132610) != 0);
                    SaveAndShareBitmap(bmp);
                }
            }
            else if (id == ResourceIds.GetInt(132614))
            {
                // Leading buttons are hidden first, then three bottom-bar buttons get visibility
                // states read from ResourceIds. A warning built from two buttonLabels entries
                // follows.
                HideLeadingBarButtons();

                //
                ((MIRITIA.Components.UI.ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(132618), (ViewStates)ResourceIds.GetInt(132622));
                ((MIRITIA.Components.UI.ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(132626), (ViewStates)ResourceIds.GetInt(132630));
                ((MIRITIA.Components.UI.ToolBar)BottomBar).SetButtonVisibility(ResourceIds.GetInt(132634), (ViewStates)ResourceIds.GetInt(132638));

                //
                Messages.MessageWarningOK(this, buttonLabels[ResourceIds.GetInt(132642)], buttonLabels[ResourceIds.GetInt(132646)]);
            }
        }

        //---------------------------------
        // Osnap mode menu
        //---------------------------------
        private void ShowOsnapMenu()
        {
            // There are seven entries, each pairing a label with a numeric id. The dialog marks
            // the current OsnapMode, taken as an int, as selected, and sends the chosen id to
            // SetOsnapMode.
            List<MIRITIA.Components.UI.QuickAction> actions = new List<MIRITIA.Components.UI.QuickAction>();
            actions.Add(new MIRITIA.Components.UI.QuickAction(buttonLabels[ResourceIds.GetInt(132650)], (long)ResourceIds.GetInt(132654)));
            actions.Add(new MIRITIA.Components.UI.QuickAction(buttonLabels[ResourceIds.GetInt(132658)], (long)ResourceIds.GetInt(132662)));
            actions.Add(new MIRITIA.Components.UI.QuickAction(buttonLabels[ResourceIds.GetInt(132666)], (long)ResourceIds.GetInt(132670)));
            actions.Add(new MIRITIA.Components.UI.QuickAction(buttonLabels[ResourceIds.GetInt(132674)], (long)ResourceIds.GetInt(132678)));
            actions.Add(new MIRITIA.Components.UI.QuickAction(buttonLabels[ResourceIds.GetInt(132682)], (long)ResourceIds.GetInt(132686)));
            actions.Add(new MIRITIA.Components.UI.QuickAction(buttonLabels[ResourceIds.GetInt(132690)], (long)ResourceIds.GetInt(132694)));
            actions.Add(new MIRITIA.Components.UI.QuickAction(buttonLabels[ResourceIds.GetInt(132698)], (long)ResourceIds.GetInt(132702)));
            MIRITIA.Components.UI.OptionDialog.DialogOptionMenuList(this, buttonLabels[ResourceIds.GetInt(132706)], actions, (int)surveyContext.CadConfig.OsnapMode, ResourceIds.GetInt(132710) != 0, ResourceIds.GetInt(132714) != 0, (int)Resources.GetDimension(ResourceIds.GetInt(132718)), SetOsnapMode, ResourceIds.GetInt(132722));
        }

        //---------------------------------
        // Set osnap mode
        //---------------------------------
        private void SetOsnapMode(int id)
        {
            // The id is cast straight to OsnapType with no range check, so the quick-action ids
            // must equal the enum values.
            surveyContext.CadConfig.OsnapMode = (OsnapType)id;
        }

        //---------------------------------
        // Share bitmap
        //---------------------------------
        private void SaveAndShareBitmap(Bitmap image)
        {
            // A null bitmap is ignored: no file is written and no share screen opens.
            if (image != null)
            {
                // temporarily saving bitmap
                string imgPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(surveyContext.CurrentFilePath), System.IO.Path.GetFileNameWithoutExtension(surveyContext.CurrentFilePath) + CommandLineInvoker.ImageFolderSuffix);
                if (!Directory.Exists(imgPath))
                {
                    DirectoryInfo info = Directory.CreateDirectory(imgPath);
                }
                // The file name reuses the survey file's base name plus ImageFileExtension, so
                // every screenshot goes to the same path. The existing file is deleted before the
                // new one is written.
                string fileName = System.IO.Path.Combine(imgPath, System.IO.Path.GetFileNameWithoutExtension(surveyContext.CurrentFilePath) + CommandLineInvoker.ImageFileExtension);
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
                // Any exception while writing or launching is swallowed, so the share screen
                // simply does not open.
                try
                {
                    // The file mode, access and share flags come from ResourceIds.
                    using (FileStream fs = new FileStream(fileName, (FileMode)ResourceIds.GetInt(132726), (FileAccess)ResourceIds.GetInt(132730), (FileShare)ResourceIds.GetInt(132734)))
                    {
                        // The JPEG quality is read from ResourceIds. The using block closes the
                        // stream before the share activity is started, so the file is complete
                        // when it is shared.
                        image.Compress(Bitmap.CompressFormat.Jpeg, ResourceIds.GetInt(132738), fs);
                    }

                    // open share dialog
                    Intent shareFile = new Intent(this, typeof(XPAD.ImportExport.ShareFileActivity2));
                    // The array size and the slot for the path both come from ResourceIds. The
                    // path array and a MIME type string are put on the share Intent as extras.
                    string[] files = new string[ResourceIds.GetInt(132742)];
                    files[ResourceIds.GetInt(132746)] = fileName;
                    Intent addFile = shareFile.PutExtra(StringTable.GetString2(1503), files);
                    Intent addMimeType = shareFile.PutExtra(StringTable.GetString2(1520), StringTable.GetString2(26452));
                    StartActivityForResult(shareFile, ResourceIds.GetInt(132750));
                }
                catch
                {
                }
            }
        }

        //---------------------------------
        // Connect GPS
        //---------------------------------
        public void ConnectGPS()
        {
            // polling starts as a flag and is reassigned when GPS or TPS polling starts. The timer
            // is started only if it ends up true.
            bool polling = ResourceIds.GetInt(132754) != 0;
            if (gpsReceiver == null)
            {
                // gpsCreatedHere records who owns the receiver, so DestroyGPS tears it down only
                // if it was built in this method.
                gpsCreatedHere = ResourceIds.GetInt(132758) != 0;

                //--------------
                // Create GPS
                //--------------
                MIRITIA.Instruments.GPS.InstrumentProfileGPS profileGPS = new MIRITIA.Instruments.GPS.InstrumentProfileGPS(ResourceIds.GetInt(132762) != 0);
                profileGPS.ComSettings.PortType = (MIRITIA.Communication.PortType)ResourceIds.GetInt(132766);
                gpsReceiver = new MIRITIA.Instruments.GPS.GPS_Nmea(this, profileGPS, null, ResourceIds.GetInt(132770) != 0);
                // This handler is removed again in DestroyGPS before the receiver is disposed.
                gpsReceiver.GPSData.OnCalculateNEZ += MainActivity.AppActivity.gpsOnCalculateNEZ;
                // Whether the connection succeeded is checked next through IsConnected. If it is
                // not connected, there is no polling and no timer is created.
                gpsReceiver.ConnectDevice(ResourceIds.GetInt(132774) != 0);
            }
            if (gpsReceiver != null && gpsReceiver.IsConnected)
            {
                gpsReceiver.StartPolling((MIRITIA.Instruments.GPS.GPSPollingRequest)ResourceIds.GetInt(132778));

                // The timer is created once and reused across connect and disconnect cycles. Its
                // Elapsed event runs on a thread-pool thread, which is why OnGpsPollTick goes
                // through RunOnUiThread.
                if (RefreshTimer == null)
                {
                    RefreshTimer = new System.Timers.Timer();
                    RefreshTimer.Interval = ResourceIds.GetDouble(132782);
                    RefreshTimer.Elapsed += OnGpsPollTick;
                }

                // enable device direction sensor
                MainActivity.AppActivity.ActivateDirectionSensor();

                //
                polling = ResourceIds.GetInt(132790) != 0;
            }
            if (tpsInstrument != null)
            {
                // The TPS is polled only when it is connected and its session setup is done. The
                // same test guards the station drawing below and StopPolling in DisconnectGPS.
                if (tpsInstrument.IsConnected && surveyContext.TpsConfig.SessionSetupDone)
                {
                    tpsInstrument.StartPolling();
                    polling = ResourceIds.GetInt(132794) != 0;
                }
            }
            if (polling)
            {
                // The timer may not exist when the GPS never connected, even if TPS polling set
                // the flag.
                if (RefreshTimer != null)
                {
                    RefreshTimer.Start();
                }
            }

            // draw station point
            if (tpsInstrument != null)
            {
                if (tpsInstrument.IsConnected && surveyContext.TpsConfig.SessionSetupDone)
                {
                    DrawStationPoint();
                }
            }
        }

        //---------------------------------
        // Disconnect GPS
        //---------------------------------
        public void DisconnectGPS()
        {
            // The timer is only stopped, not disposed, so a later ConnectGPS can start it again.
            if (RefreshTimer != null)
            {
                RefreshTimer.Stop();
            }
            if (gpsReceiver != null)
            {
                // The receiver stays connected here, and only its polling stops. Disconnecting and
                // disposing are left to DestroyGPS.
                HideGPSPosition();

                // disable device direction sensor
                MainActivity.AppActivity.DeactivateDirectionSensor();

                //
                gpsReceiver.StopPolling();
            }
            if (tpsInstrument != null)
            {
                if (tpsInstrument.IsConnected && surveyContext.TpsConfig.SessionSetupDone)
                {
                    tpsInstrument.StopPolling();
                    // The CAD view is regenerated only while it is visible.
                    if (cadView.Visibility == ViewStates.Visible)
                    {
                        cadView.Regen();
                    }
                }
            }
        }

        //---------------------------------
        // Destroy GPS
        //---------------------------------
        public void DestroyGPS()
        {
            // A receiver this activity did not create is left untouched.
            if (gpsCreatedHere)
            {
                if (gpsReceiver != null)
                {
                    gpsReceiver.GPSData.OnCalculateNEZ -= MainActivity.AppActivity.gpsOnCalculateNEZ;
                    gpsReceiver.DisconnectDevice(ResourceIds.GetInt(132798) != 0);
                    gpsReceiver.DisposeDevice(ResourceIds.GetInt(132802) != 0);
                    // Clearing the field lets a later ConnectGPS build a fresh receiver.
                    gpsReceiver = null;
                }
            }
        }

        //---------------------------------
        // GPS Timer Elapsed
        //---------------------------------
        private void OnGpsPollTick(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Views must be updated on the UI thread, and the timer raises this event on another
            // thread.
            RunOnUiThread(UpdateGpsPositionForVisibleView);
        }

        //---------------------------------
        // Update GPS position in CAD view
        //---------------------------------
        public void UpdateGPSPositionCAD()
        {
            // current GPS position
            GPSPosition gpsPosition;
            bool gpsPositionXYZ;
            XYZPoint xyzPoint;
            // GetPosition fills three out values, of which only xyzPoint's X and Y are drawn here.
            // When it returns false, the position marker is hidden.
            bool pos = gpsReceiver.GPSData.GetPosition(out gpsPosition, out gpsPositionXYZ, out xyzPoint);
            if (pos)
            {
                bool positionQuality = gpsReceiver.GPSData.ControlQualityStatus;
                // The heading is the device azimuth from AppActivity plus
                // GpsStore.DirectionOffset. For example, an azimuth of 90 with an offset of 5
                // gives 95.
                double direction = MainActivity.AppActivity.GetAzimuth() + surveyContext.GpsStore.DirectionOffset;
                cadView.GPSQuality = positionQuality;
                cadView.ShowCurrentPosition(xyzPoint.X, xyzPoint.Y, direction, ResourceIds.GetInt(132806) != 0, ResourceIds.GetInt(132810) != 0);
            }
            else
            {
                cadView.HideCurrentPosition(ResourceIds.GetInt(132814) != 0);
            }

            // TPS direction line
            if (tpsInstrument != null)
            {
                if (surveyContext.TpsConfig.SessionSetupDone)
                {
                    // The direction line is drawn only while the TPS reports a valid horizontal
                    // angle. An invalid angle hides the line.
                    XDouble instrumentHA = tpsInstrument.CurrentHA;
                    if (instrumentHA.IsValue)
                    {
                        // Redrawing is skipped on ticks where IsDirectionChanged finds the angles
                        // unchanged.
                        if (IsDirectionChanged())
                        {
                            // EndDrawSelected is called only when BeginDrawSelected returned true,
                            // which keeps the two calls paired.
                            bool endDrawSelected = cadView.BeginDrawSelected();
                            // The angles are stored before drawing, so the next tick compares
                            // against what this tick drew.
                            lastHorizontalAngle = tpsInstrument.CurrentHA;
                            lastVerticalAngle = tpsInstrument.CurrentVA;
                            // The drawn angle is HA plus CorrectionAngle. For example, an HA of
                            // 100 with a correction of 2.5 gives 102.5. The line starts at the
                            // station's X and Y.
                            double angle = tpsInstrument.CurrentHA.Value + surveyContext.TpsConfig.CorrectionAngle;
                            bool ok = cadView.DrawDirectionLine(surveyContext.TpsConfig.StationPos.X, surveyContext.TpsConfig.StationPos.Y, angle, ResourceIds.GetDouble(132818));
                            if (endDrawSelected)
                            {
                                cadView.EndDrawSelected();
                            }
                        }
                    }
                    else
                    {
                        cadView.HideDirectionLine();
                    }
                }
            }
        }

        /// <summary>
        /// The vertical-angle difference decides the result only when both validity flags match and
        /// the horizontal difference is within its threshold. In every other case the method
        /// returns the fixed flag read at the end. For example, a horizontal change beyond the
        /// threshold skips the vertical check and goes straight to that flag.
        /// </summary>
        private bool IsDirectionChanged()
        {
            if (lastHorizontalAngle.IsValue == tpsInstrument.CurrentHA.IsValue)
            {
                if (!(Math.Abs(lastHorizontalAngle.Value - tpsInstrument.CurrentHA.Value) > ResourceIds.GetDouble(132826)))
                {
                    if (lastVerticalAngle.IsValue == tpsInstrument.CurrentVA.IsValue)
                    {
                        return Math.Abs(lastVerticalAngle.Value - tpsInstrument.CurrentVA.Value) > ResourceIds.GetDouble(132834);
                    }
                }
            }
            return ResourceIds.GetInt(132842) != 0;
        }

        //---------------------------------
        // Hide GPS position
        //---------------------------------
        public void HideGPSPosition()
        {
            // The views are checked in order: CAD view, then the 3D viewer if it exists, then the
            // map. Only the first visible one hides its marker, and exceptions are swallowed.
            try
            {
                if (cadView.Visibility == ViewStates.Visible)
                {
                    cadView.HideCurrentPosition(ResourceIds.GetInt(132846) != 0);
                }
                else if (viewer3D != null && viewer3D.Visibility == ViewStates.Visible)
                {
                    viewer3D.HideCurrentPosition();
                }
                else if (mapViewer.Visibility == ViewStates.Visible)
                {
                    mapViewer.HideGPSPosition();
                }
            }
            catch
            {
            }
        }

        //---------------------------------
        // Update GPS position in map
        //---------------------------------
        public void UpdateGPSPositionMap()
        {
            // current GPS position
            GPSPosition gpsPosition;
            // When there is no fix, azimut keeps a default read from ResourceIds.
            double azimut = ResourceIds.GetDouble(132850);
            bool ok = gpsReceiver.GPSData.GetPosition(out gpsPosition);
            if (ok)
            {
                // The map takes its heading from the receiver's own Direction plus the offset, not
                // from the device sensor used by the CAD view.
                azimut = gpsReceiver.GPSData.Direction + surveyContext.GpsStore.DirectionOffset;
            }

            //
            mapViewer.UpdateGPSPosition(ok, gpsPosition, azimut, gpsReceiver.GPSData.ControlQualityStatus);
        }
    }
}
