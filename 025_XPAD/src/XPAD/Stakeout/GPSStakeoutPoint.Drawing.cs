/*
 * Drawing and event-handling part of the GPS stakeout activity. It wires the e-bubble menu to
 * calibration handlers and reconnects the GPS receiver in the background. It moves the
 * current-position marker toward the target on the CAD view and turns the session's CADOptions
 * bits into CAD display settings. It redraws the drawing with tolerance circles around the target,
 * switches between the map and stakeout views, and opens dialogs through StartActivityForResult
 * under request codes kept in fields. All of it shares the session, cadView, gpsReceiver and
 * targetPoint fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Runtime;
using Android.Widget;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using static MIRITIA.Components.UI.ToolBar;
using XPAD.GPS;
using Android.Hardware;
using Surveying;

namespace XPAD.Stakeout
{
    public partial class GPSStakeoutPoint : BaseActivity, IOnBarListener, ISensorEventListener
    {
        void SetupBubbleClick(object sender, System.EventArgs e)
        {
            // Each call builds a new EBubbleClick and replaces the bubbleClick reference, so the
            // handlers below are attached to that new instance only.
            bubbleClick = new Survey.EBubbleClick(this, session, gpsReceiver, bubbleView);
            bubbleClick.OnCalibrate += new EventHandler(OnBubbleCalibrate);
            // The dimension comes back as a float in pixels, and the int cast truncates it, so
            // 42.7 becomes 42.
            bubbleClick.DoClick((int)Resources.GetDimension(ResourceIds.GetInt(157467)));
            bubbleClick.OnCalibrateTiltedPole += new Survey.EventHandler_TiltedPole(OnTiltedPoleCalibrate);
            bubbleClick.OnExecuteAPK += new Survey.EventHandler_TiltedPole(OnExecuteApk);

        }

        void OnBubbleCalibrate(object sender, EventArgs e)
        {
            // The calibration dialog opens only when SensorsMode, cast to int, equals one specific
            // resource value. Its result comes back under bubbleRequestCode.
            bubbleCalibrating = ResourceIds.GetInt(157471) != 0;
            if ((int)session.SurveyConfig.SensorsMode == ResourceIds.GetInt(157475))
            {
                Intent dialogProps = new Intent(this, typeof(XPAD.Survey.DlgGPSBubbleCalibrate));
                StartActivityForResult(dialogProps, bubbleRequestCode);
            }
        }

        void OnTiltedPoleCalibrate(Survey.EBubbleClick menu)
        {
            menu.CalibrateTiltedPole(this, ResourceIds.GetInt(157479));
        }


        void OnExecuteApk(Survey.EBubbleClick menu)
        {
            // Measuring is stopped and the instrument disconnected before the external calibration
            // receives the receiver's Bluetooth address.
            StopMeasuring();
            MainActivity.AppActivity.DisconnectDevice(ResourceIds.GetInt(157483) != 0);
            // Convert.ToInt32 rounds a double to the nearest integer, with halves going to the
            // even neighbour. So an antenna height of 1.8 becomes 2, 2.5 becomes 2, and 0.4
            // becomes 0.
            menu.ExecuteCalibration(this, gpsReceiver.GPSProfile.ComSettings.BTAddress,
                Convert.ToInt32(gpsReceiver.GPSProfile.AntennaSettings.Height), ResourceIds.GetInt(157487));
        }

    	bool ConnectGpsInBackground(WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] args)
    	{
    	    // Thread.Sleep blocks the calling thread, so this method must run on a worker thread
    	    // and never on the UI thread.
    	    Thread.Sleep(ResourceIds.GetInt(157491));
    		MainActivity.AppActivity.ConnectInstrument(null, ResourceIds.GetInt(157495) != 0);
    		// gpsReceiver is read again after connecting, so later calls use whatever receiver
    		// object MainActivity.AppActivity.Gps now holds.
    		gpsReceiver = MainActivity.AppActivity.Gps;
    		return ResourceIds.GetInt(157499) != 0;
    	}

    	void RefreshOnUiThread(bool bReconnect)
    	{
            // RunOnUiThread posts RefreshGpsData to the UI thread, which lets this method be
            // called from the background connection thread.
            RunOnUiThread(RefreshGpsData);
    	}

    	void UpdatePosition(GPSPosition gpsPos,bool bCoords, XYZPoint pos, double dDir) 
    	{ 
            // While the CAD view is hidden, no marker state is touched.
            if (cadView.Visibility == ViewStates.Visible)
            {
               
                // Quality is copied before the marker moves, so the marker is drawn with the
                // current fix quality.
                cadView.GPSQuality = gpsPanel.ControlQuality;
                // A position counts only when its coordinates are valid; otherwise the marker
                // is hidden rather than left at a stale spot.
                if (bCoords)
                {
                    // The radius passed here is the distance tolerance scaled by the same resource
                    // factor as the outer circle in OnDrawRequested.
                    cadView.ShowCurrentPositionToTarget(pos.X, pos.Y, dDir,
                    targetPoint.X, targetPoint.Y, session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(157503), autoZoomEnabled);
                }
                else
                    cadView.HideCurrentPosition(ResourceIds.GetInt(157507) != 0);
            }
    	}

    	void HideCurrentPositionView() 
    	{ 
            if (cadView.Visibility == ViewStates.Visible)
            {
                cadView.HideCurrentPosition(ResourceIds.GetInt(157511) != 0);
            }
    	}

    	public void SetCADParameters()
        {
            // Each flag masks CADOptions with one resource value and compares the result with
            // another. For example, with mask and expected value both 4, options 6 give 6 & 4 = 4,
            // so the flag is on, while options 3 give 0, so it is off.
            cadView.UseUniqueColor = (((int)session.CadConfig.CADOptions & ResourceIds.GetInt(157515)) == ResourceIds.GetInt(157519));
            if (cadView.UseUniqueColor)
            {
                // UniqueColor is assigned only when the option is on; otherwise the view keeps its
                // previous colour.
                cadView.UniqueColor = session.CadConfig.MonoColor;
            }
            cadView.UseLinetypes = (((int)session.CadConfig.CADOptions & ResourceIds.GetInt(157523)) == ResourceIds.GetInt(157527));
            cadView.DisplayPointName = (((int)session.CadConfig.CADOptions & ResourceIds.GetInt(157531)) == ResourceIds.GetInt(157535));
            cadView.DisplayPointCode = (((int)session.CadConfig.CADOptions & ResourceIds.GetInt(157539)) == ResourceIds.GetInt(157543));
            cadView.DisplayPointElev = (((int)session.CadConfig.CADOptions & ResourceIds.GetInt(157547)) == ResourceIds.GetInt(157551));
            cadView.DisplayPointSymbol = (((int)session.CadConfig.CADOptions & ResourceIds.GetInt(157555)) == ResourceIds.GetInt(157559));
            cadView.DisplayPointDescription = (((int)session.CadConfig.CADOptions & ResourceIds.GetInt(157563)) == ResourceIds.GetInt(157567));

            // One options bit picks one of two resource-supplied line width factors.
            if (((int)session.CadConfig.CADOptions & ResourceIds.GetInt(157571)) == ResourceIds.GetInt(157575))
            {
                cadView.LineWidthFactor = ResourceIds.GetInt(157579);
            }
            else
            {
                cadView.LineWidthFactor = ResourceIds.GetInt(157583);
            }


            cadView.HQDrawing = (((int)session.CadConfig.CADOptions & ResourceIds.GetInt(157587)) == ResourceIds.GetInt(157591));

            // Unlike the settings above, this one does not depend on CADOptions.
            cadView.ZoomAllRecalcExtView = ResourceIds.GetInt(157595) != 0;
        }

        void OnCloseClick(object sender, EventArgs e)
        {
            this.Finish();
        }

        void OnDrawRequested(object sender, EventArgs e)
        {
            // Steps run in order: CAD settings, then the reference surface, then the point list,
            // then the tolerance circles.
            session.LoadCADSettings(cadView);
            // The reference surface is added only when a surface is set and its display is
            // enabled.
            if (session.SurveyConfig.IsReferenceSurface)
            {
                if (session.SurveyConfig.DisplayReferenceSurvey)
                {
                    session.AddReferenceSurface(cadView, session.SurveyConfig.ReferenceSurface);
                }
            }
            // While convertToGrid is set, the point list is not drawn, even when DisplayDrawing is
            // on.
            if (!convertToGrid)
            {
                if (session.SurveyConfig.DisplayDrawing)
                {
                    session.DrawPointList(cadView);
                }
            }
            // The tolerance is converted to a pixel length. The circles are skipped when it does
            // not exceed a resource threshold, which happens when the view is zoomed out far
            // enough.
            int pixXY = cadView.Drawing2Pixel((double)session.SurveyConfig.DistanceTolerance);
            if (pixXY > ResourceIds.GetInt(157599))
            {

                // Z is nullable, so .Value throws InvalidOperationException when the target point
                // has no elevation. The first circle uses the scaled tolerance, and the second,
                // below, uses the exact tolerance.
                cadView.DrawCircle(targetPoint.X, targetPoint.Y, targetPoint.Z.Value,
                    session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(157603),
                    (short)ResourceIds.GetInt(157607), (short)ResourceIds.GetInt(157611),
                    (short)ResourceIds.GetInt(157615), (short)ResourceIds.GetInt(157619), ResourceIds.GetSingle(157623), 
                    (DrawingMode)ResourceIds.GetInt(157627));

                cadView.DrawCircle(targetPoint.X, targetPoint.Y, targetPoint.Z.Value, session.SurveyConfig.DistanceTolerance, 
                    (short)ResourceIds.GetInt(157631), (short)ResourceIds.GetInt(157635), 
                    (short)ResourceIds.GetInt(157639), (short)ResourceIds.GetInt(157643), ResourceIds.GetSingle(157647), 
                (DrawingMode)ResourceIds.GetInt(157651));
            }
            // isTimerRunning is reset at the end of every draw, whether or not the circles were
            // drawn.
            isTimerRunning = ResourceIds.GetInt(157655) != 0;
        }

        void OnFirstModeSelected(object sender, EventArgs e)
        {
            // The two mode handlers differ only in the ActiveViewKind they store and the activate
            // method they call.
            activeView = (ActiveViewKind)ResourceIds.GetInt(157659);
            if (cadView.Visibility == ViewStates.Visible)
            {
                cadView.ShowZoomButtons();
            }
            ActivateMapView();
        }

        void OnSecondModeSelected(object sender, EventArgs e)
        {
            activeView = (ActiveViewKind)ResourceIds.GetInt(157663);
            if (cadView.Visibility == ViewStates.Visible)
            {
                cadView.ShowZoomButtons();
            }
            ActivateStakeoutView();
        }

        /// <summary>
        /// Counts the topo points of the current view when asked for it; otherwise all the
        /// topo points.
        /// </summary>
        void OnCountTopoPoints(bool bCurrentView, out int count)
        {
            if (bCurrentView)
            {
                session.CountTopoPointsInView(cadView.GetCurrentView(), out count);
                return;
            }
            session.CountTopoPoints(out count);
        }

        /// <summary>
        /// Leaves metrics unchanged and returns the other flag when no line type is stored
        /// under index; the indexer itself may throw for an unknown index.
        /// </summary>
        bool GetLinetype(short index, ref float[] metrics)
        {
            LayerInfo linetype = session.LineTypes[index];
            if (linetype != null)
            {
                metrics = linetype.Metrics;
                return ResourceIds.GetInt(157667) != 0;
            }
            return ResourceIds.GetInt(157671) != 0;
        }

        void SetButtonMarginDp()
        {
            // The cast throws InvalidCastException unless the bubble view sits in a
            // RelativeLayout. The edited params must be assigned back for the margin to take
            // effect.
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            // DPToPixel scales a density-independent value to the screen's pixels, whereas
            // ResetButtonMargin writes its value as raw pixels.
            layoutParams.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(157675));
            bubbleView.LayoutParameters = layoutParams;
        }

        void ResetButtonMargin()
        {
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            layoutParams.RightMargin = ResourceIds.GetInt(157679);
            bubbleView.LayoutParameters = layoutParams;
        }

        void UpdateAntennaHeightText()
        {
            double antennaHeight = gpsReceiver.GPSData.AntennaHeight;
            // The unformatted height is kept in Tag as a Java object, while Text shows the
            // formatted form.
            actionButton.Tag = (Java.Lang.Object)antennaHeight;
            actionButton.Text = session.LineStore.FormatName(antennaHeight);
        }

        private void OnAntennaHeightClick(object sender, EventArgs e)
        {
            Intent dialogProps = new Intent(this, typeof(XPAD.Survey.dlgAntennaHeight));
            StartActivityForResult(dialogProps, antennaHeightRequestCode);
        }

        void ShowActionMenu()
        {
            // Items are added in a fixed order. Each id given here is what OnMenuItemClick later
            // receives and compares.
            List<QuickAction> actions = new List<QuickAction>();
            actions.Add(new QuickAction(labels[ResourceIds.GetInt(157683)], ResourceIds.GetInt(157687)));
            // The job survey data item appears only when that feature is enabled in the main
            // activity.
            if (MainActivity.AppActivity.JobSurveyDataEnabled())
            {
                actions.Add(new QuickAction(labels[ResourceIds.GetInt(157691)], ResourceIds.GetInt(157695)));
            }
            actions.Add(new QuickAction(labels[ResourceIds.GetInt(157699)], ResourceIds.GetInt(157703)));
            if (LicenseManager.IsFeatureFour())
            {
                // Without a reference surface, the label is two fixed labels joined by a
                // string-table separator. With one, the surface's name takes the place of the
                // second label.
                if (!session.SurveyConfig.IsReferenceSurface)
                {
                    actions.Add(new QuickAction(string.Concat(labels[ResourceIds.GetInt(157707)], StringTable.GetString2(435), labels[ResourceIds.GetInt(157711)]), ResourceIds.GetInt(157715)));
                }
                else
                {
                    actions.Add(new QuickAction(string.Concat(labels[ResourceIds.GetInt(157719)], StringTable.GetString2(435),
                        session.Surfaces.GetSurfaceName(session.SurveyConfig.ReferenceSurfaceID)), ResourceIds.GetInt(157723)));
                }
            }
            // The dialog's width comes from a resource dimension truncated to int, and the click
            // callback is OnMenuItemClick.
            MIRITIA.Components.UI.Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(157727)], actions,
                ResourceIds.GetInt(157731) != 0, ResourceIds.GetInt(157735) != 0,
                (int)Resources.GetDimension(ResourceIds.GetInt(157739)),
                new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnMenuItemClick));
        }

        void OnMenuItemClick(int index)
        {
            try
            {
                // An index that matches none of the branches does nothing.
                if (index == ResourceIds.GetInt(157743))
                {
                    Intent noteIntent = new Intent(this, typeof(XPAD.Survey.FieldBookNoteActivity));
                    noteIntent.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(157747) != 0);
                    // The note activity is started under cancelResourceId as its request code.
                    StartActivityForResult(noteIntent, cancelResourceId);
                }
                else if (index == ResourceIds.GetInt(157751))
                {
                    Intent jobIntent = new Intent(this, typeof(XPAD.Survey.JobSurveyDataActivity));
                    StartActivityForResult(jobIntent, jobSurveyRequestCode);
                }
                else if (index == ResourceIds.GetInt(157755))
                {
                    // CheckEBubble is copied before settings open, so its earlier value is still
                    // at hand when the result returns.
                    eBubbleChecked = session.SurveyConfig.CheckEBubble;
                    Intent dialogProps = new Intent(this, typeof(XPAD.Settings.SettingsActivity));
                    dialogProps.PutExtra(StringTable.GetString2(696), ResourceIds.GetInt(157759));
                    StartActivityForResult(dialogProps, settingsRequestCode);
                }
                else if (index == ResourceIds.GetInt(157763))
                {
                    Intent surfaceIntent = new Intent(this, typeof(XPAD.Surfaces.dlgSelectRefSurface));
                    // The current surface id, cast to int, and the display flag travel as extras.
                    // The result returns under infoResourceId.
                    surfaceIntent.PutExtra(StringTable.GetString2(10011), (int)session.SurveyConfig.ReferenceSurfaceID);
                    surfaceIntent.PutExtra(StringTable.GetString2(10032), session.SurveyConfig.DisplayReferenceSurvey);
                    StartActivityForResult(surfaceIntent, infoResourceId);
                }
            }
            catch
            {
            }
        }
    }
}
