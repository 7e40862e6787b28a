/*
 * Presents one GPS align-offset fieldbook measurement as a page of input panels. The two-argument
 * constructor stores the owning FieldBookMeasActivity and the measurement. OnCreateView then
 * inflates the layout, finds six panels, gives the four distance panels the document's unit and
 * decimal settings, and sets each panel's read-only and enabled state from ResourceIds flags. It
 * hides the third distance and calls displayGPSAlignOff to fill the panels and choose captions.
 * Activity must be set before OnCreateView runs, because every configuration step reads the
 * document and string table through it.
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
    /// Only reads from the measurement; none of the code here writes panel contents back to it.
    /// </summary>
    public class FieldBookMeas_GPSAlignOffPageFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// Hides the base Fragment's Activity member with a typed field, so code in this class
        /// reads this field, which only the two-argument constructor assigns.
        /// </summary>
        internal new FieldBookMeasActivity
          Activity;

        /// <summary>
        /// Measurement whose values are shown; OnCreateView reads it through displayGPSAlignOff.
        /// </summary>
        FieldbookMeasureGPSAlignOffset
           measure;

        internal PanelTextInput
          Point1NameInput, Point2NameInput;

        internal PanelDistanceInput
          DistanceInput, ThirdDistanceInput, HorizOffsetInput, VertOffsetInput;

        /// <summary>
        /// Sets no fields, leaving Activity and measure at their defaults.
        /// </summary>
        public FieldBookMeas_GPSAlignOffPageFragment()
        {
        }

        public FieldBookMeas_GPSAlignOffPageFragment(FieldBookMeasActivity activity, FieldbookMeasureGPSAlignOffset measure)
        {
            this.Activity = activity;
            this.measure = measure;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing false for attachToRoot lets the container supply layout parameters without
            // attaching the view, which OnCreateView returns for the fragment to attach.
            view = inflater.Inflate(Resource.Layout.FieldBookMeas_GPS_AlignOff_PageFragment, container, false);

            Point1NameInput = view.FindViewById<PanelTextInput>(Resource.Id.FieldbookMeas_GPSAlignOff_PointName1);
            Point2NameInput = view.FindViewById<PanelTextInput>(Resource.Id.FieldbookMeas_GPSAlignOff_PointName2);
            DistanceInput = view.FindViewById<PanelDistanceInput>(Resource.Id.FieldbookMeas_GPSAlignOff_Dist1);
            ThirdDistanceInput = view.FindViewById<PanelDistanceInput>(Resource.Id.FieldbookMeas_GPSAlignOff_Dist2);
            HorizOffsetInput = view.FindViewById<PanelDistanceInput>(Resource.Id.FieldbookMeas_GPSAlignOff_HorizOff);
            VertOffsetInput = view.FindViewById<PanelDistanceInput>(Resource.Id.FieldbookMeas_GPSAlignOff_VertOff);

            // All four distance panels share the document's distance unit type.
            DistanceInput.EditComponent.DistanceType = Activity.Document.LineStore.Units.DistanceType;
            DistanceInput.EditComponent.DecDigits = (int)Activity.Document.LineStore.Precision.DistanceDecimals;
            HorizOffsetInput.EditComponent.DistanceType = Activity.Document.LineStore.Units.DistanceType;
            HorizOffsetInput.EditComponent.DecDigits = (int)Activity.Document.LineStore.Precision.DistanceDecimals;
            ThirdDistanceInput.EditComponent.DistanceType = Activity.Document.LineStore.Units.DistanceType;
            // The third distance and the vertical offset use the height decimal count, while the
            // distance and horizontal offset use the distance decimal count.
            ThirdDistanceInput.EditComponent.DecDigits = (int)Activity.Document.LineStore.Precision.HeightDecimals;
            VertOffsetInput.EditComponent.DistanceType = Activity.Document.LineStore.Units.DistanceType;
            VertOffsetInput.EditComponent.DecDigits = (int)Activity.Document.LineStore.Precision.HeightDecimals;

            // displayGPSAlignOff replaces both of these captions with ones looked up through
            // ResourceIds.
            Point1NameInput.Caption = Activity.Strings[690];
            Point2NameInput.Caption = Activity.Strings[691];

            // Each panel has its own flag lookup, and a nonzero integer means true.
            Point1NameInput.EditComponent.ReadOnly = ResourceIds.GetInt(188155) != 0;
            Point2NameInput.EditComponent.ReadOnly = ResourceIds.GetInt(188159) != 0;
            DistanceInput.EditComponent.ReadOnly = ResourceIds.GetInt(188163) != 0;
            HorizOffsetInput.EditComponent.ReadOnly = ResourceIds.GetInt(188171) != 0;
            ThirdDistanceInput.EditComponent.ReadOnly = ResourceIds.GetInt(188167) != 0;
            VertOffsetInput.EditComponent.ReadOnly = ResourceIds.GetInt(188175) != 0;

            Point1NameInput.EditComponent.Enabled = ResourceIds.GetInt(188179) != 0;
            Point2NameInput.EditComponent.Enabled = ResourceIds.GetInt(188183) != 0;
            DistanceInput.EditComponent.Enabled = ResourceIds.GetInt(188187) != 0;
            HorizOffsetInput.EditComponent.Enabled = ResourceIds.GetInt(188195) != 0;
            ThirdDistanceInput.EditComponent.Enabled = ResourceIds.GetInt(188191) != 0;
            VertOffsetInput.EditComponent.Enabled = ResourceIds.GetInt(188199) != 0;

            // Gone removes the panel from layout space, yet it keeps the settings given above;
            // displayGPSAlignOff puts no value into it.
            ThirdDistanceInput.Visibility = ViewStates.Gone;
            // Runs last, so the editors already carry their units, decimals and flags when values
            // arrive.
            displayGPSAlignOff();
            return view;
        }

        /// <summary>
        /// Only forwards to the base class; nothing is saved from the panels on pause.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
        }

        private void displayGPSAlignOff()
        {
            ((TextView)Point1NameInput.EditComponent).Text = (this.measure as FieldbookMeasureGPSAlignOffset).Point1Name;
            ((TextView)Point2NameInput.EditComponent).Text = (this.measure as FieldbookMeasureGPSAlignOffset).Point2Name;
            ((DoubleEdit)DistanceInput.EditComponent).Value = (this.measure as FieldbookMeasureGPSAlignOffset).Distance;
            ((DoubleEdit)HorizOffsetInput.EditComponent).Value = (this.measure as FieldbookMeasureGPSAlignOffset).HorizOffset;
            // VertOffset is optional; when it holds no value, the editor's text is set to empty
            // instead of assigning a number.
            if ((this.measure as FieldbookMeasureGPSAlignOffset).VertOffset.IsValue)
                ((DoubleEdit)VertOffsetInput.EditComponent).Value = (this.measure as FieldbookMeasureGPSAlignOffset).VertOffset.Value;
            else
                ((TextView)VertOffsetInput.EditComponent).Text = "";
            // The string-table index is itself read through ResourceIds, not written as a literal.
            Point1NameInput.Caption = Activity.Strings[ResourceIds.GetInt(188207)];
            Point2NameInput.Caption = Activity.Strings[ResourceIds.GetInt(188211)];
            // ReferencePointFirst picks which of two caption sets labels the distance and offset
            // panels; the values shown are the same in both cases.
            if ((this.measure as FieldbookMeasureGPSAlignOffset).ReferencePointFirst)
            {
                DistanceInput.Caption = Activity.Strings[ResourceIds.GetInt(188215)];
                HorizOffsetInput.Caption = Activity.Strings[ResourceIds.GetInt(188219)];
                VertOffsetInput.Caption = Activity.Strings[ResourceIds.GetInt(188223)];
            }
            else
            {
                DistanceInput.Caption = Activity.Strings[ResourceIds.GetInt(188227)];
                HorizOffsetInput.Caption = Activity.Strings[ResourceIds.GetInt(188231)];
                VertOffsetInput.Caption = Activity.Strings[ResourceIds.GetInt(188235)];
            }

        }
    }
}
