using Android.Widget;

namespace XPAD.TPS
{
    /// <summary>The TPS inverse enables and disables the panel's measure control while a measure runs.</summary>
    public static class TPSPanelCogo
    {
        public static void EnableMeasureSlider(this TPSPanel panel, bool bEnable)
        {
            Button btMeasure = panel.FindViewById<Button>(Resource.Id.btMeasure);
            if (btMeasure != null)
                btMeasure.Enabled = bEnable;
        }
    }
}
