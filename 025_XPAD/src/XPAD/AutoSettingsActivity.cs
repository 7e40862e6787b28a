/*
 * Lets the user choose how automatic point measurement is triggered and edit that mode's threshold
 * values, reading from and writing to the shared document's SurveyConfig. OnCreate chooses between
 * two variants using a boolean intent extra: a general list of four modes, or an echo-sounder list
 * of three that hides the instrument layout and preloads the depth and azimuth fields. The combo's
 * selection handler switches which input panels are visible and fills them from SurveyConfig.
 * OnCreate also calls it once directly, so the panels match the preselected index. Apply runs
 * SaveData, which maps the combo position back to an AutoMode plus one or two threshold fields,
 * saves the config to the document database, and finishes with Result.Ok.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using Surveying;
using XPAD.Survey;


namespace XPAD
{

	[Activity (Label = "AutoSettings")]
    public class AutoSettingsActivity : BaseActivity, ToolBar.IOnBarListener {

        /// <summary>
        /// This key is used in both directions: the caller sets it as a boolean extra to open the
        /// echo-sounder variant, and on apply in that variant the result intent carries the depth
        /// value under the same key.
        /// </summary>
        public const string PARAM_ESOUNDER_SETTINGS = "_esounder";

        /// <summary>
        /// Its SelectedItemPosition is what SaveData and the selection handler branch on, and a
        /// position means different things depending on m_EsounderSettings, because the two
        /// variants list different items.
        /// </summary>
        private PanelComboInput comboType;

        /// <summary>
        /// One field serves several modes: it holds the 2D step, the 3D step, the max depth
        /// movement or the max antenna movement, depending on the selected position, and the
        /// selection handler rewrites its caption each time.
        /// </summary>
        private PanelDistanceInput editDistance;
        /// <summary>
        /// Whole-number input shown for position 0, where it maps to EveryTime, and for position 3
        /// of the four-item list, where it maps to StopTime.
        /// </summary>
        private PanelIntegerInput editPointCount;
        private LinearLayout layoutConfigInstrument;
        private PanelLabelInput labelScan;
        /// <summary>
        /// Its value is set only in the echo-sounder variant and is what the result intent returns
        /// on apply.
        /// </summary>
        private PanelDistanceInput editDepth;
        private PanelAzimuthInput editAzimuth;

        /// <summary>
        /// Used only in OnCreate to read the current AutoMode; the other methods reach SurveyConfig
        /// through MainActivity.AppActivity.Document directly.
        /// </summary>
        internal CommandLineInvoker document;
        private bool m_EsounderSettings;
        /// <summary>
        /// Localized strings indexed by Resource.String constants; they must be loaded before the
        /// selection handler first runs, because it reads captions from here.
        /// </summary>
        private string[] m_Strings;

        protected override void OnCreate (Bundle bundle) {
            base.OnCreate (bundle);

            document = MainActivity.AppActivity.Document;
            SetContentView (Resource.Layout.autosettings_layout);
            m_Strings = LanguageManager.LoadStrings (Resource.String.AutoMeasureActivityStrings_file);
            // A missing extra defaults to false, which gives the general four-mode variant.
            m_EsounderSettings = (Intent.GetBooleanExtra (PARAM_ESOUNDER_SETTINGS, false));
            AppBar.Title = m_Strings [Resource.String.AutoMeasureActivityStrings_autoMeasure];

            PanelLabelInput label = (PanelLabelInput)FindViewById (Resource.Id.inputAutoType);
            label.Caption = m_Strings [Resource.String.AutoMeasureActivityStrings_typeAuto];

            // The order of adding sets the positions OnBarItemClicked receives: 0 is Cancel, 1 is
            // apply, 2 is the advanced option.
            BottomBar.AddButton (BottomBarButton.Cancel);
            BottomBar.AddButton (BottomBarButton.Save, Resource.String.DocumentPropertiesActivityStrings_apply);
            BottomBar.AddButton (BottomBarButton.Option, m_Strings [Resource.String.AutoMeasureActivityStrings_advanced]);
            BottomBar.RegisterBarListener (this);

            editDistance = (PanelDistanceInput)FindViewById (Resource.Id.panelDistance);
            editPointCount = (PanelIntegerInput)FindViewById (Resource.Id.panelPtCount);
            layoutConfigInstrument = (LinearLayout)FindViewById (Resource.Id.layoutConfigInstrument);
            labelScan = (PanelLabelInput)FindViewById (Resource.Id.inputScan);
            editDepth = (PanelDistanceInput)FindViewById (Resource.Id.panelMaxDepthMov);
            editAzimuth = (PanelAzimuthInput)FindViewById (Resource.Id.panelESAngleDepth);
            // The azimuth panel takes the document's angle unit and angular digits, even though it
            // is hidden just below.
            editAzimuth.EditComponent.AngleDirection = AngleDirection.adNorthClockwise;
            editAzimuth.EditComponent.AngleType = MainActivity.AppActivity.Document.LineStore.UnitSettings.AngleUnit;
            editAzimuth.EditComponent.DecDigits = (int)(MainActivity.AppActivity.Document.LineStore.DecimalSettings.AngularDigits);
            editAzimuth.Visibility = ViewStates.Gone;
            // Distance and depth inputs use the document's distance unit and decimal digits, so
            // values are shown in the user's units.
            editDistance.EditComponent.DecDigits = (int)(MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalDigits);
            editDistance.EditComponent.DistanceType = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
            editDepth.EditComponent.DecDigits = (int)(MainActivity.AppActivity.Document.LineStore.DecimalSettings.DecimalDigits);
            editDepth.EditComponent.DistanceType = MainActivity.AppActivity.Document.LineStore.UnitSettings.DistanceUnit;
            labelScan.Caption = m_Strings [Resource.String.AutoMeasureActivityStrings_StationaryTimeMov];
            editDepth.Caption = m_Strings [Resource.String.AutoMeasureActivityStrings_depthMove];
            String[] items;
            int selectedIndex = 0;
            if (!m_EsounderSettings) {


            items = new string[] { m_Strings [Resource.String.AutoMeasureActivityStrings_TimeRoAM],
                                    m_Strings [Resource.String.AutoMeasureActivityStrings_Distance2DRoAM],
                                    m_Strings [Resource.String.AutoMeasureActivityStrings_Distance3DRoAM],
                                    m_Strings [Resource.String.AutoMeasureActivityStrings_depth]
                                    };

            // Maps the stored mode to one of the four items; any mode other than the three tested,
            // for example Off or FixedDepth, falls to the last branch and selects index 3.
            if (this.document.SurveyConfig.AutoMode == TSurveyAutoMode.TimeRoam) {
                    selectedIndex = 0;

                } else if (this.document.SurveyConfig.AutoMode == TSurveyAutoMode.Distance2DRoam) {
                    selectedIndex = 1;

                } else if (this.document.SurveyConfig.AutoMode == TSurveyAutoMode.Distance3DRoam) {
                    selectedIndex = 2;

                } else {
                    selectedIndex = 3;

                }
                // The instrument configuration block is shown only in the general variant.
                this.layoutConfigInstrument.Visibility = ViewStates.Visible;

            } else {
                items = new string[] { m_Strings [Resource.String.AutoMeasureActivityStrings_depth],
                                       m_Strings [Resource.String.AutoMeasureActivityStrings_static],
                                       m_Strings [Resource.String.AutoMeasureActivityStrings_move]
                };
                // Echo-sounder mapping: Distance2DRoam selects index 2, FixedDepth selects 0, and
                // every other mode, TimeRoam and Off included, selects 1.
                if (this.document.SurveyConfig.AutoMode == TSurveyAutoMode.Distance2DRoam) {

                    selectedIndex = 2;

                } else if (this.document.SurveyConfig.AutoMode == TSurveyAutoMode.FixedDepth) {
                    selectedIndex = 0;
                } else {
                    selectedIndex = 1;
                }
                this.layoutConfigInstrument.Visibility = ViewStates.Gone;
                // The starting depth comes from a stored double looked up by numeric id rather
                // than from SurveyConfig; the azimuth comes from the echo-sounder profile
                // settings.
                this.editDepth.EditComponent.Value = ResourceIds.GetDouble(216667);
                this.editAzimuth.EditComponent.Value = MainActivity.AppActivity.ESounder.ESounderProfile.ESounderSettings.AngleDepth;
            }

                comboType = (PanelComboInput)FindViewById(Resource.Id.inputAutoMode);
                comboType.Caption = m_Strings[Resource.String.AutoMeasureActivityStrings_type];
                comboType.ComboComponent.SetDialogStyle(Resource.Style.sipComboDialogStyle);
                // The handler is subscribed before SetSpinner, so any selection event raised while
                // the spinner is filled already reaches it.
                comboType.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(
                    comboType_SelectedIndexChanged);
                comboType.ComboComponent.SetSpinner(comboType.Caption, items, selectedIndex);

                // The handler never reads its arguments, so nulls are fine here; this direct call
                // fills the panels for the preselected index without relying on a selection event.
                comboType_SelectedIndexChanged(null, null);
        }
        public void OnBarItemClicked (ToolBar sender, int position) {
            // BottomBar
            if (sender == BottomBar) {
                // Position 2, the advanced button, has no case, so a click on it does nothing
                // here.
                switch (position) {
                    case 0:
                        SetResult (Result.Canceled);
                        this.Finish ();
                        break;

                    case 1:
                        // SaveData runs before the activity finishes, so the config is written
                        // whichever variant is active.
                        SaveData();
                        if (m_EsounderSettings) {
                            // Hands the edited depth back to the caller as a double extra; the
                            // general variant returns no data.
                            var data = new Intent ().PutExtra (PARAM_ESOUNDER_SETTINGS,
                                                              editDepth.EditComponent.Value);
                            SetResult (Result.Ok, data);
                            this.Finish ();
                        } else {
                            SetResult (Result.Ok);
                            this.Finish ();
                        }
                        break;
                }
            }
        }
        public void SaveData()
        {

	        // General variant with four positions. This first chain sets AutoMode, but the chain
	        // below runs next and sets it again.
	        if (!m_EsounderSettings)
            {
                if (comboType.ComboComponent.SelectedItemPosition == 0)
                {
                    MainActivity.AppActivity.Document.SurveyConfig.AutoMode = Survey.TSurveyAutoMode.TimeRoam;
                }
		        else if (comboType.ComboComponent.SelectedItemPosition == 1)
                {
			        MainActivity.AppActivity.Document.SurveyConfig.AutoMode = Survey.TSurveyAutoMode.Distance2DRoam;
                }
		        else if (comboType.ComboComponent.SelectedItemPosition == 2)
                {
			        MainActivity.AppActivity.Document.SurveyConfig.AutoMode = Survey.TSurveyAutoMode.Distance3DRoam;
                }
		        else
                {
			        MainActivity.AppActivity.Document.SurveyConfig.AutoMode = Survey.TSurveyAutoMode.FixedDepth;
                }


                // This chain covers positions 0 to 3, so its AutoMode is the one saved. Position 0
                // stores Off and copies the count field into EveryTime. Example: position 1 with a
                // distance of 2.5 stores Distance2DRoam and EveryDist2D = 2.5f.
                if (comboType.ComboComponent.SelectedItemPosition == 0)
                {
			        MainActivity.AppActivity.Document.SurveyConfig.AutoMode = TSurveyAutoMode.Off;
			        MainActivity.AppActivity.Document.SurveyConfig.EveryTime = editPointCount.EditComponent.Value;
                }
                else if (comboType.ComboComponent.SelectedItemPosition == 1)
                {
                    MainActivity.AppActivity.Document.SurveyConfig.AutoMode = TSurveyAutoMode.Distance2DRoam;
                    MainActivity.AppActivity.Document.SurveyConfig.EveryDist2D = (float)editDistance.EditComponent.Value;
                }
                else if (comboType.ComboComponent.SelectedItemPosition == 2)
                {
                    MainActivity.AppActivity.Document.SurveyConfig.AutoMode = TSurveyAutoMode.Distance3DRoam;
                    MainActivity.AppActivity.Document.SurveyConfig.EveryDist3D = (float)editDistance.EditComponent.Value;
                }
                else if (comboType.ComboComponent.SelectedItemPosition == 3)
                {
                    // Position 3 reads both visible panels: distance 0.5 and count 10 store
                    // Distance3DRoam with MaxAntennaMov = 0.5f and StopTime = 10.
                    MainActivity.AppActivity.Document.SurveyConfig.AutoMode = TSurveyAutoMode.Distance3DRoam;
                    MainActivity.AppActivity.Document.SurveyConfig.MaxAntennaMov = (float)editDistance.EditComponent.Value;
                    MainActivity.AppActivity.Document.SurveyConfig.StopTime = editPointCount.EditComponent.Value;
                }
            }
            else
            {
                // Echo-sounder variant with three positions, whose order differs from the general
                // list.
                if (comboType.ComboComponent.SelectedItemPosition == 0)
                {
                    MainActivity.AppActivity.Document.SurveyConfig.AutoMode = Survey.TSurveyAutoMode.FixedDepth;
                }
                else if (comboType.ComboComponent.SelectedItemPosition == 1)
                {
                    MainActivity.AppActivity.Document.SurveyConfig.AutoMode = Survey.TSurveyAutoMode.TimeRoam;
                }
                else
                {
                    MainActivity.AppActivity.Document.SurveyConfig.AutoMode = TSurveyAutoMode.Distance2DRoam;

                }

                // Here too the second chain decides the saved mode: 0 stores Off with EveryTime, 1
                // stores Distance2DRoam with EveryDist2D, and 2 stores FixedDepth with the
                // distance field as MaxDepthMov. Each reads the panel the handler showed for that
                // position.
                if (comboType.ComboComponent.SelectedItemPosition == 0)
                {
                    MainActivity.AppActivity.Document.SurveyConfig.AutoMode = TSurveyAutoMode.Off;
                    MainActivity.AppActivity.Document.SurveyConfig.EveryTime = editPointCount.EditComponent.Value;
                }
                else if (comboType.ComboComponent.SelectedItemPosition == 1)
                {
                    MainActivity.AppActivity.Document.SurveyConfig.AutoMode = TSurveyAutoMode.Distance2DRoam;
                    MainActivity.AppActivity.Document.SurveyConfig.EveryDist2D = (float)editDistance.EditComponent.Value;
                }
                else if (comboType.ComboComponent.SelectedItemPosition == 2)
                {
                    MainActivity.AppActivity.Document.SurveyConfig.AutoMode = TSurveyAutoMode.FixedDepth;
                    MainActivity.AppActivity.Document.SurveyConfig.MaxDepthMov = (float)editDistance.EditComponent.Value;
                }
            }
            // Both variants end here, writing the updated SurveyConfig to the document's database.
            MainActivity.AppActivity.Document.SurveyConfig.Save(MainActivity.AppActivity.Document.Database);
		}

        /// <summary>
        /// Shows only the inputs that SaveData reads for the current position and loads them from
        /// SurveyConfig, so an unchanged panel saves back its previous value.
        /// </summary>
        void comboType_SelectedIndexChanged (object sender, AdapterView.ItemSelectedEventArgs e) {
            
            // Position 0 uses only the count panel, filled from EveryTime cast to int.
            if (comboType.ComboComponent.SelectedItemPosition == 0)
            {
                editDistance.Visibility = ViewStates.Gone;
                editPointCount.Caption = m_Strings[Resource.String.AutoMeasureActivityStrings_NPoints];
                editPointCount.Visibility = ViewStates.Visible;
                editPointCount.EditComponent.Value =
                    (int)MainActivity.AppActivity.Document.SurveyConfig.EveryTime;

            }
            else if (comboType.ComboComponent.SelectedItemPosition == 1)
            {
                editDistance.Visibility = ViewStates.Visible;
                editDistance.EditComponent.Value =
                    MainActivity.AppActivity.Document.SurveyConfig.EveryDist2D;
                editDistance.Caption = m_Strings[Resource.String.AutoMeasureActivityStrings_distance2D];
                editPointCount.Visibility = ViewStates.Gone;
            }
            else if (comboType.ComboComponent.SelectedItemPosition == 2)
            {
                editDistance.Visibility = ViewStates.Visible;
                // In the echo-sounder list, position 2 reuses the distance panel for MaxDepthMov,
                // matching what SaveData writes for that position.
                if (!m_EsounderSettings)
                {
                    editDistance.EditComponent.Value =
                        MainActivity.AppActivity.Document.SurveyConfig.EveryDist3D;
                    editDistance.Caption = m_Strings[Resource.String.AutoMeasureActivityStrings_distance3D];
                }
                else
                {
                    editDistance.EditComponent.Value =
                        MainActivity.AppActivity.Document.SurveyConfig.MaxDepthMov;
                    editDistance.Caption = m_Strings[Resource.String.MaxSpeedMov];

                }
                editPointCount.Visibility = ViewStates.Gone;
            }
            else
            {
                // Only index 3 of the four-item list reaches this branch, since the echo-sounder
                // list has three items. Both panels are shown, holding MaxAntennaMov and StopTime.
                editDistance.Visibility = ViewStates.Visible;
                editDistance.Caption = m_Strings [Resource.String.AutoMeasureActivityStrings_maxAntennaMov];
                editDistance.EditComponent.Value = 
                    MainActivity.AppActivity.Document.SurveyConfig.MaxAntennaMov;
                editPointCount.Visibility = ViewStates.Visible;
                editPointCount.Caption = m_Strings [Resource.String.AutoMeasureActivityStrings_timeAutoMovement];
                editPointCount.EditComponent.Value = (int)MainActivity.AppActivity.Document.SurveyConfig.StopTime;

            }

        }
    }
}
