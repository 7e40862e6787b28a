namespace XPAD.Surfaces
{
    /// <summary>How a surface's triangles are coloured (saved as a short with the surface).</summary>
    public enum TColorStyle : short
    {
        ColorProperty = 0, cUsed = ColorProperty,
        cMapPhase = 1,
        cMapRealColor = 2,
        cCustom = 3,
        CutAndFill = 4,
        CutAndFill_old = 5,
        csLevel = 6
    }

    /// <summary>How a surface is drawn (saved as a short with the surface).</summary>
    public enum TSurfaceStyle : short
    {
        Triangles = 0, sFromMap = Triangles,
        sCustom = 1,
        Smooth = 2,
        Building = 3
    }

    /// <summary>How a volume is computed (saved as a short with the volume).</summary>
    public enum TVolumeCalculationMode : short
    {
        Level = 0,
        LevelScan = 1,
        Riffled = 2,
        Perimeter = 3,
        Other = 4,
        WithRefPoint = 5,
        WithRefElevation = 6,
        WithRefPlane = 7,
        StockPilesAndQuarries = 8,
        BestFittingPlane = 9,
        PlaneLevel = 10,
        ReferencePlanes = 11,
        SectionProfiles = 12
    }

    /// <summary>What the surfaces list was opened for (the PARAM_MODE_TYPE extra of dlgSurfaces).</summary>
    public enum dlgSurfacesType : short
    {
        PROPERTIES = 0,
        DELETE = 1,
        OUTLINE_SELECTION = 2
    }
}
