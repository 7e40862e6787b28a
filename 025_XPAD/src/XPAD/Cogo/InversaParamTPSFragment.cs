/*
 * A fragment that collects the inputs for an inverse calculation hosted by COGO_InversaTPS: up to
 * three survey points, a non-negative distance and a switch. The constructor seeds the points from
 * the first three survey points. OnPause copies the widget values into the m_ fields, and
 * UpdateInputs writes them back into the widgets, so the values survive when the view is rebuilt.
 * The host's RifFragment.rgMenuItemIndex decides which inputs are visible. Most edits end in the
 * host's ZoomToAll, and keyboard events hide and show the host's CadView.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Util;

using MIRITIA.Components;
using MIRITIA.Components.UI;
using XPAD.Survey;
using Surveying;

namespace XPAD.Cogo
{
    public class InversaParamTPSFragment : Android.Support.V4.App.Fragment, ToolBar.IOnBarListener
    {
        const short indexParam = 0;

        public View view;

        /// <summary>
        /// The host activity supplies the captions (ItemNames), the mode (RifFragment), the CadView
        /// and ZoomToAll. Only the constructor that takes the activity sets it, and OnCreateView
        /// dereferences it, so the fragment must be built through that constructor.
        /// </summary>
        COGO_InversaTPS m_activity;

        PanelLabelInput panelLabelInput1;
        internal PanelComboInput comboInput;
        internal LinearLayout layoutPanel;
        internal PanelTopoPointInput firstPointInput, secondPointInput, thirdPointInput;
        internal PanelDistanceInput radiusInput;
        internal PanelSwitchInput switchInput;

        BottomBar bottomBar;

        CommandLineInvoker m_Document;

        /// <summary>
        /// Cached input values. OnPause fills them from the widgets and UpdateInputs writes them
        /// back, which keeps the user's entries while no view exists.
        /// </summary>
        TTopoPoint m_PointA = null;
        TTopoPoint m_PointB = null;
        TTopoPoint m_PointC = null;

        double m_Distance = (double)0;

        bool m_GroundXYDistance = false;

        /// <summary>
        /// Leaves m_activity and m_Document null, so OnCreateView cannot run on an instance built
        /// this way.
        /// </summary>
        public InversaParamTPSFragment()
        {

        }

        /// <summary>
        /// Each point slot is filled only when the survey has enough points. For example, with two
        /// survey points, A and B get them and C stays null. The "as" cast also yields null for an
        /// element that is not a TTopoPoint.
        /// </summary>
        public InversaParamTPSFragment(COGO_InversaTPS activity)
        {
            m_activity = activity;

            m_Document = MainActivity.AppActivity.Document;

            if (m_Document.Survey.TopoPoints.Count > 0)
            {
                m_PointA = m_Document.Survey.TopoPoints[0] as TTopoPoint;
            }

            if (m_Document.Survey.TopoPoints.Count > 1)
            {
                m_PointB = m_Document.Survey.TopoPoints[1] as TTopoPoint;
            }

            if (m_Document.Survey.TopoPoints.Count > 2)
            {
                m_PointC = m_Document.Survey.TopoPoints[2] as TTopoPoint;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnPause()
        {
            base.OnPause();

            // Reads the widgets directly, so OnCreateView must have run before the fragment is
            // paused.
            m_PointA = firstPointInput.PointSelected;
            m_PointB = secondPointInput.PointSelected;
            m_PointC = thirdPointInput.PointSelected;
            m_Distance = radiusInput.EditComponent.Value;
            m_GroundXYDistance = switchInput.SwitchComponent.Checked;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.side_side_distances, container, false);

            panelLabelInput1 = view.FindViewById<PanelLabelInput>(Resource.Id.panelLabelInput1);

            comboInput = view.FindViewById<PanelComboInput>(Resource.Id.panelComboInput1);
            comboInput.Visibility = ViewStates.Visible;

            layoutPanel = view.FindViewById<LinearLayout>(Resource.Id.linearLayoutSide);

            firstPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.panelTopoPointInput1);
            secondPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.panelTopoPointInput2);
            thirdPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.panelTopoPointInput3);

            radiusInput = view.FindViewById<PanelDistanceInput>(Resource.Id.panelDistanceInput);
            switchInput = view.FindViewById<PanelSwitchInput>(Resource.Id.panelSwitchInput);

            bottomBar = view.FindViewById<BottomBar>(Resource.Id.bottomBar);

            // ItemNames is indexed up to 7: entries 0 to 4 are the input captions, 5 is the button
            // label, and 6 or 7 is the header caption chosen by UpdateInputs.
            firstPointInput.Caption = m_activity.ItemNames[0];
            secondPointInput.Caption = m_activity.ItemNames[1];
            thirdPointInput.Caption = m_activity.ItemNames[2];
            radiusInput.Caption = m_activity.ItemNames[3];
            switchInput.Caption = m_activity.ItemNames[4];

            radiusInput.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.icon_distance));

            // The distance edit takes its units and its decimal count from the document's line
            // store settings.
            radiusInput.EditComponent.DistanceType = m_Document.LineStore.DistanceUnits2.TypeDistancia;
            radiusInput.EditComponent.DecDigits = (int)m_Document.LineStore.Precision.NumberOfDecimalsTPS;
            // Asks the edit component to enforce 0 as the lowest accepted distance.
            radiusInput.EditComponent.MinValue = 0.0f;
            radiusInput.EditComponent.CheckMinValue = true;
            radiusInput.EditComponent.OnBeforeShowKeyboard += OnEditComponent_BeforeShowKeyboard;
            radiusInput.EditComponent.OnAfterShowKeyboard += OnEditComponent_OnAfterShowKeyboard;

            bottomBar.OneRow = true;
            // Adds the bar's only button, at position 0, which is the position OnBarItemClicked
            // handles.
            bottomBar.AddButton(BottomBarButton.None, m_activity.ItemNames[5]);

            bottomBar.RegisterBarListener(this);
            // Runs before the event handlers below are attached, so restoring the cached values
            // does not fire the selection, text or switch handlers. UpdateInputs calls ZoomToAll
            // once itself.
            UpdateInputs();

            // Each point input can take a measured point. When a measurement completes, the
            // matching handler renames the new point after that input's caption.
            firstPointInput.MeasurePoint = true;
            firstPointInput.OnSelectedPoint += OnPanelTopoPointInput_OnSelectedPoint;
            firstPointInput.OnAfterMeasurePoint += OnPanelTopoPointInput1_OnAfterMeasurePoint;
            firstPointInput.EditComponent.OnBeforeShowKeyboard += OnEditComponent_BeforeShowKeyboard;
            firstPointInput.EditComponent.OnAfterShowKeyboard += OnEditComponent_OnAfterShowKeyboard;

            secondPointInput.MeasurePoint = true;
            secondPointInput.OnSelectedPoint += OnPanelTopoPointInput_OnSelectedPoint;
            secondPointInput.OnAfterMeasurePoint += OnPanelTopoPointInput2_OnAfterMeasurePoint;
            secondPointInput.EditComponent.OnBeforeShowKeyboard += OnEditComponent_BeforeShowKeyboard;
            secondPointInput.EditComponent.OnAfterShowKeyboard += OnEditComponent_OnAfterShowKeyboard;

            thirdPointInput.MeasurePoint = true;
            thirdPointInput.OnSelectedPoint += OnPanelTopoPointInput_OnSelectedPoint;
            thirdPointInput.OnAfterMeasurePoint += OnPanelTopoPointInput3_OnAfterMeasurePoint;
            thirdPointInput.EditComponent.OnBeforeShowKeyboard += OnEditComponent_BeforeShowKeyboard;
            thirdPointInput.EditComponent.OnAfterShowKeyboard += OnEditComponent_OnAfterShowKeyboard;

            radiusInput.EditComponent.AfterTextChanged += OnDistanceEditComponent_AfterTextChanged;
            switchInput.SwitchComponent.OnChangedValue += OnSwitchComponent_OnChangedValue;

            return view;
        }

        /// <summary>
        /// Converts the distance now in the edit box, not the cached m_Distance, from ground to
        /// grid through the survey configuration.
        /// </summary>
        public double RadiusValue
        {
            get
            {
                return m_Document.SurveyConfig.GroundToGrid(radiusInput.EditComponent.Value);
            }
        }

        /// <summary>
        /// Only position 0 of the bottom bar is handled. It opens the CAD activity on its 2D graph
        /// tab and passes three edit-text IDs as FOCUS_EDIT_TEXTS. It is started for a result with
        /// the host's TopoRequestCode, so the host activity receives the reply.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == bottomBar)
            {
                if (position == 0)
                {
                    int[] IDs = new int[] { Resource.Id.panelitemnp1_text, Resource.Id.panelitemnp1_text, Resource.Id.panelitemnp1_text };
                    var intent = new Android.Content.Intent(m_activity, typeof(XPAD.CAD.XCad4DActivity));
                    intent.PutExtra("TAB_SELECTED", (short)XPAD.CAD.XCad4DActivity.TAB_GRAPH_2D);
                    intent.PutExtra("FOCUS_EDIT_TEXTS", IDs);
                    m_activity.StartActivityForResult(intent, (int)m_activity.TopoRequestCode);
                }
            }
        }

        /// <summary>
        /// Must run after OnCreateView because it writes into the widgets. The header caption is
        /// ItemNames[6] for mode 0 and ItemNames[7] for every other mode.
        /// </summary>
        internal void UpdateInputs()
        {
            if (m_activity.RifFragment.rgMenuItemIndex == 0)
            {
                panelLabelInput1.Caption = m_activity.ItemNames[6];
            }
            else
            {
                panelLabelInput1.Caption = m_activity.ItemNames[7];
            }

            firstPointInput.PointSelected = m_PointA;
            secondPointInput.PointSelected = m_PointB;
            thirdPointInput.PointSelected = m_PointC;
            radiusInput.EditComponent.Value = m_Distance;
            switchInput.SwitchComponent.Checked = m_GroundXYDistance;
            VisibleSelection();
            m_activity.ZoomToAll();
        }

        /// <summary>
        /// The bottom bar is hidden first and shown again only in mode 6. Mode 0 shows one point;
        /// modes 1 and 2 show two points; mode 3 shows three points and hides the distance; mode 6
        /// shows every input. Any other index changes only the bottom bar, so the other inputs keep
        /// their earlier visibility.
        /// </summary>
        private void VisibleSelection()
        {
            bottomBar.Visibility = ViewStates.Gone;

            if (m_activity.RifFragment.rgMenuItemIndex == 0)
            {
                firstPointInput.Visibility = ViewStates.Visible;
                firstPointInput.Separator_Visibility = ViewStates.Visible;
                secondPointInput.Visibility = ViewStates.Gone;
                thirdPointInput.Visibility = ViewStates.Gone;
                radiusInput.Visibility = ViewStates.Visible;
                switchInput.Visibility = ViewStates.Visible;
            }
            else if (m_activity.RifFragment.rgMenuItemIndex == 1)
            {
                firstPointInput.Visibility = ViewStates.Visible;
                firstPointInput.Separator_Visibility = ViewStates.Visible;
                secondPointInput.Visibility = ViewStates.Visible;
                secondPointInput.Separator_Visibility = ViewStates.Visible;
                thirdPointInput.Visibility = ViewStates.Gone;
                radiusInput.Visibility = ViewStates.Visible;
                switchInput.Visibility = ViewStates.Visible;
            }
            else if (m_activity.RifFragment.rgMenuItemIndex == 2)
            {
                firstPointInput.Visibility = ViewStates.Visible;
                secondPointInput.Visibility = ViewStates.Visible;
                secondPointInput.Separator_Visibility = ViewStates.Visible;
                thirdPointInput.Visibility = ViewStates.Gone;
                thirdPointInput.Separator_Visibility = ViewStates.Visible;
                radiusInput.Visibility = ViewStates.Visible;
                switchInput.Visibility = ViewStates.Visible;
            }
            else if (m_activity.RifFragment.rgMenuItemIndex == 3)
            {
                firstPointInput.Visibility = ViewStates.Visible;
                firstPointInput.Separator_Visibility = ViewStates.Visible;
                secondPointInput.Visibility = ViewStates.Visible;
                secondPointInput.Separator_Visibility = ViewStates.Visible;
                thirdPointInput.Separator_Visibility = ViewStates.Visible;
                thirdPointInput.Visibility = ViewStates.Visible;
                radiusInput.Visibility = ViewStates.Gone;
                switchInput.Visibility = ViewStates.Visible;
            }
            else if (m_activity.RifFragment.rgMenuItemIndex == 6)
            {
                firstPointInput.Visibility = ViewStates.Visible;
                secondPointInput.Visibility = ViewStates.Visible;
                thirdPointInput.Visibility = ViewStates.Visible;
                radiusInput.Visibility = ViewStates.Visible;
                switchInput.Visibility = ViewStates.Visible;
                bottomBar.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Any point selection redraws the host's view to fit everything.
        /// </summary>
        private void OnPanelTopoPointInput_OnSelectedPoint(object sender, EventArgs e)
        {
            m_activity.ZoomToAll();
        }

        /// <summary>
        /// Gives the newly measured point the input's caption, upper-cased and trimmed. For
        /// example, a caption " a " becomes "A". SelectPointAfterTextChanged is off while the name
        /// is written into the edit box, so that text change is not treated as a new point
        /// selection, and it is turned back on afterwards.
        /// </summary>
        private void OnPanelTopoPointInput1_OnAfterMeasurePoint(object sender, EventArgs e)
        {
            firstPointInput.SelectPointAfterTextChanged = false;
            firstPointInput.PointSelected.PointName = m_activity.ItemNames[0].ToUpper().Trim();
            firstPointInput.EditComponent.Text = m_activity.ItemNames[0].ToUpper().Trim();
            firstPointInput.SelectPointAfterTextChanged = true;
        }

        /// <summary>
        /// Same renaming as the first input, using caption 1.
        /// </summary>
        private void OnPanelTopoPointInput2_OnAfterMeasurePoint(object sender, EventArgs e)
        {
            secondPointInput.SelectPointAfterTextChanged = false;
            secondPointInput.PointSelected.PointName = m_activity.ItemNames[1].ToUpper().Trim();
            secondPointInput.EditComponent.Text = m_activity.ItemNames[1].ToUpper().Trim();
            secondPointInput.SelectPointAfterTextChanged = true;
        }

        /// <summary>
        /// Same renaming as the first input, using caption 2.
        /// </summary>
        private void OnPanelTopoPointInput3_OnAfterMeasurePoint(object sender, EventArgs e)
        {
            thirdPointInput.SelectPointAfterTextChanged = false;
            thirdPointInput.PointSelected.PointName = m_activity.ItemNames[2].ToUpper().Trim();
            thirdPointInput.EditComponent.Text = m_activity.ItemNames[2].ToUpper().Trim();
            thirdPointInput.SelectPointAfterTextChanged = true;
        }

        /// <summary>
        /// Every change to the distance text triggers a zoom-to-all on the host.
        /// </summary>
        private void OnDistanceEditComponent_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            m_activity.ZoomToAll();
        }

        /// <summary>
        /// Toggling the switch triggers a zoom-to-all on the host.
        /// </summary>
        private void OnSwitchComponent_OnChangedValue(object sender, EventArgs e)
        {
            m_activity.ZoomToAll();
        }

        /// <summary>
        /// Hides the CAD view while the soft keyboard opens for any of the point or distance edits.
        /// </summary>
        private void OnEditComponent_BeforeShowKeyboard(object sender, EventArgs e)
        {
            m_activity.CadView.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Shows the CAD view again once the keyboard handling finishes, pairing with the handler
        /// above.
        /// </summary>
        private void OnEditComponent_OnAfterShowKeyboard(object sender, EventArgs e)
        {
            m_activity.CadView.Visibility = ViewStates.Visible;
        }
    }
}
