namespace MIRITIA.Cad
{
    /// <summary>
    /// A surface triangle given in world coordinates: filled when GLTriangleShader.Solid3D is on,
    /// else drawn as its closed outline.
    /// </summary>
    public class GLTriangle : GLPolyline
    {
        public void SetVerts(GL3DRenderer renderer, double dX1, double dY1, double dZ1, double dX2, double dY2, double dZ2, double dX3, double dY3, double dZ3)
        {
            SetVerts(Normalized(renderer, dX1, dY1, dZ1, dX2, dY2, dZ2, dX3, dY3, dZ3, dX1, dY1, dZ1));
        }

        protected override PolylineDrawMode DrawMode
        {
            get { return GLTriangleShader.Solid3D ? PolylineDrawMode.TriangleFan : PolylineDrawMode.LinesStrip; }
        }
    }
}
