using Android.OS;
using Android.Views;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Cogo
{
    /// <summary>
    /// Second page of COGO_DistOffset: the distance along the reference, the offset with its side
    /// (left or right), and the height difference with its direction (up or down).
    /// </summary>
    public class DistOffsetParamFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        COGO_DistOffset owner;
        CommandLineInvoker document;

        internal PanelDistanceInput DistancePanel;
        internal PanelLeftRightDirectionInput OffsetPanel;
        internal PanelUpDownDirectionInput HeightPanel;

        public DistOffsetParamFragment() { }

        /// <summary>Only this constructor sets the owner and the document, which OnCreateView reads.</summary>
        public DistOffsetParamFragment(COGO_DistOffset activity)
        {
            owner = activity;
            document = MainActivity.AppActivity.Document;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.COGODistOffset_PageParam, container, false);

            DistancePanel = view.FindViewById<PanelDistanceInput>(Resource.Id.DistOffsetParam_panelDistance);
            OffsetPanel = view.FindViewById<PanelLeftRightDirectionInput>(Resource.Id.DistOffsetParam_panelOffset);
            HeightPanel = view.FindViewById<PanelUpDownDirectionInput>(Resource.Id.DistOffsetParam_panelHeight);

            DistancePanel.EditComponent.DistanceType = document.LineStore.Units.UseGridToleranceForDistances;
            DistancePanel.EditComponent.DecDigits = (int)document.LineStore.Precision.DecimalsForDistances;
            DistancePanel.EditComponent.Value = 0;

            return view;
        }

        /// <summary>The distance typed, converted from ground to grid.</summary>
        public double DistanceValue
        {
            get { return document.SurveyConfig.GroundToGrid(DistancePanel.EditComponent.Value); }
        }

        /// <summary>The offset typed, converted from ground to grid; its side comes from OffsetPanel.LeftRightButton.</summary>
        public double OffsetValue
        {
            get { return document.SurveyConfig.GroundToGrid(OffsetPanel.EditComponent.Value); }
        }
    }
}
