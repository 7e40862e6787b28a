/*
 * Runs an interactive point-input session over the CAD view as an Android AsyncTask. The
 * constructor wires the input panels and the drawing events, OnPreExecute refreshes the UI,
 * RunInBackground loops on taps and toolbar button states until the loop ends, and OnPostExecute
 * detaches the drawing handlers and resets the panels. State is shared between the background loop
 * and callbacks posted with RunOnUiThread: the selected topo point, the polyline in progress, the
 * topo point list and the numeric input values. Picking a point goes through
 * document.Survey.SelectTopoPoint, and its list callback OnPointIdPicked turns a chosen ID into
 * the selected point.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.Dialogs;
using static MIRITIA.Components.UI.QuickActionWidget;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using Surveying;
using System;
using System.Collections.Generic;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
    {
        private partial class CadPointInputTask : AsyncTask<Java.Lang.String, int, bool>, ViewTreeObserver.IOnGlobalLayoutListener
        {
            /// <summary>
            /// Caches the activity, its CAD view and the document, then reads every starting value
            /// and panel setting from ResourceIds and subscribes to the panel edit events. The two
            /// cadView subscriptions made here are removed again in OnPostExecute.
            /// </summary>
            public CadPointInputTask(XCad4DActivity View)
            {
                activity = View;
                cadView = activity.cadView;

                // While the task runs, these handlers are called on each regeneration of the
                // drawing.
                cadView.OnRegenDrawing += HandleRegenDrawing;
                cadView.OnAfterRegenDrawing += DrawPoints;

                document = MainActivity.AppActivity.Document;

                // Selection and polyline state start empty, and later steps test selectedPoint for
                // null before using it.
                selectedPoint = null;
                lastPoint = null;
                currentPolyline = null;
                topoPoints = new List<XPAD.Survey.TTopoPoint>();

                distance = ResourceIds.GetDouble(137504);
                azimuth = ResourceIds.GetDouble(137512);
                initialOffset = ResourceIds.GetDouble(137520);
                angleValue = ResourceIds.GetDouble(137528);
                arcCenter = new XYZPoint();
                // The chained assignment gives gridStep and endAngle the same starting value.
                gridStep = endAngle = ResourceIds.GetDouble(137536);
                clockwise = ResourceIds.GetInt(137544) != 0;
                lastDistance = ResourceIds.GetDouble(137548);

                layout = activity.FindViewById<RelativeLayout>(ResourceIds.GetInt(137556));
                // Height is only meaningful after layout, so the measurement is deferred to
                // OnGlobalLayout.
                layout.ViewTreeObserver.AddOnGlobalLayoutListener(this);

                topoPointPanel = activity.FindViewById<XPAD.Survey.PanelTopoPointInput>(ResourceIds.GetInt(137560));
                topoPointPanel.Visibility = (ViewStates)ResourceIds.GetInt(137564);
                topoPointPanel.Caption = activity.buttonLabels[ResourceIds.GetInt(137568)];
                topoPointPanel.EditComponent.Text = "";
                topoPointPanel.SelectByCAD = ResourceIds.GetInt(137572) != 0;
                topoPointPanel.OnSelectedPoint += OnPointSelectionClicked;

                distancePanel = activity.FindViewById<PanelDistanceInput>(ResourceIds.GetInt(137576));

                ((DoubleEdit)distancePanel.EditComponent).DecDigits = (int)MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalDigits;
                distancePanel.EditComponent.DistanceType = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;

                distancePanel.Caption = activity.buttonLabels[ResourceIds.GetInt(137580)];
                ((DoubleEdit)distancePanel.EditComponent).Value = distance;
                distancePanel.Visibility = (ViewStates)ResourceIds.GetInt(137584);
                ((TextView)distancePanel.EditComponent).AfterTextChanged += OnDistanceChanged;

                upDownAzimuthPanel = activity.FindViewById<PanelUpDownAzimuthInput>(ResourceIds.GetInt(137588));
                upDownAzimuthPanel.Caption = activity.buttonLabels[ResourceIds.GetInt(137592)];
                ((AzimuthEdit)upDownAzimuthPanel.EditComponent).AngleType = document.LineStore.UnitSettings.AngleUnit;
                ((AzimuthEdit)upDownAzimuthPanel.EditComponent).AngleDirection = document.LineStore.UnitSettings.AzimuthDirection;
                ((AzimuthEdit)upDownAzimuthPanel.EditComponent).DecDigits = (int)document.LineStore.DecimalSettings.AngularDigits;
                ((AzimuthEdit)upDownAzimuthPanel.EditComponent).Value = azimuth;
                ((TextView)upDownAzimuthPanel.EditComponent).AfterTextChanged += OnAzimuthChanged;

                upDownAzimuthPanel.EditComponent.StepIncrease = ResourceIds.GetDouble(137596);

                azimuthButtonPanel = activity.FindViewById<PanelAzimuthButtonInput>(ResourceIds.GetInt(137604));
                azimuthButtonPanel.Caption = activity.buttonLabels[ResourceIds.GetInt(137608)];
                ((AzimuthEdit)azimuthButtonPanel.EditComponent).AngleType = document.LineStore.UnitSettings.AngleUnit;
                ((AzimuthEdit)azimuthButtonPanel.EditComponent).AngleDirection = document.LineStore.UnitSettings.AzimuthDirection;
                ((AzimuthEdit)azimuthButtonPanel.EditComponent).DecDigits = (int)document.LineStore.DecimalSettings.AngularDigits;
                // Unlike the up/down panel, this panel's edit button opens ShowAngleMenu, and its
                // text changes go to a separate handler, OnAzimuthEditChanged.
                azimuthButtonPanel.EditComponent.OnEditButtonClick += ShowAngleMenu;
                ((TextView)azimuthButtonPanel.EditComponent).AfterTextChanged += OnAzimuthEditChanged;

                anglePanel = activity.FindViewById<PanelAngleEdit>(ResourceIds.GetInt(137612));
                anglePanel.Caption = activity.buttonLabels[ResourceIds.GetInt(137616)];
                anglePanel.EditComponent.AngleType = document.LineStore.UnitSettings.AngleUnit;
                anglePanel.EditComponent.AngleDirection = document.LineStore.UnitSettings.AzimuthDirection;
                anglePanel.EditComponent.DecDigits = (int)document.LineStore.DecimalSettings.AngularDigits;
                ((TextView)anglePanel.EditComponent).AfterTextChanged += OnAngleEdited;
                anglePanel.EditComponent.Value = angleValue;

                leftRightPanel = activity.FindViewById<PanelLeftRightDirectionInput>(ResourceIds.GetInt(137620));
                leftRightPanel.Caption = activity.buttonLabels[ResourceIds.GetInt(137624)];
                leftRightPanel.EditComponent.DistanceType = document.LineStore.UnitSettings.DistanceUnit;
                ((DoubleEdit)leftRightPanel.EditComponent).DecDigits = (int)document.LineStore.DecimalSettings.DecimalDigits;
                ((TextView)leftRightPanel.EditComponent).AfterTextChanged += OnLeftRightDistanceChanged;
                leftRightPanel.LeftRightButton.OnChangedValue += OnLeftRightToggled;
                ((DoubleEdit)leftRightPanel.EditComponent).Value = initialOffset;
                ((DoubleEdit)leftRightPanel.EditComponent).MinValue = ResourceIds.GetDouble(137628);
                ((DoubleEdit)leftRightPanel.EditComponent).CheckMinValue = ResourceIds.GetInt(137636) != 0;

                ComboInput = activity.FindViewById<PanelComboInput>(ResourceIds.GetInt(137640));
                // The array size and both slot indices come from ResourceIds; the two labels fill
                // the combo's spinner, and selection changes are handled by OnModeChanged.
                string[] interceptPoints = new string[ResourceIds.GetInt(137644)];
                interceptPoints[ResourceIds.GetInt(137648)] = activity.buttonLabels[ResourceIds.GetInt(137652)];
                interceptPoints[ResourceIds.GetInt(137656)] = activity.buttonLabels[ResourceIds.GetInt(137660)];
                ComboInput.Caption = activity.buttonLabels[ResourceIds.GetInt(137664)];
                ComboInput.ComboComponent.SetSpinner(activity.buttonLabels[ResourceIds.GetInt(137668)], interceptPoints, ResourceIds.GetInt(137672));
                ComboInput.ComboComponent.SelectedItemPosition = ResourceIds.GetInt(137676);
                ComboInput.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(OnModeChanged);
            }

            /// <summary>
            /// Converts the laid-out panel height from pixels to dp and stores it in inputIndex. It
            /// then unregisters itself so the work runs once, and repositions the zoom buttons on
            /// the UI thread.
            /// </summary>
            public void OnGlobalLayout()
            {
                inputIndex = Graphics.PixelToDP(activity, layout.Height);
                layout.ViewTreeObserver.RemoveGlobalOnLayoutListener(this);
                activity.RunOnUiThread(() => MoveZoomButtons());
            }

            /// <summary>
            /// Runs on the UI thread before the background loop and sets the activity's
            /// finishRequested flag from ResourceIds.
            /// </summary>
            protected override void OnPreExecute()
            {
                activity.finishRequested = ResourceIds.GetInt(136888) != 0;

                RefreshUi();
            }

            /// <summary>
            /// Each pass first asks cadView.InputPoint for a point; when one arrives, survey points
            /// near it are looked up. Otherwise the activity's inputButtons value is compared with
            /// three codes to add a vertex, remove the last one or finish the polyline, and an
            /// abort on the CAD view sets finished from ResourceIds. The loop repeats until
            /// finished is true.
            /// </summary>
            protected override bool RunInBackground(params Java.Lang.String[] parametro)
            {
                bool finished, cancelled;
                XYZPoint tmp;
                XPAD.Survey.TTopoPoint btopo;
                double _SelectRadius;
                // SelectTopoPoint writes a view rectangle into this updater, so a cancelled
                // selection can restore that view later on the UI thread.
                CurrentViewUpdater viewUpdater = new CurrentViewUpdater();
                viewUpdater.owner = this;

                activity.UpdateInputButtons((CADInputButtons)ResourceIds.GetInt(136892));
                activity.RunOnUiThread(() => ShowInputPanels());

                finished = ResourceIds.GetInt(136896) != 0;

                // The pick radius is given in dp and converted to pixels and then to drawing
                // units, so the tolerance keeps the same size on screen at any zoom.
                _SelectRadius = cadView.Pixel2Drawing(cadView.DpToPixel(ResourceIds.GetSingle(136900)));

                do
                {
                    if (cadView.InputPoint(out tmp))
                    {
                        // Recomputed on every tap because the zoom may have changed since the
                        // previous one.
                        _SelectRadius = cadView.Pixel2Drawing(cadView.DpToPixel(ResourceIds.GetSingle(136904)));

                        // When a list of candidates is offered, the chosen ID arrives through
                        // OnPointIdPicked instead of the return value.
                        btopo = document.Survey.SelectTopoPoint(activity, tmp.X, tmp.Y, _SelectRadius, ResourceIds.GetInt(136908) != 0, ResourceIds.GetInt(136912) != 0, new DialogMenuListItemInt64Click(OnPointIdPicked), out cancelled, out viewUpdater.viewRect);
                        if (cancelled)
                        {
                            activity.RunOnUiThread(() => viewUpdater.ApplyCurrentView());
                        }
                        else if (btopo != null)
                        {
                            // Any entity still being built is committed first, so changing the
                            // selection does not drop it.
                            CommitPendingEntity();
                            SetSelectedPoint(btopo, ResourceIds.GetInt(136916) != 0);
                        }
                    }
                    else if ((int)activity.inputButtons == ResourceIds.GetInt(136920))
                    {
                        AddPointToPolyline();
                    }
                    else if ((int)activity.inputButtons == ResourceIds.GetInt(136924))
                    {
                        RemoveLastVertex();
                    }
                    else if ((int)activity.inputButtons == ResourceIds.GetInt(136928))
                    {
                        FinishPolyline();
                    }
                    else if (activity.cadView.IsAbort)
                    {
                        finished = ResourceIds.GetInt(136932) != 0;
                    }

                } while (!finished);


                // Commits once more after the loop, so an entity still open when the session ends
                // is kept.
                CommitPendingEntity();

                return ResourceIds.GetInt(136936) != 0;
            }

            /// <summary>
            /// Sets the selected point's IsEnabled from ResourceIds and regenerates the view. It
            /// then detaches the handlers added in the constructor and resets the input panels.
            /// </summary>
            protected override void OnPostExecute(bool result)
            {

                if (selectedPoint != null) { selectedPoint.IsEnabled = ResourceIds.GetInt(136940) != 0; NotifyPointChanged(); }
                cadView.OnRegenDrawing -= HandleRegenDrawing;
                cadView.OnAfterRegenDrawing -= DrawPoints;
                activity.RunOnUiThread(() => ResetInputPanels());
                activity.ResetPanelsAsync();

                activity.finishRequested = ResourceIds.GetInt(136944) != 0;
            }

            /// <summary>
            /// IDs below a threshold read from ResourceIds are ignored. The ID is cast to uint and
            /// looked up among survey points; because of the short-circuit ||, reference points are
            /// searched only when that first lookup fails its threshold test.
            /// </summary>
            private void OnPointIdPicked(long Item)
            {
                if (Item >= ResourceIds.GetInt(136948))
                {
                    XPAD.Survey.TTopoPoint tmp;

                    if (document.Survey.FindPointByID((uint)Item, out tmp) >= ResourceIds.GetInt(136952) || document.Survey.FindReferencePointByID((uint)Item, out tmp, ResourceIds.GetInt(136956) != 0) >= ResourceIds.GetInt(136960))
                    {
                        SetSelectedPoint(tmp, ResourceIds.GetInt(136964) != 0);
                    }
                }
            }

            /// <summary>
            /// Posts the regeneration to the UI thread so it can be requested from the background
            /// loop.
            /// </summary>
            private void NotifyPointChanged()
            {
                activity.RunOnUiThread(() => RegenerateView());
            }

            /// <summary>
            /// Centring is posted to the UI thread and only happens when a point is selected.
            /// </summary>
            private void RefreshSelectedPoint()
            {
                if (selectedPoint != null)
                {
                    activity.RunOnUiThread(() => CenterOnSelectedPoint());
                }
            }

            /// <summary>
            /// When the point from ComputeNextPoint is already visible, only a redraw is requested.
            /// Otherwise the view is fitted to a rectangle centred on the selected point, with
            /// half-sizes equal to the distance to the next point on each axis. For example,
            /// selected (100,200) and next (130,180) give X 70..130 and Y 180..220.
            /// </summary>
            private void ZoomToSelectedPoint()
            {
                if (selectedPoint != null)
                {
                    XYZPoint topo = ComputeNextPoint();
                    // Z is read through .Value, so ComputeNextPoint must return a point whose Z is
                    // set.
                    if (activity.cadView.IsPointInCurrentView(topo.X, topo.Y, topo.Z.Value))
                    {
                        NotifyPointChanged();
                        return;
                    }
                    FallbackViewUpdater viewUpdater = new FallbackViewUpdater();
                    viewUpdater.owner = this;
                    double x_Diff = Math.Abs(topo.X - selectedPoint.PointPosition.X);
                    double y_Diff = Math.Abs(topo.Y - selectedPoint.PointPosition.Y);

                    viewUpdater.viewRect = default(RectangleD);
                    viewUpdater.viewRect.X1 = selectedPoint.PointPosition.X - x_Diff;
                    viewUpdater.viewRect.Y1 = selectedPoint.PointPosition.Y - y_Diff;
                    viewUpdater.viewRect.X2 = selectedPoint.PointPosition.X + x_Diff;
                    viewUpdater.viewRect.Y2 = selectedPoint.PointPosition.Y + y_Diff;
                    activity.RunOnUiThread(() => viewUpdater.ApplyFallbackView());
                }
            }

            private void HandleRegenDrawing(object sender, EventArgs e)
            {
            }
        }
    }
}
