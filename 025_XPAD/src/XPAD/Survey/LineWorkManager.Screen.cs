using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Survey
{
    /// <summary>
    /// The line works' screen side, as the survey screens call it: the screen that shows them
    /// (InitComponent), held updates while a screen fills its code box, the code that starts or
    /// ends a line (ChangeCode), the drawing, the copies and numbers of lines, and the line work
    /// templates (a text file of one line work a row: label, layer, colour and number, tab
    /// separated).
    /// </summary>
    public partial class LineWorkManager
    {
        private Android.App.Activity hostActivity;
        private XCAD cadView;
        private MIRITIA.GMaps.OsmMapViewer mapViewer;
        private Android.Widget.Button lineworkButton;
        private PanelCodesInput codesInput;
        private int updateLevel;

        /// <summary>Set when the line works changed since they were last drawn.</summary>
        public bool NeedRegen;

        /// <summary>Takes the survey screen's drawing, map, line work button and code box.</summary>
        public void InitComponent(Android.App.Activity activity, XCAD cad, MIRITIA.GMaps.OsmMapViewer map, object unused, Android.Widget.Button button, PanelCodesInput codes)
        {
            hostActivity = activity;
            cadView = cad;
            mapViewer = map;
            lineworkButton = button;
            codesInput = codes;
            NeedRegen = true;
        }

        /// <summary>Holds line work changes while a screen fills its controls.</summary>
        public void BeginUpdate()
        {
            updateLevel++;
        }

        public void EndUpdate()
        {
            if (updateLevel > 0)
                updateLevel--;
        }

        public bool IsUpdating { get { return updateLevel > 0; } }

        /// <summary>The line work button shows whether a line is being drawn.</summary>
        public void SetLineworkButton()
        {
            if (lineworkButton != null)
                lineworkButton.Selected = LineworksActive || LineworksCommandActive;
        }

        /// <summary>The codes of the lines drawn at once (MultiCodesIndex), as the code box shows them.</summary>
        public string GetMultiCodes()
        {
            if (MultiCodesIndex == null)
                return CurrentLineWork != null ? CurrentLineWork.Code : "";
            return string.Join(" ", MultiCodesIndex.Where(i => i >= 0 && i < ActiveLineworks.Count).Select(i => ActiveLineworks[i].Code));
        }

        /// <summary>
        /// A new code for the next points: a point code (or none) ends the current line; a line
        /// code continues the open line of that code, or starts one (always when newLine is set)
        /// on the code's layer and colour.
        /// </summary>
        public void ChangeCode(SurveyCodeType codeType, string code, int layer, short color, bool redraw, bool newLine)
        {
            if (IsUpdating)
                return;
            code = (code ?? "").Trim();
            if (code.Length == 0 || codeType == SurveyCodeType.Point || codeType == SurveyCodeType.Punto)
            {
                SetCurrentLineWork(null);
            }
            else
            {
                TLinework linework = newLine ? null : FindLinework(code);
                if (linework == null)
                {
                    PolylineEntity polyline = new PolylineEntity();
                    polyline.Label = code;
                    polyline.LayerIndex = layer;
                    polyline.ColorIndex = color;
                    polyline.IsSplineFit = true;
                    polyline.ExtraValue = GetLineWorkNumber(ActiveLineworks, code);
                    linework = AddLineWork(polyline);
                }
                SetCurrentLineWork(linework);
            }
            NeedRegen = true;
            SetLineworkButton();
            if (redraw)
                DrawCurrentLineWork();
        }

        /// <summary>Redraws the screen's drawing with the line works.</summary>
        public void DrawCurrentLineWork()
        {
            NeedRegen = false;
            if (cadView != null)
                cadView.Regen();
        }

        /// <summary>A point was added to the line: the drawing is redrawn from it.</summary>
        public void UpdateDrawing(TTopoPoint point)
        {
            PrevDrawingPoint = point;
            NeedRegen = true;
            DrawCurrentLineWork();
        }

        /// <summary>The line's last point is the job's point of its polyline's last vertex.</summary>
        public void UpdateLastPoint(TLinework linework)
        {
            if (linework == null || linework.Polyline == null || linework.Polyline.Vertices.Count == 0)
                return;
            TTopoPoint point;
            uint id = linework.Polyline.Vertices[linework.Polyline.Vertices.Count - 1].Code;
            if (MainActivity.AppActivity.Document.Survey.FindPointByID(id, out point) >= 0)
                linework.SetLastPoint(point);
            NeedRegen = true;
        }

        /// <summary>
        /// The survey deleted its last point: each active line that ends on it loses that vertex
        /// and ends again on the point of its new last vertex.
        /// </summary>
        public void AfterDeleteLastPoint(TTopoPoint point)
        {
            foreach (TLinework linework in ActiveLineworks)
            {
                if (linework.Polyline == null || linework.Polyline.Vertices.Count == 0)
                    continue;
                int last = linework.Polyline.Vertices.Count - 1;
                if (linework.Polyline.Vertices[last].Code != point.DataFlags)
                    continue;
                linework.Polyline.Vertices.RemoveAt(last);
                linework.Polyline.UpdateExtent();
                if (linework.Polyline.Vertices.Count == 0)
                    linework.SetLastPoint(null);
                else
                    UpdateLastPoint(linework);
            }
            if (PrevDrawingPoint == point)
                PrevDrawingPoint = null;
            NeedRegen = true;
        }

        /// <summary>Drops the active line drawn as this entity (the current one too); false when no line is drawn as it.</summary>
        public bool RemoveLinework(CadEntity data)
        {
            TLinework linework = ActiveLineworks.Find(l => l.Polyline != null && l.Polyline == data);
            if (linework == null)
                return false;
            ActiveLineworks.Remove(linework);
            if (CurrentLineWork == linework)
                CurrentLineWork = null;
            NeedRegen = true;
            return true;
        }

        /// <summary>The next number of a line of this label: one more than the highest in the list.</summary>
        public int GetLineWorkNumber(List<TLinework> lineworks, string label)
        {
            int number = 0;
            foreach (TLinework linework in lineworks)
                if (linework.Polyline != null && linework.Code == label && linework.Number > number)
                    number = linework.Number;
            return number + 1;
        }

        /// <summary>Starts a new line of the same code, layer and colour as the given one, and makes it current.</summary>
        public TLinework AddLineWorkFromAnother(TLinework source)
        {
            PolylineEntity polyline = new PolylineEntity();
            polyline.Label = source.Polyline.Label;
            polyline.LayerIndex = source.Polyline.LayerIndex;
            polyline.ColorIndex = source.Polyline.ColorIndex;
            polyline.IsSplineFit = true;
            polyline.ExtraValue = GetLineWorkNumber(ActiveLineworks, polyline.Label);
            TLinework linework = AddLineWork(polyline);
            SetCurrentLineWork(linework);
            NeedRegen = true;
            return linework;
        }

        /// <summary>Writes the lines of a template; false when the file cannot be written.</summary>
        public bool SaveLineworksTemplate(List<TLinework> lineworks, string fileName)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    foreach (TLinework linework in lineworks)
                    {
                        if (linework.Polyline == null)
                            continue;
                        writer.WriteLine(string.Join("\t", linework.Polyline.Label, linework.Polyline.LayerIndex, linework.Polyline.ColorIndex, linework.Polyline.ExtraValue));
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Adds the template's lines, each a new empty active line, to the list.</summary>
        public void LoadLineworksTemplate(List<TLinework> lineworks, string fileName)
        {
            if (!File.Exists(fileName))
                return;
            foreach (string row in File.ReadAllLines(fileName))
            {
                string[] fields = row.Split('\t');
                int layer, number;
                short color;
                if (fields.Length < 4 || !int.TryParse(fields[1], out layer) || !short.TryParse(fields[2], out color) || !int.TryParse(fields[3], out number))
                    continue;
                TLinework linework = new TLinework();
                linework.Polyline = new PolylineEntity();
                linework.Polyline.Label = fields[0];
                linework.Polyline.LayerIndex = layer;
                linework.Polyline.ColorIndex = color;
                linework.Polyline.ExtraValue = number;
                linework.Polyline.IsSplineFit = true;
                lineworks.Add(linework);
            }
            NeedRegen = true;
        }
    }
}
