/*
 * Builds structural-monitoring results from the survey fieldbook and exports them as paged
 * reports. CalculateReport first caches the general notes and the chosen monitor measures in two
 * fields. It then fills a per-point list, where each used point collects one row per session,
 * and/or a per-session list, where each session note collects one row per measured point. Each row
 * compares a measured position with the point's stored position and checks every axis against a
 * limit taken from the point or from the logger settings. The export methods read only the public
 * result lists, so CalculateReport must run first with the matching flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using MIRITIA.Core;
using MIRITIA.Monitor;
using MIRITIA.Report;
using XPAD.Survey;
using Android.Content;
using XPAD.ImportExport;
using Surveying;

namespace XPAD.Monitor
{
    /// <summary>
    /// Classe che genera i report di un job Monitoraggio Strutturale
    /// </summary>
    public class TMonitorTPSResultReport
    {
        //------------- Fields -----------------
        private CommandLineInvoker XPADDocument;                //XPAD Document

        private double DistanceTolerance;                       //Distanza di tolleranza utilizzata per i calcoli
        private double ElevationTolerance;                      //Quota di tolleranza utilizzata per i calcoli

        /// <summary>
        /// Set by the first Dispose call once the lists are cleared, so any later call, including
        /// the one the finalizer makes, does nothing.
        /// </summary>
        private bool Disposed;

        /// <summary>
        /// General notes copied from the fieldbook by the latest CalculateReport, stored in reverse
        /// fieldbook order. Both note lookups and both calculations read it, and the session report
        /// uses its indices as keys for its per-note buckets.
        /// </summary>
        private EntityCollection fieldBookFilterMeasurements;

        /// <summary>
        /// Monitor measures picked by the latest CalculateReport for the requested session filter.
        /// It stays null until a call finds at least one general note.
        /// </summary>
        private List<FieldbookMeasureMonitorTPS> fieldBookSessions;      //Sessioni della fieldbook

        /// <summary>
        /// Lista dei risultati dei PUNTI
        /// </summary>
        public List<TResultReportPointItem> ResultReportPoint;

        /// <summary>
        /// Lista dei risultati delle SESSIONI
        /// </summary>
        public List<TResultReportSessionItem> ResultReportSession;

        /// <summary>The point the results screen names when the report holds no point (nothing in the source sets it).</summary>
        public string PointName = "";

        /// <summary>
        /// EVENTO che richiede l'aggiornamento della progress bar
        /// </summary>
        public event MIRITIA.ImportExport.UpdateProgressProc OnSetProgressBar;

        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="document">Documento XPad</param>
        /// <param name="distanceTolerance">Distanza di tolleranza</param>
        /// <param name="elevationTolerance">Quota di tolleranza</param>
        public TMonitorTPSResultReport(CommandLineInvoker document, double distanceTolerance, double elevationTolerance)
        {
            // Only stores the inputs; nothing is read from the document until CalculateReport
            // runs.
            Disposed = false;
            XPADDocument = document;
            DistanceTolerance = distanceTolerance;
            ElevationTolerance = elevationTolerance;

            // Both result lists exist from construction, so Dispose and the export methods can run
            // before any calculation and simply find them empty.
            ResultReportPoint = new List<TResultReportPointItem>();
            ResultReportSession = new List<TResultReportSessionItem>();
        }

        /// <summary>
        /// Distruttore
        /// </summary>
        ~TMonitorTPSResultReport()
        {
            // Clears the lists when the object is collected, unless Dispose has already run.
            Dispose(true);
        }

        /// <summary>
        /// Elimina dalla memoria questa classe
        /// </summary>
        public void Dispose(bool bFinalDestroy)
        {
            // Clears the result lists and the cached notes and measures. The two cached fields are
            // null-checked because only CalculateReport fills them, and it may never have run or
            // may have stopped early.
            if (!Disposed)
            {
                ResultReportPoint.Clear();      //Cancella la lista
                ResultReportSession.Clear();    //Cancella la lista

                if (fieldBookFilterMeasurements != null)
                {
                    fieldBookFilterMeasurements.Clear();        //Cancella il filtro misure
                }
                if (fieldBookSessions != null)
                {
                    fieldBookSessions.Clear();                  //Cancella la lista delle sessioni
                }

                Disposed = true;
            }
        }

        /// <summary>
        /// Richiede il calcolo del report
        /// </summary>
        /// <param name="IDSession">ID sessione da visualizzare, di -1 se sono tutte</param>
        /// <param name="bReportPoints">TRUE se richiede il report dei punti</param>
        /// <param name="bReportSessions">TRUE se richiede il report delle sessioni</param>
        public void CalculateReport(int IDSession, bool bReportPoints, bool bReportSessions)
        {
            // The notes must be gathered first, because both note lookups used by the calculations
            // read this field.
            fieldBookFilterMeasurements = GetFieldBookNotes();
            // With no general note, no session can be dated or grouped. In that case nothing is
            // recalculated, and both result lists keep whatever an earlier call left in them.
            if (fieldBookFilterMeasurements.Count > 0)
            {
                // Measures are picked once here so both calculations use the same session filter.
                // An IDSession of -1 takes every monitor measure.
                fieldBookSessions = GetFieldbookMeasureMonitorTPS(IDSession);
                if (bReportPoints)
                {
                    CalculateReportPoints();
                }
                if (bReportSessions)
                {
                    CalculateReportSessions();
                }
            }
        }

        /// <summary>
        /// Restituisce la lista dei FieldbookNote
        /// </summary>
        /// <returns>Lista dei fieldbookNote</returns>
        private EntityCollection GetFieldBookNotes()
        {
            CadEntity fieldBookItem;
            EntityCollection fieldBookNoteFilter = new EntityCollection();

            // Walks the fieldbook from its last entry back to the first, so index 0 of the result
            // is the general note nearest the end of the fieldbook. Notes of other types and all
            // non-note entries are left out.
            for (int i = XPADDocument.Survey.Fieldbook.Count - 1; i >= 0; i--)
            {
                fieldBookItem = XPADDocument.Survey.Fieldbook[i];
                if (fieldBookItem is FieldbookNote)       
                {
                    if (((FieldbookNote)fieldBookItem).NoteType == FieldbookNoteType.GeneralNote)
                    {
                        fieldBookNoteFilter.Add(fieldBookItem);
                    }
                }
            }

            return fieldBookNoteFilter;
        }

        /// <summary>
        /// Restituisce la prima nota di misurazione contenente il testo indicato
        /// </summary>
        /// <param name="text">stringa da cercare</param>
        /// <returns>Oggetto della fieldbook</returns>
        private FieldbookNote FindFirstFieldBookNote(string text)
        {
            bool bFound = false;
            FieldbookNote fieldBookNote = null;

            int i = 0;

            // Linear scan in collection order. When several notes carry the same session marker,
            // the one nearest the end of the fieldbook is returned.
            while (i < fieldBookFilterMeasurements.Count)
            {
                fieldBookNote = (FieldbookNote)fieldBookFilterMeasurements[i];
                // A note matches when it contains the session marker, the given text and the end
                // marker back to back. The text is compared exactly as written, so for example
                // "07" and "7" are different keys.
                if (fieldBookNote.Note.IndexOf(Constants.MIRITIA_FIELDBOOK_SESSION_SESSION + text + Constants.MIRITIA_FIELDBOOK_SESSION_END) > -1)
                {
                    bFound = true;
                    break;
                }

                i++;
            }

            // Without this flag, the last note scanned would be returned even when nothing
            // matched. Null tells the caller that no note names the session.
            if (bFound)
            {
                return fieldBookNote;
            }

            return null;
        }

        /// <summary>
        /// Restituisce l'indice della nota di misurazione contenente il testo indicato
        /// </summary>
        /// <param name="text">stringa da cercare</param>
        /// <returns>Indice della nota, -1 se non trovata</returns>
        private int FindFirstFieldBookNote(int text)
        {
            int iIndex = -1;
            FieldbookNote fieldBookNote = null;

            int i = 0;

            // Same search as the string overload, but returns the position instead of the note.
            // CalculateReportSessions uses this position as the bucket slot in its per-note array,
            // which lines up with fieldBookFilterMeasurements.
            while (i < fieldBookFilterMeasurements.Count)
            {
                fieldBookNote = (FieldbookNote)fieldBookFilterMeasurements[i];
                if (fieldBookNote.Note.IndexOf(Constants.MIRITIA_FIELDBOOK_SESSION_SESSION + text.ToString() + Constants.MIRITIA_FIELDBOOK_SESSION_END) > -1)
                {
                    iIndex = i;
                    break;
                }

                i++;
            }

            // -1 when no note names the session; the caller then leaves the measure out of every
            // bucket.
            return iIndex;
        }

        /// <summary>
        /// Restituisce la lista di FieldbookMeasure
        /// </summary>
        /// <param name="IDSession">ID sessione da visualizzare, di -1 se sono tutte</param>
        /// <returns>Lista di misure</returns>
        private List<FieldbookMeasureMonitorTPS> GetFieldbookMeasureMonitorTPS(int IDSession)
        {
            List<FieldbookMeasureMonitorTPS> fieldbookMeasure = new List<FieldbookMeasureMonitorTPS>();

            CadEntity item;

            // A negative ID means all sessions: every monitor measure is taken, in reverse
            // fieldbook order like the notes.
            if (IDSession < 0)
            {
                for (int i = XPADDocument.Survey.Fieldbook.Count - 1; i >= 0; i--)
                {
                    item = XPADDocument.Survey.Fieldbook[i];
                    if (item is FieldbookMeasureMonitorTPS)        //misura di monitoraggio strutturale
                    {
                        fieldbookMeasure.Add((FieldbookMeasureMonitorTPS)item);
                    }
                }
            }
            else
            {
                bool b = false;
                // For a given ID the scan runs forward and keeps the first unbroken run of
                // measures whose session ID is at least the requested one. Example: session IDs 1,
                // 1, 2, 3, 1, 4 in fieldbook order with IDSession 2 give 2 and 3. The 1 after them
                // ends the scan, so the later 4 is never reached.
                for (int i = 0; i < XPADDocument.Survey.Fieldbook.Count; i++)
                {
                    item = XPADDocument.Survey.Fieldbook[i];
                    if (item is FieldbookMeasureMonitorTPS)        //misura di monitoraggio strutturale
                    {
                        if (((FieldbookMeasureMonitorTPS)item).IDSession >= IDSession)
                        {
                            // b marks that the run has started. Lower IDs met before the run are
                            // just skipped; only a lower ID after the run has started stops the
                            // scan.
                            if (!b)
                            {
                                b = true;
                            }
                            fieldbookMeasure.Add((FieldbookMeasureMonitorTPS)item);
                        }
                        else if (b)
                        {
                            break;
                        }
                    }
                }
            }

            return fieldbookMeasure;
        }

        /// <summary>
        /// Calcola il report dei PUNTI
        /// </summary>
        private void CalculateReportPoints()
        {
            // Earlier point results are dropped even if no new one is added.
            ResultReportPoint.Clear();      //Cancello il risultato

            // Always true when reached through CalculateReport, which checks the same count before
            // calling.
            if (fieldBookFilterMeasurements.Count > 0)        //ci sono note nella fieldbook
            {
                if (OnSetProgressBar != null)
                {
                    // Progress starts at 0 before the first point is examined.
                    OnSetProgressBar(0);
                }

                FieldbookMeasureMonitorTPS fieldBookMeasure;
                FieldbookNote fieldBookNote;
                TTopoPoint topoPoint;
                TResultReportPointItem resultReportPointItem;
                TResultReportPoint_SessionItem resultReportPoint_SessionItem;

                // Points are visited from the last in the survey list to the first. So
                // ResultReportPoint[0], whose name titles the first page of the point export, is
                // the last point of that list.
                for (int i = XPADDocument.Survey.TopoPoints.Count - 1; i >= 0; i--)      //ciclo tutti i punti della fieldbook, parto dalla fine
                {
                    topoPoint = (TTopoPoint)XPADDocument.Survey.TopoPoints[i];

                    // Only ordinary, station and monitor points that are marked as used get an
                    // entry, even when no measure refers to them. Such an entry has an empty
                    // Result list and no tolerance cells in the export.
                    if (topoPoint.PointType == TOPOPOINT_TYPE.topoPoint || topoPoint.PointType == TOPOPOINT_TYPE.topoStation || topoPoint.PointType == TOPOPOINT_TYPE.topoMonitorPoint)        //il punto è di una situazione di monitoraggio
                    {
                        if (topoPoint.Used)      //il punto è usato in topografia
                        {
                            resultReportPointItem = new TResultReportPointItem(topoPoint);     //Creo un nuovo item
                            
                            // Every measure in fieldBookSessions is tested against every included
                            // point, so the work grows with points times measures.
                            for (int z=0; z < fieldBookSessions.Count; z++)
                            {
                                fieldBookMeasure = fieldBookSessions[z];
                                // Measures refer to a point through its DataFlags value, not by
                                // name. A point whose DataFlags no measure carries ends up with no
                                // session rows.
                                if (fieldBookMeasure.PointID == topoPoint.DataFlags)      //l'identificativo del punto è quello che sto cercando
                                {
                                    // Session IDs of zero or below are skipped here, while the
                                    // session report accepts them.
                                    if (fieldBookMeasure.IDSession > 0)        //la misura non è della stazione         
                                    {
                                        // The note supplies the session's date. A measure whose
                                        // session has no general note is dropped from this point's
                                        // rows.
                                        fieldBookNote = FindFirstFieldBookNote(fieldBookMeasure.IDSession.ToString());
                                        if (fieldBookNote != null)      //ho trovato una nota con all'interno la sessione
                                        {
                                            resultReportPoint_SessionItem = new TResultReportPoint_SessionItem();
                                            resultReportPoint_SessionItem.IDSession = fieldBookMeasure.IDSession;
                                            resultReportPoint_SessionItem.Date = fieldBookNote.RecordDateTime;
                                            resultReportPoint_SessionItem.IsCalculate = fieldBookMeasure.IsCalculate;

                                            resultReportPoint_SessionItem.StationName = fieldBookMeasure.StationName;
                                            // Station name and position are copied for every row,
                                            // whether or not the measure was computed.
                                            resultReportPoint_SessionItem.StationPos = fieldBookMeasure.StationPos;

                                            // Positions and displacements are filled only for
                                            // computed measures. Other rows keep the values a new
                                            // session item starts with and are counted as in
                                            // tolerance.
                                            if (fieldBookMeasure.IsCalculate)
                                            {
                                                resultReportPoint_SessionItem.PointPos = fieldBookMeasure.PointPos;

                                                // Displacement is the measured position minus the
                                                // stored reference position, per axis. Example:
                                                // stored X 100.000 and measured X 100.004 give DX
                                                // 0.004. With a 0.005 limit that axis is in
                                                // tolerance, while a DX of -0.006 is not, because
                                                // the absolute value is compared.
                                                resultReportPoint_SessionItem.DX = fieldBookMeasure.PointPos.X - topoPoint.PointPosition.X;
                                                resultReportPoint_SessionItem.DY = fieldBookMeasure.PointPos.Y - topoPoint.PointPosition.Y;
                                                // DZ is set only when both heights exist. Otherwise
                                                // it stays at the item's starting value, and the
                                                // elevation check below runs on that value.
                                                if (topoPoint.PointPosition.Z.IsValue && fieldBookMeasure.PointPos.Z.IsValue)
                                                {
                                                    resultReportPoint_SessionItem.DZ = fieldBookMeasure.PointPos.Z.Value - topoPoint.PointPosition.Z.Value;
                                                }

                                                // The limit is the point's own tolerance when the
                                                // point asks for it, otherwise the distance and
                                                // elevation tolerances in the logger's TPS settings.
                                                // X and Y share the distance limit. A difference
                                                // equal to the limit counts as inside, because the
                                                // test is <=. The limits used are copied into the
                                                // row so the export can print them next to the
                                                // values.
                                                if (topoPoint.AutoMeasuring_UseTolerance)   //true se sto monitorando con le tolleranze del punto
                                                {
                                                    //Verifica la tolleranza della misura
                                                    resultReportPoint_SessionItem.DXInTolerance = Math.Abs(resultReportPoint_SessionItem.DX) <= topoPoint.DistanceTolerance ? true : false;
                                                    resultReportPoint_SessionItem.DYInTolerance = Math.Abs(resultReportPoint_SessionItem.DY) <= topoPoint.DistanceTolerance ? true : false;
                                                    resultReportPoint_SessionItem.DZInTolerance = Math.Abs(resultReportPoint_SessionItem.DZ) <= topoPoint.ElevationTolerance ? true : false;
                                                    resultReportPoint_SessionItem.DXTolerance = topoPoint.DistanceTolerance;
                                                    resultReportPoint_SessionItem.DYTolerance = topoPoint.DistanceTolerance;
                                                    resultReportPoint_SessionItem.DZTolerance = topoPoint.ElevationTolerance;
                                                }
                                                else        //uso le tolleranze impostate sul logger
                                                {
                                                    //Verifica la tolleranza della misura
                                                    resultReportPoint_SessionItem.DXInTolerance = Math.Abs(resultReportPoint_SessionItem.DX) <= MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.DistanceTolerance ? true : false;
                                                    resultReportPoint_SessionItem.DYInTolerance = Math.Abs(resultReportPoint_SessionItem.DY) <= MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.DistanceTolerance ? true : false;
                                                    resultReportPoint_SessionItem.DZInTolerance = Math.Abs(resultReportPoint_SessionItem.DZ) <= MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.ElevationTolerance ? true : false;
                                                    resultReportPoint_SessionItem.DXTolerance = MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.DistanceTolerance;
                                                    resultReportPoint_SessionItem.DYTolerance = MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.DistanceTolerance;
                                                    resultReportPoint_SessionItem.DZTolerance = MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.ElevationTolerance;
                                                }
                                            }
                                            else
                                            {
                                                // A measure not computed by the program is not
                                                // checked and can never mark the point out of
                                                // tolerance.
                                                resultReportPoint_SessionItem.DXInTolerance = true;
                                                resultReportPoint_SessionItem.DYInTolerance = true;
                                                resultReportPoint_SessionItem.DZInTolerance = true;
                                            }

                                            // Only the first row added can set PointInTolerance
                                            // true. Any row out of tolerance sets it false, and no
                                            // later row sets it back. Example: rows good, bad,
                                            // good leave it false, while a single good row leaves
                                            // it true. With no rows it keeps the value the item
                                            // was created with.
                                            if (resultReportPoint_SessionItem.DXInTolerance && resultReportPoint_SessionItem.DYInTolerance && resultReportPoint_SessionItem.DZInTolerance)     //dentro le tolleranze
                                            {
                                                if (resultReportPointItem.Result.Count == 0 && !resultReportPointItem.PointInTolerance)       //prima volta che arriva un risultato buono
                                                {
                                                    resultReportPointItem.PointInTolerance = true;           //....controllo dentro le tolleranze
                                                }
                                            }
                                            else if (!resultReportPoint_SessionItem.DXInTolerance || !resultReportPoint_SessionItem.DYInTolerance || !resultReportPoint_SessionItem.DZInTolerance)      //fuori tolleranza
                                            {
                                                resultReportPointItem.PointInTolerance = false;          //ci sono sessioni non dentro le tolleranze
                                            }

                                            resultReportPointItem.Result.Add(resultReportPoint_SessionItem);        //Aggiungo un risultato alla lista del punto
                                        }
                                    }
                                }
                            }

                            //Riordino in base a sessioni
                            IComparer<TResultReportPoint_SessionItem> comparer = new TResultReportPoint_SessionSort();
                            // The rows are sorted once, after all measures have been matched. The
                            // export prints the header tolerances from Result[0], so this sort
                            // also decides whose limits appear there.
                            resultReportPointItem.Result.Sort(comparer);

                            // Every included point is added, including those with no rows.
                            ResultReportPoint.Add(resultReportPointItem);       //Aggiungo alla lista
                        }
                    }

                    // Progress is reported after every entry of the survey point list, whether or
                    // not it was included.
                    if (OnSetProgressBar != null)
                    {
                        OnSetProgressBar((int)(100 * (i + 1) / XPADDocument.Survey.TopoPoints.Count));
                    }
                }
            }
        }

        /// <summary>
        /// Calcola il report delle SESSIONI
        /// </summary>
        private void CalculateReportSessions()
        {
            // Earlier session results are dropped first.
            ResultReportSession.Clear();        //Cancello il risultato

            if (fieldBookFilterMeasurements.Count > 0)        //ci sono note nella fieldbook
            {
                if (OnSetProgressBar != null)
                {
                    OnSetProgressBar(0);
                }

                TResultReportSessionItem resultReportSessionItem;

                FieldbookNote fieldBookNote;
                FieldbookMeasureMonitorTPS fieldBookMeasure;
                TTopoPoint topoPoint;
                TResultReportSession_PointItem resultReportSession_PointItem;

                // One bucket per note, at the same index as in fieldBookFilterMeasurements. A
                // bucket stays null when no measure names that note's session.
                List<FieldbookMeasureMonitorTPS>[] notes = new List<FieldbookMeasureMonitorTPS>[fieldBookFilterMeasurements.Count];        //Rappresenta tutte le misure associate ad una nota

                int index = 0;

                // Grouping pass: each measure goes to the first note (the one nearest the end of
                // the fieldbook) whose text carries its session marker, and measures with no such
                // note are left out. If two notes carry the same marker, the one earlier in the
                // fieldbook gets no measures and becomes a session with no points.
                for (int i = 0; i < fieldBookSessions.Count; i++)
                {
                    index = FindFirstFieldBookNote(fieldBookSessions[i].IDSession);

                    if (index>=0)
                    {
                        if (notes[index] == null)
                        {
                            notes[index] = new List<FieldbookMeasureMonitorTPS>();
                        }

                        notes[index].Add(fieldBookSessions[i]);
                    }
                }

                // Forward pass over the notes, so i matches the bucket index built above.
                for (int i = 0; i < fieldBookFilterMeasurements.Count; i++)      //ciclo tutte le note della fieldbook
                {
                    fieldBookNote = (FieldbookNote)fieldBookFilterMeasurements[i];
                    // Only notes that contain the session marker become sessions. Other general
                    // notes are skipped but still advance the progress.
                    if (fieldBookNote.Note.IndexOf(Constants.MIRITIA_FIELDBOOK_SESSION_SESSION) > -1)      //è una nota del monitoraggio
                    {
                        resultReportSessionItem = new TResultReportSessionItem();
                        // The ID is the text between the end of the first session marker and the
                        // first end marker, converted with StringToInt. Example: with the session
                        // marker at position 5, four characters long, and the end marker at
                        // position 11, the substring starts at 9 and is 11 - 4 - 5 = 2 characters
                        // long. The code relies on the end marker coming after the session marker.
                        resultReportSessionItem.IDSession = MIRITIA.Core.Common.StringToInt(fieldBookNote.Note.Substring(fieldBookNote.Note.IndexOf(Constants.MIRITIA_FIELDBOOK_SESSION_SESSION) + Constants.MIRITIA_FIELDBOOK_SESSION_SESSION.Length, fieldBookNote.Note.IndexOf(Constants.MIRITIA_FIELDBOOK_SESSION_END) - Constants.MIRITIA_FIELDBOOK_SESSION_SESSION.Length - fieldBookNote.Note.IndexOf(Constants.MIRITIA_FIELDBOOK_SESSION_SESSION)));
                        // The label is the word from strList[14] followed by the ID. The export
                        // uses it as page title and header text.
                        resultReportSessionItem.Session = MIRITIA.Monitor.MonitorTPS.strList[14] + resultReportSessionItem.IDSession.ToString();     //Sessione
                        resultReportSessionItem.Date = fieldBookNote.RecordDateTime;      //Data

                        // A null bucket gives a session row with an empty Result list.
                        if (notes[i] != null)
                        {
                            for (int z = 0; z < notes[i].Count; z++)      //ciclo della misure di monitoraggio
                            {
                                fieldBookMeasure = notes [i][z];
                                // A note can contain markers for more than one session, so its
                                // bucket may hold measures of several sessions. Only measures
                                // matching the ID parsed from the first marker are kept.
                                if (fieldBookMeasure.IDSession == resultReportSessionItem.IDSession)      //la misura appartiene alla sessione
                                {
                                    // The measure's PointID is resolved to a survey point. The
                                    // returned code is not read; only whether a point came back
                                    // matters.
                                    int iErr = XPADDocument.Survey.FindPointByID(fieldBookMeasure.PointID, out topoPoint);        //trovo il PUNTO CHIUSO

                                    // Unlike the points report, point type and the used flag are
                                    // not checked here.
                                    if (topoPoint != null)      //ho trovato il punto
                                    {
                                        resultReportSession_PointItem = new TResultReportSession_PointItem();
                                        resultReportSession_PointItem.Point = topoPoint.PointName;
                                        resultReportSession_PointItem.PointPos = fieldBookMeasure.PointPos;

                                        resultReportSession_PointItem.IsCalculate = fieldBookMeasure.IsCalculate;

                                        //Aggiungo le coordinate della stazione
                                        resultReportSession_PointItem.StationName = fieldBookMeasure.StationName;
                                        resultReportSession_PointItem.StationPos = fieldBookMeasure.StationPos;
                                        // Station displacement compares the station position
                                        // stored with the measure against the station currently
                                        // set in the document's TPS configuration.
                                        resultReportSession_PointItem.Station_DX = fieldBookMeasure.StationPos.X - XPADDocument.TpsConfig.StationPos.X;
                                        resultReportSession_PointItem.Station_DY = fieldBookMeasure.StationPos.Y - XPADDocument.TpsConfig.StationPos.Y;
                                        // Without both heights, the station DZ is set to 0
                                        // explicitly, while the point DZ below is left at its
                                        // starting value.
                                        if (fieldBookMeasure.StationPos.Z.IsValue && XPADDocument.TpsConfig.StationPos.Z.IsValue)
                                        {
                                            resultReportSession_PointItem.Station_DZ = fieldBookMeasure.StationPos.Z.Value - XPADDocument.TpsConfig.StationPos.Z.Value;
                                        }
                                        else
                                        {
                                            resultReportSession_PointItem.Station_DZ = 0;
                                        }

                                        // Same displacement and tolerance rule as in the points
                                        // report. Here PointPos is copied above for every measure,
                                        // while DX, DY and DZ are computed only for computed
                                        // measures.
                                        if (fieldBookMeasure.IsCalculate)       //misura calcolata da programma
                                        {
                                            resultReportSession_PointItem.DX = fieldBookMeasure.PointPos.X - topoPoint.PointPosition.X;
                                            resultReportSession_PointItem.DY = fieldBookMeasure.PointPos.Y - topoPoint.PointPosition.Y;
                                            if (topoPoint.PointPosition.Z.IsValue && fieldBookMeasure.PointPos.Z.IsValue)
                                            {
                                                resultReportSession_PointItem.DZ = fieldBookMeasure.PointPos.Z.Value - topoPoint.PointPosition.Z.Value;
                                            }

                                            // The limit comes from the point's tolerance when the
                                            // point requests it, otherwise from the logger's TPS
                                            // settings. A value equal to the limit still counts as
                                            // inside.
                                            if (topoPoint.AutoMeasuring_UseTolerance)   //true se sto monitorando con le tolleranze del punto
                                            {
                                                //Verifica la tolleranza della misura
                                                resultReportSession_PointItem.DXInTolerance = Math.Abs(resultReportSession_PointItem.DX) <= topoPoint.DistanceTolerance ? true : false;
                                                resultReportSession_PointItem.DYInTolerance = Math.Abs(resultReportSession_PointItem.DY) <= topoPoint.DistanceTolerance ? true : false;
                                                resultReportSession_PointItem.DZInTolerance = Math.Abs(resultReportSession_PointItem.DZ) <= topoPoint.ElevationTolerance ? true : false;
                                                resultReportSession_PointItem.DXTolerance = topoPoint.DistanceTolerance;
                                                resultReportSession_PointItem.DYTolerance = topoPoint.DistanceTolerance;
                                                resultReportSession_PointItem.DZTolerance = topoPoint.ElevationTolerance;
                                            }
                                            else        //uso le tolleranze impostate sul logger
                                            {
                                                //Verifica la tolleranza della misura
                                                resultReportSession_PointItem.DXInTolerance = Math.Abs(resultReportSession_PointItem.DX) <= MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.DistanceTolerance ? true : false;
                                                resultReportSession_PointItem.DYInTolerance = Math.Abs(resultReportSession_PointItem.DY) <= MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.DistanceTolerance ? true : false;
                                                resultReportSession_PointItem.DZInTolerance = Math.Abs(resultReportSession_PointItem.DZ) <= MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.ElevationTolerance ? true : false;
                                                resultReportSession_PointItem.DXTolerance = MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.DistanceTolerance;
                                                resultReportSession_PointItem.DYTolerance = MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.DistanceTolerance;
                                                resultReportSession_PointItem.DZTolerance = MainActivity.AppActivity.MonitorTPS.MonitorSettings.TPSSettings.ElevationTolerance;
                                            }
                                        }
                                        else                //misura non calcolata da programma
                                        {
                                            // Measures not computed by the program pass all three
                                            // checks.
                                            resultReportSession_PointItem.DXInTolerance = true;
                                            resultReportSession_PointItem.DYInTolerance = true;
                                            resultReportSession_PointItem.DZInTolerance = true;
                                        }

                                        // SessionInTolerance follows the same rule as
                                        // PointInTolerance: only the first row can set it true,
                                        // and any row out of tolerance makes it false for the rest
                                        // of the session.
                                        if (resultReportSession_PointItem.DXInTolerance && resultReportSession_PointItem.DYInTolerance && resultReportSession_PointItem.DZInTolerance)     //dentro le tolleranze
                                        {
                                            if (resultReportSessionItem.Result.Count == 0 && !resultReportSessionItem.SessionInTolerance)       //prima volta che arriva un risultato buono
                                            {
                                                resultReportSessionItem.SessionInTolerance = true;           //....controllo dentro le tolleranze
                                            }
                                        }
                                        else if (!resultReportSession_PointItem.DXInTolerance || !resultReportSession_PointItem.DYInTolerance || !resultReportSession_PointItem.DZInTolerance)      //fuori tolleranza
                                        {
                                            resultReportSessionItem.SessionInTolerance = false;          //ci sono punti fuori dalle tolleranze
                                        }

                                        resultReportSessionItem.Result.Add(resultReportSession_PointItem);        //Aggiungo condizione di dentro o non dentro tolleranze
                                    }
                                }
                            }
                        }

                        // The session is added even when none of its measures resolved to a point.
                        ResultReportSession.Add(resultReportSessionItem);
                    }
                    if (OnSetProgressBar != null)
                    {
                        // Forward loop, so with four notes the reported values are 25, 50, 75 and
                        // 100.
                        OnSetProgressBar((int)(100 * (i + 1) / fieldBookFilterMeasurements.Count));
                    }
                }

                //Riordino in base a sessioni
                IComparer<TResultReportSessionItem> comparer = new TResultReportSessionSort();
                // Sessions were produced in note order, which is reverse fieldbook order. This
                // comparer sets the final order the export walks through.
                ResultReportSession.Sort(comparer);
            }
        }

        /// <summary>
        /// esporta i risultati degli spostamenti per PUNTO in un excel
        /// </summary>
        /// <param name="exportType">tipo di esportazione</param>
        /// <param name="fileName">il nome del file generato</param>
        /// <returns>valore di errore</returns>
        public bool Export_ReportByPoint(ReportExportType exportType, out string fileName)
        {
            // Returns false with an empty file name when there are no point results, for example
            // when CalculateReport was not asked for points.
            bool bOK = false;
            fileName = "";

            if (ResultReportPoint.Count > 0)        //Ho dei risultati
            {
                string path = MainActivity.AppDataFolder;
                // Exports of both kinds start from the same fixed file name in the app data
                // folder. Save then reports the name actually written through fileName.
                fileName = System.IO.Path.Combine(path, CommandLineInvoker.REPORT_EXPORTED_FILENAME);

                // The first page is named after the first point, and each further point opens its
                // own page below.
                XPADReport report = new XPADReport(fileName, ResultReportPoint[0].Point.PointName, ImportExport.ShareFileActivity2.ShowShareFile);      //creo un report in pagine

                // Two bold size-10 header styles: right-aligned for coordinate columns,
                // left-aligned for labels.
                ReportStyle re_Header_Right = report.AddStyle(ReportStyle_HorizontalAlignment.Right, ReportStyle_VerticalAlignment.Center, 10);
                re_Header_Right.StyleFont.Bold = true;
                ReportStyle re_Header_Left = report.AddStyle(ReportStyle_HorizontalAlignment.Left, ReportStyle_VerticalAlignment.Center, 10);
                re_Header_Left.StyleFont.Bold = true;

                //Intestazione punti
                for (int i = 0; i < ResultReportPoint.Count; i++)       //ciclo tutti i punti
                {
                    TResultReportPointItem item = ResultReportPoint[i];      //risultato del punto

                    if (i > 0)
                    {
                        report.AddPage(item.Point.PointName);      //aggiungo una nuova pagina
                    }

                    // Each point gets a label row, a row with its stored position and tolerances,
                    // a blank row, the session column labels, and then one row per session.
                    report.AddRow(true, true);      //aggiungo una riga

                    report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[3], re_Header_Left, 2, (uint)Constants.REPORT_CELL_WIDTH_LOW, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //PUNTO

                    // East/North order follows CoordOrderXY. Every later pair swaps the same way,
                    // so labels and values stay aligned.
                    if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                    {
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);     //Est/X
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //Nord/Y
                    }
                    else        //mostro yx
                    {
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //Nord/Y
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);     //Est/X
                    }

                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.ElevName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);     //Quota/Z

                    if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                    {
                        report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[8] + Constants.MIRITIA_DELIMITER + XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //TOL EST/X
                        report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[8] + Constants.MIRITIA_DELIMITER + XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //TOL NORD/Y
                    }
                    else        //mostro yx
                    {
                        report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[8] + Constants.MIRITIA_DELIMITER + XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //TOL NORD/Y
                        report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[8] + Constants.MIRITIA_DELIMITER + XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //TOL EST/X
                    }
                    
                    report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[8] + Constants.MIRITIA_DELIMITER + XPADDocument.LineStore.CoordinateOptions.ElevName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //TOL QUOTA/Z

                    report.AddRow(true, true);      //aggiungo una riga

                    report.AddCell(ReportCellDataType.String, item.Point.PointName, re_Header_Left, 2, (uint)Constants.REPORT_CELL_WIDTH_LOW, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //NomePunto
                    
                    if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                    {
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Point.PointPosition.X, true));      //Est/X
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Point.PointPosition.Y, true));      //Nord/Y
                    }
                    else        //mostro yx
                    {
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Point.PointPosition.Y, true));      //Nord/Y
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Point.PointPosition.X, true));      //Est/X
                    }
                    
                    // The height cell is added only when the point has a height.
                    if (item.Point.PointPosition.Z.IsValue)     //c'è
                    {
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Point.PointPosition.Z.Value, true));      //Quota/Z
                    }

                    // Tolerances come from the first result after sorting and are printed only
                    // when the point has results. Each row stores its own limits, but only this
                    // one set is shown.
                    if (item.Result.Count > 0)      //ho dei risultati
                    {
                        if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                        {
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[0].DXTolerance, true));        //TOL EST/X
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[0].DYTolerance, true));        //TOL NORD/Y
                        }
                        else        //mostro yx
                        {
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[0].DYTolerance, true));        //TOL NORD/Y
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[0].DXTolerance, true));        //TOL EST/X
                        }
                        
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatHeight(item.Result[0].DZTolerance, true));      //TOL QUOTA/Z
                    }

                    // Two rows: one left blank and one that receives the session column labels.
                    report.AddRow(true, true);      //aggiungo una riga
                    report.AddRow(true, true);      //aggiungo una riga

                    report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[4], re_Header_Left, 2, (uint)Constants.REPORT_CELL_WIDTH_LOW, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //SESSIONE
                    report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[6] + Constants.MIRITIA_DELIMITER + MIRITIA.Monitor.MonitorTPS.strList[7], re_Header_Left, 2, (uint)Constants.REPORT_CELL_WIDTH_LOW, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //Data Ora

                    if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                    {
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);     //Est/X
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //Nord/Y
                    }
                    else        //mostro yx
                    {
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //Nord/Y
                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);     //Est/X
                    }

                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.ElevName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);     //Quota/Z

                    if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                    {
                        report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //DX/Est/X
                        report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);     //DY/Nord/Y
                    }
                    else        //mostro yx
                    {
                        report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);     //DY/Nord/Y
                        report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //DX/Est/X
                    }

                    report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.ElevName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //DZ/Quota/Z

                    // One row per session result, in sorted order.
                    for (int j = 0; j < item.Result.Count; j++)      //ciclo tutti i risultati
                    {
                        report.AddRow(true, true);      //aggiungo una riga

                        report.AddCell(ReportCellDataType.String, item.Result[j].IDSession.ToString());     //Sessione

                        // The stored date is converted to local time and written as long date and
                        // long time joined by the delimiter.
                        report.AddCell(ReportCellDataType.String, MIRITIA.Core.Common.DateToStringLong(item.Result[j].Date.ToLocalTime()) + Constants.MIRITIA_DELIMITER + MIRITIA.Core.Common.TimeToStringLong(item.Result[j].Date.ToLocalTime()));        //Data

                        if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                        {
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].PointPos.X, true));        //Est/X
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].PointPos.Y, true));        //Nord/Y
                        }
                        else        //mostro yx
                        {
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].PointPos.Y, true));        //Nord/Y
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].PointPos.X, true));        //Est/X
                        }

                        if (item.Result[j].PointPos.Z.IsValue)      //c'è
                        {
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatHeight(item.Result[j].PointPos.Z.Value, true));      //Quota/Z
                        }

                        if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                        {
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].DX, true));        //DX/Est/X
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].DY, true));        //DY/Nord/Y
                        }
                        else        //mostro yx
                        {
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].DY, true));        //DY/Nord/Y
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].DX, true));        //DX/Est/X
                        }

                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatHeight(item.Result[j].DZ, true));     //DZ/Quota/Z
                    }
                }

                // Save writes the report in the requested format, sets the final file name, and
                // gives the return value.
                bOK = report.Save(exportType, out fileName);      //salvo il report nel file richiesto
            }

            return bOK;
        }

        /// <summary>
        /// esporta i risultati degli spostamenti per SESSIONE in un excel
        /// </summary>
        /// <param name="exportType">tipo di esportazione</param>
        /// <param name="fileName">il nome del file generato</param>
        /// <returns>valore di errore</returns>
        public bool Export_ReportBySession(ReportExportType exportType, out string fileName)
        {
            // -1 exports every session onto a single page.
            return CreateReportBySession(exportType, -1, out fileName);
        }

        /// <summary>
        /// esporta i risultati degli spostamenti per SESSIONE in un excel
        /// </summary>
        /// <param name="exportType">tipo di esportazione</param>
        /// <param name="idSession">Id sessione</param>
        /// <param name="fileName">il nome del file generato</param>
        /// <returns>valore di errore</returns>
        public bool Export_ReportBySession(ReportExportType exportType, int idSession, out string fileName)
        {
            // A non-negative ID exports that session and every session with a higher ID, each on
            // its own page.
            return CreateReportBySession(exportType, idSession, out fileName);
        }

        /// <summary>
        /// esporta i risultati degli spostamenti per SESSIONE in un excel
        /// </summary>
        /// <param name="exportType">tipo di esportazione</param>
        /// <param name="IDSession">Id sessione, -1 se sono tutte</param>
        /// <param name="fileName">il nome del file generato</param>
        /// <returns>valore di errore</returns>
        private bool CreateReportBySession(ReportExportType exportType, int IDSession, out string fileName)
        {
            bool bOK = false;
            fileName = "";

            // Returns false with an empty name when there are no session results.
            if (ResultReportSession.Count > 0)        //Ho dei risultati
            {
                string path = MainActivity.AppDataFolder;
                fileName = System.IO.Path.Combine(path, CommandLineInvoker.REPORT_EXPORTED_FILENAME);

                XPADReport report;
                
                // With a session ID, the first page gets no name and each exported session adds a
                // named page. With -1, the first page takes the first session's label and all
                // sessions follow one another on it.
                if (IDSession >= 0)
                {
                    report = new XPADReport(fileName, "", ImportExport.ShareFileActivity2.ShowShareFile);      //creo un report in pagine
                }
                else
                {
                    report = new XPADReport(fileName, ResultReportSession[0].Session, ImportExport.ShareFileActivity2.ShowShareFile);      //creo un report in pagine
                }

                ReportStyle re_Header_Right = report.AddStyle(ReportStyle_HorizontalAlignment.Right, ReportStyle_VerticalAlignment.Center, 10);
                re_Header_Right.StyleFont.Bold = true;
                ReportStyle re_Header_Left = report.AddStyle(ReportStyle_HorizontalAlignment.Left, ReportStyle_VerticalAlignment.Center, 10);
                re_Header_Left.StyleFont.Bold = true;

                bool bOK2 = true;

                //Intestazione sessioni
                for (int i = 0; i < ResultReportSession.Count; i++)       //ciclo tutte le sessioni
                {
                    TResultReportSessionItem item = ResultReportSession[i];      //risultato della sessione

                    // Only sessions whose ID is at least the requested one are written. Example:
                    // requested ID 3 and sessions 1 to 4 give pages for 3 and 4.
                    if (IDSession >= 0)
                    {
                        bOK2 = item.IDSession < IDSession ? false : true;
                    }
                    else
                    {
                        bOK2 = true;
                    }

                    if (bOK2)
                    {
                        if (IDSession >=0)
                        {
                            report.AddPage(item.Session);      //aggiungo una nuova pagina
                        }

                        // Session header row: label, then date and short time, both in local time.
                        report.AddRow(true, true);      //aggiungo una riga
                        report.AddCell(ReportCellDataType.String, item.Session, re_Header_Left, 2, (uint)Constants.REPORT_CELL_WIDTH_LOW, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);     //Sessione
                        report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[6], re_Header_Left, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);     //Data
                        report.AddCell(ReportCellDataType.String, MIRITIA.Core.Common.DateToStringLong(item.Date.ToLocalTime()), re_Header_Left, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //Data
                        report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[7], re_Header_Left, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);     //Ora
                        report.AddCell(ReportCellDataType.String, MIRITIA.Core.Common.TimeToStringShort(item.Date.ToLocalTime()), re_Header_Left, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //Ora

                        report.AddRow(true, true);      //aggiungo una riga

                        if (item.Result.Count > 0)        //ho dei risultati
                        {
                            // The station block is built from the first result only, and only when
                            // that result carries a station name. It shows the station position
                            // and its displacement from the document's current station.
                            if (item.Result[0].StationName.Length > 0)      //c'è la stazione
                            {
                                report.AddRow(true, true);      //aggiungo una riga
                                report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[5], re_Header_Left, 2, (uint)Constants.REPORT_CELL_WIDTH_LOW, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //STAZIONE

                                if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                                {
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //Est
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //Nord
                                }
                                else
                                {
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //Nord
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //Est
                                }

                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.ElevName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //Quota

                                if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                                {
                                    report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //Stazione DX
                                    report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //Stazione DY
                                }
                                else
                                {
                                    report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //Stazione DY
                                    report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //Stazione DX
                                }

                                report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.ElevName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //Stazione DZ

                                report.AddRow(true, true);      //aggiungo una riga
                                report.AddCell(ReportCellDataType.String, item.Result[0].StationName, re_Header_Left, 2, (uint)Constants.REPORT_CELL_WIDTH_LOW, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //Stazione Nome

                                if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                                {
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[0].StationPos.X, true));      //Stazione Est
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[0].StationPos.Y, true));       //Stazione Nord
                                }
                                else
                                {
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[0].StationPos.Y, true));       //Stazione Nord
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[0].StationPos.X, true));      //Stazione Est
                                }

                                if (item.Result[0].StationPos.Z.IsValue)     //c'è
                                {
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatHeight(item.Result[0].StationPos.Z.Value, true));      //Stazione Quota
                                }

                                if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                                {
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[0].Station_DX, true));       //Stazione DX
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[0].Station_DY, true));       //Stazione DY
                                }
                                else
                                {
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[0].Station_DY, true));       //Stazione DY
                                    report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[0].Station_DX, true));       //Stazione DX
                                }

                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatHeight(item.Result[0].Station_DZ, true));      //Stazione DZ

                                report.AddRow(true, true);      //aggiungo una riga
                            }
                        }

                        // Point column labels: name, then position, displacement and tolerance for
                        // each axis.
                        report.AddRow(true, true);      //aggiungo una riga
                        report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[3], re_Header_Left, 2, (uint)Constants.REPORT_CELL_WIDTH_LOW, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //Punto

                        if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                        {
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //Est
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //Nord
                        }
                        else
                        {
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //Nord
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //Est
                        }

                        report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.CoordinateOptions.ElevName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //Quota

                        if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                        {
                            report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //Spostamento Est
                            report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //Spostamento Nord
                        }
                        else
                        {
                            report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //Spostamento Nord
                            report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //Spostamento Est
                        }

                        report.AddCell(ReportCellDataType.String, Constants.MIRITIA_DISPLACEMENT_PREFIX + XPADDocument.LineStore.CoordinateOptions.ElevName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //Spostamento Quota

                        if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                        {
                            report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[8] + Constants.MIRITIA_DELIMITER + XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //TOL EST/X
                            report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[8] + Constants.MIRITIA_DELIMITER + XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //TOL NORD/Y
                        }
                        else
                        {
                            report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[8] + Constants.MIRITIA_DELIMITER + XPADDocument.LineStore.CoordinateOptions.NorthName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);       //TOL NORD/Y
                            report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[8] + Constants.MIRITIA_DELIMITER + XPADDocument.LineStore.CoordinateOptions.EastName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);      //TOL EST/X
                        }

                        report.AddCell(ReportCellDataType.String, MIRITIA.Monitor.MonitorTPS.strList[8] + Constants.MIRITIA_DELIMITER + XPADDocument.LineStore.CoordinateOptions.ElevName, re_Header_Right, 1, (uint)Constants.REPORT_CELL_WIDTH_NORMAL, (uint)Constants.REPORT_CELL_HEIGHT, ReportCellBorder.All);        //TOL QUOTA/Z

                        // Each point result gets a data row followed by an extra empty row.
                        for (int j = 0; j < item.Result.Count; j++)      //ciclo tutte i risultati
                        {
                            report.AddRow(true, true);      //aggiungo una riga
                            report.AddCell(ReportCellDataType.String, item.Result[j].Point);      //Nome

                            if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                            {
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].PointPos.X, true));      //Est/X
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].PointPos.Y, true));      //Nord/Y
                            }
                            else
                            {
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].PointPos.Y, true));      //Nord/Y
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].PointPos.X, true));      //Est/X
                            }

                            if (item.Result[j].PointPos.Z.IsValue)      //c'è
                            {
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatHeight(item.Result[j].PointPos.Z.Value, true));      //Quota/Z
                            }

                            if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                            {
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].DX, true));      //DX/Est/X
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].DY, true));      //DY/Nord/Y
                            }
                            else
                            {
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].DY, true));      //DY/Nord/Y
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].DX, true));      //DX/Est/X
                            }

                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatHeight(item.Result[j].DZ, true));     //DZ/Quota/Z

                            if (XPADDocument.LineStore.CoordinateOptions.CoordOrderXY)      //mostro xy
                            {
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].DXTolerance, true));      //TOL EST/X
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].DYTolerance, true));      //TOL NORD/Y
                            }
                            else
                            {
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].DYTolerance, true));      //TOL NORD/Y
                                report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatAngle(item.Result[j].DXTolerance, true));      //TOL EST/X
                            }
                            report.AddCell(ReportCellDataType.String, XPADDocument.LineStore.FormatHeight(item.Result[j].DZTolerance, true));      //TOL QUOTA/Z

                            report.AddRow(true, true);      //aggiungo una riga
                        }
                    }
                }

                // Save writes the report in the requested format, sets the final file name, and
                // gives the return value.
                bOK = report.Save(exportType, out fileName);      //salvo il report nel file richiesto
            }

            return bOK;
        }
        
    }
}
