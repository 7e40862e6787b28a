/*
 * Handles the results that child screens send back to the CAD activity and applies them to the
 * survey, the drawing and the map. OnActivityResult picks one branch by request code, reads that
 * screen's extras, updates entities, settings or points, and in most branches reloads the
 * quick-action toolbar afterwards. The parcel helpers build a parcel line, add vertices and save
 * it, and each one redraws it through the CAD view with the repaint posted to the UI thread.
 * ApplyNameToItem sends a returned name and note to the handler for the entity's exact type, or to
 * a background task when no entity was picked.
 */
using System;
using System.IO;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Media;
using Android.Graphics;

using Android.Util;
using Android.Gms.Maps.Model;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Components.UI.QuickActionWidget;
using MIRITIA.Cad;
using TorveNo;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Dialogs;
using MIRITIA.Instruments;
using MIRITIA.Monitor;
using MIRITIA.Components;
using MIRITIA.Collaborative;
using Surveying;

namespace XPAD.CAD
{
	public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
	{
		/// <summary>
		/// The request codes are tested in one if/else chain, so at most one branch runs for each
		/// result.
		/// </summary>
		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (requestCode == (int)(ConstantCons.XCAD4D_GLMapChangeView))
			{
				// When the CAD view is hidden, this request code does nothing at all.
				if (cadView.Visibility == ViewStates.Visible)
				{
					// Riproietto i dati chiusura chiamate da questa view
					cadView.Repaint();
					return;
				}

			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_CADChangeView))
			{
				if (data != null)
				{
					// A missing flag reads as false, so the selected entities stay unchanged.
					Boolean isCADLayout = data.GetBooleanExtra(PARAM_CHANGE_CAD_LAYOUT, false);

					if (isCADLayout)
					{
						if (surveyContext.CADGraph.EntitiesToEdit != null)
						{
							// The first selected entity supplies the defaults. If an extra is
							// missing, every entity gets the first entity's value: with the first
							// on layer 3 and no PARAM_IDLAYER, all selected entities move to layer
							// 3.
							var ent = surveyContext.CADGraph.EntitiesToEdit[0];
							var idLayer = data.GetIntExtra(CADChangeCADLayout.PARAM_IDLAYER, ent.LayerIndex);
							var ColorIdx = data.GetShortExtra(CADChangeCADLayout.PARAM_COLOR_IDX, ent.ColorIndex);
							var LineTypeIdx = data.GetShortExtra(CADChangeCADLayout.PARAM_LINETYPE_IDX, ent.LineTypeIndex);

							foreach (var item in surveyContext.CADGraph.EntitiesToEdit)
							{
								ent = item;
								if (idLayer != ent.LayerIndex)
									ent.LayerIndex = idLayer;
								if (ColorIdx != ent.ColorIndex)
									ent.ColorIndex = ColorIdx;
								if (LineTypeIdx != ent.LineTypeIndex)
									ent.LineTypeIndex = LineTypeIdx;
								// Each entity is saved, even when none of its three indices
								// changed.
								ent.Save(surveyContext.ProjectDb);

							}

						}

					}
				}
				// The selection is reset whatever the dialog returned, including when there is no
				// data.
				cadView.ResetSelection();
				if (surveyContext.CADGraph.EntitiesToEdit != null)
				{
					// The edited entities are drawn again with their new layout before the list is
					// cleared; reversing these two calls would pass an empty list.
					surveyContext.RefreshEntities(cadView, surveyContext.CADGraph.EntitiesToEdit);
					surveyContext.CADGraph.EntitiesToEdit.Clear();
				}

				LoadQAToolBarForMACADSelection();
			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_CADSettingsView))
			{
				SetCADParameters();
				LoadQAToolBarForMACADSelection();
			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_CADShowZoomAll))
			{
				if (data != null)
				{
					Boolean viewZoomAll = data.GetBooleanExtra(PARAM_VIEW_ZOOMALL, false);
					if (viewZoomAll)
					{
						// This can only set the flag to true; a false or missing extra keeps the
						// earlier value.
						cadView.ZoomAllRecalcExtView = (viewZoomAll == true);
					}
				}

				LoadQAToolBarForMACADSelection();
			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_CADImportDXF))
			{
				if (data != null)
				{
					String FileNameDxf = data.GetStringExtra(PARAM_DXF_OR_SHP);
					// The import reports back with the ProjAdvanceView code, and that branch only
					// reloads the toolbar.
					MainActivity.AppActivity.JobImportDXF(this, FileNameDxf, (int)ConstantCons.XCAD4D_ProjAdvanceView);
				}

			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_ProjAdvanceView))
			{
				LoadQAToolBarForMACADSelection();
			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_MapMarkerAdd))
			{

				// Success here means the custom result value, not Result.Ok.
				if ((int)resultCode == RESULT_PROJ_MAP_MARKER)
				{
					if (data != null)
					{
						// If the selected point is no longer in the list (index -1), nothing is
						// replaced, saved or cleared.
						int xi = surveyContext.Survey.TopoPoints.IndexOf(selectedTopoPoint);
						if (xi >= 0)
						{
							// The list entry is replaced by temporary point 0 before the temporary
							// list is cleared. selectedTopoPoint is then read back, so the later
							// steps act on the new object.
							surveyContext.Survey.TopoPoints[xi] = surveyContext.Survey.GetTmpTopoPointObj(0);
							surveyContext.Survey.ClearTmpTopoPointList();

							selectedTopoPoint = surveyContext.Survey.TopoPoints[xi] as XPAD.Survey.TTopoPoint;

							// The point is added again and flushed only when SamePoint, with
							// tolerance 0.001, finds that currentPoint and the new position
							// differ.
							if (!MIRITIA.Core.Maths.SamePoint(currentPoint, selectedTopoPoint.PointPosition, 0.001))
							{
								surveyContext.AddTopoPoint(selectedTopoPoint.DataFlags, selectedTopoPoint.PointPosition);
								surveyContext.FlushTopoChanges();
							}

							selectedTopoPoint.Save(surveyContext.ProjectDb);

							// The field book is renamed only when the name differs from the label
							// the point had before editing.
							if (currentLabel != selectedTopoPoint.PointName)
							{
								surveyContext.Survey.UpdateFieldBookPointName(selectedTopoPoint.DataFlags, selectedTopoPoint.PointName);
							}

							LoadQAToolBarForMACADSelection();

						}
					}
				}
			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_CADTInfoMapMarkerView))
			{
				if (data != null)
				{
					Boolean viewZoomAll = data.GetBooleanExtra(PARAM_VIEW_ZOOMALL, false);
					if (viewZoomAll)
					{
						cadView.ZoomAllRecalcExtView = (viewZoomAll == true);
					}
				}

				LoadQAToolBarForMACADSelection();

			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_CADTInfoView))
			{
				if (data != null)
				{
					Boolean viewZoomAll = data.GetBooleanExtra(PARAM_VIEW_ZOOMALL, false);
					if (viewZoomAll)
					{
						cadView.ZoomAllRecalcExtView = (viewZoomAll == true);
					}
				}

				LoadQAToolBarForMACADSelection();

			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_GLMapTInfoView))
			{
				if (data != null)
				{
					Boolean viewZoomAll = data.GetBooleanExtra(PARAM_VIEW_ZOOMALL, false);
					if (viewZoomAll)
					{
						cadView.ZoomAllRecalcExtView = (viewZoomAll == true);
					}
					LoadQAToolBarForMACADSelection();
				}
				else
				{
					// Without data this branch never reloads the toolbar. It returns early when
					// the 3D viewer is visible and otherwise just falls through.
					if (viewer3D != null)
					{
						if (viewer3D.Visibility == ViewStates.Visible)
						{
							return;
						}
					}

				}
			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_CADAddNote))
			{
				if ((int)resultCode == (int)Result.Ok)
				{
					if (data != null)
					{
						String FileNamePic = data.GetStringExtra(PARAM_PIC_FILE_NAME);
						// File.Exists returns false for a null path, so a missing extra skips the
						// note.
						if (System.IO.File.Exists(FileNamePic))
						{
							PostNoteAudio(FileNamePic);
						}
					}
				}

			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_MapImp))
			{
				if (data != null)
				{
					XPAD.MAP.dlgSelectMap.SetMap(data, mapViewer, surveyContext);
				}

			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_MapDownl))
			{
				if ((int)resultCode == RESULT_PROJ_DOWNLOAD_MAP)
				{
					if (data != null)
					{
						String name = data.GetStringExtra(dlgCreateOfflineMap.PARAM_OFFLINEMAP_NAME);
						// When the dialog leaves them out, the minimum zoom falls back to
						// MAP_DEFAULT_ZOOM and the maximum to the map's MaxZoomLevel.
						int zoom_level = data.GetIntExtra(dlgCreateOfflineMap.PARAM_OFFLINEMAP_ZOOM_MIN, MAP_DEFAULT_ZOOM);
						int zoom_levelmax = data.GetIntExtra(dlgCreateOfflineMap.PARAM_OFFLINEMAP_ZOOM_MAX, mapViewer.MapFragment.Map.MaxZoomLevel);

						bool satMap = data.GetBooleanExtra(dlgCreateOfflineMap.PARAM_OFFLINEMAP_CREATE_WMS, false);

						BuildOfflineMap(name, zoom_level, zoom_levelmax, satMap);
					}

				}
			}
			else if (requestCode == (int)(ConstantCons.XCAD4D_CADAddText))
			{
				if ((int)resultCode == (int)Result.Ok)
				{
					// The values are kept in fields and also passed to the StationingTask, which
					// starts through Execute("").
					m_sTextWriteText = data.GetStringExtra(CADAddText.PARAM_TEXT);
					m_dHeightWriteText = data.GetDoubleExtra(CADAddText.PARAM_HEIGHT, MainActivity.AppActivity.AppSettings.CADAddTextHeight);
					m_dAngleWriteText = data.GetDoubleExtra(CADAddText.PARAM_ANGLE, 0);
					m_bSelectObjWriteText = data.GetBooleanExtra(CADAddText.PARAM_SELECT_OBJ, false);

					var writeModel = new StationingTask(this, m_sTextWriteText,
										   m_dHeightWriteText,
										   m_dAngleWriteText,
										   m_bSelectObjWriteText);
					writeModel.Execute("");

				}
			}
			else if (requestCode == ResourceIds.GetInt(131730))
			{
				// The first entity is taken and the edit list is cleared before the result code is
				// checked, so a cancelled dialog also empties the list.
				CadEntity entToName = null;
				if (surveyContext.CADGraph.EntitiesToEdit != null)
				{
					if (surveyContext.CADGraph.EntitiesToEdit.Count > 0)
					{
						entToName = surveyContext.CADGraph.EntitiesToEdit[0];
						surveyContext.CADGraph.EntitiesToEdit.Clear();
					}
				}

				if ((int)resultCode == ResourceIds.GetInt(131742))
				{
					String entName = data.GetStringExtra(StringTable.GetString2(2786));
					String entNote = "";
					// The note is read only for the Italian language setting; otherwise an empty
					// note is passed on.
					if (MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_ITALIAN)
					{
						entNote = data.GetStringExtra(StringTable.GetString2(2771));
					}
					ApplyNameToItem(entToName, entName, entNote);
				}
			}
		}

		/// <summary>
		/// The second character of colorLinetype picks the line type. 'C' looks up SecondLayerName,
		/// 'P' looks up ThirdLayerName, and anything else gives BaseIndex, as does a failed lookup
		/// that returns a negative index. For example, "RC" gets the line type found for
		/// SecondLayerName. A string shorter than two characters leaves LineTypeIndex as the new
		/// object sets it.
		/// </summary>
		XPAD.Survey.ParcelLine CreateParcel(String NumPoint, String colorLinetype)
		{
			var parcelline = new XPAD.Survey.ParcelLine();

			parcelline.LayerIndex = surveyContext.CadConfig.LayerParcels;
			parcelline.ParcelName = NumPoint;
			parcelline.ParcelType = XPAD.Survey.ParcelType.PARCEL_LINE;

			parcelline.ColorLinetype = colorLinetype;
			if (colorLinetype.Length >= 2)
			{
				if (colorLinetype[1] == 'C')
				{
					parcelline.LineTypeIndex = surveyContext.LineTypes.FindIndexByName(LayerList.SecondLayerName);
				}
				else
					if (colorLinetype[1] == 'P')
				{
					parcelline.LineTypeIndex = surveyContext.LineTypes.FindIndexByName(LayerList.ThirdLayerName);

				}
				else
				{
					parcelline.LineTypeIndex = LayerList.BaseIndex;
				}

				if (parcelline.LineTypeIndex < 0)
					parcelline.LineTypeIndex = LayerList.BaseIndex;
			}

			// The parcel is added to the survey and registered here but not saved; UpdateParcel is
			// the step that saves it.
			surveyContext.Survey.Parcels.Add(parcelline);
			surveyContext.RegisterEntity(parcelline);

			return parcelline;
		}
		void AddParcelVertex(XPAD.Survey.ParcelLine parcel, String NumPoint,
								 XYZPoint dxfPoint, Double dTeta, uint pointFlags)
		{
			XPAD.Survey.ParcelLineVertex parcelvertex = new XPAD.Survey.ParcelLineVertex();

			parcelvertex.VertexName = NumPoint;
			parcelvertex.VertexType = "";
			parcelvertex.Location = dxfPoint;
			parcelvertex.Distance = dTeta;
			parcelvertex.Code = pointFlags;

			// The vertex is drawn on the calling thread and only the repaint goes to the UI
			// thread, so this can run from a background task.
			parcel.AddVertex(parcelvertex);
			parcel.UpdateExtent();
			parcel.DrawWithLayer(surveyContext, cadView, DrawingMode.cdmNormal);
			RunOnUiThread(() => cadView.Repaint());
		}

		void UpdateParcel(XPAD.Survey.ParcelLine parcel)
		{
			// UpdateValues is set before Save, so the save sees it.
			parcel.UpdateValues = true;
			parcel.Save(surveyContext.ProjectDb);

			bool bRet = parcel.DrawWithLayer(surveyContext, cadView, DrawingMode.cdmNormal);
			RunOnUiThread(() => cadView.Repaint());
		}

		void DeleteDrawingObject(PolylineEntity ent)
		{
			// The entity's SecondaryFlags, compared with the survey layer, decides which
			// collection it is removed from.
			if (ent.SecondaryFlags == surveyContext.Survey.SurveyLayer)
			{
				bool bRet = surveyContext.Survey.SurveyDrawingData.Remove(ent);
			}
			else
			{
				bool bRet = surveyContext.Drawing.Entities.Remove(ent);
			}

			// The group and the database record are removed before the redraw, so the redraw
			// happens after the entity has left its collection.
			surveyContext.DeleteCadGroup(ent);
			ent.Delete(surveyContext.ProjectDb);

			bool bRet1 = ent.DrawWithLayer(surveyContext, cadView, DrawingMode.cdmNormal);
			RunOnUiThread(() => cadView.Repaint());
		}

		void ApplyNameToItem(CadEntity ent, String Name, String Note)
		{
			if (ent == null)
			{
				StartAsyncTask(Name, Note);
				return;
			}

			// The exact type is compared, so subclasses don't match and any other entity type is
			// ignored without action.
			if (ent.GetType() == typeof(PolylineEntity))
			{
				PostEntityAudio(ent, Name, Note);
				return;
			}

			if (ent.GetType() == typeof(XPAD.Survey.ParcelLine))
			{
				PostParcelLineAudio(ent, Name, Note);
				return;
			}
		}

		void StartAsyncTask(String Name, String Note)
		{
			PolylineInputTask xyz = new PolylineInputTask(this, 11, Name, Note);
			var postModel = xyz.Execute("");
		}
	}
}
