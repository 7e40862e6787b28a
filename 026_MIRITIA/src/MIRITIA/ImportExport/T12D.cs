/*
 * Writes survey field-book measurements to a tab-separated text file that opens with a fixed
 * four-line header. Export stores four caller-supplied delegates, opens the file, and
 * ExportFieldBook walks the measurement indexes from last to first. For each index it asks the
 * type delegate what kind of entry it is and hands GPS and TPS entries to their writer methods.
 * Those writers pull all their values through the export delegates and append records to the
 * shared StreamWriter field, which is open only while Export runs. Progress goes to
 * OnSetProgressBar subscribers during the walk, and once more at 100 when Export ends, whether or
 * not it failed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using Android.Content;
using Android.Widget;

using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    public class T12D
    {
        //
        // Constants
        //
        public const String DEFAULT_EXT = ".fld";

        //
        // Member fields
        //
        private Context m_context = null;
        private string m_FileName = null;
        /// <summary>
        /// Opened by Export and closed in its finally block. The writer methods use it without
        /// checking, so they must only run from inside Export.
        /// </summary>
        private StreamWriter sw;

        //Delegates
        private TExternal_MeasBookCount m_measCountProc;
        /// <summary>
        /// These delegates are set at the start of each Export call. The count delegate is always
        /// called; the type delegate runs only when the count is positive; each export delegate
        /// runs only when an entry of its kind is found.
        /// </summary>
        private TExternal_MeasBookType m_measTypeProc;
        private TExternal_ExportMeasBookGPS m_exportMeasProcGPS;
        private TExternal_ExportMeasBookTPS m_exportMeasProcTPS;
        
        /// <summary>
        /// Backing delegate for OnSetProgressBar. It is invoked directly, after a null check, to
        /// report a percentage.
        /// </summary>
        private UpdateProgressProc ar;
        public event UpdateProgressProc OnSetProgressBar
        {
            // Lock-free add: reads the current invocation list and builds a combined one. The
            // exchange succeeds only if no other thread replaced the list in the meantime;
            // otherwise the loop retries with the fresh value.
            add { 
                UpdateProgressProc _prev; UpdateProgressProc _new;
                do {
                    _prev = ar;
                    _new = (UpdateProgressProc)Delegate.Combine(_prev, value);
                } while ((object)System.Threading.Interlocked.CompareExchange(ref ar, _new, _prev) != (object)_prev);
            }
            // Lock-free remove using the same retry loop. Removing a handler that was never added
            // leaves the list as it was.
            remove { 
                UpdateProgressProc _prev; UpdateProgressProc _new;
                do {
                    _prev = ar;
                    _new = (UpdateProgressProc)Delegate.Remove(_prev, value);
                } while ((object)System.Threading.Interlocked.CompareExchange(ref ar, _new, _prev) != (object)_prev);
            }
        }

        /// <summary>
        /// Every record is built as tab-separated columns. Empty columns are written as a bare
        /// separator, so column positions stay fixed.
        /// </summary>
        private string FIELD_SEPARATOR = "\t";

        //
        // Member methods
        //
        public T12D(Context context, string fileName)
        {
            // Stores the context and path only. No file is touched until Export runs.
            m_context = context;
            m_FileName = fileName;
            sw = null;
            ar = null;
        }


        /// <summary>
        /// Returns true only if the header and the whole walk finished without an exception. Any
        /// exception thrown by a delegate or a writer ends the export: the message is shown in a
        /// long toast, false is returned, and the partly written file is left on disk.
        /// </summary>
        public bool Export(TExternal_MeasBookCount measCountProc,
                                  TExternal_MeasBookType measTypeProc,
                                  TExternal_ExportMeasBookGPS exportMeasGPSProc,
                                  TExternal_ExportMeasBookTPS exportMeasTPSProc)
        {
            bool res = false;
            m_measCountProc = measCountProc;
            m_measTypeProc = measTypeProc;
            m_exportMeasProcGPS = exportMeasGPSProc;
            m_exportMeasProcTPS = exportMeasTPSProc;

            try
            {
                // Creates the file, or overwrites an existing one at the same path.
                sw = new StreamWriter(m_FileName);

                sw.Write("{Version 6.0}" + Common.CR);
                sw.Write("//ZalnoLix X-PAD .fld export" + Common.CR);
                sw.Write("//GPS – GPS time, Code, Point ID, Easting, Northing & Elevation Coordinates, Quality & Antenna ARP Height" + Common.CR);
                sw.Write("//TPS – Target Height of following measurement, Local time, Bearings & Slope Distance & Prism Constant of above measurement" + Common.CR);

                ExportFieldBook();
                res = true;
            }
            catch (System.Exception e)
            {
                res = false;
                MIRITIA.Core.Toast.MakeText(m_context, "TExport12D - Export" + Common.CRCR + e.Message, ToastLength.Long).Show();
            }
            finally
            {
                // Runs on success and on failure, so subscribers always receive a final 100 before
                // the writer is closed.
                if (ar != null)
                    ar(100);

                if (sw != null)
                    sw.Close();
            }
            return res;
        }

        private void ExportFieldBook()
        {
            // Progress example with count = 25: iMeas 20 is the 5th entry, reporting 20; iMeas 10
            // is the 15th, reporting 60; iMeas 0 is the 25th, reporting 100. Only indexes
            // divisible by 10 trigger a report. A count of 0 skips the loop, and only the final
            // 100 from Export is sent.
            int count = m_measCountProc();
            int iter = 0;
            // These trackers persist across the whole walk and are passed by ref. A station or
            // base header record is therefore written only when the ID differs from the last one
            // written.
            string sCurrStation = "";
            string sCurrBase = "";
            string sCurrTargetType = "";
            // Entries are visited from the highest index down to 0, so the file lists them in that
            // reverse order.
            for (int iMeas = count - 1; iMeas >= 0; iMeas--)
            {
                iter++;
                if ((iMeas % 10 == 0) && (ar != null))
                    ar((int)(100.0 * (double)iter / (double)count));

                int state;
                int measType;
                uint pointID;
                // Only measType and pointID-independent routing is used here. The state value is
                // forwarded to the writer, where the TPS path reads its flags.
                m_measTypeProc(iMeas, out measType, out state, out pointID);
                switch ((MeasureType)measType)
                {
                    case MeasureType.GPS:
                        {
                            ExportFieldBookGPSMeasure(iMeas, ref sCurrBase, state);
                        }
                        break;
                    case MeasureType.TPS:
                        {
                            ExportFieldBookTPSMeasure(iMeas, ref sCurrStation, ref sCurrTargetType, state);
                        }
                        break;
                    // Entries of any other measure type produce no output and leave the trackers
                    // unchanged.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Fetches one GPS entry through the export delegate. Unless the entry is a substitution,
        /// it writes a base record whenever the base ID changes, then a target record and three 73
        /// records with the two quality values and the antenna height.
        /// </summary>
        private void ExportFieldBookGPSMeasure(int iMeas, ref string sCurrBase, int iState)
        {
            string locTargetType, locMeasGUID, sMethod, sTargetType, sPointID, sBasePointID;
            XYZPoint locTarget, locBase;
            GPSPosition locTargetPos, locBasePos;
            double antHeight, locAntHeight; //Antenna Height
            double blLocalX, blLocalY, blLocalZ;
            double blLocalPlanningFactor, blLocalCQh, blLocalCQz, blLocalCQ3D;
            double blLocalRMS;
            double locPDOP, locHDOP, locVDOP, locGDOP;
    
            blLocalPlanningFactor = 0.0;
            blLocalCQh = 0.0;
            blLocalCQz = 0.0;
            blLocalCQ3D = 0.0;
            blLocalX = 0.0;
            blLocalY= 0.0;
            blLocalZ = 0.0;

            locAntHeight = 0.0;
            antHeight = 0.0;
            locMeasGUID = "";
            locTargetType = "";
            sTargetType = "";
            sPointID = "";
            sBasePointID = "";
            sMethod = "";

            DateTime locTime = DateTime.Now;
            DateTime locStartTime, locEndTime;
            int locMarkSaved = 0;
            int locMarkNotSaved = 0;
            int locMarkRejected = 0;
            int locMarkManual = 0;
            int locMarkAutomatic = 0;
            int locNrOfSatUsed = 0;

            Int16 locColor;
            float latitude = 0;
            float longitude = 0;
            float locAge;
            bool tpsType;
            bool measIsSubstitution = false;

            uint tCurrMeasPointGroupCode;

            // All outputs are overwritten by this call, so the values assigned above never reach
            // the file.
            m_exportMeasProcGPS(iMeas, out tCurrMeasPointGroupCode, out sPointID, out locMeasGUID, out sTargetType, 
                out sMethod, out sBasePointID, out locBase, out locBasePos, 
                out locTarget, out locTargetPos, out locAntHeight,
                out antHeight, out blLocalCQh, out blLocalCQz, out blLocalCQ3D, out blLocalRMS, out blLocalX, out blLocalY,
                out locColor, out locTargetType, out blLocalZ, out blLocalPlanningFactor, out locPDOP, out locHDOP, out locVDOP, out locGDOP,
                out locMarkSaved, out locMarkNotSaved, out locMarkRejected, out locMarkManual, out locMarkAutomatic, out locNrOfSatUsed,
                out tpsType, out measIsSubstitution, out locTime, out locStartTime, out locEndTime,
                out latitude, out longitude, out locAge);

            // Substitution entries write nothing and do not update sCurrBase.
            if (!measIsSubstitution)
            { 

            StringBuilder sb = new StringBuilder();

            // Example: with entries A, B, C all having base ID B1, the base record is written
            // before A only, and B and C reuse it.
            if (sBasePointID != sCurrBase)
            {
                sb.Append("2" + FIELD_SEPARATOR);
                sb.Append(Common.DateToStringLong(locTime) + " " + Common.TimeToStringLong(locTime) + FIELD_SEPARATOR);
                sb.Append(sTargetType + FIELD_SEPARATOR);
                sb.Append(FIELD_SEPARATOR);
                sb.Append(sBasePointID + FIELD_SEPARATOR);
                sb.Append(FIELD_SEPARATOR);
                sb.Append(FIELD_SEPARATOR);
                // Coordinates use F3, giving three decimals, so 12.3456 becomes 12.346.
                sb.Append(locBase.X.ToString("F3", Common.nfs.nfi) + FIELD_SEPARATOR);
                sb.Append(locBase.Y.ToString("F3", Common.nfs.nfi) + FIELD_SEPARATOR);
                sb.Append(locBase.Z.Value.ToString("F3", Common.nfs.nfi));
                sw.Write(sb.ToString() + Common.CR);

                // Recording the base here makes following entries with the same base skip the base
                // record.
                sCurrBase = sBasePointID;
            }

            // Clearing Length reuses the builder. Without it the target record would be appended
            // to the text of the base record.
            sb.Length = 0;
            sb.Append("2" + FIELD_SEPARATOR);
            sb.Append(Common.DateToStringLong(locTime) + " " + Common.TimeToStringLong(locTime) + FIELD_SEPARATOR);
            sb.Append(sTargetType + FIELD_SEPARATOR);
            sb.Append(FIELD_SEPARATOR);
            sb.Append(sPointID + FIELD_SEPARATOR);
            sb.Append(FIELD_SEPARATOR);
            sb.Append(FIELD_SEPARATOR);
            sb.Append(locTarget.X.ToString("F3", Common.nfs.nfi) + FIELD_SEPARATOR);
            sb.Append(locTarget.Y.ToString("F3", Common.nfs.nfi) + FIELD_SEPARATOR);
            sb.Append(locTarget.Z.Value.ToString("F3", Common.nfs.nfi));
            sw.Write(sb.ToString() + Common.CR);

                sb.Length = 0;
            // Each 73 record has an empty second column, a label and one F3 value.
            sb.Append("73" + FIELD_SEPARATOR);
            sb.Append(FIELD_SEPARATOR);
            sb.Append("Position CQ" + FIELD_SEPARATOR);
            sb.Append(blLocalCQh.ToString("F3", Common.nfs.nfi));
            sw.Write(sb.ToString() + Common.CR);

                sb.Length = 0;
                sb.Append("73" + FIELD_SEPARATOR);
            sb.Append(FIELD_SEPARATOR);
            sb.Append("Height CQ" + FIELD_SEPARATOR);
            sb.Append(blLocalCQz.ToString("F3", Common.nfs.nfi));
            sw.Write(sb.ToString() + Common.CR);

                sb.Length = 0;
                sb.Append("73" + FIELD_SEPARATOR);
            sb.Append(FIELD_SEPARATOR);
            sb.Append("Antenna Height" + FIELD_SEPARATOR);
            // PadLeft only pads values shorter than 10 characters: 1.500 becomes five spaces then
            // 1.500, while 12345.678 is left as is.
            sb.Append(antHeight.ToString("F3", Common.nfs.nfi).PadLeft(10, ' '));
            sw.Write(sb.ToString() + Common.CR);
        }
        }

        /// <summary>
        /// Fetches one TPS entry through the export delegate. Unless it is a substitution, it
        /// writes station records when the station changes, then a 5 record and either a 4 or a 7
        /// observation record depending on the Backsight flag in iState. Certain target types also
        /// get a 73 record.
        /// </summary>
        private void ExportFieldBookTPSMeasure(int iMeas, ref string sCurrStation, ref string sCurrTargetType, int iState)
        {
            StringBuilder sb = new StringBuilder();
            uint tCurrMeasPointGroupCode, tCurrMeasPointGroupID;
            string measGUID, sMethod, sPointID, sBasePointID;
            string sTargetType, sStatusMark, sDesc;
            double blLocalX, blLocalY, blLocalZ, blLocalPlanningFactor, blLocalCQh, blLocalCQz;
            double PrismConstant, TargetHeight;
            double Hz, Vz;
            XDouble tps_dist;
            bool MeasIsSubstitution, tpsType;
            DateTime locTime;
            XYZPoint StationOri, locTarget;

            m_exportMeasProcTPS(
                iMeas, true, out tCurrMeasPointGroupCode, out tCurrMeasPointGroupID, out sMethod, out sPointID,
                out sBasePointID, out measGUID, out Hz, out Vz, out tps_dist, out PrismConstant, out TargetHeight, out blLocalX, out blLocalPlanningFactor,
                out tpsType, out MeasIsSubstitution, out locTime, out StationOri, out locTarget,
                out sTargetType, out sStatusMark, out sDesc, out blLocalY, out blLocalZ, out blLocalCQh, out blLocalCQz);

            // Substitution entries write nothing and leave both trackers untouched.
            if (!MeasIsSubstitution)
            {
            // When the station changes, a 2 record with the station coordinates and a 3 record
            // with the target height are written. sCurrStation is then updated, so later entries
            // from the same station skip both records.
            if (sBasePointID != sCurrStation)
            {
                sb.Append("2" + FIELD_SEPARATOR);
                sb.Append(FIELD_SEPARATOR);
                sb.Append(sPointID + FIELD_SEPARATOR);
                sb.Append(FIELD_SEPARATOR);
                sb.Append(sBasePointID + FIELD_SEPARATOR);
                sb.Append(sBasePointID + FIELD_SEPARATOR);
                sb.Append(FIELD_SEPARATOR);
                sb.Append(StationOri.X.ToString("F3", Common.nfs.nfi) + FIELD_SEPARATOR);
                sb.Append(StationOri.Y.ToString("F3", Common.nfs.nfi) + FIELD_SEPARATOR);
                sb.Append(StationOri.Z.Value.ToString("F3", Common.nfs.nfi));
                sw.Write(sb.ToString() + Common.CR);

                sb.Length = 0;
                sb.Append("3" + FIELD_SEPARATOR);
                sb.Append(Common.DateToStringLong(locTime) + " " + Common.TimeToStringLong(locTime) + FIELD_SEPARATOR);
                sb.Append(sPointID.PadLeft(10, ' ') + FIELD_SEPARATOR);
                sb.Append(FIELD_SEPARATOR);
                sb.Append(sBasePointID + FIELD_SEPARATOR);
                sb.Append(sBasePointID + FIELD_SEPARATOR);
                sb.Append(FIELD_SEPARATOR);
                sb.Append(TargetHeight.ToString("F3", Common.nfs.nfi));
                sw.Write(sb.ToString() + Common.CR);

                sCurrStation = sBasePointID;
            }

                // iState is treated as a flag set. The AND test is true whenever the Backsight bit
                // is present, even if other bits are also set.
                MeasureTPSState bs = (MeasureTPSState)iState;
                if ((bs & MeasureTPSState.Backsight) == MeasureTPSState.Backsight)
                {
                    sb.Length = 0;
                    sb.Append("5" + FIELD_SEPARATOR);
                    sb.Append(FIELD_SEPARATOR);
                    // In the backsight branch the prism constant is written unpadded, while the
                    // other branch pads it to 10 characters.
                    sb.Append(PrismConstant.ToString("F3", Common.nfs.nfi));
                    sw.Write(sb.ToString() + Common.CR);

                    sb.Length = 0;
                    sb.Append("4" + FIELD_SEPARATOR);
                    sb.Append(Common.DateToStringLong(locTime) + " " + Common.TimeToStringLong(locTime) + FIELD_SEPARATOR);
                    sb.Append(FIELD_SEPARATOR);
                    sb.Append(FIELD_SEPARATOR);
                    sb.Append(sMethod.PadLeft(10, ' ') + FIELD_SEPARATOR);
                    sb.Append(sMethod.PadLeft(10, ' ') + FIELD_SEPARATOR);
                    sb.Append(FIELD_SEPARATOR);
                    // Both angles are converted with Maths.GradsToRadians and then
                    // Maths.RadiansToDegrees before formatting. The conversion overwrites the
                    // locals Hz and Vz.
                    Hz = Maths.GradsToRadians(Hz);
                    Vz = Maths.GradsToRadians(Vz);
                    // F10 gives ten decimals, so most values are 10 characters or longer and the
                    // PadLeft adds nothing.
                    sb.Append(Maths.RadiansToDegrees(Hz).ToString("F10", Common.nfs.nfi).PadLeft(10, ' ') + FIELD_SEPARATOR);
                    sb.Append(Maths.RadiansToDegrees(Vz).ToString("F10", Common.nfs.nfi).PadLeft(10, ' ') + FIELD_SEPARATOR);
                    sb.Append(tps_dist.Value.ToString("F3", Common.nfs.nfi).PadLeft(10, ' '));
                    sw.Write(sb.ToString() + Common.CR);

            // The test is a case-sensitive substring check. A target type such as "Mini 360"
            // matches, while "mini" does not.
            bool isCust = (sTargetType.IndexOf("Custom") >= 0) ||
                                      (sTargetType.IndexOf("Mini") >= 0) ||
                                      (sTargetType.IndexOf("360") >= 0) ||
                                      (sTargetType.IndexOf("Circular") >= 0);

                    if (isCust)
                    {
                        sb.Length = 0;
                        sb.Append("73" + FIELD_SEPARATOR);
                        sb.Append(FIELD_SEPARATOR);
                        sb.Append("Prism Constant" + FIELD_SEPARATOR);
                        // The value written under this label is the one returned in
                        // blLocalPlanningFactor, not PrismConstant.
                        sb.Append(blLocalPlanningFactor.ToString("F3", Common.nfs.nfi));
                        sw.Write(sb.ToString() + Common.CR);

                        sCurrTargetType = sTargetType;
                    }
                }
                else
                {
                    // Non-backsight observations write a padded 5 record, followed by a 7 record
                    // carrying the point ID and the method.
                    sb.Length = 0;
                    sb.Append("5" + FIELD_SEPARATOR);
                    sb.Append(FIELD_SEPARATOR);
                    sb.Append(PrismConstant.ToString("F3", Common.nfs.nfi).PadLeft(10, ' '));
                    sw.Write(sb.ToString() + Common.CR);

                    sb.Length = 0;
                    sb.Append("7" + FIELD_SEPARATOR);
                    sb.Append(Common.DateToStringLong(locTime) + " " + Common.TimeToStringLong(locTime) + FIELD_SEPARATOR);
                    sb.Append(sPointID.PadLeft(10, ' ') + FIELD_SEPARATOR);
                    // Writes 10 spaces so this column keeps a fixed width even though it has no
                    // value.
                    sb.Append("".PadLeft(10, ' ') + FIELD_SEPARATOR);
                    sb.Append(sMethod.PadLeft(10, ' ') + FIELD_SEPARATOR);
                    sb.Append(FIELD_SEPARATOR);
                    sb.Append(FIELD_SEPARATOR);
                    Hz = Maths.GradsToRadians(Hz);
                    Vz = Maths.GradsToRadians(Vz);
                    // Angles in 7 records use five decimals, unlike the ten decimals of the
                    // backsight 4 record.
                    sb.Append(Maths.RadiansToDegrees(Hz).ToString("F5", Common.nfs.nfi).PadLeft(10, ' ') + FIELD_SEPARATOR);
                    sb.Append(Maths.RadiansToDegrees(Vz).ToString("F5", Common.nfs.nfi).PadLeft(10, ' ') + FIELD_SEPARATOR);
                    sb.Append(tps_dist.Value.ToString("F3", Common.nfs.nfi).PadLeft(10, ' '));
                    sw.Write(sb.ToString() + Common.CR);

                // Same target-type test as in the backsight branch. A match appends the same kind
                // of 73 record and stores the type in sCurrTargetType.
                bool isCust = (sTargetType.IndexOf("Custom") >= 0) ||
                                          (sTargetType.IndexOf("Mini") >= 0) ||
                                          (sTargetType.IndexOf("360") >= 0) ||
                                          (sTargetType.IndexOf("Circular") >= 0);

                    if (isCust)
                    {
                        sb.Length = 0;
                        sb.Append("73" + FIELD_SEPARATOR);
                        sb.Append(FIELD_SEPARATOR);
                        sb.Append("Prism Constant" + FIELD_SEPARATOR);
                        sb.Append(blLocalPlanningFactor.ToString("F3", Common.nfs.nfi));
                        sw.Write(sb.ToString() + Common.CR);

                        sCurrTargetType = sTargetType;
                    }
                }
            }

        }



    }
}
