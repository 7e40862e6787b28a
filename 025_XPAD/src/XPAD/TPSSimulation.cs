using Android.App;
using Android.OS;
using Android.Widget;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;

namespace XPAD.TPS
{
    /// <summary>
    /// The total station's simulation (MainActivity opens it once the station is connected and
    /// set up): the station polls, as the simulated station then turns, and its horizontal and
    /// vertical angles are shown each second until the screen closes.
    /// </summary>
    [Activity(Label = "")]
    public class TPSSimulation : BaseActivity
    {
        private const long REFRESH_MS = 1000;

        private TPSInstrument instrument;
        private TextView angles;
        private Handler handler;
        private bool running;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            angles = new TextView(this);
            SetContentView(angles);

            handler = new Handler();
            instrument = MainActivity.AppActivity.TpsInstrument;
            if (instrument != null)
            {
                running = true;
                instrument.StartPolling();
                Refresh();
            }
        }

        protected override void OnDestroy()
        {
            running = false;
            if (instrument != null)
                instrument.StopPolling();
            base.OnDestroy();
        }

        private void Refresh()
        {
            if (!running)
                return;
            angles.Text = Maths.AngleToString(instrument.CurrentHA.Value, AngleType.atDegreeDMS, AngleDirection.adNorthClockwise, 4, false, true) + "  " +
                          Maths.AngleToString(instrument.CurrentVA.Value, AngleType.atDegreeDMS, AngleDirection.adNorthClockwise, 4, false, true);
            handler.PostDelayed(Refresh, REFRESH_MS);
        }
    }
}
