/*
 * Builds the edit page for an alignment's header values. It inflates the layout, finds the
 * caption-and-editor panels, and fills each one from the owning AxisActivity's m_Axis, its string
 * table and the document settings. Nothing here writes edited values back; the public panel fields
 * stay open for other code to read. Units and decimal digits come from
 * MainActivity.AppActivity.Document, while coordinate captions and order come from
 * ParentActivity.m_doc.
 */
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Collaborative;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Roads
{
    /// <summary>
    /// Screen for the alignment's name, start station and start coordinates. ParentActivity is
    /// set through the activity constructor, or taken from the hosting activity in OnCreateView
    /// when the parameterless constructor left it null, because every field is filled from it.
    /// </summary>
    public class AxisNameFragment : Fragment
    {
        /// <summary>
        /// Root view inflated in OnCreateView; it and every panel field below stay null until that
        /// method runs.
        /// </summary>
        public View view;
        internal AxisActivity ParentActivity;
        public PanelTextInput m_edtName;
        public PanelStationInput m_edtStart;
        /// <summary>
        /// m_edtE and m_edtN name the first and second coordinate fields on screen; which axis each
        /// one holds depends on CoordOrderXY in OnCreateView.
        /// </summary>
        public PanelDistanceInput m_edtE;
        public PanelDistanceInput m_edtN;
        private PanelLabelInput _lblAxisDesc;
        private ScrollView _svDetail;
        private Bundle bundle;

        public AxisNameFragment() { }

        public AxisNameFragment(AxisActivity activity)
        {
            ParentActivity = activity;
            bundle = new Bundle();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Recovers the activity after the parameterless constructor; if the host is not an
            // AxisActivity the cast yields null and the later ParentActivity dereferences throw.
            if (ParentActivity == null)
                ParentActivity = Activity as AxisActivity;
            view = inflater.Inflate(Resource.Layout.fragment_axis_name, container, false);
            _lblAxisDesc = (PanelLabelInput)view.FindViewById<PanelLabelInput>(Resource.Id.XpdMainAxisDetailPanelInputAlignmentDescription);
            _lblAxisDesc.Caption = ParentActivity.strList[58];
            _svDetail = view.FindViewById<ScrollView>(Resource.Id.scrollViewAxis);
            // Only a phone held in landscape gets its scroll view disabled; tablets and portrait
            // phones keep it enabled.
            if (!Utils.IsTablet(ParentActivity))
            {
                if (Utils.IsLandscape(ParentActivity))
                {
                    _svDetail.Enabled = false;
                }
            }
            m_edtName = (PanelTextInput)view.FindViewById(Resource.Id.XpdMainAxisDetailPanelTextInputAxisName);
            m_edtStart = (PanelStationInput)view.FindViewById(Resource.Id.XpdMainAxisDetailPanelStationInputStart);
            m_edtE = (PanelDistanceInput)view.FindViewById(Resource.Id.XpdMainAxisDetailPanelDistanceInputStarWestY);
            m_edtN = (PanelDistanceInput)view.FindViewById(Resource.Id.XpdMainAxisDetailPanelDistanceInputStarSouthX);
            m_edtName.Caption = ParentActivity.strList[20];
            m_edtName.EditComponent.Text = ParentActivity.m_Axis.Label;
            m_edtStart.Caption = ParentActivity.strList[33];
            m_edtStart.EditComponent.Value = ParentActivity.m_Axis.StartStation;
            m_edtStart.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            m_edtStart.EditComponent.StationType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.StationUnit;
            m_edtStart.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            // Captions and values swap together, so each field's label matches its number.
            // Example: with StartPoint X=1000 and Y=2000, XY order puts 1000 under EastName in
            // m_edtE and 2000 under NorthName in m_edtN; the other order puts 2000 under NorthName
            // in m_edtE and 1000 under EastName in m_edtN.
            if (ParentActivity.m_doc.DocumentSettings.CoordinateNames.CoordOrderXY)
            {
                m_edtE.Caption = ParentActivity.m_doc.DocumentSettings.CoordinateNames.EastName;
                m_edtN.Caption = ParentActivity.m_doc.DocumentSettings.CoordinateNames.NorthName;
                m_edtE.EditComponent.Value = ParentActivity.m_Axis.StartPoint.X;
                m_edtN.EditComponent.Value = ParentActivity.m_Axis.StartPoint.Y;
            }
            else
            {
                m_edtE.Caption = ParentActivity.m_doc.DocumentSettings.CoordinateNames.NorthName;
                m_edtN.Caption = ParentActivity.m_doc.DocumentSettings.CoordinateNames.EastName;
                m_edtE.EditComponent.Value = ParentActivity.m_Axis.StartPoint.Y;
                m_edtN.EditComponent.Value = ParentActivity.m_Axis.StartPoint.X;
            }
            // Both coordinate editors get the document's distance unit and decimal digit count and
            // are right-aligned, whichever order was chosen above.
            m_edtE.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            m_edtE.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            m_edtE.EditComponent.Gravity = GravityFlags.Right;
            m_edtN.EditComponent.DistanceType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.DistanceUnit;
            m_edtN.EditComponent.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.DecimalDigits;
            m_edtN.EditComponent.Gravity = GravityFlags.Right;
            // Resets the drawing to its full extent each time this page's view is built.
            ParentActivity.Drawing.ZoomAll(false);

            return view;
        }

        public override void OnPause()
        {
            base.OnPause();
        }

    }
}
