namespace XPAD.Surfaces
{
	/// <summary>
	/// Named specific weight of a material, offered when a volume is converted to a weight.
	/// </summary>
	public class TSpecificWeight
	{
		public string Name = "";
		public double Value;
	}
}
