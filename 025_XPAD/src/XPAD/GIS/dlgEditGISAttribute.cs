/*
 * Builds and runs an Android screen that creates or edits one GIS attribute on the first feature
 * of the application's shared document, with the chosen type driving which inputs are shown.
 * OnCreate picks the feature and either makes a fresh attribute or finds one by name, then
 * Initialize fills the panels and wires their events. Edits to the four min/max fields are written
 * to the attribute at once, and cancel restores them from a saved copy. The list-values editor and
 * keyboard dialogs are separate activities whose results come back through OnActivityResult.
 * Saving runs CheckInputData, which validates, writes every field back and leaves the attribute in
 * Doc.ListViews.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Media;

using MIRITIA.Components.UI;
using MIRITIA;
using MIRITIA.Components;
using MIRITIA.Core;

using Surveying;


namespace XPAD.GIS
{
    /// <summary>
    /// Activity that edits a GISAttribute in place. The attribute object belongs to the feature in
    /// the shared document, so changes made here reach the model before the user confirms, unless
    /// the cancel path undoes them.
    /// </summary>
    [Activity(Label = "dlgEditGISAttribute")]
    public class dlgEditGISAttribute : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Intent extra keys: a flag for creating rather than editing, the name of the attribute to
        /// edit, and an index value that is read on launch and returned unchanged on a successful
        /// save.
        /// </summary>
        public const string PARAM_GISATTRIBUTE_NEW = "_new";
        public const string PARAM_GISATTRIBUTE_NAME = "_name";
        public const string PARAM_GISATTRIBUTE_INDEX = "_index";

        /// <summary>
        /// Bottom-bar position of the cancel button, compared in OnBarItemClicked against the
        /// position the toolbar reports.
        /// </summary>
        private const Int16 cDlgButton_cancel = 0;


        private PanelTextInput Name_PanelTextInput;
        private PanelTextInput Prompt_PanelTextInput;
        private PanelComboInput Type_PanelComboInput;
        private PanelComboInput Mode_PanelComboInput;
        /// <summary>
        /// The values button and the values combo are alternatives; Values_Fixed_PopulateModel
        /// shows one or the other depending on how many entries the values list has and on the
        /// selected type.
        /// </summary>
        private PanelButtonInput Values_PanelButtonInput;
        private PanelComboInput Values_PanelComboInput;
        private PanelSwitchInput FixedList_PanelSwitchInput;
        private PanelSwitchInput Require_PanelSwitchInput;
        private PanelTextInput StringValue_PanelTextInput;
        private PanelIntegerButtonInput IntegerMinValue_PanelIntegerButtonInput;
        private PanelIntegerButtonInput IntegerMaxValue_PanelIntegerButtonInput;
        private PanelIntegerInput IntegerValue_PanelIntegerInput;
        private PanelDoubleButtonInput RealMinValue_PanelDoubleButtonInput;
        private PanelDoubleButtonInput RealMaxValue_PanelDoubleButtonInput;
        private PanelDoubleInput RealValue_PanelDoubleInput;
        private PanelSwitchInput BooleanValue_PanelSwitchInput;

        /// <summary>
        /// Display strings for the type combo, whose positions are cast straight to
        /// GISAttributeType, so their order must match that enum.
        /// </summary>
        private ArrayList AttributeTypeCollection;
        /// <summary>
        /// Display strings for the mode combo, whose positions are cast to GISAttributeMode in
        /// CheckInputData.
        /// </summary>
        private ArrayList AttributeModeCollection;
        /// <summary>
        /// Strings shown in the values combo: each list value formatted as text, followed by one
        /// appended entry that opens the values editor.
        /// </summary>
        private ArrayList AttributeTypeCollection_Fixed;
        /// <summary>
        /// Value strings captured once in Initialize from the combo list; PopulateModel parses
        /// these back into Attribute.ListValues on cancel.
        /// </summary>
        private ArrayList AttributeValuesCollection_Fixed;

        /// <summary>
        /// True when the screen creates a new attribute; this selects the title, the ID assignment
        /// on save, the duplicate-name rule and the name-to-prompt mirroring.
        /// </summary>
        private bool New;
        private string AttributeName;
        /// <summary>
        /// Index value from the launching intent, handed back unchanged in the result intent on
        /// save.
        /// </summary>
        private int AttributeType;
        private GISFeature Feature;
        /// <summary>
        /// The attribute being edited: a new object or the instance found on Feature, so
        /// assignments here change the feature's own attribute.
        /// </summary>
        private GISAttribute Attribute;
        private CommandLineInvoker Doc;
        /// <summary>
        /// Type combo position last accepted; Type_ComboBoxItemSelected compares each selection
        /// with it to detect a real type change and reverts to it when the user declines.
        /// </summary>
        private int AttributeTypePosition;
        /// <summary>
        /// Localized strings loaded once in OnCreate and indexed throughout for captions, messages
        /// and the placeholder text that marks an unset bound.
        /// </summary>
        private string[] resources;
        /// <summary>
        /// Holds only MinValue and MaxValue as they were on entry, because the text-changed
        /// handlers overwrite Attribute's bounds live and cancel must put them back.
        /// </summary>
        private GISAttribute SavedBounds;


        /// <summary>
        /// Passes the app bar options looked up from ResourceIds to BaseActivity, which supplies
        /// AppBar and BottomBar used later.
        /// </summary>
        public dlgEditGISAttribute() : base((AppBarOptions)ResourceIds.GetInt(334993))
        {
        }


        /// <summary>
        /// Reads the launch parameters, chooses the feature and the attribute, and only then builds
        /// the layout; each path that cannot find a feature or attribute finishes the activity
        /// before any view work.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);


            // Must run before anything indexes resources, including Initialize and every handler.
            resources = LanguageManager.LoadStrings(ResourceIds.GetInt(333929));


            // The create flag defaults to a ResourceIds value when the caller omits it; edit mode
            // also needs the name extra to find the attribute.
            New = Intent.GetBooleanExtra(PARAM_GISATTRIBUTE_NEW, ResourceIds.GetInt(333933) != 0);
            AttributeName = Intent.GetStringExtra(PARAM_GISATTRIBUTE_NAME);
            AttributeType = Intent.GetIntExtra(PARAM_GISATTRIBUTE_INDEX, ResourceIds.GetInt(333937));


            // The document is the application-wide one owned by MainActivity, shared with the
            // values dialog through Doc.ListViews.
            Doc = MainActivity.AppActivity.Document;
            Feature = null;

            // Only one feature is used: with too few features Feature stays null and the activity
            // finishes at the else branch below.
            if (Doc.FeatureCollection.Count > ResourceIds.GetInt(333941))
            {
                Feature = Doc.FeatureCollection[ResourceIds.GetInt(333945)];
            }

            AttributeTypePosition = ResourceIds.GetInt(333949);
            if (Feature != null)
            {
                if (New)
                {
                    Attribute = new GISAttribute();
                }
                else
                {
                    // In edit mode an unknown name ends the screen; the return is needed so
                    // Initialize never runs with Attribute unset.
                    if (!Feature.FindAttribute(AttributeName, out Attribute))
                    {
                        Finish();
                        return;
                    }
                }

                // Seeds the accepted type position from the attribute, so the first selection
                // event the type combo reports for this type is not treated as a change.
                AttributeTypePosition = ((Int16)Attribute.Type);

                // Snapshot taken before Initialize, whose layout code and text handlers can write
                // new bounds into Attribute.
                SavedBounds = new GISAttribute();
                SavedBounds.MinValue = Attribute.MinValue;
                SavedBounds.MaxValue = Attribute.MaxValue;


                // The layout has to be set before Initialize, because Initialize resolves every
                // panel with FindViewById.
                SetContentView(ResourceIds.GetInt(333953));
                Initialize();
            }
            else
            {
                Finish();
            }
        }

        /// <summary>
        /// Handles only the bottom bar. Cancel restores list values and bounds, then finishes; the
        /// confirm position saves through CheckInputData and finishes only when validation passes,
        /// so a failed check leaves the screen open with a warning shown.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                if (position == cDlgButton_cancel)
                {
                    // Rebuilds Attribute.ListValues from the strings captured in Initialize, so
                    // changes made in the values editor during this session are replaced by the
                    // values present on entry.
                    PopulateModel();
                    // Undoes the live writes of the min/max text handlers, which store each typed
                    // bound straight into Attribute.
                    Attribute.MinValue = SavedBounds.MinValue;
                    Attribute.MaxValue = SavedBounds.MaxValue;

                    // Cancel
                    SetResult((Result)ResourceIds.GetInt(333957));
                    Finish();
                }
                else if (position == ResourceIds.GetInt(333961))
                {
                    // CheckInputData both validates and writes the form into Attribute, so the
                    // attribute is only changed on this path when validation succeeds.
                    if (CheckInputData())
                    {
                        Intent intent = new Intent();
                        // Returns the index received at launch, not the type chosen in this
                        // screen.
                        intent.PutExtra(PARAM_GISATTRIBUTE_INDEX, AttributeType);
                        SetResult((Result)ResourceIds.GetInt(333965), intent);
                        Finish();
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches on request code: one code comes back from the list-values editor, and four
        /// others belong to the keyboard editors of the integer and real min/max fields.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == ResourceIds.GetInt(333969))
            {
                // The values editor works on Attribute through Doc.ListViews, so the combo is
                // rebuilt from Attribute.ListValues and the shared list is then emptied.
                Values_Fixed_PopulateModel();
                Values_ClearDocView();
            }
            else if (requestCode == ResourceIds.GetInt(333973))
            {
                // If the keyboard left the integer minimum empty, a resources string is put back
                // instead of leaving a blank field; setting the text also fires
                // IntegerMinText_TextChanged.
                if (IntegerMinValue_PanelIntegerButtonInput.EditComponent.Text == "")
                {
                    IntegerMinValue_PanelIntegerButtonInput.EditComponent.Text = resources[ResourceIds.GetInt(333977)];
                }
            }
            else if (requestCode == ResourceIds.GetInt(333981))
            {
                // Same empty-text handling for the integer maximum field.
                if (IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Text == "")
                {
                    IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Text = resources[ResourceIds.GetInt(333985)];
                }
            }
            else if (requestCode == ResourceIds.GetInt(333989))
            {
                // Same empty-text handling for the real minimum field.
                if (RealMinValue_PanelDoubleButtonInput.EditComponent.Text == "")
                {
                    RealMinValue_PanelDoubleButtonInput.EditComponent.Text = resources[ResourceIds.GetInt(333993)];
                }
            }
            else if (requestCode == ResourceIds.GetInt(333997))
            {
                // Same empty-text handling for the real maximum field.
                if (RealMaxValue_PanelDoubleButtonInput.EditComponent.Text == "")
                {
                    RealMaxValue_PanelDoubleButtonInput.EditComponent.Text = resources[ResourceIds.GetInt(334001)];
                }
            }
        }

        /// <summary>
        /// Sets titles and captions, wires every event, fills the combos and finally loads the
        /// attribute's values into the inputs. The order matters: the collections and handlers must
        /// exist before the combos are filled, and DefaultValueCheckLayout must run before the
        /// default value is written, because it clears the default inputs.
        /// </summary>
        private void Initialize()
        {
            if (New)
            {
                // Title differs for create and edit; CheckInputData reuses AppBar.Title as the
                // caption of its warnings.
                AppBar.Title = resources[0];
            }
            else
            {
                AppBar.Title = resources[1];
            }

            // Buttons are added in order, so their positions are what OnBarItemClicked compares
            // against.
            BottomBar.AddButtonWithImage(Android.Resource.Drawable.IcMenuCloseClearCancel, resources[3]);
            BottomBar.AddButtonWithImage(Android.Resource.Drawable.IcMenuCamera, resources[4]);
            BottomBar.AddButtonWithImage(Android.Resource.Drawable.IcMenuGallery, resources[5]);


            // Registers this activity as the bar listener so OnBarItemClicked receives the button
            // presses.
            BottomBar.RegisterBarListener(this);


            // Each panel comes from the layout set in OnCreate; a missing id would leave the field
            // null and fail at its first use below.
            Name_PanelTextInput = FindViewById<PanelTextInput>(Resource.Id.dlgEditGISAttribute_Name);
            Prompt_PanelTextInput = FindViewById<PanelTextInput>(Resource.Id.dlgEditGISAttribute_Prompt);
            Type_PanelComboInput = FindViewById<PanelComboInput>(Resource.Id.dlgEditGISAttribute_Type);
            Mode_PanelComboInput = FindViewById<PanelComboInput>(Resource.Id.dlgEditGISAttribute_Mode);
            Values_PanelButtonInput = FindViewById<PanelButtonInput>(Resource.Id.dlgEditGISAttribute_Values);
            Values_PanelComboInput = FindViewById<PanelComboInput>(Resource.Id.dlgEditGISAttribute_Values_Fixed);
            FixedList_PanelSwitchInput = FindViewById<PanelSwitchInput>(Resource.Id.dlgEditGISAttribute_FixedList);
            Require_PanelSwitchInput = FindViewById<PanelSwitchInput>(Resource.Id.dlgEditGISAttribute_Require);
            StringValue_PanelTextInput = FindViewById<PanelTextInput>(Resource.Id.dlgEditGISAttribute_StringValue);
            IntegerMinValue_PanelIntegerButtonInput = FindViewById<PanelIntegerButtonInput>(Resource.Id.dlgEditGISAttribute_IntegerMinValue);
            IntegerMaxValue_PanelIntegerButtonInput = FindViewById<PanelIntegerButtonInput>(Resource.Id.dlgEditGISAttribute_IntegerMaxValue);
            RealMinValue_PanelDoubleButtonInput = FindViewById<PanelDoubleButtonInput>(Resource.Id.dlgEditGISAttribute_RealMinValue);
            RealMaxValue_PanelDoubleButtonInput = FindViewById<PanelDoubleButtonInput>(Resource.Id.dlgEditGISAttribute_RealMaxValue);
            IntegerValue_PanelIntegerInput = FindViewById<PanelIntegerInput>(Resource.Id.dlgEditGISAttribute_IntegerValue);
            RealValue_PanelDoubleInput = FindViewById<PanelDoubleInput>(Resource.Id.dlgEditGISAttribute_RealValue);
            BooleanValue_PanelSwitchInput = FindViewById<PanelSwitchInput>(Resource.Id.dlgEditGISAttribute_BooleanValue);


            Name_PanelTextInput.Caption = resources[22];
            Prompt_PanelTextInput.Caption = resources[23];
            Type_PanelComboInput.Caption = resources[24];
            Mode_PanelComboInput.Caption = resources[25];
            Values_PanelButtonInput.Caption = resources[26];
            Values_PanelComboInput.Caption = resources[27];
            FixedList_PanelSwitchInput.Caption = resources[28];
            Require_PanelSwitchInput.Caption = resources[29];
            StringValue_PanelTextInput.Caption = resources[30];
            IntegerMinValue_PanelIntegerButtonInput.Caption = resources[31];
            IntegerMaxValue_PanelIntegerButtonInput.Caption = resources[32];
            IntegerValue_PanelIntegerInput.Caption = resources[33];
            RealMinValue_PanelDoubleButtonInput.Caption = resources[34];
            RealMaxValue_PanelDoubleButtonInput.Caption = resources[35];
            // The four bound fields get a read-only flag from ResourceIds; their values are
            // changed through MinMaxEdit_Click's menu and the keyboard activity.
            IntegerMinValue_PanelIntegerButtonInput.EditComponent.ReadOnly = ResourceIds.GetInt(334129) != 0;
            IntegerMaxValue_PanelIntegerButtonInput.EditComponent.ReadOnly = ResourceIds.GetInt(334133) != 0;
            RealMinValue_PanelDoubleButtonInput.EditComponent.ReadOnly = ResourceIds.GetInt(334145) != 0;
            RealMaxValue_PanelDoubleButtonInput.EditComponent.ReadOnly = ResourceIds.GetInt(334149) != 0;
            RealValue_PanelDoubleInput.Caption = resources[38];
            BooleanValue_PanelSwitchInput.Caption = resources[39];


            // Styles the values button with the same red gradient as its background colour and as
            // the button drawable.
            Values_PanelButtonInput.SetButtonBackgroundColor(Resources.GetDrawable(Resource.Drawable.my_gradient_red));
            Values_PanelButtonInput.Button.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.my_gradient_red));
            Values_PanelButtonInput.Button.Text = resources[40];
            // The button opens the values editor through Values_Click.
            Values_PanelButtonInput.Button.Clickable = ResourceIds.GetInt(334181) != 0;
            Values_PanelButtonInput.Button.Click += Values_Click;


            // Five type entries in GISAttributeType order, since positions are cast directly to
            // that enum.
            AttributeTypeCollection = new ArrayList();
            AttributeTypeCollection.Add(resources[ResourceIds.GetInt(334185)]);
            AttributeTypeCollection.Add(resources[ResourceIds.GetInt(334189)]);
            AttributeTypeCollection.Add(resources[ResourceIds.GetInt(334193)]);
            AttributeTypeCollection.Add(resources[ResourceIds.GetInt(334197)]);
            AttributeTypeCollection.Add(resources[ResourceIds.GetInt(334201)]);


            // Three mode entries in GISAttributeMode order, read back as a position in
            // CheckInputData.
            AttributeModeCollection = new ArrayList();
            AttributeModeCollection.Add(resources[ResourceIds.GetInt(334205)]);
            AttributeModeCollection.Add(resources[ResourceIds.GetInt(334209)]);
            AttributeModeCollection.Add(resources[ResourceIds.GetInt(334213)]);


            // Both lists start empty; Values_Fixed_PopulateModel fills the first and the loop
            // below copies from it into the second.
            AttributeTypeCollection_Fixed = new ArrayList();
            AttributeValuesCollection_Fixed = new ArrayList();


            // The handler is attached before the spinner is filled so the panel visibility for the
            // initial type is set by the same code that handles later changes.
            Type_PanelComboInput.ComboComponent.ItemSelected += Type_ComboBoxItemSelected;
            // The initial selection is the attribute's type as a position, matching
            // AttributeTypePosition set in OnCreate.
            Type_PanelComboInput.ComboComponent.SetSpinner(Type_PanelComboInput.Caption, AttributeTypeCollection, ((Int16)Attribute.Type));


            // Subscribed before Values_Fixed_PopulateModel fills the values combo below.
            Values_PanelComboInput.ComboComponent.ItemSelected += Values_ComboBoxItemSelected;
            Mode_PanelComboInput.ComboComponent.SetSpinner(Mode_PanelComboInput.Caption, AttributeModeCollection, ((Int16)Attribute.Mode));


            // Both integer bound fields share the menu handler; each has its own text handler that
            // turns the field's text into a bound on the default-value input and on Attribute.
            IntegerMinValue_PanelIntegerButtonInput.EditComponent.AfterTextChanged += IntegerMinText_TextChanged;
            IntegerMaxValue_PanelIntegerButtonInput.EditComponent.AfterTextChanged += IntegerMaxText_TextChanged;
            IntegerMinValue_PanelIntegerButtonInput.EditComponent.OnEditButtonClick += MinMaxEdit_Click;
            IntegerMaxValue_PanelIntegerButtonInput.EditComponent.OnEditButtonClick += MinMaxEdit_Click;


            // Same wiring for the two real bound fields.
            RealMinValue_PanelDoubleButtonInput.EditComponent.AfterTextChanged += RealMinText_TextChanged;
            RealMaxValue_PanelDoubleButtonInput.EditComponent.AfterTextChanged += RealMaxText_TextChanged;
            RealMinValue_PanelDoubleButtonInput.EditComponent.OnEditButtonClick += MinMaxEdit_Click;
            RealMaxValue_PanelDoubleButtonInput.EditComponent.OnEditButtonClick += MinMaxEdit_Click;


            // Fills the values combo from Attribute.ListValues using the type position just set on
            // the type combo.
            Values_Fixed_PopulateModel();


            // Copies value strings from the combo list into AttributeValuesCollection_Fixed;
            // start, step and how far the loop stops short of the end all come from ResourceIds.
            // This copy is what cancel parses back into the attribute.
            for (int i = ResourceIds.GetInt(334217); i < AttributeTypeCollection_Fixed.Count - ResourceIds.GetInt(334225); i += ResourceIds.GetInt(334221))
            {
                AttributeValuesCollection_Fixed.Add(AttributeTypeCollection_Fixed[i]);
            }


            // Loads the stored name, prompt and both flags; the casts to bool require FixedList
            // and Require to hold booleans.
            Name_PanelTextInput.EditComponent.Text = Attribute.Name;
            Prompt_PanelTextInput.EditComponent.Text = Attribute.Prompt;
            FixedList_PanelSwitchInput.SwitchComponent.Checked = (bool)(Attribute.FixedList);
            Require_PanelSwitchInput.SwitchComponent.Checked = (bool)(Attribute.Require);


            // Subscribed only after the name is loaded, so writing the stored name does not
            // trigger the prompt mirroring.
            Name_PanelTextInput.EditComponent.AfterTextChanged += Name_TextChanged;


            // Resets the default inputs and sets bound fields for the selected type before the
            // stored default value is written over them.
            DefaultValueCheckLayout();


            // The default value is unboxed by type, so its runtime type must match: string for
            // text, int for integer, double for real, bool for boolean; a mismatch throws an
            // InvalidCastException.
            if (Attribute.DefaultValue != null)
            {
                if (Attribute.Type == GISAttributeType.cText)
                {
                    StringValue_PanelTextInput.EditComponent.Text = ((string)Attribute.DefaultValue);
                }
                else if (Attribute.Type == GISAttributeType.cInteger)
                {
                    IntegerValue_PanelIntegerInput.EditComponent.Value = (int)Attribute.DefaultValue;
                }
                else if (Attribute.Type == GISAttributeType.cReal)
                {
                    RealValue_PanelDoubleInput.EditComponent.Value = (double)Attribute.DefaultValue;
                }
                else if (Attribute.Type == GISAttributeType.cBoolean)
                {
                    BooleanValue_PanelSwitchInput.SwitchComponent.Checked = (bool)Attribute.DefaultValue;
                }
            }


            // Places the cursor on the name so the user can start typing there.
            Name_PanelTextInput.EditComponent.RequestFocus();
        }

        /// <summary>
        /// Rebuilds the values combo from Attribute.ListValues, formatting each value as text for
        /// the type currently selected in the combo, then appends one more entry and chooses which
        /// values panel to show. Called on setup, after the values editor returns, and when the
        /// type changes.
        /// </summary>
        private void Values_Fixed_PopulateModel()
        {
            AttributeTypeCollection_Fixed.Clear();
            for (int i = ResourceIds.GetInt(334241); i < Attribute.ListValues.Count; i += ResourceIds.GetInt(334249))
            {
                // The type is read from the combo rather than Attribute.Type, because the user may
                // have switched types without saving.
                if ((GISAttributeType)Type_PanelComboInput.ComboComponent.SelectedItemPosition == GISAttributeType.cReal)
                {
                    // Real values are formatted with the shared number format, which
                    // Common.StringToDouble in PopulateModel reads back; the cast requires each
                    // entry to be a boxed double.
                    string v = ((double)Attribute.ListValues[i]).ToString(Common.nfs.nfi);
                    AttributeTypeCollection_Fixed.Add(v);
                }
                else
                {
                    AttributeTypeCollection_Fixed.Add(Attribute.ListValues[i].ToString());

                }
            }


            // The appended entry is the one Values_ComboBoxItemSelected reacts to by opening the
            // editor.
            AttributeTypeCollection_Fixed.Add(resources[ResourceIds.GetInt(334253)] + StringTable.GetString2(438));


            // The entry count decides whether the button or the combo is shown.
            if (AttributeTypeCollection_Fixed.Count > ResourceIds.GetInt(334257))
            {
                Values_PanelButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334261);
                Values_PanelComboInput.Visibility = (ViewStates)ResourceIds.GetInt(334265);
            }
            else
            {
                Values_PanelButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334269);
                Values_PanelComboInput.Visibility = (ViewStates)ResourceIds.GetInt(334273);
            }


            // For two type positions the count-based choice is overridden with fixed visibilities.
            if ((Type_PanelComboInput.ComboComponent.SelectedItemPosition == ResourceIds.GetInt(334277)) || (Type_PanelComboInput.ComboComponent.SelectedItemPosition == ResourceIds.GetInt(334281)))
            {
                Values_PanelButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334285);
                Values_PanelComboInput.Visibility = (ViewStates)ResourceIds.GetInt(334289);
            }


            // BeginUpdate and EndUpdate bracket the refill of the spinner with its new list and
            // the initial selection from ResourceIds.
            Values_PanelComboInput.ComboComponent.BeginUpdate();
            Values_PanelComboInput.ComboComponent.SetSpinner(Values_PanelComboInput.Caption, AttributeTypeCollection_Fixed, ResourceIds.GetInt(334293));
            Values_PanelComboInput.ComboComponent.EndUpdate();
        }

        /// <summary>
        /// Clears the three default-value inputs, then for integer or real types loads the bound
        /// fields from Attribute and copies them into the default input's limits. A bound that is
        /// unchecked or null gets value 0 and the placeholder text resources[46]; the text handlers
        /// and CheckInputData treat that text as no bound. Text and boolean types only get the
        /// reset.
        /// </summary>
        private void DefaultValueCheckLayout()
        {
            StringValue_PanelTextInput.EditComponent.Text = "";
            IntegerValue_PanelIntegerInput.EditComponent.Value = 0;
            RealValue_PanelDoubleInput.EditComponent.Value = 0.0;


            // The position is cast to GISAttributeType, relying on the combo order.
            if ((GISAttributeType)Type_PanelComboInput.ComboComponent.SelectedItemPosition == GISAttributeType.cInteger)
            {
                if (Attribute.CheckMinValue && (Attribute.MinValue != null))
                {
                    // A bound that Convert.ToInt32 cannot convert is ignored, leaving the field's
                    // current value; the check flag is still set.
                    try
                    {
                        IntegerMinValue_PanelIntegerButtonInput.EditComponent.Value = Convert.ToInt32(Attribute.MinValue);
                    }
                    catch { }

                    IntegerValue_PanelIntegerInput.EditComponent.CheckMinValue = true;
                }
                else
                {
                    // Value is set to 0 before the text so the field holds a number while its text
                    // shows the placeholder; the text assignment can also fire
                    // IntegerMinText_TextChanged, which clears the check flag again.
                    IntegerMinValue_PanelIntegerButtonInput.EditComponent.Value = 0;

                    IntegerMinValue_PanelIntegerButtonInput.EditComponent.Text = resources[46];
                    IntegerValue_PanelIntegerInput.EditComponent.CheckMinValue = false;
                }


                if (Attribute.CheckMaxValue && (Attribute.MaxValue != null))
                {
                    try
                    {
                        IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Value = Convert.ToInt32(Attribute.MaxValue);
                    }
                    catch { }

                    IntegerValue_PanelIntegerInput.EditComponent.CheckMaxValue = true;
                }
                else
                {
                    IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Value = 0;

                    IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Text = resources[46];
                    IntegerValue_PanelIntegerInput.EditComponent.CheckMaxValue = false;
                }


                // The limits are copied from the button fields even when unchecked, in which case
                // they are the 0 set above with the check flag off.
                IntegerValue_PanelIntegerInput.EditComponent.MinValue = IntegerMinValue_PanelIntegerButtonInput.EditComponent.Value;
                IntegerValue_PanelIntegerInput.EditComponent.MaxValue = IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Value;
            }
            else if ((GISAttributeType)Type_PanelComboInput.ComboComponent.SelectedItemPosition == GISAttributeType.cReal)
            {
                if (Attribute.CheckMinValue && (Attribute.MinValue != null))
                {
                    try
                    {
                        RealMinValue_PanelDoubleButtonInput.EditComponent.Value = Convert.ToDouble(Attribute.MinValue);
                    }
                    catch { }

                    RealValue_PanelDoubleInput.EditComponent.CheckMinValue = true;
                }
                else
                {
                    RealMinValue_PanelDoubleButtonInput.EditComponent.Value = 0.0;

                    RealMinValue_PanelDoubleButtonInput.EditComponent.Text = resources[46];
                    RealValue_PanelDoubleInput.EditComponent.CheckMinValue = false;
                }


                if (Attribute.CheckMaxValue && (Attribute.MaxValue != null))
                {
                    try
                    {
                        RealMaxValue_PanelDoubleButtonInput.EditComponent.Value = Convert.ToDouble(Attribute.MaxValue);
                    }
                    catch { }

                    RealValue_PanelDoubleInput.EditComponent.CheckMaxValue = true;
                }
                else
                {
                    RealMaxValue_PanelDoubleButtonInput.EditComponent.Value = 0.0;

                    RealMaxValue_PanelDoubleButtonInput.EditComponent.Text = resources[46];
                    RealValue_PanelDoubleInput.EditComponent.CheckMaxValue = false;
                }


                RealValue_PanelDoubleInput.EditComponent.MinValue = RealMinValue_PanelDoubleButtonInput.EditComponent.Value;
                RealValue_PanelDoubleInput.EditComponent.MaxValue = RealMaxValue_PanelDoubleButtonInput.EditComponent.Value;
            }
        }

        /// <summary>
        /// Parses the value strings captured in Initialize back into Attribute.ListValues according
        /// to Attribute.Type. Only text, integer and real produce entries; for a boolean attribute,
        /// or any other type, the list is left empty after the Clear.
        /// </summary>
        private void PopulateModel()
        {
            // Clearing first means the result is exactly the captured snapshot, whatever the
            // values editor added or removed.
            Attribute.ListValues.Clear();
            for (int i = ResourceIds.GetInt(334393); i < AttributeValuesCollection_Fixed.Count; i += ResourceIds.GetInt(334405))
            {
                if (Attribute.Type == GISAttributeType.cText)
                {
                    Attribute.ListValues.Add(AttributeValuesCollection_Fixed[i]);
                }
                else if (Attribute.Type == GISAttributeType.cInteger)
                {
                    // Integer strings go through Common.StringToInt, real strings through
                    // Common.StringToDouble, matching how Values_Fixed_PopulateModel formatted
                    // them.
                    Attribute.ListValues.Add(Common.StringToInt((string)AttributeValuesCollection_Fixed[i]));
                }
                else if (Attribute.Type == GISAttributeType.cReal)
                {
                    Attribute.ListValues.Add(Common.StringToDouble((string)AttributeValuesCollection_Fixed[i]));
                }
            }
        }

        /// <summary>
        /// Validates the name and prompt, showing one warning and focusing the offending field on
        /// the first failure. On success it writes every input into Attribute and makes Attribute
        /// the only entry of Doc.ListViews. Returns false without changing Attribute when any check
        /// fails.
        /// </summary>
        private bool CheckInputData()
        {
            bool result = true;


            // Validity, the duplicate check and the stored Name all use the trimmed name.
            if (!Common.ValidNameExt(Name_PanelTextInput.EditComponent.Text.Trim()))
            {
                result = false;
                Messages.MessageWarningOK(this, AppBar.Title, resources[6]);
                Name_PanelTextInput.EditComponent.RequestFocus();
            }
            else
            {
                GISAttribute TmpAttribute;

                // Uniqueness is enforced for new and edited attributes. An edited attribute may
                // keep its own name without matching itself.
                if (Feature.FindAttribute(Name_PanelTextInput.EditComponent.Text.Trim(), out TmpAttribute) && (New || TmpAttribute != Attribute))
                {
                    result = false;
                    Messages.MessageWarningOK(this, AppBar.Title, resources[7]);
                    Name_PanelTextInput.EditComponent.RequestFocus();
                }
                else if (Prompt_PanelTextInput.EditComponent.Text.Trim().Length <= 0)
                {
                    result = false;
                    Messages.MessageWarningOK(this, AppBar.Title, resources[8]);
                    Prompt_PanelTextInput.EditComponent.RequestFocus();
                }
            }


            if (result)
            {
                // A new attribute receives its unique ID from the document counters only here,
                // after validation, so a cancelled or failed create uses no ID.
                if (New)
                {
                    Attribute.ID = Doc.Counters.GetUniqueID();
                }
                Attribute.Name = Name_PanelTextInput.EditComponent.Text.Trim();
                // The prompt is checked after trimming but stored as typed, surrounding spaces
                // included.
                Attribute.Prompt = Prompt_PanelTextInput.EditComponent.Text;
                // Type and mode come from combo positions, relying on the collections matching the
                // enum order.
                Attribute.Type = (GISAttributeType)(Type_PanelComboInput.ComboComponent.SelectedItemPosition);
                Attribute.Mode = (GISAttributeMode)(Mode_PanelComboInput.ComboComponent.SelectedItemPosition);
                Attribute.FixedList = FixedList_PanelSwitchInput.SwitchComponent.Checked;
                Attribute.Require = Require_PanelSwitchInput.SwitchComponent.Checked;

                // Only the branch for the chosen type writes a default; text and boolean types
                // leave CheckMinValue, CheckMaxValue and the bounds as they already were on
                // Attribute.
                if (Attribute.Type == GISAttributeType.cText)
                {
                    Attribute.DefaultValue = StringValue_PanelTextInput.EditComponent.Text;
                }
                else if (Attribute.Type == GISAttributeType.cInteger)
                {
                    // A bound counts as set whenever its text is not the placeholder
                    // resources[46]; the stored value is the field's numeric Value either way.
                    Attribute.CheckMinValue = (IntegerMinValue_PanelIntegerButtonInput.EditComponent.Text != resources[46]);
                    Attribute.CheckMaxValue = (IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Text != resources[46]);
                    Attribute.MinValue = IntegerMinValue_PanelIntegerButtonInput.EditComponent.Value;
                    Attribute.MaxValue = IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Value;
                    Attribute.DefaultValue = IntegerValue_PanelIntegerInput.EditComponent.Value;
                }
                else if (Attribute.Type == GISAttributeType.cReal)
                {
                    Attribute.CheckMinValue = (RealMinValue_PanelDoubleButtonInput.EditComponent.Text != resources[46]);
                    Attribute.CheckMaxValue = (RealMaxValue_PanelDoubleButtonInput.EditComponent.Text != resources[46]);
                    Attribute.MinValue = RealMinValue_PanelDoubleButtonInput.EditComponent.Value;
                    Attribute.MaxValue = RealMaxValue_PanelDoubleButtonInput.EditComponent.Value;
                    Attribute.DefaultValue = RealValue_PanelDoubleInput.EditComponent.Value;
                }
                else if (Attribute.Type == GISAttributeType.cBoolean)
                {
                    Attribute.DefaultValue = BooleanValue_PanelSwitchInput.SwitchComponent.Checked;
                }


                // The list is created on first use, then cleared, so after a save it holds exactly
                // this attribute.
                if (Doc.ListViews == null)
                {
                    Doc.ListViews = new System.Collections.Generic.List<GISAttribute>();
                }
                Doc.ListViews.Clear();
                Doc.ListViews.Add(Attribute);
            }

            return result;
        }

        /// <summary>
        /// Empties the shared document list after the values editor returns; a null list is left as
        /// null.
        /// </summary>
        private void Values_ClearDocView()
        {
            if (Doc.ListViews != null)
            {
                Doc.ListViews.Clear();
            }
        }


        /// <summary>
        /// Shows the panels that belong to the selected type, then handles a real type change: if
        /// list values exist it asks for confirmation first, otherwise it refreshes the values
        /// combo and bound fields straight away. Declining resets the combo to the previous type.
        /// </summary>
        private void Type_ComboBoxItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The prompt separator is reset on every call; only the last type branch sets it
            // differently.
            Prompt_PanelTextInput.Separator_Visibility = (ViewStates)ResourceIds.GetInt(334469);


            // Each branch sets all eleven panels so no visibility from the previous type carries
            // over; the first position is compared to 0 and the others to ResourceIds values.
            if (e.Position == 0)
            {
                StringValue_PanelTextInput.Visibility = (ViewStates)ResourceIds.GetInt(334473);
                IntegerValue_PanelIntegerInput.Visibility = (ViewStates)ResourceIds.GetInt(334477);
                RealValue_PanelDoubleInput.Visibility = (ViewStates)ResourceIds.GetInt(334481);
                BooleanValue_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334485);
                IntegerMinValue_PanelIntegerButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334489);
                IntegerMaxValue_PanelIntegerButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334493);
                RealMinValue_PanelDoubleButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334497);
                RealMaxValue_PanelDoubleButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334501);
                FixedList_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334505);
                Require_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334509);
                Mode_PanelComboInput.Visibility = (ViewStates)ResourceIds.GetInt(334513);
            }

            else if (e.Position == ResourceIds.GetInt(334517))
            {
                StringValue_PanelTextInput.Visibility = (ViewStates)ResourceIds.GetInt(334521);
                IntegerValue_PanelIntegerInput.Visibility = (ViewStates)ResourceIds.GetInt(334525);
                RealValue_PanelDoubleInput.Visibility = (ViewStates)ResourceIds.GetInt(334529);
                BooleanValue_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334533);
                IntegerMinValue_PanelIntegerButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334537);
                IntegerMaxValue_PanelIntegerButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334541);
                RealMinValue_PanelDoubleButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334545);
                RealMaxValue_PanelDoubleButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334549);
                FixedList_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334553);
                Require_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334557);
                Mode_PanelComboInput.Visibility = (ViewStates)ResourceIds.GetInt(334561);
            }

            else if (e.Position == ResourceIds.GetInt(334565))
            {
                StringValue_PanelTextInput.Visibility = (ViewStates)ResourceIds.GetInt(334569);
                IntegerValue_PanelIntegerInput.Visibility = (ViewStates)ResourceIds.GetInt(334573);
                RealValue_PanelDoubleInput.Visibility = (ViewStates)ResourceIds.GetInt(334577);
                BooleanValue_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334581);
                IntegerMinValue_PanelIntegerButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334585);
                IntegerMaxValue_PanelIntegerButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334589);
                RealMinValue_PanelDoubleButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334593);
                RealMaxValue_PanelDoubleButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334597);
                FixedList_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334601);
                Require_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334605);
                Mode_PanelComboInput.Visibility = (ViewStates)ResourceIds.GetInt(334609);
            }

            else if (e.Position == ResourceIds.GetInt(334613))
            {
                StringValue_PanelTextInput.Visibility = (ViewStates)ResourceIds.GetInt(334617);
                IntegerValue_PanelIntegerInput.Visibility = (ViewStates)ResourceIds.GetInt(334621);
                RealValue_PanelDoubleInput.Visibility = (ViewStates)ResourceIds.GetInt(334625);
                BooleanValue_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334629);
                IntegerMinValue_PanelIntegerButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334633);
                IntegerMaxValue_PanelIntegerButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334637);
                RealMinValue_PanelDoubleButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334641);
                RealMaxValue_PanelDoubleButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334645);
                FixedList_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334649);
                Require_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334653);
                Mode_PanelComboInput.Visibility = (ViewStates)ResourceIds.GetInt(334657);
            }

            else if (e.Position == ResourceIds.GetInt(334661))
            {
                StringValue_PanelTextInput.Visibility = (ViewStates)ResourceIds.GetInt(334665);
                IntegerValue_PanelIntegerInput.Visibility = (ViewStates)ResourceIds.GetInt(334669);
                RealValue_PanelDoubleInput.Visibility = (ViewStates)ResourceIds.GetInt(334673);
                BooleanValue_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334677);
                IntegerMinValue_PanelIntegerButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334681);
                IntegerMaxValue_PanelIntegerButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334685);
                RealMinValue_PanelDoubleButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334689);
                RealMaxValue_PanelDoubleButtonInput.Visibility = (ViewStates)ResourceIds.GetInt(334693);
                FixedList_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334697);
                Require_PanelSwitchInput.Visibility = (ViewStates)ResourceIds.GetInt(334701);
                Mode_PanelComboInput.Visibility = (ViewStates)ResourceIds.GetInt(334705);
                // Only this branch changes the prompt separator after the reset at the top.
                Prompt_PanelTextInput.Separator_Visibility = (ViewStates)ResourceIds.GetInt(334709);
            }



            // A selection equal to the last accepted position, such as the initial one or the
            // reset done by the decline path, skips the prompt.
            if (AttributeTypePosition != e.Position)
            {
                // Existing list values were formatted for the old type, so they may not parse
                // under the new one; the user must agree to lose them.
                if (Attribute.ListValues.Count > ResourceIds.GetInt(334713))
                {
                    // The dialog answers through a callback, so the panels already show the new
                    // type while the question is open.
                    Messages.MessageInformationYesNo(this, AppBar.Title, resources[ResourceIds.GetInt(334717)], delegate (MIRITIA.Messages.DialogButton x)
                    {
                        // On the confirming answer the values are cleared and the combo and bounds
                        // are rebuilt for the new type; the accepted position is read from the
                        // combo when the answer arrives.
                        if ((int)x == ResourceIds.GetInt(334721))
                        {
                            Attribute.ListValues.Clear();

                            Values_Fixed_PopulateModel();
                            DefaultValueCheckLayout();

                            AttributeTypePosition = Type_PanelComboInput.ComboComponent.SelectedItemPosition;
                        }
                        else
                        {
                            // Going back to the old position fires this handler again with a
                            // position equal to AttributeTypePosition, which restores the old
                            // type's panels through the branches above and the else branch below.
                            Type_PanelComboInput.ComboComponent.SetSelection(AttributeTypePosition);
                        }
                    });
                }
                else
                {
                    Values_Fixed_PopulateModel();
                    DefaultValueCheckLayout();

                    AttributeTypePosition = e.Position;
                }
            }
            else
            {
                // Keeps the stored position in step when the selection did not change type.
                AttributeTypePosition = e.Position;
            }
        }

        /// <summary>
        /// Only the entry at a ResourceIds offset from the end of the values list opens the editor;
        /// picking an ordinary value does nothing.
        /// </summary>
        private void Values_ComboBoxItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            if (e.Position == AttributeTypeCollection_Fixed.Count - ResourceIds.GetInt(334725))
            {
                Edit();
            }
        }

        private void Values_Click(object sender, EventArgs e)
        {
            Edit();
        }

        /// <summary>
        /// Passes the attribute to the values editor through Doc.ListViews and starts it for a
        /// result. For integer and real types it also sends the default field's check flags and the
        /// two bound values, so the editor gets the limits currently on screen rather than those
        /// last saved.
        /// </summary>
        private void Edit()
        {
            // The shared list is created if absent and cleared so the attribute is its only entry.
            if (Doc.ListViews == null)
            {
                Doc.ListViews = new System.Collections.Generic.List<GISAttribute>();
            }
            Doc.ListViews.Clear();
            Doc.ListViews.Add(Attribute);


            Intent intent = new Intent(this, typeof(dlgGISAttributeValues));
            // The type is sent as the combo position, which may differ from Attribute.Type until
            // the user saves.
            intent.PutExtra(StringTable.GetString2(445), Type_PanelComboInput.ComboComponent.SelectedItemPosition);


            if ((GISAttributeType)Type_PanelComboInput.ComboComponent.SelectedItemPosition == GISAttributeType.cInteger)
            {
                intent.PutExtra(StringTable.GetString2(63876), IntegerValue_PanelIntegerInput.EditComponent.CheckMinValue);
                intent.PutExtra(StringTable.GetString2(63905), IntegerValue_PanelIntegerInput.EditComponent.CheckMaxValue);
                intent.PutExtra(StringTable.GetString2(63934), IntegerMinValue_PanelIntegerButtonInput.EditComponent.Value);
                intent.PutExtra(StringTable.GetString2(63953), IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Value);
            }
            else if ((GISAttributeType)Type_PanelComboInput.ComboComponent.SelectedItemPosition == GISAttributeType.cReal)
            {
                intent.PutExtra(StringTable.GetString2(63876), RealValue_PanelDoubleInput.EditComponent.CheckMinValue);
                intent.PutExtra(StringTable.GetString2(63905), RealValue_PanelDoubleInput.EditComponent.CheckMaxValue);
                intent.PutExtra(StringTable.GetString2(63934), RealMinValue_PanelDoubleButtonInput.EditComponent.Value);
                intent.PutExtra(StringTable.GetString2(63953), RealMaxValue_PanelDoubleButtonInput.EditComponent.Value);
            }


            // OnActivityResult handles the return, rebuilding the combo and emptying the shared
            // list.
            StartActivityForResult(intent, ResourceIds.GetInt(334737));
        }


        /// <summary>
        /// Any text other than the placeholder makes the integer minimum active: the default
        /// input's lower limit and Attribute.MinValue both take the field's value at once. The
        /// placeholder only turns the check off and leaves Attribute.MinValue unchanged.
        /// </summary>
        private void IntegerMinText_TextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (IntegerMinValue_PanelIntegerButtonInput.EditComponent.Text != resources[46])
            {
                IntegerValue_PanelIntegerInput.EditComponent.CheckMinValue = true;
                IntegerValue_PanelIntegerInput.EditComponent.MinValue = IntegerMinValue_PanelIntegerButtonInput.EditComponent.Value;
                // This immediate write to the model is why OnCreate keeps SavedBounds and cancel
                // restores it.
                Attribute.MinValue = IntegerMinValue_PanelIntegerButtonInput.EditComponent.Value;
            }
            else
            {
                IntegerValue_PanelIntegerInput.EditComponent.CheckMinValue = false;
            }
        }

        /// <summary>
        /// Mirror of the minimum handler for the integer maximum, writing Attribute.MaxValue live.
        /// </summary>
        private void IntegerMaxText_TextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Text != resources[46])
            {
                IntegerValue_PanelIntegerInput.EditComponent.CheckMaxValue = true;
                IntegerValue_PanelIntegerInput.EditComponent.MaxValue = IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Value;
                Attribute.MaxValue = IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Value;
            }
            else
            {
                IntegerValue_PanelIntegerInput.EditComponent.CheckMaxValue = false;
            }
        }


        /// <summary>
        /// Real counterpart of the integer minimum handler, with a double value.
        /// </summary>
        private void RealMinText_TextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (RealMinValue_PanelDoubleButtonInput.EditComponent.Text != resources[46])
            {
                RealValue_PanelDoubleInput.EditComponent.CheckMinValue = true;
                RealValue_PanelDoubleInput.EditComponent.MinValue = RealMinValue_PanelDoubleButtonInput.EditComponent.Value;
                Attribute.MinValue = RealMinValue_PanelDoubleButtonInput.EditComponent.Value;
            }
            else
            {
                RealValue_PanelDoubleInput.EditComponent.CheckMinValue = false;
            }
        }

        /// <summary>
        /// Real counterpart of the integer maximum handler, writing Attribute.MaxValue live.
        /// </summary>
        private void RealMaxText_TextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (RealMaxValue_PanelDoubleButtonInput.EditComponent.Text != resources[46])
            {
                RealValue_PanelDoubleInput.EditComponent.CheckMaxValue = true;
                RealValue_PanelDoubleInput.EditComponent.MaxValue = RealMaxValue_PanelDoubleButtonInput.EditComponent.Value;
                Attribute.MaxValue = RealMaxValue_PanelDoubleButtonInput.EditComponent.Value;
            }
            else
            {
                RealValue_PanelDoubleInput.EditComponent.CheckMaxValue = false;
            }
        }

        /// <summary>
        /// For a new attribute, copies the name into the prompt while the prompt is short enough;
        /// once the prompt is longer than the ResourceIds limit, further name edits leave it alone.
        /// </summary>
        private void Name_TextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
        {
            if (New)
            {
                if (Prompt_PanelTextInput.EditComponent.Text.Length <= ResourceIds.GetInt(334741))
                {
                    Prompt_PanelTextInput.EditComponent.Text = Name_PanelTextInput.EditComponent.Text;
                }
            }
        }


        /// <summary>
        /// Builds the same two-entry action menu for every bound field and shows it with the
        /// callback for the field that raised the click, identified by comparing the sender with
        /// each edit component.
        /// </summary>
        private void MinMaxEdit_Click(object sender, EventArgs e)
        {
            // The action ids come from ResourceIds and are matched in the four QuickAction
            // callbacks below.
            List<QuickAction> actionList = new List<QuickAction>();
            actionList.Add(new QuickAction(resources[10], (long)ResourceIds.GetInt(334797)));
            actionList.Add(new QuickAction(resources[11], (long)ResourceIds.GetInt(334805)));


            if (sender == IntegerMinValue_PanelIntegerButtonInput.EditComponent)
            {
                Dialogs.DialogMenuList(this, resources[12], actionList, ResourceIds.GetInt(334813) != 0, ResourceIds.GetInt(334817) != 0, Resources.GetDimensionPixelSize(Resource.Dimension.dialog_list_width), IntegerMinValue_PanelIntegerButtonInput_QuickAction);
            }
            else if (sender == IntegerMaxValue_PanelIntegerButtonInput.EditComponent)
            {
                Dialogs.DialogMenuList(this, resources[15], actionList, ResourceIds.GetInt(334829) != 0, ResourceIds.GetInt(334833) != 0, Resources.GetDimensionPixelSize(Resource.Dimension.dialog_list_width), IntegerMaxValue_PanelIntegerButtonInput_QuickAction);
            }
            else if (sender == RealMinValue_PanelDoubleButtonInput.EditComponent)
            {
                Dialogs.DialogMenuList(this, resources[ResourceIds.GetInt(334841)], actionList, ResourceIds.GetInt(334845) != 0, ResourceIds.GetInt(334849) != 0, Resources.GetDimensionPixelSize(Resource.Dimension.dialog_list_width), RealMinValue_PanelDoubleButtonInput_QuickAction);
            }
            else if (sender == RealMaxValue_PanelDoubleButtonInput.EditComponent)
            {
                Dialogs.DialogMenuList(this, resources[ResourceIds.GetInt(334857)], actionList, ResourceIds.GetInt(334861) != 0, ResourceIds.GetInt(334865) != 0, Resources.GetDimensionPixelSize(Resource.Dimension.dialog_list_width), RealMaxValue_PanelDoubleButtonInput_QuickAction);
            }
        }

        /// <summary>
        /// One action sets a preset value with a resources string as the text; the other opens the
        /// keyboard activity on this field. The result comes back to OnActivityResult under this
        /// field's request code.
        /// </summary>
        private void IntegerMinValue_PanelIntegerButtonInput_QuickAction(int PressedQuickAction)
        {
            if (PressedQuickAction == ResourceIds.GetInt(334873))
            {
                IntegerMinValue_PanelIntegerButtonInput.EditComponent.Value = ResourceIds.GetInt(334877);
                IntegerMinValue_PanelIntegerButtonInput.EditComponent.Text = resources[ResourceIds.GetInt(334881)];
            }
            else if (PressedQuickAction == ResourceIds.GetInt(334885))
            {
                // A field showing that resources string is emptied first so the keyboard starts
                // blank; if it is still blank on return, OnActivityResult puts the string back.
                if (IntegerMinValue_PanelIntegerButtonInput.EditComponent.Text == resources[ResourceIds.GetInt(334889)])
                {
                    IntegerMinValue_PanelIntegerButtonInput.EditComponent.Text = "";
                }


                // The keyboard activity is handed the title and the edit control before it is
                // started.
                BaseDlgKeyboardActivity.SetDlgKeyboard(resources[ResourceIds.GetInt(334893)], (EditText)IntegerMinValue_PanelIntegerButtonInput.EditComponent);


                Intent intent = new Intent(this, typeof(BaseDlgKeyboardActivity));
                StartActivityForResult(intent, ResourceIds.GetInt(334897));
            }
        }

        /// <summary>
        /// Same two actions for the integer maximum, with its own request code.
        /// </summary>
        private void IntegerMaxValue_PanelIntegerButtonInput_QuickAction(int PressedQuickAction)
        {
            if (PressedQuickAction == ResourceIds.GetInt(334901))
            {
                IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Value = ResourceIds.GetInt(334905);
                IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Text = resources[ResourceIds.GetInt(334909)];
            }
            else if (PressedQuickAction == ResourceIds.GetInt(334913))
            {
                if (IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Text == resources[ResourceIds.GetInt(334917)])
                {
                    IntegerMaxValue_PanelIntegerButtonInput.EditComponent.Text = "";
                }


                BaseDlgKeyboardActivity.SetDlgKeyboard(resources[ResourceIds.GetInt(334921)], (EditText)IntegerMaxValue_PanelIntegerButtonInput.EditComponent);


                Intent intent = new Intent(this, typeof(BaseDlgKeyboardActivity));
                StartActivityForResult(intent, ResourceIds.GetInt(334925));
            }
        }

        /// <summary>
        /// Real minimum version; its preset value comes from ResourceIds.GetDouble.
        /// </summary>
        private void RealMinValue_PanelDoubleButtonInput_QuickAction(int PressedQuickAction)
        {
            if (PressedQuickAction == ResourceIds.GetInt(334929))
            {
                RealMinValue_PanelDoubleButtonInput.EditComponent.Value = ResourceIds.GetDouble(334933);
                RealMinValue_PanelDoubleButtonInput.EditComponent.Text = resources[ResourceIds.GetInt(334941)];
            }
            else if (PressedQuickAction == ResourceIds.GetInt(334945))
            {
                if (RealMinValue_PanelDoubleButtonInput.EditComponent.Text == resources[ResourceIds.GetInt(334949)])
                {
                    RealMinValue_PanelDoubleButtonInput.EditComponent.Text = "";
                }


                BaseDlgKeyboardActivity.SetDlgKeyboard(resources[ResourceIds.GetInt(334953)], (EditText)RealMinValue_PanelDoubleButtonInput.EditComponent);


                Intent intent = new Intent(this, typeof(BaseDlgKeyboardActivity));
                StartActivityForResult(intent, ResourceIds.GetInt(334957));
            }
        }

        /// <summary>
        /// Real maximum version, with its own preset value and request code.
        /// </summary>
        private void RealMaxValue_PanelDoubleButtonInput_QuickAction(int PressedQuickAction)
        {
            if (PressedQuickAction == ResourceIds.GetInt(334961))
            {
                RealMaxValue_PanelDoubleButtonInput.EditComponent.Value = ResourceIds.GetDouble(334965);
                RealMaxValue_PanelDoubleButtonInput.EditComponent.Text = resources[ResourceIds.GetInt(334973)];
            }
            else if (PressedQuickAction == ResourceIds.GetInt(334977))
            {
                if (RealMaxValue_PanelDoubleButtonInput.EditComponent.Text == resources[ResourceIds.GetInt(334981)])
                {
                    RealMaxValue_PanelDoubleButtonInput.EditComponent.Text = "";
                }


                BaseDlgKeyboardActivity.SetDlgKeyboard(resources[ResourceIds.GetInt(334985)], (EditText)RealMaxValue_PanelDoubleButtonInput.EditComponent);


                Intent intent = new Intent(this, typeof(BaseDlgKeyboardActivity));
                StartActivityForResult(intent, ResourceIds.GetInt(334989));
            }
        }
    }
}
