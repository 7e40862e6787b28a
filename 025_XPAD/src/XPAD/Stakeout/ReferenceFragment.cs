/*
 * Collects the settings for a stakeout reference: one of four types from a combo, up to three topo
 * points, a radius and an inscribed switch. The values survive view rebuilds in private fields.
 * OnPause copies them out of the panels, and OnCreateView finds fresh panels and writes them back
 * through InflateValues. Changes in the panels zoom the host's CAD view, and while a keyboard is
 * coming up that view is hidden. The host reads the choices through the properties at the end, and
 * the bottom bar opens a CAD picker whose result goes back to the host activity.
 */
using System;
using System.Collections;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using D = System;
using H = MIRITIA;
using J = MIRITIA.Components.UI.ToolBar;

namespace XPAD.Stakeout
{
    public class ReferenceFragment: Android.Support.V4.App.Fragment, J.IOnBarListener
    {
        public Android.Views.View view;
        /// <summary>
        /// Set only by Init; OnCreateView tests it for null to learn whether Init still has to run.
        /// </summary>
        SelectStakeoutObject stakeoutActivity;
        H::Components.UI.PanelLabelInput typePanel;
        internal H::Components.UI.PanelComboInput ComboPanel;
        internal XPAD.Survey.PanelTopoPointInput FirstPointPanel;
        internal XPAD.Survey.PanelTopoPointInput SecondPointPanel;
        internal XPAD.Survey.PanelTopoPointInput ThirdPointPanel;
        internal H::Components.UI.PanelDistanceInput DistancePanel;
        internal H::Components.UI.PanelSwitchInput SwitchPanel;
        H::Components.UI.BottomBar bottomBar;

        Surveying.CommandLineInvoker document;
        /// <summary>
        /// Captions for the combo; their order gives positions 0 to 3 that the ItemSelected handler
        /// branches on.
        /// </summary>
        D.Collections.ArrayList types;
        /// <summary>
        /// Starts at 0, so a fresh fragment shows the first type until OnPause stores the user's
        /// choice.
        /// </summary>
        int selectedType;
        XPAD.Survey.TTopoPoint point1, point2, point3;
        /// <summary>
        /// Raw value of the distance edit as typed, stored with no conversion; RadiusValue is the
        /// one that applies the ground-to-grid conversion.
        /// </summary>
        D.Double radius;
        D.Boolean inscribed;

        /// <summary>
        /// Used when the fragment is created without a host, for example when it is recreated; the
        /// points stay empty, and Init waits for OnCreateView, where the host activity is known.
        /// </summary>
        public ReferenceFragment(): base()
        {
            radius = 10;
            inscribed = false;

            this.point1 = null;
            this.point2 = null;
            this.point3 = null;
        }

        /// <summary>
        /// Seeds the three points from the job before any view exists, so the first InflateValues
        /// already shows a choice.
        /// </summary>
        public ReferenceFragment(SelectStakeoutObject activity): base()
        {
            radius = 10;
            inscribed = false;

            // Must come before the loop, because the loop reads the job's point list through
            // document.
            Init(activity);

            // Walks the points in order and fills point1, point2 and point3 with the first three
            // that are neither REFPOINT nor TOPOPOINT. For [TOPOPOINT a, b, REFPOINT c, d, e, f]
            // this gives b, d and e, and f is never visited. If fewer than three qualify, the rest
            // stay null.
            int index = 0;
            while (index < document.Survey.TopoPoints.Count)
            {
                XPAD.Survey.TTopoPoint p = document.Survey.TopoPoints[index] as XPAD.Survey.TTopoPoint;
                if ((p.PointType != XPAD.Survey.TPointType.REFPOINT) && (p.PointType != XPAD.Survey.TPointType.TOPOPOINT))
                {
                    if (point1 == null)
                        point1 = p;
                    else if (point2 == null)
                        point2 = p;
                    else if (point3 == null)
                    {
                        point3 = p;
                        // Stops the scan once all three slots are filled.
                        break;
                    }
                }
                index += 1;
            }
        }

        /// <summary>Takes the stakeout screen, the job and the type captions, from the constructor or, after the
        /// parameterless one, from OnCreateView with the host activity.</summary>
        private void Init(SelectStakeoutObject activity)
        {
            stakeoutActivity = activity;

            document = MainActivity.AppActivity.Document;

            // A new list on each call keeps a second Init from adding the captions twice.
            types = new D::Collections.ArrayList();
            types.Add(stakeoutActivity.Strings[64]);
            types.Add(stakeoutActivity.Strings[65]);
            types.Add(stakeoutActivity.Strings[66]);
            types.Add(stakeoutActivity.Strings[27]);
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

            // Copies the live inputs into fields before the view can be destroyed, so the next
            // OnCreateView can restore them through InflateValues.
            selectedType = ComboPanel.ComboComponent.SelectedItemPosition;
            point1 = FirstPointPanel.PointSelected;
            point2 = SecondPointPanel.PointSelected;
            point3 = ThirdPointPanel.PointSelected;
            // Assumes the distance edit is a DoubleEdit and the switch is a SwitchButtonBase, the
            // same casts used when the values are written back.
            radius = (DistancePanel.EditComponent as H::Components.UI.DoubleEdit).Value;
            inscribed = (SwitchPanel.SwitchComponent as H::Components.UI.SwitchButtonBase).Checked;
        }

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            // After the parameterless constructor, the host comes from the activity this fragment
            // is attached to.
            if (stakeoutActivity == null)
                Init(Activity as SelectStakeoutObject);

            // Not attached to the container here; the fragment manager adds the returned view
            // itself.
            view = inflater.Inflate(Resource.Layout.Stakeout_Refernce_Panel_vert, container, false);

            typePanel = view.FindViewById<H::Components.UI.PanelLabelInput>(Resource.Id.panelType);
            ComboPanel = view.FindViewById<H::Components.UI.PanelComboInput>(Resource.Id.panelRefType);

            FirstPointPanel = view.FindViewById<XPAD.Survey.PanelTopoPointInput>(Resource.Id.panelRef1);
            SecondPointPanel = view.FindViewById<XPAD.Survey.PanelTopoPointInput>(Resource.Id.panelRef2);
            ThirdPointPanel = view.FindViewById<XPAD.Survey.PanelTopoPointInput>(Resource.Id.panelRef3);
            
            DistancePanel = view.FindViewById<H::Components.UI.PanelDistanceInput>(Resource.Id.panelRadius);
            SwitchPanel = view.FindViewById<H::Components.UI.PanelSwitchInput>(Resource.Id.panelInscribed);
            bottomBar = view.FindViewById<H::Components.UI.BottomBar>(Resource.Id.BottomToolBar);

            typePanel.Caption = stakeoutActivity.Strings[67];
            ComboPanel.Caption = stakeoutActivity.Strings[68];
            ComboPanel.CaptionSingleLine = true;

            this.FirstPointPanel.MeasurePoint = true;
            this.FirstPointPanel.Caption = stakeoutActivity.Strings[69];
            this.SecondPointPanel.MeasurePoint = true;
            this.SecondPointPanel.Caption = stakeoutActivity.Strings[70];
            this.ThirdPointPanel.MeasurePoint = true;
            this.ThirdPointPanel.Caption = stakeoutActivity.Strings[71];

            DistancePanel.Caption = stakeoutActivity.Strings[72];
            SwitchPanel.Caption = stakeoutActivity.Strings[73];

            // Each branch makes the bottom bar and all five input panels visible. The branches
            // differ only in separators: position 0 shows the second panel's separator, positions
            // 1 and 2 show the second and third, and position 3 sets none. A position above 3 only
            // shows the bar and zooms.
            ComboPanel.ComboComponent.ItemSelected += delegate (object sender, AdapterView.ItemSelectedEventArgs e) {
                bottomBar.Visibility = ViewStates.Visible;
                if (e.Position == 0)
                {
                    FirstPointPanel.Visibility = ViewStates.Visible;
                    SecondPointPanel.Visibility = ViewStates.Visible;
                    SecondPointPanel.Separator_Visibility = ViewStates.Visible;
                    ThirdPointPanel.Visibility = ViewStates.Visible;
                    DistancePanel.Visibility = ViewStates.Visible;
                    SwitchPanel.Visibility = ViewStates.Visible;
                }
                else if (e.Position == 1)
                {
                    FirstPointPanel.Visibility = ViewStates.Visible;
                    SecondPointPanel.Visibility = ViewStates.Visible;
                    SecondPointPanel.Separator_Visibility = ViewStates.Visible;
                    ThirdPointPanel.Visibility = ViewStates.Visible;
                    ThirdPointPanel.Separator_Visibility = ViewStates.Visible;
                    DistancePanel.Visibility = ViewStates.Visible;
                    SwitchPanel.Visibility = ViewStates.Visible;
                }
                else if (e.Position == 2)
                {
                    FirstPointPanel.Visibility = ViewStates.Visible;
                    SecondPointPanel.Separator_Visibility = ViewStates.Visible;
                    SecondPointPanel.Visibility = ViewStates.Visible;
                    ThirdPointPanel.Separator_Visibility = ViewStates.Visible;
                    ThirdPointPanel.Visibility = ViewStates.Visible;
                    DistancePanel.Visibility = ViewStates.Visible;
                    SwitchPanel.Visibility = ViewStates.Visible;
                }
                else if (e.Position == 3)
                {
                    FirstPointPanel.Visibility = ViewStates.Visible;
                    SecondPointPanel.Visibility = ViewStates.Visible;
                    ThirdPointPanel.Visibility = ViewStates.Visible;
                    DistancePanel.Visibility = ViewStates.Visible;
                    SwitchPanel.Visibility = ViewStates.Visible;
                    bottomBar.Visibility = ViewStates.Visible;
                }
                // Zooms the CAD view to fit after any type change.
                stakeoutActivity.CadView.ZoomAll(true);
            };

            // The radius edit takes its units and decimal places from the job's line store. Values
            // below 0.01 are checked against the minimum.
            DistancePanel.SetEditWidthFromDrawable(Resources.GetDrawable(Resource.Drawable.panelinput_edit_bg_white));
            DistancePanel.EditComponent.DistanceType = document.LineStore.DistanceUnits2.DistanceType;
            (DistancePanel.EditComponent as H::Components.UI.DoubleEdit).DecDigits = (int)document.LineStore.Precision.Distance;
            (DistancePanel.EditComponent as H::Components.UI.DoubleEdit).MinValue = 0.01;
            (DistancePanel.EditComponent as H::Components.UI.DoubleEdit).CheckMinValue = true;
            (DistancePanel.EditComponent as H::Components.UI.TextEdit).OnBeforeShowKeyboard += delegate (object o, EventArgs ea) {
                // Hides the CAD view before the keyboard appears and shows it again afterwards;
                // each point edit below uses the same pair of handlers.
                stakeoutActivity.CadView.Visibility = ViewStates.Gone;
            };
            (DistancePanel.EditComponent as H::Components.UI.TextEdit).OnAfterShowKeyboard += delegate (object o, EventArgs ea) {
                stakeoutActivity.CadView.Visibility = ViewStates.Visible;
            };


            // Bottom Bar
            this.bottomBar.OneRow = true;
            // The only button, so it is position 0 in OnBarItemClicked.
            this.bottomBar.AddButton(H::Components.UI.BottomBarButton.Location, stakeoutActivity.Strings[295]);
            this.bottomBar.RegisterBarListener(this);

            // Runs after the combo handler is attached, so the saved selection is set on a spinner
            // that already has its listener.
            InflateValues();


            // Picking a point in any of the three panels zooms the CAD view to fit.
            this.FirstPointPanel.OnSelectedPoint += delegate (object sender, EventArgs e) {
                stakeoutActivity.CadView.ZoomAll(true);
            };
            (this.FirstPointPanel.EditComponent as H::Components.UI.TextEdit).OnBeforeShowKeyboard += delegate (object o, EventArgs ea) {
                stakeoutActivity.CadView.Visibility = ViewStates.Gone;
            };
            (this.FirstPointPanel.EditComponent as H::Components.UI.TextEdit).OnAfterShowKeyboard += delegate (object o, EventArgs ea) {
                stakeoutActivity.CadView.Visibility = ViewStates.Visible;
            };

            this.SecondPointPanel.OnSelectedPoint += delegate (object sender, EventArgs e) {
                stakeoutActivity.CadView.ZoomAll(true);
            };
            (this.SecondPointPanel.EditComponent as H::Components.UI.TextEdit).OnBeforeShowKeyboard += delegate (object o, EventArgs ea) {
                stakeoutActivity.CadView.Visibility = ViewStates.Gone;
            };
            (this.SecondPointPanel.EditComponent as H::Components.UI.TextEdit).OnAfterShowKeyboard += delegate (object o, EventArgs ea) {
                stakeoutActivity.CadView.Visibility = ViewStates.Visible;
            };

            this.ThirdPointPanel.OnSelectedPoint += delegate (object sender, EventArgs e) {
                stakeoutActivity.CadView.ZoomAll(true);
            };
            (this.ThirdPointPanel.EditComponent as H::Components.UI.TextEdit).OnBeforeShowKeyboard += delegate (object o, EventArgs ea) {
                stakeoutActivity.CadView.Visibility = ViewStates.Gone;
            };
            (this.ThirdPointPanel.EditComponent as H::Components.UI.TextEdit).OnAfterShowKeyboard += delegate (object o, EventArgs ea) {
                stakeoutActivity.CadView.Visibility = ViewStates.Visible;
            };

            (this.DistancePanel.EditComponent as TextView).AfterTextChanged += delegate (object sender, AfterTextChangedEventArgs e) {
                stakeoutActivity.CadView.ZoomAll(true);
            };
            (this.SwitchPanel.SwitchComponent as H::Components.UI.SwitchButtonBase).OnChangedValue += delegate (object sender, EventArgs e) {
                stakeoutActivity.CadView.ZoomAll(true);
            };

            return view;
        }

        /// <summary>
        /// Only position 0 of this fragment's own bottom bar does anything. It opens the CAD
        /// activity with a Type extra and an empty Layers array. Because it starts through the
        /// host, the result, tagged with RequestSelectObject, arrives at the host activity and not
        /// at this fragment.
        /// </summary>
        public void OnBarItemClicked(H::Components.UI.ToolBar sender, int position)
        {
            if (sender == bottomBar)
            {
                if (position == 0)
                {
                    var layers = new Int32[0];
                    Intent newActivity = new Intent(stakeoutActivity, typeof(XPAD.CAD.XCad4DActivity)).PutExtra("Type", (short)23)
                                                                                            .PutExtra("Layers", layers);
                    stakeoutActivity.StartActivityForResult(newActivity, (int)stakeoutActivity.RequestSelectObject);
                }
            }
        }

        /// <summary>
        /// Lets the host drop focus from every input. It needs a created view, because the panel
        /// fields are set only in OnCreateView.
        /// </summary>
        internal void ClearInputFocus()
        {
            this.ComboPanel.ComboComponent.ClearFocus();
            this.FirstPointPanel.EditComponent.ClearFocus();
            this.SecondPointPanel.EditComponent.ClearFocus();
            this.ThirdPointPanel.EditComponent.ClearFocus();
            (this.DistancePanel.EditComponent as H::Components.UI.TextEdit).ClearFocus();
        }

        /// <summary>
        /// Writes the saved fields into the panels just found by OnCreateView; the opposite of the
        /// copy made in OnPause.
        /// </summary>
        void InflateValues()
        {
            ComboPanel.ComboComponent.SetSpinner(ComboPanel.Caption, types, selectedType);

            FirstPointPanel.PointSelected = point1;
            SecondPointPanel.PointSelected = point2;
            ThirdPointPanel.PointSelected = point3;
            (DistancePanel.EditComponent as H::Components.UI.DoubleEdit).Value = radius;
            (SwitchPanel.SwitchComponent as H::Components.UI.SwitchButtonBase).Checked = inscribed;
        }
        
        #region Properties
        /// <summary>
        /// Reads the live edit and not the saved field, converting the ground distance to grid
        /// through the job's survey settings. Needs the view to exist.
        /// </summary>
        public D.Double RadiusValue
        {
            get
            {
                return document.SurveyConfig.GroundToGrid((DistancePanel.EditComponent as H::Components.UI.DoubleEdit).Value);
            }
        }

        /// <summary>
        /// The spinner position narrowed to Int16, in the range 0 to 3 for the four captions.
        /// </summary>
        internal D::Int16 SelectedComboIndex
        {
            get
            {
                return (D::Int16)ComboPanel.ComboComponent.SelectedItemPosition;
            }
        }

        /// <summary>
        /// Like the other two point properties, this reads the panel directly, so it shows the
        /// current pick even before OnPause has saved it.
        /// </summary>
        internal XPAD.Survey.TTopoPoint FirstSelectedPoint
        {
            get
            {
                return FirstPointPanel.PointSelected;
            }
        }

        internal XPAD.Survey.TTopoPoint SecondSelectedPoint
        {
            get
            {
                return SecondPointPanel.PointSelected;
            }
        }

        internal XPAD.Survey.TTopoPoint ThirdSelectedPoint
        {
            get
            {
                return ThirdPointPanel.PointSelected;
            }
        }
        #endregion
    }
}
