using Android.App;
using Android.OS;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;

namespace XPAD.TPS
{
    /// <summary>
    /// The power search window that the robotic page's area search needs: the instrument is aimed
    /// at one corner of the window and then at the opposite one, each read with its button; saving
    /// stores the two readings as the instrument's search area (horizontal angles from the first
    /// corner clockwise to the second, vertical angles between them).
    /// </summary>
    [Activity(Label = "TPSSearchWindow")]
    public class TPSSearchWindow : BaseActivity, ToolBar.IOnBarListener
    {
        private TPSInstrument TpsInstrument;
        private readonly Button[] cornerButtons = new Button[2];
        private readonly double[] cornerHA = new double[2];
        private readonly double[] cornerVA = new double[2];
        private readonly bool[] cornerRead = new bool[2];

        public TPSSearchWindow() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            TpsInstrument = MainActivity.AppActivity.TpsInstrument;
            SetContentView(Resource.Layout.TPSSearchWindow);

            cornerButtons[0] = FindViewById<Button>(Resource.Id.btnSearchCorner1);
            cornerButtons[1] = FindViewById<Button>(Resource.Id.btnSearchCorner2);
            cornerButtons[0].Click += delegate { ReadCorner(0); };
            cornerButtons[1].Click += delegate { ReadCorner(1); };

            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.Save);
            BottomBar.RegisterBarListener(this);
        }

        /// <summary>Reads the angles the instrument is aimed at (no distance) as the corner's.</summary>
        private void ReadCorner(int corner)
        {
            double ha, va;
            XDouble sd;
            if (TpsInstrument != null && TpsInstrument.ReadTPSData(false, true, out ha, out va, out sd))
            {
                cornerHA[corner] = ha;
                cornerVA[corner] = va;
                cornerRead[corner] = true;
                ShowCorner(corner);
            }
        }

        private void ShowCorner(int corner)
        {
            Surveying.MeasurementSettings format = MainActivity.AppActivity.Document.Formatting;
            cornerButtons[corner].Text = format.FormatAngle(cornerHA[corner]) + Common.CR + format.FormatAngle(cornerVA[corner]);
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender != BottomBar)
                return;
            // 0 is Back; 1 is Save, which keeps the window only once both corners are read.
            if (position == 1 && cornerRead[0] && cornerRead[1])
            {
                TpsInstrument.SetSearchArea(true, (float)cornerHA[0], (float)System.Math.Min(cornerVA[0], cornerVA[1]),
                    (float)cornerHA[1], (float)System.Math.Max(cornerVA[0], cornerVA[1]));
            }
            Finish();
        }
    }
}
