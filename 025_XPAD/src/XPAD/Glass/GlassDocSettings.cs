/*
 * Holds the per-document settings object and the small value types it is built from.
 * GlassDocSettings creates its own GlassUnits, GlassPrecision and GlassCoordinates when it is
 * constructed. Each of those fills its fields from Surveying.ResourceIds lookups or from
 * XPAD.General and XPAD.Default constants, so a new object already carries default values. After
 * construction every property is a plain read/write pair with no validation. GlassXDouble pairs a
 * double with a flag telling whether the double holds a value.
 */
using System;

namespace XPAD.Glass
{
	public class GlassXDouble
	{
		private double mValue;
		private bool mIsValue;

		/// <summary>
		/// The constructor sets the value and the flag independently, so nothing here keeps them in
		/// step; Reset is the one place that puts both into the empty state together.
		/// </summary>
		public GlassXDouble(double dValue, bool bValue)
		{
			Value = dValue;
			IsValue = bValue;
		}

		public double Value
		{
			get { return mValue; }
			set { mValue = value; }
		}
		public bool IsValue
		{
			get { return mIsValue; }
			set { mIsValue = value; }
		}

		public void Reset()
		{
			Value = XPAD.General.XPAD_NOVALUE;
			// C# has no implicit int-to-bool conversion, so the integer constant becomes a bool by
			// comparison with zero; any nonzero constant would give true.
			IsValue = XPAD.General.XPAD_FALSE != 0;
		}
	}

	public class GlassUnits
	{
		private Int16 nDistanceUnit;
		private Int16 nAngleType;
		private Int16 nAngleDirection;
		private Int16 nSlopeType;

		public GlassUnits()
		{
			// Each lookup returns an int that the explicit cast narrows to Int16; in an unchecked
			// context an out-of-range value wraps silently, for example 40000 becomes 40000 -
			// 65536 = -25536.
			DistanceUnit    = (Int16)Surveying.ResourceIds.GetInt(19928);
			AngleType       = (Int16)Surveying.ResourceIds.GetInt(19932);
			AngleDirection  = (Int16)Surveying.ResourceIds.GetInt(19936);
			SlopeType       = (Int16)Surveying.ResourceIds.GetInt(19940);
		}

		public Int16 DistanceUnit
		{
			get { return nDistanceUnit; }
			set { nDistanceUnit = value; }
		}

		public Int16 AngleType
		{
			get { return nAngleType; }
			set { nAngleType = value; }
		}

		public Int16 AngleDirection
		{
			get { return nAngleDirection; }
			set { nAngleDirection = value; }
		}

		public Int16 SlopeType
		{
			get { return nSlopeType; }
			set { nSlopeType = value; }
		}
	}

	public class GlassPrecision
	{
		private Int16 nCoordsDecs;
		private Int16 nElevationDecs;
		private Int16 nDistanceDecs;
		private Int16 nAngleDecs;
		private Int16 nStationDecs;
		private Int16 nSlopeDecs;
		private Int16 nAreasDecs;
		private Int16 nVolumeDecs;

		public GlassPrecision()
		{
			// These follow the same pattern as GlassUnits, so each new instance repeats eight
			// resource lookups and narrowing casts.
			CoordsDecs      = (Int16)Surveying.ResourceIds.GetInt(19944);
			ElevationDecs   = (Int16)Surveying.ResourceIds.GetInt(19948);
			DistanceDecs    = (Int16)Surveying.ResourceIds.GetInt(19952);
			AngleDecs       = (Int16)Surveying.ResourceIds.GetInt(19956);
			StationDecs     = (Int16)Surveying.ResourceIds.GetInt(19960);
			SlopeDecs       = (Int16)Surveying.ResourceIds.GetInt(19964);
			AreasDecs       = (Int16)Surveying.ResourceIds.GetInt(19968);
			VolumeDecs      = (Int16)Surveying.ResourceIds.GetInt(19972);
		}

		public Int16 CoordsDecs
		{
			get { return nCoordsDecs; }
			set { nCoordsDecs = value; }
		}
		public Int16 ElevationDecs
		{
			get { return nElevationDecs; }
			set { nElevationDecs = value; }
		}
		public Int16 DistanceDecs
		{
			get { return nDistanceDecs; }
			set { nDistanceDecs = value; }
		}
		public Int16 AngleDecs
		{
			get { return nAngleDecs; }
			set { nAngleDecs = value; }
		}
		public Int16 StationDecs
		{
			get { return nStationDecs; }
			set { nStationDecs = value; }
		}
		public Int16 SlopeDecs
		{
			get { return nSlopeDecs; }
			set { nSlopeDecs = value; }
		}
		public Int16 AreasDecs
		{
			get { return nAreasDecs; }
			set { nAreasDecs = value; }
		}
		public Int16 VolumeDecs
		{
			get { return nVolumeDecs; }
			set { nVolumeDecs = value; }
		}
	}

	public class GlassCoordinates
	{
		private bool mCoordOrderXY;
		private string mEastName;
		private string mNorthName;
		private string mElevName;

		public GlassCoordinates()
		{
			// The default order comes from an integer constant turned into a bool by comparison
			// with zero, while the three axis names are copied from General string constants.
			CoordOrderXY    = XPAD.Default.XPAD_DEFAULTCOORDORDER_NE != 0;
			EastName        = General.XPAD_COORDINATES_NAME_EAST;
			NorthName       = General.XPAD_COORDINATES_NAME_NORTH;
			ElevName        = General.XPAD_COORDINATES_NAME_ELEVATION;
		}

		public bool CoordOrderXY
		{
			get { return mCoordOrderXY; }
			set { mCoordOrderXY = value; }
		}

		public string EastName
		{
			get { return mEastName; }
			set { mEastName = value; }
		}

		public string NorthName
		{
			get { return mNorthName; }
			set { mNorthName = value; }
		}

		public string ElevName
		{
			get { return mElevName; }
			set { mElevName = value; }
		}

	}

	public class GlassDocSettings
	{
		private string mType;
		private string mDocName;
		private GlassUnits mUnits;
		private GlassPrecision mPrecision;
		private GlassCoordinates mCoords;
		private double mCompassOffset;

		public GlassDocSettings()
		{
			// typeof(...).ToString() yields the namespace-qualified name
			// "XPAD.Glass.GlassDocSettings", stored here as plain text.
			Type            = typeof(Glass.GlassDocSettings).ToString();
			// DocName starts as an empty string rather than null, so reading it before assignment
			// does not return null.
			DocName         = "";
			// Each instance builds its own nested objects, so two settings objects share Units,
			// Precision or Coordinates only if one is assigned to the other through these setters.
			Units           = new GlassUnits();
			Precision       = new GlassPrecision();
			Coordinates     = new GlassCoordinates();
			// CompassOffset is the only default read through GetDouble instead of GetInt.
			CompassOffset   = Surveying.ResourceIds.GetDouble(19980);
		}

		public string Type
		{
			get { return mType; }
			set { mType = value; }
		}
		public string DocName
		{
			get { return mDocName; }
			set { mDocName = value; }
		}
		/// <summary>
		/// The setter swaps the whole nested object without a null check, so later readers must
		/// cope with whatever was assigned.
		/// </summary>
		public GlassUnits Units
		{
			get { return mUnits; }
			set { mUnits = value; }
		}
		public GlassPrecision Precision
		{
			get { return mPrecision; }
			set { mPrecision = value; }
		}
		public GlassCoordinates Coordinates
		{
			get { return mCoords; }
			set { mCoords = value; }
		}
		public double CompassOffset
		{
			get { return mCompassOffset; }
			set { mCompassOffset = value; }
		}
	}
}
