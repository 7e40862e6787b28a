namespace XPAD.Document
{
    /// <summary>
    /// How the job names and orders coordinates (MeasurementSettings.Coordinates): the names of
    /// the east, north and elevation axes, whether X comes before Y, and the axes' orientation.
    /// </summary>
    public class Coordinates
    {
        public bool CoordOrderXY;
        public string EastName;
        public string NorthName;
        public string ElevName;
        public MIRITIA.Core.CoordinatesOrientation CoordsOrientation;
    }
}
