/*
 * Holds a named factor whose value starts at one on construction or reset.
 */
namespace XPAD.Surfaces
{
	public class TCutFactor
	{
		#region definition
		public string Name;
		public double Value;

		public TCutFactor()
		{
			Reset();
		}

		public void Reset()
		{
			Name = "";
			Value = 1;
		}
		#endregion
	}
}
