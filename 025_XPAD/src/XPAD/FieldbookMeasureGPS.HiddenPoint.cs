namespace XPAD
{
	public partial class FieldbookMeasureGPS
	{
		/// <summary>
		/// The state the pole-cone hidden-point screen starts its record with: a valid measure, as
		/// the other GPS surveys start theirs (SurveyDocument reads only valid measures).
		/// </summary>
		public const MeasureGPSState F_HIDDEN = MeasureGPSState.Valid;

		/// <summary>
		/// The fixed flag that screen adds to every record. Nothing in the source reads it, so it
		/// takes a bit that no other flag of the state uses.
		/// </summary>
		public const MeasureGPSState F_FIJO = (MeasureGPSState)0x2000;
	}
}
