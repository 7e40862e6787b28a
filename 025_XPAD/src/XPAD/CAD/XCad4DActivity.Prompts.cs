/*
 * Blocking prompt helpers for the CAD activity, called from a thread that waits on the view while
 * the UI thread shows an input panel. Each prompt puts its caption and defaults into a small state
 * object, sets the shared inputButtons field, refreshes the button bar and posts the state
 * object's show method with RunOnUiThread. It then blocks, either by spinning on cadView.IsAbort
 * and inputButtons or by looping over cadView input calls. Afterwards it decides the outcome from
 * inputButtons and reads any typed value from the matching panel. Every boolean and numeric
 * constant comes from a ResourceIds lookup.
 */
namespace XPAD.CAD
{
    using Android.App;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using MIRITIA.Cad;
    using MIRITIA.Cloud;
    using MIRITIA.Collaborative;
    using MIRITIA.Components.UI;
    using MIRITIA.Core;
    using Surveying;
    using XPAD.Survey;

    public partial class XCad4DActivity : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
    {
        /// <summary>
        /// Asks for a number. On the matching button state the result is read back from
        /// doubleInputPanel, so the panel must be shown and populated by ShowDoubleInput before the
        /// wait ends.
        /// </summary>
        private bool PromptDoubleInput(string caption, double defaultValue, int decimalDigits, bool checkMinValue, double minValue, bool checkMaxValue, double maxValue, out double result)
        {
            DoubleInputState state = new DoubleInputState();
            state.caption = caption;
            state.value = defaultValue;
            state.decimalDigits = decimalDigits;
            state.checkMinValue = checkMinValue;
            state.minValue = minValue;
            state.checkMaxValue = checkMaxValue;
            state.maxValue = maxValue;
            state.owner = this;
            // inputButtons is read by the wait loop and by the check after it, so it is assigned
            // before the panel is posted to the UI thread.
            this.inputButtons = (CADInputButtons)ResourceIds.GetInt(134039);
            this.UpdateInputButtons((CADInputButtons)ResourceIds.GetInt(134043));
            this.RunOnUiThread(new Action(state.ShowDoubleInput));
            // The abort flag is cleared first so that an abort left over from an earlier operation
            // does not end this wait at once.
            this.cadView.ResetAbort();
            // The loop body changes neither condition, so it ends only when something outside this
            // method sets the abort flag or moves inputButtons away from NONE.
            while (!this.cadView.IsAbort)
            {
                if (this.inputButtons != CADInputButtons.NONE)
                {
                    break;
                }
            }
            if ((int)this.inputButtons == ResourceIds.GetInt(134047))
            {
                // The typed value comes from the panel's edit component, not from state.value.
                result = this.doubleInputPanel.EditComponent.Value;
                return ResourceIds.GetInt(134051) != 0;
            }
            // Any other outcome, including an abort, hands back state.value, which was seeded from
            // defaultValue above.
            result = state.value;
            return ResourceIds.GetInt(134055) != 0;
        }
        /// <summary>
        /// Same show-and-wait sequence as PromptDoubleInput, but no value is read back: the
        /// returned flag depends only on which buttons state ended the wait.
        /// </summary>
        private bool PromptConfirmation(string caption)
        {
            CaptionHolder state = new CaptionHolder();
            state.Caption = caption;
            state.Activity = this;
            this.inputButtons = (CADInputButtons)ResourceIds.GetInt(134059);
            this.UpdateInputButtons((CADInputButtons)ResourceIds.GetInt(134063));
            this.RunOnUiThread(new Action(state.ShowLabelInput));
            this.cadView.ResetAbort();
            while (!this.cadView.IsAbort)
            {
                if (this.inputButtons != CADInputButtons.NONE)
                {
                    break;
                }
            }
            if ((int)this.inputButtons == ResourceIds.GetInt(134067))
            {
                return ResourceIds.GetInt(134071) != 0;
            }
            return ResourceIds.GetInt(134075) != 0;
        }
        /// <summary>
        /// Yes/no prompt with the same wait pattern. The switch state is read from switchInputPanel
        /// only on the matching buttons state.
        /// </summary>
        private bool PromptSwitchInput(string caption, bool defaultValue, out bool result)
        {
            SwitchInputState state = new SwitchInputState();
            state.Caption = caption;
            state.Checked = defaultValue;
            state.Activity = this;
            this.inputButtons = (CADInputButtons)ResourceIds.GetInt(134079);
            this.UpdateInputButtons((CADInputButtons)ResourceIds.GetInt(134083));
            this.RunOnUiThread(new Action(state.ShowSwitchInput));
            this.cadView.ResetAbort();
            while (!this.cadView.IsAbort)
            {
                if (this.inputButtons != CADInputButtons.NONE)
                {
                    break;
                }
            }
            if ((int)this.inputButtons == ResourceIds.GetInt(134087))
            {
                result = ((SwitchButtonBase)this.switchInputPanel.SwitchComponent).Checked;
                return ResourceIds.GetInt(134091) != 0;
            }
            // On any other outcome result comes from a lookup, not from defaultValue, which only
            // seeds the panel.
            result = ResourceIds.GetInt(134095) != 0;
            return ResourceIds.GetInt(134099) != 0;
        }
        /// <summary>
        /// Lets the user select objects repeatedly until cadView.SelectObjects returns false. The
        /// gathered entities go into the caller's cadObjects list, and the return value reports
        /// whether the final buttons state matches a looked-up value.
        /// </summary>
        private bool RunObjectSelection(string caption, int[] filter, bool drawEnabled, bool draggingEnabled, List<CadEntity> cadObjects)
        {
            RectangleD rd;
            SelectionType type;
            int i;
            Action appendCaption = null;
            Action repaint = null;
            LabelCaptionAppender state = new LabelCaptionAppender();
            state.Caption = caption;
            state.Activity = this;
            this.inputButtons = (CADInputButtons)ResourceIds.GetInt(134103);
            this.UpdateInputButtons((CADInputButtons)ResourceIds.GetInt(134107));
            this.RunOnUiThread(new Action(state.ShowLabelInput));
            state.Suffix = "";
            // The first argument tells SelectObjects whether the list's current count equals a
            // looked-up value. rd and type describe the area and kind of the latest selection
            // gesture.
            while (this.cadView.SelectObjects(cadObjects.Count == ResourceIds.GetInt(134143), out rd, out type))
            {
                // The caller's list is passed in, so each round's selection is gathered into
                // cadObjects.
                this.surveyContext.SelectEntities(ResourceIds.GetInt(134115) != 0, ResourceIds.GetInt(134119) != 0, draggingEnabled, filter, rd, type, this.cadView, cadObjects);
                if (cadObjects.Count > ResourceIds.GetInt(134123))
                {
                    // The suffix is two string-table texts around the count. For 3 objects it
                    // reads as the first text, then "3", then the second text.
                    state.Suffix = string.Concat(StringTable.GetString2(2669), cadObjects.Count.ToString(), StringTable.GetString2(2681));
                }
                // The caption delegate is built once and reused on every round rather than
                // allocated per selection.
                if (appendCaption == null)
                {
                    appendCaption = new Action(state.AppendCaption);
                }
                this.RunOnUiThread(appendCaption);
                if (drawEnabled)
                {
                    // EndDrawSelected is called only when BeginDrawSelected reported it could
                    // update, so the two calls stay paired.
                    bool canUpdate = this.cadView.BeginDrawSelected();
                    i = ResourceIds.GetInt(134127);
                    while (i < cadObjects.Count)
                    {
                        cadObjects[i].IsEnabled = ResourceIds.GetInt(134131) != 0;
                        cadObjects[i].DrawWithLayer(this.surveyContext, this.cadView, (DrawingMode)ResourceIds.GetInt(134135));
                        i += ResourceIds.GetInt(134139);
                    }
                    if (canUpdate)
                    {
                        this.cadView.EndDrawSelected();
                    }
                    if (repaint == null)
                    {
                        repaint = new Action(this.RepaintAfterReset);
                    }
                    this.RunOnUiThread(repaint);
                }
            }
            // The selection list is kept whatever the outcome; only this comparison tells the
            // caller whether to use it.
            return (int)this.inputButtons == ResourceIds.GetInt(134147);
        }
        /// <summary>
        /// Waits for taps until one hits exactly the looked-up number of entities under the tap,
        /// then returns that entity and the tapped point.
        /// </summary>
        private bool PickPoint(string caption, int[] filter, bool drawEnabled, bool draggingEnabled, out CadEntity pickedObject, out XYZPoint point)
        {
            LabelInputPresenter state = new LabelInputPresenter();
            state.Caption = caption;
            state.Activity = this;
            bool result = ResourceIds.GetInt(134151) != 0;
            pickedObject = null;
            this.inputButtons = (CADInputButtons)ResourceIds.GetInt(134155);
            this.UpdateInputButtons((CADInputButtons)ResourceIds.GetInt(134159));
            this.RunOnUiThread(new Action(state.ShowLabelInput));
            while (this.cadView.InputPoint(out point))
            {
                // The pick radius is a dp size run through DpToPixel and Pixel2Drawing, giving it
                // the same units as point.
                double tolerance = this.cadView.Pixel2Drawing(this.cadView.DpToPixel(ResourceIds.GetSingle(134163)));
                // A square of half-side tolerance around the tapped point. For example, tolerance = 10
                // at (100, 50) gives (90, 40) to (110, 60).
                RectangleD selectRect = new RectangleD {
                    X1 = point.X - tolerance,
                    Y1 = point.Y - tolerance,
                    X2 = point.X + tolerance,
                    Y2 = point.Y + tolerance
                };
                // A fresh list per tap keeps hits from earlier taps out of the count check below.
                List<CadEntity> objs = new List<CadEntity>();
                this.surveyContext.SelectEntities(ResourceIds.GetInt(134167) != 0, drawEnabled, draggingEnabled, filter, selectRect, (SelectionType)ResourceIds.GetInt(134171), this.cadView, objs);
                // Taps that hit a different number of entities are ignored and the loop waits for
                // the next point.
                if (objs.Count == ResourceIds.GetInt(134175))
                {
                    System.Threading.Thread.Sleep(ResourceIds.GetInt(134179));
                    pickedObject = objs[ResourceIds.GetInt(134183)];
                    pickedObject.IsEnabled = ResourceIds.GetInt(134187) != 0;
                    result = ResourceIds.GetInt(134191) != 0;
                    break;
                }
            }
            // If InputPoint returns false before a match, pickedObject stays null and result keeps
            // its initial lookup value.
            return result;
        }
        /// <summary>
        /// Gets a distance either by tapping a snap point, measured from startPoint, or by typing
        /// it in distanceInputPanel. topoPt is set to null and left so.
        /// </summary>
        private bool PickDistance(string caption, double startDistance, bool measureOnly, XYZPoint startPoint, out double distance, out TTopoPoint topoPt)
        {
            bool result;
            bool done;
            XYZPoint point;
            OsnapType snapType;
            CadEntity snappedObject;
            double tolerance;
            DistanceInputUpdater state = new DistanceInputUpdater();
            state.Caption = caption;
            state.Value = startDistance;
            state.Activity = this;
            topoPt = null;
            distance = ResourceIds.GetDouble(134195);
            this.inputButtons = (CADInputButtons)ResourceIds.GetInt(134203);
            this.UpdateInputButtons((CADInputButtons)ResourceIds.GetInt(134207));
            this.RunOnUiThread(new Action(state.ShowDistanceInput));
            result = ResourceIds.GetInt(134211) != 0;
            done = ResourceIds.GetInt(134215) != 0;
            // snapType seeds the osnap search and is passed by ref, so a type found on one tap
            // carries into the next search.
            snapType = (OsnapType)ResourceIds.GetInt(134219);
            do
            {
                if (this.cadView.InputPoint(out point))
                {
                    tolerance = this.cadView.Pixel2Drawing(this.cadView.DpToPixel(ResourceIds.GetSingle(134223)));
                    // Snapping is tried only when measureOnly is set; otherwise taps, and taps
                    // that find no snap point, leave done unchanged and the loop asks for another
                    // point.
                    if (measureOnly && this.surveyContext.DetectOsnapPoint(this.cadView, this.surveyContext.CadConfig.OsnapMode, ref point, ref snapType, tolerance, out snappedObject))
                    {
                        // Measured in plan from startPoint to the snapped point, for example (0,
                        // 0) to (3, 4) gives 5.
                        distance = Maths.Distance2D(startPoint, point);
                        result = ResourceIds.GetInt(134227) != 0;
                        done = ResourceIds.GetInt(134231) != 0;
                        // The snapped point is passed to the view for display.
                        this.cadView.UpdatePoint(ResourceIds.GetInt(134235), point);
                    }
                }
                else if ((int)this.inputButtons == ResourceIds.GetInt(134239))
                {
                    // A typed distance is read from the panel only when the buttons state matches
                    // this value. Any other non-point outcome ends the loop with result left as it
                    // was.
                    distance = ((DoubleEdit)this.distanceInputPanel.EditComponent).Value;
                    done = ResourceIds.GetInt(134243) != 0;
                    result = ResourceIds.GetInt(134247) != 0;
                }
                else
                {
                    // Any non-point outcome that is not the typed-value state ends the loop with
                    // distance still at its initial lookup value.
                    done = ResourceIds.GetInt(134251) != 0;
                }
            }
            while (!done);
            return result;
        }
        /// <summary>
        /// Waits for a point from the view. The loop ends on the first InputPoint call whatever it
        /// returns, with result set only when a point was given.
        /// </summary>
        private bool InputCoordinates(string caption, out XYZPoint point)
        {
            CoordinateInputState state = new CoordinateInputState();
            state.Caption = caption;
            state.Activity = this;
            bool result = ResourceIds.GetInt(134255) != 0;
            point.X = ResourceIds.GetDouble(134259);
            point.Y = ResourceIds.GetDouble(134267);
            point.Z.IsValue = ResourceIds.GetInt(134275) != 0;
            point.Z.Value = ResourceIds.GetDouble(134279);
            this.inputButtons = (CADInputButtons)ResourceIds.GetInt(134287);
            this.UpdateInputButtons((CADInputButtons)ResourceIds.GetInt(134291));
            this.RunOnUiThread(new Action(state.ShowTopoPointInput));
            bool done = ResourceIds.GetInt(134295) != 0;
            do
            {
                // InputPoint writes point through out, so the values assigned before the loop are
                // replaced by this call.
                if (this.cadView.InputPoint(out point))
                {
                    done = ResourceIds.GetInt(134299) != 0;
                    result = ResourceIds.GetInt(134303) != 0;
                }
                else
                {
                    done = ResourceIds.GetInt(134307) != 0;
                }
            }
            while (!done);
            return result;
        }
    }
}
