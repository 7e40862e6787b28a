using System.Linq;
using System.Text;
using XPAD;
using XPAD.Survey;

namespace Surveying
{
    using static MIRITIA.Core.Common;

    /// <summary>
    /// classe per la template di scrittura del formato XPAD Standard e xpd per salvare i dati su PROJECT
    /// </summary>
    partial class SurveyExporter
    {
        /// <summary>
        /// Per la scrittura dei punti topografici
        /// </summary>
        private void WriteTopoPoints()
        {
            // Dal fondo per essere piu veloci
            // 06082013 - il !pt.Deleted era all'interno ma veniva processato solo il primo della lista,
            //            quando ho fatto il restyling e ho rimesso le parentesi graffe l'errore e' emerso!
            //
            for (int i = project.Survey.TopoPoints.Count - 1; i >= 0; i--)
            {
                TTopoPoint pt = (TTopoPoint)project.Survey.TopoPoints[i];

                if (!pt.Deleted)
                {
                    WritePoint(pt);
                }
            }
        }

        /// <summary>
        /// Per la scrittura dei punti topografici
        /// </summary>
        private void WriteDatumPoints()
        {
            // Dal fondo per essere piu veloci
            // 06082013 - vedi 'Per scrittura Punti topografici'
            //
            for (int i = project.Survey.DatumPoints.Count - 1; i >= 0; i--)
            {
                TTopoPoint pt = (TTopoPoint)project.Survey.DatumPoints[i];
                if (!pt.Deleted)
                {
                    WritePoint(pt);
                }
            }
        }

        /// <summary>
        /// Per la scrittura dei punti del modello generico - stile XPAD
        /// 
        /// </summary>
        /// <param name="pt"></param>
        private void WritePoint(TTopoPoint pt)
        {
            StringBuilder sb = new StringBuilder();

            // Each point is one line: name, code, grid Y,X,Z, then '#', GPS lat;lon!height then
            // '}', then '@' type, ':' description, '$' date, '[' time. A reader splits on these
            // markers, so they are written even when the data is absent.
            sb.Append("&");
            sb.Append(TDataChuncks.TXPADD_POINT);
            
            sb.Append(pt.PointName);
            
            sb.Append(",");
            // Code, description and note text go through NormalizeNewlines, so that embedded line
            // breaks cannot split one record across lines.
            sb.Append(NormalizeNewlines(pt.PointCode));
            
            sb.Append(",");

            if (pt.XYZData == true)
            {
                // Y is written before X. A reader that expects X first would swap the axes.
                sb.Append(pt.PointPosition.Y.ToString(Constants.DataSchema_DecimalDigit,nfs.nfi));
                sb.Append(",");
                sb.Append(pt.PointPosition.X.ToString(Constants.DataSchema_DecimalDigit, nfs.nfi));
                sb.Append(",");
                // When Z has no value the field is left empty rather than written as zero, so a
                // missing elevation stays distinguishable from an elevation of 0.
                if (pt.PointPosition.Z.IsValue)
                {
                    sb.Append(pt.PointPosition.Z.Value.ToString(Constants.DataSchema_DecimalDigit, nfs.nfi));
                }
                sb.Append("#");
            }
            else
            {
                // With no grid data the two commas still keep Y, X and Z as three empty fields, so
                // the GPS section that follows stays in the same place.
                sb.Append(",");
                sb.Append(",");
                sb.Append("#");
            }

            if (pt.GPSData == true)
            {
                sb.Append(pt.PointGPSPosition.Latitude.ToString(Constants.DataSchema_LatLon_0,nfs.nfi));
                sb.Append(";");
                sb.Append(pt.PointGPSPosition.Longitude.ToString(Constants.DataSchema_LatLon_0, nfs.nfi));
                sb.Append("!");
                sb.Append(pt.PointGPSPosition.Height.ToString(Constants.DataSchema_DecimalDigit, nfs.nfi));
                sb.Append("}");
            }
            else
            {
                // The ';' and '!' separators are kept with no GPS data, so the type marker after
                // '}' is still found.
                sb.Append(";");
                sb.Append("!");
                sb.Append("}");
            }

            switch (pt.PointType)
            {
                case TPointType.TPointTopo: sb.Append("@_topo"); break;
                case TPointType.TPointBase: sb.Append("@_base"); break;
                case TPointType.TPointLayout: sb.Append("@_layout"); break;
                case TPointType.TPointCheck: sb.Append("@_check"); break;
                case TPointType.TPointMap: sb.Append("@_map"); break;
                case TPointType.TPointDatumEH: sb.Append("@_ehpoint"); break;
                case TPointType.TPointDatumTopoArc: sb.Append("@_arcpoint"); break;
                case TPointType.TPointDatumGrid: sb.Append("@_gridpoint"); break;
                case TPointType.TPointDatumCave: sb.Append("@_caveclose"); break;
                case TPointType.TPointDatumPrj:
                case TPointType.TPointDatumGen:
                // Project and generic datum points, and any type not listed here, are all written
                // as "@_point", so a reader cannot tell them apart.
                default: sb.Append("@_point"); break;
            }

            sb.Append(":");
            sb.Append(NormalizeNewlines(pt.PointDesc));
            sb.Append("$");

            sb.Append(FormatDate(pt.PointDateTime));
            sb.Append("[");
            sb.Append(FormatTime(pt.PointDateTime));

            writer.Write(sb.ToString() + CR);

            // Solo se esiste GISDATA
            if (pt.GISData.Length > 0)
            {
                writer.Write(project.LibraryGIS.Attributes_RAWOut(pt.GISData) + CR);
            }

        }

        /// <summary>
        /// Per la scrittura delle misure
        /// </summary>
        private void WriteFieldbook()
        {
            // Dal fondo per essere piu veloci
            //
            for (int i = project.Survey.Fieldbook.Count - 1; i >= 0; i--)
            {
                CadEntity rec = project.Survey.Fieldbook[i];

                if (rec.EntityType() == TFieldbookType.TFieldbookNote)
                {
                    // Casting the item again gives the same object as rec, and the type check
                    // above guarantees that the cast succeeds.
                    FieldbookNote FN = (FieldbookNote)project.Survey.Fieldbook[i];
                    WriteFieldbookNote(FN);
                }
                else if (rec.EntityType() == TFieldbookType.TFieldbookMeasureGPS)
                {
                    FieldbookMeasureGPS FMGPS = (FieldbookMeasureGPS)project.Survey.Fieldbook[i];
                    WriteGpsPoint(FMGPS);
                }
                else if (rec.EntityType() == TFieldbookType.TFieldbookMeasureGPSDistDist)
                {
                    FieldbookMeasureGPSDistDist FMGPSDD = (FieldbookMeasureGPSDistDist)project.Survey.Fieldbook[i];
                    WriteGpsDistanceRecord(FMGPSDD);
                }
                else if (rec.EntityType() == TFieldbookType.TFieldbookMeasureGPSAlignOffset)
                {
                    FieldbookMeasureGPSAlignOffset FMGPSAO = (FieldbookMeasureGPSAlignOffset)project.Survey.Fieldbook[i];
                    WriteGpsAlignOffsetRecord(FMGPSAO);
                }
                else if (rec.EntityType() == TFieldbookType.TFieldbookMeasureTPS)
                {
                    FieldbookMeasureTPS FMTPS = (FieldbookMeasureTPS)project.Survey.Fieldbook[i];
                    WriteMeasure(FMTPS);
                }
                else if (rec.EntityType() == TFieldbookType.TFieldbookTPSSetup)
                {
                    FieldbookTPSSetup FMTPSSetup = (FieldbookTPSSetup)project.Survey.Fieldbook[i];
                    WriteSetup(FMTPSSetup);
                }

            }
        }

        /// <summary>
        /// Per la scrittura della nota sul campo
        /// </summary>
        /// <param name="note"></param>
        private void WriteFieldbookNote(FieldbookNote note)
        {
            // Solo se non e' cancellata
            //
            if (note.Deleted == false)
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(TDataChuncks.TXPADD_NOTE);
                
                sb.Append("$");
                sb.Append(FormatDate(note.RecordDateTime));
                sb.Append("[");
                sb.Append(FormatTime(note.RecordDateTime));

                sb.Append(",");
                sb.Append(NormalizeNewlines(note.Code));

                if (note.NoteType == TNoteStyle.TNoteCaveAlarm)
                {
                    // Only cave alarm notes get this '#' field, written between the code and the
                    // '@' that starts the note text.
                    sb.Append("#");
                    sb.Append("682603583961");  // Note di tipo Alarm; attenzione: bisogna scrivere chuck della licenza in esadecimale!
                }

                sb.Append("@");

                sb.Append(NormalizeNewlines(note.Note));

                writer.Write(sb.ToString() + CR);

                // Borehole and rename-station notes are written a second time on a '§' line with
                // the note text, also passed through NormalizeNewlines so it stays on one line.
                if ((note.NoteType == TNoteStyle.TNoteCaveGPSBoreHole || note.NoteType == TNoteStyle.TNoteCaveRenameStation))
                {
                    // Clearing the builder reuses it for the second line, so none of the first
                    // record is repeated.
                    sb.Length = 0;
                    sb.Append("§");
                    sb.Append(NormalizeNewlines(note.Note));

                    writer.Write(sb.ToString() + CR);
                }
            }
        }
    }
}
