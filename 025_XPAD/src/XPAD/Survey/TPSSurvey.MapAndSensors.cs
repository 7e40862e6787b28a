/*
 * Switches the survey screen between an online map view and a fallback CAD view, and drives line
 * work, the sensor bubble and the start of total-station measurements. InitializeMapView and
 * ShowFallbackView each set the shared delegates redrawHandler and completed, so later calls to
 * those delegates act on whichever view is currently shown. Sensor events feed m_BubblePos and may
 * queue a bubble calibration, gated by the calibrationRequested flag that the sensors menu sets. A
 * measurement starts in BeginMeasurement, passes ValidatePointName, and then goes through
 * AdvanceSurvey. When the point name already exists, the choice from the resulting menu is handled
 * in OnPointMenuItemClicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using XPAD.Instruments;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Net;
using Java.Util;
using MIRITIA.Instruments.GPS;
using XPAD.MAP;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.TPS;
using Android.Preferences;
using Android.Provider;
using Osmdroid.Views.Overlay;
using MIRITIA.Cad;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Components.UI.QuickActionWidget;
using Android.Views.InputMethods;
using static MIRITIA.Messages;
using Android.Hardware;
using MIRITIA.Core;
using MIRITIA.GMaps.WMS;
using Surveying;

namespace XPAD.Survey
{
    public partial class TPSSurvey : BaseActivity, IOnBarListener,ISensorEventListener, IOnQuickActionClickListener
    {
        private void OnLineWorkSaved(MIRITIA.Messages.DialogButton eButton, object sender)
        {

            // Only the button whose id matches the configured value creates line work; any other
            // button leaves the polyline unsaved.
            if ((int)eButton == ResourceIds.GetInt(265529))
            {

                // A direct cast, so a sender of another type throws here, while a null sender
                // passes and is filtered by the check below.
                PolylineEntity cPolyline = (PolylineEntity)sender;

                if (cPolyline != null)
                {
                    cPolyline.IsSplineFit = ResourceIds.GetInt(265533) != 0;
                    // The polyline is saved before AddLineWork wraps it, so the new line work
                    // refers to a stored entity.
                    cPolyline.Save(surveyContext.Database);
                    // insert a line and add the control point
                    TLinework cLinework = surveyContext.LineWorkManager.AddLineWork(cPolyline);
                    surveyContext.LineWorkManager.UpdateLastPoint(cLinework);
                    // The new line work must be made current before DrawCurrentLineWork, because
                    // that call draws whichever line work is current.
                    surveyContext.LineWorkManager.SetCurrentLineWork(cLinework);
                    surveyContext.LineWorkManager.DrawCurrentLineWork();
                }


            }
        }

        private void SetBubbleMarginDp()
        {
            // The right margin is changed on the existing params, which are then assigned back so
            // the view picks up the new margin.
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            // The configured value is in dp and is converted to pixels using this activity's
            // display metrics, so the margin looks the same across screen densities.
            layoutParams.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(265537));
            bubbleView.LayoutParameters = layoutParams;
        }

        private void SetBubbleMarginPixels()
        {
            RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            // Unlike SetBubbleMarginDp, this value is applied as raw pixels with no density
            // conversion.
            layoutParams.RightMargin = ResourceIds.GetInt(265541);
            bubbleView.LayoutParameters = layoutParams;
        }
    
        void InitializeMapView()
        {

            // Runs the completion callback of the previous view mode before the handlers are
            // replaced below.
            completed.Invoke();
            try
            {
                // The map is asked to regenerate only when the database was written after the last
                // initialisation; recording LastWriteTicks next means an unchanged database skips
                // that work on the next call.
                mapViewer.InitializeMap(this, surveyContext.Database.LastWriteTicks > elapsedTicks);
                elapsedTicks = surveyContext.Database.LastWriteTicks;

                cadView.Visibility = (ViewStates)ResourceIds.GetInt(265545);
                mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(265549);

                // On success, redraws go to RedrawCurrentView and completion hides the GPS marker;
                // any exception instead falls through to ShowFallbackView.
                redrawHandler = new PositionCallback(RedrawCurrentView);
                completed = new CompletionCallback(HideGpsMarker);
            }
            catch
            {
                ShowFallbackView(null, null);
            }
        }


        void ShowFallbackView(object sender, EventArgs args)
        {
            // Swaps visibility back to the CAD view and points both shared delegates at the
            // CAD-side handlers, so later redraws stop touching the map.
            mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(265553);
            cadView.Visibility = (ViewStates)ResourceIds.GetInt(265557);

            redrawHandler = new PositionCallback(RefreshDisplay);
            completed = new CompletionCallback(HideDirection);
        }

        void ApplyMapSource(MIRITIA.GMaps.OsmMapViewer sender, bool bWMS)
        {
            // The base map source changes only for a WMS request: OnlineMode chooses between the
            // online map and the offline map.
            if (bWMS)
            {
                if (surveyContext.MapsConfig.OnlineMode)
                {
                    mapViewer.CurrentMapOnline = surveyContext.MapsConfig.MapOnline;
                }
                else
                {
                    mapViewer.SetOfflineMap(surveyContext.MapsConfig.MapOnffline);
                }
            }

            // Survey and topo-point overlays are regenerated on the given viewer whether or not
            // the source changed.
            surveyContext.Survey.RegenOsmMap(sender);
            surveyContext.Survey.TopoPoints.RegenOsmMap(surveyContext, sender);


        }

        void LoadWmsLayers(bool bOnlineMode)
        {


            List<TWMSMap_Server> WMSList = null;
            if (bOnlineMode)
            {
                // The online or offline server list is copied, so the viewer gets its own list
                // rather than the configuration's collection.
                WMSList = surveyContext.MapsConfig.WMSOnlineList.ToList<TWMSMap_Server>();
            }
            else
            {
                WMSList = surveyContext.MapsConfig.WMSOfflineList.ToList<TWMSMap_Server>();
            }
            if (WMSList != null)
            {
                mapViewer.LoadWMSLayer(WMSList, bOnlineMode, ResourceIds.GetInt(265561) != 0);
            }           
           

        }

        private void RefreshTopoPoints(MIRITIA.GMaps.OsmMapViewer sender)
        {
            surveyContext.Survey.RegenOsmMap(sender);
        }


        private void OnMarkerClicked(Marker sender)
        {
            if (sender != null){
                // find the selected point in the map
                TTopoPoint thePoint;
                // The marker title is used as the point name to find the matching survey point.
                if (surveyContext.Survey.FindPointByName(sender.Title, ResourceIds.GetInt(265565) != 0, ResourceIds.GetInt(265569) != 0, out thePoint)){
                    this.HandlePointSelected(thePoint);
                }
            }
        }

        void ShowMapSelector()
        {
            XPAD.MAP.dlgSelectMap.SelectMap(this, ResourceIds.GetInt(265573), mapViewer);
        }

        void OnBubbleLayoutDp(object sender, EventArgs e)
        {
            this.SetBubbleMarginDp();
        }

        void OnBubbleLayoutPixels(object sender, EventArgs e)
        {
            SetBubbleMarginPixels();
        }

   

        private void RedrawCurrentView()
        {
            // Nothing is drawn unless the angle changed or the line work manager reports that it
            // needs regeneration.
            if (HasAngleChanged() || surveyContext.LineWorkManager.NeedRegen)
            {
                if (gpsFollowEnabled){
                    // In GPS-follow mode with no active line work and a GPS-based point, only the
                    // GPS position is drawn and the method returns before the line work is drawn.
                    if ((!surveyContext.LineWorkManager.LineworksActive) && (topoPoint.GPSData)){
                        mapViewer.DrawCurrentTopoPoint(topoPoint.PointGPSPosition);
                        return;
                    }
                }
                surveyContext.LineWorkManager.DrawCurrentLineWork();
            }
        }



        private void HideGpsMarker()
        {
            mapViewer.HideGPSPosition();
        }

        public void OnAccuracyChanged(Sensor sensor, SensorStatus accuracy)
        {
        }

        /// <summary>
        /// Synchronized locks on the instance, so overlapping sensor callbacks update m_BubblePos
        /// one at a time.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public virtual void OnSensorChanged(SensorEvent e)
        {
            // StartBubbleCalibration is queued on the UI thread because it touches views. This
            // method does not change calibrationRequested, so every event that passes this check
            // queues another call.
            if (!calibrationRequested && surveyContext.SurveyConfig.CheckEBubble)
            {
                RunOnUiThread(new Action(StartBubbleCalibration));
            }
            m_BubblePos.SetSensorEventData(e);
        }

        void ShowSensorsMenu(object sender, EventArgs e)
        {
            List<QuickAction> items = new List<QuickAction>();
            // The "Check Sensors" entry appears only for one sensors mode, while the second entry
            // is always offered.
            if ((int)surveyContext.SurveyConfig.SensorsMode == ResourceIds.GetInt(265577))
                items.Add(new QuickAction(messages[ResourceIds.GetInt(265581)], ResourceIds.GetInt(265585))); // Check Sensors
            items.Add(new QuickAction(messages[ResourceIds.GetInt(265589)], ResourceIds.GetInt(265593))); // Calibraction is not required
            Dialogs.DialogMenuList(this, messages[ResourceIds.GetInt(265597)], items, ResourceIds.GetInt(265601) != 0, ResourceIds.GetInt(265605) != 0,
                (int)this.Resources.GetDimension(ResourceIds.GetInt(265609)), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnSensorsMenuItemClicked));

        }

        
        private void OnSensorsMenuItemClicked(int which)
        {
            if (which == ResourceIds.GetInt(265613))
            {
                // Setting this flag closes the gate in OnSensorChanged, which then stops queuing
                // calibrations.
                calibrationRequested = ResourceIds.GetInt(265617) != 0;
                return;
            }
            if (which == ResourceIds.GetInt(265621)) //No calibration required
            {
                // Changes the stored sensors mode and the bubble visibility together, so the
                // choice is kept as well as shown.
                surveyContext.SurveyConfig.SensorsMode = (TCheckSensorsMode)ResourceIds.GetInt(265625);
                bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(265629);
            }
        }

        void OnAddLineWorkClicked(object sender, EventArgs e)
        {
            // Clears any pending start-point selection before a new line work is begun.
            surveyContext.LineWorkManager.ResetSelectStartPoint();
            // Depending on the line work type, one of two dialogs opens, each with its own request
            // code, so the returned result can be told apart.
            if ((int)surveyContext.LineWorkManager.Type != ResourceIds.GetInt(265633)){
                Intent _lineWorkIntent = new Intent(this, typeof(dlgLineWorkTools));
                StartActivityForResult(_lineWorkIntent, ResourceIds.GetInt(265637));

            }
            else {
                Intent _lineWorkIntent = new Intent(this, typeof(dlgLineWork));
                StartActivityForResult(_lineWorkIntent, ResourceIds.GetInt(265641));
            }

        }

        public void OnQuickActionClicked(MIRITIA.Components.UI.QuickActionWidget widget, int position, int tag)
        {
            // Every quick action runs the current completion callback, whatever its position or
            // tag.
            completed.Invoke();
        }

        void ApplyGpsFollowSetting()
        {
            // This flag is read by RedrawCurrentView to choose GPS-position drawing over line work
            // drawing.
            gpsFollowEnabled = ResourceIds.GetInt(265645) != 0;

            FinishOnUiThread(ResourceIds.GetInt(265649));

        }
        

        private void BeginMeasurement(bool showCode)
        {
            // The same call toggles: while the instrument is measuring, it cancels instead of
            // starting a new measurement.
            if (!tpsInstrument.IsMeasuring)
            {
                isRecording = ResourceIds.GetInt(265653) != 0;
                gisPromptDone = ResourceIds.GetInt(265657) != 0;
                // Cleared so that a point from an earlier measurement is not carried into this
                // one.
                currentPoint = null;

                // Both checks must pass before the survey advances. ValidatePointName may instead
                // open a menu whose handler advances the survey later.
                if (ValidatePointName() && ValidateFace(ResourceIds.GetInt(265661)))
                {
                    AdvanceSurvey(ResourceIds.GetInt(265665) != 0, ResourceIds.GetInt(265669) != 0);
                }
            }
            else
            {
                CancelMeasure();
            }
        }



        private void ReadTpsMeasurement()
        {
            double dHorAng;
            double dVerAng;
            MIRITIA.Core.XDouble dDist;
            // In one EDM mode the survey advances at once without reading angles.
            if ((int)tpsInstrument.GetEDMMode() == ResourceIds.GetInt(265673))
            {
                AdvanceSurvey(ResourceIds.GetInt(265677) != 0, ResourceIds.GetInt(265681) != 0);
                return;
            }

            // Polls the instrument a bounded number of times and sleeps between failed reads. If
            // every attempt fails, the method returns without advancing, and the sleeps block the
            // calling thread.
            for (int i = ResourceIds.GetInt(265685); i < ResourceIds.GetInt(265717); i += ResourceIds.GetInt(265713))
            {
                if (tpsInstrument.ReadTPSData(ResourceIds.GetInt(265689) != 0, ResourceIds.GetInt(265693) != 0, out dHorAng, out dVerAng, out dDist))
                {
                    horizontalAngle = dHorAng;
                    // The vertical angle is taken only for one vertical-angle setting of the
                    // profile. Otherwise verticalAngle keeps its previous value.
                    if ((int)tpsInstrument.TPSProfile.TPSSettings.VerticalAngle == ResourceIds.GetInt(265697))
                    {
                        verticalAngle = dVerAng;
                    }
                    AdvanceSurvey(ResourceIds.GetInt(265701) != 0, ResourceIds.GetInt(265705) != 0);
                    return; /*Exit from function*/
                }
                else
                {
                    Thread.Sleep(ResourceIds.GetInt(265709));
                }
            }
            
        }

        private bool ValidatePointName()
        {
            bool bResult = ResourceIds.GetInt(265721) != 0;
            // Names are trimmed and upper-cased before checking, so " p12 " is looked up as "P12".
            string textName = pointNameInput.EditComponent.Text.Trim().ToUpper();
            if( ( textName.Length == 0 )
                || ( !MIRITIA.Core.Common.ValidNameExt( textName ) ) )
            {
                // An empty or invalid name is replaced with the next suggested name and focused,
                // so the user can accept it and retry.
                pointNameInput.EditComponent.Text = surveyContext.NextPointName();
                pointNameInput.EditComponent.RequestFocus();
                bResult = ResourceIds.GetInt(265725) != 0;
                MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, messages[ResourceIds.GetInt(265729)]);
            }
            else
            {
                TTopoPoint checkPoint ;
                if( surveyContext.Survey.FindPointByName( textName
                                                            , ResourceIds.GetInt(265733) != 0
                                                            , ResourceIds.GetInt(265737) != 0
                                                            , out checkPoint ) )
                {
                    // Get a internal name
                    string nuevoNombre = surveyContext.NextPointNameAfter(textName);

                    List<QuickAction> items = new List<QuickAction>();
                    items.Add(new QuickAction(messages[ResourceIds.GetInt(265741)], ResourceIds.GetInt(265745)));
                    items.Add(new QuickAction(messages[ResourceIds.GetInt(265749)], ResourceIds.GetInt(265753)));
                    items.Add(new QuickAction(messages[ResourceIds.GetInt(265757)], ResourceIds.GetInt(265761)));
                    items.Add(new QuickAction(messages[ResourceIds.GetInt(265765)] + StringTable.GetString2(435) + nuevoNombre, ResourceIds.GetInt(265769)));
                    // The dialog returns at once, and the user's choice arrives later in
                    // OnPointMenuItemClicked, which does the store, overwrite or rename.
                    Dialogs.DialogMenuList(this, messages[ResourceIds.GetInt(265773)], items, ResourceIds.GetInt(265777) != 0, ResourceIds.GetInt(265781) != 0,
                        (int)this.Resources.GetDimension(ResourceIds.GetInt(265785)), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnPointMenuItemClicked));

                    // The store operation has been canceled
                    bResult = ResourceIds.GetInt(265789) != 0;

                }
            }

            return bResult;
        }

        void OnPointMenuItemClicked(int which)
        {
            try
            {
                // Choices below the lower bound end here without action; only choices up to the
                // upper bound are handled below.
                if (which < ResourceIds.GetInt(265793))
                {
                    return;
                }
                else
                {
                    if (which <= ResourceIds.GetInt(265797))
                    {
                        // The name is read again from the input field because the dialog was shown
                        // asynchronously, and the existing point is looked up once more.
                        string thePointName = pointNameInput.EditComponent.Text.Trim().ToUpper();
                        TTopoPoint theMeasure;

                        if (surveyContext.Survey.FindPointByName(thePointName, ResourceIds.GetInt(265801) != 0, ResourceIds.GetInt(265805) != 0, out theMeasure))
                        {
                            if (which == ResourceIds.GetInt(265809)) // Delete Value
                            {
                                // The point is marked deleted and saved, then redrawn on the CAD
                                // view in the configured drawing mode, and only then removed from
                                // the survey's measures.
                                theMeasure.Deleted = ResourceIds.GetInt(265813) != 0;
                                theMeasure.Save(surveyContext.Database);

                                if (this.cadView != null)
                                {
                                    theMeasure.DrawWithLayer(surveyContext, this.cadView, (DrawingMode)ResourceIds.GetInt(265817));
                                }

                                surveyContext.Survey.DeleteMeasure(theMeasure);
                                AdvanceSurvey(ResourceIds.GetInt(265821) != 0, ResourceIds.GetInt(265825) != 0);
                            }
                            else if (which == ResourceIds.GetInt(265829))
                            {
                                // Reuses the existing point as currentPoint and sets the GIS and
                                // stored flags before advancing.
                                gisPromptDone = ResourceIds.GetInt(265833) != 0;
                                isPointStored = ResourceIds.GetInt(265837) != 0;

                                currentPoint = theMeasure;
                                AdvanceSurvey(ResourceIds.GetInt(265841) != 0, ResourceIds.GetInt(265845) != 0);
                            }
                            else if (which == ResourceIds.GetInt(265849))
                            {
                                // Like the branch above, but only the recording flag changes
                                // before the existing point is reused.
                                isRecording = ResourceIds.GetInt(265853) != 0;

                                currentPoint = theMeasure;
                                AdvanceSurvey(ResourceIds.GetInt(265857) != 0, ResourceIds.GetInt(265861) != 0);
                            }
                            else if (which == ResourceIds.GetInt(265865)) // Change Point Name
                            {
                                // The rename updates both the input field and topoPoint, so the
                                // displayed name and the stored name stay in step.
                                string theNewPointName = surveyContext.NextPointNameAfter(thePointName);

                                pointNameInput.EditComponent.Text = theNewPointName;
                                topoPoint.PointName = theNewPointName;
                                AdvanceSurvey(ResourceIds.GetInt(265869) != 0, ResourceIds.GetInt(265873) != 0);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
