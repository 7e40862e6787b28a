namespace XPAD.CAD
{
    public partial class CADSettings
    {
        /// <summary>
        /// Whether the GPS survey's line work closes on its start point (the start point is taken and
        /// the next pick is a normal vertex), and whether the lines it saves are spline-fitted. No
        /// screen sets them and the settings record (Save, Load) has no field for them, so they stay
        /// off for the session.
        /// </summary>
        public bool CloseLinesworkOnStartPoint;
        public bool EditGisPointsAsLocale;
    }
}
