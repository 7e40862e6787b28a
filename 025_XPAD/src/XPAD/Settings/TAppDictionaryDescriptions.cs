/*
 * Names the positions of the GPS accuracy page texts, covering RMS, PDOP, satellite, sensor and
 * localization items, with implicit values counted from zero in declaration order.
 */
namespace XPAD.Settings
{
    /// <summary>
    /// The positions of the GPS accuracy page's texts in SettingsActivity's language form.
    /// </summary>
    public enum TAppDictionaryDescriptions
    {
        SettingsGPSAccuracy,
        SettingsGPSAccuracyAcceptedFixedPosition,
        SettingsGPSAccuracyRMS,
        SettingsGPSAccuracyHRMS,
        SettingsGPSAccuracyVRMS,
        SettingsGPSAccuracyPDOP,
        SettingsGPSAccuracyPDOPValue,
        SettingsGPSAccuracySatellites,
        SettingsGPSAccuracySatellitesValue,
        /// <summary>
        /// The four sensor levels take values 9 to 12, and the SettingsGPSAccuracySensors heading
        /// comes after them at 13.
        /// </summary>
        SettingsGPSAccuracySensorsHigh,
        SettingsGPSAccuracySensorsMedium,
        SettingsGPSAccuracySensorsLow,
        SettingsGPSAccuracySensorsNone,
        SettingsGPSAccuracySensors,
        SettingsGPSAccuracyLocalization,
        SettingsGPSAccuracyCheckLocalization,
        SettingsGPSAccuracyCheckLocAvgLocalization,
        SettingsGPSAccuracyLocAvgHRMS,
        SettingsGPSAccuracyLocAvgVRMS,
    }
}
