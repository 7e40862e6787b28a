using Surveying;

namespace XPAD.ImportExport
{
    /// <summary>
    /// Takes each polyline that the DXF import (CommandParser.ImportPolylines) reads, instead of
    /// adding it to the drawing.
    /// </summary>
    public delegate void TDXFInOnSavePolyline(PolylineEntity polyline);
}
