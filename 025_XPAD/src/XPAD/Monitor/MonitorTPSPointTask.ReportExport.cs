/*
 * Builds the monitoring report files for a TPS monitoring task and collects their paths so they
 * can be sent. ExportTpsReports reads the report kinds and the session range from
 * monitor.MonitorSettings.TPSSettings. It then computes a TMonitorTPSResultReport over the shared
 * document and works through the SendDataFormat string. Each 'FI' command there picks one output:
 * a point or session report as text or DXF, a VDV CSV file, or an ASCII scheme that drives a
 * TImpExpASCII export through the AppState.LineProcessor callbacks. If the format has no 'FI', a
 * point text report and a session text report are written instead. Report files get an
 * hour-minute-second stamp in their names, and each path is appended to the caller's list in
 * command order.
 */
using Android.OS;
using MIRITIA;
using MIRITIA.ImportExport;
using MIRITIA.Monitor;
using System;
using System.Collections;
using System.IO;
using XPAD.Monitor.CustomExport;

namespace XPAD.Monitor
{
    public partial class MonitorTPSPointTask : AsyncTask<Java.Lang.String, int, bool>
    {
        /// <summary>
        /// Fills pFilesGenerated with the full paths of the files written by this call.
        /// pLastSessionNumber comes in as the newest session number and is turned here into the
        /// first session to include. The list is cleared at the start, so it never keeps paths from
        /// an earlier call. Exceptions are caught and dropped below, so the caller only sees the
        /// paths that were added before a failure.
        /// </summary>
        private void ExportTpsReports(ArrayList pFilesGenerated, int pLastSessionNumber)
        {

            // A null SendDataFormat makes the Length check throw, and a failing File.Move or
            // export call throws too; in each case the empty catch ends the method and the
            // remaining commands are not processed.
            try
            {
                //Acquisizione tipo di report da generare: Punto e Sessione
                string sFile = "";
                // Holds the final, timestamped path that a report file is renamed to before it is
                // listed.
                string sFileTemp = "";

                //Cancello lista file generati
                pFilesGenerated.Clear();

                // GetReportType sets these from the send format definition. When both are false no
                // report is calculated, but the export calls further down still run against the
                // uncalculated report.
                bool bReportByPoint;
                bool bReportBySession;
                
                //Leggo l'eventuale inclusione di tipi report dalla stringa di definizione del formato di invio
                monitor.MonitorSettings.TPSSettings.GetReportType(out bReportByPoint, out bReportBySession);

                //Se inclusa opzione esportazione aggingi oppure solo il lotto scaricato
                if (monitor.MonitorSettings.TPSSettings.SessionExportType == SessionExportType.AllSessions)
                {
                    // 0 is the value used for all sessions. Because the parameter is an int passed
                    // by value, the caller's own number is not changed.
                    pLastSessionNumber = 0;
                }
                else if (monitor.MonitorSettings.TPSSettings.SessionExportType == SessionExportType.LastSession)
                {
                    // Turns the newest session into the first of the last N sessions. For example,
                    // newest 10 with LastSessionNumberToExport 3 gives 10 - 3 + 1 = 8, so the
                    // range starts at session 8.
                    pLastSessionNumber = pLastSessionNumber - monitor.MonitorSettings.TPSSettings.LastSessionNumberToExport + 1;
                    // If N is larger than the number of sessions, the start goes below 1; for
                    // example, newest 2 with N 5 gives -2, which is raised to 1 here. For any
                    // other SessionExportType the incoming number is used unchanged.
                    if (pLastSessionNumber < 1) pLastSessionNumber = 1;
                }

                //Definisco classe report e istruisco
                TMonitorTPSResultReport ResultTPSReport = new TMonitorTPSResultReport(document, monitor.MonitorSettings.TPSSettings.DistanceTolerance, monitor.MonitorSettings.TPSSettings.ElevationTolerance);
                //Se incluso nel formato di invio calcolo il report
                if (bReportByPoint || bReportBySession)
                {
                    // The flags and the first-session value go to the report, which computes the
                    // by-point and/or by-session results. The Export_ calls and the VDV export
                    // below then read from this same ResultTPSReport object.
                    ResultTPSReport.CalculateReport(pLastSessionNumber, bReportByPoint, bReportBySession);
                }

                //----N.B: è importante mantenere il SendDataFormat su un unica linea e possibilmente non troppo lungo essendo una variabile stringa di configurazione---(limite 255 caratteri)

                if (monitor.MonitorSettings.TPSSettings.SendDataFormat.Length > 0 && monitor.MonitorSettings.TPSSettings.SendDataFormat.IndexOf("FI") >= 0)
                {
                    //Splitto la stringa con carattere '|' (in ogni posizione 0 abbiamo la parola chiave e dalla 1 in poi gli eventuali parametri)
                    string[] TxtCommands = monitor.MonitorSettings.TPSSettings.SendDataFormat.Split(new Char[] { '|' });

                    //Mi trovo comandi da eseguire?
                    if (TxtCommands.Length > 0)
                    {
                        //Elaboro in sequenza tutti quelli riconosciuti
                        for (int I = 0; I < TxtCommands.Length; I++)
                        {
                            //E' un comando effettivo (oltre la parola chiave contiene almeno un parametro)?
                            if (TxtCommands[I].Length > 0)
                            {
                                //Splitto la stringa con carattere '-' (in posizione 0 abbiamo la parola chiave e dalla 1 in poi gli eventuali parametri)
                                string[] Commands = TxtCommands[I].Split(new Char[] { '-' });
                                //E' un comando effettivo (oltre la parola chiave contiene almeno un parametro)?
                                if (Commands.Length >= 2)
                                {
                                    // Reached for each '|' segment of SendDataFormat that splits
                                    // on '-' into at least two parts and whose first part is
                                    // exactly "FI", compared case-sensitively. For
                                    // "FI-MyScheme.txt", Commands[1] is "MyScheme.txt". A scheme
                                    // name that contains '-' is cut at its first hyphen, and any
                                    // parts after the second are ignored. The IndexOf test above
                                    // only checks that "FI" appears somewhere in the string, so a
                                    // format where "FI" sits only inside another word enters the
                                    // loop but exports nothing.
                                    if (Commands[0] == "FI")
                                    {



                                        //Esportazione punti per elenco'
                                        if (Commands[1] == ((Int16)UMonitorFormatType.TXTCSVPoints).ToString())
                                        {
                                            // Commands[1] is compared with the number of the
                                            // UMonitorFormatType member written as a decimal
                                            // string, so the format string holds numbers, not
                                            // names. The report writes to a path it picks itself
                                            // and returns that path in sFile. When it returns
                                            // false, nothing is added to the list.
                                            if (ResultTPSReport.Export_ReportByPoint(MIRITIA.Report.ReportExportType.ASCII, out sFile))
                                            {
                                                sFileTemp = Path.GetDirectoryName(sFile);
                                                // The file stays in the directory the report chose
                                                // but gets an MPPoints_HHMMSS name, with each part
                                                // padded to two digits; at 9:05:07 the name is
                                                // MPPoints_090507.txt.
                                                sFileTemp = Path.Combine(sFileTemp, "MPPoints_" + System.DateTime.Now.Hour.ToString().PadLeft(2, '0') + System.DateTime.Now.Minute.ToString().PadLeft(2, '0') + System.DateTime.Now.Second.ToString().PadLeft(2, '0') + ".txt");
                                                // File.Move throws if the target already exists, so
                                                // any file with the same stamp is deleted first. For
                                                // example, a second identical command run within the
                                                // same second replaces the earlier file, and the
                                                // list then holds that path twice.
                                                if (File.Exists(sFileTemp))
                                                {
                                                    File.Delete(sFileTemp);
                                                }

                                                File.Move(sFile, sFileTemp);

                                                // The list gets the renamed path, because the path
                                                // the report originally returned no longer exists
                                                // after the move.
                                                pFilesGenerated.Add(sFileTemp);
                                            }
                                        }
                                        //Esportazione punti con attributi personalizzati
                                        else if (Commands[1] == ((Int16)UMonitorFormatType.DXF_R12_Points).ToString())
                                        {
                                            // Works like the text point export above but uses the
                                            // pdxf export type and a .dxf extension.
                                            if (ResultTPSReport.Export_ReportByPoint(MIRITIA.Report.ReportExportType.pdxf, out sFile))
                                            {
                                                sFileTemp = Path.GetDirectoryName(sFile);
                                                sFileTemp = Path.Combine(sFileTemp, "MPPoints_" + System.DateTime.Now.Hour.ToString().PadLeft(2, '0') + System.DateTime.Now.Minute.ToString().PadLeft(2, '0') + System.DateTime.Now.Second.ToString().PadLeft(2, '0') + ".dxf");
                                                if (File.Exists(sFileTemp))
                                                {
                                                    File.Delete(sFileTemp);
                                                }

                                                File.Move(sFile, sFileTemp);

                                                pFilesGenerated.Add(sFileTemp);
                                            }
                                        }

                                        //Esportazione sessioni per elenco
                                        else if (Commands[1] == ((Int16)UMonitorFormatType.TXTCSVSessions).ToString())
                                        {
                                            // Session exports receive the same first-session value
                                            // that CalculateReport got, so the point reports and
                                            // the session reports are built from the same range.
                                            if (ResultTPSReport.Export_ReportBySession(MIRITIA.Report.ReportExportType.ASCII, pLastSessionNumber, out sFile))
                                            {
                                                sFileTemp = Path.GetDirectoryName(sFile);
                                                sFileTemp = Path.Combine(sFileTemp, "MPSessions_" + System.DateTime.Now.Hour.ToString().PadLeft(2, '0') + System.DateTime.Now.Minute.ToString().PadLeft(2, '0') + System.DateTime.Now.Second.ToString().PadLeft(2, '0') + ".txt");
                                                if (File.Exists(sFileTemp))
                                                {
                                                    File.Delete(sFileTemp);
                                                }

                                                File.Move(sFile, sFileTemp);

                                                int result = pFilesGenerated.Add(sFileTemp);
                                            }
                                        }
                                        //Esportazione sessioni con attributi personalizzati
                                        else if (Commands[1] == ((Int16)UMonitorFormatType.DXF_R12_Sessions).ToString())
                                        {
                                            // Session DXF output uses the cdxf export type, while
                                            // point DXF output uses pdxf; the rename and listing
                                            // steps match those of the other report exports.
                                            if (ResultTPSReport.Export_ReportBySession(MIRITIA.Report.ReportExportType.cdxf, pLastSessionNumber, out sFile))
                                            {
                                                sFileTemp = Path.GetDirectoryName(sFile);
                                                sFileTemp = Path.Combine(sFileTemp, "MPSessions_" + System.DateTime.Now.Hour.ToString().PadLeft(2, '0') + System.DateTime.Now.Minute.ToString().PadLeft(2, '0') + System.DateTime.Now.Second.ToString().PadLeft(2, '0') + ".dxf");
                                                if (File.Exists(sFileTemp))
                                                {
                                                    File.Delete(sFileTemp);
                                                }

                                                File.Move(sFile, sFileTemp);

                                                int result = pFilesGenerated.Add(sFileTemp);
                                            }
                                        }
                                        //Esportazione VDV
                                        else if (Commands[1] == ((Int16)UMonitorFormatType.VDV).ToString())
                                        {
                                            if (!String.IsNullOrEmpty(monitor.MonitorSettings.TPSSettings.VDVFileName))
                                            {
                                                // A configured VDVFileName gets ".csv" added and is
                                                // written to AppDataFolder, so every run produces
                                                // the same path. Without a configured name, a
                                                // timestamped MPVDV_ name is used.
                                                sFile = Path.Combine(MainActivity.AppDataFolder, monitor.MonitorSettings.TPSSettings.VDVFileName + ".csv");
                                            }
                                            else
                                            {
                                                sFile = Path.Combine(MainActivity.AppDataFolder, "MPVDV_" + System.DateTime.Now.Hour.ToString().PadLeft(2, '0') + System.DateTime.Now.Minute.ToString().PadLeft(2, '0') + System.DateTime.Now.Second.ToString().PadLeft(2, '0') + ".csv");
                                            }

                                            // The custom exporter takes the report's
                                            // ResultReportSession, the target path and the shared
                                            // document. It runs synchronously through Execute
                                            // before the existence check below.
                                            CustomSessionASCII custExport = new CustomSessionASCII(ResultTPSReport.ResultReportSession, sFile, document);
                                            custExport.Execute();

                                            // Unlike the report exports, which return a success
                                            // flag, this export counts as successful only if the
                                            // file is on disk after Execute.
                                            if (File.Exists(sFile))
                                            {
                                                int result = pFilesGenerated.Add(sFile);
                                            }
                                        }

                                        //Esportazione Automatica
                                        else if (File.Exists(Path.Combine(MainActivity.AppDataFolder + "\\FormatTMPlus", Commands[1])))
                                        {
                                            // Any other value of Commands[1] is treated as the
                                            // file name of an export scheme. This branch runs only
                                            // if that file exists in the FormatTMPlus folder under
                                            // AppDataFolder; otherwise the command is skipped
                                            // without any output.
                                            Boolean bOK = true;
                                            TImportExportASCIIData eType = TImportExportASCIIData.CSV;

                                            // The scheme's extension, compared without regard to
                                            // case, decides the export: .csv writes points grouped
                                            // by session, .txt writes sessions grouped by point,
                                            // and .xyz writes measures. Any other extension clears
                                            // bOK, and the command produces nothing.
                                            if (Path.GetExtension(Commands[1]).ToUpper() == ".CSV".ToUpper()) eType = TImportExportASCIIData.CSV;
                                            else if (Path.GetExtension(Commands[1]).ToUpper() == ".TXT".ToUpper()) eType = TImportExportASCIIData.TXT;
                                            else if (Path.GetExtension(Commands[1]).ToUpper() == ".XYZ".ToUpper()) eType = TImportExportASCIIData.XYZ;
                                            else bOK = false;

                                            if (bOK)
                                            {
                                                //Importazione attributi di download
                                                ArrayList pEntityAttributesList = new ArrayList();

                                                // A new importer/exporter is created for each scheme
                                                // command, tied to the app activity and its data
                                                // folder.
                                                MIRITIA.ImportExport.TImpExpASCII ImportExportData = new MIRITIA.ImportExport.TImpExpASCII(MainActivity.AppActivity,MainActivity.AppDataFolder);
                                                // These start values are placeholders;
                                                // LoadSchemeData overwrites them through its out
                                                // parameters.
                                                Char chFieldSeparator = '\0';
                                                Int32 iMaxASCIIStringLenght = 0;
                                                string sDecimalPointString = null;
                                                Boolean bUseCodeAttribute = false;
                                                Boolean bCodeBeforeName = false;
                                                Int32 iLastGeoIDItem = 0;

                                                Int16 iColumnCode = 0;
                                                Int16 iColumnName = 0;
                                                Int16 iColumnX = 0;
                                                Int16 iColumnY = 0;
                                                Int16 iColumnZ = 0;
                                                Int16 iColumnDescription = 0;

                                                // Loads the scheme named by the file name without
                                                // its extension for the chosen type. It fills in the
                                                // field separator, the maximum field length, the
                                                // decimal and code options, the column indexes and
                                                // the attribute list. If it returns false, the
                                                // command adds no file.
                                                if (ImportExportData.LoadSchemeData(eType, Path.GetFileNameWithoutExtension(Commands[1]), out chFieldSeparator, out iMaxASCIIStringLenght, out sDecimalPointString, out bUseCodeAttribute, out bCodeBeforeName, pEntityAttributesList, false, out iColumnCode, out iColumnName, out iColumnX, out iColumnY, out iColumnZ, out iColumnDescription))
                                                {
                                                    //Caricamento dati PC da importare in XPAD
                                                    //Export Monitoring punti per sessione...
                                                    if (eType == TImportExportASCIIData.CSV)
                                                    {
                                                        // The CSV scheme writes to an MPSessions_HHMMSS.txt
                                                        // file directly in AppDataFolder. The exporter
                                                        // receives the LineProcessor callbacks for counting,
                                                        // typing and writing points and measurement-book
                                                        // session entries. A positive maximum length is
                                                        // passed as a true flag, and the first-session value
                                                        // limits which sessions are written. No file is
                                                        // deleted beforehand, so what happens to an existing
                                                        // file with that name is left to the exporter.
                                                        sFile = Path.Combine(MainActivity.AppDataFolder, "MPSessions_" + System.DateTime.Now.Hour.ToString().PadLeft(2, '0') + System.DateTime.Now.Minute.ToString().PadLeft(2, '0') + System.DateTime.Now.Second.ToString().PadLeft(2, '0') + ".txt");

                                                        //Export punti per sessione con gestione filtri per attributi custom
                                                        ImportExportData.ExportMonitoring_PointsSessions(new MIRITIA.ImportExport.TExternal_PointCount(AppState.LineProcessor.External_PointCount),
                                                                                          new MIRITIA.ImportExport.TExternal_ExportPoint(AppState.LineProcessor.External_ExportTopoPoint),
                                                                                          new MIRITIA.ImportExport.TExternal_PointType(AppState.LineProcessor.External_PointType),
                                                                                          new MIRITIA.ImportExport.TExternal_MeasBookCount(AppState.LineProcessor.External_MeasBookCount),
                                                                                          new MIRITIA.ImportExport.TExternal_MeasBookType(AppState.LineProcessor.External_MeasBookType),
                                                                                          new MIRITIA.ImportExport.TExternal_ExportMeasBookMonitorTPSSession(AppState.LineProcessor.External_ExportMeasBookMonitorTPSSession),
                                                                                          sFile,
                                                                                          AppState.Formatting.DistanceUnits2.Units,
                                                                                          AppState.Formatting.DistanceUnits2.HorizontalAngleType,
                                                                                          (int)AppState.Formatting.Precision.DecimalDigits,
                                                                                          (int)AppState.Formatting.Precision.HeightDecimals,
                                                                                          (int)AppState.Formatting.Precision.LatLongOutDec,
                                                                                          chFieldSeparator,
                                                                                          iMaxASCIIStringLenght > 0,
                                                                                          pEntityAttributesList,
                                                                                          out iLastGeoIDItem,
                                                                                          pLastSessionNumber);

                                                        // The file is listed only if it exists afterwards,
                                                        // so a scheme that exports no data adds no entry.
                                                        if (File.Exists(sFile))
                                                        {
                                                            int result = pFilesGenerated.Add(sFile);
                                                        }
                                                    }
                                                    //Export Session...
                                                    else if (eType == TImportExportASCIIData.TXT)
                                                    {
                                                        // The TXT scheme writes sessions grouped by point to
                                                        // an MPPoints_HHMMSS.txt file. Besides the callbacks
                                                        // used for the CSV scheme, it also needs
                                                        // FindPointByID to look up points by their ID.
                                                        sFile = Path.Combine(MainActivity.AppDataFolder, "MPPoints_" + System.DateTime.Now.Hour.ToString().PadLeft(2, '0') + System.DateTime.Now.Minute.ToString().PadLeft(2, '0') + System.DateTime.Now.Second.ToString().PadLeft(2, '0') + ".txt");

                                                        //Export sessioni per punto con gestione filtri per attributi custom
                                                        ImportExportData.ExportMonitoring_SessionsPoints(new MIRITIA.ImportExport.TExternal_PointCount(AppState.LineProcessor.External_PointCount),
                                                                                             new MIRITIA.ImportExport.TExternal_ExportPoint(AppState.LineProcessor.External_ExportTopoPoint),
                                                                                             new MIRITIA.ImportExport.TExternal_PointType(AppState.LineProcessor.External_PointType),
                                                                                             new MIRITIA.ImportExport.TExternal_FindPointByID(AppState.LineProcessor.External_FindPointByID),
                                                                                             new MIRITIA.ImportExport.TExternal_MeasBookCount(AppState.LineProcessor.External_MeasBookCount),
                                                                                             new MIRITIA.ImportExport.TExternal_MeasBookType(AppState.LineProcessor.External_MeasBookType),
                                                                                             new MIRITIA.ImportExport.TExternal_ExportMeasBookMonitorTPSSession(AppState.LineProcessor.External_ExportMeasBookMonitorTPSSession),
                                                                                             sFile,
                                                                                             AppState.Formatting.DistanceUnits2.Units,
                                                                                             AppState.Formatting.DistanceUnits2.HorizontalAngleType,
                                                                                             (int)AppState.Formatting.Precision.DecimalDigits,
                                                                                             (int)AppState.Formatting.Precision.HeightDecimals,
                                                                                             (int)AppState.Formatting.Precision.LatLongOutDec,
                                                                                             chFieldSeparator,
                                                                                             iMaxASCIIStringLenght > 0,
                                                                                             pEntityAttributesList,
                                                                                             out iLastGeoIDItem,
                                                                                             pLastSessionNumber);

                                                        if (File.Exists(sFile))
                                                        {
                                                            int result = pFilesGenerated.Add(sFile);
                                                        }
                                                    }
                                                    //Export Rilevato con Totale Work
                                                    else if (eType == TImportExportASCIIData.XYZ)
                                                    {
                                                        // The XYZ scheme writes measures to an
                                                        // MPMeasures_HHMMSS.txt file. This call takes the
                                                        // coordinate order, angle units, angle orientation,
                                                        // distance decimals and angle decimals settings, and
                                                        // it receives no session number, so the session
                                                        // range chosen above does not apply here.
                                                        sFile = Path.Combine(MainActivity.AppDataFolder, "MPMeasures_" + System.DateTime.Now.Hour.ToString().PadLeft(2, '0') + System.DateTime.Now.Minute.ToString().PadLeft(2, '0') + System.DateTime.Now.Second.ToString().PadLeft(2, '0') + ".txt");

                                                        ImportExportData.ExportMonitoringMeasuresTPS(new MIRITIA.ImportExport.TExternal_FindPointByID(AppState.LineProcessor.External_FindPointByID),
                                                                                           new MIRITIA.ImportExport.TExternal_PointType(AppState.LineProcessor.External_PointType),
                                                                                           new MIRITIA.ImportExport.TExternal_MeasBookCount(AppState.LineProcessor.External_MeasBookCount),
                                                                                           new MIRITIA.ImportExport.TExternal_MeasBookType(AppState.LineProcessor.External_MeasBookType),
                                                                                           new MIRITIA.ImportExport.TExternal_ExportMeasBookMonitorTPS(AppState.LineProcessor.External_ExportMeasBookMonitorTPS),
                                                                                           sFile,
                                                                                           AppState.Formatting.CoordinateOptions.CoordOrderXY,
                                                                                           AppState.Formatting.DistanceUnits2.Units,
                                                                                           AppState.Formatting.DistanceUnits2.AngleUnits,
                                                                                           AppState.Formatting.DistanceUnits2.AngleOrientation,
                                                                                           (int)AppState.Formatting.Precision.DecimalDigits,
                                                                                           (int)AppState.Formatting.Precision.HeightDecimals,
                                                                                           (int)AppState.Formatting.Precision.DistanceDecimals,
                                                                                           (int)AppState.Formatting.Precision.AngleDecimals,
                                                                                           chFieldSeparator,
                                                                                           iMaxASCIIStringLenght > 0,
                                                                                           pEntityAttributesList,
                                                                                           out iLastGeoIDItem);


                                                        // The measures file is listed only when the exporter
                                                        // actually created it.
                                                        if (File.Exists(sFile))
                                                        {
                                                            int result = pFilesGenerated.Add(sFile);
                                                        }
                                                    }

                                                }
                                            }
                                        }


                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Used when SendDataFormat is empty or has no "FI" anywhere: both standard
                    // text reports are written, points first and then sessions. Each one is
                    // renamed as described above and added to the list only when its export
                    // returns true.
                    if (ResultTPSReport.Export_ReportByPoint(MIRITIA.Report.ReportExportType.ASCII, out sFile))
                    {
                        sFileTemp = Path.GetDirectoryName(sFile);
                        sFileTemp = Path.Combine(sFileTemp, "MPPoints_" + System.DateTime.Now.Hour.ToString().PadLeft(2, '0') + System.DateTime.Now.Minute.ToString().PadLeft(2, '0') + System.DateTime.Now.Second.ToString().PadLeft(2, '0') + ".txt");
                        if (File.Exists(sFileTemp))
                        {
                            File.Delete(sFileTemp);
                        }

                        File.Move(sFile, sFileTemp);

                        int result = pFilesGenerated.Add(sFileTemp);
                    }


                    if (ResultTPSReport.Export_ReportBySession(MIRITIA.Report.ReportExportType.ASCII, pLastSessionNumber, out sFile))
                    {
                        sFileTemp = Path.GetDirectoryName(sFile);
                        sFileTemp = Path.Combine(sFileTemp, "MPSessions_" + System.DateTime.Now.Hour.ToString().PadLeft(2, '0') + System.DateTime.Now.Minute.ToString().PadLeft(2, '0') + System.DateTime.Now.Second.ToString().PadLeft(2, '0') + ".txt");
                        if (File.Exists(sFileTemp))
                        {
                            File.Delete(sFileTemp);
                        }

                        File.Move(sFile, sFileTemp);

                        int result = pFilesGenerated.Add(sFileTemp);
                    }
                }

                // Reached only when no exception occurred. The report is released after every
                // export that reads from it, so this call has to stay after the command loop and
                // the default branch.
                ResultTPSReport.Dispose(true);
            }
            catch
            {
            }
        }
    }
}
