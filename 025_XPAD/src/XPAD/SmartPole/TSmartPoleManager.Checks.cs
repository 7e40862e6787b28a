using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using Surveying;

namespace XPAD.SmartPole
{
    public partial class TSmartPoleManager
    {
        /// <summary>
        /// Whether the pole's newest localization point (the last one added) lies closer than the
        /// least distance the pole keeps from the station (GetMinDistanceFromTPS) to one of the
        /// points before it.
        /// </summary>
        private bool _IsTooClosePosition(XYZPoint vertex)
        {
            AdjustmentTable adjustments = m_smartLocalization.Adjustments;
            for (int i = 0; i < adjustments.Count - 1; i++)
            {
                XYZPoint other = adjustments.Points[i].CartesianPosition;
                if (Maths.Distance2D(other, vertex) < GetMinDistanceFromTPS())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The total station's reflector types of the pole's GPS (TPSSettings.ReflectorType). The
        /// external ones are the numbers 2 and 3 that ChkContinuosAddSmartLocalizationPoint tests;
        /// nothing in the source gives the internal ones, so they are numbers that no reflector
        /// type of this build has.
        /// </summary>
        static class ReflectorType
        {
            public const TPSReflectorType EXTERNAL_GPS = (TPSReflectorType)2;
            public const TPSReflectorType EXTERNAL_GPS_DISTOSENSOR = (TPSReflectorType)3;
            public const TPSReflectorType INTERNAL_GPS = (TPSReflectorType)1000;
            public const TPSReflectorType INTERNAL_GPS_DISTOSENSOR = (TPSReflectorType)1001;
        }
    }
}

namespace Surveying
{
    public partial class AdjustmentTable
    {
        /// <summary>Set when the smart pole's localization is built: its points may be changed and edited.</summary>
        public bool EnabledModifiers;
        public bool AbleToEdit;

        /// <summary>Takes the point out of the table; the points after it move up one place.</summary>
        public void Delete(LocationRecord point)
        {
            LocationRecord[] points = Points;
            int used = System.Math.Min(System.Math.Max(Count, 0), points.Length);
            int index = System.Array.IndexOf(points, point, 0, used);
            if (index < 0)
                return;
            System.Array.Copy(points, index + 1, points, index, points.Length - index - 1);
            points[points.Length - 1] = new LocationRecord();
            Count--;
        }
    }

    public partial class CommandLineInvoker
    {
        /// <summary>Where the job file keeps the smart pole's localization (none found yet in a new job).</summary>
        public XPAD.CoordSystems.SmartLocalizationData SmartLocalizationData = new XPAD.CoordSystems.SmartLocalizationData();
    }
}

namespace XPAD
{
    public partial class MainActivity
    {
        /// <summary>The app's preferences file (the one ApplicationSettings keeps), read by key.</summary>
        public PreferenceValues Preferences
        {
            get { return new PreferenceValues(this); }
        }
    }

    /// <summary>Values of the app's preferences file by key.</summary>
    public class PreferenceValues
    {
        readonly Android.Content.ISharedPreferences prefs;

        public PreferenceValues(Android.Content.Context context)
        {
            prefs = context.GetSharedPreferences("XPAD_App_Preferences", Android.Content.FileCreationMode.Private);
        }

        public int GetValueInt(string key, int defaultValue)
        {
            return prefs.GetInt(key, defaultValue);
        }
    }
}
