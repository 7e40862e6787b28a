/*
 * Formats a System.Drawing color as an eight-digit hex string in alpha, blue, green, red order,
 * e.g. opaque red gives "FF0000FF".
 */
using System.Drawing;

namespace Google.KML
{
	public struct geColor
	{
		public Color SysColor;

		public string ToKML()
		{
			string colorValue; 
			colorValue  = SysColor.A.ToString("X2");
			colorValue += SysColor.B.ToString("X2");
			colorValue += SysColor.G.ToString("X2");
			colorValue += SysColor.R.ToString("X2");

			return colorValue;
		}
	}
}
