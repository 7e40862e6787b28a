/*
 * Turns drawn polylines into parcel lines, keeps the CAD, 3D and map views redrawn on demand,
 * routes quick-action clicks, and supplies the callbacks the AR camera activity uses to read
 * points and lines. The views share dirty flags: RefreshCADview sets all three, and each Regen
 * method clears only its own flag after redrawing, so a hidden view stays dirty until it is
 * regenerated. The AR callbacks are handed over as static delegates before that activity starts.
 * The point count callback stores exportDatumOnly, and the point export callback reads it, so a
 * count call must come before export calls.
 */
using System;

using Android.Content;
using Android.Views;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Cad;
using XPAD.Survey;
using Surveying;

namespace XPAD.CAD
{
	public partial class XCad4DActivity : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
	{
		#region parcel conversion
		/// <summary>
		/// Replaces a polyline with a parcel line that has the same vertices. Each vertex's Code is
		/// looked up as a survey point ID. When a point is found (result &gt;= 0), the vertex takes
		/// that point's name; otherwise it gets an empty name, but its location, distance and code
		/// are still copied. The entity must be a PolylineEntity or the cast throws. The polyline
		/// is deleted only after all vertices are copied, and the closed flag is set from the
		/// complete vertex list before the parcel is stored.
		/// </summary>
		private void ConvertToParcel(CadEntity entity, string parcelName, string parcelGroup)
		{
			ParcelLine new_line = CreateParcel(parcelName, parcelGroup);
			PolylineEntity polyline = (PolylineEntity)entity;

			foreach (PointRecord vertex in polyline.Vertices)
			{
				TTopoPoint point;

				if (surveyContext.Survey.FindPointByID(vertex.Code, out point) >= 0)
					AddParcelVertex(new_line, point.PointName, vertex.Location, vertex.Distance, vertex.Code);
				else
					AddParcelVertex(new_line, "", vertex.Location, vertex.Distance, vertex.Code);
			}
			DeleteDrawingObject(polyline);
			new_line.UpdateClosedFlag();
			UpdateParcel(new_line);
		}

		/// <summary>
		/// The parcel is drawn with its layer, renamed, stored through UpdateParcel, then drawn
		/// again so the view reflects the stored change.
		/// </summary>
		private void RenameParcel(CadEntity entity, string parcelName, string parcelGroup)
		{
			bool update;
			var line = (ParcelLine)entity;

			update = line.DrawWithLayer(surveyContext, cadView, DrawingMode.cdmNormal);
			line.ParcelName = parcelName;
			UpdateParcel(line);
			update = line.DrawWithLayer(surveyContext, cadView, DrawingMode.cdmNormal);
		}
		#endregion

        #region BaseActivity
        /// <summary>
        /// Marks all three views dirty but regenerates only the visible ones; the others keep their
        /// flags set until their Regen method runs.
        /// </summary>
        private void RefreshCADview()
        {
            this.cadNeedsRegen = true;
            this.view3DNeedsRegen = true;
            this.mapNeedsRegen = true;

            if (cadView.Visibility == ViewStates.Visible)
            {
                RegenCadView();
            }

            if (viewer3D != null && viewer3D.Visibility == ViewStates.Visible)
            {
                Regen3DView();
            }
            if (mapViewer != null && mapViewer.Visibility == ViewStates.Visible)
            {
                RegenMapView();
            }
        }

        private void RegenCadView()
        {
            if (cadNeedsRegen)
            {
                cadView.Regen();
                this.cadNeedsRegen = false;
            }
        }

        /// <summary>
        /// Redraws when flagged, or when the position monitor's update count has moved past the
        /// count saved at the last redraw, but that count test applies only once the saved count
        /// exceeds 1000. Example: saved 1500 and current 1501 redraws; saved 800 and current 900
        /// does not unless flagged. Each redraw saves the current count.
        /// </summary>
        private void Regen3DView()
        {
            if (view3DNeedsRegen || (this.view3DLastCount > 1000 && surveyContext.PositionMonitor.UpdateCount > this.view3DLastCount))
            {
                viewer3D.GLView.Regen();
                this.view3DNeedsRegen = false;
                this.view3DLastCount = surveyContext.PositionMonitor.UpdateCount;
            }
        }

        /// <summary>
        /// Same rule as Regen3DView, except the flag and count are updated before mapViewer.Regen
        /// runs.
        /// </summary>
        private void RegenMapView()
        {
            if (mapNeedsRegen || (this.mapLastCount > 1000 && surveyContext.PositionMonitor.UpdateCount > this.mapLastCount))
            {
                this.mapNeedsRegen = false;
                this.mapLastCount = surveyContext.PositionMonitor.UpdateCount;
                this.mapViewer.Regen();
            }
        }
        #endregion

        public override void OnBackPressed()
        {
            // Stops the CAD view before the base class handles the back press.
            cadView.Abort();
            base.OnBackPressed();
        }

        #region IOnQuickActionClickListener
        /// <summary>
        /// Widget identity is checked first, so clicks from the draw, second edit, edit and measure
        /// bars are routed by widget whatever their tag. Tag checks apply only to other widgets,
        /// and arActionBar and exportActionBar are reached only when none of those tags match.
        /// </summary>
        public void OnQuickActionClicked(QuickActionWidget widget, int position, int tag)
        {
            if (widget == drawActionBar)
            {
                HandleMenuAction(tag);
            }
            else if (widget == editActionBar2)
            {
                HandleQuickAction(tag);
            }
            else if (widget == editActionBar)
            {
                RunCommand(tag);
            }
            else if (widget == measureActionBar)
            {
                RunToolAction(tag);
            }
            else if (tag == ResourceIds.GetInt(131846))
            {
                ReturnToCAD(null, null);
            }
            else if (tag == ResourceIds.GetInt(131850))
            {
                // Hides the position marker in whichever view is visible before the active view is
                // toggled.
                if (cadView.Visibility == ViewStates.Visible)
                {
                    cadView.HideCurrentPosition(ResourceIds.GetInt(131854) != 0);
                }
                else if (mapViewer != null)
                {
                    if (mapViewer.Visibility == ViewStates.Visible)
                    {
                        mapViewer.HideGPSPosition();
                    }
                }
                ToggleActiveView();
            }
            else if (tag == ResourceIds.GetInt(131858))
            {
                if (cadView.Visibility == ViewStates.Visible)
                {
                    cadView.HideCurrentPosition(ResourceIds.GetInt(131862) != 0);
                }
                ShowMapView();
            }
            else if (tag == ResourceIds.GetInt(131866))
            {
                // The AR activity reads these static fields, so they are assigned before
                // StartActivity.
                MIRITIA.CameraAR.SensorsActivity.GPS = gpsReceiver;
                MIRITIA.CameraAR.MainActivity.PointCount = new MIRITIA.CameraAR.ProcARExtPointCount(CallBackarameterCount);
                MIRITIA.CameraAR.MainActivity.ExportPoint = new MIRITIA.CameraAR.ProcARExtPointExport(CallBackarameterExportPoint);
                MIRITIA.CameraAR.MainActivity.LineCount = new MIRITIA.CameraAR.ProcARExtLineCount(CallBackarameterLineCount);
                MIRITIA.CameraAR.MainActivity.ExportLine = new MIRITIA.CameraAR.ProcARExtLineExport(CallBackarameterExportLine);
                Intent intent = new Intent(this, typeof(MIRITIA.CameraAR.MainActivity));
                this.StartActivity(intent);
            }
            else if (widget == arActionBar)
            {
                HandleViewOption(tag);
            }
            else if (widget == exportActionBar)
            {
                HandleStandardView(tag);
            }
        }
		#endregion

		#region Public functions
        /// <summary>
        /// Hides the map and 3D views, shows the CAD view with its zoom buttons and the temporary
        /// layer off, then redraws it only if its dirty flag is set.
        /// </summary>
        public void ReturnToCAD(object sender, EventArgs e)
        {
            if (mapViewer != null)
            {
                this.mapViewer.HideGPSPosition();
                this.mapViewer.Visibility = ViewStates.Invisible;
            }
            if (viewer3D != null)
			{
				viewer3D.Visibility = ViewStates.Invisible;
			}

            cadView.SetTemporaryLayer(false);
            cadView.Visibility = ViewStates.Visible;
            cadView.ShowZoomButtons();
            this.ResetPanelsAsync();
            this.RegenCadView();
        }

		/// <summary>
		/// Written by the point count callback and read by the point export callback to choose
		/// between datum and topo points.
		/// </summary>
		private bool exportDatumOnly;

		private int CallBackarameterCount(bool datumOnly)
		{
			// The count is taken from a different list when datumOnly is set, and the export
			// callback indexes the same list.
			exportDatumOnly = datumOnly;
			if (datumOnly)
				return surveyContext.Survey.DatumPoints.Count;
			else
				return surveyContext.Survey.TopoPoints.Count;

		}

		/// <summary>
		/// Reads the list chosen by exportDatumOnly. An index outside that list returns false with
		/// an empty name, isLocal false and a default position. The object cast gives both branches
		/// of the conditional one type before the cast to TTopoPoint.
		/// </summary>
		private bool CallBackarameterExportPoint (int index, out string pointName, out bool isLocal, out GPSPosition pointCoord)
		{
			int pointCount = exportDatumOnly ? surveyContext.Survey.DatumPoints.Count : surveyContext.Survey.TopoPoints.Count;
			if (index>= 0 && index < pointCount)
			{
				TTopoPoint point = (TTopoPoint)(exportDatumOnly ? (object)surveyContext.Survey.DatumPoints[index] : surveyContext.Survey.TopoPoints[index]);
				pointName = point.PointName;
				isLocal = point.GPSData;
				pointCoord = point.PointGPSPosition;
				return true;
			}
			else
			{
				pointName = "";
				isLocal = false;
				pointCoord = new GPSPosition();
				return false;
			}
		}

		/// <summary>
		/// Reports 0 lines unless IsSplineFit returns true. Otherwise it reports parcels plus
		/// drawing items, the same range CallBackarameterExportLine indexes.
		/// </summary>
		private int CallBackarameterLineCount()
		{
			if (surveyContext.GpsStore.IsSplineFit())
				return surveyContext.Survey.Parcels.Count + surveyContext.Survey.SurveyDrawingData.Count;
			else
				return 0;
		}

        /// <summary>
        /// The first Parcels.Count indices select parcels and the rest select SurveyDrawingData at
        /// index minus that count. Example: with 3 parcels and 5 drawing items, index 4 selects
        /// drawing item 1. Points are filled only when the entity's layer attributes are found and
        /// its type matches the resource-mapped line type. Its start and end are then converted
        /// from local to geographic coordinates, and the layer colour becomes ARGB. Otherwise the
        /// result is false, with points null and colour 0.
        /// </summary>
        private bool CallBackarameterExportLine(int index, out GPSPosition[] points, out int lineColor)
        {
            bool result = false;
            points = null;
            lineColor = 0;

            if (index >= 0)
            {
                if (index < surveyContext.Survey.Parcels.Count + surveyContext.Survey.SurveyDrawingData.Count)
                {
                    CadEntity entity;

                    if (index < surveyContext.Survey.Parcels.Count)
                        entity = surveyContext.Survey.Parcels[index];
                    else
                        entity = surveyContext.Survey.SurveyDrawingData[index - surveyContext.Survey.Parcels.Count];

                    short sColor, sLayerNo;
                    if (entity.GetLayerAttributes(surveyContext, out sColor, out sLayerNo))
                    {
                        if (entity.EntityType() == ResourceIds.GetInt(131902))
                        {
                            CadLine iLS = (CadLine)entity;
                            points = new GPSPosition[2];
                            bool update1 = surveyContext.GpsStore.LocalToGeographic(iLS.Start.X, iLS.Start.Y, iLS.Start.Z, out points[0].Latitude, out points[0].Longitude, out points[0].Height);
                            bool update2 = surveyContext.GpsStore.LocalToGeographic(iLS.End.X, iLS.End.Y, iLS.End.Z, out points[1].Latitude, out points[1].Longitude, out points[1].Height);
                            lineColor = XCAD.CADColor2ARGB(sColor);
                            result = true;
                        }
                    }

                }
            }

            return result;
        }
		#endregion
	}
}
