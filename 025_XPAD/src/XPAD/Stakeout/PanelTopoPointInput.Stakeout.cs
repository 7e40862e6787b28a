namespace XPAD.Survey
{
    public partial class PanelTopoPointInput
    {
        // The extras that the point stakeout passes on: how the last point was picked (under the
        // key the TPS stakeout reads it by), and what the drawing is opened for (a point's
        // coordinates).
        public const string PANEL_LAST_SEL_POINT = "LastPointSelection";
        public const string PANEL_OPENMODE = "PANEL_OPENMODE";
        public const short OPENMODE_GET_POINT_COORDINATES = 1;
    }
}
