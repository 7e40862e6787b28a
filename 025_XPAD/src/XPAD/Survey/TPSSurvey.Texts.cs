/*
 * Gives names to message positions so that survey code can fetch a text by name instead of by a
 * bare number. Both lists count up from zero without gaps. Each number must match where its
 * message sits in the loaded strings, so renumbering or inserting a value shifts every text after
 * it.
 */
namespace XPAD.Survey
{
    public partial class TPSSurvey
    {
        /// <summary>The names of the positions of the total-station survey's messages in the strings it loads from the language file.</summary>
        private enum FilesPath
        {
            /// <summary>
            /// FilesPath runs from 0 to 27 with no gaps. A member added at the end takes 28 and
            /// needs a matching string at that place.
            /// </summary>
            LOC_STAKE_OUT_STATION = 0,
            LOC_STAKE_OUT_STATION_MULTI = 1,
            TPS_SETUP_Choose_Station = 2,
            TPS_SETUP_Change_EDM_not_permit = 3,
            MILLIMETERS_1 = 4,
            METERS_2 = 5,
            FEET = 6,
            GONS_1 = 7,
            SEXAGESIMAL_1 = 8,
            MILLESIMAL_1 = 9,
            TPS_SETUP_STAKE_OUT_ELEVATIONS_S = 10,
            TPS_SETUP_STAKE_OUT_ELEVATIONS_LEVELED = 11,
            CHOOSE_MEASURE_TYPE = 12,
            TPS_SETUP_MEASURE_DISTANCES_ANGLES = 13,
            TPS_SETUP_MEASURE_DISTANCES = 14,
            TPS_SETUP_MEASURE_DISTANCES_ID = 15,
            TPS_SETUP_MEASURE_PAL = 16,
            TPS_SETUP_MEASURE_PAL_ID = 17,
            TPS_SETUP_MEASURE_DISTANCES_HA_V = 18,
            TPS_SETUP_MEASURE_DISTANCES_HA_V_ID = 19,
            TPS_SETUP_STAKE_OUT_ELEVATIONS = 20,
            TPS_SETUP_STAKE_OUT_ELEVATIONS_ID = 21,
            TPS_SETUP_STAKE_OUT_ELEVATIONS_Z = 22,
            TPS_SETUP_STAKE_OUT_ELEVATIONS_Z_ID = 23,
            TPS_SETUP_STAKE_OUT_ELEVATIONS_S_ID = 24,
            TPS_SETUP_STAKE_OUT_ELEVATIONS_LEVELED_ID = 25,
            TPS_SETUP_Modify_Measure_elements = 26,
            TPS_SETUP_Choose_EDM_mode = 27,
        }

        /// <summary>The names of the positions of the measurement check messages in the same strings.</summary>
        private static class SurveyResStrings
        {
            /// <summary>
            /// These are plain int constants, so they index the strings without a cast. They run
            /// from 0 to 8 with no gaps.
            /// </summary>
            public const int ResMeasureF2Violated = 0;
            public const int ResMeasureHAVIolated = 1;
            public const int ResMeasureCloseSurvey = 2;
            public const int ResMeasureCloseSurvey2 = 3;
            public const int ResMeasureCloseSurvey3 = 4;
            public const int ResTPSReadError = 5;
            public const int ResMeasureChangeFace = 6;
            public const int ResMeasureChangeFace2 = 7;
            public const int ResTPSErroInstrument2 = 8;
        }
    }
}
