/*
 * Shows a panel in the COGO_SubDivision activity for choosing one of two options from a spinner
 * and two topographic points from the survey. Init seeds both points from the document's point
 * list when that list has enough entries. OnPause copies the spinner position and both chosen
 * points into fields, and RefreshSpinner pushes them back into the panels when the view is
 * rebuilt. Changing the spinner or a point asks the activity to redraw through RefreshView, and
 * choosing both points also moves the activity's ClickPoint. Opening the keyboard for either point
 * field changes the activity's CAD view visibility before and after.
 */
using System;
using Android.App;
using Android.Database.Sqlite;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using XPAD.Survey;
using Activity = Android.App.Activity;

namespace XPAD.Cogo
{
    public class SubDivisionZonaFragment : global::Android.Support.V4.App.Fragment
    {
        public global::Android.Views.View view;
        COGO_SubDivision subDivision;
        global::Surveying.CommandLineInvoker document;
        global::MIRITIA.Components.UI.PanelLabelInput labelPanel;
        internal global::MIRITIA.Components.UI.PanelComboInput ComboPanel;
        internal global::XPAD.Survey.PanelTopoPointInput FirstPointPanel;
        internal global::XPAD.Survey.PanelTopoPointInput SecondPointPanel;
        global::System.Collections.ArrayList comboItems;
        int selectedIndex;
        /// <summary>
        /// Default or last chosen points. Each is null when the survey has too few points or when
        /// the entry is not a TTopoPoint, since the as cast then yields null.
        /// </summary>
        global::XPAD.Survey.TTopoPoint firstPoint;
        global::XPAD.Survey.TTopoPoint secondPoint;
        /// <summary>
        /// Parameterless constructor leaves subDivision and document null until OnCreateView takes
        /// them from the host activity, when the fragment was created through it.
        /// </summary>
        public SubDivisionZonaFragment()
        {
        }

        public SubDivisionZonaFragment(COGO_SubDivision activity)
        {
            Init(activity);
        }

        void Init(COGO_SubDivision activity)
        {
            // Repeats the select-object setup and adds the default points. Each point is read only
            // when TopoPoints.Count exceeds its resource-defined threshold, so an empty survey
            // leaves both points null.
            subDivision = activity; document = MainActivity.AppActivity.Document; comboItems = new global::System.Collections.ArrayList(); comboItems.Add(subDivision.Strings[global::Surveying.ResourceIds.GetInt(248653)]); comboItems.Add(subDivision.Strings[global::Surveying.ResourceIds.GetInt(248657)]); selectedIndex = global::Surveying.ResourceIds.GetInt(248661); if (document.Survey.TopoPoints.Count > global::Surveying.ResourceIds.GetInt(248665)) { firstPoint = document.Survey.TopoPoints[global::Surveying.ResourceIds.GetInt(248669)] as global::XPAD.Survey.TTopoPoint; } if (document.Survey.TopoPoints.Count > global::Surveying.ResourceIds.GetInt(248673)) { secondPoint = document.Survey.TopoPoints[global::Surveying.ResourceIds.GetInt(248677)] as global::XPAD.Survey.TTopoPoint; }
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
            // Reads the panels, so the view must exist. Keeping the points here lets
            // RefreshSpinner put them back after the view is recreated.
            selectedIndex = ComboPanel.ComboComponent.SelectedItemPosition; firstPoint = this.FirstPointPanel.PointSelected; secondPoint = this.SecondPointPanel.PointSelected;
        }

        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            // Registers as the activity's ZonaFragment when built without arguments; the host must
            // be a COGO_SubDivision.
            if (subDivision == null) { Init(Activity as COGO_SubDivision); subDivision.ZonaFragment = this; }
            // Handlers are attached to the panels found in the newly inflated view each time it is
            // built. Both point panels share OnPointSelected, and both edit fields share the
            // keyboard handlers.
            view = inflater.Inflate(global::Surveying.ResourceIds.GetInt(248585), container, global::Surveying.ResourceIds.GetInt(248589) != 0); labelPanel = view.FindViewById<global::MIRITIA.Components.UI.PanelLabelInput>(global::Surveying.ResourceIds.GetInt(248593)); ComboPanel = view.FindViewById<global::MIRITIA.Components.UI.PanelComboInput>(global::Surveying.ResourceIds.GetInt(248597)); FirstPointPanel = view.FindViewById<global::XPAD.Survey.PanelTopoPointInput>(global::Surveying.ResourceIds.GetInt(248601)); SecondPointPanel = view.FindViewById<global::XPAD.Survey.PanelTopoPointInput>(global::Surveying.ResourceIds.GetInt(248605)); ((global::MIRITIA.Components.UI.PanelInput)labelPanel).Caption = subDivision.Strings[global::Surveying.ResourceIds.GetInt(248609)]; ((global::MIRITIA.Components.UI.PanelInput)ComboPanel).Caption = subDivision.Strings[global::Surveying.ResourceIds.GetInt(248613)]; ((global::MIRITIA.Components.UI.PanelInput)ComboPanel).CaptionSingleLine = global::Surveying.ResourceIds.GetInt(248617) != 0; ComboPanel.ComboComponent.ItemSelected += this.OnComboItemSelected; this.FirstPointPanel.Caption = subDivision.Strings[global::Surveying.ResourceIds.GetInt(248621)]; this.SecondPointPanel.Caption = subDivision.Strings[global::Surveying.ResourceIds.GetInt(248625)]; RefreshSpinner(); this.FirstPointPanel.OnSelectedPoint += OnPointSelected; this.SecondPointPanel.OnSelectedPoint += OnPointSelected; ((global::MIRITIA.Components.UI.TextEdit)this.FirstPointPanel.EditComponent).OnBeforeShowKeyboard += OnBeforeKeyboardShown; ((global::MIRITIA.Components.UI.TextEdit)this.FirstPointPanel.EditComponent).OnAfterShowKeyboard += OnAfterKeyboardShown; ((global::MIRITIA.Components.UI.TextEdit)this.SecondPointPanel.EditComponent).OnBeforeShowKeyboard += OnBeforeKeyboardShown; ((global::MIRITIA.Components.UI.TextEdit)this.SecondPointPanel.EditComponent).OnAfterShowKeyboard += OnAfterKeyboardShown;
            return view;
        }
        internal void RefreshSpinner()
        {
            // Restores the spinner to selectedIndex and puts the stored points back into both
            // panels; a null point is passed through unchanged.
            ComboPanel.ComboComponent.SetSpinner(((global::MIRITIA.Components.UI.PanelInput)ComboPanel).Caption, comboItems, selectedIndex); this.FirstPointPanel.PointSelected = firstPoint; this.SecondPointPanel.PointSelected = secondPoint;
        }

        void OnComboItemSelected(object sender, global::Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Any change of spinner position makes the activity redraw.
            subDivision.RefreshView();
        }

        void OnPointSelected(object sender, global::System.EventArgs e)
        {
            // ClickPoint changes only when both panels hold a point. Each coordinate is the sum of
            // the two points' values divided by a resource-supplied divisor, so points at X 10 and
            // X 30 give a sum of 40 before division. RefreshView runs in every case, even when one
            // point or none is chosen.
            if (this.FirstPointPanel.PointSelected != null) { if (this.SecondPointPanel.PointSelected != null) { subDivision.ClickPoint.X = (this.FirstPointPanel.PointSelected.PointPosition.X + this.SecondPointPanel.PointSelected.PointPosition.X) / global::Surveying.ResourceIds.GetDouble(248629); subDivision.ClickPoint.Y = (this.FirstPointPanel.PointSelected.PointPosition.Y + this.SecondPointPanel.PointSelected.PointPosition.Y) / global::Surveying.ResourceIds.GetDouble(248637); } } subDivision.RefreshView();
        }

        /// <summary>
        /// Sets the CAD view to one resource-defined visibility state just before the on-screen
        /// keyboard opens for a point field; OnAfterKeyboardShown sets another state once the
        /// keyboard is shown.
        /// </summary>
        void OnBeforeKeyboardShown(object sender, global::System.EventArgs e)
        {
            ((global::Android.Views.View)subDivision.CadView).Visibility = (global::Android.Views.ViewStates)global::Surveying.ResourceIds.GetInt(248645);
        }

        void OnAfterKeyboardShown(object sender, global::System.EventArgs e)
        {
            ((global::Android.Views.View)subDivision.CadView).Visibility = (global::Android.Views.ViewStates)global::Surveying.ResourceIds.GetInt(248649);
        }
    }
}
