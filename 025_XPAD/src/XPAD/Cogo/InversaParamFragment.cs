/*
 * An Android fragment that collects the inputs for an inverse computation in its parent
 * COGO_InversaGPS activity: up to three topo points, a radius and a close-line switch. The
 * activity constructor seeds the three points from the first survey points. OnCreateView builds
 * the controls, and RestoreState pushes the cached field values into them and calls ShowHide,
 * which picks the visible controls from the parent's RifFragment.rgMenuItemIndex. OnPause copies
 * the control values back into the fields, so the inputs survive the view being destroyed and
 * rebuilt. Edits ask the parent to redraw its map, and keyboard events hide or show the parent's
 * CAD view.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Text;
using Android.Locations;
using Android.Hardware;
using Android.Media;
using MIRITIA.Components.UI;
using XPAD.Survey;

using Fragment = Android.Support.V4.App.Fragment;

namespace XPAD.Cogo
{
    /// <summary>
    /// Implements IOnBarListener so that clicks on the bottom bar, registered in OnCreateView,
    /// arrive at OnBarItemClicked.
    /// </summary>
    public class InversaParamFragment: Fragment, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {

        const short cModuleFile = 0;

        // XML UI
        public View view;

        // Global variables
        COGO_InversaGPS parentActivity;
        /// <summary>
        /// Its caption is set in RestoreState: center point in Radius mode, area in every other
        /// mode.
        /// </summary>
        PanelLabelInput panelAFP;
        internal PanelComboInput comboInput;
        internal LinearLayout panelLayout;
        internal PanelTopoPointInput firstPointInput;
        internal PanelTopoPointInput secondPointInput;
        internal PanelTopoPointInput thirdPointInput;
        internal PanelDistanceInput radiusInput;
        internal PanelSwitchInput switchInput;
        BottomBar bottomBar;
        Surveying.CommandLineInvoker doc;
        /// <summary>
        /// Cached point selections. They outlive the view and are moved between fields and controls
        /// by OnPause and RestoreState. Each one is null when the survey has too few points.
        /// </summary>
        TTopoPoint fPointA, fPointB, fPointC;
        /// <summary>
        /// Cached radius in editor units. It starts at 1.0 and is refreshed from the radius editor
        /// on each pause.
        /// </summary>
        double fRadius;
        bool fCloseLine;

        /// <summary>
        /// Leaves parentActivity and doc unset. OnCreateView reads both, so a fragment built this
        /// way needs them supplied before its view is created.
        /// </summary>
        public InversaParamFragment()
            : base()
        {
            fRadius = 1.0;
            fCloseLine = false;
        }

        /// <summary>
        /// Seeds A, B and C from survey points 0, 1 and 2. With two survey points, C stays null.
        /// The `as` cast also gives null for an entry that is not a TTopoPoint.
        /// </summary>
        public InversaParamFragment(COGO_InversaGPS activity)
            : base()
        {
            fRadius = 1.0;
            fCloseLine = false;
            this.parentActivity = activity;
            doc = MainActivity.AppActivity.Document;
            if (doc.Survey.TopoPoints.Count > 0)
                fPointA = doc.Survey.TopoPoints[0] as TTopoPoint;
            if (doc.Survey.TopoPoints.Count > 1)
                fPointB = doc.Survey.TopoPoints[1] as TTopoPoint;
            if (doc.Survey.TopoPoints.Count > 2)
                fPointC = doc.Survey.TopoPoints[2] as TTopoPoint;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// Runs after the base call and reads the controls, so the view must already exist. The
        /// saved values are what RestoreState writes into the new controls the next time
        /// OnCreateView inflates them.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            fPointA = firstPointInput.PointSelected;
            fPointB = secondPointInput.PointSelected;
            fPointC = thirdPointInput.PointSelected;
            fRadius = radiusInput.EditComponent.Value;
            fCloseLine = switchInput.SwitchComponent.Checked;
        }
        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment host adds the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.cogo_inversa_param, container, false);
            panelAFP = view.FindViewById<PanelLabelInput>(Resource.Id.CogoInversaParamPanelAFP);
            comboInput = view.FindViewById<PanelComboInput>(Resource.Id.CogoInversaParamPanelCalcModel);
            // The calculation-model combo is hidden whatever the mode, and ShowHide never shows it
            // again.
            comboInput.Visibility = ViewStates.Gone;
            panelLayout = view.FindViewById<LinearLayout>(Resource.Id.CogoInversaParamPanelPointsName);
            firstPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.CogoInversaParamPanelPointA);
            secondPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.CogoInversaParamPanelPointB);
            thirdPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.CogoInversaParamPanelPointC);
            radiusInput = view.FindViewById<PanelDistanceInput>(Resource.Id.CogoInversaParamPanelRadius);
            switchInput = view.FindViewById<PanelSwitchInput>(Resource.Id.CogoInversaParamPanelCloseLine);
            bottomBar = view.FindViewById<BottomBar>(Resource.Id.CogoInversaParamBottomBar);
            // Captions come from the parent's FieldValues table, keyed by string resource ids.
            firstPointInput.Caption = parentActivity.FieldValues[Resource.String.Survey_Initial_Point];
            secondPointInput.Caption = parentActivity.FieldValues[Resource.String.Survey_Final_Point];
            thirdPointInput.Caption = parentActivity.FieldValues[Resource.String.Survey_Center_Point];
            radiusInput.Caption = parentActivity.FieldValues[Resource.String.Survey_Radius];
            switchInput.Caption = parentActivity.FieldValues[Resource.String.Survey_Close_Line];
            // The radius editor takes its distance units and decimal digits from the document's
            // line store. Values below 0 are checked against MinValue.
            radiusInput.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.edit_text_distance_background));
            radiusInput.EditComponent.DistanceType = doc.LineStore.DistanceUnits2.CalcDistanceType;
            radiusInput.EditComponent.DecDigits = (int)doc.LineStore.Precision.DecDists;
            radiusInput.EditComponent.MinValue = 0;
            radiusInput.EditComponent.CheckMinValue = true;
            // These keyboard handlers hide the parent's CAD view while the keyboard opens and show
            // it again afterwards. They are attached to the radius editor and each point editor.
            radiusInput.EditComponent.OnBeforeShowKeyboard +=
                new EventHandler(EditPanel_OnBeforeShowKeyboard);
            radiusInput.EditComponent.OnAfterShowKeyboard +=
                new EventHandler(EditPanel_OnAfterShowKeyboard);
            bottomBar.OneRow = true;
            bottomBar.AddButton(BottomBarButton.Add, parentActivity.FieldValues[Resource.String.Survey_New_Points]);
            bottomBar.RegisterBarListener(this);
            // Called before the point, radius and switch handlers below are attached, so restoring
            // the values does not reach those handlers. RestoreState refreshes the map once
            // itself.
            RestoreState();
            // Each point input can be measured. After a measurement, the matching
            // OnAfterMeasurePoint handler renames the point.
            firstPointInput.MeasurePoint = true;
            firstPointInput.OnSelectedPoint += new EventHandler(OnSelectedPoint);
            firstPointInput.OnAfterMeasurePoint += new EventHandler(firstPointInput_OnAfterMeasurePoint);
            firstPointInput.EditComponent.OnBeforeShowKeyboard +=
                new EventHandler(EditPanel_OnBeforeShowKeyboard);
            firstPointInput.EditComponent.OnAfterShowKeyboard +=
                new EventHandler(EditPanel_OnAfterShowKeyboard);
            secondPointInput.MeasurePoint = true;
            secondPointInput.OnSelectedPoint += new EventHandler(OnSelectedPoint);
            secondPointInput.OnAfterMeasurePoint += new EventHandler(secondPointInput_OnAfterMeasurePoint);
            secondPointInput.EditComponent.OnBeforeShowKeyboard +=
                new EventHandler(EditPanel_OnBeforeShowKeyboard);
            secondPointInput.EditComponent.OnAfterShowKeyboard +=
                new EventHandler(EditPanel_OnAfterShowKeyboard);
            thirdPointInput.MeasurePoint = true;
            thirdPointInput.OnSelectedPoint += new EventHandler(OnSelectedPoint);
            thirdPointInput.OnAfterMeasurePoint += new EventHandler(thirdPointInput_OnAfterMeasurePoint);
            thirdPointInput.EditComponent.OnBeforeShowKeyboard +=
                new EventHandler(EditPanel_OnBeforeShowKeyboard);
            thirdPointInput.EditComponent.OnAfterShowKeyboard +=
                new EventHandler(EditPanel_OnAfterShowKeyboard);
            // Changes to the radius or the close-line switch only trigger a map redraw. Their
            // values are read back in OnPause and RadiusValue.
            radiusInput.EditComponent.AfterTextChanged +=
                new EventHandler<AfterTextChangedEventArgs>(OnAfterRadiusChanged);
            switchInput.SwitchComponent.OnChangedValue +=
                new EventHandler(OnAfterCloseLineChanged);
            return view;
        }

        /// <summary>
        /// Returns the editor value passed through SurveyConfig.GroundToGrid, not the raw typed
        /// value. Callers that need the entered number must read radiusInput directly.
        /// </summary>
        public double RadiusValue
        {
            get
            {
                return doc.SurveyConfig.GroundToGrid(radiusInput.EditComponent.Value);
            }
        }
        /// <summary>
        /// Only position 0 of the bottom bar is handled, which is the single Add button added in
        /// OnCreateView. Clicks from other toolbars or positions are ignored.
        /// </summary>
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            if ((sender == bottomBar) && (position == 0))
            {
                // Tab codes passed to the CAD activity under FOCUS_EDIT_TEXTS, as an int array.
                int[] codes = new int[] {
                                            (int)MIRITIA.Components.UI.BottomBarButton.MagneticReverse,
                                            (int)MIRITIA.Components.UI.BottomBarButton.Magnetic,
                                            (int)MIRITIA.Components.UI.BottomBarButton.Laser,
                                            (int)MIRITIA.Components.UI.BottomBarButton.ManualReverse,
                                            (int)MIRITIA.Components.UI.BottomBarButton.Manual,
                                            (int)MIRITIA.Components.UI.BottomBarButton.Coordinates,
                                            (int)MIRITIA.Components.UI.BottomBarButton.Cad
                                        };
                Intent intent = new Intent(parentActivity, typeof(XPAD.CAD.XCad4DActivity));
                // TAB_SELECTED is sent as a short, so the receiver must read it with the same
                // type.
                intent.PutExtra("TAB_SELECTED", (short)MIRITIA.Components.UI.BottomBarButton.Cad);
                intent.PutExtra("FOCUS_EDIT_TEXTS", codes);
                // The result comes back to the parent activity under its PointRequestCode, not to
                // this fragment.
                parentActivity.StartActivityForResult(intent, (int)parentActivity.PointRequestCode);
            }

        }

        /// <summary>
        /// Internal so the parent can re-apply the cached values and layout after changing modes.
        /// Writing the point, radius and switch controls here can fire any handlers already
        /// attached to them.
        /// </summary>
        internal void RestoreState()
        {
            if (parentActivity.RifFragment.rgMenuItemIndex == (int)ItemMenu.Radius)
                panelAFP.Caption = parentActivity.FieldValues[Resource.String.Survey_Center_Point];
            else
                panelAFP.Caption = parentActivity.FieldValues[Resource.String.Survey_Area];
            firstPointInput.PointSelected = fPointA;
            secondPointInput.PointSelected = fPointB;
            thirdPointInput.PointSelected = fPointC;
            radiusInput.EditComponent.Value = fRadius;
            switchInput.SwitchComponent.Checked = fCloseLine;
            ShowHide();
            parentActivity.RefreshMapView();
        }

        /// <summary>
        /// Chooses the visible controls by mode. Initial shows point A. Final and Center show A and
        /// B. Radius shows A, B, C, the radius and the switch. Area shows A, B, the radius and the
        /// switch, and hides the bottom bar. For any other index, only the bottom bar changes.
        /// Separator visibility is set only in some branches, so values set by an earlier call
        /// persist. For example, the Area branch leaves the separators as the previous mode left
        /// them.
        /// </summary>
        void ShowHide()
        {
            bottomBar.Visibility = ViewStates.Visible;
            if (parentActivity.RifFragment.rgMenuItemIndex == (int)ItemMenu.Initial)
            {
                firstPointInput.Visibility = ViewStates.Visible;
                firstPointInput.Separator_Visibility = ViewStates.Gone;
                secondPointInput.Visibility = ViewStates.Gone;
                thirdPointInput.Visibility = ViewStates.Gone;
                radiusInput.Visibility = ViewStates.Gone;
                switchInput.Visibility = ViewStates.Gone;
            }
            else if (parentActivity.RifFragment.rgMenuItemIndex == (int)ItemMenu.Final)
            {
                firstPointInput.Visibility = ViewStates.Visible;
                firstPointInput.Separator_Visibility = ViewStates.Gone;
                secondPointInput.Visibility = ViewStates.Visible;
                secondPointInput.Separator_Visibility = ViewStates.Gone;
                thirdPointInput.Visibility = ViewStates.Gone;
                radiusInput.Visibility = ViewStates.Gone;
                switchInput.Visibility = ViewStates.Gone;
            }
            else if (parentActivity.RifFragment.rgMenuItemIndex == (int)ItemMenu.Center)
            {
                firstPointInput.Visibility = ViewStates.Visible;
                secondPointInput.Visibility = ViewStates.Visible;
                secondPointInput.Separator_Visibility = ViewStates.Gone;
                thirdPointInput.Visibility = ViewStates.Gone;
                thirdPointInput.Separator_Visibility = ViewStates.Gone;
                radiusInput.Visibility = ViewStates.Gone;
                switchInput.Visibility = ViewStates.Gone;
            }
            else if (parentActivity.RifFragment.rgMenuItemIndex == (int)ItemMenu.Radius)
            {
                firstPointInput.Visibility = ViewStates.Visible;
                firstPointInput.Separator_Visibility = ViewStates.Gone;
                secondPointInput.Visibility = ViewStates.Visible;
                secondPointInput.Separator_Visibility = ViewStates.Gone;
                thirdPointInput.Visibility = ViewStates.Visible;
                thirdPointInput.Separator_Visibility = ViewStates.Gone;
                radiusInput.Visibility = ViewStates.Visible;
                switchInput.Visibility = ViewStates.Visible;
            }
            else if (parentActivity.RifFragment.rgMenuItemIndex == (int)ItemMenu.Area)
            {
                firstPointInput.Visibility = ViewStates.Visible;
                secondPointInput.Visibility = ViewStates.Visible;
                thirdPointInput.Visibility = ViewStates.Gone;
                radiusInput.Visibility = ViewStates.Visible;
                switchInput.Visibility = ViewStates.Visible;
                bottomBar.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Shared by all three point inputs. Any selection only triggers a redraw of the parent's
        /// map.
        /// </summary>
        void OnSelectedPoint(object sender, System.EventArgs e)
        {
            parentActivity.RefreshMapView();
        }
        /// <summary>
        /// Renames the selected point to the parent's measured point name, uppercased and trimmed,
        /// so " p12 " becomes "P12". SelectPointAfterTextChanged is false only while the text is
        /// written, then set back to true. PointSelected must be non-null at this point.
        /// </summary>
        void firstPointInput_OnAfterMeasurePoint(object sender, EventArgs e)
        {
            firstPointInput.SelectPointAfterTextChanged = false;
            firstPointInput.PointSelected.PointName = parentActivity.MeasureData.PointName.ToUpper().Trim();
            firstPointInput.EditComponent.Text = parentActivity.MeasureData.PointName.ToUpper().Trim();
            firstPointInput.SelectPointAfterTextChanged = true;
        }
        /// <summary>
        /// Same steps as for the first input, applied to the second point input.
        /// </summary>
        void secondPointInput_OnAfterMeasurePoint(object sender, EventArgs e)
        {
            secondPointInput.SelectPointAfterTextChanged = false;
            secondPointInput.PointSelected.PointName = parentActivity.MeasureData.PointName.ToUpper().Trim();
            secondPointInput.EditComponent.Text = parentActivity.MeasureData.PointName.ToUpper().Trim();
            secondPointInput.SelectPointAfterTextChanged = true;
        }
        /// <summary>
        /// Same steps as for the first input, applied to the third point input.
        /// </summary>
        void thirdPointInput_OnAfterMeasurePoint(object sender, EventArgs e)
        {
            thirdPointInput.SelectPointAfterTextChanged = false;
            thirdPointInput.PointSelected.PointName = parentActivity.MeasureData.PointName.ToUpper().Trim();
            thirdPointInput.EditComponent.Text = parentActivity.MeasureData.PointName.ToUpper().Trim();
            thirdPointInput.SelectPointAfterTextChanged = true;
        }
        void OnAfterRadiusChanged(object sender, AfterTextChangedEventArgs e)
        {
            parentActivity.RefreshMapView();
        }
        void OnAfterCloseLineChanged(object sender, System.EventArgs e)
        {
            parentActivity.RefreshMapView();
        }
        /// <summary>
        /// Hides the CAD view while the keyboard is shown. The after-keyboard handler makes it
        /// visible again.
        /// </summary>
        void EditPanel_OnBeforeShowKeyboard(object sender, System.EventArgs e)
        {
            parentActivity.CadView.Visibility = ViewStates.Gone;
        }
        void EditPanel_OnAfterShowKeyboard(object sender, System.EventArgs e)
        {
            parentActivity.CadView.Visibility = ViewStates.Visible;
        }
    }
}
