namespace Surveying
{
    /// <summary>
    /// Members of the job document that the survey screens use.
    /// </summary>
    public partial class CommandLineInvoker
    {
        /// <summary>
        /// The extension of the static survey's temporary log of a receiver (in the app's data
        /// folder, named after the receiver's serial number). No file of the app holds its value;
        /// this is a plain name of this build.
        /// </summary>
        public const string TempLogExtension = ".tmp";

        /// <summary>
        /// The folder, in the app's data folder, of the network adjustment's project that the
        /// survey data screen hands on. No file of the app holds its name; this is a plain name of
        /// this build.
        /// </summary>
        public const string CompensationFolder = "Compensation";

        /// <summary>The points of the echo-sounder line being surveyed that are not saved yet.</summary>
        public System.Collections.Generic.List<MIRITIA.Core.XYZPoint> LiveVertices = new System.Collections.Generic.List<MIRITIA.Core.XYZPoint>();

        /// <summary>
        /// Draws the job's echo-sounder lines on the map again (the echo-sounder survey calls it
        /// after its surface when the map is regenerated).
        /// </summary>
        public void RegenCurrentLineMap(MIRITIA.GMaps.OsmMapViewer map)
        {
            foreach (CadEntity line in Survey.GetESounderLine())
                line.DrawOnOsmMap(this, map, MIRITIA.Cad.DrawingMode.cdmNormal);
        }

        /// <summary>
        /// The name for the next echo-sounder line: the one after the last line's name
        /// (LineStore.Naming.LineName, which the echo-sounder survey sets on saving a line),
        /// stepped on while a line of the job has it; with no line saved yet, "1".
        /// </summary>
        public string NextLineName()
        {
            string name = LineStore.Naming.LineName.Length == 0 ? "1" : MIRITIA.Core.Common.GetNextName(LineStore.Naming.LineName);
            EntityCollection lines = Survey.GetESounderLine();
            while (lines.Exists(e => ((XPAD.Survey.ESounderLine)e).Name == name))
                name = MIRITIA.Core.Common.GetNextName(name);
            return name;
        }

        /// <summary>
        /// The record version that the echo-sounder lines are written with (the first format of
        /// their records).
        /// </summary>
        public const ushort SURVEY_VERSION_2017_11_05 = 1;

        /// <summary>
        /// The folder of the job's picture-point sessions (one subfolder a session): the job's
        /// files folder, beside the job file, named after it with FilesFolderSuffix.
        /// </summary>
        public string SessionPathUrl
        {
            get { return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(FilePath), System.IO.Path.GetFileNameWithoutExtension(FilePath) + FilesFolderSuffix); }
        }

        /// <summary>
        /// The echo-sounder lines picked for the echo view, the profile chart and the surface
        /// build (the sessions screen, the field book and the drawing fill it; the echo-sounder
        /// survey reads it).
        /// </summary>
        public System.Collections.Generic.List<XPAD.Survey.ESounderLine> ESounderLines = new System.Collections.Generic.List<XPAD.Survey.ESounderLine>();

        /// <summary>
        /// Whether a surveyed point lies outside the area that the localization's points cover
        /// (the extent of their local coordinates), which the survey screens warn about. With fewer
        /// than two points there is no such area, and no point is outside it.
        /// </summary>
        public bool IsOutsideArea(MIRITIA.Core.XYZPoint point)
        {
            AdjustmentTable table = GpsStore.Adjustments;
            int count = System.Math.Min(System.Math.Max(table.Count, 0), table.Points.Length);
            if (count < 2)
                return false;
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            for (int i = 0; i < count; i++)
            {
                MIRITIA.Core.XYZPoint p = table.Points[i].CartesianPosition;
                minX = System.Math.Min(minX, p.X);
                maxX = System.Math.Max(maxX, p.X);
                minY = System.Math.Min(minY, p.Y);
                maxY = System.Math.Max(maxY, p.Y);
            }
            return point.X < minX || point.X > maxX || point.Y < minY || point.Y > maxY;
        }

        /// <summary>Whether a surveyed point lies in the localization's area (see IsOutsideArea).</summary>
        public bool IsInZone(MIRITIA.Core.XYZPoint point)
        {
            return !IsOutsideArea(point);
        }

        /// <summary>
        /// Keeps a plan view's current window as the job's last view (CadConfig.CurrentView), which
        /// the survey and stakeout screens open their views on.
        /// </summary>
        public void SaveLastDrawSettings(MIRITIA.Cad.XCAD cad)
        {
            CadConfig.CurrentView = cad.GetCurrentView();
        }

        /// <summary>
        /// Deletes, from the job file and the survey's drawing data, the circles drawn round a
        /// point (the scan circles, tied to the point's id through CenterPointId), when the point
        /// is deleted.
        /// </summary>
        public void DeleteVectorsFromPoint(uint pointId)
        {
            for (int i = Survey.SurveyDrawingData.Count - 1; i >= 0; i--)
            {
                CircleEntity circle = Survey.SurveyDrawingData[i] as CircleEntity;
                if (circle != null && circle.CenterPointId == pointId)
                {
                    circle.Delete(Database);
                    Survey.SurveyDrawingData.RemoveAt(i);
                }
            }
        }

        /// <summary>Writes what the survey changed in the job file out to the disk.</summary>
        public void SaveExternalDataBase()
        {
            Database.FlushAll();
        }
    }
}
