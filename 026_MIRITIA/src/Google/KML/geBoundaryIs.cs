/*
 * Abstract KML boundary base that holds the one linear ring given to its constructor.
 */
namespace Google.KML
{
	public abstract class geBoundaryIs : geObject
	{

		public geLinearRing LinearRing;

		public geBoundaryIs(geLinearRing linearRing)
		{
			LinearRing = linearRing;

		}

	}
}
