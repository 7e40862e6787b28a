/*
 * Shows and edits the three offsets of a total-station field-book measurement, each as an unsigned
 * distance paired with a direction toggle. The two-argument constructor supplies the owning
 * activity and the measurement. OnCreateView inflates the layout, binds the three panels, applies
 * the document's distance units and decimals, and wires caption updates to the toggles. It then
 * calls LoadDataMeas, which splits each stored signed offset into a magnitude and a direction.
 */
using System;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Hardware;


namespace XPAD.Survey
{
	public class FieldBookMeas_TPSDistPageFragment : global::Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// Owning activity. OnCreateView reads the document's units, precision and string resources
        /// through it, so it must be set by the two-argument constructor before the view is
        /// created.
        /// </summary>
        internal FieldBookMeasActivity Activity;
        
        /// <summary>
        /// Measurement whose signed offsets LoadDataMeas displays; this class only reads it.
        /// </summary>
        protected FieldbookMeasureTPS m_meas;
        
        #region Control Data members
        
        internal PanelLeftRightDirectionInput leftRightDistanceInput;
        internal PanelLeftRightDirectionInput leftRightOffsetInput;
        internal PanelUpDownDirectionInput upDownInput;

        #endregion

		

		public FieldBookMeas_TPSDistPageFragment()
        {
        }

        /// <summary>
        /// Stores references only; no views exist until OnCreateView runs.
        /// </summary>
        public FieldBookMeas_TPSDistPageFragment(FieldBookMeasActivity activity, FieldbookMeasureTPS measure)
        {
            Activity = activity;
			m_meas = measure;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.FieldBookTPSDistPageLayout, container, false);

			leftRightDistanceInput = view.FindViewById<PanelLeftRightDirectionInput>(Resource.Id.poOffsetDistance);
			leftRightOffsetInput = view.FindViewById<PanelLeftRightDirectionInput>(Resource.Id.poOffsetIzqDer);
			upDownInput = view.FindViewById<PanelUpDownDirectionInput>(Resource.Id.poOffsetUpDown);
			
			leftRightDistanceInput.EditComponent.DistanceType = Activity.Document.LineStore.Units.DistanceType;
			leftRightDistanceInput.EditComponent.DecDigits = Activity.Document.LineStore.Precision.DistanceDecimals;
			// The minimum is zero because the field holds only a magnitude, while the sign is
			// carried by the toggle button, as LoadDataMeas shows.
			leftRightDistanceInput.EditComponent.MinValue = 0;
			leftRightDistanceInput.EditComponent.CheckMinValue = true;
			// Relabels the distance panel as ahead when the toggle points right and as back
			// otherwise. The handler is attached before LoadDataMeas sets the toggle.
			leftRightDistanceInput.LeftRightButton.OnChangedValue += (sender, e) =>
			{
				if (leftRightDistanceInput.LeftRightButton.RightDirection) ((PanelInput)leftRightDistanceInput).Caption = Activity.Resources.GetString(Resource.String.FieldBook_DistOffsetCaption_Ahead);
				else ((PanelInput)leftRightDistanceInput).Caption = Activity.Resources.GetString(Resource.String.FieldBook_DistOffsetCaption_Back);
			};
			leftRightOffsetInput.EditComponent.DistanceType = Activity.Document.LineStore.Units.DistanceType;
			leftRightOffsetInput.EditComponent.DecDigits = Activity.Document.LineStore.Precision.DistanceDecimals;
			leftRightOffsetInput.EditComponent.MinValue = 0;
			leftRightOffsetInput.EditComponent.CheckMinValue = true;
			// The lateral offset follows the same pattern, with a right or left caption tracking
			// its toggle.
			leftRightOffsetInput.LeftRightButton.OnChangedValue += (sender, e) =>
			{
				if (leftRightOffsetInput.LeftRightButton.RightDirection) ((PanelInput)leftRightOffsetInput).Caption = Activity.Resources.GetString(Resource.String.FieldBook_DistOffsetCaption_Right);
				else ((PanelInput)leftRightOffsetInput).Caption = Activity.Resources.GetString(Resource.String.FieldBook_DistOffsetCaption_Left);
			};
			upDownInput.EditComponent.DistanceType = Activity.Document.LineStore.Units.DistanceType;
			upDownInput.EditComponent.DecDigits = Activity.Document.LineStore.Precision.DistanceDecimals;
			upDownInput.EditComponent.MinValue = 0;
			upDownInput.EditComponent.CheckMinValue = true;
			// The vertical offset uses an up/down toggle instead, captioned up or down.
			upDownInput.UpDownButton.OnChangedValue += (sender, e) =>
			{
				if (upDownInput.UpDownButton.UpDirection) ((PanelInput)upDownInput).Caption = Activity.Resources.GetString(Resource.String.FieldBook_DistOffsetCaption_Up);
				else ((PanelInput)upDownInput).Caption = Activity.Resources.GetString(Resource.String.FieldBook_DistOffsetCaption_Down);
			};

			// Runs last, once all three panels are bound, configured and have their handlers
			// attached.
			LoadDataMeas();

            return view;
        }

		/// <summary>
		/// Splits each signed offset into Math.Abs for the field and a greater-than-zero test for
		/// the toggle. For example, an OffsetDistance of -2.5 shows 2.5 unchecked and 3.0 shows 3.0
		/// checked. An offset of 0 shows 0 unchecked, the same toggle state as a negative value.
		/// </summary>
		void LoadDataMeas() 
		{
			leftRightDistanceInput.EditComponent.Value = Math.Abs(m_meas.OffsetDistance);
			leftRightDistanceInput.LeftRightButton.Checked = m_meas.OffsetDistance > 0;
			leftRightOffsetInput.EditComponent.Value = Math.Abs(m_meas.OffsetOffset);
			leftRightOffsetInput.LeftRightButton.Checked = m_meas.OffsetOffset > 0;
			upDownInput.EditComponent.Value = Math.Abs(m_meas.OffsetVertical);
			upDownInput.UpDownButton.Checked = m_meas.OffsetVertical > 0;
		}

        
    }
}
