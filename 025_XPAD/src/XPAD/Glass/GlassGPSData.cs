/*
 * Holds one GPS reading as nested data objects. GlassGPSData stores accuracy figures (RMS and DOP
 * values), two latitude/longitude/height records, a projected position and satellite counts. Its
 * constructor creates every nested object, so none of them is null right after construction.
 * Numeric fields start at zero, and only Z of the projected position starts explicitly in a
 * no-value state.
 */
using System;

namespace XPAD.Glass
{
	/// <summary>
	/// None of these counts is set by the constructor, so all start at 0; no code here ties Used or
	/// ForSolution to the per-system counts.
	/// </summary>
	public class GlassGPSData_Satellites
	{
		private int mGPS;
		private int mGLONASS;
		private int mSBAS;
		private int mBEIDOU;
		private int mForSolution;
		private int mUsed;

		public GlassGPSData_Satellites()
		{
		}

		public int GPS
		{
			get { return mGPS; }
			set { mGPS = value; }
		}

		public int GLONASS
		{
			get { return mGLONASS; }
			set { mGLONASS = value; }
		}

		public int SBAS
		{
			get { return mSBAS; }
			set { mSBAS = value; }
		}

		public int BEIDOU
		{
			get { return mBEIDOU; }
			set { mBEIDOU = value; }
		}

		public int ForSolution
		{
			get { return mForSolution; }
			set { mForSolution = value; }
		}

		public int Used
		{
			get { return mUsed; }
			set { mUsed = value; }
		}
	}

	public class GlassGPSData_GPSPosition
	{
		private double mLatitude;
		private double mLongitude;
		private double mHeight;

		/// <summary>
		/// All three coordinates stay at 0.0 until assigned; unlike Pos.Z, no flag marks them as
		/// unset.
		/// </summary>
		public GlassGPSData_GPSPosition()
		{
		}

		public double Latitude
		{
			get { return mLatitude; }
			set { mLatitude = value; }
		}

		public double Longitude
		{
			get { return mLongitude; }
			set { mLongitude = value; }
		}

		public double Height
		{
			get { return mHeight; }
			set { mHeight = value; }
		}
	}

	public class GlassGPSData_Position
	{
		private double mX;
		private double mY;
		/// <summary>
		/// Z is a GlassXDouble so the elevation can be marked present or absent, while X and Y are
		/// plain doubles.
		/// </summary>
		private GlassXDouble mZ;
		
		public GlassGPSData_Position()
		{
			// This starts Z in the same state GlassXDouble.Reset produces: the no-value constant
			// with a false flag.
			Z = new GlassXDouble( XPAD.General.XPAD_NOVALUE, XPAD.General.XPAD_FALSE != 0);
		}

		public double X
		{
			get { return mX; }
			set { mX = value; }
		}

		public double Y
		{
			get { return mY; }
			set { mY = value; }
		}

		public GlassXDouble Z
		{
			get { return mZ; }
			set { mZ = value; }
		}
	}

	public class GlassGPSData
	{
		private string mType;
		private int mQuality;
		private double mHRMS;
		private double mVRMS;
		private double mHDOP;
		private double mVDOP;
		private double mPDOP;
		private GlassGPSData_GPSPosition mGPSPos;
		private GlassGPSData_GPSPosition mBaseGPSPos;
		private GlassGPSData_Position mPos;
		private string mBaseName;
		private GlassGPSData_Satellites mSate;
		private bool mChkQuality;
		private bool mCoords;

		public GlassGPSData()
		{
			// This stores the namespace-qualified class name "XPAD.Glass.GlassGPSData" as a
			// string.
			Type		= typeof(Glass.GlassGPSData).ToString();
			// GPSPos and BaseGPSPos get separate instances, so changing one does not change the
			// other.
			GPSPos		= new GlassGPSData_GPSPosition();
			BaseName	= "";
			BaseGPSPos	= new GlassGPSData_GPSPosition();
			Pos			= new GlassGPSData_Position();
			Satellites	= new GlassGPSData_Satellites();
			// Coords is the only flag set explicitly; ChkQualityStatus, Quality and the RMS/DOP
			// values are left at their defaults of false and 0.
			Coords		= XPAD.General.XPAD_FALSE != 0;
		}

		public string Type
		{
			get { return mType; }
			set { mType = value; }
		}

		public int Quality
		{
			get { return mQuality; }
			set { mQuality = value; }
		}

		public double HRMS
		{
			get { return mHRMS; }
			set { mHRMS = value; }
		}

		public double VRMS
		{
			get { return mVRMS; }
			set { mVRMS = value; }
		}

		public double HDOP
		{
			get { return mHDOP; }
			set { mHDOP = value; }
		}

		public double VDOP
		{
			get { return mVDOP; }
			set { mVDOP = value; }
		}

		public double PDOP
		{
			get { return mPDOP; }
			set { mPDOP = value; }
		}

		public GlassGPSData_GPSPosition GPSPos
		{
			get { return mGPSPos; }
			set { mGPSPos = value; }
		}

		public GlassGPSData_GPSPosition BaseGPSPos
		{
			get { return mBaseGPSPos; }
			set { mBaseGPSPos = value; }
		}

		public GlassGPSData_Position Pos
		{
			get { return mPos; }
			set { mPos = value; }
		}

		public string BaseName
		{
			get { return mBaseName; }
			set { mBaseName = value; }
		}

		public GlassGPSData_Satellites Satellites
		{
			get { return mSate; }
			set { mSate = value; }
		}

		/// <summary>
		/// The public name ChkQualityStatus differs from its backing field mChkQuality.
		/// </summary>
		public bool ChkQualityStatus
		{
			get { return mChkQuality; }
			set { mChkQuality = value; }
		}

		public bool Coords
		{
			get { return mCoords; }
			set { mCoords = value; }
		}
	}
}
