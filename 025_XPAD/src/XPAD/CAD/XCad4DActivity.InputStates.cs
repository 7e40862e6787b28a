/*
 * Holder classes that each capture an activity reference plus the values one prompt needs, then
 * reconfigure that activity's CAD screen from them. A typical show method moves the CAD view's
 * zoom buttons, sets the CAD layout's visibility, calls HideInputPanels, looks up the wanted input
 * panel on first use and caches it in an activity field, then shows it and fills in its caption
 * and contents. The draw methods render a topo point and an osnap symbol on the CAD view, and the
 * toast classes reach the activity through a parent holder. Most visibility states, drawing modes
 * and flags are read from Surveying.ResourceIds as integers and cast.
 */
using Android.Views;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Components.UI;

using XPAD.Survey;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
    {
        private sealed partial class CaptionHolder
        {
            /// <summary>
            /// Shows the label input panel with Caption; unlike the other show methods here, it
            /// leaves the zoom buttons where they are. Activity must be set, since every step
            /// dereferences it.
            /// </summary>
            public void ShowLabelInput()
            {
                // The int from ResourceIds is cast straight to ViewStates, and C# does no range
                // check on such casts, so the lookup must yield a valid state.
                Activity.cadLayout.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351379);
                // HideInputPanels runs before the target panel is made visible, so whatever it
                // hides can't undo the visibility set below.
                Activity.HideInputPanels();

                // FindViewById runs only while the cached field is null; after that the view stays
                // in the activity and is reused by later label prompts, including those from
                // LabelCaptionAppender and LabelInputPresenter.
                if (Activity.labelInputPanel == null)
                    Activity.labelInputPanel = Activity.FindViewById<PanelLabelInput>(Surveying.ResourceIds.GetInt(351383));

                Activity.labelInputPanel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351387);
                // Caption is copied in on each show, replacing whatever text the reused panel held
                // from the previous prompt.
                Activity.labelInputPanel.Caption = Caption;
            }
        }

        /// <summary>
        /// Carries the caption and starting checked state for the switch input panel.
        /// </summary>
        private sealed class SwitchInputState
        {
            public XCad4DActivity Activity;
            public string Caption;
            public bool Checked;

            public void ShowSwitchInput()
            {
                Activity.cadView.MoveZoomButtonsUp(Surveying.ResourceIds.GetInt(351391));
                Activity.cadLayout.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351395);
                Activity.HideInputPanels();

                if (Activity.switchInputPanel == null)
                    Activity.switchInputPanel = Activity.FindViewById<PanelSwitchInput>(Surveying.ResourceIds.GetInt(351399));
                Activity.switchInputPanel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351403);
                Activity.switchInputPanel.Caption = Caption;
                // Checked is pushed into the switch on each show, so it starts from this holder's
                // value rather than what the user last left on the reused panel.
                Activity.switchInputPanel.SwitchComponent.Checked = Checked;
            }
        }

        /// <summary>
        /// Shows a label prompt and can later extend its caption. AppendCaption uses
        /// labelInputPanel without a null check, so a label prompt must already have filled that
        /// field.
        /// </summary>
        private sealed class LabelCaptionAppender
        {
            /// <summary>
            /// AppendCaption adds Suffix after Caption; a null Suffix adds nothing, since C#
            /// concatenation treats null as empty.
            /// </summary>
            public string Suffix;
            public XCad4DActivity Activity;
            public string Caption;

            public void ShowLabelInput()
            {
                Activity.cadView.MoveZoomButtonsUp(Surveying.ResourceIds.GetInt(351407));
                Activity.cadLayout.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351411);
                Activity.HideInputPanels();
                if (Activity.labelInputPanel == null)
                    Activity.labelInputPanel = Activity.FindViewById<PanelLabelInput>(Surveying.ResourceIds.GetInt(351415));
                Activity.labelInputPanel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351419);
                Activity.labelInputPanel.Caption = Caption;
            }

            public void AppendCaption()
            {
                // Builds from the stored Caption, not the panel's current text, so repeated calls
                // don't stack suffixes: Caption "Name" with Suffix ":" gives "Name:" however often
                // this runs.
                Activity.labelInputPanel.Caption = Caption + Suffix;
            }
        }

        /// <summary>
        /// Same label prompt as the other label holders, with the zoom buttons moved first.
        /// </summary>
        private sealed class LabelInputPresenter
        {
            public XCad4DActivity Activity;
            public string Caption;

            public void ShowLabelInput()
            {
                Activity.cadView.MoveZoomButtonsUp(Surveying.ResourceIds.GetInt(351423));
                Activity.cadLayout.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351427);
                Activity.HideInputPanels();

                if (Activity.labelInputPanel == null)
                    Activity.labelInputPanel = Activity.FindViewById<PanelLabelInput>(Surveying.ResourceIds.GetInt(351431));
                Activity.labelInputPanel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351435);
                Activity.labelInputPanel.Caption = Caption;
            }
        }

        private sealed class DistanceInputUpdater
        {
            public XCad4DActivity Activity;
            public string Caption;
            /// <summary>
            /// Written into the distance edit component only after its digits and unit are set.
            /// </summary>
            public double Value;

            public void ShowDistanceInput()
            {
                Activity.cadView.MoveZoomButtonsUp(Surveying.ResourceIds.GetInt(351439));
                Activity.cadLayout.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351443);
                Activity.HideInputPanels();

                if (Activity.distanceInputPanel == null)
                    Activity.distanceInputPanel = Activity.FindViewById<PanelDistanceInput>(Surveying.ResourceIds.GetInt(351447));
                // Decimal digits and distance unit come from the current document settings on
                // every show, before Value is assigned, so the edit component already has them
                // when it receives the number. DecimalDigits is cast to int.
                Activity.distanceInputPanel.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
                Activity.distanceInputPanel.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;

                Activity.distanceInputPanel.Caption = Caption;
                Activity.distanceInputPanel.EditComponent.Value = Value;
                Activity.distanceInputPanel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351451);
                // Focus is requested after the panel has been made visible.
                Activity.distanceInputPanel.EditComponent.RequestFocus();
            }
        }

        private sealed class CoordinateInputState
        {
            public XCad4DActivity Activity;
            public string Caption;

            public void ShowTopoPointInput()
            {
                Activity.cadView.MoveZoomButtonsUp(Surveying.ResourceIds.GetInt(351455));
                Activity.cadLayout.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351459);
                Activity.HideInputPanels();
                if (Activity.topoPointInputPanel == null)
                    Activity.topoPointInputPanel = Activity.FindViewById<PanelTopoPointInput>(Surveying.ResourceIds.GetInt(351463));

                Activity.topoPointInputPanel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351467);
                Activity.topoPointInputPanel.Caption = Caption;
                // The edit text is cleared so a reused panel starts empty for each point prompt.
                Activity.topoPointInputPanel.EditComponent.Text = "";
                // SelectByCAD is true for any non-zero looked-up integer.
                Activity.topoPointInputPanel.SelectByCAD = Surveying.ResourceIds.GetInt(351471) != 0;
                Activity.topoPointInputPanel.EditComponent.RequestFocus();
                // Here the edit field's visibility always comes from one fixed lookup, whereas
                // PointInputState picks between two by IsHidden.
                Activity.topoPointInputPanel.EditComponent.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351475);
            }
        }

        private sealed class PointInputState
        {
            /// <summary>
            /// Point and TopoPoint locate what the draw methods render; Osnap picks the symbol only
            /// in DrawOsnapPointIfEnabled.
            /// </summary>
            public XYZPoint Point;
            public TTopoPoint TopoPoint;
            public OsnapType Osnap;
            public XCad4DActivity Activity;
            public string Caption;
            /// <summary>
            /// DrawEnabled gates drawing TopoPoint; the osnap symbol is drawn either way.
            /// </summary>
            public bool DrawEnabled;
            public bool IsHidden;

            public void ShowTopoPointInput()
            {
                Activity.cadView.MoveZoomButtonsUp(Surveying.ResourceIds.GetInt(351479));
                Activity.cadLayout.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351483);
                Activity.HideInputPanels();
                if (Activity.topoPointInputPanel == null)
                    Activity.topoPointInputPanel = Activity.FindViewById<PanelTopoPointInput>(Surveying.ResourceIds.GetInt(351487));

                Activity.topoPointInputPanel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351491);
                Activity.topoPointInputPanel.Caption = Caption;
                Activity.topoPointInputPanel.EditComponent.Text = "";
                Activity.topoPointInputPanel.SelectByCAD = Surveying.ResourceIds.GetInt(351495) != 0;
                Activity.topoPointInputPanel.EditComponent.RequestFocus();
                // IsHidden chooses which looked-up visibility the edit field gets; the early
                // return stops the second assignment from overwriting the first.
                if (IsHidden)
                {
                    Activity.topoPointInputPanel.EditComponent.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351499);
                    return;
                }
                Activity.topoPointInputPanel.EditComponent.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351503);
            }

            /// <summary>
            /// Draws TopoPoint with its layer only when it is non-null and DrawEnabled is true,
            /// then draws the osnap symbol at Point in every case. Point.Z.Value throws
            /// InvalidOperationException if Z has no value.
            /// </summary>
            public void DrawOsnapPointIfEnabled()
            {
                if (TopoPoint != null)
                {
                    if (DrawEnabled)
                    {
                        TopoPoint.DrawWithLayer(Activity.surveyContext, Activity.cadView, (DrawingMode)Surveying.ResourceIds.GetInt(351507));
                    }
                }
                Activity.cadView.DrawOsnapSymbol(Osnap, Point.X, Point.Y, Point.Z.Value, Surveying.ResourceIds.GetInt(351511), Surveying.ResourceIds.GetInt(351515) != 0);
            }

            /// <summary>
            /// Unlike DrawOsnapPointIfEnabled, TopoPoint isn't null-checked, so it must be set
            /// whenever DrawEnabled is true, and the symbol type comes from a lookup instead of the
            /// Osnap field.
            /// </summary>
            public void DrawOsnapPoint()
            {
                if (DrawEnabled)
                {
                    TopoPoint.DrawWithLayer(Activity.surveyContext, Activity.cadView, (DrawingMode)Surveying.ResourceIds.GetInt(351519));
                }
                Activity.cadView.DrawOsnapSymbol((OsnapType)Surveying.ResourceIds.GetInt(351523), Point.X, Point.Y, Point.Z.Value, Surveying.ResourceIds.GetInt(351527), Surveying.ResourceIds.GetInt(351531) != 0);
            }
        }

        /// <summary>
        /// Shows Message as a toast with the parent's activity as context; Parent and its Activity
        /// must both be set.
        /// </summary>
        private sealed class PointCommitState
        {
            public PointInputState Parent;
            public string Message;

            public void ShowToast()
            {
                MIRITIA.Core.Toast.MakeText(Parent.Activity, Message, (ToastLength)Surveying.ResourceIds.GetInt(351535)).Show();
            }
        }

        /// <summary>
        /// Holds a point, its osnap type and a Bounds rectangle, so one object can show the point
        /// prompt, move the CAD view to Bounds and draw the point.
        /// </summary>
        private sealed class TopoPointViewUpdater
        {
            public OsnapType Osnap;
            public XYZPoint Point;
            public TTopoPoint TopoPoint;
            public RectangleD Bounds;
            public XCad4DActivity Activity;
            public string Caption;
            public bool DrawEnabled;

            public void ShowTopoPointInput()
            {
                Activity.cadView.MoveZoomButtonsUp(Surveying.ResourceIds.GetInt(351539));
                Activity.cadLayout.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351543);
                Activity.HideInputPanels();
                if (Activity.topoPointInputPanel == null)
                    Activity.topoPointInputPanel = Activity.FindViewById<PanelTopoPointInput>(Surveying.ResourceIds.GetInt(351547));

                Activity.topoPointInputPanel.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(351551);
                Activity.topoPointInputPanel.Caption = Caption;
                Activity.topoPointInputPanel.EditComponent.Text = "";
                Activity.topoPointInputPanel.SelectByCAD = Surveying.ResourceIds.GetInt(351555) != 0;
                // This variant always shows the edit field, whatever the last prompt left.
                Activity.topoPointInputPanel.EditComponent.RequestFocus();
                Activity.topoPointInputPanel.EditComponent.Visibility = ViewStates.Visible;
            }

            public void SetCurrentView()
            {
                // Makes Bounds the CAD view's current view; both boolean arguments are looked-up
                // integers read as true when non-zero.
                Activity.cadView.SetCurrentView(Bounds, Surveying.ResourceIds.GetInt(351559) != 0, Surveying.ResourceIds.GetInt(351563) != 0);
            }

            /// <summary>
            /// Draws TopoPoint when DrawEnabled, then the osnap symbol at Point; TopoPoint must be
            /// non-null if DrawEnabled, and Point.Z must have a value.
            /// </summary>
            public void DrawOsnapAtPoint()
            {
                if (DrawEnabled)
                {
                    TopoPoint.DrawWithLayer(Activity.surveyContext, Activity.cadView, (DrawingMode)Surveying.ResourceIds.GetInt(351567));
                }
                Activity.cadView.DrawOsnapSymbol(Osnap, Point.X, Point.Y, Point.Z.Value, Surveying.ResourceIds.GetInt(351571), Surveying.ResourceIds.GetInt(351575) != 0);
            }

            /// <summary>
            /// Same steps and preconditions as DrawOsnapAtPoint, with its own looked-up mode and
            /// symbol values.
            /// </summary>
            public void DrawOsnapOnCurrentView()
            {
                if (DrawEnabled)
                {
                    TopoPoint.DrawWithLayer(Activity.surveyContext, Activity.cadView, (DrawingMode)Surveying.ResourceIds.GetInt(351579));
                }
                Activity.cadView.DrawOsnapSymbol(Osnap, Point.X, Point.Y, Point.Z.Value, Surveying.ResourceIds.GetInt(351583), Surveying.ResourceIds.GetInt(351587) != 0);
            }
        }

        private sealed class ToastMessageDisplayer
        {
            public TopoPointViewUpdater Parent;
            public string Message;

            /// <summary>
            /// Shows Message as a toast, reaching the activity through Parent, which must be set
            /// along with its Activity.
            /// </summary>
            public void ShowToast()
            {
                MIRITIA.Core.Toast.MakeText(Parent.Activity, Message, (ToastLength)Surveying.ResourceIds.GetInt(351591)).Show();
            }
        }

        private sealed partial class ButtonVisibilityUpdater
        {
            public XCad4DActivity Activity;
            public CADInputButtons Buttons;
        }
    }
}
