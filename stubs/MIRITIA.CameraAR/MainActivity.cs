// Stand-in for the augmented-reality camera module MIRITIA.CameraAR (its camera view): the app hands it
// the job's points and lines through these hooks and opens it. No camera is behind it, so the view
// closes as soon as it is created.
using MIRITIA.Core;

namespace MIRITIA.CameraAR
{
    public delegate string[] OnLanguageStringsEventHandler();
    /// <summary>The number of points the app offers (only the datum points when asked).</summary>
    public delegate int ProcARExtPointCount(bool datumOnly);
    /// <summary>One of the offered points: its name, whether it is local, its position.</summary>
    public delegate bool ProcARExtPointExport(int index, out string pointName, out bool isLocal, out GPSPosition pointCoord);
    public delegate int ProcARExtLineCount();
    public delegate bool ProcARExtLineExport(int index, out GPSPosition[] points, out int lineColor);

    public class MainActivity : Android.App.Activity
    {
        public static OnLanguageStringsEventHandler ProcLanguageLoadStrings;
        public static ProcARExtPointCount PointCount;
        public static ProcARExtPointExport ExportPoint;
        public static ProcARExtLineCount LineCount;
        public static ProcARExtLineExport ExportLine;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // No camera: nothing to show over.
            Finish();
        }
    }
}
