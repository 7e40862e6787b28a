namespace MIRITIA.Components.UI
{
	/// <summary>
	/// Intent extras of the instrument measuring screens: whether the screen stores the measured
	/// point itself, and the TPS options of the measurement.
	/// </summary>
	public static class FragmentInstrument
	{
		/// <summary>The screen stores the point itself (the key GPSSurveyPos reads as PARAM_SAVEPOINT).</summary>
		public const string PARAM_DOSAVE = "_savepoint";
		public const string PARAM_TPS_STATIONSETUP = "_tps_stationsetup";
		public const string PARAM_TPS_AS_DIRECTION = "_tps_as_direction";
		public const string PARAM_TPS_STATION_AS_CS = "_tps_station_as_cs";
		public const string PARAM_RECEIVE_CS = "_receive_cs";
		public const string PARAM_TPS_AUTO_MEASURE = "_tps_auto_measure";
	}
}
