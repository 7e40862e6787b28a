/*
 * Turns survey fieldbook records and drawing entities into text lines written to the exporter's
 * shared writer, with each line followed by the common CR value. Every line is built in a
 * StringBuilder from labels and separators fetched from StringTable, mixed with record fields.
 * Numbers are formatted with a format string from the same table and the shared number format
 * info. The two record writers write nothing for deleted records. WriteDrawingEntities walks the
 * survey's drawing list, picks a line layout by entity type and curve type, and resolves stored
 * point IDs to survey point names; FormatDate supplies the date field of both record writers.
 */
using System.Text;
using XPAD;

namespace Surveying {

internal partial class SurveyExporter
{
	// Exporta os pontos medidos em formato texto (txt)
	private void WriteGpsDistanceRecord(FieldbookMeasureGPSDistDist data)
	{
		var c = new StringBuilder();
		// The line carries date, time, point name and code, then, for each of the two reference
		// points, its name, horizontal distance and an optional vertical distance. A vertical
		// distance without a value still writes its label followed by an empty field, so later
		// fields keep their positions.
		if (!data.Deleted)
		{
			c = new StringBuilder();
			var dD = data.RecordDateTime;
			double d4 = default(double);
			double d5 = default(double);
			double d6 = default(double);
			double d7 = default(double);
			c.Append(StringTable.GetString2(29655));
			c.Append(StringTable.GetString2(30878));
			c.Append(FormatDate(dD));
			c.Append(StringTable.GetString2(30885));
			c.Append(FormatTime(data.RecordDateTime));
			c.Append(StringTable.GetString2(31304));
			c.Append(data.PointName);
			c.Append(StringTable.GetString2(30941));
			c.Append(NormalizeNewlines(data.PointCode));
			c.Append(StringTable.GetString2(32325));
			c.Append(data.Point1Name);
			c.Append(StringTable.GetString2(32332));
			c.Append(data.HorizDistanceFrom1.ToString(StringTable.GetString2(9388), MIRITIA.Core.Common.nfs.nfi));
			c.Append(StringTable.GetString2(31374));
			if (data.VertDistanceFrom1.IsValue) {
				c.Append(data.VertDistanceFrom1.Value.ToString(StringTable.GetString2(9388), MIRITIA.Core.Common.nfs.nfi));
			}
			c.Append(StringTable.GetString2(32339));
			c.Append(data.Point2Name);
			c.Append(StringTable.GetString2(32346));
			c.Append(data.HorizDistanceFrom2.ToString(StringTable.GetString2(9388), MIRITIA.Core.Common.nfs.nfi));
			c.Append(StringTable.GetString2(31395));
			if (data.VertDistanceFrom2.IsValue) {
				c.Append(data.VertDistanceFrom2.Value.ToString(StringTable.GetString2(9388), MIRITIA.Core.Common.nfs.nfi));
			}
			// XY2DistSq receives both reference point positions and the measured point position
			// and fills four outputs. Only the fourth, d7, is compared against a threshold from
			// ResourceIds, and that comparison picks which of two fixed strings follows the label
			// appended next.
			MIRITIA.Core.Maths.XY2DistSq(data.Point1Pos.X, data.Point1Pos.Y, data.Point2Pos.X, data.Point2Pos.Y, data.PointPos.X, data.PointPos.Y, out d4, out d5, out d6, out d7);
			c.Append(StringTable.GetString2(32074));
			if (d7 > ResourceIds.GetDouble(163435)) {
				c.Append(StringTable.GetString2(2815));
			} else {
				c.Append(StringTable.GetString2(2797));
			}
			c.Append(StringTable.GetString2(30906));
			c.Append(NormalizeNewlines(data.PointDesc));
			writer.Write(c.ToString() + MIRITIA.Core.Common.CR);
		}
	}

	// Exporta os offsets dos pontos de alinhamento em formato texto (txt)
	private void WriteGpsAlignOffsetRecord(FieldbookMeasureGPSAlignOffset data)
	{
		// Uses the same date, time, name and code layout as the distance record, then the two
		// reference point names. ReferencePointFirst is rendered as one of the same two fixed
		// strings, followed by the distance, the horizontal offset and an optional vertical offset
		// whose label is written even when it has no value.
		if (!data.Deleted)
		{
			var c = new StringBuilder();
			var dD = data.RecordDateTime;
			c.Append(StringTable.GetString2(29662));
			c.Append(StringTable.GetString2(30878));
			c.Append(FormatDate(dD));
			c.Append(StringTable.GetString2(30885));
			c.Append(FormatTime(data.RecordDateTime));
			c.Append(StringTable.GetString2(31304));
			c.Append(data.PointName);
			c.Append(StringTable.GetString2(30941));
			c.Append(NormalizeNewlines(data.PointCode));
			c.Append(StringTable.GetString2(32325));
			c.Append(data.Point1Name);
			c.Append(StringTable.GetString2(32339));
			c.Append(data.Point2Name);
			c.Append(StringTable.GetString2(32353));
			if (data.ReferencePointFirst) {
				c.Append(StringTable.GetString2(2815));
			} else {
				c.Append(StringTable.GetString2(2797));
			}
			c.Append(StringTable.GetString2(30920));
			c.Append(data.Distance.ToString(StringTable.GetString2(9388), MIRITIA.Core.Common.nfs.nfi));
			c.Append(StringTable.GetString2(32360));
			c.Append(data.HorizOffset.ToString(StringTable.GetString2(9388), MIRITIA.Core.Common.nfs.nfi));
			c.Append(StringTable.GetString2(32227));
			if (data.VertOffset.IsValue) {
				c.Append(data.VertOffset.Value.ToString(StringTable.GetString2(9388), MIRITIA.Core.Common.nfs.nfi));
			}
			c.Append(StringTable.GetString2(30906));
			c.Append(NormalizeNewlines(data.PointDesc));
			writer.Write(c.ToString() + MIRITIA.Core.Common.CR);
		}
	}

	// Exporta os dados do levantamento das linhas
	private void WriteDrawingEntities()
	{
		CadEntity e;
		CircleEntity circle;
		PolylineEntity polyline;
		PointRecord vertex1, vertex2, vertex3;
		PageEntry page;
		XPAD.Survey.TTopoPoint point1, point2, point3;
		// One builder is reused for every entity and has its length reset at the start of each
		// pass instead of being reallocated.
		var b = new StringBuilder();
		var LIX = ResourceIds.GetInt(163443);
		// The index starts and steps by values from ResourceIds and walks SurveyDrawingData in
		// list order; Count is re-read on every pass.
		while (LIX < project.Survey.SurveyDrawingData.Count) {
			e = project.Survey.SurveyDrawingData[LIX];
			// A layer index below the threshold falls back to a fixed page from the table, so
			// project.Pages is not indexed with it. Only the circle lines write page.Name.
			if (e.LayerIndex >= ResourceIds.GetInt(163447)) {
				page = project.Pages[e.LayerIndex];
			} else {
				page = project.Pages[ResourceIds.GetInt(163451)];
			}
			b.Length = ResourceIds.GetInt(163455);
			// Circles have two forms: centre plus radius point IDs, tested first, and three point
			// IDs. A circle that fails both sets of ID checks, or whose points are not all found,
			// writes no line.
			if (e.EntityType() == ResourceIds.GetInt(163459)) {
				circle = (CircleEntity)e;
				if (circle.CenterPointId > ResourceIds.GetInt(163463) && circle.RadiusPointId > ResourceIds.GetInt(163467)) {
					// The result of FindPointByID is compared against a threshold, and point names
					// are written only when both lookups pass, so a missing point silently drops
					// the whole circle.
					if (project.Survey.FindPointByID(circle.CenterPointId, out point1) >= ResourceIds.GetInt(163471)) {
						if (project.Survey.FindPointByID(circle.RadiusPointId, out point2) >= ResourceIds.GetInt(163475)) {
							b.Append(StringTable.GetString2(29704));
							b.Append(StringTable.GetString2(30941));
							b.Append(page.Name);
							b.Append(StringTable.GetString2(32367));
							b.Append(point1.PointName);
							b.Append(StringTable.GetString2(32374));
							b.Append(point2.PointName);
							writer.Write(b.ToString() + MIRITIA.Core.Common.CR);
						}
					}
				} else if (circle.Point1Id > ResourceIds.GetInt(163479) && circle.Point2Id > ResourceIds.GetInt(163483) && circle.Point3Id > ResourceIds.GetInt(163487) && project.Survey.FindPointByID(circle.Point1Id, out point1) >= ResourceIds.GetInt(163491)) {
					// The first lookup of the three-point form sits in the else-if condition.
					// Because of short-circuit evaluation, each later lookup runs only after the
					// earlier ones pass.
					if (project.Survey.FindPointByID(circle.Point2Id, out point2) >= ResourceIds.GetInt(163495) && project.Survey.FindPointByID(circle.Point3Id, out point3) >= ResourceIds.GetInt(163499)) {
						b.Append(StringTable.GetString2(29711));
						b.Append(StringTable.GetString2(30941));
						b.Append(page.Name);
						b.Append(StringTable.GetString2(32367));
						b.Append(point1.PointName);
						b.Append(StringTable.GetString2(32374));
						b.Append(point2.PointName);
						b.Append(StringTable.GetString2(32381));
						b.Append(point3.PointName);
						writer.Write(b.ToString() + MIRITIA.Core.Common.CR);
					}
				}
			} else if (e.EntityType() == ResourceIds.GetInt(163503)) {
				// CurveType splits polylines into two two-vertex kinds, two three-vertex kinds and
				// a generic case. Each special kind needs an exact vertex count and writes nothing
				// otherwise.
				polyline = (PolylineEntity)e;
				if ((int)polyline.CurveType == ResourceIds.GetInt(163507) || (int)polyline.CurveType == ResourceIds.GetInt(163511)) {
					if (polyline.Vertices.Count == ResourceIds.GetInt(163515)) {
						vertex1 = polyline.Vertices[ResourceIds.GetInt(163519)];
						vertex2 = polyline.Vertices[ResourceIds.GetInt(163523)];
						// A vertex's Code is used as the survey point ID, and it must exceed a
						// threshold before it is looked up.
						if (vertex1.Code > ResourceIds.GetInt(163527) && vertex2.Code > ResourceIds.GetInt(163531)) {
							if (project.Survey.FindPointByID(vertex1.Code, out point1) >= ResourceIds.GetInt(163535) && project.Survey.FindPointByID(vertex2.Code, out point2) >= ResourceIds.GetInt(163539)) {
								// Both two-vertex kinds share one layout, and only the leading
								// header string differs by curve type.
								if ((int)polyline.CurveType == ResourceIds.GetInt(163543)) {
									b.Append(StringTable.GetString2(29676));
								} else {
									b.Append(StringTable.GetString2(29683));
								}
								b.Append(StringTable.GetString2(30941));
								// Polyline lines carry the entity's own Label where circle lines
								// carry the page name.
								b.Append(polyline.Label);
								b.Append(StringTable.GetString2(32367));
								b.Append(point1.PointName);
								b.Append(StringTable.GetString2(32374));
								b.Append(point2.PointName);
								writer.Write(b.ToString() + MIRITIA.Core.Common.CR);
							}
						}
					}
				} else if ((int)polyline.CurveType == ResourceIds.GetInt(163547) || (int)polyline.CurveType == ResourceIds.GetInt(163551)) {
					// This branch looks up the page again by the polyline's own layer index when it
					// is not below the minimum, otherwise keeping the fallback page chosen above;
					// page is not used afterwards in this branch.
					if (polyline.LayerIndex >= ResourceIds.GetInt(163447)) {
						page = project.Pages[polyline.LayerIndex];
					}
					// The three-vertex kinds follow the same pattern as the two-vertex kinds. All
					// three vertex codes must pass and all three points must be found before
					// anything is appended.
					if (polyline.Vertices.Count == ResourceIds.GetInt(163555)) {
						vertex1 = polyline.Vertices[ResourceIds.GetInt(163559)];
						vertex2 = polyline.Vertices[ResourceIds.GetInt(163563)];
						vertex3 = polyline.Vertices[ResourceIds.GetInt(163567)];
						if (vertex1.Code > ResourceIds.GetInt(163571) && vertex2.Code > ResourceIds.GetInt(163575) && vertex3.Code > ResourceIds.GetInt(163579)) {
							if (project.Survey.FindPointByID(vertex1.Code, out point1) >= ResourceIds.GetInt(163583)) {
								if (project.Survey.FindPointByID(vertex2.Code, out point2) >= ResourceIds.GetInt(163587) && project.Survey.FindPointByID(vertex3.Code, out point3) >= ResourceIds.GetInt(163591)) {
									if ((int)polyline.CurveType == ResourceIds.GetInt(163595)) {
										b.Append(StringTable.GetString2(29690));
									} else {
										b.Append(StringTable.GetString2(29697));
									}
									b.Append(StringTable.GetString2(30941));
									b.Append(polyline.Label);
									b.Append(StringTable.GetString2(32367));
									b.Append(point1.PointName);
									b.Append(StringTable.GetString2(32374));
									b.Append(point2.PointName);
									b.Append(StringTable.GetString2(32381));
									b.Append(point3.PointName);
									writer.Write(b.ToString() + MIRITIA.Core.Common.CR);
								}
							}
						}
					}
				} else {
					// In the generic case the line holds the label, a closed flag that uses the
					// same two fixed strings as the record writers, the vertex count, and then a
					// group of fields for each vertex.
					b.Append(StringTable.GetString2(29669));
					b.Append(StringTable.GetString2(30941));
					b.Append(polyline.Label);
					b.Append(StringTable.GetString2(32388));
					if (polyline.IsClosed) {
						b.Append(StringTable.GetString2(2815));
					} else {
						b.Append(StringTable.GetString2(2797));
					}
					b.Append(StringTable.GetString2(32395));
					// The count covers all vertices, including those whose point lookup fails
					// below, and each of those still writes its separators.
					b.Append(polyline.Vertices.Count.ToString());
					var i = ResourceIds.GetInt(163599);
					while (i < polyline.Vertices.Count) {
						vertex1 = polyline.Vertices[i];
						// A vertex with a valid, found point writes separator, name, separator and
						// distance. Any other vertex writes just two separators, so every vertex
						// contributes the same number of separators and the groups stay aligned
						// with the count.
						if (vertex1.Code > ResourceIds.GetInt(163603) && project.Survey.FindPointByID(vertex1.Code, out point1) >= ResourceIds.GetInt(163607)) {
							b.Append(StringTable.GetString2(2246));
							b.Append(point1.PointName);
							b.Append(StringTable.GetString2(2246));
							// An exact equality test against a double from the table replaces the
							// number with a fixed string. Other distances use a different format
							// string from the one the record writers use.
							if (vertex1.Distance == ResourceIds.GetDouble(163611)) {
								b.Append(StringTable.GetString2(467));
							} else {
								b.Append(vertex1.Distance.ToString(StringTable.GetString2(15477), MIRITIA.Core.Common.nfs.nfi));
							}
						} else {
							b.Append(StringTable.GetString2(2246));
							b.Append(StringTable.GetString2(2246));
						}
						i += ResourceIds.GetInt(163619);
					}
					writer.Write(b.ToString() + MIRITIA.Core.Common.CR);
				}
			}
			// Entities of any other type fall through to this step and produce no line.
			LIX += ResourceIds.GetInt(163623);
		}
	}

	// Retorna a string correspondente a uma data.
	private string FormatDate(System.DateTime date)
	{
		// Writes year, separator, month, separator, day. Month and day are left-padded with '0' to
		// two digits, so month 3 becomes "03", while the year is written unpadded. There is no
		// time part here, because the record writers append FormatTime separately.
		var c = new StringBuilder();
		c.Append(date.Year.ToString());
		c.Append(StringTable.GetString2(2689));
		c.Append(date.Month.ToString().PadLeft(2, '0'));
		c.Append(StringTable.GetString2(2689));
		c.Append(date.Day.ToString().PadLeft(2, '0'));
		return c.ToString();
	}
}
}
