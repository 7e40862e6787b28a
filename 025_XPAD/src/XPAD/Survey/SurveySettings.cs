using Surveying;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Monitor;
using XPAD.Surfaces;

namespace XPAD.Survey
{
	/// <summary>
	/// Class SurveySettings - contains all survey settings used by the application
	/// </summary>
	public partial class SurveySettings
	{
		/// <summary>
		/// Create SurveySettings object
		/// </summary>
		/// <param name="doc"></param>
		public SurveySettings( CommandLineInvoker doc )
		{
			// The owner document is kept so the reference surface can be looked up in its account
			// list and the sensor settings read from its survey configuration.
			m_Doc = doc;
			// Every field gets a default here. Load only overwrites the fields present in the
			// stored record's version, so older records keep these defaults for the newer fields.
			Reset();
		}

		/// <summary>
		/// Reset all data to default
		/// </summary>
		public void Reset()
		{
			// POS_NULL marks the settings as never stored, so the next Save appends a new record
			// instead of editing one.
			StreamPosition = RecordFile.POS_NULL;

			// Both of these flags are set by default. CheckFixedPosition reads its flag inverted,
			// so setting SuCheckFixedPosition turns that check off.
			Options = TSurveyOptions.SuCheckFixedPosition | TSurveyOptions.SuCheckLocalizationArea;
			SecsOnPoint = 12;
			HRMSMax = 2.5f;
			VRMSMax = 2.5f;
			AutoMode = TSurveyAutoMode.AutomOnTime;
			EveryTime = 1.5f;
			EveryDist2D = 5.0f;
			EveryDist3D = 5.0f;
			MaxAntennaMov = 1;
			StopTime = 1.5f;
			MaxDepthMov = 5.0F;
			Dummy = 0.0f;
			StakeoutSlopeTolerance = 0.0f;

			VocalInfo = false;
			NextClosestPoint = true;
			ReferenceGPS = TGPSStakeoutReference.GstRefTopod;
			ListStakedPoint = "";
			DisplayDrawing = false;
			OccupationTime = 5;
			LoggingRate = 1;
			LogFile = "";

			SecsOnPointPP = 30;
			SecsOnPointMasterPoint = 15;
			AverageElevation.IsValue = false;
			AverageElevation.Value = 0;
			ScaleFactor.IsValue = false;
			ScaleFactor.Value = 0;

			TPSHATolerance =  0.001;
			TPSVATolerance =  0.001;
			TPSSDTolerance =  0.0006;

			SetHorizAngleMode = TPSSetHorizontalAngleMode.Degs0;
			ReferenceTPS = TTPSStakeoutReference.RefTPS;

			DistanceTolerance = 0.002f;
			ElevTolerance = 0.002f;
			ToleranceMode = 0;
			ConfirmBeforeStore = false;
			MeasureAfterQuickCode = false;

			CompassLimit = 2.0f;
			SatellitesMin = 6;
			DOPMax = 5.0f;

			EBubbleMaxErr = 25;
			MultipleCodeLevel = 0;
			// The default separator comes from the string table. Records from version 68 onward
			// overwrite it with the stored value.
			MultipleCodeSeparator = StringTable.GetString2( 3642 );
			AverageHMax = 2.5f;
			AverageVMax = 2.5f;
			GISAttributeLineAllPoints = false;
			StakeoutRefPoint = null;
			// This also resets the surface id to POS_NULL, so a reset never keeps a surface from
			// another project loaded or indexed.
			UnloadReferenceSurface();
 	
			// A fresh instance is created so that Load, which writes into ScanningSettings, never
			// touches an object shared with a copy.
			ScanningSettings = new SurveyScanningSettings();
		}

		/// <summary>
		/// Load data
		/// </summary>
		/// <param name="db"></param>
		/// <param name="iPos"></param>
		/// <param name="iVersion"></param>
		public void Load( RecordFile db, long iPos, ushort iVersion )
		{
			// Keeping the record position lets a later Save edit this record in place instead of
			// appending a duplicate.
			StreamPosition = iPos;
			// The read order and types must match Save exactly. Any change to one must be made to
			// the other, and a version gate must be added here.
			SecsOnPoint = db.ReadShort();
			// This short is written as a constant by Save and is skipped on load.
			db.ReadShort();
			Options = (TSurveyOptions)db.ReadInt();
			HRMSMax = db.ReadFloat();
			VRMSMax = db.ReadFloat();
			// This is also a constant short written by Save and ignored on load.
			db.ReadShort();
			AutoMode = (TSurveyAutoMode)db.ReadShort();
			EveryTime = db.ReadFloat();
			EveryDist2D = db.ReadFloat();
			EveryDist3D = db.ReadFloat();
			MaxAntennaMov = db.ReadFloat();
			StopTime = db.ReadFloat();
			Dummy = db.ReadFloat();
			VocalInfo = db.ReadBool();
			NextClosestPoint = db.ReadBool();
			ReferenceGPS = (TGPSStakeoutReference)db.ReadShort();
			ListStakedPoint = db.ReadString();
			DisplayDrawing = db.ReadBool();
			OccupationTime = db.ReadShort();
			LoggingRate = db.ReadShort();
			LogFile = db.ReadString();
			// Each newer field block is read only when the record version is high enough. Fields
			// of a record older than their version keep the defaults set by Reset.
			if (iVersion >= 57)
			{
				SecsOnPointPP = db.ReadShort();
				if (iVersion >= 58)
				{
					StakeoutSlopeTolerance = db.ReadFloat();
					if (iVersion >= 60)
					{
						AverageElevation = db.ReadXDouble();
						ScaleFactor = db.ReadXDouble();

						TPSHATolerance = db.ReadDouble();
						TPSVATolerance = db.ReadDouble();
						TPSSDTolerance = db.ReadDouble();

						SetHorizAngleMode = (TPSSetHorizontalAngleMode) db.ReadShort();
						
						if (iVersion >= 61)
						{
							ReferenceTPS = (TTPSStakeoutReference) db.ReadShort();
							if (iVersion >= 62)
							{
								// Parametri per la definizione delle condizioni di ON POINT dei punti
								DistanceTolerance = db.ReadFloat();
								ElevTolerance = db.ReadFloat();
								ToleranceMode = db.ReadShort();
								ConfirmBeforeStore = db.ReadBool();
								if (iVersion >= 64)
								{
									MeasureAfterQuickCode = db.ReadBool();
									if (iVersion >= 65)
									{
										CompassLimit = db.ReadFloat();
										if (iVersion >= 67)
										{
											SatellitesMin = db.ReadShort();
											DOPMax = db.ReadFloat();
											EBubbleMaxErr = db.ReadFloat();
											if (iVersion >= 68)
											{
												MultipleCodeLevel = db.ReadShort();
												MultipleCodeSeparator = db.ReadString();
												if (iVersion >= 71)
												{
													AverageHMax = db.ReadFloat();
													AverageVMax = db.ReadFloat();
													if (iVersion >= 72)
													{
														MaxDepthMov = db.ReadFloat();
														if (iVersion >= 74)
														{
															// The id is only restored here. The surface itself
															// is resolved later by LoadReferenceSurface.
															m_ReferenceSurfaceId = db.ReadUInt();
															
															// The scanning block sits beside the version 77
															// check, not inside it, so a version 76 record reads
															// the scanning fields and then stops.
															if (iVersion >= 76)
															{
																ScanningSettings.DrawScanArea = db.ReadBool();
																ScanningSettings.ScanRadius = db.ReadDouble();
																ScanningSettings.PrefixScanCenterName = db.ReadString();
																ScanningSettings.PrefixTargetCenterName = db.ReadString();
																ScanningSettings.ScanPanelControl = db.ReadBool();
															}

															if (iVersion >= 77)
															{
																SecsOnPointMasterPoint = db.ReadShort();
																if (iVersion >= 78)
																{
																	GISAttributeLineAllPoints = db.ReadBool();

																	if (iVersion >= 80)
																	{
																		// From version 80 onward these values are read only
																		// to move past them. Their number and types must
																		// stay in step with the values Save writes from
																		// ResourceIds.
																		db.ReadShort();
																		db.ReadBool();
																		db.ReadShort();
																		db.ReadShort();

																		db.ReadBool();
																		db.ReadShort();
																		db.ReadShort();

																		db.ReadBool();

																		db.ReadFloat();
																		db.ReadFloat();

																		db.ReadDouble();

																		db.ReadShort();
																		db.ReadShort();
																		db.ReadShort();

																		if (iVersion >= 81)
																		{
																			db.ReadShort();
																			if (iVersion >= 82)
																			{
																				db.ReadShort();
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Save data
		/// </summary>
		/// <param name="db"></param>
		public void Save( RecordFile db )
		{
			// Locking on the database's SyncRoot keeps the append or edit, the writes and the
			// commit from interleaving with other writers of the same file.
			lock (db.SyncRoot)
			{
				bool bSave;
				if (StreamPosition == RecordFile.POS_NULL)
				{
					// A new record is stamped with the record version obtained from ResourceIds.
					// Load uses that number to decide which blocks are present.
					StreamPosition = db.AppendRecord( (short)TDBCodes.DBSurveySetting, (ushort)ResourceIds.GetInt( 104746 ), RecordFile.MIN_STD_REC );
					// A position at or below POS_NULL means the append failed, and then nothing is
					// written.
					bSave = StreamPosition > RecordFile.POS_NULL;
				}
				else
				{
					// If the existing record cannot be opened for editing, the save is skipped and
					// the stored data stays as it was.
					bSave = db.TryBeginEdit( StreamPosition );
				}
				
				if (bSave)
				{

          // Save always writes the full layout, so the record version stamped on append must be
          // one that makes Load read every block below.
          db.Write( SecsOnPoint );
					// These constant shorts fill the slots that Load reads and discards.
					db.Write( (short) 2 );
          db.Write( (int)Options );
					db.Write( HRMSMax );
					db.Write( VRMSMax );
					db.Write( (short) 1 );
					db.Write( (short)AutoMode );
					db.Write( EveryTime );
					db.Write( EveryDist2D );
					db.Write( EveryDist3D );
					db.Write( MaxAntennaMov );
					db.Write( StopTime );
					db.Write( Dummy );
					db.Write( VocalInfo );
					db.Write( NextClosestPoint );
					db.Write( (short)ReferenceGPS );
					db.WriteString( ListStakedPoint );
					db.Write( DisplayDrawing );
					db.Write( OccupationTime );
					db.Write( LoggingRate );
					db.WriteString( LogFile );
					db.Write( SecsOnPointPP );
					db.Write( StakeoutSlopeTolerance );

					db.Write( AverageElevation );
					db.Write( ScaleFactor );

					db.Write( TPSHATolerance );
					db.Write( TPSVATolerance );
					db.Write( TPSSDTolerance );
					db.Write( (short)SetHorizAngleMode );
					db.Write( (short)ReferenceTPS );

					db.Write( DistanceTolerance );
					db.Write( ElevTolerance );
					db.Write( ToleranceMode );
					db.Write( ConfirmBeforeStore );
					db.Write( MeasureAfterQuickCode );

					db.Write( CompassLimit );
					db.Write( SatellitesMin );
					db.Write( DOPMax );
					db.Write( EBubbleMaxErr );

					db.Write( MultipleCodeLevel );
					db.WriteString( MultipleCodeSeparator );
					db.Write( AverageHMax );
					db.Write( AverageVMax );
					db.Write( MaxDepthMov );

					db.Write( m_ReferenceSurfaceId );

					db.Write( ScanningSettings.DrawScanArea );
					db.Write( ScanningSettings.ScanRadius );
					db.WriteString( ScanningSettings.PrefixScanCenterName );
					db.WriteString( ScanningSettings.PrefixTargetCenterName );
					db.Write( ScanningSettings.ScanPanelControl );

					db.Write( SecsOnPointMasterPoint );
					db.Write( GISAttributeLineAllPoints );
					// These values come from ResourceIds and not from this object. Load reads them
					// back only to skip them.
					db.Write( (short)ResourceIds.GetInt( 104766 ) );
					db.Write( ResourceIds.GetInt( 104770 ) != 0 );
					db.Write( (short)ResourceIds.GetInt( 104774 ) );
					db.Write( (short)ResourceIds.GetInt( 104778 ) );
					db.Write( ResourceIds.GetInt( 104782 ) != 0 );
					db.Write( (short)ResourceIds.GetInt( 104786 ) );
					db.Write( (short)ResourceIds.GetInt( 104790 ) );
					db.Write( ResourceIds.GetInt( 104794 ) != 0 );
					db.Write( ResourceIds.GetSingle( 104798 ) );
					db.Write( ResourceIds.GetSingle( 104802 ) );
					db.Write( ResourceIds.GetDouble( 104806 ) );
					db.Write( (short)ResourceIds.GetInt( 104814 ) );
					db.Write( (short)ResourceIds.GetInt( 104818 ) );
					db.Write( (short)ResourceIds.GetInt( 104822 ) );
					
					
					db.Write( (short)ResourceIds.GetInt( 104826 ) );
					db.Write( (short)ResourceIds.GetInt( 104830 ) );
					// The record is committed only after every field has been written.
					db.CommitRecord();
				}
			}
		}

		/// <summary>
		/// Copy settings to another SurveySettings object
		/// </summary>
		/// <param name="settings"></param>
		public void CopyTo( SurveySettings settings )
		{
			// Only the plain settings are copied. StreamPosition, ScanningSettings,
			// StakeoutRefPoint and the loaded surface object are not copied, so the target keeps
			// its own record position and loaded surface.
			settings.SecsOnPoint = SecsOnPoint;
			settings.Options = Options;
			settings.HRMSMax = HRMSMax;
			settings.VRMSMax = VRMSMax;
			settings.AutoMode = AutoMode;
			settings.EveryTime = EveryTime;
			settings.EveryDist2D = EveryDist2D;
			settings.EveryDist3D = EveryDist3D;
			settings.MaxAntennaMov = MaxAntennaMov;
			settings.StopTime = StopTime;
			settings.MaxDepthMov = MaxDepthMov;
			settings.Dummy = Dummy;
			settings.VocalInfo = VocalInfo;
			settings.NextClosestPoint = NextClosestPoint;
			settings.ReferenceGPS = ReferenceGPS;
			settings.ListStakedPoint = ListStakedPoint;
			settings.DisplayDrawing = DisplayDrawing;
			settings.OccupationTime = OccupationTime;
			settings.LoggingRate = LoggingRate;
			settings.LogFile = LogFile;
			settings.SecsOnPointPP = SecsOnPointPP;
			settings.SecsOnPointMasterPoint = SecsOnPointMasterPoint;
			settings.StakeoutSlopeTolerance = StakeoutSlopeTolerance;
			settings.AverageElevation = AverageElevation;
			settings.ScaleFactor = ScaleFactor;
			settings.TPSHATolerance = TPSHATolerance;
			settings.TPSVATolerance = TPSVATolerance;
			settings.TPSSDTolerance = TPSSDTolerance;
			settings.SetHorizAngleMode = SetHorizAngleMode;
			settings.ReferenceTPS = ReferenceTPS;
			settings.DistanceTolerance = DistanceTolerance;
			settings.ElevTolerance = ElevTolerance;
			settings.ToleranceMode = ToleranceMode;
			settings.ConfirmBeforeStore = ConfirmBeforeStore;
			settings.MeasureAfterQuickCode = MeasureAfterQuickCode;
			settings.CompassLimit = CompassLimit;
			settings.SatellitesMin = SatellitesMin;
			settings.DOPMax = DOPMax;
			settings.EBubbleMaxErr = EBubbleMaxErr;
			settings.MultipleCodeLevel = MultipleCodeLevel;
			settings.MultipleCodeSeparator = MultipleCodeSeparator;
			settings.AverageHMax = AverageHMax;
			settings.AverageVMax = AverageVMax;
			// Only the id is copied. The target has to call LoadReferenceSurface itself before
			// ReferenceSurface is usable.
			settings.m_ReferenceSurfaceId = m_ReferenceSurfaceId;
			settings.GISAttributeLineAllPoints = GISAttributeLineAllPoints;
		}

		/// <summary>
		/// Return number of epochs for point
		/// </summary>
		/// <param name="iGPSFreq"></param>
		/// <returns></returns>
		public int EpochsCount( int iGPSFreq )
		{
			return SecsToEpochs( iGPSFreq, SecsOnPoint );
		}

		/// <summary>
		/// Return number of epochs for point post processed
		/// </summary>
		/// <param name="iGPSFreq"></param>
		/// <returns></returns>
		public int EpochsPPCount( int iGPSFreq )
		{
			return SecsToEpochs( iGPSFreq, SecsOnPointPP );
		}

		/// <summary>
		/// Return number of epochs for specified seconds.
		/// Returns at least 1.
		/// </summary>
		/// <param name="iGPSFreq"></param>
		/// <param name="iSecs"></param>
		/// <returns></returns>
		public int SecsToEpochs( int iGPSFreq, int iSecs )
		{
			// A zero or negative argument gives 1 epoch, which also avoids a division by zero.
			if (iGPSFreq > 0)
			{
				// The division is integer division. For example, 200 gives 1000 / 200 = 5 per
				// second, so 12 seconds gives 60 epochs. Any argument above 1000 makes the factor
				// 0.
				int iResult = iSecs * (1000 / iGPSFreq);
				// A result of zero or less, from zero seconds or from the factor above, is raised
				// to 1 so a point always gets at least one epoch.
				if (iResult <= 0)
				{
					iResult = 1;
				}
				return iResult;
			}
			return 1;
		}

		/// <summary>
		/// If false, east and north are showed instead of latitude and longitude.
		/// </summary>
		public bool ShowGPSLatLong
		{
			get
			{
				// The flag is inverted: when SuDisplayEastNorth is set, this returns false.
				return (TSurveyOptions.SuDisplayEastNorth & Options) != TSurveyOptions.SuDisplayEastNorth;
			}
			set
			{
				if (!value)
				{
					Options |= TSurveyOptions.SuDisplayEastNorth;
				}
				else
				{
					Options &= ~TSurveyOptions.SuDisplayEastNorth;
				}
			}
		}

		/// <summary>
		/// If true, will store only points with FIXED precision.
		/// </summary>
		public bool CheckFixedPosition
		{
			get
			{
				// Here the flag means "do not check", so the property returns the negation of the
				// flag, and the setter below sets the flag when value is false.
				bool bResult = (TSurveyOptions.SuCheckFixedPosition & Options) == TSurveyOptions.SuCheckFixedPosition;
				return bResult == false;
			}
			set
			{
				if (!value)
				{
					Options |= TSurveyOptions.SuCheckFixedPosition;
				}
				else
				{
					Options &= ~TSurveyOptions.SuCheckFixedPosition;
				}
			}
		}

		/// <summary>
		/// If true, takes care of HRMS and VRMS on points
		/// </summary>
		public bool CheckRMS
		{
			get
			{
				return (TSurveyOptions.SuCheckRMS & Options) == TSurveyOptions.SuCheckRMS;
			}
			set
			{
				if (value)
				{
					Options |= TSurveyOptions.SuCheckRMS;
				}
				else
				{
					Options &= ~TSurveyOptions.SuCheckRMS;
				}
			}
		}

		/// <summary>
		/// If true, takes care of DOP on points
		/// </summary>
		public bool CheckDOP
		{
			get
			{
				return (TSurveyOptions.SuCheckDOP & Options) == TSurveyOptions.SuCheckDOP;
			}
			set
			{
				if (value)
				{
					Options |= TSurveyOptions.SuCheckDOP;
				}
				else
				{
					Options &= ~TSurveyOptions.SuCheckDOP;
				}
			}
		}

		/// <summary>
		/// If true, takes care of minimum number of satellites on points
		/// </summary>
		public bool CheckSatellites
		{
			get
			{
				return (TSurveyOptions.SuCheckSatellites & Options) == TSurveyOptions.SuCheckSatellites;
			}
			set
			{
				if (value)
				{
					Options |= TSurveyOptions.SuCheckSatellites;
				}
				else
				{
					Options &= ~TSurveyOptions.SuCheckSatellites;
				}
			}
		}

		/// <summary>
		/// If true, takes care of EBubble on points
		/// </summary>
		public bool CheckEBubble
		{
			get
			{
				// Either tilt flag turns on the e-bubble check. This property has no setter, so it
				// is changed through CheckEBubblePlusCompass or by editing Options.
				bool bValue = (TSurveyOptions.SuCheckEBubble & Options) == TSurveyOptions.SuCheckEBubble;
				bool bValue1 = bValue ? true : false;
				if (!bValue1)
				{
					bValue = (TSurveyOptions.SuCheckEBubbleAndCompass & Options) == TSurveyOptions.SuCheckEBubbleAndCompass;
					bValue1 = bValue ? true : false;
				}
				return bValue1;
			}
		}

		/// <summary>
		/// If true, takes care of EBubble PLUS compass tilt on points
		/// </summary>
		public bool CheckEBubblePlusCompass
		{
			get
			{
				return (TSurveyOptions.SuCheckEBubbleAndCompass & Options) == TSurveyOptions.SuCheckEBubbleAndCompass;
			}
			set
			{
				if (value)
				{
					Options |= TSurveyOptions.SuCheckEBubbleAndCompass;
				}
				else
				{
					Options &= ~TSurveyOptions.SuCheckEBubbleAndCompass;
				}
			}
		}

		/// <summary>
		/// Return LayoutCompass visibility
		/// </summary>
		/// <param name="bTiltOnBoard"></param>
		/// <returns></returns>
		public Android.Views.ViewStates GetEBubbleVisibility( bool bTiltOnBoard )
		{
			// The check reads the owner document's SurveyConfig and not this instance, so a copy
			// of the settings answers by the document's state.
			if (m_Doc.SurveyConfig.CheckEBubble)
			{
				// In automatic sensor mode the bubble layout is removed. Otherwise it is shown
				// only when tilt is on board and kept invisible otherwise, so it still holds its
				// space.
				if (m_Doc.SurveyConfig.SensorsMode == TCheckSensorsMode.CsModeAuto)
				{
					return Android.Views.ViewStates.Gone;
				}
				else if (bTiltOnBoard)
				{
					return Android.Views.ViewStates.Visible;
				}
				else
				{
					return Android.Views.ViewStates.Invisible;
				}
			}
			return Android.Views.ViewStates.Gone;
		}

		/// <summary>
		/// If true, will store points only inside of the 
		/// localization area
		/// </summary>
		public bool CheckLocalizationArea
		{
			get
			{
				return (TSurveyOptions.SuCheckLocalizationArea & Options) == TSurveyOptions.SuCheckLocalizationArea;
			}
			set
			{
				if (value)
				{
					Options |= TSurveyOptions.SuCheckLocalizationArea;
				}
				else
				{
					Options &= ~TSurveyOptions.SuCheckLocalizationArea;
				}
			}
		}

		/// <summary>
		/// true, if user want manually store point when pressing Record key.
		/// </summary>
		public bool SurveyManualMode
		{
			get
			{
				return (TSurveyOptions.SurveyManual & Options) == TSurveyOptions.SurveyManual;
			}
			set
			{
				if (value)
				{
					Options |= TSurveyOptions.SurveyManual;
				}
				else
				{
					Options &= ~TSurveyOptions.SurveyManual;
				}
			}
		}

		/// <summary>
		/// true, if user want manually store point when pressing Record key.
		/// </summary>
		public bool SurveyPPManualMode
		{
			get
			{
				return (TSurveyOptions.PPSurveyManual & Options) == TSurveyOptions.PPSurveyManual;
			}
			set
			{
				if (value)
				{
					Options |= TSurveyOptions.PPSurveyManual;
				}
				else
				{
					Options &= ~TSurveyOptions.PPSurveyManual;
				}
			}
		}

		/// <summary>
		/// true, if stakeout multiplicator is active
		/// </summary>
		public bool StakeoutMultiplier
		{
			get
			{
				return (TSurveyOptions.StakeoutMultiplier & Options) == TSurveyOptions.StakeoutMultiplier;
			}
			set
			{
				if (value)
				{
					Options |= TSurveyOptions.StakeoutMultiplier;
				}
				else
				{
					Options &= ~TSurveyOptions.StakeoutMultiplier;
				}
			}
		}

		/// <summary>
		/// true, if reference survey should be shown at background
		/// </summary>
		public bool DisplayReferenceSurvey
		{
			get
			{
				return (TSurveyOptions.DisplayReferenceSurvey & Options) == TSurveyOptions.DisplayReferenceSurvey;
			}
			set
			{
				if (value)
				{
					Options |= TSurveyOptions.DisplayReferenceSurvey;
				}
				else
				{
					Options &= ~TSurveyOptions.DisplayReferenceSurvey;
				}
			}
		}

		/// <summary>
		/// Sensors Mode.
		/// </summary>
		public TCheckSensorsMode SensorsMode
		{
			get
			{
				// When several mode bits are set, Auto wins over Up, and Up wins over Down.
				if ((int)(TSurveyOptions.SuCheckSensorsModeAuto & Options) == (int)TSurveyOptions.SuCheckSensorsModeAuto)
				{
					return TCheckSensorsMode.CsModeAuto;
				}
				else if ((int)(TSurveyOptions.SuCheckSensorsModeUp & Options) == (int)TSurveyOptions.SuCheckSensorsModeUp)
				{
					return TCheckSensorsMode.CsModeUp;
				}
				else if ((int)(TSurveyOptions.SuCheckSensorsModeDown & Options) == (int)TSurveyOptions.SuCheckSensorsModeDown)
				{
					return TCheckSensorsMode.CsModeDown;
				}
				else
				{
					return TCheckSensorsMode.CsModeNone;
				}
			}
			set
			{
				if (value == TCheckSensorsMode.CsModeAuto)
				{
					// Switching to Auto clears Down and ORs in a mask obtained from ResourceIds
					// before setting the Auto bit, so Up is not cleared here.
					Options &= ~(TSurveyOptions.SuCheckSensorsModeDown);
					Options |= (TSurveyOptions)ResourceIds.GetInt( 105126 );
					Options |= (TSurveyOptions.SuCheckSensorsModeAuto);
				}
				else if (value == TCheckSensorsMode.CsModeUp)
				{
					Options &= ~(TSurveyOptions.SuCheckSensorsModeDown);
					Options &= ~(TSurveyOptions.SuCheckSensorsModeAuto);
					Options |= (TSurveyOptions.SuCheckSensorsModeUp);
				}
				else if (value == TCheckSensorsMode.CsModeDown)
				{
					Options &= ~(TSurveyOptions.SuCheckSensorsModeUp);
					Options &= ~(TSurveyOptions.SuCheckSensorsModeAuto);
					Options |= (TSurveyOptions.SuCheckSensorsModeDown);
				}
				else
				{
					// CsModeNone, and any other value, clears all three mode bits.
					Options &= ~(TSurveyOptions.SuCheckSensorsModeUp);
					Options &= ~(TSurveyOptions.SuCheckSensorsModeDown);
					Options &= ~(TSurveyOptions.SuCheckSensorsModeAuto);
				}
			}
		}

		/// <summary>
		/// true, if combined scale factor is used
		/// </summary>
		public bool IsCombinedScaleFactor
		{
			get
			{
				// Either value alone enables the combined factor. When both are missing, the
				// factor below is exactly 1.0.
				if (!AverageElevation.IsValue)
				{
					return ScaleFactor.IsValue;
				}
				return true;
			}
		}

		/// <summary>
		/// Combined Scale Factor value
		/// </summary>
		public double CombinedScaleFactor
		{
			get
			{
				if (IsCombinedScaleFactor)
				{
					// The elevation term always applies when the combined factor is enabled. A
					// user scale factor, if present, multiplies it.
					double dScaleFactor = TraverseCalculator.ComputeDeflection( AverageElevation );
					if (ScaleFactor.IsValue)
					{
						dScaleFactor = dScaleFactor * ScaleFactor.Value;
					}
					return dScaleFactor;
				}
				return 1.0;
			}
		}

		/// <summary>
		/// Calculate grid distance from ground distance
		/// </summary>
		/// <param name="dDist"></param>
		/// <returns></returns>
		public double GroundToGrid( double dDist )
		{
			// For example, a factor of 0.9996 turns 100 m of ground distance into 99.96 m on the
			// grid.
			return dDist * CombinedScaleFactor;
		}

		/// <summary>
		/// Calculate ground distance from grid distance
		/// </summary>
		/// <param name="dDist"></param>
		/// <returns></returns>
		public double GridToGround( double dDist )
		{
			// GridToGround inverts GroundToGrid by dividing by the same factor, and it is
			// unchanged when the factor is 1.0.
			return dDist / CombinedScaleFactor;
		}

		/// <summary>
		/// Return if there is a valid reference surface
		/// </summary>
		public bool IsReferenceSurface
		{
			get
			{
				// The POS_NULL position is cast to uint to compare with the stored id. Any id
				// above it counts as set, even before the surface has been found or loaded.
				return m_ReferenceSurfaceId > unchecked((uint)RecordFile.POS_NULL);
			}
		}

		/// <summary>
		/// Return current reference surface or NULL if not available
		/// </summary>
		public TSurface ReferenceSurface
		{
			get
			{
				return m_ReferenceSurface;
			}
		}

		/// <summary>
		/// Return reference surface ID
		/// </summary>
		public uint ReferenceSurfaceID
		{
			get
			{
				return m_ReferenceSurfaceId;
			}
			set
			{
				m_ReferenceSurfaceId = value;
			}
		}

		/// <summary>
		/// Load and index reference surface
		/// </summary>
		public void LoadReferenceSurface()
		{
			if (m_ReferenceSurfaceId > unchecked((uint)RecordFile.POS_NULL))
			{
				// An already indexed surface is reused, so repeated calls do not rebuild the
				// index.
				if (m_ReferenceSurface == null || !m_ReferenceSurface.IsIndexCreated)
				{
					for (int iSurveyPos = 0; iSurveyPos < m_Doc.Surfaces.Count; iSurveyPos += 1)
					{
						// The surface is matched by its database position in the owner's surface
						// list. The first match is taken and indexed.
						if (m_Doc.Surfaces[iSurveyPos].RecordId == m_ReferenceSurfaceId)
						{
							m_ReferenceSurface = (TSurface)m_Doc.Surfaces[iSurveyPos];
							m_ReferenceSurface.CreateIndex();
							break;
						}
					}
					// If no entry matches, the id is reset so IsReferenceSurface stops reporting a
					// surface.
					if (m_ReferenceSurface == null)
					{
						m_ReferenceSurfaceId = unchecked((uint)RecordFile.POS_NULL);
					}
				}
			}
		}

		/// <summary>
		/// Forget reference surface
		/// </summary>
		public void UnloadReferenceSurface()
		{
			// The id is cleared even when no surface object was loaded.
			m_ReferenceSurfaceId = unchecked((uint)RecordFile.POS_NULL);
			if (m_ReferenceSurface != null)
			{
				// The index is destroyed before the reference is dropped so the surface does not
				// keep its index memory.
				m_ReferenceSurface.DestroyIndex();
				m_ReferenceSurface = null;
			}
		}

		/// <summary>
		/// Find elevation on reference surface.
		/// </summary>
		/// <param name="pPoint"></param>
		/// <param name="dElev"></param>
		public void CalcElevationFromReferenceSurface( XYZPoint pPoint, out XDouble dElev )
		{
			// With no loaded surface, dElev is marked as having no value and zeroed, so callers
			// must check IsValue and not the number.
			if (m_ReferenceSurface != null)
			{
				dElev.IsValue = m_ReferenceSurface.CalcSurfaceElevByPosition( pPoint, out dElev.Value );
			}
			else
			{
				dElev.IsValue = false;
				dElev.Value = 0;
			}
		}

		/// <summary>
		/// Return true, if COGO points should be stored in main drawing instead of COGO one.
		/// </summary>
		public bool COGOMainDrawing
		{
			get
			{
				return (TSurveyOptions.SuCOGOMainDrawing & Options) == TSurveyOptions.SuCOGOMainDrawing;
			}
			set
			{
				if (value)
				{
					Options |= TSurveyOptions.SuCOGOMainDrawing;
				}
				else
				{
					Options &= ~TSurveyOptions.SuCOGOMainDrawing;
				}
			}
		}

		/// <summary>
		/// Owner document
		/// </summary>
		CommandLineInvoker m_Doc;
		
		/// <summary>
		/// Record position in database
		/// </summary>
		internal long StreamPosition;

		/// <summary>
		/// Seconds on point
		/// </summary>
		public short SecsOnPoint;
		
		/// <summary>
		/// GPS survey options
		/// </summary>
		public TSurveyOptions Options;
		
		/// <summary>
		/// Maximum HRMS
		/// </summary>
		public float HRMSMax;
		
		/// <summary>
		/// Maximum VRMSMax
		/// </summary>
		public float VRMSMax;
		
		/// <summary>
		/// Survey automatic mode
		/// </summary>
		public TSurveyAutoMode AutoMode;
		
		/// <summary>
		/// Minimum Time from last stored point
		/// </summary>
		public float EveryTime;
		
		/// <summary>
		/// Minimum 2d distance from last stored point
		/// </summary>
		public float EveryDist2D;
		
		/// <summary>
		/// Minimum 3d distance from last stored point
		/// </summary>
		public float EveryDist3D;

		/// <summary>
		/// Maximum antenna movement during survey
		/// </summary>
		public float MaxAntennaMov;
		
		/// <summary>
		/// Antenna usually does not move in a specific time interval (not yet implemented)
		/// </summary>
		public float StopTime;
		
		/// <summary>
		/// Maximum depth movement during survey
		/// </summary>
		public float MaxDepthMov;
		
		/// <summary>
		/// Unused Old Option
		/// </summary>
		public float Dummy;
		
		/// <summary>
		/// Allowed slope distance error during stakeout operations
		/// </summary>
		public float StakeoutSlopeTolerance;

		/// <summary>
		/// Activate vocal informations
		/// </summary>
		public bool VocalInfo;
		
		/// <summary>
		/// Stored and copied with the other stakeout settings.
		/// </summary>
		public bool NextClosestPoint;
		
		/// <summary>
		/// Reference available during stakeout operations: Topography or Antenna position
		/// </summary>
		public TGPSStakeoutReference ReferenceGPS;
		
		/// <summary>
		/// Previous staked point
		/// </summary>
		public string ListStakedPoint;
		
		public bool DisplayDrawing;
		
		/// <summary>
		/// Occupation time, secs
		/// </summary>
		public short OccupationTime;
		
		/// <summary>
		/// Logging rate, secs
		/// </summary>
		public short LoggingRate;
		
		public string LogFile;
		
		/// <summary>
		/// Post Processed, secs
		/// </summary>
		public short SecsOnPointPP;
		
		/// <summary>
		/// Seconds on point for master point (only for GNSS combinations)
		/// </summary>
		public short SecsOnPointMasterPoint;
		
		/// <summary>
		/// Average elevation
		/// </summary>
		public XDouble AverageElevation;
		
		/// <summary>
		/// Scale factor
		/// </summary>
		public XDouble ScaleFactor;

		/// <summary>
		/// Horizontal Angle Error in rad
		/// </summary>
		public double TPSHATolerance;
		
		/// <summary>
		/// Vertical Angle Error in rad
		/// </summary>
		public double TPSVATolerance;

		/// <summary>
		/// Default 0.0006. It is set together with the two angle tolerances.
		/// </summary>
		public double TPSSDTolerance;

		public TPSSetHorizontalAngleMode SetHorizAngleMode;
		
		public TTPSStakeoutReference ReferenceTPS;
		
		/// <summary>
		/// Distance tolerance (m)
		/// </summary>
		public float DistanceTolerance;

		/// <summary>
		/// Elevation tolerance (m)
		/// </summary>
		public float ElevTolerance;
		
		/// <summary>
		/// 0 = Distance OR Elevation tolerance
		///	1 = Distance AND Elevation tolerance
		/// </summary>
		public short ToleranceMode;
		
		/// <summary>
		/// Requires user confirmation before storing point
		/// </summary>
		public bool ConfirmBeforeStore;
		
		/// <summary>
		/// Allows one to do a measurement after a QuickCode
		/// </summary>
		public bool MeasureAfterQuickCode;
		
		/// <summary>
		/// Limit to compass tilt (deg)
		/// </summary>
		public float CompassLimit;
		
		/// <summary>
		/// Minimum number of satellites to emit fixed points
		/// </summary>
		public short SatellitesMin;
		
		/// <summary>
		/// Maximum DOP to emit fixed points
		/// </summary>
		public float DOPMax;
		
		/// <summary>
		/// Maximum EBuble Error
		/// </summary>
		public float EBubbleMaxErr;
		
		/// <summary>
		/// Multiple code handling level
		/// </summary>
		public short MultipleCodeLevel;
		
		/// <summary>
		/// Multiple code separator
		/// </summary>
		public string MultipleCodeSeparator;
		
		/// <summary>
		/// Maximum Horizontal average error value
		/// </summary>
		public float AverageHMax;
		
		/// <summary>
		/// Maximum Vertical average error value
		/// </summary>
		public float AverageVMax;

		public bool GISAttributeLineAllPoints;

		/// <summary>
		/// Reset clears this field, but it is neither saved, loaded nor copied.
		/// </summary>
		public TTopoPoint StakeoutRefPoint;

		/// <summary>
		/// Reference surface ID
		/// </summary>
		uint m_ReferenceSurfaceId;
		
		/// <summary>
		/// Loaded reference surface
		/// </summary>
		TSurface m_ReferenceSurface;
		
		/// <summary>
		/// Scanning settings
		/// </summary>
		public SurveyScanningSettings ScanningSettings;
	}
}
