/*
 * Builds and saves surveyed points measured with a total station. MeasurePoint fills the shared
 * topoPoint from the station setup, the name and code inputs and the instrument settings. It then
 * either hands that point to the StorePoint activity through an intent, or passes the pending
 * measurement result to ProcessMeasurement. SaveMeasuredPoint has three cases. It may save a copy
 * of topoPoint as a new point, update the height of currentPoint, or save no point. It can also
 * write a fieldbook observation, then update linework, the CAD and map views and the last-point
 * names. Between measurements the two methods share topoPoint, currentPoint and the flags
 * isMeasuring, isCalibrated, isRecording, gisPromptDone and gpsFollowEnabled.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Runtime;
using Android.OS;
using Android.Hardware;
using Android.App;
using Android.Text;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Monitor;
using MIRITIA.Chart;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Components.UI.Dialogs;
using static MIRITIA.Components.UI.QuickActionWidget;
using Surveying;

namespace XPAD.Survey
{
	public partial class TPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener, IOnQuickActionClickListener
	{
		private void MeasurePoint()
		{
			// GPSData starts from a configured flag. It is replaced only when horizontal
			// localization exists, and then it holds whether TryInverse succeeded, with the
			// outputs written straight into PointGPSPosition.
			topoPoint.GPSData = (ResourceIds.GetInt(266749) != 0);
			if (surveyContext.LocalizationService.HasHorizontalLocalization())
			{
				topoPoint.GPSData = surveyContext.LocalizationService.TryInverse(topoPoint.PointPosition.Y, topoPoint.PointPosition.X, topoPoint.PointPosition.Z, out topoPoint.PointGPSPosition.Latitude, out topoPoint.PointGPSPosition.Longitude, out topoPoint.PointGPSPosition.Height);
			}
			topoPoint.ReferenceStation = surveyContext.StationSetup.StationName;
			// Name and code text are trimmed and upper-cased, so stray spaces or lower case typed
			// by the user do not reach the saved point.
			topoPoint.PointName = pointNameInput.EditComponent.Text.Trim().ToUpper();
			topoPoint.XYZData = (ResourceIds.GetInt(266753) != 0);
			topoPoint.PointType = (TPointType)ResourceIds.GetInt(266757);
			string strPointCode = codesInputPanel.EditComponent.Text.Trim().ToUpper();
			// With multiple codes the code on topoPoint is left as it was. The normalized text
			// still goes to StorePoint and ProcessMeasurement.
			if (!surveyContext.LineWorkManager.MultiCodes)
			{
				topoPoint.PointCode = strPointCode;
			}
			// The code description is derived from the normalized code text and the point's
			// current description, and it is used only as an intent extra.
			string strPointDescCode = GetCodeDescription(strPointCode, topoPoint.PointDesc);
			// ReflectorLess is true only when the instrument's configured reflector type equals
			// the configured value.
			topoPoint.ReflectorLess = ((int)tpsInstrument.TPSProfile.TPSSettings.ReflectorType == ResourceIds.GetInt(266761));
			MainActivity.AppActivity.SmartPoleManager.PointPosition = topoPoint.PointPosition;
			// isPointStored chooses between opening the StorePoint screen and processing the
			// pending result directly.
			if (isPointStored)
			{
				// When both conditions match, the activity finishes and neither the store screen
				// nor ProcessMeasurement runs.
				if (measureMode == TPSMeasureMode.tmmNone && currentState == ResourceIds.GetInt(266765))
				{
					FinishOnUiThread(ResourceIds.GetInt(266769));
					return;
				}
				try
				{
					Intent intent = new Intent(this, typeof(StorePoint));
					// The temporary list is cleared before the add, so it holds only this point
					// when StorePoint runs.
					surveyContext.LineProcessor.ClearTmpTopoPointList();
					surveyContext.LineProcessor.AddTmpTopoPointObj(topoPoint);
					intent.PutExtra(StringTable.GetString2(1391), ResourceIds.GetInt(266773) != 0);
					intent.PutExtra(StringTable.GetString2(1418), ResourceIds.GetInt(266777) != 0);
					intent.PutExtra(StringTable.GetString2(969), topoPoint.PointName);
					intent.PutExtra(StringTable.GetString2(982), strPointCode);
					intent.PutExtra(StringTable.GetString2(995), strPointDescCode);
					intent.PutExtra(StringTable.GetString2(1435), ResourceIds.GetInt(266781) != 0);
					intent.PutExtra(StringTable.GetString2(3025), BuildRows());
					// The outcome comes back through the activity-result path with this request
					// code. Returning here keeps ProcessMeasurement from also running.
					StartActivityForResult(intent, ResourceIds.GetInt(266785));
					return;
				}
				catch
				{
					// On any exception while building or starting the intent, the method returns
					// without processing the measurement.
					return;
				}
			}
			// The pending result is passed on field by field, along with the same normalized code
			// string.
			ProcessMeasurement(strPointCode, pendingResult.Succeeded, pendingResult.MeasuredPoint, pendingResult.ReferencePoint, pendingResult.IsFinal, pendingResult.Distance);
		}

		private void SaveMeasuredPoint(
			XYZPoint PointAux1,
			XYZPoint PointAux2,
			bool bNoShowP3D,
			string GISData)
		{
			// Convenience overload that supplies the heredity flag and the prism height from
			// configured values.
			SaveMeasuredPoint(PointAux1, PointAux2, bNoShowP3D, GISData, ResourceIds.GetInt(266789) != 0, ResourceIds.GetDouble(266793));
		}

		private void SaveMeasuredPoint(
			XYZPoint PointAux1,
			XYZPoint PointAux2,
			bool bNoShowP3D,
			string GISData,
			bool bUseHereditySurveyPrismHeight,
			double newPrismHeight)
		{
			TTopoPoint newPoint = null;
			// pCode defaults to topoPoint's code. With multiple codes it is the raw panel text,
			// which unlike in MeasurePoint is neither trimmed nor upper-cased.
			string pCode = topoPoint.PointCode;
			if (surveyContext.LineWorkManager.MultiCodes)
			{
				pCode = codesInputPanel.EditComponent.Text;
			}
			// If neither recording nor GIS prompt is active, a new point is created. If the GIS
			// prompt is done and a current point exists, only its height is updated. Otherwise
			// only gpsFollowEnabled changes.
			if (!isRecording && !gisPromptDone)
			{
				// The description is captured before StorePointCode and written back while
				// isMeasuring is set, so the point keeps the description it had before that call.
				string pDesc = topoPoint.PointDesc;
				StorePointCode(ResourceIds.GetInt(266801) != 0, ResourceIds.GetInt(266805) != 0);
				if (isMeasuring)
				{
					topoPoint.PointDesc = pDesc;
				}
				// A separate TTopoPoint is built field by field, so topoPoint can be renamed and
				// reused for the next measurement without touching the saved point.
				newPoint = new TTopoPoint();
				newPoint.GPSData = topoPoint.GPSData;
				newPoint.PointGPSPosition = topoPoint.PointGPSPosition;
				newPoint.PointName = topoPoint.PointName;
				newPoint.XYZData = topoPoint.XYZData;
				// The position is copied only when XYZData is set. Otherwise newPoint keeps its
				// default position.
				if (newPoint.XYZData)
				{
					newPoint.PointPosition = topoPoint.PointPosition;
				}
				if (isCalibrated)
				{
					newPoint.PointType = (TPointType)ResourceIds.GetInt(266809);
				}
				else
				{
					newPoint.PointType = (TPointType)ResourceIds.GetInt(266813);
				}
				newPoint.PointCode = pCode;
				newPoint.PointDesc = topoPoint.PointDesc;
				newPoint.LayerIndex = topoPoint.LayerIndex;
				newPoint.ColorIndex = topoPoint.ColorIndex;
				newPoint.PointSymbol = topoPoint.PointSymbol;
				newPoint.SymbolSize = topoPoint.SymbolSize;
				newPoint.ReflectorLess = topoPoint.ReflectorLess;
				newPoint.GISData = GISData;
				newPoint.SaveWithSound(surveyContext.Database);
				// The new point is inserted into the in-memory list at a configured index after
				// the database save.
				surveyContext.LineProcessor.TopoPoints.Insert(ResourceIds.GetInt(266817), newPoint);
				if (mapViewer != null)
				{
					if (mapViewer.Visibility == ViewStates.Visible)
					{
						bool FullSize = newPoint.DrawOnOsmMap(surveyContext, mapViewer, (DrawingMode)ResourceIds.GetInt(266821));
						mapViewer.MapFragment.Map.Invalidate();
					}
				}
				// Calibrated points are also collected in topoPoints, and the list is created on
				// first use.
				if (isCalibrated)
				{
					if (topoPoints == null)
					{
						topoPoints = new List<TTopoPoint>();
					}
					topoPoints.Add(newPoint);
				}
				gpsFollowEnabled = (ResourceIds.GetInt(266825) != 0);
			}
			else if (gisPromptDone && currentPoint != null)
			{
				currentPoint.PointPosition.Z = topoPoint.PointPosition.Z;
				currentPoint.Save(surveyContext.Database);
			}
			else
			{
				gpsFollowEnabled = (ResourceIds.GetInt(266829) != 0);
			}
			bool FieldWithData = false;
			// The measure mode decides whether a fieldbook observation is written at all.
			if ((int)measureMode == ResourceIds.GetInt(266833))
			{
				FieldWithData = (ResourceIds.GetInt(266837) != 0);
			}
			else
			{
				FieldWithData = (ResourceIds.GetInt(266841) != 0);
			}
			FieldbookMeasureTPS observationNew = null;
			if (FieldWithData)
			{
				observationNew = new FieldbookMeasureTPS();
				observationNew.LayerIndex = surveyContext.ProjectFile.LayerMeasures;
				observationNew.AzimutCorr = surveyContext.StationSetup.CorrectionAngle;
				observationNew.Refraction = tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity;
				observationNew.HorizAngle = horizontalAngle;
				observationNew.VertAngle = verticalAngle;
				observationNew.SlopeDist = distance;
				observationNew.InstrumentHeight = surveyContext.StationSetup.InstrumHeight;
				observationNew.StationID = surveyContext.StationSetup.StationID;
				observationNew.StationName = surveyContext.StationSetup.StationName;
				observationNew.StationPos = surveyContext.StationSetup.StationPos;
				observationNew.PointName = topoPoint.PointName;
				observationNew.PointCode = pCode;
				observationNew.PointDesc = topoPoint.PointDesc;
				observationNew.PointPos = topoPoint.PointPosition;
				// PointID comes from the new point if one was made, otherwise from currentPoint.
				// If neither exists it keeps its default.
				if (newPoint != null)
				{
					observationNew.PointID = newPoint.DataFlags;
				}
				else if (currentPoint != null)
				{
					observationNew.PointID = currentPoint.DataFlags;
				}
				if (bUseHereditySurveyPrismHeight)
				{
					observationNew.PrismHeight = (float)newPrismHeight;
				}
				else
				{
					observationNew.PrismHeight = GetTargetHeight();
				}
				observationNew.PointAux1 = PointAux1;
				observationNew.PointAux2 = PointAux2;
				observationNew.ReflectorType = tpsInstrument.TPSProfile.TPSSettings.ReflectorType;
				observationNew.MeasureMode = measureMode;
				// Each listed measure mode fills the three offset fields from different state. Any
				// other mode leaves them unset.
				if ((int)measureMode == ResourceIds.GetInt(266845))
				{
					observationNew.OffsetDistance = northOffset;
					observationNew.OffsetOffset = eastOffset;
					observationNew.OffsetVertical = angleOffset;
				}
				else if ((int)measureMode == ResourceIds.GetInt(266849))
				{
					observationNew.OffsetDistance = horizontalReading;
					observationNew.OffsetOffset = ResourceIds.GetDouble(266853);
					observationNew.OffsetVertical = ResourceIds.GetDouble(266861);
				}
				else if ((int)measureMode == ResourceIds.GetInt(266869))
				{
					observationNew.OffsetDistance = horizontalOffset;
					observationNew.OffsetOffset = ResourceIds.GetDouble(266873);
					observationNew.OffsetVertical = ResourceIds.GetDouble(266881);
				}
				else if ((int)measureMode == ResourceIds.GetInt(266889))
				{
					// This mode also records the second face's angles and distance. Both
					// eastingValue and faceDistance are nullable and are read through Value.
					observationNew.OffsetDistance = inclinationAngle;
					observationNew.OffsetOffset = lastVerticalAngle2;
					observationNew.OffsetVertical = eastingValue.Value;
					observationNew.HorizAngle2 = faceHorizontalAngle;
					observationNew.VertAngle2 = faceVerticalAngle;
					observationNew.SlopeDist2 = faceDistance.Value;
				}
				observationNew.TPSModelID = (short)tpsInstrument.TPSProfile.IDInstrument;
				observationNew.TargetModelID = (short)TPSUtilities.GetPrismType(tpsInstrument.TPSProfile);
				observationNew.PrismConstant = TPSUtilities.TargetConstant(tpsInstrument);
				observationNew.PrismAimMode = TPSUtilities.PrismAimMode(tpsInstrument);
				observationNew.PPM = TraverseCalculator.ComputeGradeTerm(ResourceIds.GetInt(266893) != 0, tpsInstrument.TPSProfile.TPSSettings.RefractionSfericity, surveyContext.SurveySettings2.AverageElevation, surveyContext.SurveySettings2.ScaleFactor);
				// For one linework type, the first-point flag is true when the current linework's
				// point count equals a configured number. Other types, except None, take the
				// manager's flag, and None leaves the default.
				if (((int)surveyContext.LineWorkManager.Type == ResourceIds.GetInt(266897)) && (surveyContext.LineWorkManager.CurrentLineWork != null))
				{
					observationNew.LineworkFirstPoint = (surveyContext.LineWorkManager.CurrentLineWork.PointCount == ResourceIds.GetInt(266901));
				}
				else if (surveyContext.LineWorkManager.Type != LineworkType.None)
				{
					observationNew.LineworkFirstPoint = surveyContext.LineWorkManager.IsFirstDrawingPoint;
				}
				observationNew.LineworkPoint = surveyContext.LineWorkManager.IsDrawingPoint;
				// Only in the matching measure mode is the observation saved with sound.
				if ((int)measureMode == ResourceIds.GetInt(266905))
				{
					observationNew.SaveWithSound(surveyContext.Database);
				}
				else
				{
					observationNew.Save(surveyContext.Database);
				}
				surveyContext.LineProcessor.Fieldbook.Insert(ResourceIds.GetInt(266909), observationNew);
				// In continuous smart-localization mode, the observation's angles and slope
				// distance are also fed to the smart pole manager.
				if (MainActivity.AppActivity.SmartPoleManager.ChkContinuosAddSmartLocalizationPoint)
				{
					MainActivity.AppActivity.SmartPoleManager.AddLocalizationPoint(observationNew.HorizAngle, observationNew.VertAngle, observationNew.SlopeDist.Value);
				}
				// Point averaging runs only while recording an existing point when the masked
				// option bits equal the configured value.
				if ((isRecording && (currentPoint != null)) && (((int)surveyContext.SurveySettings2.Options & ResourceIds.GetInt(266913)) == ResourceIds.GetInt(266917)))
				{
					surveyContext.LineProcessor.CalcPointAverage(currentPoint, ResourceIds.GetInt(266921) != 0);
				}
			}
			if (newPoint != null)
			{
				// Linework and the views are updated only when a new point was created in this
				// call.
				surveyContext.LineWorkManager.AddPoint(newPoint, ResourceIds.GetInt(266925) != 0);
				RectangleD rectangleD = default(RectangleD);
				bool recenterView = (ResourceIds.GetInt(266929) != 0);
				if (cadView != null)
				{
					rectangleD = cadView.GetCurrentView();
					// recenterView ends up true when the point's inside-rectangle result matches the
					// configured value. It then chooses between recentring the view and drawing in
					// place.
					recenterView = ((Maths.PointInRectangle(topoPoint.PointPosition, rectangleD) ? 1 : 0) == ResourceIds.GetInt(266933));
				}
				if (recenterView && cadView != null)
				{
					// dX and dY are the current view's width and height divided by configured
					// values. With a view 100 wide and a divisor d, the new view spans X − 100/d
					// to X + 100/d around the point.
					double dX = (rectangleD.X2 - rectangleD.X1) / ResourceIds.GetDouble(266937);
					double dY = (rectangleD.Y2 - rectangleD.Y1) / ResourceIds.GetDouble(266945);
					rectangleD.X1 = topoPoint.PointPosition.X - dX;
					rectangleD.Y1 = topoPoint.PointPosition.Y - dY;
					rectangleD.X2 = topoPoint.PointPosition.X + dX;
					rectangleD.Y2 = topoPoint.PointPosition.Y + dY;
					cadView.SetCurrentView(rectangleD, ResourceIds.GetInt(266953) != 0, ResourceIds.GetInt(266957) != 0);
				}
				else
				{
					// When the view is not recentred, the observation and the point are drawn into
					// the current view and onto the map if it is visible.
					if (observationNew != null && cadView != null)
					{
						observationNew.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(266961));
					}
					if (cadView != null)
					{
						if (cadView.Visibility == ViewStates.Visible)
						{
							bool FullSize = newPoint.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(266965));
							// gpsFollowEnabled changes here only when the instrument's EDM mode
							// differs from the configured value.
							if ((int)tpsInstrument.GetEDMMode() != ResourceIds.GetInt(266969))
							{
								gpsFollowEnabled = (ResourceIds.GetInt(266973) != 0);
							}
						}
					}
					if (mapViewer != null)
					{
						if (mapViewer.Visibility == ViewStates.Visible)
						{
							newPoint.DrawOnOsmMap(surveyContext, mapViewer, (DrawingMode)ResourceIds.GetInt(266977));
						}
					}
				}
				// The new point's name is remembered as the last traverse point when calibrated,
				// otherwise as the last resection point.
				if (isCalibrated)
				{
					surveyContext.Formatting.LastPoint.TraversePointName = newPoint.PointName;
				}
				else
				{
					surveyContext.Formatting.LastPoint.ResectionPointName = newPoint.PointName;
				}
				surveyContext.Formatting.LastPoint.PointCode = topoPoint.PointCode;
			}
			// An empty code clears the description, so it is not carried over to the next point.
			if (topoPoint.PointCode.Length == 0)
			{
				topoPoint.PointDesc = "";
			}
			// The next point name is generated and shown in the input so the following measurement
			// starts with it.
			topoPoint.PointName = surveyContext.NextPointName();
			pointNameInput.EditComponent.Text = topoPoint.PointName;
			// The code panel is rewritten with pCode unless a linework command is active.
			// isAutoSave is set to one configured value before the write and to another after it,
			// bracketing the text change.
			if ((topoPoint.PointCode != codesInputPanel.EditComponent.Text) || !bNoShowP3D)
			{
				if (!surveyContext.LineWorkManager.LineworksCommandActive)
				{
					isAutoSave = (ResourceIds.GetInt(266981) != 0);
					codesInputPanel.EditComponent.Text = pCode;
					isAutoSave = (ResourceIds.GetInt(266985) != 0);
				}
			}
			if ((int)tpsInstrument.GetEDMMode() != ResourceIds.GetInt(266989))
			{
				FinishOnUiThread(ResourceIds.GetInt(266993));
			}
			// The measuring and calibrated flags are reset to configured values once the save is
			// done.
			isMeasuring = (ResourceIds.GetInt(266997) != 0);
			isCalibrated = (ResourceIds.GetInt(267001) != 0);
			// After the save, either averaging starts for the current point or, when
			// measure-after-quick-code applies on a first drawing point, the code selection opens.
			if (isRecording && (currentPoint != null) && (((int)surveyContext.SurveySettings2.Options & ResourceIds.GetInt(267005)) == ResourceIds.GetInt(267009)))
			{
				StartPointAverage(currentPoint);
			}
			else
			{
				if (surveyContext.SurveySettings2.MeasureAfterQuickCode)
				{
					if (codesInputPanel.QuickCodeUsed && surveyContext.LineWorkManager.IsFirstDrawingPoint)
					{
						codesInputPanel.OpenSelectSurveyCode();
					}
				}
			}
		}
	}
}
