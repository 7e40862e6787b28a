/*
 * Splits an area during a COGO subdivision. The user picks a mode in a spinner, then enters either
 * a part area or a ratio, and the other value is derived from the total area supplied by the host
 * COGO_SubDivision activity. OnCreateView looks up and wires the panels, and it must run before
 * RecalculatePart or RestoreInputs, since both use the panel fields it sets. The fields
 * selectedItem, partArea and plotArea carry the inputs across a pause: OnPause reads them from the
 * panels, and RestoreInputs writes them back. After each edit or mode change, the host rebuilds
 * the subdivision lines, and the host's CAD view visibility is switched around the on-screen
 * keyboard.
 */
using System;
using Android.OS;
using Android.Widget;
using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using Android.Views;
using Android.Support.V4.App;
using Android.App;
using XPAD.Cogo;
using System.Collections;
using Surveying;

namespace XPAD.Cogo
{
    
        public class SubDivisionAreaFragment : Android.Support.V4.App.Fragment
        {

            public View view;
            COGO_SubDivision Activity;
            CommandLineInvoker mainActivity;

            private PanelLabelInput LayerInput;
            internal PanelComboInput modeCombo;
            internal PanelAreaInput totalAreaInput;
            internal PanelAreaInput partAreaInput;
            internal PanelDoubleInput ratioInput;

            /// <summary>
            /// Spinner items for the two modes, read from the host's string table in Init; the
            /// selected position decides which of the part-area and ratio inputs is editable.
            /// </summary>
            ArrayList vetor_unit;
            int selectedItem;
            /// <summary>
            /// plotArea holds the ratio input's value, not an area: OnPause, RecalculatePart and
            /// OnCreateView all pair it with ratioInput.
            /// </summary>
            double plotArea;
            double partArea;


            /// <summary>
            /// Parameterless constructor for the framework. It leaves Activity, mainActivity and
            /// vetor_unit unset until OnCreateView takes them from the host activity.
            /// </summary>
            public SubDivisionAreaFragment()
            {
            }

            /// <summary>
            /// Used when the host creates the fragment directly; Init runs here, so Activity is set
            /// and OnCreateView skips its own Init and registration.
            /// </summary>
            public SubDivisionAreaFragment(COGO_SubDivision activity)
            {
                Init(activity);
            }

            /// <summary>
            /// Binds the host and the document and sets the default spinner items, mode and ratio
            /// from resources. Either constructor path must reach it before OnCreateView reads
            /// Activity.Strings or mainActivity.
            /// </summary>
            void Init(COGO_SubDivision activity)
            {
                this.Activity = activity;
                this.mainActivity = MainActivity.AppActivity.Document;

                vetor_unit = new System.Collections.ArrayList();
                 vetor_unit.Add(Activity.Strings[ResourceIds.GetInt(248837)]);
                 vetor_unit.Add(Activity.Strings[ResourceIds.GetInt(248841)]);
                 selectedItem = ResourceIds.GetInt(248845);
                 plotArea = ResourceIds.GetDouble(248849);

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

                // Saves the current mode, part area and ratio so that a later OnCreateView,
                // through RestoreInputs, shows them instead of the defaults from Init.
                selectedItem = modeCombo.ComboComponent.SelectedItemPosition;
                partArea = ((DoubleEdit)partAreaInput.EditComponent).Value;
                plotArea = ratioInput.EditComponent.Value;
            }

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
            {
                // Activity is null only after the parameterless constructor; the host is then
                // taken from base.Activity and told that this instance is its area fragment.
                if (Activity == null)
                {
                    Init(base.Activity as COGO_SubDivision);
                    Activity.AreaFragment = this;
                }
                view = inflater.Inflate(ResourceIds.GetInt(248681), container, ResourceIds.GetInt(248685) != 0);

                LayerInput = (PanelLabelInput)view.FindViewById(ResourceIds.GetInt(248689));

                modeCombo = (PanelComboInput)view.FindViewById(ResourceIds.GetInt(248693));
                totalAreaInput = (PanelAreaInput)view.FindViewById(ResourceIds.GetInt(248697));
                partAreaInput = (PanelAreaInput)view.FindViewById(ResourceIds.GetInt(248701));
                ratioInput = (PanelDoubleInput)view.FindViewById(ResourceIds.GetInt(248705));

                LayerInput.Caption = Activity.Strings[ResourceIds.GetInt(248709)];

                modeCombo.Caption = Activity.Strings[ResourceIds.GetInt(248713)];
                modeCombo.CaptionSingleLine = (ResourceIds.GetInt(248717) != 0);
                // A mode change enables one input and rebuilds the lines; see
                // p3SelectedhNameSpinner_Click.
                modeCombo.ComboComponent.ItemSelected += new System.EventHandler<AdapterView.ItemSelectedEventArgs>(p3SelectedhNameSpinner_Click);

                totalAreaInput.Caption = Activity.Strings[ResourceIds.GetInt(248721)];
                partAreaInput.Caption = Activity.Strings[ResourceIds.GetInt(248725)];
                ratioInput.Caption = Activity.Strings[ResourceIds.GetInt(248729)];

                totalAreaInput.EditComponent.DistanceType = mainActivity.LineStore.DistanceUnits2.DistanceType;

                totalAreaInput.EditComponent.DecDigits = (int)mainActivity.LineStore.Precision.AreaDecimalDigits;
                totalAreaInput.EditComponent.Value = Activity.CalculatedArea;
                // The total comes from the host's CalculatedArea, and its enabled state comes from
                // a resource flag.
                totalAreaInput.EditComponent.Enabled = (ResourceIds.GetInt(248733) != 0);

                partAreaInput.EditComponent.DecDigits = (int)mainActivity.LineStore.Precision.AreaDecimalDigits;
                partAreaInput.EditComponent.DistanceType = mainActivity.LineStore.DistanceUnits2.DistanceType;
                partAreaInput.EditComponent.MinValue = ResourceIds.GetDouble(248737);
                // The part area's upper limit follows the total, and it is enforced only if the
                // max-check flag below is set.
                partAreaInput.EditComponent.MaxValue = totalAreaInput.EditComponent.Value;
                partAreaInput.EditComponent.CheckMinValue = (ResourceIds.GetInt(248745) != 0);
                partAreaInput.EditComponent.CheckMaxValue = (ResourceIds.GetInt(248749) != 0);

                ratioInput.EditComponent.MinValue = ResourceIds.GetDouble(248753);
                ratioInput.EditComponent.MaxValue = ResourceIds.GetDouble(248761);
                ratioInput.EditComponent.CheckMinValue = (ResourceIds.GetInt(248769) != 0);
                ratioInput.EditComponent.CheckMaxValue = (ResourceIds.GetInt(248773) != 0);
                
                ratioInput.EditComponent.DecDigits = ResourceIds.GetInt(248777);
                ratioInput.EditComponent.Value = plotArea;
                
                
                // Derives partArea from the total and the ratio (restored from plotArea) before
                // RestoreInputs runs, so a part area saved by OnPause is replaced by this value;
                // for example, a total of 500 and a ratio of 20 give 10000 divided by the resource
                // divisor.
                partArea = ((DoubleEdit)totalAreaInput.EditComponent).Value * (double)ratioInput.EditComponent.Value / ResourceIds.GetDouble(248781);

                RestoreInputs();

                // Before the keyboard shows, the CAD view's visibility changes; after it shows,
                // the other input is derived from the edited one, the lines are rebuilt and the
                // view's visibility is set again.
                partAreaInput.EditComponent.OnBeforeShowKeyboard += new System.EventHandler(subdividedAreaInput_OnBeforeShowKeyboard);
                partAreaInput.EditComponent.OnAfterShowKeyboard  += new System.EventHandler(subdividedAreaInput_OnAfterShowKeyboard);

                ratioInput.EditComponent.OnBeforeShowKeyboard += new System.EventHandler(remainAreaInput_OnBeforeShowKeyboard);
                ratioInput.EditComponent.OnAfterShowKeyboard += new System.EventHandler(remainAreaInput_OnAfterShowKeyboard);
                return view;
            }

            /// <summary>
            /// Refreshes the total from the host, derives the part area from that total and the
            /// current ratio, then copies both into the saved fields so a pause keeps them.
            /// </summary>
            internal void RecalculatePart(double ev)
            {

                totalAreaInput.EditComponent.Value = Activity.CalculatedArea;


                // The limit is moved to the new total before the new part value is assigned.
                partAreaInput.EditComponent.MaxValue = totalAreaInput.EditComponent.Value;

                partAreaInput.EditComponent.Value = (double)((DoubleEdit)totalAreaInput.EditComponent).Value * ratioInput.EditComponent.Value / ResourceIds.GetDouble(248789);
                
                partArea = ((DoubleEdit)partAreaInput.EditComponent).Value;
                plotArea = ratioInput.EditComponent.Value;
            }

            /// <summary>
            /// Pushes the host's total and the saved fields into the panels and refills the spinner
            /// at selectedItem; it needs the panels found by OnCreateView.
            /// </summary>
            internal void RestoreInputs()
            {

                totalAreaInput.EditComponent.Value = Activity.CalculatedArea;
                partAreaInput.EditComponent.Value = partArea;
                ratioInput.EditComponent.Value = plotArea;
                modeCombo.ComboComponent.SetSpinner(modeCombo.Caption, vetor_unit, selectedItem);

            }

            /// <summary>
            /// Each input is enabled when the position equals its own resource index. Focus goes to
            /// the part area for position 0 and to the ratio for any other position, and then the
            /// lines are rebuilt.
            /// </summary>
            void p3SelectedhNameSpinner_Click(Object sender, AdapterView.ItemSelectedEventArgs e)
            {
                partAreaInput.EditComponent.Enabled = (e.Position == ResourceIds.GetInt(248797));
                ratioInput.EditComponent.Enabled = (e.Position == ResourceIds.GetInt(248801));
                if (e.Position == 0)
                {
                    ((TextEdit)partAreaInput.EditComponent).RequestFocus();
                }
                else
                {
                    ((TextEdit)ratioInput.EditComponent).RequestFocus();
                }
                Activity.BuildSubdivisionLines();
            }

            void subdividedAreaInput_OnBeforeShowKeyboard(object sender, System.EventArgs e)
            {
                // Sets the CAD view to a resource-given visibility state while the part area is
                // being typed.
                Activity.CadView.Visibility = (ViewStates)ResourceIds.GetInt(248805);
            }
            void subdividedAreaInput_OnAfterShowKeyboard(object sender, System.EventArgs e)
            {
                // This is the inverse of the ratio formula: a part of 100 out of a total of 500
                // gives 0.2 times the resource multiplier. With a zero total, the double division
                // yields infinity or NaN.
                ratioInput.EditComponent.Value = (double)((DoubleEdit)partAreaInput.EditComponent).Value / ((DoubleEdit)totalAreaInput.EditComponent).Value * ResourceIds.GetDouble(248809);
                Activity.BuildSubdivisionLines();
                Activity.CadView.Visibility = (ViewStates)ResourceIds.GetInt(248817);
            }

            void remainAreaInput_OnBeforeShowKeyboard(object sender, System.EventArgs e)
            {
                Activity.CadView.Visibility = (ViewStates)ResourceIds.GetInt(248821);
            }
            void remainAreaInput_OnAfterShowKeyboard(object sender, System.EventArgs e)
            {
                // Derives the part area from the edited ratio, as RecalculatePart does, but
                // without first refreshing the total from the host.
                partAreaInput.EditComponent.Value = (double)((DoubleEdit)totalAreaInput.EditComponent).Value * ratioInput.EditComponent.Value / ResourceIds.GetDouble(248825);
                Activity.BuildSubdivisionLines();
                Activity.CadView.Visibility = (ViewStates)ResourceIds.GetInt(248833);
            }

        }
}
