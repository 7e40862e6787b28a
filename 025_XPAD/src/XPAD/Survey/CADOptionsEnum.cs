using XPAD.CAD;

namespace XPAD.Survey
{
    /// <summary>
    /// The survey's drawing flags that the survey document reads from the CAD options (which of
    /// its parcels and lines, datum points and topo points it draws and counts). They are the
    /// three switches of the CAD settings' survey page, which nothing else reads: polylines
    /// (Poligonale) for the parcels and the survey's lines, stakes (Picchetti) for the datum
    /// points, survey (Rilievo) for the topo points.
    /// </summary>
    public class CADOptionsEnum
    {
        public const CADOptions ShowParcels = CADOptions.Polyline;
        public const CADOptions ShowDatumPts = CADOptions.Picchetti;
        public const CADOptions ShowTopoPts = CADOptions.Survey;
        public const CADOptions eCADOptionsDatumPoints = ShowDatumPts;
        public const CADOptions eCADOptionsTopoPoints = ShowTopoPts;
    }
}

namespace XPAD.Settings
{
    /// <summary>The app's settings' names of the survey's drawing flags.</summary>
    public static class AppSettings
    {
        public class CADOptionsEnum : XPAD.Survey.CADOptionsEnum { }
    }
}
