using System;
using MIRITIA.Components.UI;
using XPAD.Survey;

namespace XPAD.Catasto
{
    /// <summary>
    /// The GPS options that the preview page reads (ExportDAT_Page3Fragment): whether the job's
    /// topo points are exported as measures, whether the vectors are taken from a base tripod
    /// point (and which), and whether the station points are named; and the start-parcel and
    /// migranti switches' handlers.
    /// </summary>
    public partial class ExportDAT_Page2Fragment
    {
        internal PanelSwitchInput SwitchTopoPoints;
        internal PanelSwitchInput SwitchBaseTripod;
        internal PanelTopoPointInput PanelBaseTripodPoint;
        internal PanelSwitchInput SwitchStationPoints;

        // The start-parcel point is usable only while its switch is usable and on.
        void MPanelSwitchInput_start_parcel_SwitchComponent_OnChangedValue(object sender, EventArgs e)
        {
            TopoPointInput.Enabled = SecondSwitchInput.Enabled && SecondSwitchInput.SwitchComponent.Checked;
        }

        // Nothing in the source says what depends on the migranti switch; the export reads its
        // state when it runs.
        void MPanelSwitchInput_migranti_SwitchComponent_OnChangedValue(object sender, EventArgs e)
        {
        }
    }
}
