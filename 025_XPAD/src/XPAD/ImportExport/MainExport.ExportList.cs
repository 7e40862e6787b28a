/*
 * Builds the list of export formats that the export screen offers, choosing entries by the
 * requested export type and by the app's current language setting. The static GetExportList loads
 * a localized string array once and pairs each format key with either an item from that array, a
 * ResourceStrings constant or a StringTable lookup. The only shared state read is
 * AppActivity.AppSettings.LanguageSuffix, which adds language-specific formats to the restore, DXF
 * and default branches. Any exception raised while building the list is swallowed, so callers
 * always get a list, possibly shorter than expected.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Components.UI;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using System.Resources;
using Java.Lang;
using MIRITIA.Dialogs;
using Android.Graphics.Drawables;
using static XPAD.MainActivity;
using MIRITIA;
using Convert = System.Convert;
using MIRITIA.Collaborative;
using Android.Webkit;

using Android.Runtime;
using Java.Util.Zip;
using Surveying;

namespace XPAD.ImportExport
{
    public partial class MainExport : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Returns a new list on each call. Entries keep the order in which they are added, so the
        /// language-specific formats appear in the middle of the common ones at the positions shown
        /// below.
        /// </summary>
        public static List<TExportFormat> GetExportList(TExportType type)
        {
            // Created before the try so that whatever was added before an exception is still
            // returned.
            List<TExportFormat> expList = new List<TExportFormat>();
            // Indexing the loaded array can throw if it has fewer items than an index used here.
            // The empty catch then ends the build early with the entries added so far.
            try
            {
                // Loaded once and shared by all branches. The same index means a different label
                // in each branch, for example strings[0] labels PDF, BIN or In.DXF.
                string[] strings = LanguageManager.LoadStrings(ResourceStrings.LANG_PREFIX + ResourceStrings.XPAD_EXPORT_FILESUFFIXES);

                // Exactly one branch runs. ET_MAIL, ET_RESTORE and ET_DXF are tested in turn, and
                // every other type falls through to the default branch at the end.
                if (type == TExportType.ET_MAIL)
                {
                    // The mail list has 11 fixed entries and no language-dependent ones, so it
                    // needs an array of at least 12 items (index 11) to complete.
                    expList.Add(new TExportFormat("PDF", strings[0]));
                    expList.Add(new TExportFormat("CSV", ResourceStrings.XPAD_EXPORT_FILE_CSV));
                    expList.Add(new TExportFormat("XML", strings[1]));
                    expList.Add(new TExportFormat("KML", strings[2]));
                    expList.Add(new TExportFormat("S57", strings[3]));
                    // Indices 4, 6, 8 and 10 are not used in this branch, so the mail labels come
                    // only from the even-spaced subset shown.
                    expList.Add(new TExportFormat("TXT", strings[5]));
                    expList.Add(new TExportFormat("JSON", strings[7]));
                    expList.Add(new TExportFormat("BIN", strings[9]));
                    expList.Add(new TExportFormat("3ds", strings[11]));
                    // Z and COORDS take their labels from ResourceStrings constants, not from the
                    // loaded array, so they do not depend on its length.
                    expList.Add(new TExportFormat("Z", ResourceStrings.XPAD_EXPORT_FILE_Z));
                    expList.Add(new TExportFormat("COORDS", ResourceStrings.XPAD_EXPORT_FILE_XY));
                }
                else
                if (type == TExportType.ET_RESTORE)
                {
                    // The restore list starts with six fixed entries. Only the first two array
                    // items are used; the other labels come from constants and numbered
                    // StringTable lookups.
                    expList.Add(new TExportFormat("BIN", strings[0]));
                    expList.Add(new TExportFormat("CSV", ResourceStrings.XPAD_EXPORT_FILE_CSV));
                    expList.Add(new TExportFormat("XML", strings[1]));
                    expList.Add(new TExportFormat("KML", StringTable.GetString2(59119)));
                    expList.Add(new TExportFormat("S57", StringTable.GetString2(59140)));
                    expList.Add(new TExportFormat("TXT", StringTable.GetString2(59163)));

                    // The language checks are separate ifs, not else-ifs, so each one whose
                    // constant matches LanguageSuffix adds its entries.
                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_NORWAY)
                    {
                        expList.Add(new TExportFormat("GN713", ResourceStrings.XPAD_EXPORT_FILE_GN713));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_SWEDISH)
                    {
                        expList.Add(new TExportFormat("IN455", ResourceStrings.XPAD_EXPORT_FILE_TX455));
                        expList.Add(new TExportFormat("Z", StringTable.GetString2(59182)));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_POLISH)
                    {
                        expList.Add(new TExportFormat("ERR", ResourceStrings.XPAD_EXPORT_FILE_X3));
                    }
                }
                else
                if (type == TExportType.ET_DXF)
                {
                    // Every DXF-type entry is labelled with strings[0], whatever its key. For
                    // example, with LANGUAGE_LATVIAN the result is In.DXF, In.SVG, In.WMF and
                    // In.EMF, four entries sharing one label.
                    expList.Add(new TExportFormat("In.DXF", strings[0]));

                    // The keys in this branch carry an "In." prefix, which keeps them distinct
                    // from the plain keys used by the other branches.
                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_ITALIAN)
                    {
                        expList.Add(new TExportFormat("In.SVG", strings[0]));
                        expList.Add(new TExportFormat("In.WMF", strings[0]));
                        expList.Add(new TExportFormat("In.EMF", strings[0]));
                        expList.Add(new TExportFormat("In.EPS", strings[0]));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_LITUANIAN)
                    {
                        expList.Add(new TExportFormat("In.SVG", strings[0]));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_TURKISH)
                    {
                        expList.Add(new TExportFormat("In.SVG", strings[0]));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_LATVIAN)
                    {
                        expList.Add(new TExportFormat("In.SVG", strings[0]));
                        expList.Add(new TExportFormat("In.WMF", strings[0]));
                        expList.Add(new TExportFormat("In.EMF", strings[0]));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_FINLAND)
                    {
                        expList.Add(new TExportFormat("In.SVG", strings[0]));
                        expList.Add(new TExportFormat("In.TAB", ResourceStrings.XPAD_EXPORT_FILE_TABSIII));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_POLISH)
                    {
                        expList.Add(new TExportFormat("In.VEC", ResourceStrings.XPAD_EXPORT_FILE_WND));
                        expList.Add(new TExportFormat("In.R1", ResourceStrings.XPAD_EXPORT_FILE_WND2));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_NORWAY)
                    {
                        expList.Add(new TExportFormat("In.GN713", ResourceStrings.XPAD_EXPORT_FILE_GN713));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_SPANISH)
                    {
                        expList.Add(new TExportFormat("In.CPO", ResourceStrings.XPAD_EXPORT_FILE_CPO));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_CZECH)
                    {
                        expList.Add(new TExportFormat("In.SZG", ResourceStrings.XPAD_EXPORT_FILE_SZG));
                    }
                }
                else
                {
                    // The default branch holds 15 entries for any language without extra formats.
                    // LANGUAGE_POLISH adds three (MAS, ERR, R1) for 18 in total, and
                    // LANGUAGE_ITALIAN adds four, SVG to EPS.
                    expList.Add(new TExportFormat("RESTORE BIN", strings[9]));
                    expList.Add(new TExportFormat("CSV", ResourceStrings.XPAD_EXPORT_FILE_CSV));
                    expList.Add(new TExportFormat("XML", strings[1]));
                    expList.Add(new TExportFormat("KML", strings[2]));
                    expList.Add(new TExportFormat("S57", strings[3]));

                    // The Italian entries use indices 12 to 15, so they need an array of at least
                    // 16 items.
                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_ITALIAN)
                    {
                        expList.Add(new TExportFormat("SVG", strings[12]));
                        expList.Add(new TExportFormat("WMF", strings[13]));
                        expList.Add(new TExportFormat("EMF", strings[14]));
                        expList.Add(new TExportFormat("EPS", strings[15]));
                    }

                    // Added after the Italian block so DXF and TXT follow the vector formats for
                    // that language.
                    expList.Add(new TExportFormat("DXF", strings[4]));
                    expList.Add(new TExportFormat("TXT", strings[5]));
                    
                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_LITUANIAN)
                    {
                        expList.Add(new TExportFormat("SVG", strings[16]));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_TURKISH)
                    {
                        expList.Add(new TExportFormat("SVG", strings[17]));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_LATVIAN)
                    {
                        expList.Add(new TExportFormat("SVG", strings[18]));
                        expList.Add(new TExportFormat("WMF", strings[19]));
                        expList.Add(new TExportFormat("EMF", strings[20]));
                    }

                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_FINLAND)
                    {
                        expList.Add(new TExportFormat("SVG", strings[21]));
                        expList.Add(new TExportFormat("TX455", ResourceStrings.XPAD_EXPORT_FILE_TABSIII));
                    }

                    // The Finnish entries before this line use index 21, the highest index read
                    // anywhere in this method.
                    expList.Add(new TExportFormat("STL", strings[6]));
                    expList.Add(new TExportFormat("JSON", strings[7]));
                    expList.Add(new TExportFormat("DWG", strings[8]));

                    // These three Polish entries take their labels from ResourceStrings constants,
                    // so they do not depend on the array length.
                    if (AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_POLISH)
                    {
                        expList.Add(new TExportFormat("MAS", ResourceStrings.XPAD_EXPORT_FILE_WND));
                        expList.Add(new TExportFormat("ERR", ResourceStrings.XPAD_EXPORT_FILE_WND2));
                        expList.Add(new TExportFormat("R1", ResourceStrings.XPAD_EXPORT_FILE_X3));
                    }

                    // Z and XY come last, followed by a second KML, S57 and TXT set whose labels
                    // come from StringTable rather than from the loaded array.
                    expList.Add(new TExportFormat("Z", ResourceStrings.XPAD_EXPORT_FILE_Z));
                    expList.Add(new TExportFormat("XY", ResourceStrings.XPAD_EXPORT_FILE_XY));
                    expList.Add(new TExportFormat("KML", StringTable.GetString2(59119)));
                    expList.Add(new TExportFormat("S57", StringTable.GetString2(59140)));
                    expList.Add(new TExportFormat("TXT", StringTable.GetString2(59163)));
                }
            }
            catch
            {
            }

            // This line is reached both on normal completion and after a caught exception, so the
            // list may be shorter than the branch describes.
            return expList;
        }
    }
}
