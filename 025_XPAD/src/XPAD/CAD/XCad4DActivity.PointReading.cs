/*
 * Reads a point for CAD drawing commands and switches which input panels and bottom bar buttons
 * are visible. A point comes either from a tap on the drawing view, which is snapped or matched to
 * a survey point, or from a point name typed into the topo point input panel. The read methods
 * block while waiting for input. They post the panel to the UI thread and poll cadView.InputPoint
 * in a loop. When no tap comes back, they read the shared inputButtons field, which
 * OnPointIdSelected and the panel buttons set. Once a point is accepted, they highlight it and
 * post attribute entry, pause 400 ms, and show the formatted coordinates in a toast.
 */
using System;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.Dialogs;
using MIRITIA.Core;
using Surveying;
using XPAD.Survey;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity, ToolBar.IOnBarListener, QuickActionWidget.IOnQuickActionClickListener
    {
        /// <summary>
        /// Returns true with insPt set when a tap snaps to a feature, when a tap arrives while
        /// object snap is off, or when a typed name matches a selected survey point; it returns
        /// false once the loop ends without input. selPoint is non-null only for a snapped topo
        /// point entity or a point picked in the panel.
        /// </summary>
        private bool ReadSnappedPoint(string attrText, bool drawEnabled, bool isHidden,
                                      out XYZPoint insPt, out TTopoPoint selPoint)
        {
            bool retVal = false;
            // Out parameters must be assigned before any return, so the point starts at the origin
            // with no valid height.
            insPt.X = 0.0;
            insPt.Y = 0.0;
            insPt.Z.IsValue = false;
            insPt.Z.Value = 0.0;
            selPoint = null;

            // Preset to ButtonOK so the first pass without a tap checks the panel text; an empty
            // name drops it to ButtonNone, and the next pass without a tap ends the loop with
            // false.
            inputButtons = CADInputButtons.ButtonOK;
            UpdateInputButtons(CADInputButtons.ButtonCancel);

            RunOnUiThread(delegate
            {
                new PointInputState { Activity = this, Caption = attrText, DrawEnabled = drawEnabled, IsHidden = isHidden }.ShowTopoPointInput();
            });

            bool   stop = false;
            // Passed by ref to the snap detector, so the last detected snap kind carries over
            // between taps.
            var    osnapMode = OsnapType.otNone;
            do
            {
                if (cadView.InputPoint(out insPt))
                {
                    // A 30 dp radius converted to drawing units keeps the snap area the same size
                    // on screen at any zoom.
                    var   aperture = cadView.Pixel2Drawing(cadView.DpToPixel(30f));
                    var   snapFeature = surveyContext.DetectOsnapPoint(
                                        cadView, surveyContext.CadConfig.OsnapMode, ref insPt, ref osnapMode, aperture, out CadEntity snapEntity);

                    // When snapping is enabled but nothing is hit, the tap is ignored and the loop
                    // waits again; only with snapping off is the raw tap taken.
                    if (snapFeature == true)
                    {
                        // remember entity
                        selPoint = (snapEntity != null) && (snapEntity.EntityType() == (int)TEntType.EntTopoPoint) ?
                                    (TTopoPoint)(object)snapEntity : null;

                        // Moves input point 0 to the snapped position so the user sees where it
                        // landed.
                        cadView.UpdatePoint(0, insPt);

                        // insPt and selPoint are out parameters, which an anonymous method cannot
                        // capture, so their current values are copied to locals for the posted
                        // delegate.
                        var   snapPoint = insPt;
                        var   snapTopoPoint = selPoint;
                        RunOnUiThread(delegate { EnterPointAttribute(snapPoint, snapTopoPoint); });
                        System.Threading.Thread.Sleep(400); // let user recognize changes

                        // Runs after the pause so the snap symbol stays visible while the user
                        // takes in the change.
                        cadView.HideOsnapSymbol();

                        stop = true;
                        retVal = true;
                    }
                    else if (surveyContext.CadConfig.OsnapMode == OsnapType.otNone)
                    {
                        stop = true;
                        retVal = true;
                    }
                }
                else if (inputButtons == CADInputButtons.ButtonOK)
                {
                    // Path taken when InputPoint returns no tap and OK is set: the point comes
                    // from the panel's name and selection rather than from the drawing.
                    var   pName = topoPointInputPanel.EditComponent.Text.Trim();
                    var   surveyPoint = topoPointInputPanel.PointSelected;
                    selPoint = surveyPoint;
                    if (pName.Length > 0)
                    {
                        // If a name was typed but no point was selected, a hint toast is shown and
                        // inputButtons stays OK, so the next pass without a tap checks the panel
                        // again.
                        if (surveyPoint != null)
                        {
                            // The stored position of the survey point replaces the out value,
                            // which still holds whatever InputPoint last wrote.
                            insPt = surveyPoint.PointPosition;
                            stop = true;
                            retVal = true;

                            cadView.UpdatePoint(0, insPt);

                            // Copied for the same reason as the snapped point: an out parameter
                            // cannot be used inside the delegate.
                            var   enteredPoint = insPt;
                            RunOnUiThread(
                                delegate
                                    {
                                        EnterPointAttribute(enteredPoint, surveyPoint);
                                    });
                            System.Threading.Thread.Sleep(400); // let user recognize changes

                            cadView.HideOsnapSymbol();
                        }
                        else
                            RunOnUiThread(ShowFirstLabelToast);
                    }
                    else
                    {
                        // Marks the press as handled, so the loop keeps waiting for a tap or a
                        // fresh OK instead of re-reading the empty name.
                        inputButtons = CADInputButtons.ButtonNone;
                        stop = false;
                    }
                }
                else
                    stop = true;
            }
            while (!stop);

            if (retVal == true)
            {
                // Formatted before posting, so the toast shows the accepted position.
                var message = surveyContext.LineStore.FormatPoint(insPt);
                RunOnUiThread(delegate
                {
                    MIRITIA.Core.Toast.MakeText(this, message, ToastLength.Short).Show();
                });
                // A temporary mark stays at the accepted point; ReadTopoPoint does not draw one.
                cadView.DrawTempMarkPoint(insPt);
            }
            return retVal;
        }

        /// <summary>
        /// Same loop as ReadSnappedPoint, but a tap is resolved by Survey.SelectTopoPoint, which
        /// gets the two allow flags and OnPointIdSelected. Only an existing or resolved topo point
        /// is accepted, never a raw coordinate, and a tap that selects nothing just loops again.
        /// </summary>
        private bool ReadTopoPoint(string attrText, bool allowAddingOfPointsWhileDrawing, bool allowDynamicIntersections,
                                   bool drawEnabled, out TTopoPoint selPoint)
        {
            bool retVal = false;
            bool stop;
            var  sp = new XYZPoint();

            selPoint = null;
            inputButtons = CADInputButtons.ButtonOK;
            UpdateInputButtons(CADInputButtons.ButtonCancel);

            RunOnUiThread(delegate
            {
                new CoordinateInputState { Activity = this, Caption = attrText }.ShowTopoPointInput();
            });

            stop = false;
            var   osnapMode = OsnapType.otNone;
            do
            {
                if (cadView.InputPoint(out sp))
                {
                    var   aperture = cadView.Pixel2Drawing(cadView.DpToPixel(30f));
                    selPoint = surveyContext.Survey.SelectTopoPoint(this, sp.X, sp.Y, aperture, allowAddingOfPointsWhileDrawing,
                        allowDynamicIntersections, OnPointIdSelected, out var abort, out var bounds);

                    // An abort from the selection cancels the pending view input on the UI thread,
                    // and the loop continues.
                    if (abort == true)
                        RunOnUiThread(delegate { cadView.Abort(); });
                    else if (selPoint != null)
                    {
                        var surveyPoint = selPoint;
                        // The result snaps to the stored position of the selected point, not to
                        // the tapped spot.
                        sp = surveyPoint.PointPosition;
                        cadView.UpdatePoint(0, sp);

                        stop = true;
                        retVal = true;

                        RunOnUiThread(delegate { EnterPointAttribute(sp, surveyPoint); });
                        System.Threading.Thread.Sleep(400); // let user recognize changes

                        cadView.HideOsnapSymbol();
                    }
                }
                else if (inputButtons == CADInputButtons.ButtonOK)
                {
                    var   pName = topoPointInputPanel.EditComponent.Text.Trim();
                    var   surveyPoint = topoPointInputPanel.PointSelected;
                    selPoint = surveyPoint;

                    if (pName.Length > 0)
                    {
                        if (surveyPoint != null)
                        {
                            sp = surveyPoint.PointPosition;

                            stop = true;
                            retVal = true;

                            cadView.UpdatePoint(0, sp);

                            RunOnUiThread(delegate { EnterPointAttribute(sp, surveyPoint); });
                            System.Threading.Thread.Sleep(400); // let user recognize changes

                            cadView.HideOsnapSymbol();
                        }
                        else
                            RunOnUiThread(ShowSecondLabelToast);
                    }
                    else
                    {
                        inputButtons = CADInputButtons.ButtonNone;
                        stop = false;
                    }
                }
                else
                    stop = true;
            }
            while (!stop);

            if (retVal == true)
            {
                var message = surveyContext.LineStore.FormatPoint(sp);
                RunOnUiThread(delegate
                {
                    MIRITIA.Core.Toast.MakeText(this, message, ToastLength.Short).Show();
                });
            }
            return retVal;
        }

        /// <summary>
        /// Fills the panel from a chosen survey id; negative ids are ignored. Measured points are
        /// searched first, then reference points. Setting OK after aborting view input lets a
        /// waiting read loop take the name on its next pass without a tap.
        /// </summary>
        private void OnPointIdSelected(long surveyID)
        {
            if (surveyID >= 0)
            {
                TTopoPoint surveyPoint;
                if ((surveyContext.Survey.FindPointByID((uint)surveyID, out surveyPoint) >= 0) ||
                    (surveyContext.Survey.FindReferencePointByID((uint)surveyID, out surveyPoint, false) >= 0))
                {
                    topoPointInputPanel.EditComponent.Text = surveyPoint.PointName;
                    cadView.Abort();
                    inputButtons = CADInputButtons.ButtonOK;
                }
            }
        }

        /// <summary>
        /// Panels that were never created are null, so each one is checked before it is hidden.
        /// </summary>
        private void HideInputPanels()
        {
            if (this.textInputPanel != null)
                this.textInputPanel.Visibility = ViewStates.Gone;
            if (this.integerInputPanel != null)
                this.integerInputPanel.Visibility = ViewStates.Gone;
            if (this.doubleInputPanel != null)
                this.doubleInputPanel.Visibility = ViewStates.Gone;
            if (this.switchInputPanel != null)
                this.switchInputPanel.Visibility = ViewStates.Gone;
            if (this.topoPointInputPanel != null)
                this.topoPointInputPanel.Visibility = ViewStates.Gone;
            if (this.labelInputPanel != null)
                this.labelInputPanel.Visibility = ViewStates.Gone;
            if (this.distanceInputPanel != null)
                this.distanceInputPanel.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Hides bar buttons 0, 1 and 2.
        /// </summary>
        private void HideLeadingBarButtons()
        {
            for (int i = 0; i < 3; i++)
                BottomBar.SetButtonVisibility(i, ViewStates.Gone);
        }

        /// <summary>
        /// Posts the layout reset to the UI thread, so it can be called from the blocking input
        /// loop.
        /// </summary>
        private void ResetPanelsAsync()
        {
            RunOnUiThread(ResetToolbarLayout);
        }

        /// <summary>
        /// Hides buttons 2, 15 to 17 and 26 to 33, and shows 34.
        /// </summary>
        internal void ShowMainBarButtons()
        {
            for (int i = 15; i < 18; i++)
                BottomBar.SetButtonVisibility(i, ViewStates.Gone);
            for (int i = 26; i < 32; i++)
                BottomBar.SetButtonVisibility(i, ViewStates.Gone);

            BottomBar.SetButtonVisibility(2, ViewStates.Gone);
            BottomBar.SetButtonVisibility(32, ViewStates.Gone);
            BottomBar.SetButtonVisibility(33, ViewStates.Gone);
            BottomBar.SetButtonVisibility(34, ViewStates.Visible);
        }

        /// <summary>
        /// Hides buttons 0 to 2 and 35, and shows 34 and 36.
        /// </summary>
        internal void ShowSecondaryBarButtons()
        {
            HideLeadingBarButtons();
            BottomBar.SetButtonVisibility(34, ViewStates.Visible);
            BottomBar.SetButtonVisibility(35, ViewStates.Gone);
            BottomBar.SetButtonVisibility(36, ViewStates.Visible);
        }

        /// <summary>
        /// Hides buttons 1, 2, 18, 21, 23, 25 and 27 to 33, and shows 34.
        /// </summary>
        private void ShowToolBarButtons()
        {
            for (int i = 27; i < 32; i++)
                BottomBar.SetButtonVisibility(i, ViewStates.Gone);

            BottomBar.SetButtonVisibility(1, ViewStates.Gone);
            BottomBar.SetButtonVisibility(2, ViewStates.Gone);
            BottomBar.SetButtonVisibility(18, ViewStates.Gone);
            BottomBar.SetButtonVisibility(21, ViewStates.Gone);
            BottomBar.SetButtonVisibility(23, ViewStates.Gone);
            BottomBar.SetButtonVisibility(25, ViewStates.Gone);
            BottomBar.SetButtonVisibility(32, ViewStates.Gone);
            BottomBar.SetButtonVisibility(33, ViewStates.Gone);
            BottomBar.SetButtonVisibility(34, ViewStates.Visible);
        }
    }
}
