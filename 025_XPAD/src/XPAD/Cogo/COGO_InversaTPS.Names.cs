namespace XPAD.Cogo
{
    /// <summary>
    /// The TPS inverse's bottom-bar buttons by the positions OnCreate adds them at (0 reset,
    /// 1 store point, 2 stakeout, 3 menu, 4 map, 5 stop measure), and the positions of the
    /// point-number and description texts of its menu in ItemNames (after the entries 0 to 4 that
    /// the screen reads by number).
    /// </summary>
    public partial class COGO_InversaTPS
    {
        private const int ButtonOkTPS = 1, ButtonAddPoint = 1, ButtonAddPointEnable = 1, ButtonStakeNivel = 2,
            ButtonMenuOptions = 3, ButtonMenuOptionsReference = 3, ButtonOkConfigTPSPolar = 5;

        /// <summary>The map button: shows the map in place of the plan view, or the plan view again (zoomed to all).</summary>
        private void ToggleMapView()
        {
            bool showMap = CadView.Visibility == Android.Views.ViewStates.Visible;
            CadView.Visibility = showMap ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
            if (MapViewer != null)
                MapViewer.Visibility = showMap ? Android.Views.ViewStates.Visible : Android.Views.ViewStates.Gone;
            if (!showMap)
                ZoomToAll();
        }
    }

    /// <summary>The width in dp of the TPS inverse's side list in landscape on a phone (its comments' example: 300 dp).</summary>
    internal static class ConstantsXPad
    {
        internal const int LIST_WIDTH = 300, LIST_WIDTH_IN_DP = 300;
    }

    internal static class XPADTPSLibConst
    {
        internal const int DATA1 = 5, DATA2 = 6, DATA3 = 7, DATA4 = 8, DATA5 = 9, DATA6 = 10, DATA7 = 11, DATA8 = 12,
            DATA9 = 13, DATA10 = 14, DATA11 = 15, DATA12 = 16, DATA13 = 17, DATA14 = 18, DATA15 = 19, DATA16 = 20;
    }
}
