/*
 * Provides an Android screen for adding or editing one widening entry on a road axis, with a
 * station and a left and right value. OnCreate reads the add/edit flag, entry index and axis index
 * from the launching intent. It loads that axis from the current document and fills the panels
 * either from resource defaults or from the existing entry. The bottom bar either cancels or calls
 * ApplyWidenings, which saves the panel values to the project database. The entry index and
 * add/edit flag then go back in the result intent. A CAD view redraws the selected widening
 * through the axis whenever it regenerates.
 */
using System;
using System.Collections;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Cad;
using Surveying;

namespace XPAD.Roads 
{
    [Activity(Label = "dlgSuperElevation")]
    public class dlgWidening : BaseTabFormActivity, ToolBar.IOnBarListener 
    {
        private const int RESULT_OK = 0;
        private const int RESULT_CANCEL = 1;
        /// <summary>
        /// Intent extra keys used with the calling screen; the index, axis and add/edit keys are
        /// read in OnCreate, and the index and add/edit keys are written into the result intent on
        /// confirm.
        /// </summary>
        public const string PARAM_WIDENING_INDEX = "_wideningIndex";
        public const string PARAM_ROAD_INDEX = "_wideningRoadIndex";
        public const string PARAM_WIDENING_ADDEDIT = "_wideningAddEdit";
        public const string PARAM_WIDENING_OBJ = "_wideningObj";
        /// <summary>
        /// Input panels are looked up by resource id in OnCreate and must not be used before it has
        /// run.
        /// </summary>
        private PanelStationInput FPanelStation;
        private PanelUpDownSlopeInput FpanelWideningLeft;
        private PanelUpDownSlopeInput FpanelWideningRight;
        private PanelDistanceInput FPanelDistanceLeft;
        private PanelDistanceInput FPanelDistanceRight;
        private PanelTextButtonInput FPanelAddWidening;
        private PanelTextButtonInput FPanelDeleteWideningAxis;
        private PanelLabelInput FwarningLabel;
        private PanelLabelInput FwarningLabel2;
        /// <summary>
        /// The open document from the main activity; its Axis list supplies the axis and its
        /// Database receives every save.
        /// </summary>
        private CommandLineInvoker FProject;
        /// <summary>
        /// Position of the entry in axis.Widenings; in add mode ApplyWidenings overwrites it after
        /// appending.
        /// </summary>
        internal int WideningIndex;
        internal int WideningRoadIndex;
        /// <summary>
        /// True means an existing entry at WideningIndex is loaded and updated; false means a new
        /// entry is created on confirm.
        /// </summary>
        internal bool IsAddEdit;
        internal MIRITIA.Cad.XCAD cadView;
        /// <summary>
        /// Every read and write of widening entries goes through this axis, taken from
        /// FProject.Axis at WideningRoadIndex.
        /// </summary>
        internal TAxis axis;
        private String[] strings;


        public dlgWidening()
            : base((AppBarOptions)ResourceIds.GetInt(32936))
        {
            // Required empty public constructor

        }

        protected override void OnCreate(Bundle bundle)
        {
            // Any exception during setup is logged and the screen is closed, so it never stays
            // open with later fields such as axis or cadView unset.
            try {
                base.OnCreate(bundle);
                SetContentView(ResourceIds.GetInt(32724));

                //language
                strings = LanguageManager.LoadStrings(ResourceIds.GetInt(32728));

                // Retrieve data from the intent
                IsAddEdit = Intent.GetBooleanExtra(PARAM_WIDENING_ADDEDIT, ResourceIds.GetInt(32732) != 0);
                // When an extra is missing, the fallback index comes from a resource value
                // instead.
                WideningIndex = Intent.GetIntExtra(PARAM_WIDENING_INDEX, ResourceIds.GetInt(32736));
                WideningRoadIndex = Intent.GetIntExtra(PARAM_ROAD_INDEX, ResourceIds.GetInt(32740));

                FProject = MainActivity.AppActivity.Document;
                // If the list entry is not a TAxis the cast throws, and the catch below closes the
                // screen.
                axis = (TAxis)FProject.Axis[WideningRoadIndex];


                FPanelStation = FindViewById<PanelStationInput>(ResourceIds.GetInt(32744));
                FPanelAddWidening = FindViewById<PanelTextButtonInput>(ResourceIds.GetInt(32748));
                FPanelDeleteWideningAxis = FindViewById<PanelTextButtonInput>(ResourceIds.GetInt(32752));
                FpanelWideningLeft = FindViewById<PanelUpDownSlopeInput>(ResourceIds.GetInt(32756));
                FpanelWideningRight = FindViewById<PanelUpDownSlopeInput>(ResourceIds.GetInt(32760));
                FPanelDistanceLeft = FindViewById<PanelDistanceInput>(ResourceIds.GetInt(32764));
                FPanelDistanceRight = FindViewById<PanelDistanceInput>(ResourceIds.GetInt(32768));

                FPanelAddWidening.Visibility = (ViewStates)ResourceIds.GetInt(32772);
                FPanelDeleteWideningAxis.Visibility = (ViewStates)ResourceIds.GetInt(32776);
                FpanelWideningLeft.Visibility = (ViewStates)ResourceIds.GetInt(32780);
                FpanelWideningRight.Visibility = (ViewStates)ResourceIds.GetInt(32784);


               
                // Captions index into the strings array, so the language strings must be loaded
                // first.
                FPanelStation.Caption = strings[ResourceIds.GetInt(32788)];
                // Station and distance panels take their units and decimal digits from the
                // document settings, so typed values match the stored entries.
                FPanelStation.EditComponent.StationType = MainActivity.AppActivity.Document.LineStore.UnitSettings.StationUnit;
                FPanelStation.EditComponent.DistanceType = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
                FPanelStation.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalDigits;
                FPanelDistanceLeft.Caption = strings[ResourceIds.GetInt(32792)];
                FPanelDistanceLeft.EditComponent.DistanceType = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
                FPanelDistanceLeft.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalDigits;
                FPanelDistanceRight.Caption = strings[ResourceIds.GetInt(32796)];
                FPanelDistanceRight.EditComponent.DistanceType = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
                FPanelDistanceRight.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalDigits;
                
                // Add mode starts from resource defaults; edit mode reads the existing entry, so
                // WideningIndex must be a valid position in axis.Widenings.
                if (!IsAddEdit) {   
                    FPanelStation.EditComponent.Value = ResourceIds.GetDouble(32800);
                    FPanelDistanceLeft.EditComponent.Value = ResourceIds.GetDouble(32808);
                    FPanelDistanceRight.EditComponent.Value = ResourceIds.GetDouble(32816);
                     
                } else {
                    FPanelStation.EditComponent.Value = axis.Widenings[WideningIndex].Station;
                    FPanelDistanceLeft.EditComponent.Value = axis.Widenings[WideningIndex].ValueLeft;
                    FPanelDistanceRight.EditComponent.Value = axis.Widenings[WideningIndex].ValueRight;
                }
                
               
                // OnBarItemClicked handles positions 0 and 1 of this bar, so the buttons added
                // here decide what each position means.
                BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(32824), ResourceIds.GetInt(32828));
                BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(32832), ResourceIds.GetInt(32836));     
                // Without this registration, button clicks never reach OnBarItemClicked.
                BottomBar.RegisterBarListener(this);
                AppBar.Title = strings[ResourceIds.GetInt(32840)];

                //warning

                FwarningLabel = FindViewById<PanelLabelInput>(ResourceIds.GetInt(32844));
                FwarningLabel.Caption = strings[ResourceIds.GetInt(32848)];
                FwarningLabel2 = FindViewById<PanelLabelInput>(ResourceIds.GetInt(32852));
                FwarningLabel2.Caption = strings[ResourceIds.GetInt(32856)];

                //crossSection panel
                cadView = FindViewById<XCAD>(ResourceIds.GetInt(32860));
                // Symbols are looked up under the application data folder joined with the document
                // data folder.
                cadView.SetSymbolsPath(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
                // The regen handler is attached before the display settings and the zoom are
                // applied.
                cadView.OnRegenDrawing += OncadViewRegenDrawing;
                cadView.DistanceUnits = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
                cadView.CloseButton = (ResourceIds.GetInt(32864) != 0);
                cadView.UseUniqueColor = (ResourceIds.GetInt(32868) != 0);
                cadView.UseLinetypes = (ResourceIds.GetInt(32872) != 0);
                cadView.DisplayPointName = (ResourceIds.GetInt(32876) != 0);
                cadView.DisplayPointCode = (ResourceIds.GetInt(32880) != 0);
                cadView.DisplayPointElev = (ResourceIds.GetInt(32884) != 0);
                cadView.DisplayPointSymbol = (ResourceIds.GetInt(32888) != 0);
                cadView.DisplayPointDescription = (ResourceIds.GetInt(32892) != 0);
                cadView.LineWidthFactor = ResourceIds.GetInt(32896);
                cadView.HQDrawing = (ResourceIds.GetInt(32900) != 0);
                cadView.ZoomAllRecalcExtView = (ResourceIds.GetInt(32904) != 0);
                // The zoom is applied last, after every display option has been set.
                cadView.ZoomAll(ResourceIds.GetInt(32908) != 0);
            }
            catch (Exception e){
                Log.Error("dlgWidening", e.ToString());
                // Uses the same result code as the cancel button, so the caller sees a failed
                // setup as a cancel.
                SetResult((Result)ResourceIds.GetInt(32912));
                Finish();
            }
        }

        /// <summary>
        /// Clicks from any toolbar other than BottomBar are ignored.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position) 
        {
            // Handle the OK/Cancel click
            if (sender == BottomBar) {
                switch (position) {
                    case 0:
                        // Cancel any changes 
                            
                        SetResult((Result)ResourceIds.GetInt(32912));
                        Finish();
                        break;

                    // ApplyWidenings runs before the result intent is built, so in add mode the
                    // intent carries the recomputed WideningIndex.
                    case 1:
                        // Apply to selected features
                        ApplyWidenings();

                        Intent iAxis;
                        iAxis = new Intent(this, typeof(AxisActivity));
                        // PutExtra returns the same intent, so both extras end up on iAxis, and
                        // iNewWidening and iNewAddEdit refer to that same object.
                        Intent iNewWidening = iAxis.PutExtra(PARAM_WIDENING_INDEX, WideningIndex);
                        Intent iNewAddEdit = iAxis.PutExtra(PARAM_WIDENING_ADDEDIT, IsAddEdit);
                        // The result intent targets AxisActivity and carries the entry index and
                        // the add/edit flag.
                        SetResult((Result)ResourceIds.GetInt(32916), iAxis);
                        Finish();
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the station and left and right values from the panels into a widening entry and
        /// saves it, updating the entry at WideningIndex in edit mode or creating one in add mode.
        /// </summary>
        private void ApplyWidenings()
        {
                       
            if (IsAddEdit) {
                //update instance
                TValueByStation topBottomWidening = axis.Widenings[WideningIndex];

                // The three panel values are copied onto the entry fetched from the list and then
                // saved to the project database.
                topBottomWidening.ValueLeft = FPanelDistanceLeft.EditComponent.Value;
                topBottomWidening.ValueRight = FPanelDistanceRight.EditComponent.Value;
                topBottomWidening.Station = FPanelStation.EditComponent.Value;
                topBottomWidening.Save(FProject.Database);
            } else {
                // The new entry is tied to the axis by its RecordId and gets an empty code.
                TValueByStation widening = new TValueByStation(axis.RecordId);
                widening.Code = "";
                widening.ValueLeft = FPanelDistanceLeft.EditComponent.Value;
                widening.ValueRight = FPanelDistanceRight.EditComponent.Value;
                widening.Station = FPanelStation.EditComponent.Value;
                // The entry is saved to the database before it is appended to the in-memory list.
                widening.Save(FProject.Database);
                axis.Widenings.Add(widening);
                // The index is recomputed from the list count after the append, and the result
                // intent and later redraws use that value.
                WideningIndex = axis.Widenings.Count - ResourceIds.GetInt(32920);


            }
        }
       
        /// <summary>
        /// Runs on each CAD regeneration and draws nothing unless the widening count and
        /// WideningIndex both exceed their resource thresholds.
        /// </summary>
        private void OncadViewRegenDrawing(object sender, EventArgs e)
        {
            //regen grafic 
            if (axis.Widenings.Count > ResourceIds.GetInt(32924)) {
                // An empty list is handed to RegenWidenings together with the view and the
                // selected entry.
                ArrayList plDraw = new ArrayList();
                // The X/Y ratio is reset on every regeneration, before any drawing.
                cadView.RatioXY = ResourceIds.GetInt(32928);

                // Only the entry at WideningIndex is drawn, not the whole widening list.
                if (WideningIndex > ResourceIds.GetInt(32932))
                    axis.RegenWidenings(cadView, plDraw, axis.Widenings[WideningIndex]);
                
                
               

            }
        }

    }
}
