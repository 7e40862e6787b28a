/*
 * Advances the stakeout screen through its view states each time this handler fires, with the
 * sequence of states chosen by stakeoutMode and, for some modes, by whether the device is a
 * tablet. On some steps it saves the CAD view's current view into one of two slots and then either
 * restores a previously saved view or zooms to all content. The fields stakeoutStatus,
 * savedPrimaryView, savedSecondaryView, isLocked and isDrawing carry this state between calls.
 * After the transition it may set the position display mode and map orientation, then refreshes
 * the panel layout and the state icon.
 */
using System;

using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using Surveying;

namespace XPAD.Stakeout
{
	public partial class GPSStakeoutObject : BaseActivity, IOnBarListener, Android.Hardware.ISensorEventListener
	{
		private void UpdateStakeoutView(object sender, EventArgs e)
		{
			// Each branch compares stakeoutStatus with values read from resources, and a status
			// that matches none of the checks is left unchanged.
			if ((int)stakeoutMode == ResourceIds.GetInt(244429) || (int)stakeoutMode == ResourceIds.GetInt(244433)) {
				if (stakeoutStatus == 0) {
					stakeoutStatus = (ViewState)ResourceIds.GetInt(244437);
					// isLocked tells whether savedPrimaryView holds a view captured on an earlier
					// pass; if it is not set, the view is fitted with ZoomAll instead.
					if (isLocked) {
						cadView.SetCurrentView(savedPrimaryView, ResourceIds.GetInt(244441) != 0, ResourceIds.GetInt(244445) != 0);
					} else {
						cadView.ZoomAll(ResourceIds.GetInt(244449) != 0);
					}
				} else if ((int)stakeoutStatus == ResourceIds.GetInt(244453)) {
					// The view shown in the state being left is stored before the switch, so a
					// later pass from state zero can restore it when isLocked is set.
					savedPrimaryView = cadView.GetCurrentView();
					isLocked = ResourceIds.GetInt(244457) != 0;
					stakeoutStatus = (ViewState)ResourceIds.GetInt(244461);
					// isDrawing plays the same role for savedSecondaryView, which is captured when
					// the following state is left.
					if (isDrawing) {
						cadView.SetCurrentView(savedSecondaryView, ResourceIds.GetInt(244465) != 0, ResourceIds.GetInt(244469) != 0);
					} else {
						cadView.ZoomAll(ResourceIds.GetInt(244473) != 0);
					}
				} else if ((int)stakeoutStatus == ResourceIds.GetInt(244477)) {
					savedSecondaryView = cadView.GetCurrentView();
					isDrawing = ResourceIds.GetInt(244481) != 0;
					stakeoutStatus = (ViewState)ResourceIds.GetInt(244485);
				}
			} else if ((int)stakeoutMode == ResourceIds.GetInt(244489)) {
				// On tablets this mode has one extra transition that changes only the state and
				// leaves the view alone.
				if (MIRITIA.Core.Utils.IsTablet(this)) {
					if (stakeoutStatus == 0) {
						stakeoutStatus = (ViewState)ResourceIds.GetInt(244493);
						if (isLocked) {
							cadView.SetCurrentView(savedPrimaryView, ResourceIds.GetInt(244497) != 0, ResourceIds.GetInt(244501) != 0);
						} else {
							cadView.ZoomAll(ResourceIds.GetInt(244505) != 0);
						}
					} else if ((int)stakeoutStatus == ResourceIds.GetInt(244509)) {
						stakeoutStatus = (ViewState)ResourceIds.GetInt(244513);
					} else if ((int)stakeoutStatus == ResourceIds.GetInt(244517)) {
						savedPrimaryView = cadView.GetCurrentView();
						isLocked = ResourceIds.GetInt(244521) != 0;
						stakeoutStatus = (ViewState)ResourceIds.GetInt(244525);
						if (isDrawing)
						{
							cadView.SetCurrentView(savedSecondaryView, ResourceIds.GetInt(244529) != 0, ResourceIds.GetInt(244533) != 0);
						} else {
							cadView.ZoomAll(ResourceIds.GetInt(244537) != 0);
						}
					} else if ((int)stakeoutStatus == ResourceIds.GetInt(244541)) {
						savedSecondaryView = cadView.GetCurrentView();
						isDrawing = ResourceIds.GetInt(244545) != 0;
						stakeoutStatus = (ViewState)ResourceIds.GetInt(244549);
					}
				} else {
					if (stakeoutStatus == 0) {
						stakeoutStatus = (ViewState)ResourceIds.GetInt(244553);
						if (isLocked) {
							cadView.SetCurrentView(savedPrimaryView, ResourceIds.GetInt(244557) != 0, ResourceIds.GetInt(244561) != 0);
						} else {
							cadView.ZoomAll(ResourceIds.GetInt(244565) != 0);
						}
					} else if ((int)stakeoutStatus == ResourceIds.GetInt(244569)) {
						savedPrimaryView = cadView.GetCurrentView();
						isLocked = ResourceIds.GetInt(244573) != 0;
						stakeoutStatus = (ViewState)ResourceIds.GetInt(244577);
						if (isDrawing) {
							cadView.SetCurrentView(savedSecondaryView, ResourceIds.GetInt(244581) != 0, ResourceIds.GetInt(244585) != 0);
						} else {
							cadView.ZoomAll(ResourceIds.GetInt(244589) != 0);
						}
					} else if ((int)stakeoutStatus == ResourceIds.GetInt(244593)) {
						savedSecondaryView = cadView.GetCurrentView();
						isDrawing = ResourceIds.GetInt(244597) != 0;
						stakeoutStatus = (ViewState)ResourceIds.GetInt(244601);
					}
				}
			} else if (MIRITIA.Core.Utils.IsTablet(this)) {
				if (stakeoutStatus == 0) {
					stakeoutStatus = (ViewState)ResourceIds.GetInt(244605);
				} else if ((int)stakeoutStatus == ResourceIds.GetInt(244609)) {
					stakeoutStatus = (ViewState)ResourceIds.GetInt(244613);
				} else if ((int)stakeoutStatus == ResourceIds.GetInt(244617)) {
					stakeoutStatus = (ViewState)ResourceIds.GetInt(244621);
				}
			} else {
				if (stakeoutStatus == 0) {
					stakeoutStatus = (ViewState)ResourceIds.GetInt(244625);
				} else if ((int)stakeoutStatus == ResourceIds.GetInt(244629)) {
					stakeoutStatus = (ViewState)ResourceIds.GetInt(244633);
				}
			}

			// Only the two states checked here change the display settings: one follows the
			// session's coordinate orientation, and the other uses a fixed orientation read from
			// resources.
			if ((int)stakeoutStatus == ResourceIds.GetInt(244637) || (int)stakeoutStatus == ResourceIds.GetInt(244641)) {
				StakeoutPanel stakeoutPanel = FindViewById<StakeoutPanel>(ResourceIds.GetInt(244645));
				if ((int)stakeoutStatus == ResourceIds.GetInt(244649)) {
					cadView.CurrentPositionDisplayMode = (CurrentPositionDisplayMode)ResourceIds.GetInt(244653);
					cadView.MapOrientation = session.LineStore.CoordinateOptions.CoordsOrientation;
				} else {
					cadView.CurrentPositionDisplayMode = (CurrentPositionDisplayMode)ResourceIds.GetInt(244657);
					cadView.MapOrientation = (CoordinatesOrientation)ResourceIds.GetInt(244661);
				}
			}
			// The layout and icon are refreshed on every call, even when no transition matched.
			RefreshPanelLayout(centerButton, null);
			UpdateStateIcon();
		}
	}
}
