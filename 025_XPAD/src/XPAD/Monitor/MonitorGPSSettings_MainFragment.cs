/*
 * Fragment that shows and edits GPS tracking settings: logging rate, the delete rate for GPS files
 * once sent, the automatic send rate and a send reference time. Init builds the three choice lists
 * from localized strings and sets starting indexes and time from the host activity's
 * MonitorConfig.GPSSettings. OnCreateView inflates the layout, finds the four panels, sets their
 * captions, wires the send-rate handler and then calls updatePanelCombo to load lists, indexes and
 * time into the controls. OnPause copies the control values back into the fields only, not into
 * MonitorConfig, so a rebuilt view shows the last choices. SelectedLoggingRateCode turns the live
 * logging-rate position into a stored code.
 */
using System;
using System.Collections;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Locations;
using MIRITIA.Monitor;
using Android.Content.Res;
using Android.Text;
using MIRITIA.Cloud;
using MIRITIA.Core;
using Ionic.Zip;
using MIRITIA.Collaborative;
using Java.Interop;
using Newtonsoft.Json;
using Newtonsoft;
using Android.Hardware;
using Android.Support.V4.App;
using Java.Lang;
using Android.Bluetooth;
using Environment = System.Environment;
using XPAD.Monitor;
using Surveying;

namespace XPAD.Monitor
{
    public class MonitorGPSSettings_MainFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Root of the inflated layout; null until OnCreateView has run.
        /// </summary>
        public View view;
        /// <summary>
        /// Host activity that supplies LocalizedStrings and MonitorConfig; it stays null until Init
        /// runs, which OnCreateView checks.
        /// </summary>
        MonitorGPSSettingsActivity activity;

        /// <summary>
        /// The four panels are found in OnCreateView; OnPause, updatePanelCombo and
        /// SelectedLoggingRateCode read them and need that call to have happened first.
        /// </summary>
        internal global::MIRITIA.Components.UI.PanelComboInput loggingRateInput;
        internal global::MIRITIA.Components.UI.PanelComboInput delLoggingRateInput;
        internal global::MIRITIA.Components.UI.PanelComboInput sendLogRateInput;
        internal global::MIRITIA.Components.UI.PanelTimeInput sendLogRefTimeInput;

        /// <summary>
        /// Display strings in spinner order; a position in a list is the index stored in the
        /// matching field below.
        /// </summary>
        ArrayList loggingRateChoice;
        ArrayList deleteLoggingRateChoice;
        ArrayList sendLogRateChoice;

        /// <summary>
        /// Selected positions and time kept between Init or OnPause and the next updatePanelCombo,
        /// so they survive the view being rebuilt.
        /// </summary>
        private Int16 loggingRateIndex;
        private Int16 deleteLoggingRateIndex;
        private Int16 sendLogRateIndex;
        private DateTime refTime;

        /// <summary>
        /// Android needs a parameterless constructor to recreate a fragment; built this way
        /// activity and the choice lists are filled in OnCreateView from the host activity.
        /// </summary>
        public MonitorGPSSettings_MainFragment()
        {
            
        }

        /// <summary>
        /// Runs Init at once, so OnCreateView finds activity set and skips its own Init.
        /// </summary>
        public MonitorGPSSettings_MainFragment(MonitorGPSSettingsActivity activity)
        {
            Init(activity);
        }

        /// <summary>
        /// Must run before OnCreateView touches activity or the lists; it reads MonitorConfig only
        /// once, so later changes to the config are not picked up by this instance.
        /// </summary>
        private void Init(MonitorGPSSettingsActivity activity)
        {
            this.activity = activity;

            //popola la lista dei campionamenti disponibili
            loggingRateChoice = new ArrayList();
            // Seven logging-rate entries; their order must match the case positions in
            // SelectedLoggingRateCode.
            loggingRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319393)]);
            loggingRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319397)]);
            loggingRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319401)]);
            loggingRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319405)]);
            loggingRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319409)]);
            loggingRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319413)]);
            loggingRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319417)]);

            //popola la lista dei campionamenti per i file GPS una volta inviati al centro di elaborazione
            deleteLoggingRateChoice = new ArrayList();
            // Four entries; the stored DelLoggingRate is later used directly as a position in this
            // list.
            deleteLoggingRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319421)]);
            deleteLoggingRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319425)]);
            deleteLoggingRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319429)]);
            deleteLoggingRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319433)]);

            //popola la lista dei campionamenti per invio automatico dei file GPS non inviati
            sendLogRateChoice = new ArrayList();
            // Nine entries in all, the last taken from StringTable rather than LocalizedStrings;
            // position 0 is the one that hides the reference-time panel.
            sendLogRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319437)]);
            sendLogRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319441)]);
            sendLogRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319445)]);
            sendLogRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319449)]);
            sendLogRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319453)]);
            sendLogRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319457)]);
            sendLogRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319461)]);
            sendLogRateChoice.Add(activity.LocalizedStrings[ResourceIds.GetInt(319465)]);
            sendLogRateChoice.Add(StringTable.GetString2(63129));

            //inizializza gli indici della lista alle impostazioni del tracking memorizzate
            if (activity.MonitorConfig.GPSSettings.LoggingRate == ResourceIds.GetInt(319469))
            {
                // Each branch compares the stored rate code with a looked-up value and picks the
                // matching list position through another lookup.
                loggingRateIndex = (Int16)ResourceIds.GetInt(319473);
            }
            else if (activity.MonitorConfig.GPSSettings.LoggingRate == ResourceIds.GetInt(319477))
            {
                loggingRateIndex = (Int16)ResourceIds.GetInt(319481);
            }
            else if (activity.MonitorConfig.GPSSettings.LoggingRate == ResourceIds.GetInt(319485))
            {
                loggingRateIndex = (Int16)ResourceIds.GetInt(319489);
            }
            else if (activity.MonitorConfig.GPSSettings.LoggingRate == ResourceIds.GetInt(319493))
            {
                loggingRateIndex = (Int16)ResourceIds.GetInt(319497);
            }
            else if (activity.MonitorConfig.GPSSettings.LoggingRate == ResourceIds.GetInt(319501))
            {
                loggingRateIndex = (Int16)ResourceIds.GetInt(319505);
            }
            else if (activity.MonitorConfig.GPSSettings.LoggingRate == ResourceIds.GetInt(319509))
            {
                loggingRateIndex = (Int16)ResourceIds.GetInt(319513);
            }
            else 
            {
                // Any stored code that matches none of the six compared values still gets a
                // position from this fallback instead of the field's default.
                loggingRateIndex = (Int16)ResourceIds.GetInt(319517);
            }

            // Unlike LoggingRate, the stored value is taken as the position itself, with no lookup
            // table.
            deleteLoggingRateIndex = (short) activity.MonitorConfig.GPSSettings.DelLoggingRate;
            // Also used as a position directly; no cast is needed, so the setting already fits
            // Int16.
            sendLogRateIndex = activity.MonitorConfig.GPSSettings.SendLogRate;
            refTime = (DateTime)activity.MonitorConfig.GPSSettings.SendLogRefTime;

        }

        /// <summary>
        /// Only the fields are updated here; persisting them to MonitorConfig is left to other
        /// code.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            #region salvataggio delle impostazioni

            //salva gli indici delle liste per ripresentare le ultime impostazioni dopo un uscita con la pressione del tasto back
            loggingRateIndex = (Int16)(loggingRateInput.ComboComponent.SelectedItemPosition);
            // Casts list positions to Int16; with at most nine entries the values stay small.
            deleteLoggingRateIndex = (Int16)(delLoggingRateInput.ComboComponent.SelectedItemPosition);
            sendLogRateIndex = (Int16)(sendLogRateInput.ComboComponent.SelectedItemPosition);
            // Keeps the time as edited, so updatePanelCombo restores it on the next OnCreateView.
            refTime = sendLogRefTimeInput.EditComponent.Time;

            #endregion
        }

        /// <summary>
        /// Builds the view from the field values, so it works both on first creation and after
        /// OnPause.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Happens when Android recreated the fragment through the parameterless constructor;
            // the cast throws if the host is not a MonitorGPSSettingsActivity.
            if (activity == null)
                Init((MonitorGPSSettingsActivity)Activity);

            // attachToRoot is false: container only supplies layout parameters and the fragment
            // manager adds the view itself.
            view = inflater.Inflate(Resource.Layout.MonitorGPSSettings_Main, container, false);

            //Panels
            loggingRateInput = view.FindViewById<global::MIRITIA.Components.UI.PanelComboInput>(Resource.Id.panelLoggingRate);
            delLoggingRateInput = view.FindViewById<global::MIRITIA.Components.UI.PanelComboInput>(Resource.Id.panelDeleteLoggingRate);
            sendLogRateInput = view.FindViewById<global::MIRITIA.Components.UI.PanelComboInput>(Resource.Id.panelSendLogRate);
            sendLogRefTimeInput = view.FindViewById<global::MIRITIA.Components.UI.PanelTimeInput>(Resource.Id.panelSendLogRefTime);

            // Captions must be set before updatePanelCombo, which passes them to SetSpinner as
            // titles.
            loggingRateInput.Caption = activity.LocalizedStrings[(int)StringID.MonitorGPSSettings_panelLoggingRate];
            delLoggingRateInput.Caption = activity.LocalizedStrings[(int)StringID.MonitorGPSSettings_panelDeleteLoggingRate];
            sendLogRateInput.Caption = activity.LocalizedStrings[(int)StringID.MonitorGPSSettings_panelSendLogRate];
            sendLogRefTimeInput.Caption = activity.LocalizedStrings[(int)StringID.MonitorGPSSettings_panelRefTime];

            // Subscribed before updatePanelCombo, so if setting the initial selection raises
            // ItemSelected the time panel already starts in the right state.
            sendLogRateInput.ComboComponent.ItemSelected += (sender, e) =>
                {
                    // Position 0 shows the separator and hides the reference time; any other send
                    // rate shows the time panel and hides the separator.
                    if (e.Position == 0)
                    {
                        sendLogRateInput.Separator_Visibility = ViewStates.Visible;
                        sendLogRefTimeInput.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        sendLogRateInput.Separator_Visibility = ViewStates.Gone;
                        sendLogRefTimeInput.Visibility = ViewStates.Visible;

                    }
                };


            //setta gli spinner nel panelCombo per mostrare il campionamento possibile
            updatePanelCombo();


            return view;
        }

        /// <summary>
        /// Pushes each list with its saved index and the saved time into the controls; the panels
        /// and fields must both be set before the call.
        /// </summary>
        private void updatePanelCombo()
        {
            loggingRateInput.ComboComponent.SetSpinner(loggingRateInput.Caption, loggingRateChoice, loggingRateIndex);
            delLoggingRateInput.ComboComponent.SetSpinner(delLoggingRateInput.Caption, deleteLoggingRateChoice, deleteLoggingRateIndex);
            sendLogRateInput.ComboComponent.SetSpinner(sendLogRateInput.Caption, sendLogRateChoice, sendLogRateIndex);
            sendLogRefTimeInput.EditComponent.Time = refTime;
        }

        /// <summary>
        /// Reads the live spinner, not loggingRateIndex, so it needs the view to exist and reflects
        /// edits not yet saved by OnPause.
        /// </summary>
        internal short SelectedLoggingRateCode
        {
            get
            {
                // Maps a position to a code in the opposite direction from Init's code-to-position
                // chain, through its own set of lookups.
                switch (loggingRateInput.ComboComponent.SelectedItemPosition)
                {
                    case 0:
                        return (short)ResourceIds.GetInt(319361);
                    case 1:
                        return (short)ResourceIds.GetInt(319365);
                    case 2:
                        return (short)ResourceIds.GetInt(319369);
                    case 3:
                        return (short)ResourceIds.GetInt(319373);
                    case 4:
                        return (short)ResourceIds.GetInt(319377);
                    case 5:
                        return (short)ResourceIds.GetInt(319381);
                    case 6:
                        return (short)ResourceIds.GetInt(319385);
                    default:
                        // Reached for any position outside 0 to 6, such as a negative one when
                        // nothing is selected.
                        return (short)ResourceIds.GetInt(319389);
                }
            }
        }
    }
}
