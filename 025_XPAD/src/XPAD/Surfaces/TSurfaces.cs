/*
 * Lets outside callers build a surface in the main document's data list in steps: create it to get
 * its record id, add triangles by that id, then save it, and read its name back. Each lookup scans
 * docMain.ListeDonnees from the last entry backwards, casting each entry it visits to TSurface,
 * and stops at the first RecordId match.
 */
namespace XPAD.Surfaces
{
    /// <summary>
    /// Class controlling the surfaces present in the document
    /// </summary>
    public class TSurfaces : Document.SubDocuments
    {
        public TSurfaces(Surveying.CommandLineInvoker doc) : base(doc)
        {

        }

#region External save
        public void AddSurfaceExternal(string sName, out uint iIDSurface)
        {
            TSurface s;

            s = new TSurface(docMain, sName);
            // The new surface is saved to the active schema and added to the list before its
            // RecordId is handed back to the caller.
            s.Save(docMain.SchemaActif);
            docMain.ListeDonnees.Add(s);
            iIDSurface = s.RecordId;
        }

        /// <summary>
        /// Add a triangle to the surface
        /// Point1 : X1;Y1;Z1 = dX1;dY1;dZ1
        /// Point2 : X2;Y2;Z2 = dX2;dY2;dZ2
        /// Point3 : X3;Y3;Z3 = dX3;dY3;dZ3
        /// </summary>
        public void AddSurfaceTriangleExternal(uint iIDSurface, double dX1, double dY1, double dZ1,
            double dX2, double dY2, double dZ2, double dX3, double dY3, double dZ3)
        {
            int i;
            TSurface s;
            TSurfaceTriangle t;

            // On vérifie, à la création du triangle, que l'on ne soit pas en déduplication des points
            if (MIRITIA.Core.Maths.Distance2D(dX1, dY1, dX2, dY2) <= 0.01)
                return;
            // Vertices are compared in plan only (Z ignored); if any pair is within 0.01 the
            // triangle is silently dropped, e.g. (0,0) and (0.005,0.008) lie about 0.0094 apart.
            if (MIRITIA.Core.Maths.Distance2D(dX1, dY1, dX3, dY3) <= 0.01)
                return;
            if (MIRITIA.Core.Maths.Distance2D(dX2, dY2, dX3, dY3) <= 0.01)
                return;
            // If no surface has this id, the triangle is discarded without any error.
            for (i = docMain.ListeDonnees.Count - 1; i >= 0; i--)
            {
                s = (TSurface)docMain.ListeDonnees[i];
                if (s.RecordId == iIDSurface)
                {
                    t = new TSurfaceTriangle();
                    // The owning surface id is stored in SecondaryFlags on the triangle.
                    t.SecondaryFlags = iIDSurface;
                    t.Point1.X = dX1;
                    t.Point1.Y = dY1;
                    t.Point1.Z.Value = dZ1;
                    // Each elevation is flagged as set, so every vertex carries a real Z.
                    t.Point1.Z.IsValue = true;
                    t.Point2.X = dX2;
                    t.Point2.Y = dY2;
                    t.Point2.Z.Value = dZ2;
                    t.Point2.Z.IsValue = true;
                    t.Point3.X = dX3;
                    t.Point3.Y = dY3;
                    t.Point3.Z.Value = dZ3;
                    t.Point3.Z.IsValue = true;
                    // Each triangle is saved as soon as it is added, not when the surface is
                    // saved.
                    t.Save(docMain.SchemaActif);
                    s.Triangles.Add(t);
                    break;
                }
            }
        }

        /// <summary>
        /// Save the surface
        /// </summary>
        public void SaveSurfaceExternal(uint iIDSurface)
        {
            int i;
            TSurface s;

            // An unknown id leaves everything unchanged.
            for (i = docMain.ListeDonnees.Count - 1; i >= 0; i--)
            {
                s = (TSurface)docMain.ListeDonnees[i];
                if (s.RecordId == iIDSurface)
                {
                    // We recalculate the area
                    s.ResetArea();
                    // Saving after the reset makes the stored record reflect the triangles added
                    // so far.
                    s.Save(docMain.SchemaActif);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the name of the surface
        /// </summary>
        public string GetSurfaceName(uint iIDSurface)
        {
            int i;
            // Stays empty when no surface matches the id.
            string s1 = "";
            TSurface s;

            for (i = docMain.ListeDonnees.Count - 1; i >= 0; i--)
            {
                s = (TSurface)docMain.ListeDonnees[i];
                if (s.RecordId == iIDSurface)
                {
                    s1 = s.Label;
                    break;
                }
            }
            return (s1);
        }
#endregion
    }
}
