namespace XPAD.Survey
{
    public partial class TDlgMeasurePole
    {
        /// <summary>
        /// The three projections in which the pole's line is fitted (plan XY, and the vertical
        /// planes XZ and YZ), kept in SurveyBounds.Source as its ConnectionState values.
        /// </summary>
        static class TExtremePoints
        {
            public const Surveying.ConnectionState TExtremePointsXY = Surveying.ConnectionState.Idle;
            public const Surveying.ConnectionState TExtremePointsXZ = Surveying.ConnectionState.Active;
            public const Surveying.ConnectionState TExtremePointsYZ = Surveying.ConnectionState.Finished;
        }

        /// <summary>The start value of a fitted line's slope and intercept, and the slope's guard against a vertical line.</summary>
        const double MARGIN_ERROR = 0.0;

        /// <summary>
        /// The answer to the last check of the readings: going on accepts the measure
        /// (AceptarActividad), which hands the pole's point back. Nothing in the source computes
        /// that point from the fitted lines, so it keeps the value the accept button reset it to.
        /// </summary>
        private void dlgAcceptPole(MIRITIA.Messages.DialogButton nButton)
        {
            if (nButton == MIRITIA.Messages.DialogButton.Yes)
            {
                AceptarActividad();
            }
        }
    }
}
