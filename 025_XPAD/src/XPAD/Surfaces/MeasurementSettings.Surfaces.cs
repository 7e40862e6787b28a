namespace Surveying
{
    public partial class MeasurementSettings
    {
        /// <summary>The units the drawing is written in (the job's units), as the DXF output reads them.</summary>
        public ref SurveySettings2 drwSettings { get { return ref Units; } }
        /// <summary>The job's distance unit and decimals, as the volume pages set their distance fields.</summary>
        public ref SurveySettings2 DistanceDefaultLabel { get { return ref Units; } }
        public ref ShortMatrix RoundingDefaultLabel { get { return ref Precision; } }

        /// <summary>A length in the job's distance unit and decimals.</summary>
        public string FormatLength(double length) { return FormatDistance(length); }

        /// <summary>A point's coordinates in the job's format (FormatCoordinates), as the views show a picked point.</summary>
        public string FormatPoint(MIRITIA.Core.XYZPoint point) { return FormatCoordinates(point); }

        /// <summary>A number with the given decimals and no unit (a volume's cut or fill in the volumes list).</summary>
        public string DistanceToStringNoUnits(double value, int DecimalPlaces)
        {
            return value.ToString("F" + DecimalPlaces, MIRITIA.Core.Common.nfs.nfi);
        }
    }

    public partial struct SurveySettings2
    {
        public MIRITIA.Core.DistanceUnits dDecUnits { get { return Units; } }
        public MIRITIA.Core.DistanceUnits LengthUnits { get { return Units; } }
    }

    public partial struct ShortMatrix
    {
        public short RoundDistanceLabels { get { return M11; } set { M11 = value; } }
    }

    public partial class CommandLineInvoker
    {
        /// <summary>The job's units and formats, as the volume pages read them.</summary>
        public MeasurementSettings Options { get { return LineStore; } }
    }
}
