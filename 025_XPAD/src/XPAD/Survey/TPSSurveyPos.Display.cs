/*
 * Drives the display side of a total-station survey screen and runs one measurement off the UI
 * thread. UpdateStageControls shows, hides, enables and focuses controls according to
 * measureStage. UpdateTargetDisplay builds the target text and icon on saveButton and actionButton
 * from the instrument's profile. MeasureTask reads angles and distance from the instrument in the
 * background, writing straight into the activity's horizontalAngle, verticalAngle and
 * slopeDistance fields. It then hands control back on the UI thread, either to
 * RunMeasureStep(true) on success or to ReportStatus on failure.
 */
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using System;
using Surveying;
using XPAD.TPS;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Survey
{
    public partial class TPSSurveyPos : BaseActivity, ToolBar.IOnBarListener, ISensorEventListener
    {

        #region "Base Activity Implementation"

        /// <summary>
        /// Show/Hides the panels depending on the current panel
        /// </summary>
        private void UpdateStageControls()
        {
            // measureStage selects the stage: 0 is entry, 1 and 2 are measuring with a visible
            // progress bar, 3 is done. Any other value changes no button visibility, and the lines
            // after the stage blocks disable all three panels and buttons.
            if (measureStage == 0)
            {
                BottomBar.SetButtonVisibility(Resource.Id.mnSurveyStart, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.mnRecord, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.btnMenu, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.mnHome, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.mnAccept, ViewStates.Gone);
                progressBar.Visibility = ViewStates.Gone;

                // IsTextEntryMode chooses which field receives the enable flag and the focus:
                // TopoPointInput in text entry mode, otherwise NameInput. The flags come from
                // integer lookups that are treated as true when nonzero.
                if (IsTextEntryMode)
                {
                    TopoPointInput.Enabled = ResourceIds.GetInt(285881) != 0;
                    TopoPointInput.RequestFocus();
                }
                else
                {
                    NameInput.Enabled = ResourceIds.GetInt(285885) != 0;
                    NameInput.EditComponent.RequestFocus();
                }
                codeInput.Enabled = ResourceIds.GetInt(285889) != 0;
                codeInput.Enabled = ResourceIds.GetInt(285893) != 0;
            }
            else if (measureStage == 1)
            {

                BottomBar.SetButtonVisibility(Resource.Id.mnSurveyStart, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.mnRecord, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.btnMenu, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.mnHome, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.mnStop, ViewStates.Gone);
                if (IsTextEntryMode)
                {
                    TopoPointInput.Enabled = ResourceIds.GetInt(285941) != 0;
                    TopoPointInput.EditComponent.ClearFocus();
                }
                else
                {
                    NameInput.Enabled = ResourceIds.GetInt(285945) != 0;
                    NameInput.EditComponent.ClearFocus();
                }
                codeInput.Enabled = ResourceIds.GetInt(285949) != 0;


                // The progress bar is reset to zero every time this stage is shown, so a
                // measurement never starts from a leftover value.
                progressBar.Visibility = ViewStates.Visible;
                progressBar.Progress = 0;

            }
            else if (measureStage == 2)
            {
                BottomBar.SetButtonVisibility(Resource.Id.mnSurveyStart, ViewStates.Gone);
                // Invisible, unlike Gone, keeps the record button's space in the bar, so the other
                // buttons do not shift while measuring.
                BottomBar.SetButtonVisibility(Resource.Id.mnRecord, ViewStates.Invisible);
                BottomBar.SetButtonVisibility(Resource.Id.btnMenu, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.mnHome, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.mnStop, ViewStates.Visible);
                if (IsTextEntryMode)
                {
                    TopoPointInput.Enabled = ResourceIds.GetInt(286005) != 0;
                    TopoPointInput.EditComponent.ClearFocus();
                }
                else
                {
                    NameInput.Enabled = ResourceIds.GetInt(286009) != 0;
                    NameInput.EditComponent.ClearFocus();
                }
                progressBar.Visibility = ViewStates.Visible;
                progressBar.Progress = 0;
                codeInput.Enabled = ResourceIds.GetInt(286013) != 0;
            }
            else if (measureStage == 3)
            {
                BottomBar.SetButtonVisibility(Resource.Id.mnSurveyStart, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.mnRecord, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.btnMenu, ViewStates.Visible);
                BottomBar.SetButtonVisibility(Resource.Id.mnHome, ViewStates.Gone);
                BottomBar.SetButtonVisibility(Resource.Id.mnAccept, ViewStates.Gone);
                if (IsTextEntryMode)
                {
                    TopoPointInput.Enabled = ResourceIds.GetInt(286073) != 0;
                    TopoPointInput.EditComponent.RequestFocus();
                }
                else
                {
                    NameInput.Enabled = ResourceIds.GetInt(286077) != 0;
                    NameInput.EditComponent.RequestFocus();
                }
                codeInput.Enabled = ResourceIds.GetInt(286081) != 0;
                codeInput.Enabled = ResourceIds.GetInt(286085) != 0;
                progressBar.Visibility = ViewStates.Gone;
            }

            // These run after every stage block and depend only on measureStage. For example,
            // stage 2 disables tpsPanel, panelCoords and saveButton together, and any stage
            // outside 0 to 3 also disables all three.
            tpsPanel.Enabled = measureStage == 1;
            panelCoords.Enabled = measureStage == 0;
            saveButton.Enabled = measureStage == 3;

            // actionButton can be null here, so it is only touched when present.
            if (actionButton != null)
            {
                actionButton.Enabled = measureStage == 3;
            }
        }


        /// <summary>
        /// Sets the target description on saveButton and then picks its icon. In landscape the
        /// height label goes on actionButton. In portrait it is appended to saveButton after a line
        /// break, unless measureMode equals the looked-up value, in which case only the description
        /// is shown.
        /// </summary>
        private void UpdateTargetDisplay()
        {

            if (Utils.IsLandscape(this))
            {
                // In landscape the second argument to GetTargetDesc comes from a lookup rather
                // than from the orientation check used in the other branches.
                saveButton.Text = TPSUtilities.GetTargetDesc(instrument.TPSProfile, ResourceIds.GetInt(286105) != 0);
                actionButton.Text = StringTable.GetString2(1498) + SurveyContext.LineStore.FormatHeight(GetTargetHeight());
            }
            else if ((int)measureMode == ResourceIds.GetInt(286109))
            {
                saveButton.Text = TPSUtilities.GetTargetDesc(instrument.TPSProfile, Utils.IsLandscape(this));
            }
            else
            {
                saveButton.Text = TPSUtilities.GetTargetDesc(instrument.TPSProfile, Utils.IsLandscape(this)) + Common.CR + StringTable.GetString2(1498) + SurveyContext.LineStore.FormatHeight(GetTargetHeight());
            }

            // The classic icon is the starting value, so a reflector type not covered by the
            // switch keeps it.
            int idIcon = Resource.Drawable.bs_target_classic;
            switch (instrument.TPSProfile.TPSSettings.ReflectorType)
            {
                case TPSReflectorType.Prism:
                    // For prisms the icon follows the prism type. RingCornerCube and RingReflector
                    // share one icon, and any prism type not named here gets the generic reflector
                    // icon.
                    if (instrument.TPSProfile.TargetIR.PrismType == TPSPrismType.RoundPrism)
                    {
                        idIcon = Resource.Drawable.bs_target_reflectorround;
                    }
                    else if (instrument.TPSProfile.TargetIR.PrismType == TPSPrismType.MiniPrism)
                    {
                        idIcon = Resource.Drawable.bs_target_mini;
                    }
                    else if (instrument.TPSProfile.TargetIR.PrismType == TPSPrismType.RingCornerCube ||
                             instrument.TPSProfile.TargetIR.PrismType == TPSPrismType.RingReflector)
                    {
                        idIcon = Resource.Drawable.bs_target_ringreflector;
                    }
                    else if (instrument.TPSProfile.TargetIR.PrismType == TPSPrismType.CircularReflector)
                    {
                        idIcon = Resource.Drawable.bs_target_circularreflector;
                    }
                    else
                    {
                        idIcon = Resource.Drawable.bs_target_reflector;
                    }
                    break;
                case TPSReflectorType.Classic:
                    idIcon = Resource.Drawable.bs_target_classic;
                    break;
                case TPSReflectorType.ReflectorLess:
                    idIcon = Resource.Drawable.bs_target_reflectorless;
                    break;
                case TPSReflectorType.Wavefarer:
                    idIcon = Resource.Drawable.bs_target_wavefarer;
                    break;
            }

            // The icon is applied only when it differs from icono_vacio, which is used to fill the
            // unused drawable slots.
            if (idIcon != Resource.Drawable.icono_vacio)
            {
                if (Utils.IsLandscape(this))
                {
                    // The arguments are left, top, right and bottom. In landscape the green
                    // reticle is on the left and the target icon on top; the portrait branch swaps
                    // the two, and right and bottom stay empty in both.
                    saveButton.SetCompoundDrawablesWithIntrinsicBounds(
                        Resource.Drawable.bs_target_reticle_verde, idIcon, Resource.Drawable.icono_vacio,
                        Resource.Drawable.icono_vacio);
                }
                else
                {
                    saveButton.SetCompoundDrawablesWithIntrinsicBounds(idIcon,
                        Resource.Drawable.bs_target_reticle_verde, Resource.Drawable.icono_vacio,
                        Resource.Drawable.icono_vacio);
                }
            }
        }


        #endregion



        #region Private Classes

        /// <summary>
        /// Performs one instrument reading on a worker thread. It keeps a reference to the owning
        /// activity so that the results and the follow-up step land on that activity. The string
        /// parameters are not read by RunInBackground.
        /// </summary>
        private class MeasureTask : AsyncTask<Java.Lang.String, int, bool>
        {
            TPSSurveyPos owner;

            public MeasureTask(TPSSurveyPos _parent)
            {
                owner = _parent;
            }


            protected override void OnPreExecute()
            {
                // OnPreExecute runs on the UI thread before the background work, so the status
                // message is shown before the reading starts.
                owner.ReportStatus(ResourceIds.GetInt(286225));
            }


            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    // A known value in fixedHorizontalAngle is sent to the instrument as the
                    // horizontal angle before reading, so the reading is taken against that angle.
                    if (owner.fixedHorizontalAngle.IsValue)
                    {
                        owner.instrument.SetHorizontalAngle(owner.fixedHorizontalAngle.Value);
                    }

                    // The first argument is true when two conditions agree: whether measureMode
                    // equals one looked-up value, and whether another looked-up value is nonzero.
                    // The out arguments write the reading directly into the owner's fields, so
                    // they hold whatever the instrument returned, even if the call reports
                    // failure.
                    if (owner.instrument.ReadTPSData(((int)owner.measureMode == ResourceIds.GetInt(286229)) == (ResourceIds.GetInt(286233) != 0),
                                                     ResourceIds.GetInt(286237) != 0,
                                                     out owner.horizontalAngle, out owner.verticalAngle, out owner.slopeDistance))
                    {
                        // After a successful read the horizontal angle is set again and
                        // horizontalAngle is overwritten with fixedHorizontalAngle, so the stored angle
                        // is the given value, not the one just read from the instrument.
                        if (owner.fixedHorizontalAngle.IsValue)
                        {
                            owner.instrument.SetHorizontalAngle(owner.fixedHorizontalAngle.Value);
                            owner.horizontalAngle = owner.fixedHorizontalAngle.Value;
                        }
                        return true;
                    }
                    return false;
                }
                catch
                {
                    // Any exception during the read is turned into false, so it reaches
                    // OnPostExecute as a failure status instead of ending the worker with an
                    // error.
                    return false;
                }
            }


            /// <summary>
            /// Runs on the UI thread after the background read. If the activity is finishing or
            /// paused, the result is dropped with no status and no next step. Otherwise a
            /// successful read continues the measurement through RunMeasureStep(true), and a failed
            /// one only reports a status.
            /// </summary>
            protected override void OnPostExecute(bool result)
            {
                if (owner != null)
                {
                    if (!owner.IsFinishing && !owner.IsPaused)
                    {
                        if (result)
                        {
                            owner.RunMeasureStep(true);
                        }
                        else
                        {
                            owner.ReportStatus(ResourceIds.GetInt(286257));
                        }
                    }
                }
            }
        }

        #endregion
    }
}
