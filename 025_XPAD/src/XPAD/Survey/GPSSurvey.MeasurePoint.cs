/*
 * Records one GPS survey measurement. When no existing point is reused, it builds a new topo point
 * from currentPoint, saves it, puts it at the head of the survey list, adds it to the linework and
 * draws it on whichever views exist. It then fills a fieldbook GPS record with the receiver's
 * quality figures, base data and point link, saves it and puts it at the head of the fieldbook.
 * lastBaseName, lastBasePosition and lastBaseId carry the base identity across calls, so a base
 * point is looked up or created only when the base changes. RequestGisAndMeasure is the entry
 * point: it may open the GIS dialog and return without measuring, or call MeasurePoint directly.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Hardware;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using Surveying;

namespace XPAD.Survey
{
    public partial class GPSSurvey : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
    {
        #region Private Methods

        /// <summary>
        /// bSelectCode decides whether the code input is rewritten afterwards. sGISData is stored
        /// only on a newly created point. bUseDefaultHeight chooses dDefaultHeight over the
        /// receiver's antenna height for the rover.
        /// </summary>
        private void MeasurePoint(bool bSelectCode, string sGISData, bool bUseDefaultHeight, double dDefaultHeight)
        {
            continuousRecording = ResourceIds.GetInt(146089) != 0;

            // Snapshots the current position before currentPoint is renamed and changed at the end
            // of this method.
            averagePoint = currentPoint.PointPosition;
            averagePosition = currentPoint.PointGPSPosition;

            //LineWork point-------------------------------------

            bool bFirstDrawPoint = false;
            // The linework type is compared as an integer with a resource value. In that case,
            // with a current linework, the first point means the linework is still empty. Any
            // other type except None uses the manager's own flag, and None leaves false. This is
            // read before AddPoint is called below.
            if ((int)surveyContext.LineWorkManager.Type == ResourceIds.GetInt(146097) && surveyContext.LineWorkManager.CurrentLineWork != null)
            {
                bFirstDrawPoint = surveyContext.LineWorkManager.CurrentLineWork.PointCount == 0;
            }
            else if (surveyContext.LineWorkManager.Type != LineworkType.None)
            {
                bFirstDrawPoint = surveyContext.LineWorkManager.IsFirstDrawingPoint;
            }
            bool bDrawPoint = surveyContext.LineWorkManager.IsDrawingPoint;

            //LineWork point-------------------------------------

            TTopoPoint tmpTopoPoint = null;
            string tmpPointCode = currentPoint.PointCode;
            // With multiple codes, the code input's text replaces currentPoint.PointCode. The same
            // value goes to both the topo point and the fieldbook record.
            if (surveyContext.LineWorkManager.MultiCodes)
            {
                tmpPointCode = ((Android.Widget.TextView)codesInput.EditComponent).Text;
            }

            // A new topo point is created only when hasFix is false. Otherwise the fieldbook
            // record is linked to previousPoint.
            if (!hasFix)
            {
                // The description is saved before ApplySurveyCode and put back only when
                // isNetworkReady is set. That flag is reset to false near the end of every call.
                string code = currentPoint.PointDesc;
                ApplySurveyCode(ResourceIds.GetInt(146105) != 0, ResourceIds.GetInt(146109) != 0);

                if (isNetworkReady)
                {
                    currentPoint.PointDesc = code;
                }

                tmpTopoPoint = new TTopoPoint();
                tmpTopoPoint.GPSData = true;
                tmpTopoPoint.PointGPSPosition = currentPoint.PointGPSPosition;
                tmpTopoPoint.PointName = currentPoint.PointName;
                tmpTopoPoint.XYZData = currentPoint.XYZData;

                // The local position is copied only when XYZData is set, so a GPS-only point keeps
                // its default position.
                if (tmpTopoPoint.XYZData)
                {
                    tmpTopoPoint.PointPosition = currentPoint.PointPosition;
                }
                if (surveyMode == GPSSurveyMode.GPSMODE_PINVENTORY)
                {
                    tmpTopoPoint.PointType = TPointType.PointInventory;
                }
                else
                {
                    tmpTopoPoint.PointType = TPointType.PointField;
                }

                tmpTopoPoint.PointCode = tmpPointCode;
                tmpTopoPoint.PointDesc = currentPoint.PointDesc;
                tmpTopoPoint.LayerIndex = currentPoint.LayerIndex;
                tmpTopoPoint.ColorIndex = currentPoint.ColorIndex;
                tmpTopoPoint.PointSymbol = currentPoint.PointSymbol;
                tmpTopoPoint.SymbolSize = currentPoint.SymbolSize;
                tmpTopoPoint.GISData = sGISData;

                tmpTopoPoint.SetRTCM31(surveyContext.GpsStore);

                // The point is saved first, then inserted at index 0, so the list holds the newest
                // point first.
                tmpTopoPoint.SaveWithSound(surveyContext.Database);//Save

                surveyContext.Survey.TopoPoints.Insert(0, tmpTopoPoint);

                SavePointTask listTask = new SavePointTask(this, tmpTopoPoint);
                // The background task gets a one-element argument array holding an empty string.
                listTask.Execute(new Java.Lang.Object[1] { "" });

                // IndexOf returning 0 means the point name starts with the rover name constant.
                if (currentPoint.PointName.IndexOf(XPADEngine.uDefinitions_XPAD.MEASuR_BOOK_ROVER_NAME) == 0)
                {
                    isLoggingEnabled = true;
                }

                // Scan-center points are also passed to SavePoint, but only when scan areas are
                // drawn.
                if (surveyContext.SurveyConfig.ScanningSettings.DrawScanArea)
                {
                    if (IsScanCenterName(currentPoint.PointName))
                    {
                        SavePoint(tmpTopoPoint);
                    }
                }

                surveyContext.LineWorkManager.AddPoint(tmpTopoPoint, true);
                
                if (cadView != null)
                {
                    // The current-position marker is hidden before drawing. Only normal mode
                    // repaints here.
                    cadView.HideCurrentPosition(true);

                    bool bNeedReload = tmpTopoPoint.DrawWithLayer(surveyContext, cadView, MIRITIA.Cad.DrawingMode.cdmNormal);

                    if (surveyMode == GPSSurveyMode.GPSMODE_NORMAL )
                    {
                        cadView.Repaint();
                    }
                }

                if (mapViewer != null)
                {
                    // The map and 3D views are drawn only while visible. The GL entities are
                    // collected in a fresh list and then added in one call.
                    if (mapViewer.Visibility == ViewStates.Visible)
                    {
                        bool bDone = tmpTopoPoint.DrawOnOsmMap(surveyContext, mapViewer, MIRITIA.Cad.DrawingMode.cdmNormal);
                        mapViewer.MapFragment.Map.Invalidate();
                    }
                }

                if (glViewer != null)
                {
                    if (glViewer.Visibility == ViewStates.Visible)
                    {
                        List<MIRITIA.Cad.GLBasicEntity> array = new List<MIRITIA.Cad.GLBasicEntity>();
                        bool bDone = tmpTopoPoint.DrawBaseGL3DViewer(tmpTopoPoint.GetLayerColor(surveyContext), glViewer.GLView.GetRenderer(), array);
                        glViewer.GLView.AddGLEntities(array);
                    }
                }

                SaveViewVisibility();

                cadState(tmpTopoPoint);
            }

            //Fieldbook---------------------------------------------
            double dRMSMean, dRMSStdDev;
            int iEpochs;
            short sSatCountGPS, sSatCountGLS, sSatCountBDU, sSatCountGAL;
            float fHDOP, fVDOP, fPDOP, fGDOP, fHRMS, fVRMS, fXRMS, fYRMS;
            DateTime dDateTimeBegin, dDateTimeEnd;

            GPSFixQuality quality;
            // Every quality figure written to the fieldbook record below comes from this one call.
            gpsReceiver.GPSData.MeasureQuality(out iEpochs, out quality, out sSatCountGPS, out sSatCountGLS, out sSatCountBDU, out sSatCountGAL, out fHRMS, out fVRMS, out fXRMS, out fYRMS, out dRMSMean, out dRMSStdDev, out fHDOP, out fPDOP, out fVDOP, out fGDOP, out dDateTimeBegin, out dDateTimeEnd);

            bool bBaseRelativeResult = false;
            string baseName;
            bool bBaseRelativeMeasurement;
            MIRITIA.Core.GPSPosition basePos;

            gpsReceiver.GetBaseData(out baseName, out bBaseRelativeMeasurement, out basePos);

            FieldbookMeasureGPS measure = new FieldbookMeasureGPS();

            measure.LayerIndex = surveyContext.CadConfig.LayerMeasures;

            // Zero stays as the base antenna height unless a matching stored radio base supplies
            // one.
            measure.BaseAntennaHeight = 0.0f;
            measure.BaseName = baseName;
            if (bBaseRelativeMeasurement)
            {
                // With radio RTK and a valid stored base at the same 2D location, the stored
                // height replaces the reported one. The stored antenna height goes into the record
                // and into accuracy, for reuse when the base is unchanged.
                if (gpsReceiver.GPSProfile.RTKSettings.IsRadio())
                {
                    if (surveyContext.SurfaceStore.BasePos.ValidPosition())
                    {
                        if (surveyContext.SurfaceStore.BasePos.SamePosition2D(basePos))
                        {
                            basePos.Height = surveyContext.SurfaceStore.BasePos.Height;
                            measure.BaseAntennaHeight = surveyContext.SurfaceStore.BaseAntennaHeight;

                            accuracy = surveyContext.SurfaceStore.BaseAntennaHeight;
                        }

                    }
                }

                measure.BaseGPSPos = basePos;

                // Local XYZ for the base is computed only with a horizontal localization. The
                // result also decides XYZData of a newly created base point.
                if (surveyContext.GpsStore.HasHorizontalLocalization())
                {
                    bBaseRelativeResult = surveyContext.GpsStore.Forward(basePos.Latitude, basePos.Longitude, basePos.Height, out measure.BasePos.X, out measure.BasePos.Y, out measure.BasePos.Z);
                }
                else
                {
                    bBaseRelativeResult = false;
                }
                // For example, the first measurement against a base named B1 looks it up or
                // creates it and caches its DataFlags. A later measurement with the same name and
                // position reuses lastBaseId with no search, taking the antenna height from
                // accuracy.
                if (lastBaseName == baseName && lastBasePosition.SamePosition(basePos))
                {
                    measure.BaseID = lastBaseId;
                    measure.BaseAntennaHeight = (float)accuracy;
                }
                else
                {
                    lastBaseName = baseName;
                    lastBasePosition = basePos;

                    TTopoPoint tmpBaseTopoPoint;
                    // A base point is created only when no point of that name is found. It is then
                    // drawn, saved and inserted at the head of the list.
                    if (surveyContext.Survey.FindPointByName(lastBaseName, false, true, out tmpBaseTopoPoint) == false)
                    {
                        tmpBaseTopoPoint = new TTopoPoint();
                        tmpBaseTopoPoint.GPSData = true;
                        tmpBaseTopoPoint.PointGPSPosition = basePos;
                        tmpBaseTopoPoint.RTCM31Point = surveyContext.GpsStore.Rtcm31Enabled;

                        tmpBaseTopoPoint.PointName = lastBaseName;


                        tmpBaseTopoPoint.XYZData = bBaseRelativeResult;
                        if (bBaseRelativeResult)
                        {
                            tmpBaseTopoPoint.PointPosition = measure.BasePos;
                        }

                        tmpBaseTopoPoint.PointType = TPointType.PointGPSBase;

                        if (cadView != null)
                        {
                            cadView.HideCurrentPosition(true);

                            bool bNeedReload = tmpBaseTopoPoint.DrawWithLayer(surveyContext, cadView, MIRITIA.Cad.DrawingMode.cdmNormal);
                        }
                        tmpBaseTopoPoint.SaveWithSound(surveyContext.Database);//Save

                        surveyContext.Survey.TopoPoints.Insert(0, tmpBaseTopoPoint);
                    }
                    // DataFlags of the base point serves as the base ID and is cached for later
                    // calls.
                    measure.BaseID = tmpBaseTopoPoint.DataFlags;
                    lastBaseId = tmpBaseTopoPoint.DataFlags;
                }
            }

            measure.PointName = currentPoint.PointName;
            measure.PointCode = tmpPointCode;
            measure.PointDesc = currentPoint.PointDesc;
            measure.PointGPSPos = currentPoint.PointGPSPosition;
            measure.PointPos = currentPoint.PointPosition;
            // PointID comes from the new point, or else from previousPoint. If both are null it is
            // left unset.
            if (tmpTopoPoint != null)
            {
                measure.PointID = tmpTopoPoint.DataFlags;
            }
            else
            {
                if (previousPoint != null)
                {
                    measure.PointID = previousPoint.DataFlags;
                }
            }

            if (bUseDefaultHeight)
            {
                measure.RoverAntennaHeight = (float)dDefaultHeight;
            }
            else
            {
                measure.RoverAntennaHeight = (float)gpsReceiver.GPSData.AntennaHeight;
            }

            // The covariance terms are written straight into the record's fields.
            gpsReceiver.GPSData.MeasureCovarianceFactors(out measure.CovXX, out measure.CovXY, out measure.CovXZ, out measure.CovYY, out measure.CovYZ, out measure.CovZZ);
            measure.HDOP = fHDOP;
            measure.VDOP = fVDOP;
            measure.PDOP = fPDOP;
            measure.GDOP = fGDOP;
            measure.HRMS = fHRMS;
            measure.VRMS = fVRMS;
            measure.XRMS = fXRMS;
            measure.YRMS = fYRMS;
            measure.Quality = quality;
            measure.SatCountGPS = sSatCountGPS;
            measure.SatCountGLS = sSatCountGLS;
            measure.SatCountBDU = sSatCountBDU;
            measure.SatCountGAL = sSatCountGAL;
            measure.EpochsCount = iEpochs;
            // State starts as Valid, and flags are OR'ed on. 3D is added when currentPoint has XYZ
            // data.
            measure.State = MeasureGPSState.Valid;

            measure.SetRTCM31(surveyContext.GpsStore);
            measure.RTKExtraSafe = gpsReceiver.GPSProfile.RTKSettings.UseRTKExtraSafe;

            measure.AntennaTilt = gpsReceiver.GPSData.AntennaTilt;

            if (currentPoint.XYZData)
            {
                measure.State |= MeasureGPSState.MGPSSTATE_3D;
            }

            if (measure.BaseName.Length > 0)
            {
                // The base-relative flag needs a base name plus a nonzero latitude or longitude. A
                // base at 0,0 is not flagged.
                if (measure.BaseGPSPos.Latitude != 0 || measure.BaseGPSPos.Longitude != 0)
                {
                    measure.State |= MeasureGPSState.MGPSSTATE_BASERELATIVE;
                }

            }

            measure.UTCDateTimeBegin = dDateTimeBegin;
            measure.UTCDateTimeEnd = dDateTimeEnd;

            measure.GPSModelID = (short)gpsReceiver.GPSProfile.IDInstrument;
            // The antenna model ID is always stored as 0 here.
            measure.AntennaModelID = 0;

            measure.LineworkFirstPoint = bFirstDrawPoint;
            measure.LineworkPoint = bDrawPoint;

            // The record is saved and then put at the head of the fieldbook, newest first, like
            // the topo points.
            measure.Save(surveyContext.Database);
            surveyContext.Survey.Fieldbook.Insert(0, measure);

            // Area averaging runs only when an existing point was reused and the option bit is
            // set.
            if (hasFix && previousPoint != null)
            {
                if ((surveyContext.SurveyConfig.Options & TSurveyOptions.soAreaAveraging) == TSurveyOptions.soAreaAveraging)
                {
                    bool bDone = surveyContext.Survey.CalcPointAverage(previousPoint, false);
                }
            }

            if (tmpTopoPoint != null)
            {
                if ((surveyContext.LineWorkManager.LineworksActive))
                {
                    if (surveyContext.LineWorkManager.NeedRegen)
                    {
                        surveyContext.LineWorkManager.DrawCurrentLineWork();
                    }
                    
                }

                // The line store keeps the new point's name with currentPoint.PointCode, which may
                // differ from the multi-code text used above.
                surveyContext.LineStore.LastPoint.PointName = tmpTopoPoint.PointName;
                surveyContext.LineStore.LastPoint.PointCode = currentPoint.PointCode;
            }

            // An empty code clears the description before the next point.
            if (currentPoint.PointCode.Length == 0)
            {
                currentPoint.PointDesc = "";
            }

            // The name advances only after both records are saved, and the name input is updated
            // to match.
            currentPoint.PointName = surveyContext.NextPointName();

            ((Android.Widget.TextView)pointNameInput.EditComponent).Text = currentPoint.PointName;

            // The code input is rewritten when it differs or bSelectCode is false, unless a
            // linework command is active. ShowLineworkCode is true only while the text is being
            // set.
            if (currentPoint.PointCode != ((Android.Widget.TextView)codesInput.EditComponent).Text || bSelectCode == false)
            {
                if (surveyContext.LineWorkManager.LineworksCommandActive==false)
                {
                    ShowLineworkCode = true;

                    ((Android.Widget.TextView)codesInput.EditComponent).Text = currentPoint.PointCode;

                    ShowLineworkCode = false;
                }
            }

            isNetworkReady = false;

            // With the linework-and-average option, averaging opens and the method returns early.
            // This skips the quick-code step below.
            if (hasFix && previousPoint != null)
            {
                if ((surveyContext.SurveyConfig.Options & XPADOptions.OPTION_LINEWORK_AND_AVERAGE) == XPADOptions.OPTION_LINEWORK_AND_AVERAGE)
                {
                    OpenPointAverage(previousPoint);

                    return;
                }
            }

            // After a quick code on the first drawing point, the code selector reopens.
            if (surveyContext.SurveyConfig.MeasureAfterQuickCode)
            {
                if (codesInput.QuickCodeUsed)
                {
                    if (surveyContext.LineWorkManager.IsFirstDrawingPoint)
                    {
                        codesInput.OpenSelectSurveyCode();
                    }
                }
            }
        }

        /// <summary>
        /// The GIS string comes first here, unlike MeasurePoint. The dialog opens only with no fix,
        /// when GIS should be asked, the feature is licensed, GIS input is on and sGISData is
        /// nonempty. Its extras carry the code choice and height so measuring can go on afterwards.
        /// </summary>
        private void RequestGisAndMeasure(string sGISData, bool bSelectCode, bool bUseDefaultHeight, double dDefaultHeight)
        {
            if (hasFix == false)
            {
                if (surveyContext.LibraryGIS.CheckIfAskForGIS())
                {
                    //GIS
                    if (LicenseManager.IsFeatureTen() && surveyContext.LibraryGIS.InputGISData)
                    {
                        if (sGISData.Length > 0)
                        {
                            Intent i = new Intent(this, typeof(XPAD.GIS.dlgEditGISData));
                            i.PutExtra(XPAD.GIS.dlgEditGISData.PARAM_GISDATA, sGISData);
                            i.PutExtra(XPAD.GIS.dlgEditGISData.GIS_LOADED, true);
                            i.PutExtra(XPAD.GIS.dlgEditGISData.GIS_VIEWABLE, false);
                            i.PutExtra(XPAD.GIS.dlgEditGISData.SELECT_SURVEY_CODE, bSelectCode);
                            i.PutExtra(XPAD.GIS.dlgEditGISData.USE_DEFAULT_HEIGHT, bUseDefaultHeight);
                            i.PutExtra(XPAD.GIS.dlgEditGISData.DEFAULT_HEIGHT, dDefaultHeight);

                            StartActivityForResult(i, gisRequestCode);
                            return;
                        }
                    }

                    // The fallback paths pass an empty GIS string, not sGISData.
                    MeasurePoint(bSelectCode, "", bUseDefaultHeight, dDefaultHeight);
                    return;
                }
            }

            MeasurePoint(bSelectCode, "", bUseDefaultHeight, dDefaultHeight);
        }

        /// <summary>
        /// The intent carries no extras. The point reaches the averaging activity through the
        /// survey's temporary list, which is cleared first so it holds only this point.
        /// </summary>
        private void OpenPointAverage(TTopoPoint aPoint)
        {
            Intent i = new Intent(this, typeof(PointAverageActivity));
            surveyContext.Survey.ClearTmpTopoPointList();
            surveyContext.Survey.AddTmpTopoPointObj(aPoint);

            StartActivityForResult(i, pointAverageRequestCode);
        }

        private bool IsScanCenterName(string aPointName)
        {
            // This is a prefix test: IndexOf must find the scan-center prefix at position 0.
            return (aPointName.IndexOf(surveyContext.SurveyConfig.ScanningSettings.PrefixScanCenterName) == 0);
        }

        #endregion
    }
}
