/*
 * A survey input page that inflates a layout and fills its caption, point-selection and distance
 * panels from the host activity's strings, units and distance precision. OnCreateView calls Load,
 * which builds and wires the controls only once, guarded by IsLoaded. Every Load call then runs
 * ShowMeasureInputs, which shows or hides the back-reading panel and switches the arrow images
 * depending on whether a laser distance device is connected. Reset clears the point and the two
 * height inputs, so it needs Load to have run first.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Core;
using Android.Support.V4.App;
using MIRITIA.Components.UI;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Survey
{
    using A = Android.Support;
    public partial class Page1Fragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Inflated layout; Load looks up every panel in it, so Load must not run before
        /// OnCreateView.
        /// </summary>
        public Android.Views.View view;

        /// <summary>
        /// Set only after the controls are wired, so repeated Load calls don't add event handlers
        /// or image views twice.
        /// </summary>
        bool IsLoaded = false;

        /// <summary>
        /// Supplies strings, document units and the optional laser device; every method here
        /// dereferences it, so it must be set through the parameterized constructor.
        /// </summary>
        internal HiddenPointsDistDist hostActivity;

        internal PanelTopoPointInput topoPointPanel;
        internal PanelDistanceInput firstDistancePanel;
        internal PanelDistanceInput secondDistancePanel;
        internal PanelDistanceInput heightDistancePanel;

        ImageView Point_Img;
        ImageView Distance_Img;
        ImageView Height_Img;
        ImageView Back_Img;

        /// <summary>
        /// Device height from the laser profile, or 0 when no device is attached; it seeds the
        /// back-reading panel.
        /// </summary>
        double DistoHeight;

        // Required empty public constructor
        public Page1Fragment()
        {
        }
        public Page1Fragment(HiddenPointsDistDist activity)
        {
            hostActivity = activity;

            DistoHeight = 0;

            // With no laser device the height stays 0.
            if (hostActivity.LaserDisto != null)
            {
                DistoHeight = hostActivity.LaserDisto.LaserDistoProfile.LaserDistoSettings.Height;
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.TopographLayout, container, false);

            // A new view means the old panel references are stale, so the flag is cleared to force
            // a full rebuild.
            IsLoaded = false;

            Load(false);

            return view;
        }
        /// <summary>
        /// Pass true to reread the device height, for example after the device settings change; the
        /// rest of the setup is skipped if the controls are already built.
        /// </summary>
        public void Load(bool bForceDistoHeight)
        {
            if (bForceDistoHeight)
            {
                if (hostActivity.LaserDisto != null)
                {
                    this.DistoHeight = hostActivity.LaserDisto.LaserDistoProfile.LaserDistoSettings.Height;
                    // heightDistancePanel is assigned only during the first build, so forcing the
                    // height assumes the view has already loaded once.
                    this.heightDistancePanel.EditComponent.Value = DistoHeight;
                }
            }

            if (!IsLoaded)
            {
                PanelLabelInput PointOfStartStationLabel = view.FindViewById<PanelLabelInput>(Resource.Id.PointOfStartStationLabel);
                PointOfStartStationLabel.Caption = hostActivity.Strings[StringIndex.PointOfStartStation];

                topoPointPanel = view.FindViewById<PanelTopoPointInput>(Resource.Id.PointInput);
                topoPointPanel.Caption = hostActivity.Strings[StringIndex.DatumPoint];
                topoPointPanel.OnSelectedPoint += PointInput_OnSelectedPoint;
                topoPointPanel.SelectDatumPoints = true;
                topoPointPanel.EditComponent.Hint = hostActivity.Strings[StringIndex.FromCoordinates];

                // Only landscape layouts get the point image, and it starts invisible.
                if (Utils.IsLandscape(hostActivity))
                {
                    Point_Img = new ImageView(hostActivity);
                    Point_Img.SetBackgroundResource(Resource.Drawable.XPad_Point_22);
                    Point_Img.Visibility = ViewStates.Invisible;
                    topoPointPanel.PanelView.AddView(Point_Img);
                }

                firstDistancePanel = view.FindViewById<PanelDistanceInput>(Resource.Id.DistanceInput);
                firstDistancePanel.Caption = hostActivity.Strings[StringIndex.TargetHeight];
                firstDistancePanel.EditComponent.DistanceType = hostActivity.Document.LineStore.Units.Units;
                firstDistancePanel.EditComponent.DecDigits = (int)hostActivity.Document.LineStore.Precision.Distance;
                // Negative target heights are rejected by the edit component.
                firstDistancePanel.EditComponent.MinValue = 0;
                firstDistancePanel.EditComponent.CheckMinValue = true;

                secondDistancePanel = view.FindViewById<PanelDistanceInput>(Resource.Id.DistoHeightInput);
                secondDistancePanel.Caption = hostActivity.Strings[StringIndex.EquipmentHeight];
                secondDistancePanel.EditComponent.DistanceType = hostActivity.Document.LineStore.Units.Units;
                secondDistancePanel.EditComponent.DecDigits = (int)hostActivity.Document.LineStore.Precision.Distance;
                // Equipment height starts empty rather than zero, and a blank entry is accepted.
                secondDistancePanel.EditComponent.AcceptBlankField = true;
                secondDistancePanel.EditComponent.Text = "";


                heightDistancePanel = view.FindViewById<PanelDistanceInput>(Resource.Id.BackInput);
                heightDistancePanel.Caption = hostActivity.Strings[StringIndex.BackReading];
                heightDistancePanel.EditComponent.DistanceType = hostActivity.Document.LineStore.Units.Units;
                heightDistancePanel.EditComponent.DecDigits = (int)hostActivity.Document.LineStore.Precision.Distance;
                heightDistancePanel.EditComponent.AcceptBlankField = true;
                // When the device height is 0, the back reading starts at 0.
                heightDistancePanel.EditComponent.Value = DistoHeight;

                // These image views have no drawable until ShowMeasureInputs sets one.
                Distance_Img = new ImageView(hostActivity);
                firstDistancePanel.PanelView.AddView(Distance_Img);

                Height_Img = new ImageView(hostActivity);
                secondDistancePanel.PanelView.AddView(Height_Img);

                Back_Img = new ImageView(hostActivity);
                heightDistancePanel.PanelView.AddView(Back_Img);

                IsLoaded = true;
            }

            // Runs on every Load, so a later Load refreshes the layout after the device connects
            // or disconnects.
            ShowMeasureInputs();
        }
        void ShowMeasureInputs()
        {
            bool bIsConnected = false;
            if (hostActivity.LaserDisto != null)
            {
                bIsConnected = hostActivity.LaserDisto.IsConnected;
            }

            // With a connected device the back-reading panel shows and the equipment-height
            // separator hides; the arrow drawables differ per state.
            if (bIsConnected)
            {
                heightDistancePanel.Visibility = ViewStates.Visible;
                secondDistancePanel.Separator_Visibility = ViewStates.Gone;

                Distance_Img.SetBackgroundResource(Resource.Drawable.XPad_Arrow_Down_8);
                Height_Img.SetBackgroundResource(Resource.Drawable.XPad_Arrow_Down_8);
                Back_Img.SetBackgroundResource(Resource.Drawable.XPad_Arrow_Down_7);
            }
            else
            {
                // Without a connection the back-reading panel is removed from the layout, not just
                // hidden, so it takes no space.
                heightDistancePanel.Visibility = ViewStates.Gone;
                secondDistancePanel.Separator_Visibility = ViewStates.Visible;

                Distance_Img.SetBackgroundResource(Resource.Drawable.XPad_Arrow_Down_7);
                Height_Img.SetBackgroundResource(Resource.Drawable.XPad_Arrow_Down_7);
                Back_Img.SetBackgroundResource(Resource.Drawable.XPad_Arrow_Down_6);
            }
        }
        private void PointInput_OnSelectedPoint(object sender, System.EventArgs e)
        {
        }
        /// <summary>
        /// Clears the selected point, sets target height to 0 and empties equipment height; the
        /// back reading is left as it is.
        /// </summary>
        public void Reset()
        {
            topoPointPanel.PointSelected = null;
            firstDistancePanel.EditComponent.Value = 0;
            secondDistancePanel.EditComponent.Text = "";
        }
    }
}
