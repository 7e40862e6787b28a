/*
 * Holds a connection state and minimum and maximum limits on X, Y and Z, all refilled together
 * whenever a source is loaded.
 */
namespace Surveying
{
	internal class SurveyBounds
	{
		public ConnectionState Source;
		public double MinX;
		public double MaxX;
		public double MinY;
		public double MaxY;
		public double MinZ;
		public double MaxZ;

		public SurveyBounds (ConnectionState source)
		{
			LoadSource (source);
		}

		/// <summary>
		/// Replaces the source and rereads all six limits from ResourceIds, whatever the previous
		/// values were.
		/// </summary>
		public void LoadSource (ConnectionState source)
		{
			Source = source;
			MinX = ResourceIds.GetDouble (49496);
			MaxX = ResourceIds.GetDouble (49504);
			MinY = ResourceIds.GetDouble (49512);
			MaxY = ResourceIds.GetDouble (49520);
			MinZ = ResourceIds.GetDouble (49528);
			MaxZ = ResourceIds.GetDouble (49536);
		}
	}
}
