/*
 * Reads a Pregeo data file line by line inside a progress-dialog background task and turns its
 * records into saved survey objects: base points, GPS measures with their topo points, and datum
 * points. Each line is split on a separator character, and a tag field is compared with
 * StringTable strings to pick DoReadBase, DoReadMeasure or DoReadRover. DoReadBase keeps the
 * base's name, positions, antenna height and ID in fields that DoReadMeasure then uses, so a base
 * record must come before its measures. A reader may call ReadNextLine itself, and the flag it
 * returns tells the main loop whether to read a new line or to dispatch the line it has already
 * loaded. When the task ends, the GPS store is offered a localization built from imported topo
 * points paired by name with imported datum points.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Android.Content;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using Surveying;
using XPAD.Survey;
using XPAD.CoordSystems;

namespace XPAD.Catasto
{
    /// <summary>
    /// One instance handles one import of one file: the fields below hold both the parsing state
    /// (current line, reader, last base) and the points gathered for the localization step that
    /// runs after the task completes.
    /// </summary>
    public class ImportDAT
    {
        /// <summary>
        /// File dialog filter listing the same .dat pattern three times in different letter cases,
        /// so the extension matches whatever its case is on a case-sensitive file system.
        /// </summary>
        public const string DEFAULT_FILTER = "Importa Pregeo (*.dat)|*.dat|Importa Pregeo (*.dat)|*.Dat|Importa Pregeo (*.dat)|*.DAT";

        private Context m_Context;
        private CommandLineInvoker m_Doc;
        private string m_sFileName;
        /// <summary>
        /// The line most recently returned by ReadNextLine; null means end of file and stops the
        /// loop in DoImportData.
        /// </summary>
        private string m_sLine;
        /// <summary>
        /// Unique name of the last base point; DoReadMeasure needs it to be set before it can build
        /// any measure.
        /// </summary>
        private string m_sBaseName;
        private double m_dBaseAnt;
        private string m_sBaseMateriality;
        /// <summary>
        /// DataFlags value of the last saved base point, copied into each following measure as
        /// BaseID.
        /// </summary>
        private uint m_BaseID;
        private GPSPosition m_BasePos;
        /// <summary>
        /// ECEF base coordinates; DoReadMeasure adds each measure's ECEF deltas to them to get the
        /// measured point.
        /// </summary>
        private TGPSPositionECEF m_BasePosECEF;
        /// <summary>
        /// Only topo points whose names begin with the StringTable 552 prefix, collected for
        /// pairing with datum points in ShowHorizMessage.
        /// </summary>
        private List<TTopoPoint> m_ListTopoPoints;
        /// <summary>
        /// Datum points created by DoReadRover in this import; SearchPointByName looks only here
        /// and not in the whole survey.
        /// </summary>
        private List<TTopoPoint> m_ListDatumPoints;
        /// <summary>
        /// Opened in DoImportData and read only through ReadNextLine, which keeps m_sLine current.
        /// </summary>
        private StreamReader m_FileReader;

        /// <summary>
        /// Only stores its arguments and creates empty point lists; the file is not opened until
        /// DoImportData runs.
        /// </summary>
        public ImportDAT(Context cContext, CommandLineInvoker doc, string sfileName)
        {
            m_Context = cContext;
            m_Doc = doc;
            m_sFileName = sfileName;
            m_FileReader = null;
            m_ListTopoPoints = new List<TTopoPoint>();
            m_ListDatumPoints = new List<TTopoPoint>();
        }

        /// <summary>
        /// Runs DoImportData on a ProgressDialogTask, with onImportDAT_Complete as the callback
        /// once the task finishes; the argument array holds a single placeholder string.
        /// </summary>
        internal void StartImport()
        {
            ProgressDialogTask task = new ProgressDialogTask(m_Context, StringTable.GetString2(478), StringTable.GetString2(509),
                new ProgressDialogTaskMainProc(DoImportData), onImportDAT_Complete,
                ResourceIds.GetInt(1856) != 0, null);
            Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(1860)];
            args[ResourceIds.GetInt(1864)] = "";
            task.Execute(args);
        }

        /// <summary>
        /// If the GPS store has no XYZ frame, the answer handler is called straight away with a
        /// button value taken from resources, so no question is asked; otherwise the user is asked
        /// and the answer reaches the same handler.
        /// </summary>
        private void onImportDAT_Complete(bool bSilent)
        {
            if (!m_Doc.GpsStore.HasXYZ())
            {
                ShowHorizMessage((Messages.DialogButton)ResourceIds.GetInt(1868));
                return;
            }
            ShowHorizMessage();
        }

        /// <summary>
        /// Main read loop: ReadNextLine is called once before the loop, after which each reader's
        /// return flag decides whether the loop advances. Progress is reported from the characters
        /// consumed, compared with the file size.
        /// </summary>
        private bool DoImportData(ProgressDialogTaskUpdateProgressProc progressUpdate, params Java.Lang.String[] param)
        {
            bool bRes = ResourceIds.GetInt(1872) != 0;
            bool bProcess;
            int iLine = ResourceIds.GetInt(1876);
            int iReadChars = ResourceIds.GetInt(1880);
            m_FileReader = new StreamReader(m_sFileName);
            try
            {
                string[] vect;
                FileInfo fInf = new FileInfo(m_sFileName);
                long lLenFile = fInf.Length;
                ReadNextLine();
                while (m_sLine != null)
                {
                    iLine += ResourceIds.GetInt(1884);
                    // Adds a fixed per-line amount to each line's length, because ReadLine strips
                    // the line break. For example, after 5,000 counted characters of a 10,000-byte
                    // file, progress is the resource multiplier times 0.5.
                    iReadChars += m_sLine.Length + ResourceIds.GetInt(1888);
                    // Progress is only pushed every N lines, with N taken from resources, so the
                    // dialog is not updated on every line.
                    if (iLine % ResourceIds.GetInt(1892) == 0)
                    {
                        if (progressUpdate != null)
                            progressUpdate((int)(ResourceIds.GetDouble(1896) * iReadChars / lLenFile));
                    }
                    // Reset on every line, so a line that is too short or has an unknown tag falls
                    // back to this resource default.
                    bProcess = ResourceIds.GetInt(1904) != 0;
                    char[] separators = new char[ResourceIds.GetInt(1908)];
                    separators[ResourceIds.GetInt(1912)] = (char)ResourceIds.GetInt(1916);
                    vect = m_sLine.Split(separators);
                    if (vect.Length > ResourceIds.GetInt(1920))
                    {
                        // The three tags are checked in order and only the first match is handled;
                        // any other tag leaves bProcess at its default.
                        if (vect[ResourceIds.GetInt(1924)] == StringTable.GetString2(540))
                            bProcess = DoReadBase(vect);
                        else if (vect[ResourceIds.GetInt(1928)] == StringTable.GetString2(543))
                            bProcess = DoReadMeasure(vect);
                        else if (vect[ResourceIds.GetInt(1932)] == StringTable.GetString2(546))
                            bProcess = DoReadRover(vect);
                    }
                    // When a reader returns the other value, m_sLine already holds a line the
                    // reader loaded but did not use, and the next pass dispatches that line
                    // instead of skipping it.
                    if (bProcess)
                        ReadNextLine();
                }
            }
            catch (System.Exception)
            {
                // Any exception while reading, parsing or saving ends the whole import and sets
                // the result from resources; objects saved before the error are not removed here.
                bRes = ResourceIds.GetInt(1936) != 0;
            }
            return bRes;
        }

        /// <summary>
        /// Takes a base record only when it has enough fields, the tag matches and a given field
        /// contains a marker character. It saves a base topo point and sets the m_sBase* fields,
        /// then reads the next line, whose tag (StringTable 549) decides the returned flag.
        /// </summary>
        private bool DoReadBase(string[] vect)
        {
            bool bRes = ResourceIds.GetInt(1940) != 0;
            if (vect.Length >= ResourceIds.GetInt(1944))
            {
                if (vect[ResourceIds.GetInt(1948)] == StringTable.GetString2(540))
                {
                    if (vect[ResourceIds.GetInt(1952)].IndexOf((char)ResourceIds.GetInt(1956)) > ResourceIds.GetInt(1960))
                    {
                        m_sBaseName = MakeUniqueName(vect[ResourceIds.GetInt(1964)], ResourceIds.GetInt(1968) != 0, ResourceIds.GetInt(1972) != 0);

                        // StringToBasePos first sets its outputs to defaults, so if the field does
                        // not have the expected part count the ECEF fields are overwritten with
                        // those defaults while m_BasePos keeps its earlier value.
                        if (StringToBasePos(vect[ResourceIds.GetInt(1976)], out m_BasePosECEF.X, out m_BasePosECEF.Y, out m_BasePosECEF.Z))
                            m_BasePos = MathsTopo.ECEF2LLH(m_BasePosECEF);
                        m_dBaseAnt = Common.StringToDouble(vect[ResourceIds.GetInt(1980)]);
                        if (vect.Length >= ResourceIds.GetInt(1984))
                            m_sBaseMateriality = vect[ResourceIds.GetInt(1988)];
                        else
                            m_sBaseMateriality = "";
                        TTopoPoint obj = new TTopoPoint();
                        // Local plane coordinates are only computed when the store has an XYZ
                        // frame; otherwise the point carries only its GPS position, and XYZData
                        // records which case applied.
                        if (m_Doc.GpsStore.HasXYZ())
                        {
                            double X, Y;
                            XDouble H;
                            m_Doc.GpsStore.LLH2Local(m_BasePos.Latitude, m_BasePos.Longitude, m_BasePos.Height, out X, out Y, out H);
                            obj.PointPosition = new XYZPoint(X, Y, H.Value, H.IsValue);
                        }
                        obj.PointName = m_sBaseName;
                        obj.PointGPSPosition = m_BasePos;
                        obj.GPSData = ResourceIds.GetInt(1992) != 0;
                        obj.XYZData = m_Doc.GpsStore.HasXYZ();
                        obj.PointType = (TPointType)ResourceIds.GetInt(1996);
                        obj.Save(m_Doc.Database);
                        m_Doc.Survey.TopoPoints.Insert(ResourceIds.GetInt(2000), obj);
                        // Read after Save, so the value carried to later measures is the one held
                        // once the point is stored.
                        m_BaseID = obj.DataFlags;
                        // Consumes the line that follows the base record; if it is not the
                        // expected companion record, it stays in m_sLine for the main loop,
                        // depending on the flag returned.
                        ReadNextLine();
                        if (m_sLine != null)
                        {
                            char[] separators = new char[ResourceIds.GetInt(2004)];
                            separators[ResourceIds.GetInt(2008)] = (char)ResourceIds.GetInt(2012);
                            vect = m_sLine.Split(separators);
                            if (vect.Length <= ResourceIds.GetInt(2016) || vect[ResourceIds.GetInt(2020)] != StringTable.GetString2(549))
                                bRes = ResourceIds.GetInt(2024) != 0;
                        }
                        else
                            bRes = ResourceIds.GetInt(2028) != 0;
                    }
                }
            }
            return bRes;
        }

        /// <summary>
        /// Builds one GPS measure plus a matching topo point from a vector record relative to the
        /// current base. It relies on DoReadBase having set m_sBaseName first; before that the
        /// field is null, the Length access throws, and DoImportData's catch ends the import.
        /// </summary>
        private bool DoReadMeasure(string[] vect)
        {
            bool bRes = ResourceIds.GetInt(2032) != 0;
            if (vect.Length > ResourceIds.GetInt(2036))
            {
                if (vect[ResourceIds.GetInt(2040)] == StringTable.GetString2(543))
                {
                    if (m_sBaseName.Length > ResourceIds.GetInt(2044) && vect.Length >= ResourceIds.GetInt(2048))
                    {
                        double dX, dY, dZ;
                        // The field holds ECEF deltas from the base; when it cannot be parsed, the
                        // deltas keep StringToBasePos's defaults.
                        bool bConv = StringToBasePos(vect[ResourceIds.GetInt(2052)], out dX, out dY, out dZ);
                        FieldbookMeasureGPS obj = new FieldbookMeasureGPS();
                        // All three timestamps come from the survey's date, since the record gives
                        // no time of its own here.
                        obj.RecordDateTime = m_Doc.Survey.DatiStatistici.Date;
                        obj.UTCDateTimeBegin = m_Doc.Survey.DatiStatistici.Date;
                        obj.UTCDateTimeEnd = m_Doc.Survey.DatiStatistici.Date;
                        obj.BaseGPSPos = m_BasePos;
                        obj.BaseName = m_sBaseName;
                        obj.BaseID = m_BaseID;
                        double[] cov = StringToCovArray(vect[ResourceIds.GetInt(2056)]);
                        // The six covariance terms are set only when the parsed count matches
                        // exactly; otherwise they keep the new object's values.
                        if (cov.Length == ResourceIds.GetInt(2060))
                        {
                            obj.CovXX = cov[ResourceIds.GetInt(2064)];
                            obj.CovXY = cov[ResourceIds.GetInt(2068)];
                            obj.CovXZ = cov[ResourceIds.GetInt(2072)];
                            obj.CovYY = cov[ResourceIds.GetInt(2076)];
                            obj.CovYZ = cov[ResourceIds.GetInt(2080)];
                            obj.CovZZ = cov[ResourceIds.GetInt(2084)];
                        }
                        obj.BaseAntennaHeight = (float)m_dBaseAnt;
                        obj.LayerIndex = m_Doc.CadConfig.LayerMeasures;
                        if (vect.Length >= ResourceIds.GetInt(2088))
                            obj.PointDesc = vect[ResourceIds.GetInt(2092)];
                        TGPSPositionECEF cPosECEF;
                        cPosECEF = new TGPSPositionECEF();
                        // Point ECEF equals base ECEF plus delta, axis by axis. For example, base
                        // X 4,500,000.000 and dX 12.345 give 4,500,012.345, which is then
                        // converted to latitude, longitude and height.
                        cPosECEF.X = m_BasePosECEF.X + dX;
                        cPosECEF.Y = m_BasePosECEF.Y + dY;
                        cPosECEF.Z = m_BasePosECEF.Z + dZ;
                        obj.PointGPSPos = MathsTopo.ECEF2LLH(cPosECEF);
                        obj.PointName = MakeUniqueName(vect[ResourceIds.GetInt(2096)], ResourceIds.GetInt(2100) != 0, ResourceIds.GetInt(2104) != 0);
                        obj.RoverAntennaHeight = (float)Common.StringToDouble(vect[ResourceIds.GetInt(2108)]);
                        obj.State = (MeasureGPSState)ResourceIds.GetInt(2112);
                        char[] checkSeparators = new char[ResourceIds.GetInt(2120)];
                        checkSeparators[ResourceIds.GetInt(2124)] = (char)ResourceIds.GetInt(2128);
                        // PDOP is read only when the checked field splits into the expected number
                        // of parts; the value is taken from one part of that split.
                        if (vect[ResourceIds.GetInt(2116)].Split(checkSeparators).Length == ResourceIds.GetInt(2132))
                        {
                            char[] pdopSeparators = new char[ResourceIds.GetInt(2140)];
                            pdopSeparators[ResourceIds.GetInt(2144)] = (char)ResourceIds.GetInt(2148);
                            obj.PDOP = (float)Common.StringToDouble(vect[ResourceIds.GetInt(2136)].Split(pdopSeparators)[ResourceIds.GetInt(2152)]);
                        }
                        TTopoPoint obj2 = new TTopoPoint();
                        // With an XYZ frame, both base and point get local coordinates and the
                        // measure state is changed to a second resource value; without one, the
                        // first state stays.
                        if (m_Doc.GpsStore.HasXYZ())
                        {
                            double X, Y;
                            XDouble H;
                            m_Doc.GpsStore.LLH2Local(obj.BaseGPSPos.Latitude, obj.BaseGPSPos.Longitude, obj.BaseGPSPos.Height, out X, out Y, out H);
                            obj.BasePos = new XYZPoint(X, Y, H.Value, H.IsValue);
                            bool bValid = m_Doc.GpsStore.LLH2Local(obj.PointGPSPos.Latitude, obj.PointGPSPos.Longitude, obj.PointGPSPos.Height, out X, out Y, out H);
                            obj.PointPos = new XYZPoint(X, Y, H.Value, H.IsValue);
                            obj.State = (MeasureGPSState)ResourceIds.GetInt(2156);
                            obj2.PointPosition = obj.PointPos;
                        }
                        obj2.PointName = obj.PointName;
                        obj2.PointGPSPosition = obj.PointGPSPos;
                        obj2.GPSData = ResourceIds.GetInt(2160) != 0;
                        obj2.XYZData = m_Doc.GpsStore.HasXYZ();
                        obj2.PointType = (TPointType)ResourceIds.GetInt(2164);
                        // The topo point is saved first so its DataFlags can be copied into the
                        // measure before the measure itself is saved; reversing these steps would
                        // link the measure to a value not yet assigned.
                        obj2.Save(m_Doc.Database);
                        m_Doc.Survey.TopoPoints.Insert(ResourceIds.GetInt(2168), obj2);
                        obj.DataFlags = obj2.DataFlags;
                        obj.Save(m_Doc.Database);
                        m_Doc.Survey.Fieldbook.Insert(ResourceIds.GetInt(2172), obj);
                        // Add topo point to the list of topo points of the survey
                        if (obj2.PointName.StartsWith(StringTable.GetString2(552)))
                            m_ListTopoPoints.Add(obj2);
                    }
                }
            }
            return bRes;
        }
        /// <summary>
        /// Returns sNameStart unchanged if no point with the same name and flags exists. Otherwise
        /// it appends a StringTable separator and a counter, starting at one resource value and
        /// raised by another, until FindPointByName finds no match.
        /// </summary>
        private String MakeUniqueName(String sNameStart, bool isGPSData, bool isXYZData)
        {
            TTopoPoint obj;
            int iNumDiff = ResourceIds.GetInt(2176);
            String sName = sNameStart;
            while (m_Doc.Survey.FindPointByName(sName, isGPSData, isXYZData, out obj))
            {
                iNumDiff += ResourceIds.GetInt(2180);
                sName = sNameStart + StringTable.GetString2(557) + iNumDiff.ToString();
            }
            return sName;
        }

        /// <summary>
        /// Reads a datum point from a pair of records with the same tag and point name: the first
        /// gives north, east and observation text, the second gives height and a physical
        /// description. The point is created even when the second record is missing or does not
        /// match; height and its valid flag then keep their defaults.
        /// </summary>
        private bool DoReadRover(string[] vect)
        {
            bool bRes = ResourceIds.GetInt(2184) != 0;
            if (vect.Length == ResourceIds.GetInt(2188))
            {
                if (vect[ResourceIds.GetInt(2192)].IndexOf(StringTable.GetString2(552)) == 0)
                {
                    String sName = vect[ResourceIds.GetInt(2196)];
                    double dN = Common.StringToDouble(vect[ResourceIds.GetInt(2200)]);
                    double dE = Common.StringToDouble(vect[ResourceIds.GetInt(2204)]);
                    double dH = ResourceIds.GetDouble(2208);
                    int iCodH = Common.StringToInt(vect[ResourceIds.GetInt(2216)]);
                    String sObs = vect[ResourceIds.GetInt(2220)];
                    String sPhys = "";
                    bool bValidCotaForced = ResourceIds.GetInt(2224) != 0;

                    // Consumes the companion line. If it is not the matching record, the returned
                    // flag decides whether the main loop dispatches that line next.
                    ReadNextLine();
                    if (m_sLine != null)
                    {
                        char[] separators = new char[ResourceIds.GetInt(2228)];
                        separators[ResourceIds.GetInt(2232)] = (char)ResourceIds.GetInt(2236);
                        vect = m_sLine.Split(separators);
                        if (vect.Length == ResourceIds.GetInt(2240) && vect[ResourceIds.GetInt(2244)] == StringTable.GetString2(546) && vect[ResourceIds.GetInt(2248)] == sName)
                        {
                            dH = Common.StringToDouble(vect[ResourceIds.GetInt(2252)]);
                            int iCod = Common.StringToInt(vect[ResourceIds.GetInt(2256)]);
                            sPhys = vect[ResourceIds.GetInt(2260)];
                            // Heights below the resource threshold are kept and flagged with one
                            // value; heights at or above it are replaced by a resource value and
                            // flagged with another.
                            if (dH < ResourceIds.GetDouble(2264))
                                bValidCotaForced = ResourceIds.GetInt(2272) != 0;
                            else
                            {
                                dH = ResourceIds.GetDouble(2276);
                                bValidCotaForced = ResourceIds.GetInt(2284) != 0;
                            }
                        }
                        else
                            bRes = ResourceIds.GetInt(2288) != 0;
                    }
                    else
                        bRes = ResourceIds.GetInt(2292) != 0;
                    TTopoPoint obj = new TTopoPoint();
                    // East goes into X and north into Y; the Z valid flag is what ShowHorizMessage
                    // later uses to mark a pair as active.
                    obj.PointPosition = new XYZPoint(dE, dN, dH, bValidCotaForced);
                    // Datum points get their DataFlags from the database counter before Save,
                    // unlike topo points, whose value is read after Save.
                    obj.DataFlags = m_Doc.Database.IncrementCounter();
                    obj.PointType = (TPointType)ResourceIds.GetInt(2296);
                    obj.PointName = MakeUniqueName(sName, ResourceIds.GetInt(2300) != 0, ResourceIds.GetInt(2304) != 0);
                    obj.PointDesc = string.Concat(sObs, StringTable.GetString2(435), sPhys);
                    obj.XYZData = ResourceIds.GetInt(2308) != 0;
                    obj.Save(m_Doc.Database);
                    m_Doc.Survey.DatumPoints.Insert(ResourceIds.GetInt(2312), obj);
                    m_ListDatumPoints.Add(obj);
                }
            }
            return bRes;
        }

        /// <summary>
        /// Sets m_sLine to null at end of file. When the line is longer than a threshold and the
        /// character a fixed distance from its end equals a given code, that trailing part is cut
        /// off with Substring.
        /// </summary>
        private void ReadNextLine()
        {
            m_sLine = m_FileReader.ReadLine();
            if (m_sLine != null)
            {
                if (m_sLine.Length > ResourceIds.GetInt(2316))
                {
                    if (m_sLine[m_sLine.Length - ResourceIds.GetInt(2320)] == ResourceIds.GetInt(2324))
                        m_sLine = m_sLine.Substring(ResourceIds.GetInt(2328), m_sLine.Length - ResourceIds.GetInt(2332));
                }
            }
        }

        /// <summary>
        /// Returns one double per separated part with no fixed count, so the caller must check the
        /// length. An empty string still splits into one part.
        /// </summary>
        private double[] StringToCovArray(string sCade)
        {
            char[] separators = new char[ResourceIds.GetInt(2336)];
            separators[ResourceIds.GetInt(2340)] = (char)ResourceIds.GetInt(2344);
            string[] vect = sCade.Split(separators);
            double[] ris = new double[vect.Length];
            for (int i = ResourceIds.GetInt(2348); i < vect.Length; i += ResourceIds.GetInt(2352))
                ris[i] = Common.StringToDouble(vect[i]);
            return ris;
        }

        /// <summary>
        /// Fills the three outputs only when the string splits into exactly the expected number of
        /// parts; otherwise they keep the defaults set first, and the return value reports which
        /// case applied.
        /// </summary>
        private bool StringToBasePos(string sCade, out double dX, out double dY, out double dZ)
        {
            dX = ResourceIds.GetDouble(2356);
            dY = ResourceIds.GetDouble(2364);
            dZ = ResourceIds.GetDouble(2372);
            char[] separators = new char[ResourceIds.GetInt(2380)];
            separators[ResourceIds.GetInt(2384)] = (char)ResourceIds.GetInt(2388);
            string[] vect = sCade.Split(separators);
            if (vect.Length == ResourceIds.GetInt(2392))
            {
                dX = Common.StringToDouble(vect[ResourceIds.GetInt(2396)]);
                dY = Common.StringToDouble(vect[ResourceIds.GetInt(2400)]);
                dZ = Common.StringToDouble(vect[ResourceIds.GetInt(2404)]);
                return ResourceIds.GetInt(2408) != 0;
            }
            return ResourceIds.GetInt(2412) != 0;
        }

        /// <summary>
        /// Linear search of this import's datum points that compares trimmed names and returns the
        /// first match, or null when none matches.
        /// </summary>
        private TTopoPoint SearchPointByName(string sName)
        {
            TTopoPoint objRes = null;
            foreach (TTopoPoint obj in m_ListDatumPoints)
            {
                if (obj.PointName.Trim() == sName.Trim())
                {
                    objRes = obj;
                    break;
                }
            }
            return objRes;
        }

        /// <summary>
        /// Asks the yes/no question; the answer is routed to the overload below through a
        /// MessageProc.
        /// </summary>
        private void ShowHorizMessage()
        {
            Messages.MessageWarningYesNo(m_Context, MainActivity.APP_NAME, StringTable.GetString2(560), new Messages.MessageProc(ShowHorizMessage));
        }

        /// <summary>
        /// On the accepted button, this re-initializes the store's point list and adds one record
        /// for each imported topo point that has a same-named datum point. Geodetic values come
        /// from the GPS point and Cartesian values from the datum point, and the record is active
        /// only when the datum height is flagged valid.
        /// </summary>
        private void ShowHorizMessage(Messages.DialogButton enBtn)
        {
            if ((int)enBtn == ResourceIds.GetInt(2416))
            {
                m_Doc.GpsStore.PointList.Initialize();
                TTopoPoint obj2;
                LocationRecord record;
                foreach (TTopoPoint obj in m_ListTopoPoints)
                {
                    obj2 = SearchPointByName(obj.PointName);
                    if (obj2 != null)
                    {
                        record = m_Doc.GpsStore.PointList.AddPoint();
                        record.Name = obj.PointName;
                        record.Address = obj.PointName;
                        record.GpsPosition.Latitude = obj.PointGPSPosition.Latitude;
                        record.GpsPosition.Longitude = obj.PointGPSPosition.Longitude;
                        record.GpsPosition.Height = obj.PointGPSPosition.Height;
                        record.CartesianPosition.X = obj2.PointPosition.X;
                        record.CartesianPosition.Y = obj2.PointPosition.Y;
                        record.CartesianPosition.Z = obj2.PointPosition.Z;
                        record.IsValid = ResourceIds.GetInt(2420) != 0;
                        record.IsActive = obj2.PointPosition.Z.IsValue;
                    }
                }
                // The localization is configured and solved only when the datum point count
                // exceeds a threshold. DoSurvey runs before CalculateGPSPoints so that the points
                // are recomputed with the new solution.
                if (m_Doc.GpsStore.PointList.DatumPointCount > ResourceIds.GetInt(2424))
                {
                    m_Doc.GpsStore.PointList.UseHardConstraints = ResourceIds.GetInt(2428) != 0;
                    m_Doc.GpsStore.PointList.UseHardConstraintsHoriz = ResourceIds.GetInt(2432) != 0;
                    m_Doc.GpsStore.SurveyMode = (LocalizationHorizMode)ResourceIds.GetInt(2436);
                    m_Doc.GpsStore.ProjectionKind = (LocalizationVertMode)ResourceIds.GetInt(2440);
                    m_Doc.GpsStore.DoSurvey(m_Doc.Database);
                    m_Doc.Survey.CalculateGPSPoints(m_Doc.Database);
                }
            }
        }
    }
}
