namespace MIRITIA.Cad
{
    /// <summary>
    /// A segment between two points given in world coordinates.
    /// </summary>
    public class GLLine : GLPolyline
    {
        public void SetVerts(GL3DRenderer renderer, double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2)
        {
            SetVerts(Normalized(renderer, dX1, dY1, dZ1, dX2, dY2, dZ2));
        }
    }
}
