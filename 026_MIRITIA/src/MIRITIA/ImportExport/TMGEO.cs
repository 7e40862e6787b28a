/*
 * Writes total-station measurements as GEO text. Export stores the supplied callbacks in public
 * fields, opens the target file and hands it to DoExport. DoExport walks the measurement book from
 * its last entry to its first and writes only non-deleted records of type 306. Whenever the
 * station ID or hr changes, it first writes an '@' station line and a height line. Each
 * measurement becomes a space-separated line, preceded by a '$' copy when flag value 4 is set in
 * its secondary type.
 */
using System;
using Android.Content;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    #region class TMGEO
    public class TMGEO
    {
        public const string DEFAULT_EXT =
            ".txt";

        // callback

        // Puntos referencia (bases)
        public TExternal_PointCount m_pointCountProc;
        /// <summary>
        /// Overwritten by each Export call; DoExport reads the callbacks only from these fields.
        /// </summary>
        public TExternal_ExportPoint m_exportPointProc;

        // libro de mediciones
        public TExternal_MeasBookCount m_measCountProc;
        public TExternal_MeasBookType m_measTypeProc;
        public TExternal_ExportMeasBookTPS m_ExportMeasBookTPS;

        public TExternal_ExportPoint m_exportRefPointProc;
        public TExternal_PointType m_PointType;

        public TExternal_TGetPointImagePathByPointID m_GetPointImagePathByPointID;

        private Context m_context;
        private string m_fileName;
        private string m_sJobName;

        /// <summary>
        /// Backing delegate for OnSetProgressBar; it is null while no handler is attached.
        /// </summary>
        private UpdateProgressProc aj;
        public event UpdateProgressProc OnSetProgressBar
        {
            add
            {
                UpdateProgressProc oldHandler;
                UpdateProgressProc newHandler;

                do
                {
                    oldHandler = aj;
                    newHandler = (UpdateProgressProc)System.Delegate.Combine(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref aj, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                UpdateProgressProc oldHandler;
                UpdateProgressProc newHandler;

                do
                {
                    oldHandler = aj;
                    newHandler = (UpdateProgressProc)System.Delegate.Remove(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref aj, newHandler, oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Only stores its arguments; the file is not opened until Export.
        /// </summary>
        public TMGEO(Context context, string fileName, string sJobName)
        {
            m_context = context;
            m_fileName = fileName;
            m_sJobName = sJobName;
            aj = null;
        }

        /// <summary>
        /// Returns true once DoExport finishes, including when it wrote nothing because a callback
        /// was missing.
        /// </summary>
        public bool Export(
            TExternal_PointCount pointCountProc,
            TExternal_ExportPoint exportRefPointProc,
            TExternal_PointType pPointTypeFunc,
            TExternal_ExportPoint exportPointProc,
            TExternal_MeasBookCount measCountProc,
            TExternal_MeasBookType measTypeProc,
            TExternal_ExportMeasBookTPS exportMeasBookTPS,
            TExternal_TGetPointImagePathByPointID getPointImagePathByPointID)
        {
            bool bRet = false;

            m_pointCountProc = pointCountProc;
            m_exportRefPointProc = exportRefPointProc;
            m_PointType = pPointTypeFunc;
            m_exportPointProc = exportPointProc;
            m_measCountProc = measCountProc;
            m_measTypeProc = measTypeProc;
            m_ExportMeasBookTPS = exportMeasBookTPS;
            m_GetPointImagePathByPointID = getPointImagePathByPointID;

            StreamWriter sw = null;
            try
            {
                // Creates the file or overwrites an existing one before anything is checked.
                sw = new System.IO.StreamWriter(m_fileName);
                DoExport(sw);
                bRet = true;
            }
            catch (Exception ex)
            {
                bRet = false;
                // Any exception from DoExport or the callbacks is shown as a toast, and the method
                // returns false.
                Toast.MakeText(m_context,
                    "LSS - Export" + Common.CRCR + ex.Message, Android.Widget.ToastLength.Long).Show();
            }
            finally
            {
                if (sw != null)
                {
                    // The stream is closed before the final progress report, so handlers see 100
                    // only after the file is complete.
                    sw.Close();
                }
                // finalizacion de la progress bar
                if (aj != null)
                {
                    aj(100);
                }
            }
            return bRet;
        }

        private void DoExport(StreamWriter sw)
        {

            // If any of the eight callbacks is null, nothing is written and the file stays empty.
            if (m_pointCountProc != null && m_exportPointProc != null && m_exportRefPointProc != null &&
                m_measCountProc != null && m_ExportMeasBookTPS != null && m_measTypeProc != null &&
                m_GetPointImagePathByPointID != null && m_PointType != null)
            {

                // variables 
                int iMedidas;         // total de Medidas

                // medidas
                int iTipoMedida, iTipoMedida2;
                uint iPuntoID, nSurveyDrawingID;
                string sTime, sFecha;
                string sPto;
                string sPtoID;
                double hr;
                double dDistancia, dAngV;
                XDouble xAngV;
                double dDesX, dDesY, dDesVer;
                bool bOmitido, bBorrado;
                DateTime pTimestamp;
                XYZPoint pDevPoint, pPointPrev;
                string sComm, sIncId, sFoto;
                double peAlturaHi;
                double pDistanceToPrisma, pDistanceToReflector, pDistanceToGround;

                // Last station written; both start at sentinels (empty and -1), so the first kept
                // record gets a header unless it matches them exactly.
                string antpunto = "";
                double anthr = -1;

                // Para GEO grabamos solo los puntos tomados por Taquimetro
                iMedidas = m_measCountProc();
                // Walks from the last measurement down to index 0.
                for (int i = iMedidas - 1; i >= 0; i--)
                {
                    m_measTypeProc(i, out iTipoMedida, out iTipoMedida2, out iPuntoID);
                    // Only records of type 306 are exported; all other types are skipped.
                    if (iTipoMedida == 306)
                    {
                        m_ExportMeasBookTPS(i,
                            true,
                            out iPuntoID,
                            out nSurveyDrawingID,
                            out sPto,
                            out sFecha,
                            out sPtoID,
                            out sTime,
                            out dAngV, out dDistancia, out xAngV, out dDesVer, out hr,
                            out dDesX, out dDesY,
                            out bOmitido, out bBorrado,
                            out pTimestamp, out pDevPoint, out pPointPrev,
                            out sComm, out sIncId, out sFoto,
                            out peAlturaHi,
                            out pDistanceToPrisma,
                            out pDistanceToReflector,
                            out pDistanceToGround);

                        // Deleted records are skipped without touching the trackers, so they never
                        // cause a station header.
                        if (bBorrado == false)
                        {
                            // A new header is written when either the station ID or hr differs
                            // from the previous kept record.
                            if (sPtoID != antpunto || hr != anthr)
                            {
                                antpunto = sPtoID;
                                anthr = hr;
                                sw.WriteLine("@" + sPtoID);
                                // These numbers use the invariant culture, so the decimal
                                // separator is always a point, as in the KOF and KLI exporters.
                                sw.WriteLine(hr.ToString("F3", CultureInfo.InvariantCulture));
                            }

                            // Flag value 4 adds a '$'-prefixed copy of the measurement line ahead
                            // of the plain one.
                            if ((iTipoMedida2 & 4) == 4)
                            {
                                sw.WriteLine("$" + sPto + " " + xAngV.Value.ToString("F4", CultureInfo.InvariantCulture) + " " + dAngV.ToString("F4", CultureInfo.InvariantCulture) + " " + dDistancia.ToString("F3", CultureInfo.InvariantCulture) + " " + dDesVer.ToString("F3", CultureInfo.InvariantCulture));
                            }
                            // Fields: sPto, xAngV, dAngV, distance, dDesVer. For sPto "12", xAngV
                            // 100.5, dAngV 98.25, distance 45.1 and dDesVer 1.5, the line is "12
                            // 100.5000 98.2500 45.100 1.500".
                            sw.WriteLine(sPto + " " + xAngV.Value.ToString("F4", CultureInfo.InvariantCulture) + " " + dAngV.ToString("F4", CultureInfo.InvariantCulture) + " " + dDistancia.ToString("F3", CultureInfo.InvariantCulture) + " " + dDesVer.ToString("F3", CultureInfo.InvariantCulture));

                        }
                    }
                }

                // finalizacion de la progress bar
                if (aj != null)
                {
                    // On success, handlers receive 100 here and again in Export's finally block.
                    aj(100);
                }
            }
        }
    }
    #endregion
}
