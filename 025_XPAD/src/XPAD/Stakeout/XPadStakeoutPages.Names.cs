namespace XPAD.Stakeout
{
    /// <summary>The entries of the point stakeout's main menu, by their place in the list (0 is its title).</summary>
    internal enum PosFunctMenu { Admin = 1, BD = 2, Coords = 3, Brimeto = 4, Spectra = 5, Rtk = 6 }

    /// <summary>
    /// The point stakeout's pages (as SelectStakeoutPointActivity numbers them: coordinates 1,
    /// WGS84 3) and the entries of its strings that the coordinates page shows.
    /// </summary>
    internal enum TPageMenus
    {
        FunctionCoord = 1, FunctionLongShort = 1, FunctionSingle = 3,
        FunctionCoordLat = 15, FunctionCoordLon = 16, FunctionCoordHeigh = 17, CoordBD = 18
    }

    /// <summary>What the drawing is opened to pick for the stakeout: any point.</summary>
    internal enum PointType : short { PointTypeNull = 0 }

    /// <summary>
    /// The request codes of the main menu's pickers: the drawing and the job's data both hand the
    /// picked point back in the temporary list, which the activity reads under its RequestCadPoint (100).
    /// </summary>
    internal static class RequestCode
    {
        internal const int RequestCodePoints = 100;
        internal const int RequestCodeSurveyData = 100;
    }

    internal static class Constants
    {
        // The coordinates page starts with plain coordinates; the menu switches it to Earth-centred input.
        internal const bool GeodesicBlockViewInSOagenda = false;
    }
}
