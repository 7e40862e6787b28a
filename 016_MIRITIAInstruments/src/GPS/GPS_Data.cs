using System;
using System.Xml.Serialization;
using MIRITIA.Core;


namespace MIRITIA.Instruments.GPS
{
	#region		GPS_Data IMPLEMENTATION
	///<summary>
	///Class gathering all the data of a GPS receiver (current GPS position, quality indicators...)
	///</summary>
	public class GPS_Data
	{
		#region	PRIVATE MEMBER
		private double					m_AntHeight;					//Correction of antenna height
		private System.DateTime			m_UTCTime;						//UTC time of last measure
		private CurrentGPSPosition		m_CurrentGPSPosition;			//last position and direction calc. from a GPSReceiver
		private CurrentGPSQuality 		m_CurrentGPSQuality;			//last quality info from a GPSReceiver
		private CurrentGPSMeasure   	m_CurrentGPSMeasure;			//mesured position: average of n epoches
		private Satellites				m_Satellites;					//list of satellites
		private GPSControlQuality		m_ControlQuality;				//settings and state of the current quality test
		private EventOnQualityCheck 	OnDOPCheck;						//EventOnQualityCheck function to check DOP quality using PDOP or GDOP
		private bool                    m_bUseGDOP;                     //if true GDOP is used for check quality, else PDOP
		private string					m_sBaseName;					//Name of the base if RTK Rover 
		private int						m_iBatteryALevel;				//battery A level
		private int						m_iBatteryBLevel;				//battery B level
		private int						m_iGSMLevel;					//GSM level
		private MIRITIA.Core.GPSPosition	m_BasePosition;					//For RTK Rover is for position of Base in WGS84
		private MIRITIA.Core.GPSPosition	m_BaseShiftingFromRoverPosition;	//correction for tilting bipods
		#endregion

		#region	PUBLIC EVENTS
		private delegate bool EventOnQualityCheck();

		//On epochs measure change event
		public event OnGPSNewEpochEventHandler OnMeasuredEpoch;

		//Event on measure completed with signature OnGPSMeasureCompletedEventHandler
		public event OnGPSMeasureCompletedEventHandler OnMeasureCompleted;

		//Event on quality check with signature EventOnQualityCheck
		private event EventOnQualityCheck OnQualityCheck;

		//Event on antenna height changed
		public event OnChangeAntennaHeight OnChangeAntennaHeight;

		//Event on LL2ENZ transform can be invoqued
		public event OnCalculateNEZEventHandler OnCalculateNEZ;
		#endregion

		#region	GPS_Data CONSTRUCTOR AND DESTRUCTOR
		///<summary>
		///Standard Constructor: initialize all members with default values
		///</summary>
		///<param name="bubblePos">electronic bubble of the pole</param>
		public GPS_Data(BubblePosition bubblePos)
		{
			m_AntHeight		= 0.0;
			m_UTCTime		= System.DateTime.Today.ToUniversalTime();
			m_CurrentGPSPosition.Reset();
			m_CurrentGPSQuality = new CurrentGPSQuality(bubblePos);
			m_CurrentGPSMeasure.Reset();
			m_Satellites	= new Satellites();
			m_ControlQuality.Reset();
			m_sBaseName		= "";
			m_BasePosition.Reset();
			m_iBatteryALevel = 0;
			m_iBatteryBLevel = 0;
			m_iGSMLevel		= 0;
			m_BaseShiftingFromRoverPosition = new GPSPosition(){};;

			OnQualityCheck	= new EventOnQualityCheck(CheckControlQualityStd);

			m_bUseGDOP		= false;
			OnDOPCheck	= new EventOnQualityCheck(CheckPDOP);
		}
		///<summary>
		///Destructor: NOT USED !!
		///</summary>
		~GPS_Data()
		{
		}
		#endregion

		#region	GENERAL INFORMATION
		///<summary>
		///Initialize all data when deconnecting
		///</summary>
		public void ResetAllData()
		{
			m_CurrentGPSPosition.Reset();
			m_CurrentGPSQuality.Reset();
			m_CurrentGPSMeasure.Reset();
			m_sBaseName = "";
			m_BasePosition.Reset();
			m_iBatteryALevel = 0;
			m_iBatteryBLevel = 0;
			m_iGSMLevel		= 0;
			m_Satellites.ResetSatellitesAll();
		}
		#endregion

		#region		PRIVATE MEMBER GETTER AND SETTER

		public DateTime UTCTime 							{ get{return m_UTCTime;}						set{m_UTCTime = value;}}
		public GPSFixQuality Quality 						{ get{return m_CurrentGPSQuality.m_FixQuality;}	set{m_CurrentGPSQuality.m_FixQuality = value;}}
		public short Confidence								{ get{return m_CurrentGPSQuality.m_iConfidence;}set{m_CurrentGPSQuality.m_iConfidence = value;}}
		public float XRMS								{ get{return m_CurrentGPSQuality.m_dXRMS;}	set{m_CurrentGPSQuality.m_dXRMS = value;}}
		public float YRMS								{ get{return m_CurrentGPSQuality.m_dYRMS;}	set{m_CurrentGPSQuality.m_dYRMS = value;}}
		public float HRMS								{ get{return m_CurrentGPSQuality.m_dHRMS;}	set{m_CurrentGPSQuality.m_dHRMS = value;}}
		public float VRMS								{ get{return m_CurrentGPSQuality.m_dVRMS;}	set{m_CurrentGPSQuality.m_dVRMS = value;}}

		public short AGECorrections							{ get{return m_CurrentGPSQuality.m_iAGE;}	set{m_CurrentGPSQuality.m_iAGE = value;}}

		public void GetQualityValues(out GPSFixQuality quality, out float dHRMS, out float dVRMS, out short iAGE, out short iConf)
		{
			quality 	= m_CurrentGPSQuality.m_FixQuality;
			dHRMS		= m_CurrentGPSQuality.m_dHRMS;
			dVRMS       = m_CurrentGPSQuality.m_dVRMS;
			iAGE		= m_CurrentGPSQuality.m_iAGE;
			iConf		= m_CurrentGPSQuality.m_iConfidence;
		}
		public float HDOP								{ get{return m_CurrentGPSQuality.m_dHDOP;}set{m_CurrentGPSQuality.m_dHDOP = value;}}
		public float VDOP								{ get{return m_CurrentGPSQuality.m_dVDOP;}set{m_CurrentGPSQuality.m_dVDOP = value;}}
		public float PDOP								{ get{return m_CurrentGPSQuality.m_dPDOP;}set{m_CurrentGPSQuality.m_dPDOP = value;}}
		public float GDOP								{ get{return m_CurrentGPSQuality.m_dGDOP;}set{m_CurrentGPSQuality.m_dGDOP = value;}}
		public bool UseGDOP								{ get{return m_bUseGDOP;}
			set
			{
				m_bUseGDOP = value;
				if (m_bUseGDOP)
					OnDOPCheck = new EventOnQualityCheck(CheckGDOP);
				else
					OnDOPCheck = new EventOnQualityCheck(CheckPDOP);
			}
		}

		public void GetDOPValues(out float dHDOP, out float dVDOP, out float dPDOP, out float dGDOP)
		{
			dHDOP		= m_CurrentGPSQuality.m_dHDOP;
			dVDOP		= m_CurrentGPSQuality.m_dVDOP;
			dPDOP		= m_CurrentGPSQuality.m_dPDOP;
			dGDOP		= m_CurrentGPSQuality.m_dGDOP;
		}

		public static string GetFixQualityText(GPSFixQuality quality)
		{
			GPSReceiver.SetStrings();	
			if (quality == GPSFixQuality.fqRTKFixed)
				return GPSReceiver.strList[116];
			else if (quality == GPSFixQuality.fqRTKFloat)
				return GPSReceiver.strList[117];
			else if (quality == GPSFixQuality.fqDGPS)
				return GPSReceiver.strList[118];
			else if (quality == GPSFixQuality.fqAutonomous)
				return GPSReceiver.strList[119];
			else if (quality == GPSFixQuality.fqQuickFix)
				return GPSReceiver.strList[120];
			else
				return GPSReceiver.strList[121];
		}

		public static string GetConfidenceText(short iConf)
		{
			string sConf = ""; 
			switch (iConf)
			{
				default:
					break;
				case 1: 
					sConf = "0.0%";
					break;
				case 2: 
					sConf = "50.0%";
					break;
				case 3: 
					sConf = "60.0%";
					break;
				case 4: 
					sConf = "70.0%";
					break;
				case 5: 
					sConf = "80.0%";
					break;
				case 6: 
					sConf = "90.0%";
					break;
				case 7: 
					sConf = "99.0%";
					break;
				case 8: 
					sConf = "99.9%";
					break;
				case 9: 
					sConf = "99.99%";
					break;
				case 10: 
					sConf = "99.999%";
					break;
				case 11: 
					sConf = "99.9999%";
					break;
			}
			return sConf;
		}

		public void SetCovarianceFactors(double dCovXX, double dCovXY, double dCovXZ, 
			double dCovYY, double dCovYZ, double dCovZZ)
		{
			m_CurrentGPSQuality.m_dCovXX = dCovXX;
			m_CurrentGPSQuality.m_dCovXY = dCovXY;
			m_CurrentGPSQuality.m_dCovXZ = dCovXZ;
			m_CurrentGPSQuality.m_dCovYY = dCovYY;
			m_CurrentGPSQuality.m_dCovYZ = dCovYZ;
			m_CurrentGPSQuality.m_dCovZZ = dCovZZ;
		}
		public int BatteryALevel							{ get{return m_iBatteryALevel;}set{m_iBatteryALevel = value;}}
		public int BatteryBLevel							{ get{return m_iBatteryBLevel;}set{m_iBatteryBLevel = value;}}
		public int GSMLevel								{ get{return m_iGSMLevel;}set{m_iGSMLevel = value;}}
		public BubblePosition BubblePosition			{ get{return m_CurrentGPSQuality.m_BubblePos;}}
		public MIRITIA.Core.GPSPosition BasePosition		{ get{return m_BasePosition;}set{m_BasePosition = value;}}
		public string BaseName							{ get{return m_sBaseName;}set{m_sBaseName = value;}}
		public Satellites Satellites					{ get{return m_Satellites;}}
		public MIRITIA.Core.GPSPosition BaseShiftingFromRoverPosition{ get{return m_BaseShiftingFromRoverPosition;}set{m_BaseShiftingFromRoverPosition = value;}}
		#endregion

		#region	GPS POSITION

		///<summary>
		///When called, invalidate the current GPS position
		///</summary>
		public void InvalidatePosition()
		{
			m_CurrentGPSPosition.m_bValidPosition = false;
		}

		///<summary>
		///Set the current gps position from a GPSReceiver, up to date the direction, and check the quality
		///if event qualityChanged is set, this event will be invoqued when gps position quality test changes
		///</summary>
		///<param name="dLat">Latitude in radians</param>
		///<param name="dLong">Longitude in radians</param>
		///<param name="dHeight">calculated height in meters</param>
		///<param name="qualityChanged">invoqued when gps position quality test changes</param>
		public void SetPosition(double dLat, double dLong, double dHeight, OnGPSCheckQualityChangedEventHandler qualityChanged)
		{
			// The bipod shift is added before anything else, so the quality check, the direction
			// calculation, the stored position and every averaged epoch all use the shifted
			// coordinates, never the raw receiver values.
			dLat += m_BaseShiftingFromRoverPosition.Latitude;
			dLong += m_BaseShiftingFromRoverPosition.Longitude;
			dHeight += m_BaseShiftingFromRoverPosition.Height;

			// Quality Check
			if (m_ControlQuality.m_bDefined)
			{
				// The quality check runs on the quality fields as last set, before this position
				// is stored; the callback fires only when the pass/fail result flips, not on every
				// position.
				bool bCheck = CheckControlQuality();
				if (bCheck != m_ControlQuality.m_bCurrentQualityCheck)
				{
					// Flipping the flag is equivalent to assigning bCheck here, because this
					// branch is entered only when the two differ.
					m_ControlQuality.m_bCurrentQualityCheck = !m_ControlQuality.m_bCurrentQualityCheck;
					if (qualityChanged != null)
					{
						if (m_ControlQuality.m_bCurrentQualityCheck)
							qualityChanged.Invoke(true);
						else
							qualityChanged.Invoke(false);
					}
				}
			}
			else
			{
				// With no quality test defined every position counts as passing, so MeasureEpoch
				// accepts all epochs while measuring.
				m_ControlQuality.m_bCurrentQualityCheck = true;
				m_ControlQuality.m_bOutBecauseOfBubble = false;
			}

			//Calcul Direction
			if (m_CurrentGPSPosition.m_bManualCalcDirection)
			{
				double dDeltaLat	= dLat - m_CurrentGPSPosition.m_gpsPosition4Dir.Latitude;
				double dDeltaLong	= dLong - m_CurrentGPSPosition.m_gpsPosition4Dir.Longitude;
				// Movements below 1E-9 rad in both axes are ignored, so a stationary antenna keeps
				// its last direction instead of producing noise.
				if ((Math.Abs(dDeltaLat)>=1E-9) || (Math.Abs(dDeltaLong)>=1E-9))
				{
					// Longitude difference is scaled by the cosine of the mean latitude to turn it
					// into an east distance comparable with the latitude difference.
					double dDeltaEast	= dDeltaLong * Math.Cos((dLat + m_CurrentGPSPosition.m_gpsPosition4Dir.Latitude) / 2.0);
					// Converts the angular offset to meters on a sphere of radius 6378137 m; for
					// example a 1E-7 rad offset gives about 0.64 m.
					double dDist = Math.Sqrt(dDeltaEast * dDeltaEast + dDeltaLat * dDeltaLat) * 6378137.0;
					// The reference point for direction only moves once the antenna has travelled
					// at least 0.25 m, so short jitter never updates the heading.
					if (Math.Abs(dDist) >= 0.25)
					{
						m_CurrentGPSPosition.m_bValidDirection	= true;
						// Initial great-circle bearing from the reference point to the new point,
						// in radians; Atan2 keeps it in the range -pi..pi.
						m_CurrentGPSPosition.m_dDirection	= Math.Atan2(Math.Sin(dDeltaLong) * Math.Cos(dLat), Math.Cos(m_CurrentGPSPosition.m_gpsPosition4Dir.Latitude) * Math.Sin(dLat) - Math.Sin(m_CurrentGPSPosition.m_gpsPosition4Dir.Latitude) * Math.Cos(dLat) * Math.Cos(dDeltaLong));
						m_CurrentGPSPosition.m_gpsPosition4Dir.Latitude	= dLat;
						m_CurrentGPSPosition.m_gpsPosition4Dir.Longitude	= dLong;		
					}
				}
			}

			//Set Position
			m_CurrentGPSPosition.m_bValidPosition = true;
			m_CurrentGPSPosition.m_gpsPosition.Latitude	= dLat;
			m_CurrentGPSPosition.m_gpsPosition.Longitude	= dLong;
			m_CurrentGPSPosition.m_gpsPosition.Height		= dHeight;

			//Calculate Epoch
			if (m_CurrentGPSMeasure.m_bMeasuring)
				MeasureEpoch(m_CurrentGPSPosition.m_gpsPosition);

		}

		///<summary>
		///Get the current gps position (with antenna height correction)
		///</summary>
		///<param name="pos">current position: latitude and longitude in radians, height in meters</param>
		///<returns>true if current position is defined</returns>
		public bool GetPosition(out MIRITIA.Core.GPSPosition pos)
		{
			if (m_CurrentGPSPosition.m_bValidPosition)
			{
				pos.Latitude	= m_CurrentGPSPosition.m_gpsPosition.Latitude;
				pos.Longitude	= m_CurrentGPSPosition.m_gpsPosition.Longitude;
				// The antenna height is subtracted from the height only when reading; the stored
				// position keeps the antenna phase height.
				pos.Height		= m_CurrentGPSPosition.m_gpsPosition.Height - m_AntHeight;
				return true;
			}
			else
			{
				pos.Latitude	= 0.0;
				pos.Longitude	= 0.0;
				pos.Height		= 0.0;
				return false;
			}
		}

		public bool GetENZPosition(out MIRITIA.Core.XYZPoint pXYZpos)
		{
			MIRITIA.Core.GPSPosition pGPSpos;
			if ((OnCalculateNEZ != null ) && (GetPosition(out pGPSpos)))
			{
				// The grid result comes only from the OnCalculateNEZ handler; with no handler or
				// no valid position the point is zeroed with Z flagged as undefined.
				return OnCalculateNEZ(pGPSpos, out pXYZpos);
			}
			else
			{
				pXYZpos.X = 0.0;
				pXYZpos.Y = 0.0;
				pXYZpos.Z.IsValue = false;
				pXYZpos.Z.Value = 0.0;
				return false;
			}
		}

		public bool GetPosition(out MIRITIA.Core.GPSPosition pGPSpos, out bool bCoords, out MIRITIA.Core.XYZPoint pXYZpos)
		{
			// The return value says whether a geographic position exists; bCoords separately says
			// whether grid coordinates could be computed, so true with bCoords false is possible.
			if (GetPosition(out pGPSpos))
			{
				if (OnCalculateNEZ != null)
				{
					bCoords = OnCalculateNEZ(pGPSpos, out pXYZpos);
				}
				else
				{
					pXYZpos.X = 0.0;
					pXYZpos.Y = 0.0;
					pXYZpos.Z.IsValue = false;
					pXYZpos.Z.Value = 0.0;
					bCoords = false;
				}
				return true;
			}
			else
			{
				pXYZpos.X = 0.0;
				pXYZpos.Y = 0.0;
				pXYZpos.Z.IsValue = false;
				pXYZpos.Z.Value = 0.0;
				bCoords = false;
				return false;
			}
		}
		#endregion

		#region	GPS DIRECTION / SPEED
		///<summary>
		///Get the current GPS direction in radians
		///</summary>
		public double Direction{get{return m_CurrentGPSPosition.m_dDirection;}}

		///<summary>
		///Get the current GPS speed in meters per second (0 if not defined)
		///</summary>
		public double Speed
		{
			get
			{
				if (m_CurrentGPSPosition.m_bValidSpeed)
					return m_CurrentGPSPosition.m_dSpeed;
				else
					return 0.0;
			}
		}

		///<summary>
		///Set current GPS Direction and Speed
		///</summary>
		///<param name="bDirection">if true means that gps direction is defined</param>
		///<param name="dAngle">direction of movement in radians if defined</param>
		///<param name="bSpeed">if true means that gps speed is defined</param>
		///<param name="dSpeed">speed of movement in m/s if defined</param>
		public void SetDirectionSpeed(bool bDirection, double dAngle, bool bSpeed, double dSpeed)
		{
			// A direction from the receiver switches off the direction computed in SetPosition;
			// speed is updated only together with a direction.
			if (bDirection == true)
			{
				m_CurrentGPSPosition.m_bManualCalcDirection = false;
				m_CurrentGPSPosition.m_bValidDirection	= bDirection;
				m_CurrentGPSPosition.m_dDirection		= dAngle;
				m_CurrentGPSPosition.m_bValidSpeed		= bSpeed;
				m_CurrentGPSPosition.m_dSpeed			= dSpeed;
			}
			else
			{
				// Without a receiver direction, SetPosition computes it from successive positions;
				// the stored speed keeps its previous value.
				m_CurrentGPSPosition.m_bManualCalcDirection = true;
			}
		}
		#endregion

		#region	GPS CONTROL QUALITY
		///<summary>
		///Set the gps quality check. CheckControlQuality method should be used for a test
		///</summary>
		///<param name="bRMS">if true means the current test use RMS 2D and 3D</param>
		///<param name="dHRMS">max accepted RMS 2D</param>
		///<param name="dVRMS">max accepted RMS 3D</param>
		///<param name="bDOP">if true means the current test use DOP</param>
		///<param name="dMaxDOP">max accepted DOP</param>
		///<param name="bSatellites">if true means the current test use minimum number of satellites</param>
		///<param name="iMinSatellites">minimum number of satellites values</param>
		///<param name="bCheckBubble">if true means the current test use pole bubble</param>
		///<param name="CheckEBubbleType">sensors check mode</param>
		///<param name="dBubbleMaxErr">pole bubble max error values</param>
		///<param name="bCheckFixedPosition">if true means the current test requires an RTK fixed position</param>
		public void SetControlQuality(bool bRMS, float dHRMS, float dVRMS, 
			bool bDOP, float dMaxDOP,
			bool bSatellites, int iMinSatellites, 
			bool bCheckBubble, TCheckSensorsMode CheckEBubbleType, float dBubbleMaxErr, bool bCheckFixedPosition)
		{
			m_ControlQuality.m_bDefined = true;
			m_ControlQuality.m_bCheckFixedPosition = bCheckFixedPosition;
			m_ControlQuality.m_bCondCheckRMS = bRMS;
			m_ControlQuality.m_dCondHRMSMax = dHRMS;
			m_ControlQuality.m_dCondVRMSMax	= dVRMS;
			m_ControlQuality.m_bCondCheckDOP = bDOP;
			m_ControlQuality.m_dCondDOPMax = dMaxDOP;
			m_ControlQuality.m_bCondCheckSat = bSatellites;
			m_ControlQuality.m_iCondSatMin = iMinSatellites;
			// With a tilted-pole receiver the pole bubble is never part of the test, and the
			// previous max bubble error is left as it was.
			if (CheckEBubbleType == TCheckSensorsMode.TiltedPoleGPSReceiver)
			{
				m_ControlQuality.m_bCondCheckEBubble = false;
			}
			else
			{
				m_ControlQuality.m_bCondCheckEBubble = bCheckBubble;
				m_ControlQuality.m_dCondEBubbleMaxErr = dBubbleMaxErr;
			}
			// The sensor mode is always passed on to the bubble, even when the bubble check is
			// off.
			this.BubblePosition.CheckEBubbleType = CheckEBubbleType;
		}
		///<summary>
		///reset the gps quality check
		///</summary>
		public void ResetControlQuality()
		{
			// dans le cas où on déconnecte le GPS
			m_ControlQuality.m_bDefined = false;
			// Only the switches are cleared; the thresholds stay and are used again by the next
			// SetControlQuality.
			m_ControlQuality.m_bCheckFixedPosition = false;
			m_ControlQuality.m_bCondCheckRMS = false;
			m_ControlQuality.m_bCondCheckEBubble = false;
			m_ControlQuality.m_bCondCheckDOP = false;
			m_ControlQuality.m_bCondCheckSat = false;
		}
		#endregion

		#region	GPS ANTENNA HEIGHT
		///<summary>
		///Set/Get Current Antenna Height in meters. OnChangeAntennaHeight event will be invoqued if not NULL
		///</summary>
		public double AntennaHeight
		{
			get
			{   
				return m_AntHeight;
			}
			set
			{
				if (m_AntHeight != value)
				{
					m_AntHeight = value;
					if (OnChangeAntennaHeight != null)
						OnChangeAntennaHeight(m_AntHeight);
				}
			}
		}
		#endregion

		#region	GPS MEAN POSITION
		public void StartMeasure(int iEpochs)
		{
			// Zero ticks marks the start time as unset; MeasureEpoch fills it from the first
			// accepted epoch.
			m_CurrentGPSMeasure.UTCTimeStart = new DateTime(0);
			m_CurrentGPSMeasure.UTCTimeEnd = new DateTime(0);
			m_CurrentGPSMeasure.m_bMeasuring = true;
			m_CurrentGPSMeasure.m_bAddingEpoch = false;
			// The epoch target is stored in the quality settings, so it survives StopMeasure and
			// RestartMeasure, but a new StartMeasure overrides it.
			m_ControlQuality.m_iCondEpochsMax = iEpochs;
			m_CurrentGPSMeasure.m_iEpochs = 0;
			m_CurrentGPSMeasure.m_pPosition.Reset();
			m_CurrentGPSMeasure.m_iGPSCount	= 0;
			m_CurrentGPSMeasure.m_iGLSCount 	= 0;
			m_CurrentGPSMeasure.m_iBDUCount 	= 0;
			m_CurrentGPSMeasure.m_iSBASCount = 0;
			m_CurrentGPSMeasure.m_iGALCount = 0;
			m_CurrentGPSMeasure.m_dHRMS		= 0.0f;
			m_CurrentGPSMeasure.m_dVRMS		= 0.0f;
			m_CurrentGPSMeasure.m_FixQuality	= GPSFixQuality.fqUnknown;
			m_CurrentGPSMeasure.m_dHDOP		= 0;
			m_CurrentGPSMeasure.m_dVDOP		= 0;
			m_CurrentGPSMeasure.m_dPDOP		= 0;
			m_CurrentGPSMeasure.m_dGDOP		= 0;

			m_CurrentGPSMeasure.vLat.Clear();
			m_CurrentGPSMeasure.vLong.Clear();
			m_CurrentGPSMeasure.vElev.Clear();
		}

		public void StopMeasure()
		{
			m_CurrentGPSMeasure.m_bMeasuring = false;
		}

		public void RestartMeasure()
		{
			// Resumes without clearing the sums, so epochs already taken stay in the average.
			m_CurrentGPSMeasure.m_bMeasuring = true;
		}
		public bool Measuring {get{return m_CurrentGPSMeasure.m_bMeasuring;}}
		public short MeasuredEpochs {get {return m_CurrentGPSMeasure.m_iEpochs;} set{m_CurrentGPSMeasure.m_iEpochs = value;}}
		public float AntennaTilt{get {return m_CurrentGPSMeasure.m_dAntennaTilt;}}
		#endregion

		#region	GPS QUALITY CHECK

		///<summary>
		///returns the gps quality condition check
		///</summary>
		///<returns>true if quality test succeed</returns>
		public bool ControlQualityStatus{get{return m_ControlQuality.m_bCurrentQualityCheck;}}
		public bool QualityOutBecauseOfBubble {get{return m_ControlQuality.m_bOutBecauseOfBubble;}}

		public bool CheckControlQuality()
		{
			// Always dispatches to CheckControlQualityStd, the only handler assigned to
			// OnQualityCheck.
			return OnQualityCheck.Invoke();
		}

		public bool CheckPDOP()
		{
			// Equality passes: a PDOP equal to the maximum is accepted.
			return (m_CurrentGPSQuality.m_dPDOP <= m_ControlQuality.m_dCondDOPMax);
		}
		public bool CheckGDOP()
		{
			return (m_CurrentGPSQuality.m_dGDOP <= m_ControlQuality.m_dCondDOPMax);
		}
		private bool CheckControlQualityStd()
		{
			bool bQuality = true;
			// The bubble flag is cleared on every check, so it only reflects the current reading.
			m_ControlQuality.m_bOutBecauseOfBubble = false;
			if (m_ControlQuality.m_bCheckFixedPosition)
				bQuality = (m_CurrentGPSQuality.m_FixQuality == GPSFixQuality.fqRTKFixed);
			if (bQuality)
			{
				if (m_ControlQuality.m_bCondCheckRMS)
				{
					// Both RMS limits must be met; equality passes.
					bQuality = ((m_CurrentGPSQuality.m_dHRMS <= m_ControlQuality.m_dCondHRMSMax) && (m_CurrentGPSQuality.m_dVRMS <= m_ControlQuality.m_dCondVRMSMax));
				}			
				if ((bQuality) && (m_ControlQuality.m_bCondCheckDOP))
				{
					bQuality = OnDOPCheck();
				}
				if ((bQuality) && (m_ControlQuality.m_bCondCheckSat))
				{
					bQuality = (this.Satellites.UsedSatellites >= m_ControlQuality.m_iCondSatMin);
				}
				if ((bQuality) && (m_ControlQuality.m_bCondCheckEBubble))
				{
					float dPitch; float dRoll;
					// The bubble never makes bQuality false; it only sets m_bOutBecauseOfBubble,
					// which MeasureEpoch checks separately to refuse epochs.
					bool bBubbleOnline = m_CurrentGPSQuality.m_BubblePos.GetCurrentBubblePosition(out dRoll, out dPitch);
					if (bBubbleOnline)
					{
						if (Math.Abs(dRoll) > m_ControlQuality.m_dCondEBubbleMaxErr || 
							Math.Abs(dPitch) > m_ControlQuality.m_dCondEBubbleMaxErr)
						{
							m_ControlQuality.m_bOutBecauseOfBubble = true;
						}
					}
					else
					{
						// A bubble that does not answer counts as out of level, so epochs are
						// refused while it is offline.
						m_ControlQuality.m_bOutBecauseOfBubble = true;
					}
				}
			}
			return bQuality;

		}


		///<summary>
		///return the current gps correction delay (if available depending of the base configuration)
		///</summary>
		///<returns>delay in secondes</returns>
		public short RTKCorrectionDelay()
		{
			return m_CurrentGPSQuality.m_iAGE;
		}
		#endregion

		#region GPS RECEIVER MEASURE HANDLERS
		//Repeated method to measure a epoch; invoked by SetPosition
		private void MeasureEpoch(MIRITIA.Core.GPSPosition position)
		{
			// m_bAddingEpoch guards against re-entry from the handlers invoked below; epochs are
			// added only when the last check passed and the pole is level.
			if (!m_CurrentGPSMeasure.m_bAddingEpoch && (m_CurrentGPSMeasure.m_iEpochs <= m_ControlQuality.m_iCondEpochsMax) && ControlQualityStatus && !m_ControlQuality.m_bOutBecauseOfBubble)
			{
				m_CurrentGPSMeasure.m_bAddingEpoch = true;
				m_CurrentGPSMeasure.m_iEpochs++;
				m_CurrentGPSMeasure.vLat.Add(position.Latitude);
				m_CurrentGPSMeasure.vLong.Add(position.Longitude);
				m_CurrentGPSMeasure.vElev.Add(position.Height);
				// Positions are summed here and divided by the epoch count in MeasurePosition; for
				// example 3 epochs of heights 10.0, 10.2 and 10.4 sum to 30.6 and average 10.2.
				m_CurrentGPSMeasure.m_pPosition.Latitude = m_CurrentGPSMeasure.m_pPosition.Latitude + position.Latitude;
				m_CurrentGPSMeasure.m_pPosition.Longitude = m_CurrentGPSMeasure.m_pPosition.Longitude + position.Longitude;
				m_CurrentGPSMeasure.m_pPosition.Height = m_CurrentGPSMeasure.m_pPosition.Height + position.Height;
				m_CurrentGPSMeasure.m_FixQuality = m_CurrentGPSQuality.m_FixQuality;
				// Satellite counts keep the minimum seen over the epochs, the first epoch seeding
				// each value.
				if ((m_CurrentGPSMeasure.m_iEpochs == 1) || (this.Satellites.UsedSatellitesGPS < m_CurrentGPSMeasure.m_iGPSCount))
					m_CurrentGPSMeasure.m_iGPSCount = this.Satellites.UsedSatellitesGPS;
				if ((m_CurrentGPSMeasure.m_iEpochs == 1) || (this.Satellites.UsedSatellitesGLONASS < m_CurrentGPSMeasure.m_iGLSCount))
					m_CurrentGPSMeasure.m_iGLSCount = this.Satellites.UsedSatellitesGLONASS;
				if ((m_CurrentGPSMeasure.m_iEpochs == 1) || (this.Satellites.UsedSatellitesBEIDOU < m_CurrentGPSMeasure.m_iBDUCount))
					m_CurrentGPSMeasure.m_iBDUCount = this.Satellites.UsedSatellitesBEIDOU;
				if ((m_CurrentGPSMeasure.m_iEpochs == 1) || (this.Satellites.UsedSatellitesSBAS < m_CurrentGPSMeasure.m_iSBASCount))
					m_CurrentGPSMeasure.m_iSBASCount = this.Satellites.UsedSatellitesSBAS;
				if ((m_CurrentGPSMeasure.m_iEpochs == 1) || (this.Satellites.UsedSatellitesGALILEO < m_CurrentGPSMeasure.m_iGALCount))
					m_CurrentGPSMeasure.m_iGALCount = this.Satellites.UsedSatellitesGALILEO;
				// RMS values keep the maximum seen over the epochs, so the measure reports its
				// worst epoch.
				if ((m_CurrentGPSMeasure.m_iEpochs == 1) || (m_CurrentGPSQuality.m_dHRMS > m_CurrentGPSMeasure.m_dHRMS))
					m_CurrentGPSMeasure.m_dHRMS = m_CurrentGPSQuality.m_dHRMS;
				if ((m_CurrentGPSMeasure.m_iEpochs == 1) || (m_CurrentGPSQuality.m_dVRMS > m_CurrentGPSMeasure.m_dVRMS))
					m_CurrentGPSMeasure.m_dVRMS = m_CurrentGPSQuality.m_dVRMS;
				if ((m_CurrentGPSMeasure.m_iEpochs == 1) || (m_CurrentGPSQuality.m_dXRMS > m_CurrentGPSMeasure.m_dXRMS))
					m_CurrentGPSMeasure.m_dXRMS = m_CurrentGPSQuality.m_dXRMS;
				if ((m_CurrentGPSMeasure.m_iEpochs == 1) || (m_CurrentGPSQuality.m_dYRMS > m_CurrentGPSMeasure.m_dYRMS))
					m_CurrentGPSMeasure.m_dYRMS = m_CurrentGPSQuality.m_dYRMS;
				// DOP values are not aggregated; the last accepted epoch wins.
				m_CurrentGPSMeasure.m_dHDOP = m_CurrentGPSQuality.m_dHDOP;
				m_CurrentGPSMeasure.m_dPDOP		= m_CurrentGPSQuality.m_dPDOP;
				m_CurrentGPSMeasure.m_dVDOP		= m_CurrentGPSQuality.m_dVDOP;
				m_CurrentGPSMeasure.m_dGDOP		= m_CurrentGPSQuality.m_dGDOP;
				if (m_CurrentGPSMeasure.UTCTimeStart.Ticks == 0)
					m_CurrentGPSMeasure.UTCTimeStart = this.UTCTime;
				m_CurrentGPSMeasure.UTCTimeEnd = this.UTCTime;
				// Invoked without a null test, so a subscriber must be attached before a measure
				// starts.
				OnMeasuredEpoch(m_CurrentGPSMeasure.m_iEpochs);
				// Completion needs an exact match; a target of 0 or below is never reached by
				// counting and the measure then runs until stopped or forced.
				if (m_CurrentGPSMeasure.m_iEpochs == m_ControlQuality.m_iCondEpochsMax)
				{
					// on sauvegarde les facteurs de variance covariance
					m_CurrentGPSMeasure.m_dCovXX = m_CurrentGPSQuality.m_dCovXX;
					m_CurrentGPSMeasure.m_dCovXY = m_CurrentGPSQuality.m_dCovXY;
					m_CurrentGPSMeasure.m_dCovXZ = m_CurrentGPSQuality.m_dCovXZ;
					m_CurrentGPSMeasure.m_dCovYY = m_CurrentGPSQuality.m_dCovYY;
					m_CurrentGPSMeasure.m_dCovYZ = m_CurrentGPSQuality.m_dCovYZ;
					m_CurrentGPSMeasure.m_dCovZZ = m_CurrentGPSQuality.m_dCovZZ;

					// store antenna tilt
					m_CurrentGPSMeasure.m_dAntennaTilt = m_CurrentGPSQuality.m_BubblePos.GetCurrentTilt();
					StopMeasure();
					// The measure is stopped before the completion event, so a handler sees
					// Measuring false and may start a new measure.
					OnMeasureCompleted();
				}
				// Cleared last, so an epoch arriving from inside the event handlers is ignored.
				m_CurrentGPSMeasure.m_bAddingEpoch = false;
			}
		}

		///<summary>
		///Force quality measure to be finished
		///</summary>
		public void ForceMeasureCompleted()
		{
			// on sauvegarde les facteurs de variance covariance
			m_CurrentGPSMeasure.m_dCovXX = m_CurrentGPSQuality.m_dCovXX;
			// Completes with whatever epochs were collected, even none, and raises
			// OnMeasureCompleted without a null test.
			m_CurrentGPSMeasure.m_dCovXY = m_CurrentGPSQuality.m_dCovXY;
			m_CurrentGPSMeasure.m_dCovXZ = m_CurrentGPSQuality.m_dCovXZ;
			m_CurrentGPSMeasure.m_dCovYY = m_CurrentGPSQuality.m_dCovYY;
			m_CurrentGPSMeasure.m_dCovYZ = m_CurrentGPSQuality.m_dCovYZ;
			m_CurrentGPSMeasure.m_dCovZZ = m_CurrentGPSQuality.m_dCovZZ;

			// store antenna tilt
			m_CurrentGPSMeasure.m_dAntennaTilt = m_CurrentGPSQuality.m_BubblePos.GetCurrentTilt();
			StopMeasure();
			OnMeasureCompleted();

		}

		///<summary>
		///return the average of all measured epoches
		///</summary>
		///<param name="gps_position">average of all measured epoches</param>
		///<param name="bCoords">true if coords are defined</param>
		///<param name="position">average of all measured epoches in local coords</param>
		///<returns>number of accumulated epochs, 0 and default values if none epoch has been currently measured</returns>
		public int MeasurePosition(out MIRITIA.Core.GPSPosition gps_position, out bool bCoords, out MIRITIA.Core.XYZPoint position)
		{
			int iReturn;
			// Grid coordinates are computed from the averaged position, which already has the
			// antenna height removed.
			if ((iReturn = MeasurePosition(out gps_position)) > 0)
			{
				if (OnCalculateNEZ != null)
				{
					bCoords = OnCalculateNEZ(gps_position, out position);
				}
				else
				{
					position.X = 0.0;
					position.Y = 0.0;
					position.Z.IsValue = false;
					position.Z.Value = 0.0;
					bCoords = false;
				}
				return iReturn;
			}
			else
			{
				gps_position = new GPSPosition(){};
				position = new XYZPoint(){};
				bCoords = false;
				return 0;
			}
		}

		///<summary>
		///return the average of all measured epoches
		///</summary>
		///<param name="gps_position">average of all measured epoches</param>
		///<returns>number of accumulated epochs, 0 and a default position if none epoch has been currently measured</returns>
		public int MeasurePosition(out MIRITIA.Core.GPSPosition gps_position)
		{
			if (m_CurrentGPSMeasure.m_iEpochs > 0)
			{
				// Dividing by m_iEpochs is guarded by the test above; with no epoch a default
				// position and 0 are returned.
				gps_position.Latitude	= m_CurrentGPSMeasure.m_pPosition.Latitude / m_CurrentGPSMeasure.m_iEpochs;
				gps_position.Longitude	= m_CurrentGPSMeasure.m_pPosition.Longitude / m_CurrentGPSMeasure.m_iEpochs;
				// The antenna height in effect now is subtracted, not the one in effect during the
				// epochs.
				gps_position.Height		= m_CurrentGPSMeasure.m_pPosition.Height /m_CurrentGPSMeasure.m_iEpochs - m_AntHeight;
				return (m_CurrentGPSMeasure.m_iEpochs);
			}
			else
			{
				gps_position = new GPSPosition(){};
				return 0;
			}
		}

		///<summary>
		///return the quality infos of all measured epochs
		///</summary>
		///<param name="iEpochs">number of accumulated epochs</param>
		///<param name="dDevStdH">horizontal standard deviation of the measured epochs in meters</param>
		///<param name="dDevStdV">vertical standard deviation of the measured epochs</param>
		///<param name="UTCStart">start time of accumulated epochs</param>
		///<param name="UTCEnd">stop time of accumulated epochs</param>
		public void MeasureQuality(out int iEpochs, out GPSFixQuality fixQ, 
			out short iGPSCount, out short iGLSCount, out short iBDUCount, out short iGALCount,
			out float dHRMS, out float dVRMS, out float dXRMS, out float dYRMS,
			out double dDevStdH, out double dDevStdV,
			out float dHDOP, out float dPDOP, out float dVDOP, out float dGDOP,
			out System.DateTime UTCStart, out System.DateTime UTCEnd)
		{
			iEpochs = m_CurrentGPSMeasure.m_iEpochs;
			fixQ = m_CurrentGPSMeasure.m_FixQuality;
			iGPSCount	= m_CurrentGPSMeasure.m_iGPSCount;
			iGLSCount = m_CurrentGPSMeasure.m_iGLSCount;
			iBDUCount = m_CurrentGPSMeasure.m_iBDUCount;
			iGALCount = m_CurrentGPSMeasure.m_iGALCount;
			dHRMS		= m_CurrentGPSMeasure.m_dHRMS;
			dVRMS		= m_CurrentGPSMeasure.m_dVRMS;
			dXRMS		= m_CurrentGPSMeasure.m_dXRMS;
			dYRMS		= m_CurrentGPSMeasure.m_dYRMS;
			// Longitude and latitude spreads, in radians, are turned into meters on a 6378137 m
			// sphere; the longitude spread is not scaled by the cosine of latitude, so east spread
			// grows with latitude.
			double dHStdX = MIRITIA.Core.Maths.CalcStandardDeviation(m_CurrentGPSMeasure.vLong) * 6378137.0;
			double dHStdY = MIRITIA.Core.Maths.CalcStandardDeviation(m_CurrentGPSMeasure.vLat) * 6378137.0;
			// Combines the two horizontal spreads; for example 0.003 m and 0.004 m give 0.005 m.
			dDevStdH = Math.Sqrt(dHStdX * dHStdX + dHStdY * dHStdY);
			// Heights are already in meters, so no scaling is applied.
			dDevStdV = MIRITIA.Core.Maths.CalcStandardDeviation(m_CurrentGPSMeasure.vElev);
			dHDOP		= m_CurrentGPSMeasure.m_dHDOP;
			dPDOP		= m_CurrentGPSMeasure.m_dPDOP;
			dVDOP		= m_CurrentGPSMeasure.m_dVDOP;
			dGDOP		= m_CurrentGPSMeasure.m_dGDOP;
			// Both times stay at zero ticks when no epoch has been accepted.
			UTCStart	= m_CurrentGPSMeasure.UTCTimeStart;
			UTCEnd	= m_CurrentGPSMeasure.UTCTimeEnd;
		}

		///<summary>
		///return the variance covariance factors saved at the end of the measure
		///</summary>
		public void MeasureCovarianceFactors(out double dCovXX, out double dCovXY, out double dCovXZ,
			out double dCovYY, out double dCovYZ, out double dCovZZ)
		{
			// Holds the factors saved at completion; before the first completion they are the
			// struct's default values.
			dCovXX = m_CurrentGPSMeasure.m_dCovXX;
			dCovXY = m_CurrentGPSMeasure.m_dCovXY;
			dCovXZ = m_CurrentGPSMeasure.m_dCovXZ;
			dCovYY = m_CurrentGPSMeasure.m_dCovYY;
			dCovYZ = m_CurrentGPSMeasure.m_dCovYZ;
			dCovZZ = m_CurrentGPSMeasure.m_dCovZZ;

		}
		#endregion
	}

	#endregion

}
