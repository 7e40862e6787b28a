/*
 * Base for color-bearing KML styles: ToKML writes color and colorMode children only when they
 * differ from white and normal, and writes no enclosing element of its own.
 */
using System.Xml;
using System.Drawing;

namespace Google.KML
{
	public abstract class geColorStyle : geObject
	{
		public geColor Color;
		public geColorModeEnum ColorMode;

		public geColorStyle()
		{
			Color.SysColor = System.Drawing.Color.White;
		}

		public override void ToKML(XmlTextWriter kml)
		{
			if(Color.SysColor != System.Drawing.Color.White)
				kml.WriteElementString("color", Color.ToKML());

			if(ColorMode != geColorModeEnum.normal)
				kml.WriteElementString("colorMode", ColorMode.ToString());
		}
	}
}
