/*
 * Gathers the fixed command strings for GPS status, GPS survey, GPSSTKPNT and drawing-update
 * messages as public constants. The class has no state and an empty constructor, so callers use
 * the constants through the type name.
 */
namespace XPAD.Glass
{
	public class GoogleGlassCommand
	{
		public const string XPAD_GOOGLEGLASS_CMD_GPSSTATUS = "GPSSTATUS";
		public const string XPAD_GOOGLEGLASS_CMD_GPSSTATUS_CLOSE = "GPSSTATUS_CLOSE";
		public const string XPAD_GOOGLEGLASS_CMD_GPSSURVEY = "GPSSURVEY";
		public const string XPAD_GOOGLEGLASS_CMD_GPSSURVEY_CLOSE = "GPSSURVEY_CLOSE";
		public const string XPAD_GOOGLEGLASS_CMD_GPSSURVEY_STOREPOINT = "GPSSURVEY_STOREPOINT";
		public const string XPAD_GOOGLEGLASS_CMD_GPSSURVEY_STOPMEASURE = "GPSSURVEY_STOPMEASURE";
		/// <summary>
		/// The name ends in LASTPNTMEASURED but the string value ends in LASTUPDMEASURED, so
		/// matching must use the value.
		/// </summary>
		public const string XPAD_GOOGLEGLASS_CMD_GPSSURVEY_LASTPNTMEASURED = "GPSSURVEY_LASTUPDMEASURED";
		public const string XPAD_GOOGLEGLASS_CMD_GPSSTKPNT = "GPSSTKPNT";
		public const string XPAD_GOOGLEGLASS_CMD_GPSSTKPNT_CLOSE = "GPSSTKPNT_CLOSE";
		public const string XPAD_GOOGLEGLASS_CMD_GPSSTKPNT_MEASURE = "GPSSTKPNT_MEASURE";
		public const string XPAD_GOOGLEGLASS_CMD_GPSSTKPNT_STOPMEASURE = "GPSSTKPNT_STOPMEASURE";
		public const string XPAD_GOOGLEGLASS_CMD_GPSSTKPNT_NEXTPOINT = "GPSSTKPNT_NEXTPOINT";
		/// <summary>
		/// Unlike the GPS commands, these values do not repeat the constant names; they use the
		/// short "DRW_" prefix.
		/// </summary>
		public const string XPAD_GOOGLEGLASS_CMD_DRAWING_BEGINUPDATE = "DRW_BEGINUPD";
		public const string XPAD_GOOGLEGLASS_CMD_DRAWING_ENDUPDATE = "DRW_ENDUPD";

		public GoogleGlassCommand()
		{
		}
	}
}
