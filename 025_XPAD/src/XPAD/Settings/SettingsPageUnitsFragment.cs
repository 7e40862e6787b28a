/*
 * Builds a units settings page with five combo inputs, for angle, distance, slope, station and
 * sheet angle formats, each preselected from the current document's unit settings. OnCreateView
 * inflates the layout, sets captions from the host activity's Strings table, and maps each stored
 * enum value to a list position. SaveData maps the chosen positions back to enum values on the
 * same UnitSettings object, then persists the document settings. OnCreateView must run before
 * SaveData, since the combo fields are only assigned there.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using System.Runtime;

namespace XPAD.Settings
{
    /// <summary>
    /// Hosted by a SettingsActivity, whose Strings table supplies every caption and most list
    /// entries.
    /// </summary>
    public class SettingsPageUnitsFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout; set and returned by OnCreateView.
        /// </summary>
        public View view;
        /// <summary>
        /// Source of localized strings; set by the second constructor, or resolved from the host
        /// activity in OnCreateView.
        /// </summary>
        private SettingsActivity MySettingsActivity;

        /// <summary>
        /// The five combo fields are assigned in OnCreateView and read back in SaveData, so calling
        /// SaveData first would dereference null fields.
        /// </summary>
        private MIRITIA.Components.UI.PanelComboInput PC_AngleFormat;
        private MIRITIA.Components.UI.PanelComboInput PC_DistanceFormat;
        private MIRITIA.Components.UI.PanelComboInput PC_SlopeFormat;
        private MIRITIA.Components.UI.PanelComboInput PC_StationType;
        private MIRITIA.Components.UI.PanelComboInput PC_SheetFormat;
        
        /// <summary>
        /// Android needs a public parameterless constructor to recreate fragments; in that case
        /// MySettingsActivity starts null and is filled in OnCreateView.
        /// </summary>
        public SettingsPageUnitsFragment() : base()
        {
        }

        /// <summary>
        /// Stores the owning activity directly, so OnCreateView needs no cast.
        /// </summary>
        public SettingsPageUnitsFragment(SettingsActivity ma) : base()
        {
            this.MySettingsActivity = ma;
        }

        
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflate o layout para este fragmento
            view = inflater.Inflate(Resource.Layout.SettingsPageUnits, container, false);
            // The host must be a SettingsActivity, because the caption and item lookups below
            // index its Strings table.
            if (this.MySettingsActivity == null)
                this.MySettingsActivity = this.Activity as SettingsActivity;

            MIRITIA.Components.UI.PanelLabelInput PC_Unit = (MIRITIA.Components.UI.PanelLabelInput)view.FindViewById(Resource.Id.PL_Unit);
            PC_Unit.Caption = MySettingsActivity.Strings[20];

            // Angle Format

            var items = new string[] { MySettingsActivity.Strings[38], MySettingsActivity.Strings[39], MySettingsActivity.Strings[40] };

            PC_AngleFormat = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.PC_Angle);
            PC_AngleFormat.Caption = MySettingsActivity.Strings[48];
            PC_AngleFormat.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
            // The position is derived from the stored unit and must match the order of items:
            // Degrees gives 0 and atRadians gives 1. Any other AngleType gives 2, which SaveData
            // writes back as atDegreeDMS.
            int index = 0;
            switch (MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.UnitAngle)
            {
                case AngleType.Degrees: index = 0; break;
                case AngleType.atRadians: index = 1; break;
                default:
                    index = 2;
                    break;
            }

            // The caption is passed along with the items and the initial index so the spinner
            // dialog can show its own title.
            PC_AngleFormat.ComboComponent.SetSpinner(PC_AngleFormat.Caption, items, index);

            // Distance Format
            // m, mils, ft,
            var items1 = new string[] { "m", "MILS", "ft", MySettingsActivity.Strings[44], MySettingsActivity.Strings[45] };
            PC_DistanceFormat = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.PC_Unit);
            PC_DistanceFormat.Caption = MySettingsActivity.Strings[47];
            PC_DistanceFormat.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
            // The five cases follow the order of items1. For example, duInch selects position 3,
            // and any unlisted DistanceUnits value falls to position 4, which SaveData stores as
            // duUSFeet.
            int index1 = 0;
            switch (MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit)
            {
                case DistanceUnits.duMeters: index1 = 0; break;
                case DistanceUnits.duMillimeters: index1 = 1; break;
                case DistanceUnits.duFeet: index1 = 2; break;
                case DistanceUnits.duInch: index1 = 3; break;
                default:
                    index1 = 4;
                    break;
            }
            PC_DistanceFormat.ComboComponent.SetSpinner(PC_DistanceFormat.Caption, items1, index1);



            // Slope Format
            // m/m, %,
            var items2 = new string[] { "m/m", "%"};

            PC_SlopeFormat = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.PC_Slope);
            PC_SlopeFormat.Caption = MySettingsActivity.Strings[46];
            PC_SlopeFormat.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
            // Only stRatio has its own position; every other SlopeType shows as position 1 and is
            // saved back as stPercent.
            int index2 = 0;
            switch (MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeUnits)
            {
                case SlopeType.stRatio: index2 = 0; break;
                
                default:
                    index2 = 1;
                    break;
            }

            PC_SlopeFormat.ComboComponent.SetSpinner(PC_SlopeFormat.Caption, items2, index2);

            // Station Format
            var items3 = new string[] { MySettingsActivity.Strings[42], MySettingsActivity.Strings[43], MySettingsActivity.Strings[50] };

            PC_StationType = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.PC_Station);
            PC_StationType.Caption = MySettingsActivity.Strings[49];
            PC_StationType.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
            // Standard gives 0 and Km gives 1; any other StationType shows as position 2, which
            // SaveData stores as st20.
            int index3 = 0;
            switch (MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.StationUnit)
            {
                case StationType.stStandard: index3 = 0; break;
                case StationType.stKm: index3 = 1; break;

                default:
                    index3 = 2;
                    break;
            }

            PC_StationType.ComboComponent.SetSpinner(PC_StationType.Caption, items3, index3);

            // Sheet Angle Format
            var items4 = new string[] { MySettingsActivity.Strings[38], MySettingsActivity.Strings[39] };

            PC_SheetFormat = (MIRITIA.Components.UI.PanelComboInput)view.FindViewById(Resource.Id.PC_Sheet);
            PC_SheetFormat.Caption = MySettingsActivity.Strings[51];
            PC_SheetFormat.ComboComponent.SetDialogStyle(Resource.Style.MyPopupMenuStyle);
            // Only Degrees selects position 0. Every other AngleType, including atDegreeDMS,
            // selects position 1, so saving the page turns it into atRadians.
            int index4 = 0;
            switch (MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.UnitAngleSheet)
            {
                case AngleType.Degrees: index4 = 0; break;
                
                default:
                    index4 = 1;
                    break;
            }

            PC_SheetFormat.ComboComponent.SetSpinner(PC_SheetFormat.Caption, items4, index4);


            return view;
        }

        /// <summary>
        /// Writes each combo's selected position back into the shared UnitSettings, using the
        /// inverse of the mappings in OnCreateView. Each switch uses its last list entry as the
        /// default branch, so any position outside the listed cases, such as -1, also lands on that
        /// last enum value.
        /// </summary>
        public void SaveData()
        {

            // Save angle units
            switch (PC_AngleFormat.ComboComponent.SelectedItemPosition)
            {
                case 0:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.UnitAngle = AngleType.Degrees; break;
                case 1:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.UnitAngle = AngleType.atRadians; break;
                // Position 2 and any unexpected position both end up as atDegreeDMS.
                default:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.UnitAngle = AngleType.atDegreeDMS; break;
            }

            // Save distance units
            switch (PC_DistanceFormat.ComboComponent.SelectedItemPosition)
            {
                case 0:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit = DistanceUnits.duMeters; break;
                case 1:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit = DistanceUnits.duMillimeters; break;
                case 2:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit = DistanceUnits.duFeet; break;
                case 3:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit = DistanceUnits.duInch; break;
                // Position 4, the fifth item, is the only listed position that reaches this
                // branch; it stores duUSFeet.
                default:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit = DistanceUnits.duUSFeet; break;
            }

            // Save Slope units
            switch (PC_SlopeFormat.ComboComponent.SelectedItemPosition)
            {
                case 0:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeUnits = SlopeType.stRatio; break;
                default:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.SlopeUnits = SlopeType.stPercent; break;
            }

            // Save Station Format
            switch (PC_StationType.ComboComponent.SelectedItemPosition)
            {
                case 0:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.StationUnit = StationType.stStandard; break;
                case 1:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.StationUnit = StationType.stKm; break;
                default:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.StationUnit = StationType.st20; break;
            }

            // Save Angle in Sheet units
            switch (PC_SheetFormat.ComboComponent.SelectedItemPosition)
            {
                case 0:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.UnitAngleSheet = AngleType.Degrees; break;
                default:
                    MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.UnitAngleSheet = AngleType.atRadians; break;
            }

            // Persistence happens once, after all five values are assigned, and receives the
            // document's Session. Assignments above only change the in-memory settings until this
            // call.
            MainActivity.AppActivity.Document.DocumentSettings.Save(MainActivity.AppActivity.Document.Session);

        }

    }

}
