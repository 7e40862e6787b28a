using MIRITIA.Components.UI;

namespace XPAD.Surfaces
{
    public partial class dlgNewVolume
    {
        /// <summary>
        /// The calculation modes of the type page (its SelectedCalculationMode) as the calculation
        /// reads them: the level alone, the level from a point, the stockpile (no reference), and
        /// the plane through three points; the reference page shows the inputs of each.
        /// </summary>
        private static class Constants
        {
            public const short INDEX_NEW_VOL_BYCQREF = (short)TVolumeCalculationMode.Level;
            public const short INDEX_NEW_VOL_BYCQ_TOPOREF = (short)TVolumeCalculationMode.LevelScan;
            public const short INDEX_NEW_VOL_INTERSTOCKPILE = (short)TVolumeCalculationMode.Riffled;
            public const short INDEX_NEW_VOL_BYCQ_P3P = (short)TVolumeCalculationMode.Perimeter;
        }

        /// <summary>The request code of the surface choice.</summary>
        private static class Request
        {
            public const int REQUEST_SURFACESELECT = BaseActivity.REQUEST_USER_START + 21;
        }

        /// <summary>The results this screen and the surfaces list give: done is Android's OK, cancel its Canceled.</summary>
        private static class ActivityResult
        {
            public const int DONE = (int)Android.App.Result.Ok;
            public const int CANCEL = (int)Android.App.Result.Canceled;
        }
    }
}
