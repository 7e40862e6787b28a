/*
 * Two wizard pages and an export entry point for ASCII import/export, built on
 * ImportASCIIActivity. The first page lets the user turn a header on and set its start text. It
 * keeps both values in fields across pause and view recreation. The second page shows added,
 * ignored and renamed counts, which the wizard pushes in through FillData once the view exists.
 * ExportASCIIActivity reuses the whole import activity and only sets IsImport before the base
 * setup runs.
 */
using Android.App;
using Android.OS;
using Android.Views;

using MIRITIA.Components.UI;
using MIRITIA.ImportExport;

using System;

namespace XPAD.ImportExport
{

    /// <summary>
    /// Header page: a switch enables the header, and a text input, shown or hidden by the switch,
    /// holds its start string.
    /// </summary>
    public class ImportASCII_Page4Fragment : Android.Support.V4.App.Fragment
    {
        public View view = null;
        /// <summary>
        /// Hides Fragment.Activity with a typed field so captions and tab titles can be read
        /// without casting.
        /// </summary>
        internal new ImportASCIIActivity Activity;
        MIRITIA.Components.UI.PanelLabelInput titleLabel;
        internal PanelSwitchInput SwitchInput;
        internal PanelTextInput TextInput;
        /// <summary>
        /// These two fields hold the page state between OnPause and the next OnCreateView, since
        /// the views themselves are rebuilt.
        /// </summary>
        bool headerEnabled;
        string headerStart;

        public ImportASCII_Page4Fragment() { }

        /// <summary>
        /// The wizard builds its pages with this constructor. The empty constructor leaves Activity
        /// null, and OnCreateView then takes it from the host activity.
        /// </summary>
        public ImportASCII_Page4Fragment(ImportASCIIActivity activity) : base()
        {
            Activity = activity;
            // The initial switch state comes from a value read from Surveying.ResourceIds: any
            // nonzero value turns the header on.
            headerEnabled = Surveying.ResourceIds.GetInt(200243) != 0;
            headerStart = "";
     
        }

        public override View OnCreateView(Android.Views.LayoutInflater inflater, ViewGroup container,
        Bundle savedInstanceState)
        {
            if (Activity == null)
                Activity = base.Activity as ImportASCIIActivity;

            // The attach-to-root flag passed to Inflate is also read from ResourceIds and treated
            // as true when nonzero.
            view = inflater.Inflate(Surveying.ResourceIds.GetInt(200203),
                container, Surveying.ResourceIds.GetInt(200207) != 0);

            titleLabel = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Surveying.ResourceIds.GetInt(200211));
            SwitchInput = view.FindViewById<MIRITIA.Components.UI.PanelSwitchInput>(Surveying.ResourceIds.GetInt(200215));
            TextInput = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(Surveying.ResourceIds.GetInt(200219));

            SwitchInput.Caption = Activity.LocalizedStrings[Surveying.ResourceIds.GetInt(200223)];
            TextInput.Caption = Activity.LocalizedStrings[Surveying.ResourceIds.GetInt(200227)];
            titleLabel.Caption = Activity.TabTitles[Surveying.ResourceIds.GetInt(200231)];

            // The handler is subscribed before Checked is assigned, so if the switch raises
            // OnChangedValue on assignment, the text input's visibility matches the restored
            // state.
            SwitchInput.SwitchComponent.OnChangedValue += On_SwitchInput_Checked;
            SwitchInput.SwitchComponent.Checked = headerEnabled;
            TextInput.EditComponent.Text = headerStart;


            return view;
        }

        public override void OnPause()
        {
            base.OnPause();

            // Copies the current switch and text back into the fields so a later OnCreateView
            // restores what the user entered.
            headerEnabled = SwitchInput.SwitchComponent.Checked;
            headerStart = TextInput.EditComponent.Text;
        }

        void On_SwitchInput_Checked(object sender, System.EventArgs e)
        {
            // Shows or hides the text input to follow the switch; both ViewStates values are read
            // from ResourceIds.
            if (SwitchInput.SwitchComponent.Checked == true)
                TextInput.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(200235);
            else
                TextInput.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(200239);
        }
    }

    /// <summary>
    /// Summary page that displays the import or export counts; its captions and visible rows depend
    /// on the activity's DataMode.
    /// </summary>
    public class ImportASCII_Page5Fragment : Android.Support.V4.App.Fragment
    {
        public View view = null;
        internal new ImportASCIIActivity Activity;
        MIRITIA.Components.UI.PanelLabelInput titleLabel;
        /// <summary>
        /// These inputs are only displays: OnCreateView sets their EditComponent.Enabled from
        /// ResourceIds and fills in starting values.
        /// </summary>
        internal PanelIntegerInput AddedInput;
        internal PanelIntegerInput IgnoredInput;
        internal PanelIntegerInput RenamedInput;

        public ImportASCII_Page5Fragment() { }

        public ImportASCII_Page5Fragment(ImportASCIIActivity activity) : base()
        {
            Activity = activity;
        }

        public override View OnCreateView(Android.Views.LayoutInflater inflater, ViewGroup container,
        Bundle savedInstanceState)
        {
            // Activity is not taken from the host here, so FillData depends on the fragment having
            // been built with the activity constructor.
            view = inflater.Inflate(Surveying.ResourceIds.GetInt(200247),
                container, Surveying.ResourceIds.GetInt(200251) != 0);

            titleLabel = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(Surveying.ResourceIds.GetInt(200255));
            AddedInput = view.FindViewById<MIRITIA.Components.UI.PanelIntegerInput>(Surveying.ResourceIds.GetInt(200259));
            IgnoredInput = view.FindViewById<MIRITIA.Components.UI.PanelIntegerInput>(Surveying.ResourceIds.GetInt(200263));
            RenamedInput = view.FindViewById<MIRITIA.Components.UI.PanelIntegerInput>(Surveying.ResourceIds.GetInt(200267));

            AddedInput.EditComponent.Enabled = Surveying.ResourceIds.GetInt(200271) != 0;
            IgnoredInput.EditComponent.Enabled = Surveying.ResourceIds.GetInt(200275) != 0;
            RenamedInput.EditComponent.Enabled = Surveying.ResourceIds.GetInt(200279) != 0;

            AddedInput.EditComponent.Value = Surveying.ResourceIds.GetInt(200283);
            IgnoredInput.EditComponent.Value = Surveying.ResourceIds.GetInt(200287);
            RenamedInput.EditComponent.Value = Surveying.ResourceIds.GetInt(200291);
            return view;
        }

        public override void OnPause()
        {
            base.OnPause();

        }

        /// <summary>
        /// Must run after OnCreateView, because it writes to the views found there. The parameter
        /// order is added, renamed, ignored, which differs from the order of the input fields.
        /// </summary>
        public void FillData(int iAdded, int iRenamed, int iIgnored)
        {
            titleLabel.Caption = Activity.TabTitles[Surveying.ResourceIds.GetInt(200295)];
            // XYZ_xyz and one mode read from ResourceIds share the three-row caption set. A mode
            // that matches no branch keeps the captions and visibility it already had.
            if (Activity.DataMode == MIRITIA.ImportExport.TImportExportASCIIData.XYZ_xyz ||
                (int)Activity.DataMode == Surveying.ResourceIds.GetInt(200299))
            {
                AddedInput.Caption = Activity.LocalizedStrings[Surveying.ResourceIds.GetInt(200303)];
                IgnoredInput.Caption = Activity.LocalizedStrings[Surveying.ResourceIds.GetInt(200307)];
                RenamedInput.Caption = Activity.LocalizedStrings[Surveying.ResourceIds.GetInt(200311)];
            }
            else if ((int)Activity.DataMode == Surveying.ResourceIds.GetInt(200315))
            {
                AddedInput.Caption = Activity.LocalizedStrings[Surveying.ResourceIds.GetInt(200319)];
                IgnoredInput.Caption = Activity.LocalizedStrings[Surveying.ResourceIds.GetInt(200323)];
                RenamedInput.Caption = Activity.LocalizedStrings[Surveying.ResourceIds.GetInt(200327)];
            }
            else if ((int)Activity.DataMode == Surveying.ResourceIds.GetInt(200331) || (int)Activity.DataMode == Surveying.ResourceIds.GetInt(200335))
            {
                // These modes show a single count. The ignored and renamed rows get visibility
                // values from ResourceIds, and the added row's separator is set the same way.
                AddedInput.Caption = Activity.LocalizedStrings[Surveying.ResourceIds.GetInt(200339)];
                AddedInput.Separator_Visibility = (ViewStates)Surveying.ResourceIds.GetInt(200343);
                IgnoredInput.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(200347);
                RenamedInput.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(200351);
            }
            else if ((int)Activity.DataMode == Surveying.ResourceIds.GetInt(200355) ||
                (int)Activity.DataMode == Surveying.ResourceIds.GetInt(200359) || 
                (int)Activity.DataMode == Surveying.ResourceIds.GetInt(200363) ||
                (int)Activity.DataMode == Surveying.ResourceIds.GetInt(200367) ||
                (int)Activity.DataMode == Surveying.ResourceIds.GetInt(200371))
            {
                AddedInput.Caption = Activity.LocalizedStrings[Surveying.ResourceIds.GetInt(200375)];
                AddedInput.Separator_Visibility = (ViewStates)Surveying.ResourceIds.GetInt(200379);
                IgnoredInput.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(200383);
                RenamedInput.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(200387);
            }
            else if ((int)Activity.DataMode == Surveying.ResourceIds.GetInt(200391))
            {
                // This mode sets captions for the added and ignored rows and applies separate
                // visibility values to the ignored and renamed rows.
                AddedInput.Caption = Activity.LocalizedStrings[Surveying.ResourceIds.GetInt(200395)];
                AddedInput.Separator_Visibility = (ViewStates)Surveying.ResourceIds.GetInt(200399);
                IgnoredInput.Caption = Activity.LocalizedStrings[Surveying.ResourceIds.GetInt(200403)];
                IgnoredInput.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(200407);
                IgnoredInput.Separator_Visibility = (ViewStates)Surveying.ResourceIds.GetInt(200411);
                RenamedInput.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(200415);
            }
            // All three values are assigned even when a row is hidden, so each call replaces every
            // count.
            AddedInput.EditComponent.Value = iAdded;
            IgnoredInput.EditComponent.Value = iIgnored;
            RenamedInput.EditComponent.Value = iRenamed;
            //Included just for aesthetical reasons to avoid showing cursor in Edit Texts.
            AddedInput.EditComponent.ClearFocus();
            IgnoredInput.EditComponent.ClearFocus();
            RenamedInput.EditComponent.ClearFocus();
        }
    }

    /// <summary>
    /// Export runs through the same activity and wizard pages as import; only the IsImport flag
    /// differs.
    /// </summary>
    [Activity(Label = "Export ASCII")]
    public class ExportASCIIActivity : ImportASCIIActivity
    {
        public ExportASCIIActivity() : base() { }

        protected override void OnCreate(Bundle bundle)
        {
            // IsImport is set before base.OnCreate so that the base setup already sees the export
            // mode when it runs.
            IsImport = Surveying.ResourceIds.GetInt(200419) != 0;

            base.OnCreate(bundle);
        }
    }


}
