/*
 * Android view that draws nothing itself: each OnDraw passes its canvas to the OnViewerDraw
 * handlers, if any are subscribed.
 */
using Android.Graphics;
using Android.Content;
using System.Timers;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace MIRITIA.Components.UI
{
	public class StakeCanvas : Android.Views.View
	{
		public event EventViewerDraw OnViewerDraw;

		public StakeCanvas (Context context) : base(context)
		{
		}

		protected override void OnDraw (Canvas canvas)
		{
			base.OnDraw (canvas);

			if (OnViewerDraw != null)
				OnViewerDraw (canvas);
		}
	}
}
