/*
 * An Android fragment that collects the inputs for one definition of an intersection: a method
 * picked from four entries, two survey points, a distance, an azimuth and a left/right offset.
 * Captions come from the owning COGO_Intersezione activity's Strings array, and every change of
 * method, point, edit text or side asks that activity to recompute through
 * CalcolaSoluzioneAlternativaSempliceSpeciale. Values are kept in private fields while the view is
 * not live. RefreshControls copies those fields into the controls, and OnPause copies the controls
 * back into the fields, so the inputs survive the view being rebuilt. The firstParam flag picks
 * the default points and the caption set, and shows or hides the "calcolo da" panel.
 */
using System;
using Android.OS;
using Android.Views;
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Widget;
using System.Collections;

using MIRITIA.Components.UI;


using XPAD.Survey;
using Surveying;

namespace XPAD.Cogo
{
    public class IntersezioneParamFragment : Android.Support.V4.App.Fragment
    {
        public Android.Views.View view;
        COGO_Intersezione activity;
        CommandLineInvoker document;
        PanelLabelInput panelCalcoloDa;
        internal PanelComboInput comboInput;
        // COGO_Intersezione and the result page read the method combo as PointsSource.
        internal PanelComboInput PointsSource { get { return comboInput; } }
        internal PanelTopoPointInput firstPointInput;
        internal PanelTopoPointInput secondPointInput;
        PanelDistanceInput panelDistanza;
        internal PanelAzimuthInput azimuthInput;
        internal PanelLeftRightDirectionInput directionInput;

        /// <summary>
        /// Four method labels taken from Strings[0..3]; their positions 0 to 3 match the branches
        /// in PanelMetodo_selected.
        /// </summary>
        ArrayList methodList;

        /// <summary>
        /// The parameterless constructor assigns nothing, so activity, document and methodList are
        /// set only by the two-argument constructor, and OnCreateView reads them.
        /// </summary>
        private bool firstParam = true;

        /// <summary>
        /// Spinner position of the chosen method, cached across pauses and pushed back by
        /// RefreshControls and SetSelectedIndex.
        /// </summary>
        private int method_value;
        private TTopoPoint point1Value = null;
        private TTopoPoint point2Value = null;
        /// <summary>
        /// Raw values as typed in the controls. DistanceValue and OffsetValue apply GroundToGrid
        /// only when they are read from the live controls, not to these cached values.
        /// </summary>
        private double distance_param_value = 0.0;
        private double azimuth_value = 0.0;
        private double offset_value = 0.0;
        /// <summary>
        /// True means the offset is on the right, mirroring LeftRightButton.RightDirection.
        /// </summary>
        private bool offset_right = true;

        public IntersezioneParamFragment() : base()
        {
        }

        public IntersezioneParamFragment(COGO_Intersezione activity, bool firstParam) : base()
        {
            this.activity = activity;
            document = MainActivity.AppActivity.Document;

            this.firstParam = firstParam;

            methodList = new ArrayList();
            methodList.Add(activity.Strings[0]);
            methodList.Add(activity.Strings[1]);
            methodList.Add(activity.Strings[2]);
            methodList.Add(activity.Strings[3]);

            // The first fragment defaults to survey points 0 and 1, and the second to 1 and 0, so
            // both definitions start from the same pair in reverse order. With fewer points, a
            // slot stays null. For example, with one point the first fragment gets point1 = point
            // 0 and point2 = null, while the second gets point1 = null and point2 = point 0. The
            // "as" cast also yields null for an entry that is not a TTopoPoint.
            if (firstParam)
            {
                if (document.Survey.TopoPoints.Count > 0)
                    point1Value = document.Survey.TopoPoints[0] as TTopoPoint;

                if (document.Survey.TopoPoints.Count > 1)
                    point2Value = document.Survey.TopoPoints[1] as TTopoPoint;
            }
            else
            {
                if (document.Survey.TopoPoints.Count > 1)
                    point1Value = document.Survey.TopoPoints[1] as TTopoPoint;

                if (document.Survey.TopoPoints.Count > 0)
                    point2Value = document.Survey.TopoPoints[0] as TTopoPoint;

            }
            
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();

            // Text listeners are attached only while resumed. RefreshControls writes values during
            // OnCreateView, before resume, and those writes do not reach these handlers.
            panelDistanza.EditComponent.AfterTextChanged += F_AfterTextChanged;
            azimuthInput.EditComponent.AfterTextChanged += F_AfterTextChanged;
            directionInput.EditComponent.AfterTextChanged += F_AfterTextChanged;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Detaching here balances the attach in OnResume. Without it, each resume would add
            // another handler and every edit would recompute once per pass.
            panelDistanza.EditComponent.AfterTextChanged -= F_AfterTextChanged;
            azimuthInput.EditComponent.AfterTextChanged -= F_AfterTextChanged;
            directionInput.EditComponent.AfterTextChanged -= F_AfterTextChanged;

            // Snapshot of the live controls, so the next OnCreateView, through RefreshControls,
            // shows what the user left.
            method_value = comboInput.ComboComponent.SelectedItemPosition;
            point1Value = firstPointInput.PointSelected;
            point2Value = secondPointInput.PointSelected;
            distance_param_value = panelDistanza.EditComponent.Value;
            azimuth_value = azimuthInput.EditComponent.Value;
            offset_value = directionInput.EditComponent.Value;
            offset_right = directionInput.LeftRightButton.RightDirection;

        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment's container attaches the returned view
            // itself.
            view = inflater.Inflate(Resource.Layout.cogo_intersezione_param, container, false);

            panelCalcoloDa = view.FindViewById<PanelLabelInput>(Resource.Id.IntersezioneParam_panelCalcoloDa);
            comboInput = view.FindViewById<PanelComboInput>(Resource.Id.IntersezioneParam_panelMetodo);
            firstPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.IntersezioneParam_panelPunto1);
            secondPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.IntersezioneParam_panelPunto2);
            panelDistanza = view.FindViewById<PanelDistanceInput>(Resource.Id.IntersezioneParam_panelDistanza);
            azimuthInput = view.FindViewById<PanelAzimuthInput>(Resource.Id.IntersezioneParam_panelAzimut);
            directionInput = view.FindViewById<PanelLeftRightDirectionInput>(Resource.Id.IntersezioneParam_panelOffset);

            comboInput.Caption = activity.Strings[4];
            comboInput.CaptionSingleLine = true;
            comboInput.ComboComponent.ItemSelected += PanelMetodo_selected;

            // The "calcolo da" panel is shown only for the first definition, though
            // PanelMetodo_selected still sets its caption for the second.
            if (firstParam)
                panelCalcoloDa.Visibility = ViewStates.Visible;
            else
                panelCalcoloDa.Visibility = ViewStates.Gone;

            directionInput.Caption = activity.Strings[5];

            azimuthInput.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.azimuth));

            directionInput.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.offset));

            // The distance uses the unit and precision settings of the document and rejects values
            // below 0.
            panelDistanza.EditComponent.DistanceType = document.LineStore.Units.UseGridToleranceForDistances;
            panelDistanza.EditComponent.DecDigits = (int)document.LineStore.Precision.DecimalsForDistances;
            panelDistanza.EditComponent.MinValue = 0;
            panelDistanza.EditComponent.CheckMinValue = true;
            panelDistanza.EditComponent.Value = 0;

            azimuthInput.EditComponent.AngleType = document.LineStore.Units.AngleType;
            azimuthInput.EditComponent.AngleDirection = document.LineStore.Units.AngleDirection;
            azimuthInput.EditComponent.DecDigits = (int)document.LineStore.Precision.DecimalsForBearings;
            azimuthInput.EditComponent.Value = 0;

            // Overwrites the zeros just set with the cached fields. These are still 0.0 on the
            // first creation, or the OnPause snapshot after a rebuild.
            RefreshControls();

            firstPointInput.MeasurePoint = true;
            firstPointInput.OnSelectedPoint += selected;

            secondPointInput.MeasurePoint = true;
            secondPointInput.OnSelectedPoint += selected;

            directionInput.LeftRightButton.OnChangedValue += RightLeft_OnChanged;

            // Each editor hides the activity's bottom bar before its keyboard shows, and makes the
            // bar visible again on OnAfterShowKeyboard.
            firstPointInput.EditComponent.OnBeforeShowKeyboard += HideBottomBar;
            firstPointInput.EditComponent.OnAfterShowKeyboard += ShowBottomBar;
            secondPointInput.EditComponent.OnBeforeShowKeyboard += HideBottomBar;
            secondPointInput.EditComponent.OnAfterShowKeyboard += ShowBottomBar;
            panelDistanza.EditComponent.OnBeforeShowKeyboard += HideBottomBar;
            panelDistanza.EditComponent.OnAfterShowKeyboard += ShowBottomBar;
            azimuthInput.EditComponent.OnBeforeShowKeyboard += HideBottomBar;
            azimuthInput.EditComponent.OnAfterShowKeyboard += ShowBottomBar;
            directionInput.EditComponent.OnBeforeShowKeyboard += HideBottomBar;
            directionInput.EditComponent.OnAfterShowKeyboard += ShowBottomBar;

            return view;
        }

        /// <summary>
        /// When resumed, the controls already hold the current values, so only the spinner is
        /// reset. Otherwise all cached fields are pushed, which needs OnCreateView to have run,
        /// because RefreshControls dereferences the panels.
        /// </summary>
        internal void SetSelectedIndex(int i)
        {
            method_value = i;
            if (IsResumed)
                comboInput.ComboComponent.SetSpinner(comboInput.Caption, methodList, method_value);
            else
                RefreshControls();
        }

        /// <summary>
        /// Copies every cached field into its control. This works only after OnCreateView has
        /// assigned the panels.
        /// </summary>
        internal void RefreshControls()
        {
            comboInput.ComboComponent.SetSpinner(comboInput.Caption, methodList, method_value);

            firstPointInput.PointSelected = point1Value;
            secondPointInput.PointSelected = point2Value;
            panelDistanza.EditComponent.Value = distance_param_value;
            azimuthInput.EditComponent.Value = azimuth_value;
            directionInput.EditComponent.Value = offset_value;
            directionInput.LeftRightButton.RightDirection = offset_right;
        }

        /// <summary>
        /// Sets the captions for the chosen method and the firstParam side, using Strings indices 6
        /// to 27. Every branch leaves all four input panels visible. Captions a branch does not set
        /// keep their earlier text. For example, azimuthInput.Caption is set only for position 1 on
        /// the second side and for position 2, and secondPointInput.Caption only for position 3.
        /// </summary>
        private void PanelMetodo_selected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position == 0)
            {
                if (firstParam)
                {
                    panelCalcoloDa.Caption = activity.Strings[6];
                    firstPointInput.Caption = activity.Strings[7];
                    panelDistanza.Caption = activity.Strings[8];
                }
                else
                {
                    panelCalcoloDa.Caption = activity.Strings[9];
                    firstPointInput.Caption = activity.Strings[10];
                    panelDistanza.Caption = activity.Strings[11];
                }

                panelDistanza.Visibility = ViewStates.Visible;
                secondPointInput.Visibility = ViewStates.Visible;
                azimuthInput.Visibility = ViewStates.Visible;
                directionInput.Visibility = ViewStates.Visible;
            }
            else if (e.Position == 1)
            {
                if (firstParam)
                {
                    panelCalcoloDa.Caption = activity.Strings[12];
                    firstPointInput.Caption = activity.Strings[13];
                    panelDistanza.Caption = activity.Strings[14];
                    panelDistanza.Visibility = ViewStates.Visible;
                    secondPointInput.Visibility = ViewStates.Visible;
                    azimuthInput.Visibility = ViewStates.Visible;
                    directionInput.Visibility = ViewStates.Visible;
                }
                else
                {
                    panelCalcoloDa.Caption = activity.Strings[15];
                    firstPointInput.Caption = activity.Strings[16];
                    azimuthInput.Caption = activity.Strings[17];
                    azimuthInput.Visibility = ViewStates.Visible;
                    directionInput.Visibility = ViewStates.Visible;
                    panelDistanza.Visibility = ViewStates.Visible;
                    secondPointInput.Visibility = ViewStates.Visible;
                }
            }          
            else if (e.Position == 2)
            {
                if (firstParam)
                {
                    panelCalcoloDa.Caption = activity.Strings[18];
                    firstPointInput.Caption = activity.Strings[19];
                    azimuthInput.Caption = activity.Strings[20];
                    azimuthInput.Visibility = ViewStates.Visible;
                    directionInput.Visibility = ViewStates.Visible;
                    panelDistanza.Visibility = ViewStates.Visible;
                    secondPointInput.Visibility = ViewStates.Visible;
                }
                else
                {
                    panelCalcoloDa.Caption = activity.Strings[21];
                    firstPointInput.Caption = activity.Strings[22];
                    azimuthInput.Caption = activity.Strings[23];
                    azimuthInput.Visibility = ViewStates.Visible;
                    directionInput.Visibility = ViewStates.Visible;
                    panelDistanza.Visibility = ViewStates.Visible;
                    secondPointInput.Visibility = ViewStates.Visible;
                }
            }
            else if (e.Position == 3)
            {
                if (firstParam)
                {
                    panelCalcoloDa.Caption = activity.Strings[24];
                }
                else
                {
                    panelCalcoloDa.Caption = activity.Strings[25];
                }
                // Both sides share the point captions for method 3. Only the "calcolo da" caption
                // differs.
                firstPointInput.Caption = activity.Strings[26];
                secondPointInput.Caption = activity.Strings[27];
                secondPointInput.Visibility = ViewStates.Visible;
                directionInput.Visibility = ViewStates.Visible;
                panelDistanza.Visibility = ViewStates.Visible;
                azimuthInput.Visibility = ViewStates.Visible;
            }


            // Runs for any position, including one outside 0 to 3 that changed no captions.
            activity.CalcolaSoluzioneAlternativaSempliceSpeciale();
        }

        /// <summary>
        /// Raised by either point input through OnSelectedPoint. Any new point triggers a
        /// recompute.
        /// </summary>
        void selected(object sender, EventArgs e)
        {
            activity.CalcolaSoluzioneAlternativaSempliceSpeciale();
        }

        /// <summary>
        /// Shared by the distance, azimuth and offset editors, but only while they are subscribed
        /// between OnResume and OnPause.
        /// </summary>
        void F_AfterTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            activity.CalcolaSoluzioneAlternativaSempliceSpeciale();
        }

        /// <summary>
        /// Switching the offset side changes the result without any text edit, so it recomputes on
        /// its own.
        /// </summary>
        void RightLeft_OnChanged(object sender, EventArgs e)
        {
            activity.CalcolaSoluzioneAlternativaSempliceSpeciale();
        }

        void HideBottomBar(object sender, EventArgs e)
        {
            activity.vBottom.Visibility = ViewStates.Gone;
        }

        void ShowBottomBar(object sender, EventArgs e)
        {
            activity.vBottom.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Reads the live distance editor and converts it from ground to grid through SurveyConfig,
        /// so the view must exist. The cached distance_param_value stays unconverted.
        /// </summary>
        public double DistanceValue
        {
            get
            {
                return document.SurveyConfig.GroundToGrid(panelDistanza.EditComponent.Value);
            }
        }

        /// <summary>
        /// Converts only the entered offset magnitude. The side is read separately from
        /// LeftRightButton.RightDirection, not from the sign of this value.
        /// </summary>
        public double OffsetValue
        {
            get
            {
                return document.SurveyConfig.GroundToGrid(directionInput.EditComponent.Value);
            }
        }
    }
}
