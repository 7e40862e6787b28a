using MIRITIA.Core;

namespace Surveying
{
    /// <summary>
    /// The survey screens' formatters and the names of the last points they stored.
    /// </summary>
    public partial class MeasurementSettings
    {
        /// <summary>The names and code of the last points the survey screens stored.</summary>
        public XPAD.Survey.LastPointNames LastPoint = new XPAD.Survey.LastPointNames();

        /// <summary>
        /// What the job lets the survey screens do with its points. Nothing in the app restricts a
        /// job, so its points can be saved.
        /// </summary>
        public JobPermissions Permissions = new JobPermissions();

        public class JobPermissions
        {
            public bool AllowSavePoints = true;
        }

        /// <summary>A vertical (zenith) angle: the job's angle unit and precision, without the horizontal direction setting.</summary>
        public string FormatVerticalAngle(double ang)
        {
            return FormatAngleByDirection(ang);
        }
    }
}
