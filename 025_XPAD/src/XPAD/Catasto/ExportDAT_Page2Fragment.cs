/*
 * Holds the second page of DAT export options as a set of switches plus a start parcel point. The
 * chosen values live in private fields of the fragment, not on the host. The constructor seeds the
 * start parcel name, OnCreateView writes the fields into the controls through FillData, and
 * OnPause reads them back through Save. Turning the total single line switch on or off enables or
 * disables the start parcel controls.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using XPAD.Survey;

namespace XPAD.Catasto
{
    public partial class ExportDAT_Page2Fragment : Fragment
    {
        public View view;

        internal ExportDATActivity HostActivity;

        internal PanelLabelInput LabelInput;
        internal PanelSwitchInput MainSwitchInput;
        internal PanelTopoPointInput TopoPointInput;
        internal PanelSwitchInput SecondSwitchInput;
        internal PanelSwitchInput ThirdSwitchInput;
        internal PanelSwitchInput FourthSwitchInput;
        internal PanelSwitchInput FifthSwitchInput;

        //Save
        bool isTotalSingleLine = false;
        /// <summary>
        /// Defaults to an empty string when the document has no topo points.
        /// </summary>
        string startParcelName = "";
        bool isStartParcel = false;
        bool isMigranti = false;
        bool isFlags = false;
        bool isSingleLineCaption = false;

        public ExportDAT_Page2Fragment()
        {
        }
        /// <summary>
        /// Android uses the parameterless constructor when it recreates the fragment. That path
        /// skips the default start parcel name, and HostActivity is later taken from Activity.
        /// </summary>
        public ExportDAT_Page2Fragment(ExportDATActivity activity)
        {
            this.HostActivity = activity;
            if (this.HostActivity.Document.mLayerTopoPoint.TopoPoints.Count > 0)
            {
                // The start parcel defaults to the name of the last point in the document's topo
                // point layer. For example, with points P1, P2 and P3 it is "P3".
                startParcelName =
                    ((TTopoPoint)this.HostActivity.Document.mLayerTopoPoint.TopoPoints[this.HostActivity.Document.mLayerTopoPoint.TopoPoints.Count - 1]).PointName;
            }
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (HostActivity == null)
                HostActivity = (ExportDATActivity)Activity;
            view = inflater.Inflate(Resource.Layout.surveyUtilityCatastoExportDATPage2, container, false);

            LabelInput = view.FindViewById<PanelLabelInput>(Resource.Id.panelLabelInput_caption);
            MainSwitchInput = view.FindViewById<PanelSwitchInput>(Resource.Id.panelSwitchInput_total_single_line);
            TopoPointInput = view.FindViewById<PanelTopoPointInput>(Resource.Id.PanelTopoPointInput_start_parcel);
            SecondSwitchInput = view.FindViewById<PanelSwitchInput>(Resource.Id.panelSwitchInput_start_parcel);
            ThirdSwitchInput = view.FindViewById<PanelSwitchInput>(Resource.Id.panelSwitchInput_migranti);
            FourthSwitchInput = view.FindViewById<PanelSwitchInput>(Resource.Id.panelSwitchInput_flags);
            FifthSwitchInput = view.FindViewById<PanelSwitchInput>(Resource.Id.panelSwitchInput_single_line_caption);
            SwitchTopoPoints = view.FindViewById<PanelSwitchInput>(Resource.Id.panelSwitchInput_topo_points);
            SwitchBaseTripod = view.FindViewById<PanelSwitchInput>(Resource.Id.panelSwitchInput_base_tripod);
            PanelBaseTripodPoint = view.FindViewById<PanelTopoPointInput>(Resource.Id.PanelTopoPointInput_base_tripod);
            SwitchStationPoints = view.FindViewById<PanelSwitchInput>(Resource.Id.panelSwitchInput_station_points);
            // Handlers are attached before FillData runs.
            MainSwitchInput.SwitchComponent.OnChangedValue += PanelSwitchInput_total_single_line_SwitchComponent_OnChangedValue;
            SecondSwitchInput.SwitchComponent.OnChangedValue += MPanelSwitchInput_start_parcel_SwitchComponent_OnChangedValue;
            ThirdSwitchInput.SwitchComponent.OnChangedValue += MPanelSwitchInput_migranti_SwitchComponent_OnChangedValue;
            // This must be set on the control here, since FillData only restores checked states
            // and text.
            FifthSwitchInput.CaptionSingleLine = true;
            FillData();
            return view;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Save runs on pause so the fields still hold the user's choices when FillData
            // rebuilds a later view of this same instance.
            Save();
        }

        private void Save()
        {
            isTotalSingleLine = MainSwitchInput.SwitchComponent.Checked;
            // The start parcel name is taken from the control as free text, so later code gets
            // whatever was typed.
            startParcelName = TopoPointInput.EditComponent.Text;
            isStartParcel = SecondSwitchInput.SwitchComponent.Checked;
            isMigranti = ThirdSwitchInput.SwitchComponent.Checked;
            isFlags = FourthSwitchInput.SwitchComponent.Checked;
            isSingleLineCaption = FifthSwitchInput.SwitchComponent.Checked;
        }


        public void FillData()
        {
            LabelInput.Caption = HostActivity.PageTitles[Catasto.Translations.oftsBtn_ExportDAT];
            MainSwitchInput.SwitchComponent.Checked = isTotalSingleLine;
            TopoPointInput.EditComponent.Text = startParcelName;
            SecondSwitchInput.SwitchComponent.Checked = isStartParcel;
            ThirdSwitchInput.SwitchComponent.Checked = isMigranti;
            FourthSwitchInput.SwitchComponent.Checked = isFlags;
            FifthSwitchInput.SwitchComponent.Checked = isSingleLineCaption;
        }

        void PanelSwitchInput_total_single_line_SwitchComponent_OnChangedValue(object sender, EventArgs e)
        {
            // The start point input and its switch are usable only while the total single line
            // switch is on.
            TopoPointInput.Enabled =
                MainSwitchInput.SwitchComponent.Checked;

            SecondSwitchInput.Enabled =
                MainSwitchInput.SwitchComponent.Checked;

            // The start-parcel handler is called directly with a null sender and null arguments,
            // so that handler must not use either. It runs after the enabled states above have
            // been updated.
            MPanelSwitchInput_start_parcel_SwitchComponent_OnChangedValue(null, null);
        }
    }
}
