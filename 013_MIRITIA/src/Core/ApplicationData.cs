using Android.Content;
using Android.Graphics;
using Android.Runtime;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace MIRITIA.Core
{
	public delegate string[] OnLanguageStringsEventHandler();

	/// <summary>
	/// Enum values are explicit integers, so changing a number changes the meaning of any stored
	/// value.
	/// </summary>
	public enum TPSCalcMode : int
	{
		Standard=0,
		OffsetHA=1,
		OffsetVA=2,
		OffsetDistance=3,
		// The app's further modes: a target given by its deviation, by azimuth and angle or by
		// azimuth and zenith angle, and the field book's offset line, offset-offset and offset
		// measure.
		TargetDev, TargetAzAng, TargetAzZa, CalcOffsetLine, CalcOffsetOffset, CalcOffsetMeas
	}

    public enum ApplicationStyle : int
    {
        asSurvey = 0,
        asConstruction = 1
    }

	#region Common

	public enum AngleDirection : int
	{
	    adNorthClockwise=0,
		adEastCounterclockwise=1,
		adNorthCounterclockwise=2,
		// No direction, and degrees: the total station bubble screen's tilts, which are deltas
		// and so formatted alike in every direction.
		NONE=-1,
		DEG_LZ=-2
	}

	public enum AngleType : int
	{
	    atGrades=0,
		atDegree=1,
		atRadians=2,
		atDegreeDMS=3,
		atDegreeDMSInput=4,
		// The names the maps (015) and the app give decimal degrees.
		Degrees=atDegree,
		DecimalDegree=atDegree
	}

	public enum CoordinatesOrientation : int
	{
		North=0,
		South=1
	}

	/// <summary>
	/// 5 is not assigned, so casting 5 to DistanceUnits gives an unnamed value.
	/// </summary>
	public enum DistanceUnits : int
	{
		duMeters = 0,
		duFeet = 1,
		duUSFeet = 2,
		duInch = 3,
		duMillimeters = 4,
		duFeetFractional = 6,
		duUSFeetFractional = 7
	}

	public enum SlopeType : int
	{
	    stPercent = 0,
	    stRatio = 1
	}

	public enum StationType : int
	{
		stStandard=0,
		stKm=1,
		st20=2
	}

    public enum TControllerModel : int
    {
        AndroidDevie = 0,
        NautizX8 = 1,
        GeoTabPro = 2,
        AlgizRT7 = 3,
        Panasonic_FZB2D = 4
    }

    public enum TemperatureUnit : int
    {
        Celsius = 0,
        Fahrenheit = 1
    }

    /// <summary>
    /// Earth-centered, earth-fixed Cartesian position.
    /// </summary>
    public struct TGPSPositionECEF
    {
        public double X;
        public double Y;
        public double Z;
    }

	#endregion
}
