/*
 * Handles the CAD activity's resume and destroy steps. OnResume resumes the 3D viewer and GNSS
 * link, then tests the pending selectionMode with masked comparisons and starts the first matching
 * asynchronous pick or load, overwriting selectionMode afterwards. OnDestroy stores a preview
 * bitmap and the current view through the survey context, calls DestroyGPS, stops the polling
 * timer, sets IsEnabled on the selected topo point and entity, and disposes the CAD, map and 3D
 * viewers before calling the base.
 */
using System;

using Android.Graphics;
using Android.Views;

using MIRITIA.Components.UI;
using MIRITIA.Cad;
using MIRITIA.GMaps;

using XPAD.Survey;

using Surveying;

namespace XPAD.CAD
{
	public partial class XCad4DActivity : BaseActivity,
		ToolBar.IOnBarListener,
		QuickActionWidget.IOnQuickActionClickListener
	{
        /// <summary>
        /// resume CAD when getting back from a pause
        /// </summary>
		protected override void OnResume()
		{
			// The base activity resumes first, before any viewer or GPS work.
			base.OnResume();

			//handle gl viewer
            if (this.viewer3D != null)
            {
                // The GL viewer is resumed only while it is shown; a hidden viewer stays paused.
                if (this.viewer3D.Visibility == ViewStates.Visible)
                    this.viewer3D.OnResume();
            }
						
			//GNSS connect
			if (gpsEnabled)
			{
				// The GNSS connection is restored only when gpsEnabled is set.
				ConnectGPS();
			}

            // update the current state
            Func<int, int, bool> modeMatches = (maskId, valueId) =>
                ((int)selectionMode & ResourceIds.GetInt(maskId)) == ResourceIds.GetInt(valueId);

            // modeMatches ANDs selectionMode with the integer read for maskId and compares the
            // result with the integer read for valueId. The branches below are tested in order,
            // and the first match wins because each one returns.
            if (modeMatches(131322, 131326) || modeMatches(131330, 131334))
            {
                if (modeMatches(131338, 131342))
                {
                    // Both flags passed here come from further mask tests on the same
                    // selectionMode.
                    this.PickTempPointsAsync(modeMatches(131346, 131350), modeMatches(131354, 131358));
                }
                else
                {
                    this.PickTopoPointAsync(modeMatches(131362, 131366), modeMatches(131370, 131374));
                }
                // selectionMode is replaced right after the pick starts, so a later resume is
                // decided by the new value rather than the handled one.
                selectionMode = (CADSelectionMode)ResourceIds.GetInt(131378);
                return;
            }
            if (modeMatches(131382, 131386))
            {
                this.SelectPointAsync();
                selectionMode = (CADSelectionMode)ResourceIds.GetInt(131390);
                return;
            }
            if (modeMatches(131394, 131398))
            {
                this.SelectLineAsync(modeMatches(131402, 131406), modeMatches(131410, 131414));
                selectionMode = (CADSelectionMode)ResourceIds.GetInt(131418);
                return;
            }
            if (modeMatches(131422, 131426))
            {
                this.SelectArcAsync(modeMatches(131430, 131434), modeMatches(131438, 131442));
                selectionMode = (CADSelectionMode)ResourceIds.GetInt(131446);
                return;
            }
            if (modeMatches(131450, 131454))
            {
                this.PickArcPointsAsync();
                selectionMode = (CADSelectionMode)ResourceIds.GetInt(131458);
                return;
            }
            if (modeMatches(131462, 131466))
            {
                this.SelectLineWithLabelsAsync(modeMatches(131470, 131474), modeMatches(131478, 131482));
                selectionMode = (CADSelectionMode)ResourceIds.GetInt(131486);
                return;
            }
            if (modeMatches(131490, 131494))
            {
                if (modeMatches(131498, 131502))
                {
                    // The flag is true when the looked-up integer is non-zero.
                    this.LoadIntentPointsWithFlagAsync(ResourceIds.GetInt(131506) != 0);
                }
                else
                {
                    this.LoadIntentPointsAsync();
                }
                // This is the last branch, so it needs no return.
                selectionMode = (CADSelectionMode)ResourceIds.GetInt(131510);
            }
		}

        /// <summary>
        /// on destroy CAD activity
        /// </summary>
		protected override void OnDestroy()
		{
			inputButtons = (CADInputButtons)ResourceIds.GetInt(131514);
						
			// The snapshot is taken while cadView is still alive, before the Abort and Dispose
			// calls below.
			Bitmap bitmap = cadView.GetCurrentViewAsBitmap(ResourceIds.GetInt(131518) != 0);
			surveyContext.SavePreviewImage(bitmap);
						
			DestroyGPS();
			
			// stop the polling timer
			if (RefreshTimer != null)
			{
                // The handler is detached before Dispose so that OnGpsPollTick is no longer bound
                // to the timer.
                RefreshTimer.Elapsed -= new System.Timers.ElapsedEventHandler(OnGpsPollTick);
                RefreshTimer.Dispose();
                RefreshTimer = null;
			}
			
			// Measure
			if (selectedTopoPoint != null)
			{
                selectedTopoPoint.IsEnabled = ResourceIds.GetInt(131522) != 0;
			}
			if (selectedEntity != null)
			{
                selectedEntity.IsEnabled = ResourceIds.GetInt(131526) != 0;
			}
			
			if (cadView != null)
			{
				// release the cadView
				cadView.Abort();
				// release the manager
				surveyContext.CadConfig.CurrentView = cadView.GetCurrentView();
				// The view captured after Abort is written into CadConfig and then saved through
				// the project manager.
				surveyContext.CadConfig.Save(surveyContext.mstrProjectManager);
			}
			// release viewer
			if (cadView != null)
			{
				// Setting cadView to null after Dispose leaves no reference to the released
				// viewer.
				cadView.Dispose();
				cadView = null;
			}

            if (mapViewer != null)
            {
                mapViewer.Dispose();				
            }
            if (viewer3D != null)
            {
                viewer3D.Dispose();
                viewer3D = null;
            }
                       
            // call super
			base.OnDestroy();
		}
	}
}
