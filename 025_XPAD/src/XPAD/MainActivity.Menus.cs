/*
 * Builds the command lists behind the activity's menus and handles the GPS hardware and smart
 * localization hooks. Each Build method clears its list and refills it through AddMenuCommand,
 * pairing a caption with a command id read from ResourceIds. A command joins a list only when
 * MenuCommandsManager reports it enabled. The main and instrument lists first call LoadMainProfile
 * and then branch on the loaded instrumentProfile, so their contents follow whichever profile is
 * current. The GPS and localization helpers hand work to SmartPoleManager and write connection
 * details into the open survey document.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Hardware;
using Android.Locations;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using XPAD.Instruments;
using XPAD.Survey;
using XPAD.Settings;
using XPAD.SmartPole;
using MIRITIA;
using Java.IO;
using MIRITIA.Dialogs;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments;
using MIRITIA.Report;
using Surveying;


namespace XPAD
{
    public partial class MainActivity : BaseTabFormActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Rebuilds mainMenuItems from empty, so calling it again never duplicates entries. The
        /// profile is reloaded before its type is compared with a resource value, and the list
        /// order follows the call order. If no profile loads, only the three shared commands at the
        /// end are added; otherwise one of two pairs comes first, depending on the type.
        /// </summary>
        private void BuildMainMenu()
        {
            mainMenuItems.Clear();
            LoadMainProfile();
            if (instrumentProfile != null)
            {
                if ((int)instrumentProfile.IntrumentType == ResourceIds.GetInt(61844))
                {
                    AddMenuCommand(mainMenuItems, languageStrings[ResourceIds.GetInt(61848)], ResourceIds.GetInt(61852));
                    AddMenuCommand(mainMenuItems, languageStrings[ResourceIds.GetInt(61856)], ResourceIds.GetInt(61860));
                }
                else
                {
                    AddMenuCommand(mainMenuItems, languageStrings[ResourceIds.GetInt(61864)], ResourceIds.GetInt(61868));
                    AddMenuCommand(mainMenuItems, languageStrings[ResourceIds.GetInt(61872)], ResourceIds.GetInt(61876));
                }
            }
            AddMenuCommand(mainMenuItems, languageStrings[ResourceIds.GetInt(61880)], ResourceIds.GetInt(61884));
            AddMenuCommand(mainMenuItems, languageStrings[ResourceIds.GetInt(61888)], ResourceIds.GetInt(61892));
            AddMenuCommand(mainMenuItems, languageStrings[ResourceIds.GetInt(61896)], ResourceIds.GetInt(61900));
        }

        /// <summary>
        /// Unlike the other menus, this one takes its captions from StringTable.GetString2 rather
        /// than from languageStrings. The six command ids are still read through ResourceIds.
        /// </summary>
        private void BuildSettingsMenu()
        {
            settingsMenuItems.Clear();
            AddMenuCommand(settingsMenuItems, StringTable.GetString2(11819), ResourceIds.GetInt(61904));
            AddMenuCommand(settingsMenuItems, StringTable.GetString2(11846), ResourceIds.GetInt(61908));
            AddMenuCommand(settingsMenuItems, StringTable.GetString2(11895), ResourceIds.GetInt(61912));
            AddMenuCommand(settingsMenuItems, StringTable.GetString2(11930), ResourceIds.GetInt(61916));
            AddMenuCommand(settingsMenuItems, StringTable.GetString2(11977), ResourceIds.GetInt(61920));
            AddMenuCommand(settingsMenuItems, StringTable.GetString2(12000), ResourceIds.GetInt(61924));
        }

        /// <summary>
        /// Clears the list and then offers four fixed commands. Any of them that
        /// MenuCommandsManager reports disabled is left out.
        /// </summary>
        private void BuildSecondaryMenu()
        {
            secondaryMenuItems.Clear();
            AddMenuCommand(secondaryMenuItems, languageStrings[ResourceIds.GetInt(61928)], ResourceIds.GetInt(61932));
            AddMenuCommand(secondaryMenuItems, languageStrings[ResourceIds.GetInt(61936)], ResourceIds.GetInt(61940));
            AddMenuCommand(secondaryMenuItems, languageStrings[ResourceIds.GetInt(61944)], ResourceIds.GetInt(61948));
            AddMenuCommand(secondaryMenuItems, languageStrings[ResourceIds.GetInt(61952)], ResourceIds.GetInt(61956));
        }

        private void BuildExtraMenu()
        {
            extraMenuItems.Clear();
            AddMenuCommand(extraMenuItems, languageStrings[ResourceIds.GetInt(61960)], ResourceIds.GetInt(61964));
            AddMenuCommand(extraMenuItems, languageStrings[ResourceIds.GetInt(61968)], ResourceIds.GetInt(61972));
        }

        /// <summary>
        /// The six commands here are fixed and do not depend on the instrument profile.
        /// </summary>
        private void BuildNavigationMenu()
        {
            navigationMenuItems.Clear();
            LoadMainProfile();
            AddMenuCommand(navigationMenuItems, languageStrings[ResourceIds.GetInt(61976)], ResourceIds.GetInt(61980));
            AddMenuCommand(navigationMenuItems, languageStrings[ResourceIds.GetInt(61984)], ResourceIds.GetInt(61988));
            AddMenuCommand(navigationMenuItems, languageStrings[ResourceIds.GetInt(61992)], ResourceIds.GetInt(61996));
            AddMenuCommand(navigationMenuItems, languageStrings[ResourceIds.GetInt(62000)], ResourceIds.GetInt(62004));
            AddMenuCommand(navigationMenuItems, languageStrings[ResourceIds.GetInt(62008)], ResourceIds.GetInt(62012));
            AddMenuCommand(navigationMenuItems, languageStrings[ResourceIds.GetInt(62016)], ResourceIds.GetInt(62020));
        }

        /// <summary>
        /// This fills extraPageItems, not extraMenuItems. The list stays empty when no profile
        /// loads, when the profile type matches neither resource value, or when the monitor for the
        /// matching branch is null. In that case the first branch needs AppActivity.MonitorTPS and
        /// the second needs AppActivity.MonitorGPS.
        /// </summary>
        private void BuildInstrumentMenu()
        {
            extraPageItems.Clear();
            LoadMainProfile();
            if (instrumentProfile != null)
            {
                if ((int)instrumentProfile.IntrumentType == ResourceIds.GetInt(62024))
                {
                    if (AppActivity.MonitorTPS != null)
                    {
                        AddMenuCommand(extraPageItems, languageStrings[ResourceIds.GetInt(62028)], ResourceIds.GetInt(62032));
                        AddMenuCommand(extraPageItems, languageStrings[ResourceIds.GetInt(62036)], ResourceIds.GetInt(62040));
                        AddMenuCommand(extraPageItems, languageStrings[ResourceIds.GetInt(62044)], ResourceIds.GetInt(62048));
                        AddMenuCommand(extraPageItems, languageStrings[ResourceIds.GetInt(62052)], ResourceIds.GetInt(62056));
                        AddMenuCommand(extraPageItems, languageStrings[ResourceIds.GetInt(62060)], ResourceIds.GetInt(62064));
                        AddMenuCommand(extraPageItems, languageStrings[ResourceIds.GetInt(62068)], ResourceIds.GetInt(62072));
                        AddMenuCommand(extraPageItems, languageStrings[ResourceIds.GetInt(62076)], ResourceIds.GetInt(62080));
                        AddMenuCommand(extraPageItems, languageStrings[ResourceIds.GetInt(62084)], ResourceIds.GetInt(62088));
                    }
                }
                else if ((int)instrumentProfile.IntrumentType == ResourceIds.GetInt(62092))
                {
                    if (AppActivity.MonitorGPS != null)
                    {
                        AddMenuCommand(extraPageItems, languageStrings[ResourceIds.GetInt(62096)], ResourceIds.GetInt(62100));
                        AddMenuCommand(extraPageItems, languageStrings[ResourceIds.GetInt(62104)], ResourceIds.GetInt(62108));
                        AddMenuCommand(extraPageItems, languageStrings[ResourceIds.GetInt(62112)], ResourceIds.GetInt(62116));
                    }
                }
            }
        }


        /// <summary>
        /// Disabled commands are skipped without a placeholder, so a list can end up shorter than
        /// its calls, or even empty. Each enabled command gets a new CmdMenuItem appended to the
        /// end of the given list.
        /// </summary>
        private void AddMenuCommand(System.Collections.ArrayList items, string Texto, int Comando)
        {
            if (MenuCommandsManager.CommandEnabled(Comando))
            {
                CmdMenuItem item = new CmdMenuItem();
                item.Text = Texto;
                item.Command = Comando;
                items.Add(item);
            }
        }

        /// <summary>
        /// This is the callback that ConnectGpsHardware hands to SmartPoleManager. It sets
        /// gpsHardwareActive from a resource value and then runs whatever pendingCommand holds at
        /// that moment.
        /// </summary>
        public void NotActivateGPSHardware()
        {
            gpsHardwareActive = ResourceIds.GetInt(62120) != 0;
            RunTpsCommandTask(pendingCommand);
        }

        /// <summary>
        /// The callback is assigned before the check runs, so SmartPoleManager can already reach
        /// NotActivateGPSHardware while it works. The result of the check is returned unchanged.
        /// </summary>
        private bool ConnectGpsHardware(bool Activate)
        {
            SmartPoleManager.NotActivateLocalizationButton = NotActivateGPSHardware;
            return SmartPoleManager.ChkConnectGPSHardware(Activate, this);
        }

        /// <summary>
        /// Load the content of the smart localization.
        /// </summary>
        private void AttachGpsNote()
        {
            // The connection note is added only when AppActivity.Gps is set and Gps reports that
            // it is connected. Brand and model are looked up from the profile's instrument id to
            // build that note.
            if (AppActivity.Gps != null)
                if (Gps.IsConnected)
                {
                    XPAD.Instruments.InstrumentsProfiles.GetBrandAndModel(Gps.GPSProfile.IDInstrument, out string brand, out string model);
                    Document.Survey.AddNote(Gps.GPSProfile.ConnectionData(brand, model, Gps.SerialReceiver));
                }
            // This runs even when no GPS note was added, so the smart localization is always
            // loaded from the document database.
            SmartPoleManager.LoadSmartLocalization(Document.Database);
        }

        /// <summary>
        /// Save the content of the smart localization.
        /// </summary>
        private void SaveAndResetLocalization()
        {
            // Saving comes first, so the database receives the localization as it stood before
            // ResetSmartLocalization clears it. Reversing the two calls would save the state after
            // the reset.
            SmartPoleManager.SaveSmartLocalization( Document.Database);
            SmartPoleManager.ResetSmartLocalization();
        }
    }
}
