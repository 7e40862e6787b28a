/*
 * Holds a survey's localization settings: horizontal and vertical modes, a coordinate converter,
 * an adjustment table, the active coordinate system, two flag sets, a geoid, an epoch and a base
 * GPS position. It routes queries and RTCM messages to the component that matches the current
 * mode. The constructor builds the components and then runs LoadDefaults, which calls Reset, so
 * most startup values come from Reset's lookups. Label and detail methods turn the mode enums into
 * strings, taken either from a localized table or from a component's summary. SetSequence
 * remembers a record-file offset that ApplySequenceOffset later seeks back to, so that settings
 * can be read again.
 */
using System;
using XPAD;
using XPAD.CoordSystems;
using MIRITIA;
using MIRITIA.GMaps;
using MIRITIA.CoordTransf;
using MIRITIA.Core;

namespace Surveying {
	public partial class CoordinateLocalizer { 

		#region Global variables
		
		/// <summary>
		/// Record-file offset captured by SetSequence and used by ApplySequenceOffset to seek back
		/// to the settings block. LoadDefaults sets it from a lookup.
		/// </summary>
		internal long LastSourceTick;
		/// <summary>
		/// Sequence number from the last SetSequence call. ApplySequenceOffset rereads settings
		/// only when this exceeds a looked-up threshold.
		/// </summary>
		private long lastSequence;

        public LocalizationHorizMode HorizontalMode;
        public LocalizationVertMode VerticalMode;

        public CoordinateConverter2 HorizontalLocalizer;
        public AdjustmentTable Adjustments;

		// The object for references to the coord system
        public CoordSystem ActiveCoordSystem;

        public StartupFlags FirstPoints;
        public StartupFlags DestinationTable;

        // State of the GPS used on survey
        public GPSPosition BasePosition;

        // Holds the information of the geoid to use
        public Geoid GeoidModel;
        public String GeoidFileName; // Name of the geoid file
        public double Epoch;

		/// <summary>
		/// Set from lookups in the constructor and in Reset, and copied across by CopyFrom.
		/// </summary>
		private double cachedConvergence;

		// A array including the strings to show stationing methods
		private string[] errorMessages;

		/// <summary>
		/// Exposed through the Enabled property. Reset assigns it from a lookup.
		/// </summary>
		private bool enabled; // Indicates if we are using GPS location

		#endregion
		
		#region Constructor

		public CoordinateLocalizer() {

			// Localized string table that the label methods index into. It is loaded only here, so
			// Reset and CopyFrom leave it untouched.
			errorMessages = LanguageManager.LoadStrings(ResourceIds.GetInt(154501));

			HorizontalLocalizer = new CoordinateConverter2();
			Adjustments = new AdjustmentTable();

			// The coordinate system is rooted at the app data folder, the same folder CopyFrom
			// loads geoid files from.
			ActiveCoordSystem = new CoordSystem(MainActivity.AppDataFolder);

			FirstPoints = new StartupFlags();
            FirstPoints.IsEnabled = ResourceIds.GetInt(154505) != 0;
            FirstPoints.IsMetric = ResourceIds.GetInt(154509) != 0;

			DestinationTable = new StartupFlags();
            DestinationTable.IsEnabled = ResourceIds.GetInt(154513) != 0;
            DestinationTable.IsMetric = ResourceIds.GetInt(154517) != 0;

            // Starts without a geoid. CopyFrom may load one from a file name, and Reset disposes
            // it.
            GeoidModel = null;
            GeoidFileName = "";
            Epoch = ResourceIds.GetDouble(154521);

			cachedConvergence = ResourceIds.GetDouble(154529);

            BasePosition = new GPSPosition();
            enabled = ResourceIds.GetInt(154537) != 0;

			// Must come last. LoadDefaults calls Reset, which replaces the modes, flag sets,
			// epoch, convergence, geoid and enabled state assigned above with its own looked-up
			// values.
			LoadDefaults();
		}
		
		#endregion
		
		
		#region Constants
		/// <summary>
		/// Static initializers run once for the type, independently of any instance's Reset.
		/// </summary>
		public static int DefaultHorizontalIndex = ResourceIds.GetInt(154541);
		public static int DefaultVerticalIndex = ResourceIds.GetInt(154545);
		#endregion
		
		#region Methods
		
		
		/// <summary>
		/// Copies into this instance's existing components instead of sharing the source's objects.
		/// BasePosition, enabled, lastSequence, LastSourceTick and errorMessages are not copied.
		/// </summary>
		public void CopyFrom(CoordinateLocalizer source) {

            HorizontalMode = source.HorizontalMode;
            VerticalMode = source.VerticalMode;

			HorizontalLocalizer.CopyFrom(source.HorizontalLocalizer);
			Adjustments.CopyFrom(source.Adjustments);

			FirstPoints.CopyFrom(source.FirstPoints);
			DestinationTable.CopyFrom(source.DestinationTable);

			ActiveCoordSystem.Assign(source.ActiveCoordSystem);

			cachedConvergence = source.cachedConvergence;

            GeoidFileName = source.GeoidFileName;
            // The geoid is rebuilt from the source's file name rather than shared with the source.
            // A name no longer than the looked-up length leaves this instance without a geoid and
            // disposes any geoid it held.
            if (source.GeoidFileName.Length > ResourceIds.GetInt(147733)) {
                GeoidModel = new Geoid(MainActivity.AppDataFolder, source.GeoidFileName);
            }
            else {
                if (GeoidModel != null) {
                    GeoidModel.Dispose();
                    GeoidModel = null;
                }
            }

            Epoch = source.Epoch;
		}



        /// <summary>
        /// Passes the same orientation to both the converter and the adjustment table so the two
        /// stay consistent.
        /// </summary>
        public void SetOrientation(CoordinatesOrientation orientation)
        {

            HorizontalLocalizer.SetOrientation(orientation);
            Adjustments.SetOrientation(orientation);
        }




        public GPSPosition Position {

            get {
                return BasePosition;
            }
            set {
                BasePosition = value;
            }

        }

        public bool Enabled {

            get {
                return enabled;
            }
            set {
                enabled = value;
            }

        }

        
		/// <summary>
		/// Restores sequence tracking to its looked-up starting values, then performs a full Reset.
		/// </summary>
		public void LoadDefaults() {

			lastSequence  = ResourceIds.GetInt(147737);
			LastSourceTick = ResourceIds.GetInt(147741);

			Reset();
		}
		
		/// <summary>
		/// Resets each component in place and reads the default modes and flags again. The geoid is
		/// disposed before its reference and file name are cleared, leaving GeoidModel null and
		/// GeoidFileName empty.
		/// </summary>
		public void Reset() {

            HorizontalMode = (LocalizationHorizMode) ResourceIds.GetInt(147745);
            VerticalMode = (XPAD.CoordSystems.LocalizationVertMode)ResourceIds.GetInt(147749);

			HorizontalLocalizer.Reset();
			Adjustments.Reset();

			ActiveCoordSystem.Reset();

			FirstPoints.Reset();
            FirstPoints.IsEnabled = ResourceIds.GetInt(147753) != 0;
            FirstPoints.IsMetric = ResourceIds.GetInt(147757) != 0;

			DestinationTable.Reset();
            DestinationTable.IsEnabled = ResourceIds.GetInt(147761) != 0;
            DestinationTable.IsMetric = ResourceIds.GetInt(147765) != 0;

            // Geoid
            if (GeoidModel != null) {
                GeoidModel.Dispose();
                GeoidModel = null;
            }

            GeoidFileName = "";
            cachedConvergence = ResourceIds.GetDouble(147769);

            Epoch = ResourceIds.GetDouble(147777);

            // GPS state
            BasePosition.Reset();
            enabled = ResourceIds.GetInt(147785) != 0;
		}

		#endregion
		
		
		#region Functions

        /// <summary>
        /// Compares the mode's integer value against a chain of looked-up constants and returns the
        /// errorMessages entry at the paired looked-up index. An unmatched mode falls through to
        /// the final entry, and an index outside the loaded array throws IndexOutOfRangeException.
        /// </summary>
        public String GetHorizontalLabel(LocalizationHorizMode mode) {

			if ((int)mode == ResourceIds.GetInt(147789)) {
                return errorMessages[ResourceIds.GetInt(147793)];
				
			} else if ((int)mode == ResourceIds.GetInt(147797)) {
                return errorMessages[ResourceIds.GetInt(147801)];
				
			} else if ((int)mode == ResourceIds.GetInt(147805)) {
                return errorMessages[ResourceIds.GetInt(147809)];
				
			} else if ((int)mode == ResourceIds.GetInt(147813)) {
                return errorMessages[ResourceIds.GetInt(147817)];
				
			} else if ((int)mode == ResourceIds.GetInt(147821)) {
                return errorMessages[ResourceIds.GetInt(147825)];
				
			} else if ((int)mode == ResourceIds.GetInt(147829)) {
                return errorMessages[ResourceIds.GetInt(147833)];
				
			} else {
                return errorMessages[ResourceIds.GetInt(147837)];
			}
			
		}
		
        /// <summary>
        /// Each matched mode returns the summary of the component that backs it. Two separate mode
        /// values both return Adjustments.GetSummary, and an unmatched mode returns an empty string
        /// rather than a fallback label.
        /// </summary>
        public string GetHorizontalDetails(LocalizationHorizMode mode) {

			// Detailed horizontal description
			
			if ((int)mode == ResourceIds.GetInt(147841)) {
				return HorizontalLocalizer.StationInfo.GetDisplayName();
				
			} else if ((int)mode == ResourceIds.GetInt(147845)) {
				return Adjustments.GetSummary();
				
			} else if ((int)mode == ResourceIds.GetInt(147849)) {
                // The flag passed to LocalizationDetails comes from a lookup, not from instance
                // state.
                return ActiveCoordSystem.LocalizationDetails(ResourceIds.GetInt(147853) != 0);
				
			} else if ((int)mode == ResourceIds.GetInt(147857)) {
				return FirstPoints.GetSummary();
				
			} else if ((int)mode == ResourceIds.GetInt(147861)) {
				return DestinationTable.GetSummary();
				
			} else if ((int)mode == ResourceIds.GetInt(147865)) {
				return Adjustments.GetSummary();

			} else {
				return "";
			}
		}

        public String GetVerticalLabel(LocalizationVertMode mode) {

			// Vertical description
			
			if ((int)mode == ResourceIds.GetInt(147869)) {
                // Only this branch appends a separator string and GeoidFileName, so after Reset
                // this label ends with an empty file name.
                return errorMessages[ResourceIds.GetInt(147873)] + StringTable.GetString2(435) + GeoidFileName;

            } else if ((int)mode == ResourceIds.GetInt(147877)) {
                return errorMessages[ResourceIds.GetInt(147881)];

			} else if ((int)mode == ResourceIds.GetInt(147885)) {
                return errorMessages[ResourceIds.GetInt(147889)];
				
			} else {
                return errorMessages[ResourceIds.GetInt(147893)];
			}
		}
		
		
		
		/// <summary>
		/// Rereads settings from the offset saved by SetSequence, then restores the caller's record
		/// position so sequential reading continues where it was. If ReadSettings throws, the
		/// position is left at LastSourceTick because there is no try/finally.
		/// </summary>
		public void ApplySequenceOffset(RecordFile record) {

			if (lastSequence > ResourceIds.GetInt(147897)) {
				long savedPosition = record.Position;
				record.Position = LastSourceTick;

				ReadSettings(record, (ushort)ResourceIds.GetInt(147901));

				// Restore the position
				record.Position = savedPosition;
			}
			
		}
		
		
		
		
		/// <summary>
		/// Must run before ApplySequenceOffset can reread anything. The offset is captured before
		/// ReadSettings runs, so it points at the start of what ReadSettings reads.
		/// </summary>
		public void SetSequence(RecordFile record, long sequence, ushort settings) {

			lastSequence = sequence;
			LastSourceTick = record.Position;

			ReadSettings(record, settings);
			
		}
		
		
		
		public bool HasHorizontalLocalization() { // Horizontal check
            // default(LocalizationHorizMode) is the enum's zero value, and any other mode takes
            // the first branch.
            if (HorizontalMode != default(LocalizationHorizMode)) {

				return ResourceIds.GetInt(147905) != 0;

			} else {

				return ResourceIds.GetInt(147909) != 0;
			}
		}


		public bool IsGeodeticMode() {
            // Two mode values share one looked-up result, and every other mode gets the second
            // result.
            if (((int)HorizontalMode == ResourceIds.GetInt(147913)) ||
                ((int)HorizontalMode == ResourceIds.GetInt(147917))) {

                return ResourceIds.GetInt(147921) != 0;
            }
            else {

                return ResourceIds.GetInt(147925) != 0;
            }
		}


		public bool IsVerticalActive() { // Vertical check
            if ((int)VerticalMode == ResourceIds.GetInt(147929)) {

                return ResourceIds.GetInt(147933) != 0;
            }
            else {

                return ResourceIds.GetInt(147937) != 0;
            }
		}



        /// <summary>
        /// Read-only pass-through to ActiveCoordSystem.RTCM31, which both RTCM 1023 methods check
        /// before correcting.
        /// </summary>
        public bool Rtcm31Enabled {

            get {
                return ActiveCoordSystem.RTCM31;
            }
        }

        public void SetRtcm31Mode(bool enable, RTCM31ProcessMode mode) {

            if (enable) {
                // A default mode is treated the same as enable being false, so the fallback call
                // below handles both cases.
                if (mode != default(RTCM31ProcessMode)) {

                    ActiveCoordSystem.SetRTCM31(ResourceIds.GetInt(147941) != 0, mode);
                    return;
                }
            }
            ActiveCoordSystem.SetRTCM31(ResourceIds.GetInt(147945) != 0, (RTCM31ProcessMode)ResourceIds.GetInt(147949));
        }

        public void SetRtcm1021Parameters(RTCM1021 message) {
            ActiveCoordSystem.SetRTCM1021DatumParamters(message);
        }

        public void ResetRtcmData() {
            ActiveCoordSystem.ResetRTCMData();
        }

        public void SetRtcm1023(RTCM1023 message) {

            ActiveCoordSystem.SetRTCM1023(message);
        }

        public bool SetRtcm1025(RTCM1025 message) {

            // When HorizontalMode differs from the looked-up value, removeVelocity is a plain
            // lookup flag. Otherwise the vertical-mode match becomes 1 or 0 and is compared with
            // another lookup. For example, a match gives 1, and removeVelocity is then true only
            // if that lookup also yields 1.
            bool removeVelocity = ((int)HorizontalMode != ResourceIds.GetInt(147953))
                ? ResourceIds.GetInt(147965) != 0
                : (((int)VerticalMode == ResourceIds.GetInt(147957)) ? 1 : 0) == ResourceIds.GetInt(147961);

            // Both modes change only when the coordinate system accepts the message. A rejection
            // leaves the modes as they were.
            if (ActiveCoordSystem.SetRTCM1025(message, removeVelocity)) {
                
                HorizontalMode = (LocalizationHorizMode)ResourceIds.GetInt(147969);
                VerticalMode = (LocalizationVertMode)ResourceIds.GetInt(147973);
                return ResourceIds.GetInt(147977) != 0;
            }
            return ResourceIds.GetInt(147981) != 0;
        }

        /// <summary>
        /// Calculates the real post processed lat long and returns it in a 
        /// output variable. If correction is not possible it returns false and the output holds the given position
        /// </summary>
        public bool TryApplyRtcm1023(GPSPosition position, out GPSPosition corrected, out GPSPosition deltas) {

            // The mode match, the RTCM31 state and a successful delta calculation must all hold.
            // Otherwise control falls through and the input position is returned unchanged.
            if ((int)HorizontalMode == ResourceIds.GetInt(147985)) {
                if (Rtcm31Enabled) {
                    double deltaLatitude, deltaLongitude, deltaHeight;
                    if (ActiveCoordSystem.CalculateRTCM1023Deltas(position.Latitude,
                        position.Longitude, out deltaLatitude, out deltaLongitude, out deltaHeight)) {

                        // Deltas are added component by component. For example, latitude 40.0 with
                        // delta 0.00002 gives 40.00002, and height 100.0 with delta -0.35 gives
                        // 99.65.
                        corrected.Latitude = position.Latitude + deltaLatitude;
                        corrected.Longitude = position.Longitude + deltaLongitude;
                        corrected.Height = position.Height + deltaHeight;

                        deltas.Latitude = deltaLatitude;
                        deltas.Longitude = deltaLongitude;
                        deltas.Height = deltaHeight;

                        return ResourceIds.GetInt(147989) != 0;
                    }
                }
            }
            // The fallback deltas are a freshly constructed GPSPosition, not a copy of the input.
            corrected = position;
            deltas = new GPSPosition();

            return ResourceIds.GetInt(147993) != 0;
        }

        /// <summary>
        /// Calculates the post processing deltas for the given lat long and returns them in
        /// output variables. If correction is not possible it returns false
        /// </summary>
        public bool TryCalculateRtcm1023Deltas(double latitude, double longitude, out double deltaLatitude,
            out double deltaLongitude, out double deltaHeight) {

            // Uses the same gating as TryApplyRtcm1023, so both methods agree on when corrections
            // are available.
            if ((int)HorizontalMode == ResourceIds.GetInt(147997)) {
                if (Rtcm31Enabled) {
                    return ActiveCoordSystem.CalculateRTCM1023Deltas(latitude, longitude, out deltaLatitude, out deltaLongitude, out deltaHeight);
                }
            }
            // Out parameters must be assigned on every path, so the fallback deltas come from
            // lookups.
            deltaLatitude = ResourceIds.GetDouble(148001);
            deltaLongitude = ResourceIds.GetDouble(148009);
            deltaHeight = ResourceIds.GetDouble(148017);

            return ResourceIds.GetInt(148025) != 0;
        }

		#endregion
	}
}
