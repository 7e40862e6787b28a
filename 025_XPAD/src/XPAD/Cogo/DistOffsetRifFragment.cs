using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using XPAD.Survey;
using Surveying;

namespace XPAD.Cogo
{
    /// <summary>
    /// The reference of COGO_DistOffset: a line by two points (DistanceOffset), an arc through three
    /// points (ThreePoints), an arc by two points and a radius (RadiusPoints), or a polyline picked
    /// on the drawing (Polyline).
    /// </summary>
    public enum ReferenceModes
    {
        DistanceOffset = 0,
        ThreePoints = 1,
        RadiusPoints = 2,
        Polyline = 3,
    }

    /// <summary>
    /// First page of COGO_DistOffset: the reference mode and the points (and radius and direction)
    /// that make the reference. Only the panels the mode uses are shown.
    /// </summary>
    public class DistOffsetRifFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        COGO_DistOffset owner;
        CommandLineInvoker document;

        PanelComboInput modePanel;
        internal PanelTopoPointInput Point1Panel;
        internal PanelTopoPointInput Point2Panel;
        internal PanelTopoPointInput Point3Panel;
        internal PanelDistanceInput RadiusPanel;
        internal PanelSwitchInput ClockwisePanel;

        ReferenceModes referenceMode = ReferenceModes.DistanceOffset;

        public DistOffsetRifFragment() { }

        /// <summary>Only this constructor sets the owner and the document, which OnCreateView reads.</summary>
        public DistOffsetRifFragment(COGO_DistOffset activity)
        {
            owner = activity;
            document = MainActivity.AppActivity.Document;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.COGODistOffset_PageRif, container, false);

            modePanel = view.FindViewById<PanelComboInput>(Resource.Id.DistOffsetRif_panelMode);
            Point1Panel = view.FindViewById<PanelTopoPointInput>(Resource.Id.DistOffsetRif_panelPoint1);
            Point2Panel = view.FindViewById<PanelTopoPointInput>(Resource.Id.DistOffsetRif_panelPoint2);
            Point3Panel = view.FindViewById<PanelTopoPointInput>(Resource.Id.DistOffsetRif_panelPoint3);
            RadiusPanel = view.FindViewById<PanelDistanceInput>(Resource.Id.DistOffsetRif_panelRadius);
            ClockwisePanel = view.FindViewById<PanelSwitchInput>(Resource.Id.DistOffsetRif_panelClockwise);

            Point1Panel.MeasurePoint = true;
            Point2Panel.MeasurePoint = true;
            Point3Panel.MeasurePoint = true;

            RadiusPanel.EditComponent.DistanceType = document.LineStore.Units.UseGridToleranceForDistances;
            RadiusPanel.EditComponent.DecDigits = (int)document.LineStore.Precision.DecimalsForDistances;
            RadiusPanel.EditComponent.MinValue = 0;
            RadiusPanel.EditComponent.CheckMinValue = true;

            // The modes are listed in the order of ReferenceModes, so the position is the mode.
            System.Collections.ArrayList modes = new System.Collections.ArrayList();
            foreach (ReferenceModes mode in System.Enum.GetValues(typeof(ReferenceModes)))
                modes.Add(mode.ToString());
            modePanel.ComboComponent.SetSpinner(modePanel.Caption, modes, (int)referenceMode);
            modePanel.ComboComponent.ItemSelected += (sender, e) =>
            {
                referenceMode = (ReferenceModes)e.Position;
                Refresh();
            };

            Refresh();
            return view;
        }

        public ReferenceModes ReferenceMode
        {
            get { return referenceMode; }
        }

        public TTopoPoint Point1 { get { return Point1Panel.PointSelected; } }
        public TTopoPoint Point2 { get { return Point2Panel.PointSelected; } }
        public TTopoPoint Point3 { get { return Point3Panel.PointSelected; } }

        /// <summary>The radius typed, converted from ground to grid like the other distances of the COGO screens.</summary>
        public double RadiusValue
        {
            get { return document.SurveyConfig.GroundToGrid(RadiusPanel.EditComponent.Value); }
        }

        /// <summary>Shows the panels of the current mode: none for a polyline, the third point for three points, radius and direction for two points and a radius.</summary>
        internal void Refresh()
        {
            if (view == null) return;
            bool points = referenceMode != ReferenceModes.Polyline;
            Point1Panel.Visibility = points ? ViewStates.Visible : ViewStates.Gone;
            Point2Panel.Visibility = points ? ViewStates.Visible : ViewStates.Gone;
            Point3Panel.Visibility = referenceMode == ReferenceModes.ThreePoints ? ViewStates.Visible : ViewStates.Gone;
            RadiusPanel.Visibility = referenceMode == ReferenceModes.RadiusPoints ? ViewStates.Visible : ViewStates.Gone;
            ClockwisePanel.Visibility = referenceMode == ReferenceModes.RadiusPoints ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
