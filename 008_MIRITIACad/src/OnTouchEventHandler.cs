using Android.Views;

namespace MIRITIA.Cad
{
	/// <summary>
	/// Delegato per gestire l'evento OnTouchEvent
	/// </summary>
	/// <param name="e">MotionEvent </param>
	public delegate void OnTouchEventHandler(MotionEvent e);
}
