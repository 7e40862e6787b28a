// Stand-in for EGIS.ShapeFileLib: of the render settings only the way to the shapefile's .dbf
// is used; nothing is drawn.
namespace EGIS.ShapeFileLib
{
    public class RenderSettings
    {
        public DbfReader DbfReader { get; private set; }

        public RenderSettings(string shapeFileName, string fieldName)
        {
            DbfReader = new DbfReader(System.IO.Path.ChangeExtension(shapeFileName, ".dbf"));
        }
    }
}
