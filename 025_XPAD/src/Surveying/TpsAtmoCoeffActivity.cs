/*
 * Shows and edits the total station's atmospheric correction (temperature and pressure) and its
 * curvature and refraction setting, all taken from the active TPS profile. OnCreate loads the
 * label table, adds the bottom bar buttons, finds the input panels and fills them from the
 * profile's TPSSettings. The two switch handlers enable or disable the inputs that belong to each
 * switch. Temperature is stored in Celsius but shown in the app-wide temperature unit, so it is
 * converted on load, on a unit change and on save. Only the bottom bar's second button writes the
 * inputs back into the profile and hands it to InstrumentsProfiles; the first button closes the
 * screen without saving.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using XPAD.Instruments;

namespace Surveying
{
    [Activity(Label = "TPSAtmoCoeff")]
    class TpsAtmoCoeffActivity : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Input panels are bound once in OnCreate, and SaveSettings reads every one of them back
        /// into the TPS settings.
        /// </summary>
        PanelSwitchInput atmoCorrectionInput;
        PanelDoubleButtonInput temperatureInput;
        PanelDoubleInput pressureInput;
        PanelSwitchInput curvatureSwitchInput;
        PanelDoubleInput curvatureInput;
        /// <summary>
        /// Localized labels loaded in OnCreate; captions and menu entries index into this array, so
        /// OnCreate must run before any handler that uses it.
        /// </summary>
        string[] CellLabels;
        CommandLineInvoker AppState;
        TPSInstrument TpsInstrument;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // The layout must be set before the FindViewById calls below, or those lookups have no
            // views to find.
            SetContentView(ResourceIds.GetInt(56620));

            CellLabels = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(56624));
            AppBar.Title = CellLabels[ResourceIds.GetInt(56628)];

            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(56632), ResourceIds.GetInt(56636));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(56640), ResourceIds.GetInt(56644));
            BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(56648), ResourceIds.GetInt(56652));
            // Registering this activity sends bottom bar presses to OnBarItemClicked.
            BottomBar.RegisterBarListener(this);

            AppState = XPAD.MainActivity.AppActivity.Document;
            TpsInstrument = XPAD.MainActivity.AppActivity.TpsInstrument;

            PanelLabelInput label = FindViewById<PanelLabelInput>(ResourceIds.GetInt(56656));
            label.Caption = CellLabels[ResourceIds.GetInt(56660)];

            atmoCorrectionInput = FindViewById<PanelSwitchInput>(ResourceIds.GetInt(56664));
            temperatureInput = FindViewById<PanelDoubleButtonInput>(ResourceIds.GetInt(56668));
            pressureInput = FindViewById<PanelDoubleInput>(ResourceIds.GetInt(56672));
            curvatureSwitchInput = FindViewById<PanelSwitchInput>(ResourceIds.GetInt(56676));
            curvatureInput = FindViewById<PanelDoubleInput>(ResourceIds.GetInt(56680));

            atmoCorrectionInput.Caption = CellLabels[ResourceIds.GetInt(56684)];
            ((SwitchButtonBase)atmoCorrectionInput.SwitchComponent).OnChangedValue += OnChangedAtmosphericCorrectionStatus;
            ((SwitchButtonBase)atmoCorrectionInput.SwitchComponent).Checked = TpsInstrument.TPSProfile.TPSSettings.AtmosphericCorrection;

            // The caption depends on which temperature unit the app is set to.
            if ((int)XPAD.MainActivity.AppActivity.AppSettings.TemperatureUnit == ResourceIds.GetInt(56688))
            {
                temperatureInput.Caption = CellLabels[ResourceIds.GetInt(56692)];
            }
            else
            {
                temperatureInput.Caption = CellLabels[ResourceIds.GetInt(56696)];
            }
            DoubleEdit temperatureEdit = (DoubleEdit)temperatureInput.EditComponent;
            temperatureEdit.DecDigits = ResourceIds.GetInt(56700);
            // The profile keeps the temperature in Celsius; the value and its Celsius limits are
            // converted to the display unit, so the bounds check compares numbers in the same
            // unit.
            temperatureEdit.Value = Common.CelsiusToValue(TpsInstrument.TPSProfile.TPSSettings.Temperature, XPAD.MainActivity.AppActivity.AppSettings.TemperatureUnit);
            temperatureEdit.MinValue = Common.CelsiusToValue(ResourceIds.GetDouble(56704), XPAD.MainActivity.AppActivity.AppSettings.TemperatureUnit);
            temperatureEdit.MaxValue = Common.CelsiusToValue(ResourceIds.GetDouble(56712), XPAD.MainActivity.AppActivity.AppSettings.TemperatureUnit);
            temperatureEdit.CheckMinValue = ResourceIds.GetInt(56720) != 0;
            temperatureEdit.CheckMaxValue = ResourceIds.GetInt(56724) != 0;
            // The edit button opens the unit menu and does not edit the number.
            temperatureInput.EditComponent.OnEditButtonClick += OnEditButtonClickTempUnit;

            pressureInput.Caption = CellLabels[ResourceIds.GetInt(56728)];
            pressureInput.EditComponent.DecDigits = ResourceIds.GetInt(56732);
            // Pressure is shown as stored, with no unit conversion.
            pressureInput.EditComponent.Value = TpsInstrument.TPSProfile.TPSSettings.Pressure;

            curvatureSwitchInput.Caption = CellLabels[ResourceIds.GetInt(56736)];
            ((SwitchButtonBase)curvatureSwitchInput.SwitchComponent).OnChangedValue += OnChangedStatusCorrectionCurvTerraTel;
            ((SwitchButtonBase)curvatureSwitchInput.SwitchComponent).Checked = TpsInstrument.TPSProfile.TPSSettings.RefractionSfericity.IsValue;

            curvatureInput.Caption = CellLabels[ResourceIds.GetInt(56740)];
            curvatureInput.EditComponent.DecDigits = ResourceIds.GetInt(56744);
            // The switch shows RefractionSfericity.IsValue and this field shows its Value;
            // SaveSettings writes both back.
            curvatureInput.EditComponent.Value = TpsInstrument.TPSProfile.TPSSettings.RefractionSfericity.Value;
        }
                      
        /// <summary>
        /// Builds a two-entry menu; the index of the chosen entry goes to OnTempUnitSelected.
        /// </summary>
        void OnEditButtonClickTempUnit(object sender, EventArgs e)
        {
            List<QuickAction> actions = new List<QuickAction>();
            actions.Add(new QuickAction(CellLabels[ResourceIds.GetInt(56748)], "", (Int64)ResourceIds.GetInt(56752)));
            actions.Add(new QuickAction(CellLabels[ResourceIds.GetInt(56756)], "", (Int64)ResourceIds.GetInt(56760)));
            Dialogs.DialogMenuList(this, CellLabels[ResourceIds.GetInt(56764)], actions, ResourceIds.GetInt(56768) != 0, ResourceIds.GetInt(56772) != 0,
                                    Resources.GetDimensionPixelSize(ResourceIds.GetInt(56776)), OnTempUnitSelected);
        }

        void OnTempUnitSelected(int which)
        {
            DoubleEdit temperatureEdit = (DoubleEdit)temperatureInput.EditComponent;
            // The current value is turned back into Celsius before the unit changes, because the
            // conversion depends on the unit in effect when the value was entered.
            double celsius = Common.ValueToCelsius(temperatureEdit.Value, XPAD.MainActivity.AppActivity.AppSettings.TemperatureUnit);

            // Index 0 is the first menu entry; any other index is treated as the second entry.
            if (which == 0)
            {
                // This changes the app-wide setting. Other screens see the new unit, and
                // SaveSettings converts using it.
                XPAD.MainActivity.AppActivity.AppSettings.TemperatureUnit = (TemperatureUnit)ResourceIds.GetInt(56780);
                temperatureInput.Caption = StringTable.GetString2(10837);
            }
            else
            {
                XPAD.MainActivity.AppActivity.AppSettings.TemperatureUnit = (TemperatureUnit)ResourceIds.GetInt(56784);
                temperatureInput.Caption = StringTable.GetString2(10842);
            }

            // The limits are converted to the new unit before the value is assigned, so the value
            // is never set while the limits are still in the old unit.
            temperatureEdit.MinValue = Common.CelsiusToValue(ResourceIds.GetDouble(56788), XPAD.MainActivity.AppActivity.AppSettings.TemperatureUnit);
            temperatureEdit.MaxValue = Common.CelsiusToValue(ResourceIds.GetDouble(56796), XPAD.MainActivity.AppActivity.AppSettings.TemperatureUnit);
            temperatureEdit.Value = Common.CelsiusToValue(celsius, XPAD.MainActivity.AppActivity.AppSettings.TemperatureUnit);
        }

        void OnChangedStatusCorrectionCurvTerraTel(object sender, EventArgs e)
        {
            // The curvature value can be edited only while its switch is on.
            curvatureInput.Enabled = ((SwitchButtonBase)curvatureSwitchInput.SwitchComponent).Checked;
        }

        void OnChangedAtmosphericCorrectionStatus(object sender, EventArgs e)
        {
            // Temperature and pressure both follow the atmospheric correction switch.
            temperatureInput.Enabled = ((SwitchButtonBase)atmoCorrectionInput.SwitchComponent).Checked;
            pressureInput.Enabled = ((SwitchButtonBase)atmoCorrectionInput.SwitchComponent).Checked;
        }
                
        /// <summary>
        /// Only the bottom bar is handled. Position 0 closes without saving, position 1 saves, and
        /// any other position does nothing.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:
                        SetResult((Result)ResourceIds.GetInt(56804));
                        Finish();
                        break;
                    case 1:
                        // The inputs are first copied into the in-memory profile, and then that
                        // profile is passed on as the active one.
                        SaveSettings();
                        InstrumentsProfiles profiles = new InstrumentsProfiles();
                        profiles.UpdateActiveProfile(TpsInstrument.TPSProfile);
                        SetResult((Result)ResourceIds.GetInt(56808));
                        Finish();
                        break;
                    default:
                        break;
                }

                return;
            }
        }

        /// <summary>
        /// All inputs are saved, including those whose switch is off. The temperature goes back to
        /// Celsius using the unit in effect now, so the stored value stays in Celsius whatever unit
        /// is displayed.
        /// </summary>
        public void SaveSettings()
        {
            TpsInstrument.TPSProfile.TPSSettings.AtmosphericCorrection = ((SwitchButtonBase)atmoCorrectionInput.SwitchComponent).Checked;
            TpsInstrument.TPSProfile.TPSSettings.Temperature = Common.ValueToCelsius(((DoubleEdit)temperatureInput.EditComponent).Value, XPAD.MainActivity.AppActivity.AppSettings.TemperatureUnit);
            TpsInstrument.TPSProfile.TPSSettings.Pressure = pressureInput.EditComponent.Value;
            TpsInstrument.TPSProfile.TPSSettings.RefractionSfericity.IsValue = ((SwitchButtonBase)curvatureSwitchInput.SwitchComponent).Checked;
            TpsInstrument.TPSProfile.TPSSettings.RefractionSfericity.Value = curvatureInput.EditComponent.Value;
        }
    }
}
