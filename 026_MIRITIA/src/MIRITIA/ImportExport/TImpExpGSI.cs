/*
 * Reads and writes point and measurement data as GSI text lines, each made of fixed-width words
 * that start with a two-digit word index and are separated by one character. ImportPoints reads
 * the file line by line, and ReadGSILine cuts each line into words and passes any line with both
 * an X and a Y word to the caller's add-point delegate. The export methods walk caller-supplied
 * record delegates from the highest index down to 0, format each record with the FillString
 * builders and write *41 attribute blocks through ExportAttributes. Every operation works on the
 * one file name given to the constructor. ReadGSILine stores the word widths in instance fields
 * that ReadGSIText reads, so the widths must be set before any word is decoded.
 */
using System;
using System.IO;
using System.Text;
using MIRITIA.Core;
using Android.Content;
using System.Linq;
using Android.Widget;
using Toast = MIRITIA.Core.Toast;

namespace MIRITIA.ImportExport
{
    /// <summary>
    /// An instance is bound to one file and one context. Each of the four file-level operations
    /// opens the file, processes it fully and closes it. Errors surface as a toast and a false
    /// result rather than as an exception.
    /// </summary>
    public class TImpExpGSI
    {
        /// <summary>
        /// Optional progress callback that takes a percentage. Each file operation calls it on
        /// every tenth record, and once more with 100 in its finally block, even after a failure.
        /// </summary>
        public event UpdateProgressProc OnSetProgressBar;

        public const string DEFAULT_EXT = ".gsi";
        /// <summary>
        /// Open-file filter that lists the same extension in three letter cases; the reader itself
        /// never checks the extension.
        /// </summary>
        public const string DEFAULT_FILTER = "File GSI (*.gsi)|*.gsi|File GSI (*.gsi)|*.Gsi|File GSI (*.gsi)|*.GSI";

        /// <summary>
        /// Width of one whole word: 23 for a line that started with '*', otherwise 15. ReadGSILine
        /// sets it for each line and ReadGSIText compares against it, so it always holds the width
        /// for the last line parsed.
        /// </summary>
        private int iFieldLength;
        /// <summary>
        /// Width of the value part after the sign (16 or 8). ReadGSIText uses it as the Substring
        /// length, so it must stay consistent with iFieldLength.
        /// </summary>
        private int iValueLength;
        /// <summary>
        /// Used only to show the error toasts.
        /// </summary>
        private Context m_context;
        /// <summary>
        /// Path that ImportPoints reads and that each export method overwrites, because it creates
        /// a new StreamWriter on it.
        /// </summary>
        private string m_fileName;

        /// <summary>
        /// Nothing is opened here; the file is touched only when an import or export runs.
        /// </summary>
        public TImpExpGSI(Context context, string fileName)
        {
            m_context = context;
            m_fileName = fileName;
            OnSetProgressBar = null;
        }

        /// <summary>
        /// Returns true when the whole file was read. iAdded counts lines that produced a point,
        /// and iRenamed counts those the delegate reported as renamed, which are also counted in
        /// iAdded. iIgnored counts non-empty lines with no X or no Y word; empty lines count
        /// nowhere. On an exception the counts reached so far stay in the out parameters and false
        /// is returned.
        /// </summary>
        public bool ImportPoints(TExternal_AddPoint addPointProc, bool bOverwritepoints, out int iAdded, out int iIgnored, out int iRenamed)
        {
            int lineCount = 0;
            long countingSize = 0, fileSize;
            StreamReader importStream = null;
            iAdded = 0;
            iIgnored = 0;
            iRenamed = 0;
            bool ret = false;

            try
            {
                // A missing or unreadable file throws here and lands in the catch block, which
                // shows a toast and makes the method return false.
                importStream = new StreamReader(m_fileName);
                FileInfo fInfo = new FileInfo(m_fileName);
                fileSize = fInfo.Length;
                string sLine = importStream.ReadLine();
                while (sLine != null)
                {
                    lineCount++;
                    // ReadLine strips the line ending, so the progress estimate adds two
                    // characters per line. A 1000-byte file with 48-character lines reaches 10 ×
                    // 50 = 500 after ten lines and reports 50%. With one-character endings the
                    // estimate runs ahead of the real position. An empty file never gets here.
                    countingSize += sLine.Length + 2;
                    if ((lineCount % 10) == 0)
                    {
                        if (OnSetProgressBar != null) OnSetProgressBar((int)(100d * countingSize / fileSize));
                    }
                    if (sLine.Length > 0)
                    {
                        // A leading '*' marks the long format with 23-character words. The '*' is
                        // removed so that both formats start parsing at the first word.
                        if (sLine[0] == '*')
                        {
                            sLine = sLine.Substring(1);
                            ReadGSILine(addPointProc, true, sLine, bOverwritepoints, ref iAdded, ref iRenamed, ref iIgnored);
                        }
                        else
                        {
                            ReadGSILine(addPointProc, false, sLine, bOverwritepoints, ref iAdded, ref iRenamed, ref iIgnored);
                        }
                    }
                    sLine = importStream.ReadLine();
                }
                ret = true;
            }
            catch (Exception ex)
            {
                ret = false;
                Toast.MakeText(m_context, "ImpExpGSI - ImportPoints" + Common.CRCR + ex.Message, ToastLength.Long).Show();
            }
            finally
            {
                // Runs on both success and failure, so listeners always see the bar end at 100.
                if (OnSetProgressBar != null) OnSetProgressBar(100);
                if (importStream != null) importStream.Close();
            }
            return ret;
        }

        /// <summary>
        /// Parses one line word by word, keeping the last value seen for each of the ID, X, Y, Z
        /// and code words; any other word index is skipped. A point is passed to addPointProc only
        /// when both an X and a Y word were seen. Z is flagged as absent when no 83 word appeared,
        /// and a line without X or Y only raises iIgnored.
        /// </summary>
        private void ReadGSILine(TExternal_AddPoint addPointProc, bool bLongFormat, string sLine, bool bOverwritePoints, ref int iAdded, ref int iRenamed, ref int iIgnored)
        {
            // Long words are a six-character index block, a sign and a 16-character value (23 in
            // total). Short words use an 8-character value, giving 15.
            if (bLongFormat)
            {
                iFieldLength = 23;
                iValueLength = 16;
            }
            else
            {
                iFieldLength = 15;
                iValueLength = 8;
            }
            bool bX = false, bY = false;
            double dX = 0.0, dY = 0.0;
            XDouble dZ;
            dZ = new XDouble();
            int extraChar, iPos;
            string sPointID = "";
            string sPointCode = "";
            string sChar2, sData;
            bool bRenamed = false;
            // A tail shorter than one word is dropped. Each pass consumes one word plus the single
            // separator character after it.
            while (sLine.Length >= iFieldLength)
            {
                sData = sLine.Substring(0, iFieldLength);
                extraChar = 0;
                sChar2 = sData.Substring(0, 2);
                if (sChar2 == "11") //ID du point
                {
                    // The first space in the remaining text marks the end of the current word. If
                    // it lies past the normal width, the ID is wider than the field, as
                    // FillStringPointData produces for a name over 16 characters. In that case the
                    // whole span up to the space is read, and extraChar makes the cut below skip
                    // the extra characters.
                    iPos = sLine.IndexOf(' ');
                    if (iPos > iFieldLength)
                    {//TPS renomm + ID
                        extraChar = iPos - iFieldLength;
                        sData = sLine.Substring(0, iPos);
                        sPointID = ReadGSIText2(sData).ToUpper();
                    }
                    else
                    {//normal ID (or rename without ID)
                        // Also taken when the first space falls at or before the word end, or when
                        // no space is left at all.
                        sPointID = ReadGSIText(sData).ToUpper();
                    }
                }
                else if (sChar2 == "81")// X coordinate
                {
                    bX = true;
                    // A repeated word overwrites the earlier one. The presence flags, not the
                    // values, decide whether a point is built, so a coordinate of 0 still counts.
                    dX = MathsTopo.ReadGSIValue(sData);
                }
                else if (sChar2 == "82")// Y coordinate
                {
                    bY = true;
                    dY = MathsTopo.ReadGSIValue(sData);
                }
                else if (sChar2 == "83")// Z coordinate
                {
                    dZ.IsValue = true;
                    dZ.Value = MathsTopo.ReadGSIValue(sData);
                }
                else if (sChar2 == "71")//Code
                {
                    sPointCode = ReadGSIText(sData);
                }
                // Skip the word, including any overlong ID part, then drop one separator character
                // whatever it is. For example, '110001+0000PT12 81..00+00012345' leaves
                // '81..00+00012345' for the next pass.
                sLine = sLine.Substring(iFieldLength + extraChar);
                if (sLine.Length > 0) sLine = sLine.Substring(1); //on split le blanc (on a dit qu'il y avait 1 blanc qui peut tre n'importe quoi)
            }

            if ((bX) && (bY))
            {
                bRenamed = false;
                // The GPS position is always zeros, and the overwrite flag is passed through
                // unchanged. A point the delegate reports as renamed is still counted as added.
                addPointProc(sPointID, sPointCode, "", "", new XYZPoint(dX, dY, dZ.Value, dZ.IsValue), true, new GPSPosition(0.0, 0.0, 0.0), "", bOverwritePoints, out bRenamed);
                if (bRenamed) iRenamed++;
                iAdded++;
            }
            else
            {
                iIgnored++;
            }
        }

        /// <summary>
        /// Returns the value part of a full-width word with its leading zeros removed. For
        /// '110001+0000PT12', the 8 characters from position 7 are '0000PT12', which gives 'PT12'.
        /// A value made only of zeros yields an empty string, and so does a word of any other
        /// length.
        /// </summary>
        private string ReadGSIText(string sData)
        {
            if (sData.Length == iFieldLength)
            {
                string sValue = sData.Substring(7, iValueLength);
                string Result = ""; //on enlve les zros inutile
                for (int i = 0; i < sValue.Length; i++)
                {
                    if (sValue[i] != '0')
                    {
                        Result = sValue.Substring(i);
                        break;
                    }
                }
                return Result;
            }
            return "";
        }

        /// <summary>
        /// Used for IDs wider than the field: takes everything after the first '+' and removes the
        /// leading zeros. Without a '+', IndexOf returns -1, so the whole word including its index
        /// digits is kept, minus leading zeros. An all-zero value gives an empty string.
        /// </summary>
        private string ReadGSIText2(string sData)
        {
            int Cpt;
            string Result1 = "";
            int iplus = sData.IndexOf('+');
            string Result = sData.Substring(iplus + 1);
            for (Cpt = 0; Cpt < Result.Length; Cpt++)
            {
                if (Result[Cpt] != '0')
                {
                    Result1 = Result.Substring(Cpt);
                    break;
                }
            }
            return Result1;

        }

        /// <summary>
        /// Writes one *11 point line for each point record whose drawing code is not 2, skipping
        /// datum and callout points. When attributes are on, *41 blocks go before or after each
        /// line. Returns false without creating the file when any of the three main delegates is
        /// null. iExported counts every record whose drawing code is not 2, including datum and
        /// callout points that produce no line.
        /// </summary>
        public bool ExportPoints(TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc, TExternal_PointType pointTypeProc, TExternal_GetLineNumberAndTestIfIsLastPoint pGetLineNumberAndTestIfIsLastPoint, bool bDatumPoint, bool bAttributes, bool bMergeAttrs, bool bCodeAttribute, bool bAttributeBefore, string sSeparator, TImportExportASCIIData ExpTypeMode, out int iExported)
        {
            string measure;
            bool ret = false;
            StreamWriter exportTextFile = null;

            iExported = 0;
            if ((pointCountProc == null) || (exportPointProc == null) || (pointTypeProc == null)) return false;
            try
            {
                exportTextFile = new StreamWriter(m_fileName);
                DateTime dtPoint;
                string tPName = "", tPID = "", strRaw = "";
                XYZPoint tPPos;
                GPSPosition tWGS84PPos;
                tPPos = new XYZPoint();
                tWGS84PPos = new GPSPosition();
                bool datumPointFound, bNoCoords, bPointIsCallout, bFoundPoint;
                bPointIsCallout = datumPointFound = bNoCoords = bFoundPoint = false;
                string tPointCode = "";
                int drawingCode = 0;
                uint tTargetID = 0;
                bool tLevelled = false;
                int iValCount = pointCountProc(bDatumPoint);
                // iEntityCount numbers the written point lines from 1. i41 numbers the attribute
                // blocks across the whole file and is passed by reference to every attribute
                // writer.
                int iEntityLine, iEntityCount = 0, i41 = 0, ii = 0;

                // Records are visited from the highest index down to 0, and ii counts the visited
                // records. With 50 records, the last visit (index 0, ii = 50) reports 100%.
                for (int Cpt = iValCount - 1; Cpt >= 0; Cpt--)
                {
                    ii++;
                    if ((Cpt % 10) == 0)
                    {
                        if (OnSetProgressBar != null) OnSetProgressBar((int)(100d * ii / iValCount));
                    }
                    pointTypeProc(bDatumPoint, Cpt, out drawingCode, out tTargetID, out tLevelled, out dtPoint);
                    if (drawingCode != 2)
                    {
                        datumPointFound = false;
                        exportPointProc(Cpt, out tPID, out tPName, out strRaw, out tPPos, out tWGS84PPos, out bFoundPoint, out bNoCoords, out tPointCode, out bPointIsCallout, out datumPointFound);
                        if ((!datumPointFound) && (!bPointIsCallout))
                        {
                            iEntityCount++;
                            if (ExpTypeMode == TImportExportASCIIData.ExportMeasuresGPSCodeGrafik)
                            {
                                pGetLineNumberAndTestIfIsLastPoint(tPName, tTargetID, out iEntityLine, out bool bEntityLine, out bool bIs3DPoint, out bool bIsTPS, out bool bIsTPS2);
                                // A zero line number becomes 1, so every non-negative line number
                                // passes the tests below. Only a negative value skips both the
                                // clearing and the line-number prefix. The existing code is
                                // dropped when the point is not flagged as an entity line.
                                if (iEntityLine == 0) iEntityLine = 1;
                                if ((iEntityLine > 0) && (!bEntityLine)) tPointCode = "";
                                if (bIsTPS) tPointCode = "FirstArcPoint=..4|" + tPointCode; // il est important d'ajouter en premier
                                else if (bIs3DPoint) tPointCode = "LastPoint=..9|" + tPointCode;   // il est important d'ajouter en dernier
                                if (iEntityLine > 0) tPointCode = "LineNum=..L" + Convert.ToString(iEntityLine) + "|" + tPointCode; // il est important d'ajouter en dernier
                            }

                            // The arguments shift here: tPID fills the name parameter, tPName the
                            // code parameter and tPointCode the GIS-data parameter. As a result
                            // the *11 word carries the point ID, and any attribute block is built
                            // from tPName and tPointCode.
                            measure = FillStringPointData(exportTextFile, iEntityCount, tPID, tPName, tPointCode, tPPos, bAttributes, bMergeAttrs, bCodeAttribute, bAttributeBefore, sSeparator, ref i41);
                            exportTextFile.Write(measure + Common.CR);
                            // Only attributes that follow the line are written here. The before
                            // case is handled inside FillStringPointData, which writes its block
                            // to the file before returning the line.
                            if (bAttributes && !bAttributeBefore)
                            {
                                ExportAttributes(exportTextFile, sSeparator, bMergeAttrs, bCodeAttribute, ref i41, tPName, tPointCode);
                            }
                        }
                        iExported++;
                    }
                }
                ret = true;
            }
            catch (Exception ex)
            {
                ret = false;
                Toast.MakeText(m_context, "ImpExpGSI - ExportPoints" + Common.CRCR + ex.Message, ToastLength.Long).Show();
            }
            finally
            {
                if (OnSetProgressBar != null) OnSetProgressBar(100);
                if (exportTextFile != null) exportTextFile.Close();
            }
            return ret;
        }

        /// <summary>
        /// Builds a long-format *11 point line and returns it without writing it. When attributes
        /// go before the point, though, it writes their *41 block to sw immediately, ahead of the
        /// returned line. Coordinates are signed millimetres: X = -1234.5678 gives '-' and then
        /// 1234567.8, which 'F0' rounds to 1234568, padded to 16 digits. The Z word is left out
        /// when Z has no value, and the 71 code word appears only when attributes are off.
        /// </summary>
        public string FillStringPointData(StreamWriter sw, int i11, string PointName, string PointCode, string sGISData, XYZPoint PointPosition, bool bAttributes, bool bMergeAttrs, bool bCodeAttribute, bool bAttributeBefore, string sSeparator, ref int i41)
        {
            StringBuilder strFormater = new StringBuilder();
            if (bAttributes)
            {
                if (bAttributeBefore)
                {
                    ExportAttributes(sw, sSeparator, bMergeAttrs, bCodeAttribute, ref i41, PointCode, sGISData);
                }
            }
            strFormater.Append("*11");
            // i11 is padded to four digits but not limited, so from 10000 onward the word grows by
            // one character. Names longer than 16 characters are likewise not truncated.
            strFormater.Append(i11.ToString().PadLeft(4, '0'));
            strFormater.Append('+');
            strFormater.Append(PointName.PadLeft(16, '0'));
            strFormater.Append(' '); //White on the first character
            strFormater.Append("81..00"); //X coord.
            if (PointPosition.X < 0) strFormater.Append('-'); else strFormater.Append('+');
            strFormater.Append((Math.Abs(PointPosition.X * 1000)).ToString("F0").PadLeft(16, '0'));
            strFormater.Append(' '); //White on the first character
            strFormater.Append("82..00"); //Y coord.
            if (PointPosition.Y < 0) strFormater.Append('-'); else strFormater.Append('+');
            strFormater.Append((Math.Abs(PointPosition.Y * 1000)).ToString("F0").PadLeft(16, '0'));
            if (PointPosition.Z.IsValue)
            {
                strFormater.Append(' '); //White on the first character
                strFormater.Append("83..00"); //Z coord.
                if (PointPosition.Z.Value < 0) strFormater.Append('-'); else strFormater.Append('+');
                strFormater.Append((Math.Abs(PointPosition.Z.Value * 1000)).ToString("F0").PadLeft(16, '0'));
            }
            if (!bAttributes)
            {
                strFormater.Append(' '); //White on the first character
                strFormater.Append("71...."); //Code
                strFormater.Append('+');
                strFormater.Append(PointCode.PadLeft(16, '0'));
            }
            strFormater.Append(' '); //On ajoute un dernier caractre pour isoler le dernier champ ce qui est indispensable
            return strFormater.ToString();
        }

        /// <summary>
        /// Variant without attribute handling: it always writes the 71 code word and adds a 72 word
        /// from PointDrawingCode. ExportMeasuredPointsPhytagoras fills that word with its
        /// one-character linework state, so '9' becomes '0000000000000009'.
        /// </summary>
        public string FillStringPointData(StreamWriter sw, int i11, string PointName, string PointCode, string PointDrawingCode, XYZPoint PointPosition)
        {
            StringBuilder strFormater = new StringBuilder();
            strFormater.Append("*11");
            strFormater.Append(i11.ToString().PadLeft(4, '0'));
            strFormater.Append('+');
            strFormater.Append(PointName.PadLeft(16, '0'));
            strFormater.Append(' '); //White on the first character
            strFormater.Append("81..00"); //X coord.
            if (PointPosition.X < 0) strFormater.Append('-'); else strFormater.Append('+');
            strFormater.Append((Math.Abs(PointPosition.X * 1000)).ToString("F0").PadLeft(16, '0'));
            strFormater.Append(' '); //White on the first character
            strFormater.Append("82..00"); //Y coord.
            if (PointPosition.Y < 0) strFormater.Append('-'); else strFormater.Append('+');
            strFormater.Append((Math.Abs(PointPosition.Y * 1000)).ToString("F0").PadLeft(16, '0'));
            if (PointPosition.Z.IsValue)
            {
                strFormater.Append(' '); //White on the first character
                strFormater.Append("83..00"); //Z coord.
                if (PointPosition.Z.Value < 0) strFormater.Append('-'); else strFormater.Append('+');
                strFormater.Append((Math.Abs(PointPosition.Z.Value * 1000)).ToString("F0").PadLeft(16, '0'));
            }
            strFormater.Append(' '); //White on the first character
            strFormater.Append("71...."); //Code
            strFormater.Append('+');
            strFormater.Append(PointCode.PadLeft(16, '0'));
            strFormater.Append(' '); //White on the first character
            strFormater.Append("72...."); //PointDrawingCode
            strFormater.Append('+');
            strFormater.Append(PointDrawingCode.PadLeft(16, '0'));
            strFormater.Append(' '); //On ajoute un dernier caractre pour isoler le dernier champ ce qui est indispensable
            return strFormater.ToString();
        }

        /// <summary>
        /// Writes TPS measurements in the chosen style. A station block is written whenever the
        /// station changes, then one *11 line per observation, with optional notes in LSS mode and
        /// optional attribute blocks. Note records add attribute blocks, setup records re-arm
        /// station detection, and other record types are ignored. iExported counts measurement
        /// lines only. A null exportFindPointByIDProc or exportPointProc just skips the point
        /// lookup.
        /// </summary>
        public bool ExportMeasureTPS(
            TExternal_MeasBookCount measCountProc, TExternal_MeasBookType measTypeProc,
            TExternal_ExportMeasBookTPS exportMeasProc, TExternal_ExportMeasBookNote exportNoteProc,
            TExternal_FindPointByID exportFindPointByIDProc, TExternal_ExportPoint exportPointProc,
            TExternal_SurveyDrawingEntitiesCount pSurveyDrawingEntitiesCount, TExternal_GetSurveyDrawingEntity pGetSurveyDrawingEntity,
            TExternal_GetLineNumberAndTestIfIsLastPoint pGetLineNumberAndTestIfIsLastPoint,
            bool bAttributes, bool bMergeAttrs, bool bCodeAttribute, bool bAttributeBefore, string sSeparator, TImportExportASCIIData ExpTypeMode, AngleType angleType, out int iExported)
        {
            bool ret;
            iExported = 0;
            StreamWriter exportTextFile = null;
            try
            {
                exportTextFile = new StreamWriter(m_fileName);
                string measure;
                string sOccupyPointName = "";
                double dPreviousInstHeight = 0;
                int iState;
                // i41 numbers all *41 blocks (notes, backsight and attributes). i21 numbers the
                // *11 station and measurement lines. bGetNextMeasures lets one backsight per setup
                // force a station block.
                int i41 = 0, i21 = 0, ii = 0;
                bool bGetNextMeasures = true;
                int iValCount = measCountProc();
                for (int Cpt = iValCount - 1; Cpt >= 0; Cpt--)
                {
                    ii++;
                    if ((Cpt % 10) == 0)
                    {
                        if (OnSetProgressBar != null) OnSetProgressBar((int)(100d * ii / iValCount));
                    }

                    measTypeProc(Cpt, out int iBType, out iState, out uint surveyBookTargetID);
                    if (iBType == (int)eMPType.mptTPS)
                    {
                        exportMeasProc(Cpt, true, out surveyBookTargetID, out _, out _, out string bookTargetPointName, out string bookOccupyPointName, out string sPointDesc,
                                out _, out _, out _, out _, out double instrumentHt, out _, out _, out _, out bool inputHRSD, out _, out _, out _, out _, out _, out _,
                                out _, out _, out _, out _);
                        // Records flagged inputHRSD are skipped entirely: no lines are written for
                        // them and they are not counted.
                        if (!inputHRSD)
                        {
                            // In LSS mode the description becomes a *41 notes block, but only when
                            // it is non-blank and, after trimming, differs from the target name.
                            if ((ExpTypeMode == TImportExportASCIIData.ExportMeasuresTPSLSS) && ((sPointDesc.Trim() != "") && (sPointDesc.Trim() != bookTargetPointName.Trim())))
                            {
                                ExportLSS(exportTextFile, ref i41, sPointDesc);
                            }
                            string sCodeAttr = "";
                            if (bAttributes && (exportFindPointByIDProc != null) && (exportPointProc != null))
                            {
                                // When the target point is found, its name and code replace the
                                // book's target name. Later attribute blocks and the code-graphic
                                // lookup then use the point's values. A negative index keeps the
                                // book name and leaves the code empty.
                                int iPointIndex = exportFindPointByIDProc(surveyBookTargetID, false);
                                if (iPointIndex >= 0)
                                {
                                    exportPointProc(iPointIndex, out string tPointID, out bookTargetPointName, out string tPointRaw, out XYZPoint tPPos, out GPSPosition tPGPSPos,
                                      out bool foundPoint, out bool noCoords, out sCodeAttr, out bool pointIsCallout, out bool datumPoint);
                                }
                            }
                            var state = (MeasureTPSState)iState;
                            // Backsight is tested as a flag bit, so a backsight combined with
                            // other flags still counts.
                            bool backSightState = (state & MeasureTPSState.Backsight) == MeasureTPSState.Backsight;
                            if (ExpTypeMode == TImportExportASCIIData.ExportMeasuresTPSPhytagoras)
                            {
                                // A station block is written when the occupied point name or the
                                // instrument height differs from the last block, or on the first
                                // backsight since the last setup record. For example, S1 at 1.500
                                // m then S1 at 1.620 m gives two blocks. A later backsight at the
                                // same S1 and height gives none until a setup record re-arms
                                // bGetNextMeasures. The starting values are an empty name and a
                                // height of 0.
                                if ((bookOccupyPointName != sOccupyPointName) || (instrumentHt != dPreviousInstHeight) || ((backSightState) && (bGetNextMeasures)))
                                {
                                    if (backSightState) bGetNextMeasures = false;
                                    // Phytagoras mode writes two *41 blocks coded '101' and '900'
                                    // instead of an *11 station line, and i21 is not advanced.
                                    ExportBacksightPhytagoras(exportTextFile, Cpt, exportMeasProc, ref i41, "101", "900");
                                    sOccupyPointName = bookOccupyPointName;
                                    dPreviousInstHeight = instrumentHt;
                                }
                            }
                            else
                            {
                                if ((bookOccupyPointName != sOccupyPointName) || (instrumentHt != dPreviousInstHeight) || ((backSightState) && (bGetNextMeasures)))
                                {
                                    if (backSightState) bGetNextMeasures = false;
                                    // ExportNewStation numbers the station with i21 without
                                    // incrementing it. The station line therefore shares its
                                    // number with the previous measurement (0000 for the first
                                    // station), and the next measurement gets i21 + 1.
                                    ExportNewStation(exportTextFile, Cpt, exportMeasProc, ref i21);
                                    sOccupyPointName = bookOccupyPointName;
                                    dPreviousInstHeight = instrumentHt;
                                }
                            }

                            if (ExpTypeMode == TImportExportASCIIData.ExportMeasuresTPSCodeGrafik)
                            {
                                // Same prefix rules as in ExportPoints, applied here to the
                                // target's attribute code.
                                pGetLineNumberAndTestIfIsLastPoint(bookTargetPointName, surveyBookTargetID, out int iEntityLine, out bool bEntityLine, out bool bIs3DPoint, out bool bIsTPS, out bool bIsTPS2);
                                if (iEntityLine == 0) iEntityLine = 1;
                                if ((iEntityLine > 0) && (!bEntityLine)) sCodeAttr = "";
                                if (bIsTPS) sCodeAttr = "FirstArcPoint=..4|" + sCodeAttr; // il est important d'ajouter en premier
                                else if (bIs3DPoint) sCodeAttr = "LastPoint=..9|" + sCodeAttr;   // il est important d'ajouter en dernier
                                if (iEntityLine > 0) sCodeAttr = "LineNum=..L" + Convert.ToString(iEntityLine) + "|" + sCodeAttr; // il est important d'ajouter en dernier
                            }

                            if (bAttributes)
                            {
                                // Attribute blocks placed before a measurement still come after
                                // any station block written above.
                                if (bAttributeBefore)
                                {
                                    ExportAttributes(exportTextFile, sSeparator, bMergeAttrs, bCodeAttribute, ref i41, bookTargetPointName, sCodeAttr);
                                }
                            }

                            // i21 is advanced first, so measurement lines are numbered from 0001.
                            i21++;
                            measure = FillStringMeasureData(angleType, i21, Cpt, ExpTypeMode, exportMeasProc);
                            exportTextFile.Write(measure + Common.CR);
                            iExported++;
                            if (bAttributes && !bAttributeBefore)
                            {
                                ExportAttributes(exportTextFile, sSeparator, bMergeAttrs, bCodeAttribute, ref i41, bookTargetPointName, sCodeAttr);
                            }
                        }
                    }
                    else if (iBType == (int)eMPType.mptDescro)
                    {
                        string sCodeAttr = "";
                        string sPointName, sNotes;
                        DateTime dtMeas;
                        exportNoteProc(Cpt, out sPointName, out sNotes, out dtMeas, out sCodeAttr, out short fastCode);

                        // For note records the code attribute string wins. When it is empty, the
                        // notes text is used, but only if the note has a point name. Nothing is
                        // written when attributes are off.
                        if (bAttributes)
                        {
                            if (sCodeAttr.Length > 0)
                            {
                                ExportAttributes(exportTextFile, sSeparator, bMergeAttrs, bCodeAttribute, ref i41, sPointName, sCodeAttr);
                            }
                            else if (sPointName.Length > 0)
                            {
                                ExportAttributes(exportTextFile, sSeparator, bMergeAttrs, bCodeAttribute, ref i41, sPointName, sNotes);
                            }
                        }
                    }
                    else if (iBType == (int)eMPType.mptSetup)
                    {
                        // A setup record re-arms the backsight trigger, so the next backsight
                        // forces a new station block even at the same station and height.
                        bGetNextMeasures = true;
                    }
                }
                ret = true;
            }
            catch (Exception ex)
            {
                ret = false;
                Toast.MakeText(m_context, "ImpExpGSI - ExportMeasureTPS" + Common.CRCR + ex.Message, ToastLength.Long).Show();
            }
            finally
            {
                if (OnSetProgressBar != null) OnSetProgressBar(100);
                if (exportTextFile != null) exportTextFile.Close();
            }
            return ret;
        }

        /// <summary>
        /// Writes one *41 block labelled NOTES, with the description cut into up to four chunks in
        /// words 42 to 45; text beyond the fourth chunk is dropped. Non-empty chunks are padded on
        /// the right with spaces and empty ones are filled with zeros. 'Fence corner near big oak
        /// tree' gives 'Fence corner ', 'near big oak ', 'tree' and an all-zero fourth word.
        /// </summary>
        private void ExportLSS(StreamWriter sw, ref int i41, string sPointDesc)
        {
            StringBuilder strFormater = new StringBuilder();
            // i41 is shared with the other *41 writers, so notes blocks continue the same
            // numbering.
            i41++;
            strFormater.Append("*41");
            strFormater.Append(i41.ToString().PadLeft(4, '0'));
            strFormater.Append('+');
            strFormater.Append("NOTES".PadLeft(16, '0'));
            string sStrSplit = "";
            sStrSplit = Split16(ref sPointDesc);
            strFormater.Append(' '); //"\" n'existe plus en GSI 8
            strFormater.Append("42...."); //Code
            strFormater.Append('+');
            strFormater.Append(sStrSplit.PadRight(16, PadChar(sStrSplit)));

            sStrSplit = Split16(ref sPointDesc);
            strFormater.Append(' '); //"\" n'existe plus en GSI 8
            strFormater.Append("43...."); //Code
            strFormater.Append('+');
            strFormater.Append(sStrSplit.PadRight(16, PadChar(sStrSplit)));

            sStrSplit = Split16(ref sPointDesc);
            strFormater.Append(' '); //"\" n'existe plus en GSI 8
            strFormater.Append("44...."); //Code
            strFormater.Append('+');
            strFormater.Append(sStrSplit.PadRight(16, PadChar(sStrSplit)));

            sStrSplit = Split16(ref sPointDesc);
            strFormater.Append(' '); //"\" n'existe plus en GSI 8
            strFormater.Append("45...."); //Code
            strFormater.Append('+');
            strFormater.Append(sStrSplit.PadRight(16, PadChar(sStrSplit)));
            strFormater.Append(' ');
            sw.Write(strFormater.ToString() + Common.CR);
        }

        /// <summary>
        /// Chooses the right-padding character: a space after real text, zeros for an empty chunk.
        /// </summary>
        private char PadChar(string sWord)
        {
            if (sWord.Length > 0) return ' ';
            else return '0';
        }

        /// <summary>
        /// Removes and returns the next chunk of at most 16 characters. For longer text it searches
        /// back from position 16 for the last space, comma, period, colon or semicolon and cuts
        /// just after it, keeping that separator at the chunk's end. If none is found it cuts at
        /// exactly 16. Text of 16 characters or fewer is returned whole and the input becomes
        /// empty, so further calls return empty chunks.
        /// </summary>
        private string Split16(ref string sDescToSplit)
        {
            char[] splitTab = { ' ', ',', '.', ':', ';' };
            string sSub = sDescToSplit;
            int iLen = 16;
            if (sSub.Length > iLen)
            {
                // For 'Fence corner near big oak tree', the 13th character is a space, so iLen
                // stops at 13. The chunk is 'Fence corner ' and 'near big oak tree' remains.
                for (; iLen > 0; iLen--)
                {
                    if (splitTab.Contains(sSub[iLen - 1])) break;
                }
                if (iLen == 0) iLen = 16;
                sSub = sSub.Substring(0, iLen);
                sDescToSplit = sDescToSplit.Substring(iLen, sDescToSplit.Length - iLen);
                return sSub;
            }
            else
            {
                sDescToSplit = "";
                return sSub;
            }
        }

        /// <summary>
        /// Tests bit value 4 of a raw state integer.
        /// </summary>
        private bool IsBacksight(int state)
        {
            return ((state & 0x0004) == 0x0004);
        }

        /// <summary>
        /// Writes two *41 lines. The first carries sTPSCode, the occupied point name, the
        /// instrument height in millimetres and the target point ID in words 42 to 44; the second
        /// carries only sBSCode. The record is fetched again through exportMeasProc from its index.
        /// A height of 1.55 m is written as 1550 padded to sixteen digits.
        /// </summary>
        public void ExportBacksightPhytagoras(StreamWriter sw, int iMeas,
                TExternal_ExportMeasBookTPS exportMeasProc, ref int i41,
                string sTPSCode, string sBSCode)
        {
            StringBuilder strFormater = new StringBuilder();
            exportMeasProc(iMeas, true, out _, out _, out string sTargetPointID, out _, out string bookOccupyPointName, out _,
                out _, out _, out _, out _, out double instrumentHt, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _,
                out _, out _, out _, out _);

            // i41 is advanced once per line, so each call uses two numbers; starting from 3, the
            // lines are 0004 and 0005.
            i41++;
            strFormater.Append("*41");
            strFormater.Append(i41.ToString().PadLeft(4, '0'));
            strFormater.Append('+');
            strFormater.Append(sTPSCode.PadLeft(16, '0'));
            strFormater.Append(' '); //White on the first character
            strFormater.Append("42....");
            strFormater.Append('+');
            strFormater.Append(bookOccupyPointName.PadLeft(16, '0'));
            strFormater.Append(' '); //White on the first character
            strFormater.Append("43...."); //Instrument height : mm
            strFormater.Append('+');
            strFormater.Append((instrumentHt * 1000).ToString("F0").PadLeft(16, '0'));
            strFormater.Append(' '); //White on the first character
            strFormater.Append("44....");
            strFormater.Append('+');
            strFormater.Append(sTargetPointID.PadLeft(16, '0'));
            strFormater.Append(' '); //On ajoute un dernier caractre pour isoler le dernier champ ce qui est indispensable
            sw.Write(strFormater.ToString() + Common.CR);
            i41++;
            strFormater.Length = 0;
            strFormater.Append("*41");
            strFormater.Append(i41.ToString().PadLeft(4, '0'));
            strFormater.Append('+');
            strFormater.Append(sBSCode.PadLeft(16, '0'));
            strFormater.Append(' '); //On ajoute un dernier caractre pour isoler le dernier champ ce qui est indispensable
            sw.Write(strFormater.ToString() + Common.CR);
        }

        /// <summary>
        /// Writes the station as an *11 line numbered with i, which is left unchanged, naming the
        /// occupied point and giving its coordinates in words 84 to 86 as signed millimetres. The
        /// instrument height follows in millimetres. The Z word is omitted when the station has no
        /// height value. An X of 500.25 becomes '+' and '0000000000500250'.
        /// </summary>
        public void ExportNewStation(StreamWriter sw, int iMeas, TExternal_ExportMeasBookTPS exportMeasProc, ref int i)
        {
            StringBuilder strFormater = new StringBuilder();
            exportMeasProc(iMeas, true, out _, out _, out _, out _, out string bookOccupyPointName, out _,
                out _, out _, out _, out _, out double instrumentHt, out _, out _, out _, out _, out _, out XYZPoint occupyPointPos, out _, out _, out _, out _,
                out _, out _, out _, out _);
            strFormater.Append("*11");
            strFormater.Append(i.ToString().PadLeft(4, '0'));
            strFormater.Append('+');
            strFormater.Append(bookOccupyPointName.PadLeft(16, '0'));
            strFormater.Append(' '); //White on the first character
            strFormater.Append("84..00"); //Instrument X coord.
            if (occupyPointPos.X < 0) strFormater.Append('-'); else strFormater.Append('+');
            strFormater.Append((Math.Abs(occupyPointPos.X * 1000)).ToString("F0").PadLeft(16, '0'));
            strFormater.Append(' '); //White on the first character
            strFormater.Append("85..00"); //Y coord.
            if (occupyPointPos.Y < 0) strFormater.Append('-'); else strFormater.Append('+');
            strFormater.Append((Math.Abs(occupyPointPos.Y * 1000)).ToString("F0").PadLeft(16, '0'));
            if (occupyPointPos.Z.IsValue)
            {
                strFormater.Append(' '); //White on the first character
                strFormater.Append("86..00"); //Z coord.
                if (occupyPointPos.Z.Value < 0) strFormater.Append('-'); else strFormater.Append('+');
                strFormater.Append((Math.Abs(occupyPointPos.Z.Value * 1000)).ToString("F0").PadLeft(16, '0'));
            }
            strFormater.Append(' '); //White on the first character
            strFormater.Append("88.000"); //Instrument height : mm; you have to add 16 zeros if it's not "GSI Online" !!!
            strFormater.Append('+');
            strFormater.Append((instrumentHt * 1000).ToString("F0").PadLeft(16, '0'));
            strFormater.Append(' '); //On ajoute un dernier caractre pour isoler le dernier champ ce qui est indispensable
            sw.Write(strFormater.ToString() + Common.CR);
        }

        /// <summary>
        /// Builds the *11 measurement line numbered i for record iMeas, fetching angles, distance,
        /// heights and scale through exportMeasProc. The angles are treated as grads: they are
        /// converted to radians for the DMS form, or multiplied by 100000 for the gon form. Word
        /// order is instrument height (not in Phytagoras mode), horizontal and vertical angle, grid
        /// distance when present, reflector offset, scale factor and optionally the 71 code.
        /// </summary>
        public string FillStringMeasureData(AngleType angleType, int i, int iMeas, TImportExportASCIIData ExpTypeMode, TExternal_ExportMeasBookTPS exportMeasProc)
        {
            exportMeasProc(iMeas, true, out _, out _, out string sTargetPointID, out string sTargetPointName, out _, out _,
                out double dHzAngle, out double dVRAngle, out XDouble gridDistance, out double scaleError, out double instrumentHt, out _, out double dTargetHeight, out _, out _, out _, out _, out _, out _, out _, out _,
                out _, out _, out _, out _);

            StringBuilder strFormater = new StringBuilder();
            strFormater.Append("*11");
            strFormater.Append(i.ToString().PadLeft(4, '0'));
            strFormater.Append('+');
            strFormater.Append(sTargetPointID.PadLeft(16, '0'));
            strFormater.Append(' '); //White on the first character

            if (ExpTypeMode != TImportExportASCIIData.ExportMeasuresTPSPhytagoras)
            {
                strFormater.Append("88.000"); //Instrument height : mm; you have to add 16 zeros if it's not "GSI Online" !!!
                strFormater.Append('+');
                strFormater.Append((instrumentHt * 1000).ToString("F0").PadLeft(16, '0'));
                strFormater.Append(' '); //White on the first character
            }
            // LSS output always uses DMS, whatever angleType is. The 16 digits are 11 for degrees,
            // 2 for minutes and 3 for tenths of seconds. 100 grads is 90 degrees, 0 minutes, 0
            // seconds, written as '00000000090', '00' and '000'.
            if ((ExpTypeMode == TImportExportASCIIData.ExportMeasuresTPSLSS) || (angleType == AngleType.atDegreeDMS))
            {
                Maths.RadiansToDMS(Maths.GradsToRadians(dHzAngle), 0, out double d, out double m, out double s);
                strFormater.Append("21.004"); //angle hz : DMS
                strFormater.Append('+');
                strFormater.Append(d.ToString("F0").PadLeft(11, '0'));
                strFormater.Append(m.ToString("F0").PadLeft(2, '0'));
                strFormater.Append((s * 10).ToString("F0").PadLeft(3, '0'));
                strFormater.Append(' '); //White on the first character
                Maths.RadiansToDMS(Maths.GradsToRadians(dVRAngle), 0, out d, out m, out s);
                strFormater.Append("22.004"); //angle vr : DMS
                strFormater.Append('+');
                strFormater.Append(d.ToString("F0").PadLeft(11, '0'));
                strFormater.Append(m.ToString("F0").PadLeft(2, '0'));
                strFormater.Append((s * 10).ToString("F0").PadLeft(3, '0'));
            }
            else
            {
                // Gon form in units of 0.00001 gon: 123.4567 gives 12345670, padded to sixteen
                // digits.
                strFormater.Append("21.002"); //angle hz : gon
                strFormater.Append('+');
                strFormater.Append((dHzAngle * 100000).ToString("F0").PadLeft(16, '0'));
                strFormater.Append(' '); //White on the first character
                strFormater.Append("22.002"); //angle vr : gon
                strFormater.Append('+');
                strFormater.Append((dVRAngle * 100000).ToString("F0").PadLeft(16, '0'));
            }
            strFormater.Append(' '); //White on the first character
            // No distance word is written when the distance has no value, so angle-only
            // observations still export.
            if (gridDistance.IsValue)
            {
                strFormater.Append("31.000"); //Grid distance: we cannot use 31.001 for sloped distance !!!
                strFormater.Append('+');
                strFormater.Append((gridDistance.Value * 1000).ToString("F0").PadLeft(16, '0'));
                strFormater.Append(' '); //White on the first character
            }
            // The offset is written as a sign, eight fixed zeros, then eight digits for the
            // absolute value times ten. A value of 1.5 gives '+', '00000000' and '00000015'.
            strFormater.Append("58..16"); //Reflector offset
            if (dTargetHeight >= 0) strFormater.Append('+'); else strFormater.Append('-');
            strFormater.Append("00000000");
            strFormater.Append((Math.Abs(dTargetHeight * 10)).ToString("F0").PadLeft(8, '0'));
            strFormater.Append(' '); //White on the first character
            // The sign is written separately, followed by the absolute value times 1000. 0.9996
            // gives 999.6, which rounds to 1000 and is then padded.
            strFormater.Append("87.000"); //Scale factor 
            if (scaleError >= 0) strFormater.Append('+'); else strFormater.Append('-');
            strFormater.Append((Math.Abs(scaleError) * 1000).ToString("F0").PadLeft(16, '0'));
            strFormater.Append(' '); //White on the first character
            // Only modes other than Phytagoras and code-graphic get the 71 word with the target
            // point name and a final space. In those two modes the space after the scale word is
            // the line's last character.
            switch (ExpTypeMode)
            {
                case TImportExportASCIIData.ExportMeasuresTPSPhytagoras:
                    break;
                case TImportExportASCIIData.ExportMeasuresTPSCodeGrafik:
                    break;
                default:
                    strFormater.Append("71...."); //Code
                    strFormater.Append('+');
                    strFormater.Append(sTargetPointName.PadLeft(16, '0'));
                    strFormater.Append(' '); //On ajoute un dernier caractre pour isoler le dernier champ ce qui est indispensable
                    break;
            }
            return strFormater.ToString();
        }

        /// <summary>
        /// Exports measured TPS and GPS target points as *11 point lines with a linework state in
        /// word 72, each followed by its *41 attribute block; note records add attribute blocks
        /// only. Point lines are written only when bAttributes is set, yet iExported counts every
        /// TPS or GPS record not flagged inputHRSD. Coordinates come from the measurement's target
        /// position. ID, name and code come from the stored point when one is found.
        /// </summary>
        public bool ExportMeasuredPointsPhytagoras(
            TExternal_MeasBookCount measCountProc, TExternal_MeasBookType measTypeProc,
            TExternal_ExportMeasBookTPS exportTPSMeasProc, TExternal_ExportMeasBookGPS exportGPSMeasProc,
            TExternal_ExportMeasBookNote exportNoteProc, TExternal_FindPointByID exportFindPointByIDProc,
            TExternal_ExportPoint exportPointProc, bool bAttributes, bool bMergeAttrs, bool bCodeAttribute, bool bAttributeBefore, string sSeparator, out int iExported)
        {
            bool ret;
            iExported = 0;
            StreamWriter exportTextFile = null;

            try
            {
                exportTextFile = new StreamWriter(m_fileName);
                string measure;
                bool datumPointFound, pointIsCallout;
                int iPointCount = 0;
                // Here i21 numbers the *41 attribute blocks, while iPointCount numbers the *11
                // point lines from 1.
                int i21 = 0, iii = 0;
                int iValCount = measCountProc();
                for (int Cpt = iValCount - 1; Cpt >= 0; Cpt--)
                {
                    iii++;
                    if ((Cpt % 10) == 0)
                    {
                        if (OnSetProgressBar != null) OnSetProgressBar((int)(100d * iii / iValCount));
                    }
                    // Reset for each record, so a record whose point is not found uses the
                    // measurement's own ID and name and an empty code.
                    string tPName = "", tPID = "", strRaw = "", tPointCode = "";
                    measTypeProc(Cpt, out int iBType, out int iState, out uint surveyBookTargetID);
                    if (iBType == (int)eMPType.mptTPS)
                    {
                        exportTPSMeasProc(Cpt, true, out surveyBookTargetID, out _, out tPID, out tPName, out _, out _,
                            out _, out _, out _, out _, out _, out _, out _, out _, out bool inputHRSD, out _, out _, out XYZPoint targetPos, out _, out _, out _,
                            out _, out _, out _, out _);
                        if (!inputHRSD)
                        {
                            int iPointIndex = exportFindPointByIDProc(surveyBookTargetID, false);
                            if (iPointIndex >= 0)
                            {
                                exportPointProc(iPointIndex, out tPID, out tPName, out strRaw, out XYZPoint tPPos, out GPSPosition tWGS84PPos, out bool foundPoint, out bool noCoords, out tPointCode, out pointIsCallout, out datumPointFound);
                            }
                            string sPointState = "0"; // normal point
                            var state = (MeasureTPSState)iState;
                            // A first linework point gets '1', which takes precedence over the
                            // plain linework flag. Other linework points get '9' when the next
                            // exported TPS or GPS record lacks the linework flag, and '0'
                            // otherwise. Linework records A, B, C followed by a plain point export
                            // as 1, 0, 9.
                            if ((state & MeasureTPSState.LineworkFirstPoint) == MeasureTPSState.LineworkFirstPoint)
                            {
                                sPointState = "1"; // 1 super important : contains all the data needed to create a specific entity like a polyline or blocks etc...                                
                            }
                            else if ((state & MeasureTPSState.LineworkPoint) == MeasureTPSState.LineworkPoint)
                            {
                                if (GetNextMeasureState(Cpt, measTypeProc)) sPointState = "0";  // 0 : measurement is not the last one
                                else sPointState = "9"; // 9 last measure of a line 
                            }
                            if (bAttributes)
                            {
                                iPointCount++;
                                measure = FillStringPointData(exportTextFile, iPointCount, tPID, tPName, sPointState, targetPos);
                                exportTextFile.Write(measure + Common.CR);
                                ExportAttributes(exportTextFile, sSeparator, bMergeAttrs, bCodeAttribute, ref i21, tPName, tPointCode);
                            }
                            iExported++;
                        }
                    }
                    else if (iBType == (int)eMPType.mptGPS)
                    {
                        // Mirrors the TPS branch, using the GPS record layout and the GPS state
                        // flags.
                        exportGPSMeasProc(Cpt, out surveyBookTargetID, out tPID, out _, out tPName, out _, out _,
                            out _, out _, out XYZPoint targetPos, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _,
                            out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out bool inputHRSD,
                            out _, out _, out _, out _, out _, out _);
                        if (!inputHRSD)
                        {
                            int iPointIndex = exportFindPointByIDProc(surveyBookTargetID, false);
                            if (iPointIndex >= 0)
                            {
                                exportPointProc(iPointIndex, out tPID, out tPName, out strRaw, out XYZPoint tPPos, out GPSPosition tWGS84PPos, out bool foundPoint, out bool noCoords, out tPointCode, out pointIsCallout, out datumPointFound);
                            }
                            string sPointState = "0"; // normal point
                            var state = (MeasureGPSState)iState;
                            if ((state & MeasureGPSState.LineworkFirstPoint) == MeasureGPSState.LineworkFirstPoint)
                            {
                                sPointState = "1"; // 1 super important : contains all the data needed to create a specific entity like a polyline or blocks etc...                                
                            }
                            else if ((state & MeasureGPSState.LineworkPoint) == MeasureGPSState.LineworkPoint)
                            {
                                if (GetNextMeasureState(Cpt, measTypeProc)) sPointState = "0";  // 0 : measurement is not the last one
                                else sPointState = "9"; // 9 last measure of a line 
                            }
                            if (bAttributes)
                            {
                                iPointCount++;
                                measure = FillStringPointData(exportTextFile, iPointCount, tPID, tPName, sPointState, targetPos);
                                exportTextFile.Write(measure + Common.CR);
                                ExportAttributes(exportTextFile, sSeparator, bMergeAttrs, bCodeAttribute, ref i21, tPName, tPointCode);
                            }
                            iExported++;
                        }
                    }
                    else if (iBType == (int)eMPType.mptDescro)
                    {
                        string sCodeAttr = "";
                        string sCodeGSI = "", sPointID;
                        exportNoteProc(Cpt, out sPointID, out sCodeGSI, out _, out sCodeAttr, out short fastCode);

                        // Same rule as in ExportMeasureTPS. Here the fallback text is the note's
                        // second value and the block counter is i21.
                        if (bAttributes)
                        {
                            if (sCodeAttr.Length > 0)
                            {
                                ExportAttributes(exportTextFile, sSeparator, bMergeAttrs, bCodeAttribute, ref i21, sPointID, sCodeAttr);
                            }
                            else if (sPointID.Length > 0)
                            {
                                ExportAttributes(exportTextFile, sSeparator, bMergeAttrs, bCodeAttribute, ref i21, sPointID, sCodeGSI);
                            }
                        }
                    }
                }
                ret = true;
            }
            catch (Exception ex)
            {
                ret = false;
                Toast.MakeText(m_context, "ImpExpGSI - ExportMeasuredPointsPhytagoras" + Common.CRCR + ex.Message, ToastLength.Long).Show();
            }
            finally
            {
                if (OnSetProgressBar != null) OnSetProgressBar(100);
                if (exportTextFile != null) exportTextFile.Close();
            }
            return ret;
        }

        /// <summary>
        /// Looks at the records below index i, which the descending export loops visit next,
        /// skipping any that are neither TPS nor GPS. Returns whether the first such record carries
        /// the linework flag. Returns false when no TPS or GPS record remains, so the book's last
        /// linework point is marked as a line end.
        /// </summary>
        private bool GetNextMeasureState(int i, TExternal_MeasBookType measTypeProc)
        {
            bool bTerm = false;
            i--;
            for (; i >= 0; i--)
            {
                measTypeProc(i, out int iBType, out int iState, out _);
                if (iBType == (int)eMPType.mptTPS)
                {
                    var state = (MeasureTPSState)iState;
                    bTerm = ((state & MeasureTPSState.LineworkPoint) == MeasureTPSState.LineworkPoint);
                    break;
                }
                else if (iBType == (int)eMPType.mptGPS)
                {
                    var state = (MeasureGPSState)iState;
                    bTerm = ((state & MeasureGPSState.LineworkPoint) == MeasureGPSState.LineworkPoint);
                    break;
                }
            }
            return bTerm;
        }

        /// <summary>
        /// Turns a code and an attribute string into one or more *41 lines of nine words each.
        /// Attribute values replace the plain code when any are present. The text is then split on
        /// separator characters, spaces and '/' markers, and each value is cut to 16 characters and
        /// zero-padded, with unused words zero-filled. Writes nothing when the resulting code is
        /// blank, and advances i41 once per line.
        /// </summary>
        private void ExportAttributes(StreamWriter sw, string sSeparator, bool bMergeAttrs, bool bCodeAttribute, ref int i41, string sCode, string sGISData)
        {
            if (sGISData.Length > 0)
            {
                // Only the text after the last '=' of each entry is kept. With sCode 'P1',
                // separator ';' and 'LineNum=..L3|Type=TREE', the result is '..L3;TREE;', or
                // 'P1;..L3;TREE;' with bCodeAttribute. Entries without '=' are kept whole and
                // empty entries are skipped.
                string[] codeSplit = sGISData.Split('|');
                if (codeSplit.Length > 0)
                {
                    string sCodeAttribute = "";
                    if (bCodeAttribute)
                    {
                        sCodeAttribute = sCode + sSeparator;
                    }
                    foreach (string sSplit in codeSplit)
                    {
                        if (sSplit.Length > 0)
                        {
                            string[] splitData = sSplit.Split('=');
                            if (splitData.Length > 0)
                            {
                                sCodeAttribute = (sCodeAttribute + splitData[splitData.Length - 1] + sSeparator);
                            }
                        }
                    }
                    if (sCodeAttribute.Length > 0)
                    {
                        sCode = sCodeAttribute;
                    }
                }
            }

            if (sCode.Trim().Length > 0)
            {
                StringBuilder strFormater = new StringBuilder();
                // Merging removes every separator first, so all values run together before spaces
                // and slashes are split again; 'P1;..L3;TREE;' becomes 'P1..L3TREE'.
                if (bMergeAttrs) sCode = sCode.Replace(sSeparator, "");
                // A slash becomes a token of its own so the loop below can treat it as a line
                // break. A multi-character separator splits on each of its characters.
                sCode = sCode.Replace("/", (sSeparator + "/" + sSeparator));
                sCode = sCode.Replace(" ", sSeparator);
                string[] codeSplit = sCode.Split(sSeparator.ToCharArray());
                bool bFin;
                string stmp;
                if (codeSplit.Length > 0)
                {
                    // Each outer pass writes one line of nine words: j = 0 is the numbered *41
                    // word and j = 1 to 8 are words 42 to 49. A '/' token ends the line early and
                    // is consumed without being written. Once the tokens run out or the line has
                    // ended, the rest are zero-filled. Tokens 'A', '/', 'B' give a line with A
                    // followed by eight zero words, then a line starting with B.
                    for (int i = 0; i < codeSplit.Length; )
                    {
                        bFin = false;
                        for (int j = 0; j < 9; j++)
                        {
                            if (!bFin)
                            {
                                if (i >= codeSplit.Length)
                                {
                                    bFin = true;
                                }
                                else
                                {
                                    if (codeSplit[i] == "/")
                                    {
                                        bFin = true;
                                        i++;
                                    }
                                }
                            }
                            if (j == 0)
                            {
                                i41++;
                                strFormater.Append("*41");
                                strFormater.Append(i41.ToString().PadLeft(4, '0'));
                            }
                            else
                            {
                                strFormater.Append(" ");
                                strFormater.Append((41 + j).ToString());
                                strFormater.Append("....");
                            }
                            strFormater.Append('+');
                            if ((i < codeSplit.Length) && (!bFin))
                            {
                                stmp = codeSplit[i];
                                // Values longer than 16 characters are cut here, whereas the point
                                // and station builders only pad.
                                if (stmp.Length > 16)
                                {
                                    stmp = stmp.Substring(0, 16);
                                }
                                strFormater.Append(stmp.PadLeft(16, '0'));
                            }
                            else
                            {
                                strFormater.Append("0000000000000000");
                            }
                            if (!bFin) i++;
                        }
                        strFormater.Append(' '); //On ajoute un dernier caractre pour isoler le dernier champ ce qui est indispensable
                        sw.Write(strFormater.ToString() + Common.CR);
                        // Clearing the builder makes the next pass start a fresh *41 line.
                        strFormater.Length = 0;
                    }
                }
            }
        }

    }
}
