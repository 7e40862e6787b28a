namespace XPAD.ImportExport
{
    /// <summary>
    /// The raster import's scale factor between a picture's dots per inch and the map scale it is
    /// placed at (dlgImportRaster: metres a pixel = INCH2METER / (dpi * RASTER_DPI) * scale): one,
    /// so a pixel of 1/dpi inch on a 1:scale map covers scale * 0.0254 / dpi metres.
    /// </summary>
    internal static class MIRITIAImage
    {
        internal const double RASTER_DPI = 1.0;
    }
}
