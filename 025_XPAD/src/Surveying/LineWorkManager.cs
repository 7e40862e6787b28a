/*
 * Tracks the job's open line works and the one being drawn, and turns surveyed points into
 * vertices on that line work's polyline. Line works are created from an existing polyline or from
 * a survey code, found again by code or polyline, and dropped once they hold no points. AddPoint
 * acts only after SetCurrentLineWork has chosen a line work that has a polyline.
 * CommandLineInvoker exposes one shared manager under several property names.
 */
using System.Collections.Generic;
using Surveying;

namespace XPAD.Survey
{
    /// <summary>The job's line works: the open lines, the current one, the drawing command and the line mode command.</summary>
    public partial class LineWorkManager
    {
        public List<TLinework> ActiveLineworks = new List<TLinework>();
        public TLinework CurrentLineWork;
        public LineworkType Type;
        public bool MultiCodes, SelectStartPoint;
        public int[] MultiCodesIndex;
        public TTopoPoint PrevDrawingPoint;
        public TLineworkModeCommand LineworksActiveCommand;
        public LineworkMode LineworksCommandType;

        public bool LineworksActive { get { return ActiveLineworks.Count > 0; } }
        public bool LineworksCommandActive { get { return LineworksCommandType != LineworkMode.NONE; } }
        public bool IsDrawingPoint { get { return CurrentLineWork != null; } }
        /// <summary>
        /// True only while a line work is current and has no points yet.
        /// </summary>
        public bool IsFirstDrawingPoint { get { return CurrentLineWork != null && CurrentLineWork.PointCount == 0; } }

        public void SetCurrentLineWork(TLinework linework) { CurrentLineWork = linework; }
        public void SetDrawingCommand(LineworkType type) { Type = type; }
        /// <summary>
        /// Casts the number straight to LineworkType, so it must match one of the enum's underlying
        /// values.
        /// </summary>
        public void SetDrawingCommand(int type) { Type = (LineworkType)type; }
        public void ResetSelectStartPoint() { SelectStartPoint = false; }

        /// <summary>
        /// Find returns the first match or null, so with duplicate codes the earliest-added line
        /// work wins.
        /// </summary>
        public TLinework FindLinework(string code) { return ActiveLineworks.Find(l => l.Code == code); }
        public TLinework FindLinework(PolylineEntity polyline) { return ActiveLineworks.Find(l => l.Polyline == polyline); }

        public TLinework AddLineWork(PolylineEntity polyline)
        {
            TLinework linework = new TLinework();
            linework.Polyline = polyline;
            ActiveLineworks.Add(linework);
            return linework;
        }

        public TLinework AddLineWork(SurveyCode code)
        {
            PolylineEntity polyline = new PolylineEntity();
            // Only the new polyline's Label receives the code text here.
            polyline.Label = code.Code;
            return AddLineWork(polyline);
        }

        public void ActivateCommand(LineworkMode mode)
        {
            LineworksCommandType = mode;
            // Whatever mode is passed, the command built is always the same-direction mode over
            // the shared ActiveLineworks list.
            LineworksActiveCommand = new TLineworkMode_SameDirection(ActiveLineworks);
        }

        public void RemoveEmptyLinework()
        {
            ActiveLineworks.RemoveAll(l => l.PointCount == 0);
            // Clears the current reference if its line work was removed, so AddPoint cannot draw
            // onto a dropped line.
            if (CurrentLineWork != null && !ActiveLineworks.Contains(CurrentLineWork))
                CurrentLineWork = null;
        }

        public void AddPoint(TTopoPoint point, bool closeOnStartPoint)
        {
            // Points arriving while nothing is being drawn are ignored without error.
            if (CurrentLineWork == null || CurrentLineWork.Polyline == null)
                return;
            PointRecord vertex = new PointRecord();
            vertex.Location = point.PointPosition;
            vertex.Code = point.DataFlags;
            CurrentLineWork.Polyline.AddVertex(vertex);
            // Recomputes the extent after each vertex so the bounds include the new point.
            CurrentLineWork.Polyline.UpdateExtent();
            CurrentLineWork.SetLastPoint(point);
            PrevDrawingPoint = point;
        }
    }
}

namespace Surveying
{
    public partial class CommandLineInvoker
    {
        /// <summary>The job's line works, under each name its callers use.</summary>
        public XPAD.Survey.LineWorkManager LineWorkManager = new XPAD.Survey.LineWorkManager();
        /// <summary>
        /// All three aliases return the same instance, so a change made through one is seen through
        /// the others.
        /// </summary>
        public XPAD.Survey.LineWorkManager fieldbook { get { return LineWorkManager; } }
        public XPAD.Survey.LineWorkManager Lineworks { get { return LineWorkManager; } }
        public XPAD.Survey.LineWorkManager LinesworkController { get { return LineWorkManager; } }
    }
}
