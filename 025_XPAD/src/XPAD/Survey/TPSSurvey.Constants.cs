namespace XPAD.Survey
{
    public partial class TPSSurvey
    {
        // The request codes of the pole, offsets and manual measure screens that a measure opens.
        const int REQUEST_DLG_MEASURE_POLE = 1, REQUEST_DLG_OFFSET = 2, REQUEST_DLG_MEASURE_IZ = 3;

        /// <summary>The request codes of the setup screens (robotic, mechanical, station).</summary>
        enum MessagePromptCode
        {
            ROBOTIC_SETUP = 4,
            MECHANICAL_SETUP = 5,
            TPS_STATION_SETUP = 6,
        }

        /// <summary>
        /// The instrument button's (XDo) actions of the TPS survey, numbered 1 to 8 as the button
        /// settings number the actions they hand to the screen.
        /// </summary>
        static class XDOAlias
        {
            public static class TPS_SurvActions
            {
                public const int TURN_AZHZ = 1, DIST_REFLECT = 2, DIST_REFLECT_QUICK = 3, DIST_REFLECT_PRECISE = 4,
                    DIST_REFLECT_TRACKING = 5, DIST_NO_REFLECT_APITBL = 6, DIST_NO_REFLECT_VISTA = 7, ADD_TO_LIST = 8;
            }
        }

        /// <summary>
        /// The ids of the bottom bar's circle buttons (by three points, by centre and radius) that
        /// the line-work commands show; after the cancel, undo and redo buttons' ids 0-2.
        /// </summary>
        internal static class CreateCircle
        {
            public const int ThreeP = 3;
            public const int CenterRadius = 4;
        }

        /// <summary>
        /// The station as the screen that recomputes it hands it back (its point in the temporary
        /// list): the setup takes its position, and stores it when asked to.
        /// </summary>
        private void RecalculateStation(TTopoPoint point, bool save)
        {
            surveyContext.TpsConfig.StationPos = point.PointPosition;
            surveyContext.TpsConfig.StationGPSPos = point.PointGPSPosition;
            if (save)
                surveyContext.TpsConfig.Save(surveyContext.Database);
        }

        /// <summary>The faces as 016's instruments number them (GetCurrentFace: 1 direct, 2 reverse).</summary>
        static class PolarTPSInstrument
        {
            public const int DIRECTFACE = 1;
        }

        /// <summary>Two readings closer than this (5 seconds, in the DMS form AdjustAngle gives) count
        /// as the instrument not having turned, as 016's GeoCOM driver takes 5 seconds for an angle reached.</summary>
        static class TPSConstants
        {
            public const double TOLERANCE = 0.0005;
        }
    }
}
