/*
 * Holds two 3D corners as six doubles, all zeroed by the constructor, plus a Type string holding
 * the full type name.
 */
using System;

namespace XPAD.Glass
{
	public class GlassDrwRectangle3D
	{
		public GlassDrwRectangle3D()
		{
			Type = typeof(GlassDrwRectangle3D).ToString();
			X1 = 0.0;
			Y1 = 0.0;
			Z1 = 0.0;
			X2 = 0.0;
			Y2 = 0.0;
			Z2 = 0.0;
		}

		public string Type { get; set;}
		public double X1 { get; set;}
		public double X2	 { get; set;}
		public double Y1 { get; set;}
		public double Y2 { get; set;}
		public double Z1 { get; set;}
		public double Z2 { get; set;}
	}
}
