/*
 * Helpers that a command parser uses while reading a text file of group codes and values into a
 * survey document. ReadNextLine moves through the shared reader one code/value pair at a time and
 * reports progress. The name and code helpers turn the values read into page, line type and colour
 * indexes. AddTopoPoint and AddSurfaceTriangles then build survey points and surface triangles,
 * save them to the document database and attach them to the document. Shared flags such as
 * importBlocks, deferPoints and completed decide whether anything is stored, deferred or named
 * from the current layer.
 */
using System;
using System.IO;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Dialogs;

using XPAD.Survey;
using XPAD.Surfaces;

namespace Surveying
{
	public partial class CommandParser
	{
	    #region Private Methods

	    /// <summary>
	    /// Cuts the text into fields ending at ')'. It first strips keyword sections and line
	    /// breaks. For example, "a)b)c" gives the two fields "a" and "b", and the text after the
	    /// last ')' is dropped.
	    /// </summary>
	    private string[] SplitFields(string text)
	    {
	        char closing = ')';
	        string keyword;
	        int p, pSuivante;
	        // Only keywords 0 to 2 are visited. Each occurrence is cut from the keyword up to and
	        // including the next match of the looked-up string; the search is case-insensitive.
	        for (int i = 0; i < 3; i++)
	        {
	            switch (i)
	            {
	                case 0:
	                    keyword = "LTYPE";
	                    break;

	                case 1:
	                    keyword = "DIMSTYLE";
	                    break;

	                case 2:
	                    keyword = "SHAPE";
	                    break;

	                default:
	                    keyword = "ELEVATION";
	                    break;
	            }
					
	            p = text.ToUpper().IndexOf(keyword);
	            while (p >= 0)
	            {
	                pSuivante = text.IndexOf(StringTable.GetString2(5679), p);
	                // Stops when no later terminator exists, so an unterminated keyword stays in
	                // the text.
	                if (pSuivante <= p) break;
	                if (p > 0)
	                {
	                    text = text.Substring(0, p) + text.Substring(pSuivante + 1);
	                }
	                else
	                {
	                    text = text.Substring(pSuivante + 1);
	                }
	                p = text.ToUpper().IndexOf(keyword);
	            }
	        }

	        text = text.Replace("\"\"", "<<spe1>>");
	        p = text.IndexOf("<<spe1>>");

	        // Keeps only the text after the last doubled double quote. Everything before it,
	        // marker included, is discarded.
	        while (p >= 0)
	        {
	            text = text.Substring(p + 8);
	            p = text.IndexOf("<<spe1>>");
	        }

	        text = text.Replace("''", "<<spe2>>");
	        p = text.IndexOf("<<spe2>>");
	        while (p >= 0)
	        {
	            text = text.Substring(p + 8);
	            p = text.IndexOf("<<spe2>>");
	        }

	        p = text.IndexOf("\r\n");
	        // Every CR LF pair is removed, whichever branch runs, so the text becomes a single
	        // line.
	        while (p >= 0)
	        {
	            if (p > 0 && text[p - 1] == '"')
	            {
	                text = text.Substring(0, p) + text.Substring(p + 2);
	            }
	            else if (p == 0)
	            {
	                text = text.Substring(p + 2);
	            }
	            else
	            {
	                text = text.Substring(0, p) + text.Substring(p + 2);
	            }

	            p = text.IndexOf("\r\n");
	        }

	        p = text.IndexOf("\n");
	        while (p >= 0)
	        {
	            if (p > 0 && text[p - 1] == '"')
	            {
	                text = text.Substring(0, p) + text.Substring(p + 1);
	            }
	            else if (p == 0)
	            {
	                text = text.Substring(p + 1);
	            }
	            else
	            {
	                text = text.Substring(0, p) + text.Substring(p + 1);
	            }

	            p = text.IndexOf("\n");
	        }

	        // On compte le nombre de champs termines par une parenthese fermante
	        int cp = 0;
	        string rest = text;
	        p = rest.Trim().IndexOf(closing);
	        // A ')' at index 0 of the trimmed rest also ends the count, so an empty field stops
	        // the split. The second loop relies on stopping at the same place.
	        while (p > 0)
	        {
	            ++cp;
	            rest = rest.Substring(p + 1);
	            p = rest.Trim().IndexOf(closing);
	        }

	        string[] fields;

	        // With no ')', the whole cleaned text is returned as one field rather than an empty
	        // array.
	        if (cp == 0)
	        {
	            fields = new string[1];
	            fields[0] = text;

	            return fields;
	        }

	        fields = new string[cp];

	        cp = 0;
	        p = text.Trim().IndexOf(closing);
	        while (p > 0)
	        {
	            fields[cp] = text.Substring(0, p);
	            text = text.Substring(p + 1);
	            ++cp;
	            p = text.Trim().IndexOf(closing);
	        }

	        return fields;
	    }

	    private void AddTopoPoint(XYZPoint position, int layerIndex, short colorIndex, short lineTypeIndex, float lineTypeScale)
	    {
	        // Block imports never create survey points.
	        if (importBlocks) return;
	        TTopoPoint point = new TTopoPoint();
	        point.LayerIndex = layerIndex;
	        point.ColorIndex = colorIndex;
	        point.LineTypeIndex = lineTypeIndex;
	        point.LineTypeScale2 = lineTypeScale;
	        point.PointPosition = position;
	        point.XYZData = true;
	        point.PointType = TPointType.QGPSFixedPoint;

	        // Ajout d'un point a la surface
	        if (deferPoints || deferInsertion)
	        {
	            // Deferred points are neither named nor saved here; they are only queued in
	            // deferredPoints.
	            this.deferredPoints.Add(point);

	            return;
	        }

	        // completed lets exactly one point take the upper-cased, trimmed current layer name.
	        // The flag is then cleared so later points get generated names.
	        if (completed)
	        {
	            point.PointName = this.currentLayer.ToUpper().Trim();
	            completed = false;
	        }
	        else
	        {
	            point.PointName = this.document.NextPointName();
	        }

	        point.Save(this.document.Database);
	        // Inserted at index 0, so TopoPoints holds the newest point first.
	        this.document.Survey.TopoPoints.Insert(0, point);

	        this.document.LineStore.Report.LastPointName = point.PointName;
	    }

	    private void AddSurfaceTriangles(bool hasFourthPoint, XYZPoint point1, XYZPoint point2, XYZPoint point3, XYZPoint point4, int layerIndex, short colorIndex, short lineTypeIndex, float lineTypeScale)
	    {
	        if (importBlocks) return;
	        // A surface named after the current file, without its extension, is created lazily by
	        // the first three-point face. Four-point faces never create one.
	        if (!hasFourthPoint && this.surface == null)
	        {
	            this.surface = new TSurface(this.document, System.IO.Path.GetFileNameWithoutExtension(this.currentFileName));
	            this.surface.Save(this.document.Database);
	            this.document.Surfaces.Add(this.surface);
	        }

	        // All three pairwise 3D distances of the first three points must be non-zero; point4
	        // is not checked. Degenerate faces are silently skipped.
	        if (Maths.Distance3D(point1, point2) > 0)
	        {
	            if (Maths.Distance3D(point1, point3) > 0 )
	            {
	                if (Maths.Distance3D(point2, point3) > 0)
	                {
	                    TSurfaceTriangle triangle = new TSurfaceTriangle();
	                    // The owning surface's RecordId is stored in SecondaryFlags to link the
	                    // triangle to it.
	                    if (this.surface != null) triangle.SecondaryFlags = this.surface.RecordId;
	                    triangle.LayerIndex = layerIndex;
	                    triangle.ColorIndex = colorIndex;
	                    triangle.LineTypeIndex = lineTypeIndex;
	                    triangle.LineTypeScale2 = lineTypeScale;
	                    // When point1 and point2 coincide in plan within 0.1, the corners are
	                    // rotated so point1 becomes the fourth corner. UsePoint4 is then forced on
	                    // even for a three-point face.
	                    if (Maths.SamePoint2D(point1, point2, 0.1))
	                    {
	                        triangle.Point1 = point2;
	                        triangle.Point2 = point3;
	                        triangle.Point3 = point4;
	                        triangle.Point4 = point1;
	                        triangle.UsePoint4 = true;
	                    }
	                    else
	                    {
	                        triangle.Point1 = point1;
	                        triangle.Point2 = point2;
	                        triangle.Point3 = point3;
	                        triangle.Point4 = point4;
	                        triangle.UsePoint4 = hasFourthPoint;
	                    }
	                    triangle.Save(this.document.Database);
	                    // Without a surface, the triangle becomes a loose drawing entity instead.
	                    if (this.surface == null)
	                    {
	                        this.document.Drawing.Entities.Add(triangle);
	                    }
	                    else this.surface.Triangles.Add(triangle);

	                    if (this.ExportAuxiliaryLines)
	                    {
	                        // These points pass through AddTopoPoint, so they may be deferred or
	                        // named from the layer like any other point.
	                        AddTopoPoint(point1, layerIndex, colorIndex, lineTypeIndex, lineTypeScale);
	                        AddTopoPoint(point2, layerIndex, colorIndex, lineTypeIndex, lineTypeScale);
	                        AddTopoPoint(point3, layerIndex, colorIndex, lineTypeIndex, lineTypeScale);
	                        if (triangle.UsePoint4) AddTopoPoint(point4, layerIndex, colorIndex, lineTypeIndex, lineTypeScale);
	                    }
	                }
	            }
	        }
	    }

	    private bool ReadNextLine()
	    {
	        // Lecture d'une ligne dans le fichier TIN
	        bool hasText = false;
	        // groupCode is reset first, so at end of file the caller sees this value.
	        this.groupCode = ResourceIds.GetInt(197491);
	        this.currentText = "";
	        this.currentLine = this.reader.ReadLine();
	        if (this.currentLine != null)
	        {
	            // Adds 2 per line on the assumption of a two-character line ending. This count
	            // only drives progress.
	            this.charsRead += (this.currentLine.Length + 2);
	            bool isNumber;
	            this.groupCode = Common.StringToInt(this.currentLine, out isNumber);
	            // isNumber receives the parse's error flag: a line that parses as a number (a group
	            // code) makes the next line the value text, and only then is true returned.
	            if (!isNumber)
	            {
	                this.currentLine = this.reader.ReadLine();
	                if (this.currentLine != null)
	                {
	                    this.charsRead += (this.currentLine.Length + 2);
	                    this.currentText = this.currentLine;
	                    hasText = true;
	                }
	            }
	        }

	        // Progression
	        if (this.progressCallback != null)
	        {
	            // Example: charsRead 512 of fileLength 2048 gives 25. The callback fires only when
	            // the percentage rises, so each value is reported at most once.
	            int percent = (int)(100.0 * this.charsRead / this.fileLength);
	            if (percent > this.lastProgress)
	            {
	                this.lastProgress = percent;
	                this.progressCallback(lastProgress);
	            }
	        }
	        // True only when both a code line and its value line were read.
	        return hasText;
	    }

	    private short GetLayerIndex(string name)
	    {
	        // Recherche du layer associe au code si la recherche est possible ....
	        name = Utils.StringToACADName(name);
	        // Recherche du layer associe
	        short index = this.document.LineTypes.FindIndexByName(name);
	        // A negative result from the line type lookup is replaced by
	        // EntityLayer.DefaultLineWeight, so callers always get an index.
	        if (index < 0) index = EntityLayer.DefaultLineWeight;

	        // retourne le resultat
	        return index;
	    }

	    private int ResolvePointId(string name)
	    {
	        int ID_Layout;
	        // Block imports reuse cachedPointId without any lookup or filtering.
	        if (this.importBlocks) ID_Layout = cachedPointId;
	        else
	        {
	            // Recherche du layer associe au code si la recherche est possible ....
	            name = Utils.StringToACADName(name);

	            // Recherche du layer associe
	            ID_Layout = this.document.Pages.IndexOfName(name);
	            // 3) Est-ce le layer a utiliser ?
	            if (this.allowedNames != null)
	            {
	                // A null or empty allowedNames list lets every name through; otherwise a name
	                // not in the list returns -1.
	                if (this.allowedNames.Count > 0 && !this.allowedNames.Contains(name))
	                {
	                    return -1;
	                }
	            }

	            // 4) Est-ce le layer a utiliser ?
	            if (ID_Layout < 0)
	            {
	                // Si on utilise l'ensemble du layer c'est parce que c'est le layer actif en general
	                // ==> si on utilise toutes les facettes du layer actif on doit l'utiliser quelque soit sa couleur
	                if (!this.ignoreExcludedNames)
	                {
	                    // Exclusions apply only to names that have no page yet, so an existing
	                    // page is returned even if its name is excluded.
	                    if (this.excludedNames != null)
	                    {
	                        if (this.excludedNames.IndexOf(name) >= 0)
	                        {
	                            return -1;
	                        }
	                    }
	                }
	                // Creates the page, then looks its index up again by name so ID_Layout holds
	                // the new page's index.
	                PageEntry entry = this.document.Pages.GetOrAdd(this.document.Database, name, false, (short)ResourceIds.GetInt(197543), LayerList.BaseIndex);
	                ID_Layout = this.document.Pages.IndexOfName(name);
	            }
	        }
	        return ID_Layout;
	    }

	    private short ParseShortCode(string text)
	    {
	        // Values are clamped to 255 and shifted down by one. For example, "7" gives 6, "300"
	        // gives 254, and "0" gives -1, which becomes EntityLayer.DefaultColor.
	        short code = (short)Common.StringToInt(text);
	        if (code > 255) code = 255;
	        code--;
	        if (code < 0 || code > 254) code = EntityLayer.DefaultColor;
	        return code;
	    }

	    private short MapCodeByName(short code, string name)
	    {
	        // With a name map, only a code still equal to DefaultColor is replaced, and only by
	        // the Layer of a blockTable entry with that name. Without a name map, every code
	        // becomes DefaultColor.
	        if (this.hasNameMap)
	        {
	            PageEntry entry;
	            if (code == EntityLayer.DefaultColor && this.blockTable.TryGetValue(name, out entry))
	            {
	                code = entry.Layer;
	            }
	        }
	        else
	        {
	            code = EntityLayer.DefaultColor;
	        }
	        return code;
	    }
	#endregion


	}
}
