using System;

namespace XPAD.Glass
{
	/// <summary>
	/// Class to export a DRW text
	/// </summary>
	public class GlassDrwText : GlassDrwBasic
	{
		private string ctype;
		private string ctext;
		private GlassDrwVertex cpoint;
		private double cangle;
		private int ctextcolor;
		/// <summary>
		/// GlassDrwText constructor, init all with default values
		/// </summary>
		public GlassDrwText() :
			base()
		{
			// Type holds the runtime name of this class, so an exporter can tell a text entry
			// apart from other GlassDrwBasic items by comparing strings.
			Type = typeof(GlassDrwText).ToString();
			Text = "";
			Point = new GlassDrwVertex();
			// The starting angle is read from a shared resource table, so changing that resource
			// entry changes the angle of every new label.
			Angle = Surveying.ResourceIds.GetDouble(20216);
		}
		/// <summary>
		/// Indica il tipo di oggetto
		/// </summary>
		public string Type {
			get {
				return ctype;
			}
			set {
				ctype = value;
			}
		}

		/// <summary>
		/// Testo da scrivere
		/// </summary>
		public string Text {
			get {
				return ctext;
			}
			set {
				ctext = value;
			}
		}
		/// <summary>
		/// Coordinate del punto in cui disegnare
		/// </summary>
		public GlassDrwVertex Point {
			get {
				return cpoint;
			}
			set {
				cpoint = value;
			}
		}
		/// <summary>
		/// Angolo con cui disegnare
		/// </summary>
		public double Angle {
			get {
				return cangle;
			}
			set {
				cangle = value;
			}
		}
		/// <summary>
		/// Colore della stringa
		/// </summary>
		public int TextColor {
			get {
				return ctextcolor;
			}
			set {
				// Any int is kept as is; no range or palette check is made here.
				ctextcolor = value;
			}
		}
	}
}
