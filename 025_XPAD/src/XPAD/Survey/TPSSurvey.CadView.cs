/*
 * Connects the total-station survey screen to its CAD map view. It configures the view from the
 * CAD option bits, draws the station and its backsight line from view events, and turns map taps
 * into point or polyline picks. A picked point either starts or extends a linework, becomes the
 * working point, or is kept in lastPoint while a yes/no dialog is open. The dialog callbacks read
 * lastPoint and then clear it, so it must be set before each dialog is shown.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Hardware;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.QuickActionWidget;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using Surveying;
using XPAD.CAD;

namespace XPAD.Survey
{
    public partial class TPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener, IOnQuickActionClickListener
    {
        /// <summary>
        /// Copies surveyContext.CadConfig onto cadView. Each flag masks the CADOptions bits with
        /// one looked-up value and compares the result to another, so a setting is on only when the
        /// masked bits match that pattern exactly.
        /// </summary>
        public void SetCADParameters()
        {
            cadView.UseUniqueColor = ((int)surveyContext.CadConfig.CADOptions &
                ResourceIds.GetInt(265081)) == ResourceIds.GetInt(265085);
            // UniqueColor is written only in unique-colour mode, so cadView keeps its previous
            // colour otherwise.
            if (cadView.UseUniqueColor)
            {
                cadView.UniqueColor = surveyContext.CadConfig.MonoColor;
            }
            cadView.UseLinetypes = ((int)surveyContext.CadConfig.CADOptions &
                ResourceIds.GetInt(265089)) == ResourceIds.GetInt(265093);
            cadView.DisplayPointName = ((int)surveyContext.CadConfig.CADOptions &
                ResourceIds.GetInt(265097)) == ResourceIds.GetInt(265101);
            cadView.DisplayPointCode = ((int)surveyContext.CadConfig.CADOptions &
                ResourceIds.GetInt(265105)) == ResourceIds.GetInt(265109);
            cadView.DisplayPointElev = ((int)surveyContext.CadConfig.CADOptions &
                ResourceIds.GetInt(265113)) == ResourceIds.GetInt(265117);
            cadView.DisplayPointSymbol = ((int)surveyContext.CadConfig.CADOptions &
                ResourceIds.GetInt(265121)) == ResourceIds.GetInt(265125);
            cadView.DisplayPointDescription = ((int)surveyContext.CadConfig.CADOptions &
                ResourceIds.GetInt(265129)) == ResourceIds.GetInt(265133);
            // Unlike the other settings, the same mask test chooses between two looked-up integers
            // for the line width factor.
            cadView.LineWidthFactor = (((int)surveyContext.CadConfig.CADOptions &
                ResourceIds.GetInt(265137)) == ResourceIds.GetInt(265141)) ?
                ResourceIds.GetInt(265145) : ResourceIds.GetInt(265149);
            cadView.HQDrawing = ((int)surveyContext.CadConfig.CADOptions &
                ResourceIds.GetInt(265153)) == ResourceIds.GetInt(265157);
            // This setting ignores CADOptions and comes from a looked-up value alone.
            cadView.ZoomAllRecalcExtView = ResourceIds.GetInt(265161) != 0;
        }

        /// <summary>
        /// Event handler that ignores its arguments and ends the survey through FinishSurvey.
        /// </summary>
        private void OnInitialized(object sender, EventArgs e)
        {
            FinishSurvey();
        }

        /// <summary>
        /// Redraws the survey drawing first, so the backsight line is drawn on top of it, and then
        /// adds that line unless the setup mode equals one looked-up mode.
        /// </summary>
        private void DrawStationLine(object sender, EventArgs e)
        {
            surveyContext.DrawSurveyDrawing(cadView);
            if ((int)surveyContext.TpsConfig.SetupMode != ResourceIds.GetInt(265165))
            {
                // The larger view side in pixels becomes drawing units at the current zoom, so the
                // line keeps the same screen length whatever the zoom.
                int size = Math.Max(cadView.Width, cadView.Height);
                double ps = cadView.Pixel2Drawing(size);
                // X uses Sin and Y uses Cos, so BSDirection is an angle in radians measured from
                // +Y toward +X. For example, 0 gives (X, Y + ps) and π/2 gives (X + ps, Y).
                double x = surveyContext.TpsConfig.StationPos.X +
                    Math.Sin(surveyContext.TpsConfig.BSDirection) * ps;
                double y = surveyContext.TpsConfig.StationPos.Y +
                    Math.Cos(surveyContext.TpsConfig.BSDirection) * ps;
                bool b = cadView.DrawLine(surveyContext.TpsConfig.StationPos.X,
                    surveyContext.TpsConfig.StationPos.Y,
                    ResourceIds.GetDouble(265169), x, y, ResourceIds.GetDouble(265177),
                    (short)ResourceIds.GetInt(265185), (short)ResourceIds.GetInt(265189), (short)ResourceIds.GetInt(265193),
                    ResourceIds.GetSingle(265197), (DrawingMode)ResourceIds.GetInt(265201));
            }
            // This flag is reset whether or not the line was drawn.
            lastHorizontalAngle.IsValue = ResourceIds.GetInt(265205) != 0;
        }

        private void DrawStationPoint(object sender, EventArgs e)
        {
            // ps starts from a looked-up size and is passed by ref, so DrawTopoPoint may change
            // it.
            short ps = (short)ResourceIds.GetInt(265209);
            if ((int)surveyContext.TpsConfig.SetupMode != ResourceIds.GetInt(265213))
            {
                // Draws the station as a topo point at its own position, with empty name and code
                // strings, unless the setup mode equals one looked-up mode.
                bool b = cadView.DrawTopoPoint(surveyContext.TpsConfig.StationPos.X,
                    surveyContext.TpsConfig.StationPos.Y,
                    surveyContext.TpsConfig.StationPos.Z.Value,
                    "", "", surveyContext.TpsConfig.StationPos.Z,
                    (short)ResourceIds.GetInt(265217), (short)ResourceIds.GetInt(265221),
                    (short)ResourceIds.GetInt(265225), (short)ResourceIds.GetInt(265229),
                    (DrawingMode)ResourceIds.GetInt(265233),
                    (TopoPointType)ResourceIds.GetInt(265237), ResourceIds.GetInt(265241) != 0, ref ps, null);
            }
        }

        /// <summary>
        /// Shows the zoom buttons first and then rebuilds the map view through InitializeMapView.
        /// </summary>
        private void ShowZoomAndRefresh(object sender, EventArgs e)
        {
            cadView.ShowZoomButtons();
            InitializeMapView();
        }

        /// <summary>
        /// The drawing's count of topo points: with onlyVisible set, those in the view shown in
        /// cadView; otherwise all of them.
        /// </summary>
        private void CountTopoPoints(bool onlyVisible, out int count)
        {
            if (onlyVisible)
            {
                // The early return keeps the visible-only count from being overwritten by the full
                // count.
                surveyContext.CountTopoPointsInView(cadView.GetCurrentView(), out count);
                return;
            }
            surveyContext.CountTopoPoints(out count);
        }

        /// <summary>
        /// linetype indexes Linetypes directly. When that entry is null, pattern is left
        /// unchanged.
        /// </summary>
        private bool GetLinetype(short linetype, ref float[] pattern)
        {
            // The short is widened to an int and used directly as the list index.
            LayerInfo info =
                surveyContext.Linetypes[(int)linetype];
            if (info != null)
            {
                // pattern receives the entry's Metrics array itself. The found case and the
                // missing case each take their return value from a separate looked-up value.
                pattern = info.Metrics;
                return ResourceIds.GetInt(265245) != 0;
            }
            return ResourceIds.GetInt(265249) != 0;
        }

        private void OpenCadActivity()
        {
            // Lines are processed before the CAD activity opens, so it starts from the processed
            // linework.
            surveyContext.Survey.ProcessLines();
            Intent cadIntent = new Intent(this, typeof(XCad4DActivity));
            // The outcome comes back through the activity-result callback under this looked-up
            // request code.
            StartActivityForResult(cadIntent, ResourceIds.GetInt(265253));
        }

        /// <summary>
        /// Ziel ist, bei der CAD-Messung (Linienwerkanfang und Ende) eine Punkt aus der Liste der
        /// vorhandenen Punkte heraus zu suchen.
        /// </summary>
        /// <param name="x">x wert bezogen auf die CAD-Koordinaten</param>
        /// <param name="y">y wert bezogen auf die CAD-Koordinaten</param>
        private void OnMapTapped(double x, double y)
        {
            // The tap tolerance is a dp length converted to pixels and then to drawing units, so
            // it stays the same size on screen across densities and zoom levels.
            double ps = cadView.Pixel2Drawing(cadView.DpToPixel(ResourceIds.GetSingle(265257)));
            RectangleD pickBox;
            // A square pick box around the tap. For example, a tap at (100, 50) with ps = 2 gives
            // (98, 48)–(102, 52).
            pickBox.X1 = x - ps;
            pickBox.Y1 = y - ps;
            pickBox.X2 = x + ps;
            pickBox.Y2 = y + ps;
            // The layer filter array is sized and filled from looked-up values before it is passed
            // to the selection.
            int[] LayerID = new int[ResourceIds.GetInt(265261)];
            LayerID[ResourceIds.GetInt(265265)] = ResourceIds.GetInt(265269);
            LayerID[ResourceIds.GetInt(265273)] = ResourceIds.GetInt(265277);
            List<CadEntity> SelectedEntities = new List<CadEntity>();
            // SelectEntities fills the list passed in, and the tap is acted on only when the match
            // count equals a looked-up count.
            surveyContext.SelectEntities(ResourceIds.GetInt(265281) != 0,
                ResourceIds.GetInt(265285) != 0,
                ResourceIds.GetInt(265289) != 0,
                LayerID,
                pickBox,
                (SelectionType)ResourceIds.GetInt(265293), cadView, SelectedEntities);
            if (SelectedEntities.Count == ResourceIds.GetInt(265297))
            {
                // Picks are ignored here while a linework command is running.
                if (!(surveyContext.Lineworks.LineworksCommandActive))
                {
                    CadEntity cadEntity = SelectedEntities[ResourceIds.GetInt(265301)];
                    // A topo point goes to HandlePointSelected. A polyline is matched to an
                    // existing linework instead.
                    if (cadEntity.EntityType() == ResourceIds.GetInt(265305))
                    {
                        HandlePointSelected((TTopoPoint)SelectedEntities[ResourceIds.GetInt(265309)]);
                    }
                    else if (cadEntity.EntityType() == ResourceIds.GetInt(265313))
                    {
                        PolylineEntity dPoint = (PolylineEntity)SelectedEntities[ResourceIds.GetInt(265317)];
                        // Only polylines that do not store their vertices separately are looked up
                        // as lineworks.
                        if (!(dPoint.SavesVerticesSeparately))
                        {
                            TLinework lw = surveyContext.Lineworks.FindLinework(dPoint);
                            if (lw != null)
                            {
                                // The handler is detached while the code text and current linework
                                // are set, so any OnSelectedSurveyCode raised meanwhile does not
                                // reach OnCodeSelected.
                                codesInputPanel.OnSelectedSurveyCode -= OnCodeSelected;
                                codesInputPanel.EditComponent.Text = lw.Code;
                                surveyContext.Lineworks.SetCurrentLineWork(lw);
                                codesInputPanel.OnSelectedSurveyCode += OnCodeSelected;
                            }
                            else
                            {
                                // With no matching linework, asks yes/no, showing the polyline's
                                // ExtraValue and Label. The polyline is handed to OnLineWorkSaved
                                // as its parameter.
                                MIRITIA.Messages.MessageInformationYesNo(this, messages[ResourceIds.GetInt(265321)],
                                            messages[ResourceIds.GetInt(265333)] + Common.CR +
                                            StringTable.GetString2(2192) + dPoint.ExtraValue.ToString() +
                                            StringTable.GetString2(435) + dPoint.Label + Common.CRCR +
                                            messages[ResourceIds.GetInt(265365)], new MIRITIA.Messages.MessageWithParaProc(OnLineWorkSaved), dPoint);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ziel ist, bei der CAD-Messung (Linienwerkanfang und Ende) eine Punkt aus der Liste der
        /// vorhandenen Punkte heraus zu suchen.
        /// </summary>
        /// <param name="pnt">Vermessungspunkt</param>
        private void HandlePointSelected(TTopoPoint pnt)
        {
            // The type and current linework are captured up front because later calls can change
            // them. temp is put back before the confirm dialog.
            LineworkType type = surveyContext.Lineworks.Type;
            TLinework temp = surveyContext.Lineworks.CurrentLineWork;
            if ((int)type != ResourceIds.GetInt(265369))
            {
                // isAutoSave is held in one state while the point's code is written into the input
                // and switched afterwards.
                isAutoSave = ResourceIds.GetInt(265373) != 0;
                codesInputPanel.EditComponent.Text = pnt.PointCode;
                isAutoSave = ResourceIds.GetInt(265377) != 0;
            }
            // With SelectStartPoint set, the tapped point begins the linework. The flag is then
            // reset from a looked-up value so the next pick takes the branches below.
            if (surveyContext.Lineworks.SelectStartPoint)
            {
                surveyContext.Lineworks.SetDrawingCommand(type);
                surveyContext.Lineworks.AddPoint(pnt,
                    ResourceIds.GetInt(265381) != 0);
                surveyContext.Lineworks.UpdateDrawing(pnt);
                surveyContext.Lineworks.SelectStartPoint =
                ResourceIds.GetInt(265385) != 0;
                return;
            }
            // Six listed types take a looked-up value; any other type counts only if it equals one
            // further looked-up type.
            bool existControlPoint = ((int)type == ResourceIds.GetInt(265389) ||
                (int)type == ResourceIds.GetInt(265393) ||
                (int)type == ResourceIds.GetInt(265397) ||
                (int)type == ResourceIds.GetInt(265401) ||
                (int)type == ResourceIds.GetInt(265405) ||
                (int)type == ResourceIds.GetInt(265409)) ? ResourceIds.GetInt(265417) != 0 : (int)type == ResourceIds.GetInt(265413);
            // For this type the point waits in lastPoint behind a confirm dialog.
            // OnMeasureDialogClosed adds it to the restored linework.
            if ((int)type == ResourceIds.GetInt(265421))
            {
                lastPoint = pnt;
                surveyContext.Lineworks.SetCurrentLineWork(temp);
                MIRITIA.Messages.MessageInformationYesNo(this, messages[ResourceIds.GetInt(265425)] +
                   StringTable.GetString2(435) + temp.Code,
                   messages[ResourceIds.GetInt(265437)] + Common.CRCR + messages[ResourceIds.GetInt(265449)] +
                   StringTable.GetString2(435) + pnt.PointName, new MIRITIA.Messages.MessageProc(OnMeasureDialogClosed));
                return;
            }
            if (existControlPoint)
            {
                if ((int)type == ResourceIds.GetInt(265461))
                {
                    surveyContext.Lineworks.SetDrawingCommand(type);
                    surveyContext.Lineworks.AddPoint(pnt, ResourceIds.GetInt(265465) != 0);
                }
                else
                {
                    // Two commands are set in sequence, leaving type as the active command before
                    // the drawing is updated.
                    surveyContext.Lineworks.SetDrawingCommand(ResourceIds.GetInt(265469));
                    surveyContext.Lineworks.SetDrawingCommand(type);
                    surveyContext.Lineworks.UpdateDrawing(pnt);
                }
                gpsFollowEnabled = ResourceIds.GetInt(265473) != 0;
                // The pick becomes the working point: its data goes into topoPoint, both angle
                // flags are reset, and the smart pole manager gets its position.
                pnt.CopyTo(topoPoint);
                lastHorizontalAngle.IsValue = ResourceIds.GetInt(265477) != 0;
                lastVerticalAngle.IsValue = ResourceIds.GetInt(265481) != 0;
                MainActivity.AppActivity.SmartPoleManager.PointPosition = pnt.PointPosition;
                return;
            }
            // Any other case asks whether to measure the point, and MeasureSelectedPoint handles
            // the answer.
            lastPoint = pnt;
            MIRITIA.Messages.MessageInformationYesNo(this, "",
               messages[ResourceIds.GetInt(265493)] + Common.CRCR + messages[ResourceIds.GetInt(265505)] +
               StringTable.GetString2(435) + pnt.PointName, new MIRITIA.Messages.MessageProc(MeasureSelectedPoint));
        }

        /// <summary>
        /// On the looked-up button, puts the remembered point's name into the point name input.
        /// lastPoint is cleared on every answer so a later dialog cannot reuse it.
        /// </summary>
        public void MeasureSelectedPoint(MIRITIA.Messages.DialogButton button)
        {
            if ((int)button == ResourceIds.GetInt(265517) && lastPoint != null)
            {
                pointNameInput.EditComponent.Text = lastPoint.PointName;
            }
            lastPoint = null;
        }

        /// <summary>
        /// On the looked-up button, adds the remembered point to the current linework. lastPoint is
        /// cleared on every answer.
        /// </summary>
        private void OnMeasureDialogClosed(MIRITIA.Messages.DialogButton button)
        {
            if ((int)button == ResourceIds.GetInt(265521))
            {
                if (lastPoint != null)
                {
                    surveyContext.Lineworks.AddPoint(lastPoint, ResourceIds.GetInt(265525) != 0);
                }
            }
            lastPoint = null;
        }
    }
}
