/*
 * Keeps the stakeout map view and its toolbar icon in step with the session's settings.
 * UpdateReferenceIcon picks the image of ZoomOutButton from the survey configuration's TPS
 * reference. HandleModeChanged moves stakeoutStatus one step along a sequence of view states,
 * which depends on the stakeout mode and on whether the device is a tablet, and saves or restores
 * the cadView zoom as it goes. The fields savedView with hasSavedView, and DisplayArea with
 * IsNearTarget, carry zoom areas from one call to the next, so each state change depends on what
 * earlier calls stored. Every call ends by handing control to OnLayoutToggled.
 */
namespace XPAD.Stakeout
{
    using System;
    using Android.App;
    using Android.Content; 
    using Android.OS;
    using Android.Widget;
    using MIRITIA.Components.UI;
    using static MIRITIA.Components.UI.ToolBar;
    using MIRITIA.Cad;
    using MIRITIA.Core;
    using Android.Hardware;
    using Surveying;

    // ----------------------------------------------------------------
    public partial class TPSStakeoutObject : MIRITIA.Components.UI.BaseActivity, IOnBarListener, ISensorEventListener
    {
        #region Private methods

        // --------------------------------------------------------------------
        private void UpdateReferenceIcon()
        {
            // Tests the configured reference in turn and sets the icon of the first match, then
            // stops; if no test matches, ZoomOutButton keeps its current image. Only the first
            // test compares with an enum member; the others compare the reference cast to int with
            // values read from ResourceIds.
            var settings = session.SurveyConfig;
            if (settings.ReferenceTPS == XPAD.Survey.TTPSStakeoutReference.RefTPS) {
                ZoomOutButton.SetImageResource(ResourceIds.GetInt(305617));
                return;
            }
            if ((int)settings.ReferenceTPS == ResourceIds.GetInt(305621)) {
                ZoomOutButton.SetImageResource(ResourceIds.GetInt(305625));
                return;
            }
            if ((int)settings.ReferenceTPS == ResourceIds.GetInt(305629)) {
                ZoomOutButton.SetImageResource(ResourceIds.GetInt(305633));
                return;
            }
            if ((int)settings.ReferenceTPS == ResourceIds.GetInt(305637)) {
                ZoomOutButton.SetImageResource(ResourceIds.GetInt(305641));
            }
        }

        // --------------------------------------------------------------------
        void HandleModeChanged(object sender, EventArgs e)
        {
            // The branches form an else-if chain, so each call makes at most one transition: a
            // state just set is not tested again in the same call. In these modes the sequence has
            // three steps: leaving Off restores savedView, or zooms to all when nothing has been
            // saved; the next step stores the current view in savedView and restores DisplayArea
            // when IsNearTarget is set, else zooms to all; the last step stores the current view
            // in DisplayArea.
            if (stakeoutMode == (ObjectStakeoutMode)ResourceIds.GetInt(305645) || stakeoutMode == (ObjectStakeoutMode)ResourceIds.GetInt(305649)) { // If using only one TPS

                if (stakeoutStatus == ViewState.Off) {
                    stakeoutStatus = (ViewState)ResourceIds.GetInt(305653);

                    if (hasSavedView) {
                        cadView.SetCurrentView(savedView, ResourceIds.GetInt(305657) != 0, ResourceIds.GetInt(305661) != 0); // Asigns the last known zoom
                    } else {
                        cadView.ZoomAll(ResourceIds.GetInt(305665) != 0);
                    }
                }

                else if (stakeoutStatus == (ViewState)ResourceIds.GetInt(305669)) {
                    // Captured before the state changes and before the view is replaced below, so
                    // the zoom the user had in this state can be restored when Off is left again,
                    // provided hasSavedView ends up set.
                    savedView = cadView.GetCurrentView();
                    hasSavedView = ResourceIds.GetInt(305673) != 0; // The current zoom is saved for the following cycles
                    stakeoutStatus = (ViewState)ResourceIds.GetInt(305677);

                    if (IsNearTarget) {
                        cadView.SetCurrentView(DisplayArea, ResourceIds.GetInt(305681) != 0, ResourceIds.GetInt(305685) != 0); // Asigns the last known zoom
                    } else {
                        cadView.ZoomAll(ResourceIds.GetInt(305689) != 0);
                    }
                }

                else if (stakeoutStatus == (ViewState)ResourceIds.GetInt(305693)) {
                    // Only stores the view; the cadView is not moved in this step.
                    DisplayArea = cadView.GetCurrentView();
                    IsNearTarget = ResourceIds.GetInt(305697) != 0; // The current zoom is saved for the following cycles
                    stakeoutStatus = (ViewState)ResourceIds.GetInt(305701);
                }

            } else if (stakeoutMode == (ObjectStakeoutMode)ResourceIds.GetInt(305705)) { // If using two TPS

                // Tablets get an extra step that changes only stakeoutStatus, without touching the
                // view, between the restore on leaving Off and the step that saves savedView.
                if (MIRITIA.Core.Utils.IsTablet(this)) {
                    if (stakeoutStatus == ViewState.Off) {
                        stakeoutStatus = (ViewState)ResourceIds.GetInt(305709);

                        if (hasSavedView) {
                            cadView.SetCurrentView(savedView, ResourceIds.GetInt(305713) != 0, ResourceIds.GetInt(305717) != 0); // Asigns the last known zoom
                        } else {
                            cadView.ZoomAll(ResourceIds.GetInt(305721) != 0);
                        }
                    } else if (stakeoutStatus == (ViewState)ResourceIds.GetInt(305725)) {
                        stakeoutStatus = (ViewState)ResourceIds.GetInt(305729);
                    } else if (stakeoutStatus == (ViewState)ResourceIds.GetInt(305733)) {
                        savedView = cadView.GetCurrentView();
                        hasSavedView = ResourceIds.GetInt(305737) != 0; // The current zoom is saved for the following cycles
                        stakeoutStatus = (ViewState)ResourceIds.GetInt(305741);

                        if (IsNearTarget) {
                            cadView.SetCurrentView(DisplayArea, ResourceIds.GetInt(305745) != 0, ResourceIds.GetInt(305749) != 0); // Asigns the last known zoom
                        } else {
                            cadView.ZoomAll(ResourceIds.GetInt(305753) != 0);
                        }
                    } else if (stakeoutStatus == (ViewState)ResourceIds.GetInt(305757)) {
                        DisplayArea = cadView.GetCurrentView();
                        IsNearTarget = ResourceIds.GetInt(305761) != 0; // The current zoom is saved for the following cycles
                        stakeoutStatus = (ViewState)ResourceIds.GetInt(305765);
                    }
                } else {
                    // Same three steps as the one-TPS path, with no extra step.
                    if (stakeoutStatus == ViewState.Off) {
                        stakeoutStatus = (ViewState)ResourceIds.GetInt(305769);
                        if (hasSavedView) {
                            cadView.SetCurrentView(savedView, ResourceIds.GetInt(305773) != 0, ResourceIds.GetInt(305777) != 0); // Asigns the last known zoom
                        } else {
                            cadView.ZoomAll(ResourceIds.GetInt(305781) != 0);
                        }
                    } else if (stakeoutStatus == (ViewState)ResourceIds.GetInt(305785)) {
                        savedView = cadView.GetCurrentView();
                        hasSavedView = ResourceIds.GetInt(305789) != 0; // The current zoom is saved for the following cycles
                        stakeoutStatus = (ViewState)ResourceIds.GetInt(305793);
                        if (IsNearTarget) {
                            cadView.SetCurrentView(DisplayArea, ResourceIds.GetInt(305797) != 0, ResourceIds.GetInt(305801) != 0); // Asigns the last known zoom
                        } else {
                            cadView.ZoomAll(ResourceIds.GetInt(305805) != 0);
                        }
                    } else if (stakeoutStatus == (ViewState)ResourceIds.GetInt(305809)) {
                        DisplayArea = cadView.GetCurrentView();
                        IsNearTarget = ResourceIds.GetInt(305813) != 0; // The current zoom is saved for the following cycles
                        stakeoutStatus = (ViewState)ResourceIds.GetInt(305817);
                    }
                }
            } else if (MIRITIA.Core.Utils.IsTablet(this)) {
                if (stakeoutStatus == ViewState.Off) {
                    stakeoutStatus = (ViewState)ResourceIds.GetInt(305821);
                } else if (stakeoutStatus == (ViewState)ResourceIds.GetInt(305825)) {
                    stakeoutStatus = (ViewState)ResourceIds.GetInt(305829);
                } else if (stakeoutStatus == (ViewState)ResourceIds.GetInt(305833)) {
                    stakeoutStatus = (ViewState)ResourceIds.GetInt(305837);
                }
            } else if (stakeoutStatus == ViewState.Off) {
                stakeoutStatus = (ViewState)ResourceIds.GetInt(305841);
            } else if (stakeoutStatus == (ViewState)ResourceIds.GetInt(305845)) {
                stakeoutStatus = (ViewState)ResourceIds.GetInt(305849);
            }

            // Runs after whichever transition happened, so it acts on the new state; for the
            // states tested here it sets the position display mode, and the map orientation comes
            // from the session's coordinate options for one of them and from a value read from
            // ResourceIds otherwise.
            if (stakeoutStatus == (ViewState)ResourceIds.GetInt(305853) || stakeoutStatus == (ViewState)ResourceIds.GetInt(305857)) {
                cadView.CurrentPositionDisplayMode = (MIRITIA.Cad.CurrentPositionDisplayMode)ResourceIds.GetInt(305865);
                if (stakeoutStatus == (ViewState)ResourceIds.GetInt(305869)) {
                    cadView.MapOrientation = session.LineStore.CoordinateOptions.CoordsOrientation;
                } else {
                    cadView.MapOrientation = (MIRITIA.Core.CoordinatesOrientation)ResourceIds.GetInt(305873);
                }
            }

            // Called on every invocation, whatever branch ran, with CenterButton as sender and no
            // event arguments.
            OnLayoutToggled(CenterButton, null);
        }
        #endregion Private methods
    }
}
