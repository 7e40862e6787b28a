/*
 * Imports a circle from text lines by resolving three named survey points and fitting a circle
 * through them, and writes a text report of project settings. For the import, each qualifying line
 * is split into a fixed-width code and a value. The code picks either the layer or one of three
 * defining points. A circle is stored only when all three points resolve and the fit succeeds. For
 * the report, WriteReport opens the shared writer field, and WriteHeader, WriteSettings and the
 * later section writers all append to it in a fixed order, so they depend on that field being
 * open.
 */
namespace Surveying {
    using System;
    using System.IO;
    using Android.App;
    using MIRITIA.Core;

    internal partial class SurveyExporter {
        /// <summary>
        /// Fields of the circle are filled as matching lines appear. A point name that
        /// FindPointByName cannot resolve leaves that point reference null, so no circle is saved
        /// at the end.
        /// </summary>
        private void ImportCirclePoints(string[] lines) {
            string code, value;
            CircleEntity circle = new CircleEntity();
            XPAD.Survey.TTopoPoint first = null;
            XPAD.Survey.TTopoPoint second = null;
            XPAD.Survey.TTopoPoint third = null;
            circle.SecondaryFlags = project.Survey.RecordId;
            int index;
            double radius;
            XYZPoint center;
            // The start index and step both come from ResourceIds, so lines before the start index
            // are never examined.
            for (index = ResourceIds.GetInt(162779); index < lines.Length; index += ResourceIds.GetInt(162831)) {
                // Lines at or below this length are skipped without touching the circle. Every
                // other line is cut into a code taken from a fixed position and a value made of
                // the rest of the line.
                if (lines[index].Length > ResourceIds.GetInt(162783)) {
                    code = lines[index].Substring(
                        ResourceIds.GetInt(162787),
                        ResourceIds.GetInt(162791));
                    value = lines[index].Substring(ResourceIds.GetInt(162795));
                    if(code != null) {
                        if(code == StringTable.GetString2(29902)) {
                            circle.LayerIndex = project.Layers.IndexOfName(value);
                            // A layer name that IndexOfName cannot resolve falls back to a fixed
                            // layer index, so the circle always gets a layer.
                            if(circle.LayerIndex < ResourceIds.GetInt(162799))
                                circle.LayerIndex = ResourceIds.GetInt(162803);
                        } else if(code == StringTable.GetString2(30807)) {
                            // If a code repeats, the later lookup replaces the earlier point
                            // reference. The earlier Point1Id is overwritten only when the new
                            // lookup finds a point.
                            project.Survey.FindPointByName(
                                value, ResourceIds.GetInt(162807) != 0, ResourceIds.GetInt(162811) != 0, out first);
                            if(first != null) circle.Point1Id = first.Id;
                        } else if(code == StringTable.GetString2(30812)) {
                            project.Survey.FindPointByName(
                                value, ResourceIds.GetInt(162815) != 0, ResourceIds.GetInt(162819) != 0, out second);
                            if(second != null) circle.Point2Id = second.Id;
                        } else if(code == StringTable.GetString2(30817)) {
                            project.Survey.FindPointByName(
                                value, ResourceIds.GetInt(162823) != 0, ResourceIds.GetInt(162827) != 0, out third);
                            if(third != null) circle.Point3Id = third.Id;
                        }
                    }
                }
            }

            // Points2Circle fills only X and Y, so Z keeps the default given here.
            center = default(XYZPoint);
            // Only the plan coordinates X and Y of the three points are used, and heights play no
            // part. If any point is missing or Points2Circle returns false, nothing is saved or
            // drawn.
            if(first != null && second != null && third != null &&
               Maths.Points2Circle(first.PointPosition.X, first.PointPosition.Y, second.PointPosition.X,
                   second.PointPosition.Y, third.PointPosition.X, third.PointPosition.Y, out center.X, out center.Y,
                   out radius)) {
                circle.Center = center;
                circle.Radius = radius;
                // The circle is saved to the project database first and is then added to the
                // survey's drawing data so it shows in the drawing.
                circle.Save(project.Database);
                project.Survey.SurveyDrawingData
                    .Add((CadEntity)circle);
            }
        }

        /// <summary>
        /// Sections are written in this fixed order. An exception in any of them skips the
        /// remaining sections, leaves whatever was already written in the file, and shows a message
        /// with the exception text. The finally block closes the writer whether or not writing
        /// succeeded.
        /// </summary>
        public void WriteReport(string fileName) {
            try {
                this.writer = new StreamWriter(fileName);
                this.WriteHeader();
                this.WriteSettings();
                this.WriteLocalizationSettings();
                this.WriteDatumPoints();
                this.WriteTopoPoints();
                this.WriteFieldbook();
                this.WriteDrawingEntities();
            } catch(Exception ex) {
                MIRITIA.Messages.MessageError(Application.Context,
                    StringTable.GetString2(30822) +
                    Common.CRCR + ex.Message);
            } finally {
                if(this.writer != null) this.writer.Close();
            }
        }

        /// <summary>
        /// Builds the whole header in one StringBuilder and writes it in a single call.
        /// DateTime.Now is read separately for the date and for the time, so the two values come
        /// from two reads of the clock.
        /// </summary>
        private void WriteHeader() {
            var text = new System.Text.StringBuilder();
            text.Append(StringTable.GetString2(13425));
            text.Append(StringTable.GetString2(30871));
            // The numeric value is formatted with a format string from StringTable and with
            // Common.nfs.nfi as the number format.
            text.Append(ResourceIds.GetSingle(162835)
                     .ToString(
                         StringTable.GetString2(10957),
                         Common.nfs.nfi));
            text.Append(StringTable.GetString2(30878));
            text.Append(FormatDate(
                         System.DateTime.Now));
            text.Append(StringTable.GetString2(30885));
            text.Append(FormatTime(
                         System.DateTime.Now));
            text.Append(StringTable.GetString2(30892));
            text.Append(Path.GetFileName(
                         this.project.FileName));
            text.Append(StringTable.GetString2(30899));
            // Description and notes pass through NormalizeNewlines before they go into the header.
            text.Append(NormalizeNewlines(
                this.project.VolumeStore
                    .Description));
            text.Append(StringTable.GetString2(30906));
            text.Append(NormalizeNewlines(
                this.project.VolumeStore
                    .Notes));
            // Write adds no line end of its own, so the block ends only with Common.CR appended to
            // the builder's text.
            this.writer.Write(text + Common.CR);
        }

        /// <summary>
        /// Writes four blocks: unit labels, precision digit counts, coordinate names with axis
        /// order, and a final line that ends with the app version. One StringBuilder is reused, and
        /// it is truncated after each block is written.
        /// </summary>
        private void WriteSettings() {
            string part;
            var builder = new System.Text.StringBuilder();
            builder.Append(StringTable.GetString2(29543));
            builder.Append(StringTable.GetString2(30913));
            // Angle units other than the three compared values all fall through to the final
            // default label.
            if((int)this.project.LineStore.DistanceUnits2
                   .AngleUnit
               == ResourceIds.GetInt(162839))
                builder.Append(StringTable.GetString2(29811));
            else if((int)this.project.LineStore.DistanceUnits2
                        .AngleUnit
                    == ResourceIds.GetInt(162843))
                builder.Append(StringTable.GetString2(29820));
            else if((int)this.project.LineStore.DistanceUnits2
                        .AngleUnit
                    == ResourceIds.GetInt(162847))
                builder.Append(StringTable.GetString2(29827));
            else builder.Append(StringTable.GetString2(29804));
            builder.Append(StringTable.GetString2(30920));
            builder.Append(StringTable.GetString2(29834));
            builder.Append(StringTable.GetString2(30927));
            // The slope type is compared with a ResourceIds value cast to SlopeType, and any other
            // slope type gets the second label.
            if(this.project.LineStore.DistanceUnits2
                   .SlopeType == (SlopeType)ResourceIds.GetInt(160351))
                builder.Append(StringTable.GetString2(13888));
            else builder.Append(StringTable.GetString2(29897));
            builder.Append(StringTable.GetString2(30934));
            // Unlike the first angle test, this one has only two outcomes: one matching angle
            // unit, or the alternative label for every other unit.
            if((int)this.project.LineStore.DistanceUnits2
                   .AngleUnit
               == ResourceIds.GetInt(162851))
                builder.Append(StringTable.GetString2(29811));
            else builder.Append(StringTable.GetString2(29820));
            this.writer.Write(builder + Common.CR);
            // Setting Length to a ResourceIds value truncates the builder before the next block is
            // built.
            builder.Length = ResourceIds.GetInt(162855);
            builder.Append(StringTable.GetString2(29550));
            part = StringTable.GetString2(30913);
            builder.Append(part);
            // The seven precision values from Precision are appended in a fixed order, each after
            // its own label string.
            builder.Append(this.project.LineStore.Precision
                     .DistanceDigits);
            builder.Append(StringTable.GetString2(30941));
            builder.Append(this.project.LineStore.Precision
                     .CoordinateDigits);
            builder.Append(StringTable.GetString2(30948));
            builder.Append(this.project.LineStore.Precision
                     .HeightDigits);
            builder.Append(StringTable.GetString2(30920));
            builder.Append(this.project.LineStore.Precision
                     .AngleDigits);
            builder.Append(StringTable.GetString2(30955));
            builder.Append(this.project.LineStore.Precision
                     .AreaDigits);
            builder.Append(StringTable.GetString2(30927));
            builder.Append(this.project.LineStore.Precision
                     .VolumeDigits);
            builder.Append(StringTable.GetString2(30934));
            builder.Append(this.project.LineStore.Precision
                     .SlopeDigits);
            this.writer.Write(builder + Common.CR);
            builder.Length = ResourceIds.GetInt(162859);
            part = StringTable.GetString2(29557);
            builder.Append(part);
            builder.Append(StringTable.GetString2(30962));
            builder.Append(this.project.LineStore.CoordinateOptions
                     .NorthName);
            part = StringTable.GetString2(30969);
            builder.Append(part);
            builder.Append(this.project.LineStore.CoordinateOptions.EastName);
            builder.Append(StringTable.GetString2(30948));
            builder.Append(this.project.LineStore.CoordinateOptions.ElevName);
            builder.Append(StringTable.GetString2(30976));
            // CoordOrderXY chooses between exactly two order labels.
            if(this.project.LineStore.CoordinateOptions
               .CoordOrderXY) builder.Append(StringTable.GetString2(29927));
            else builder.Append(StringTable.GetString2(30983));
            this.writer.Write(builder + Common.CR);
            builder.Length = ResourceIds.GetInt(162863);
            builder.Append(StringTable.GetString2(30988));
            builder.Append(StringTable.GetString2(30995));
            builder.Append(StringTable.GetString2(31002));
            builder.Append(StringTable.GetString2(31017));
            // The final block ends with the app version taken from MainActivity.APP_VERSION.
            builder.Append(XPAD.MainActivity.APP_VERSION);
            this.writer.Write(builder + Common.CR);
        }
    }
}
