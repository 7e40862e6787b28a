namespace XPAD.Survey
{
	public partial class SurveySettings
	{
		/// <summary>
		/// The size in dp of the box a tap selects drawing entities in (the e-sounder's station
		/// pick): the same aperture as the stakeout object selection.
		/// </summary>
		public float DistanceSelection
		{
			get { return XPAD.Stakeout.ConstantData.GRAPH_SELECT_ITEM_SIZE; }
		}
	}
}
