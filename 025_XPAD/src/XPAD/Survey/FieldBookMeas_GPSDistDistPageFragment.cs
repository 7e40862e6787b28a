/*
 * Presents one GPS distance-distance fieldbook measurement, two point names with a horizontal and
 * a vertical distance from each, as a page of input panels. The two-argument constructor stores
 * the owning FieldBookMeasActivity and the measurement. OnCreateView inflates the layout, binds
 * six panels, and applies the document's unit type and decimal counts. It sets fixed captions and
 * each panel's read-only and enabled state from ResourceIds flags, then calls displayGPSDistDist
 * to copy the measurement's values in. Activity must be assigned before OnCreateView, since each
 * of these steps reads through it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;

using MIRITIA.Components.UI;

using Surveying;

namespace XPAD.Survey
{
    /// <summary>
    /// Display only: none of the code here writes panel contents back to the measurement.
    /// </summary>
    public class FieldBookMeas_GPSDistDistPageFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// Typed field that hides the base Fragment's Activity member; only the two-argument
        /// constructor assigns it.
        /// </summary>
        internal new FieldBookMeasActivity
          Activity;

        FieldbookMeasureGPSDistDist
           measure;

        internal PanelTextInput
          Point1NameInput, Point2NameInput;

        /// <summary>
        /// Horizontal and vertical distances measured from point 1 and from point 2 respectively.
        /// </summary>
        internal PanelDistanceInput
          HorizDistance1Input, VertDistance1Input, HorizDistance2Input, VertDistance2Input;

        /// <summary>
        /// Assigns nothing, so Activity and measure stay at their defaults.
        /// </summary>
        public FieldBookMeas_GPSDistDistPageFragment()
        {
        }

        public FieldBookMeas_GPSDistDistPageFragment(FieldBookMeasActivity activity, FieldbookMeasureGPSDistDist measure)
        {
            this.Activity = activity;
            this.measure = measure;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // With attachToRoot false, the container only supplies layout parameters; the returned
            // view is attached by the fragment machinery.
            view = inflater.Inflate(Resource.Layout.FieldBookMeas_GPS_DistDist_PageFragment, container, false);

            Point1NameInput = view.FindViewById<PanelTextInput>(Resource.Id.FieldbookMeas_GPSDistDist_PointName1);
            Point2NameInput = view.FindViewById<PanelTextInput>(Resource.Id.FieldbookMeas_GPSDistDist_PointName2);
            HorizDistance1Input = view.FindViewById<PanelDistanceInput>(Resource.Id.FieldbookMeas_GPSDistDist_HorizDist1);
            VertDistance1Input = view.FindViewById<PanelDistanceInput>(Resource.Id.FieldbookMeas_GPSDistDist_VertDist1);
            HorizDistance2Input = view.FindViewById<PanelDistanceInput>(Resource.Id.FieldbookMeas_GPSDistDist_HorizDist2);
            VertDistance2Input = view.FindViewById<PanelDistanceInput>(Resource.Id.FieldbookMeas_GPSDistDist_VertDist2);

            // Every distance panel uses the document's distance unit type.
            HorizDistance1Input.EditComponent.DistanceType = Activity.Document.LineStore.Units.DistanceType;
            HorizDistance1Input.EditComponent.DecDigits = (int)Activity.Document.LineStore.Precision.DistanceDecimals;
            HorizDistance2Input.EditComponent.DistanceType = Activity.Document.LineStore.Units.DistanceType;
            HorizDistance2Input.EditComponent.DecDigits = (int)Activity.Document.LineStore.Precision.DistanceDecimals;
            // Vertical distances take the height decimal count, while horizontal ones take the
            // distance decimal count.
            VertDistance1Input.EditComponent.DistanceType = Activity.Document.LineStore.Units.DistanceType;
            VertDistance1Input.EditComponent.DecDigits = (int)Activity.Document.LineStore.Precision.HeightDecimals;
            VertDistance2Input.EditComponent.DistanceType = Activity.Document.LineStore.Units.DistanceType;
            VertDistance2Input.EditComponent.DecDigits = (int)Activity.Document.LineStore.Precision.HeightDecimals;

            // Captions come from fixed string-table indexes and, unlike the align-offset page, are
            // not replaced by the display step.
            Point1NameInput.Caption = Activity.Strings[684];
            Point2NameInput.Caption = Activity.Strings[685];
            HorizDistance1Input.Caption = Activity.Strings[686];
            VertDistance1Input.Caption = Activity.Strings[687];
            HorizDistance2Input.Caption = Activity.Strings[688];
            VertDistance2Input.Caption = Activity.Strings[689];

            // One flag lookup per panel; any nonzero integer makes the editor read-only.
            Point1NameInput.EditComponent.ReadOnly = ResourceIds.GetInt(188067) != 0;
            Point2NameInput.EditComponent.ReadOnly = ResourceIds.GetInt(188071) != 0;
            HorizDistance1Input.EditComponent.ReadOnly = ResourceIds.GetInt(188075) != 0;
            HorizDistance2Input.EditComponent.ReadOnly = ResourceIds.GetInt(188083) != 0;
            VertDistance1Input.EditComponent.ReadOnly = ResourceIds.GetInt(188079) != 0;
            VertDistance2Input.EditComponent.ReadOnly = ResourceIds.GetInt(188087) != 0;

            // Enabled is set independently of ReadOnly, from a separate flag per panel.
            Point1NameInput.EditComponent.Enabled = ResourceIds.GetInt(188091) != 0;
            Point2NameInput.EditComponent.Enabled = ResourceIds.GetInt(188095) != 0;
            HorizDistance1Input.EditComponent.Enabled = ResourceIds.GetInt(188099) != 0;
            HorizDistance2Input.EditComponent.Enabled = ResourceIds.GetInt(188107) != 0;
            VertDistance1Input.EditComponent.Enabled = ResourceIds.GetInt(188103) != 0;
            VertDistance2Input.EditComponent.Enabled = ResourceIds.GetInt(188111) != 0;

            // Called after all configuration, so values land in editors that already have units
            // and decimals set.
            displayGPSDistDist();
            return view;
        }

        /// <summary>
        /// Just forwards to the base; panel edits are not saved here.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// The same EditComponent is cast to DoubleEdit to assign numbers and to TextView to assign
        /// text.
        /// </summary>
        private void displayGPSDistDist()
        {
            ((TextView)Point1NameInput.EditComponent).Text = (this.measure as FieldbookMeasureGPSDistDist).Point1Name;
            ((TextView)Point2NameInput.EditComponent).Text = (this.measure as FieldbookMeasureGPSDistDist).Point2Name;
            ((DoubleEdit)HorizDistance1Input.EditComponent).Value = (this.measure as FieldbookMeasureGPSDistDist).HorizDistanceFrom1;
            ((DoubleEdit)HorizDistance2Input.EditComponent).Value = (this.measure as FieldbookMeasureGPSDistDist).HorizDistanceFrom2;
            // The vertical distance from point 1 is optional; without a value, the editor is
            // cleared to empty text.
            if ((this.measure as FieldbookMeasureGPSDistDist).VertDistanceFrom1.IsValue)
                ((DoubleEdit)VertDistance1Input.EditComponent).Value = (this.measure as FieldbookMeasureGPSDistDist).VertDistanceFrom1.Value;
            else
                ((TextView)VertDistance1Input.EditComponent).Text = "";
            // The same rule applies to the vertical distance from point 2, checked independently
            // of the first.
            if ((this.measure as FieldbookMeasureGPSDistDist).VertDistanceFrom2.IsValue)
                ((DoubleEdit)VertDistance2Input.EditComponent).Value = (this.measure as FieldbookMeasureGPSDistDist).VertDistanceFrom2.Value;
            else
                ((TextView)VertDistance2Input.EditComponent).Text = "";

        }
    }
}
