/*
 * Runs the survey document's GIS-format exports (N4CE, KLI, SBG, KOF, GML, MAPA2) as background
 * ProgressDialogTask jobs inside the MainExport activity. Each Run method builds an exporter aimed
 * at exportPath and hooks the task's progress callback to the exporter's OnSetProgressBar event.
 * It then hands the survey's External_ delegates to Export, unhooks the callback and returns the
 * result, turning any exception into false. The matching completion callback closes the activity
 * on success or shows a long toast on failure. Start and menu methods set dialogMessage before
 * launching a task, and some Run methods also set the shared exportedCount, exportFlags and
 * exportMode fields.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.ImportExport;
using MIRITIA.Dialogs;
using Surveying;

namespace XPAD.ImportExport
{
    public partial class MainExport : BaseTabFormActivity, IOnBarListener
    {
        #region functions TN4CE
        /// <summary>
        /// Ignores its string parameters; everything the export needs comes from the document and
        /// exportPath fields.
        /// </summary>
        private Boolean RunN4ceExport(ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] p)
        {
            try
            {
                // The output name is the document file name without its extension, so a document
                // at "/jobs/site.xpd" exports under the base name "site".
                TN4CE ex = new TN4CE(this, exportPath, System.IO.Path.GetFileNameWithoutExtension(document.FilePath));
                // Wrapping the task's UpdateProgress lets the exporter move the progress dialog's
                // bar while it works.
                ex.OnSetProgressBar += new UpdateProgressProc(UpdateProgress);
                Boolean retVal = ex.Export(document.Survey.External_MeasBookCount, document.Survey.External_MeasBookType, document.Survey.External_ExportMeasBookGPS,
                    document.Survey.External_ExportMeasBookTPS, document.Survey.External_ExportMeasBookTPSSetup, document.Survey.External_FindMeasureByID,
                    document.Survey.External_FindPointByID, document.Survey.External_ExportTopoPoint, document.Survey.External_ExportMeasBookGPSExtraData, document.Survey.External_GetLineNumberAndTestIfIsLastPoint, document.Survey.External_ExportMeasBookNote);
                // Removal works with a new wrapper because delegates over the same method and
                // target compare equal.
                ex.OnSetProgressBar -= new UpdateProgressProc(UpdateProgress);
                return retVal;
            }
            catch
            {
                // Any exception thrown while building or running the exporter becomes false, so
                // the completion callback shows the failure toast instead of the task crashing.
                return false;
            }
        }

        /// <summary>
        /// Receives the Boolean that RunN4ceExport returned once the background task has finished.
        /// </summary>
        private void OnN4ceExportCompleted(Boolean ok)
        {
            if (ok)
            {
                // Closing the activity on success returns the user to the previous screen.
                this.Finish();
            }
            else
                MIRITIA.Core.Toast.MakeText(this, StringTable.GetString2(59846), ToastLength.Long).Show();
        }


        private void ShowKliMenu()
        {
            // The message is stored before the menu appears, so it is already set when the chosen
            // export starts.
            dialogMessage = StringTable.GetString2(59488);
            // The item ids 0 and 1 are passed to StartKliExport as the menu index.
            System.Collections.Generic.List<QuickAction> items = new System.Collections.Generic.List<QuickAction>();
            // messages[0] and messages[1] are the two menu labels; messages[0] is also reused as
            // the progress dialog text in StartKliExport.
            items.Add(new QuickAction(messages[0], 0));
            items.Add(new QuickAction(messages[1], 1));
            Dialogs.DialogMenuList(this, "", items, false, true, this.Resources.GetDimensionPixelSize(Resource.Dimension.DialogMenuListMinWidth), StartKliExport);
        }

        /// <summary>
        /// Only 0 or 1 are expected here, as given by the menu ids in ShowKliMenu.
        /// </summary>
        private void StartKliExport(int i)
        {
            // AsyncTask parameters are Java strings, so the index travels as text and is parsed
            // back in RunKliExport.
            Java.Lang.String[] MyParams = new Java.Lang.String[1];
            // For example, choosing the second menu entry (id 1) sends the text "1".
            MyParams[0] = new Java.Lang.String(i.ToString());
            // The task runs RunKliExport in the background and then passes its result to
            // OnKliExportCompleted.
            new ProgressDialogTask(this, "", messages[0], RunKliExport, OnKliExportCompleted, true, null).Execute(MyParams);
        }
        #endregion

        #region functions KLI+undxf
        private Boolean RunKliExport(ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] p)
        {
            try
            {
                // Each format reads its own trio of resource ids into the shared exportedCount,
                // exportFlags and exportMode fields before exporting.
                exportedCount = ResourceIds.GetInt(252205);
                exportFlags = ResourceIds.GetInt(252209);
                exportMode = ResourceIds.GetInt(252213);
                // "1" gives Descending = true, and "0" or any other integer gives false.
                // Non-numeric text throws and is caught below, so the task returns false.
                Boolean Descending = (Convert.ToInt32(p[0].ToString()) == 1 ? true : false);
                // Unlike the N4CE, GML and MAPA2 exporters, TKLI is given only the export path and
                // no file name.
                TKLI ex = new TKLI(this, exportPath);

                ex.OnSetProgressBar += new UpdateProgressProc(UpdateProgress);

                // The coordinate order comes from the line store's coordinate options, so output
                // axis order follows the document's XY setting; the sort direction chosen in the
                // menu is passed last.
                Boolean retVal = ex.Export(document.Survey.External_PointCount, document.Survey.External_ExportTopoPoint,
                                    document.LineStore.CoordinateOptions.CoordOrderXY,
                                    document.Survey.External_SurveyDrawingEntitiesCount,
                                    document.Survey.External_GetSurveyDrawingEntity,
                                    document.Survey.External_PointType,
                                    document.Survey.External_FindPointByID, Descending);

                // Reached only when Export returns normally.
                ex.OnSetProgressBar -= new UpdateProgressProc(UpdateProgress);
                return retVal;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Failure uses the generic messages[2] text, unlike N4CE and GML, which show their own
        /// string-table messages.
        /// </summary>
        private void OnKliExportCompleted(Boolean ok)
        {
            if (ok)
            {
                this.Finish();
            }
            else
                MIRITIA.Core.Toast.MakeText(this, messages[2], ToastLength.Long).Show();

        }

        /// <summary>
        /// Builds the same two-entry menu as ShowKliMenu but with its own dialog message.
        /// </summary>
        private void ShowLssMenu()
        {
            dialogMessage = StringTable.GetString2(59497);
            System.Collections.Generic.List<QuickAction> items = new System.Collections.Generic.List<QuickAction>();
            items.Add(new QuickAction(messages[0], 0));
            items.Add(new QuickAction(messages[1], 1));
            // Unlike ShowKliMenu, this menu has a title and hands the chosen index to
            // StartLssExport.
            Dialogs.DialogMenuList(this, StringTable.GetString2(59163), items, false, true, this.Resources.GetDimensionPixelSize(Resource.Dimension.DialogMenuListMinWidth), StartLssExport);
        }
        #endregion

        #region functions SBG
        /// <summary>
        /// Ignores its parameters; only the shared fields and the document drive the export.
        /// </summary>
        private Boolean RunSbgExport(ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] p)
        {
            try
            {
                // SBG uses its own resource ids for the three shared export fields.
                exportedCount = ResourceIds.GetInt(252249);
                exportFlags = ResourceIds.GetInt(252253);
                exportMode = ResourceIds.GetInt(252257);
                TSBG ex = new TSBG(this, exportPath);
                ex.OnSetProgressBar += new UpdateProgressProc(UpdateProgress);

                // Same inputs as the KLI export, plus a delegate that tells the exporter whether a
                // drawing entity is an arc, and no sort-direction flag.
                Boolean retVal = ex.Export(document.Survey.External_PointCount, document.Survey.External_ExportTopoPoint,
                                    document.LineStore.CoordinateOptions.CoordOrderXY,
                                    document.Survey.External_SurveyDrawingEntitiesCount,
                                    document.Survey.External_GetSurveyDrawingEntity,
                                    document.Survey.External_PointType,
                                    document.Survey.External_FindPointByID,
                                    document.Survey.External_IsArcSurveyDrawingEntity);

                ex.OnSetProgressBar -= new UpdateProgressProc(UpdateProgress);
                return retVal;

            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// On failure the activity stays open so the user can retry after reading the toast.
        /// </summary>
        private void OnSbgExportCompleted(Boolean ok)
        {
            if (ok)
            {
                this.Finish();
            }
            else
                MIRITIA.Core.Toast.MakeText(this, messages[2], ToastLength.Long).Show();
        }

        private void StartSbgExport()
        {
            // Set before the task is created so the message is in place for the export that
            // follows.
            dialogMessage = StringTable.GetString2(59479);
            // A single empty string is passed only to satisfy the task's parameter array;
            // RunSbgExport does not read it.
            new ProgressDialogTask(this, StringTable.GetString2(58822), messages[0], RunSbgExport, OnSbgExportCompleted, true, null).Execute(new Java.Lang.String[] {""});
        }
        #endregion

        #region functions KOF
        private Boolean RunKofExport(ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] p)
        {
            try
            {
                // KOF reads its own resource ids into the same shared fields.
                exportedCount = ResourceIds.GetInt(252285);
                exportFlags = ResourceIds.GetInt(252289);
                exportMode = ResourceIds.GetInt(252293);
                TImpExpKOF ex = new TImpExpKOF(this, exportPath);
                ex.OnSetProgressBar += new UpdateProgressProc(UpdateProgress);
                // Point count, point export, coordinate order, drawing entities, point type and
                // point lookup are the only inputs; there is no arc test or sort flag.
                Boolean retVal = ex.Export(document.Survey.External_PointCount, document.Survey.External_ExportTopoPoint,
                                    document.LineStore.CoordinateOptions.CoordOrderXY,
                                    document.Survey.External_SurveyDrawingEntitiesCount,
                                    document.Survey.External_GetSurveyDrawingEntity,
                                    document.Survey.External_PointType, document.Survey.External_FindPointByID);
                ex.OnSetProgressBar -= new UpdateProgressProc(UpdateProgress);
                return retVal;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same success and failure handling as the KLI and SBG callbacks.
        /// </summary>
        private void OnKofExportCompleted(Boolean ok)
        {
            if (ok)
            {
                this.Finish();
            }
            else
                MIRITIA.Core.Toast.MakeText(this, messages[2], ToastLength.Long).Show();

        }
        private void StartKofExport()
        {
            dialogMessage = StringTable.GetString2(59470);
            // Starts RunKofExport with a dummy empty-string argument and a format-specific dialog
            // title.
            new ProgressDialogTask(this, StringTable.GetString2(58766), messages[0], RunKofExport, OnKofExportCompleted, true, null).Execute(new Java.Lang.String[] {""});
        }
        #endregion

        #region functions GML
        private Boolean RunGmlExport(ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] p)
        {
            try
            {
                // GML takes the document's base file name, like N4CE and MAPA2.
                GML ex = new GML(this, exportPath, System.IO.Path.GetFileNameWithoutExtension(document.FilePath));
                    ex.OnSetProgressBar += new UpdateProgressProc(UpdateProgress);
                // Only the drawing's parcels are exported: their count and an accessor to fetch
                // each one.
                Boolean retVal = ex.Export(document.Survey.External_SurveyDrawingParcelsCount, document.Survey.External_GetSurveyDrawingParcel);
                ex.OnSetProgressBar -= new UpdateProgressProc(UpdateProgress);
                return retVal;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Failure shows a GML-specific string instead of messages[2].
        /// </summary>
        private void OnGmlExportCompleted(Boolean ok)
        {
            if (ok)
            {
                this.Finish();
            }
            else
                MIRITIA.Core.Toast.MakeText(this, StringTable.GetString2(59925), ToastLength.Long).Show();


        }

        private void StartGmlExport()
        {
            dialogMessage = StringTable.GetString2(59916);
            // The empty-string argument is never read by RunGmlExport.
            new ProgressDialogTask(this, StringTable.GetString2(59302), messages[0], RunGmlExport, OnGmlExportCompleted, true, null).Execute(new Java.Lang.String[] {""});
        }
        #endregion

        #region functions MAPA2
        private Boolean RunMapaExport(ProgressDialogTaskUpdateProgressProc UpdateProgress, params Java.Lang.String[] p)
        {
            try
            {
                // MAPA2 also names its output after the document file without extension.
                MAPA2 ex = new MAPA2(this, exportPath, System.IO.Path.GetFileNameWithoutExtension(document.FilePath));
                ex.OnSetProgressBar += new UpdateProgressProc(UpdateProgress);
                // Only measurement books are exported: their count, their type and the TPS book
                // exporter, with no GPS or point data.
                Boolean retVal =ex.Export(document.Survey.External_MeasBookCount, document.Survey.External_MeasBookType,
                                document.Survey.External_ExportMeasBookTPS);
                ex.OnSetProgressBar -= new UpdateProgressProc(UpdateProgress);
                return retVal;
            }
            catch
            {
                return false;
            }
        }
        private void OnMapaExportCompleted(Boolean ok)
        {
            // Success closes the activity; failure leaves it open with the generic messages[2]
            // toast.
            if (ok)
                this.Finish();
            else
                MIRITIA.Core.Toast.MakeText(this, messages[2], ToastLength.Long).Show();
        }

        private void StartMapaExport()
        {
            dialogMessage = StringTable.GetString2(33023);
            // Starts RunMapaExport in the background, with messages[0] as the progress text.
            new ProgressDialogTask(this, StringTable.GetString2(59323), messages[0], RunMapaExport, OnMapaExportCompleted, true, null).Execute(new Java.Lang.String[] { "" });
        }
        #endregion
    }
}
