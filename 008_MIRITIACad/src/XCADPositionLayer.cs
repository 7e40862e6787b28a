/*
 * SurfaceView subclass that keeps its own surface holder and implements the surface lifecycle
 * callbacks with empty bodies; drawing falls through to the base view, so it adds no output of its
 * own.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace MIRITIA.Cad
{
	/// <summary>
	/// Seconda Surface View, utilizzate per "scorrere" la vista senza
	/// ridisegnare l'intera carta.
	/// 
	/// </summary>
	public class XCADPositionLayer : SurfaceView, ISurfaceHolderCallback
    {
		
		ISurfaceHolder holder;
		public XCADPositionLayer (Context context) : base (context) {
            holder = this.Holder;
		}

		#region ISurfaceHolderCallback implementation

		public void SurfaceChanged (ISurfaceHolder holder, Format format, int width, int height)
		{
		}

		public void SurfaceCreated (ISurfaceHolder holder) {
		}

		public void SurfaceDestroyed (ISurfaceHolder holder) {
		}

		#endregion

		protected override void OnDraw (Canvas canvas) {
			base.OnDraw (canvas);
        }
    }
}
