/*
 * Gives each settings screen title and load or save message a named position; members take
 * implicit values from zero in the order written.
 */
namespace XPAD.Settings
{
    /// <summary>
    /// The positions of SettingsActivity's texts in its language form (SettingsActivity.Strings).
    /// </summary>
    public enum SettingsMessages
    {
        /// <summary>
        /// This member is 0, SETTINGSLOADED is 17 and CANNOTSAVE_REASONS is 22, so reordering
        /// members shifts which text each one reads.
        /// </summary>
        DEVICESPARAMETERSMODIFIEDNEEDFILEBEFORECONNECT,
        CONFIG_TITLE_APPLICATION,
        CONFIG_TITLE_INSTRUMENTS,
        CONFIG_TITLE_UNITSSYSTEM,
        CONFIG_TITLE_SCANNER,
        CONFIG_TITLE_XLIVE,
        CONFIG_TITLE_JOB,
        CONFIG_TITLE_PRECISION,
        CONFIG_TITLE_COORDSYSTEM,
        CONFIG_TITLE_ACCURACY,
        CONFIG_TITLE_GNSSSURVEY,
        CONFIG_TITLE_TPSSURVEY,
        CONFIG_TITLE_GNSSSTAKEOUT,
        CONFIG_TITLE_MISC,
        CONFIG_TITLE_XDOBUTTON,
        CONFIG_TITLE_TPSSTAKEOUT,
        CONFIG_TITLE_MAIN,
        SETTINGSLOADED,
        CANNOTLOAD,
        CANNOTLOAD_REASONS,
        SETTINGSSAVED,
        CANNOTSAVE,
        CANNOTSAVE_REASONS,
    }
}
