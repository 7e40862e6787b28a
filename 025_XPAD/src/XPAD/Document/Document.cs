using XPAD.Settings;
using MIRITIA.Core;
using MIRITIA.Collaborative;
using Android.Gms.Maps;

namespace XPAD.Document
{
	// MapReady stands in ExtSupportMapFragment.cs.
	public delegate void TExternal_OnAfterOpenDocument();
	public delegate void TExternal_OnBeforeCloseDocument();
}

namespace XPAD.Document
{
	/// <summary>
	/// Struktura pro obecna fixni target data
	/// </summary>
	public struct TPSFixedTargetData
	{
		// Absolutni uhlova vodorovna hodnota v prepoctenem jednotkovem systemu
		public double HorizontalAngle;

		/// <summary>
		/// Distance kept as XDouble beside a plain double angle.
		/// </summary>
		public XDouble HorizontalDistance;
	};

}
