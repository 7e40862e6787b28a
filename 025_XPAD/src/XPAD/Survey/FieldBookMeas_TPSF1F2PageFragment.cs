/*
 * Displays, without allowing edits, the angles and distances of a total-station measurement,
 * including its face-left readings, together with the station and backsight it refers to. The
 * two-argument constructor provides the owning activity and the measurement. OnCreateView inflates
 * the layout, binds eight panels, applies the document's angle and distance units and decimals to
 * the six numeric ones, sets captions and locks those six read-only. It then calls LoadDataMeas to
 * copy six values from the measurement into them.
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
	public class FieldBookMeas_TPSF1F2PageFragment : global::Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// Owning activity, which supplies units, precision, string resources and the station name
        /// and description arrays. The station caption uses index 0 and the backsight caption index
        /// 2 of m_stations and m_stationsDesc, so each array needs at least three entries. It must
        /// come from the two-argument constructor before OnCreateView runs.
        /// </summary>
        internal FieldBookMeasActivity measureActivity;

		protected FieldbookMeasureTPS m_meas;
		#region Control Data members
		
		/// <summary>
		/// Label-only panels for the station and the backsight; they receive a name:description
		/// caption but no value.
		/// </summary>
		PanelLabelInput m_poStation;
		PanelLabelInput m_poBackSight;
		internal PanelAzimuthInput firstAzimuthInput;
		internal PanelAzimuthInput secondAzimuthInput;
		internal PanelDistanceInput firstDistanceInput;
		internal PanelAzimuthInput thirdAzimuthInput;
		internal PanelAzimuthInput fourthAzimuthInput;
		internal PanelDistanceInput secondDistanceInput;

		#endregion
		

		public FieldBookMeas_TPSF1F2PageFragment()
        {
        }

        /// <summary>
        /// Stores references only; no views exist until OnCreateView runs.
        /// </summary>
        public FieldBookMeas_TPSF1F2PageFragment(FieldBookMeasActivity activity, FieldbookMeasureTPS measure)
        {
            measureActivity = activity;
			m_meas = measure;
        }

        /// <summary>
        /// Each id must exist in FieldBookTPSF1F2PageLayout with the matching panel type, because
        /// every panel found here is dereferenced without a null check.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.FieldBookTPSF1F2PageLayout, container, false);

			m_poStation = view.FindViewById<PanelLabelInput>(Resource.Id.poStation);
			m_poBackSight = view.FindViewById<PanelLabelInput>(Resource.Id.poBackSight);
			firstAzimuthInput = view.FindViewById<PanelAzimuthInput>(Resource.Id.poOffsetHorizAngle);
			secondAzimuthInput = view.FindViewById<PanelAzimuthInput>(Resource.Id.poOffsetCollimationH);
			firstDistanceInput = view.FindViewById<PanelDistanceInput>(Resource.Id.poOffsetCollimationV);
			thirdAzimuthInput = view.FindViewById<PanelAzimuthInput>(Resource.Id.poOffsetFaceLeftHorizAngle);
			fourthAzimuthInput = view.FindViewById<PanelAzimuthInput>(Resource.Id.poOffsetFaceLeftVerticalAngle);
			secondDistanceInput = view.FindViewById<PanelDistanceInput>(Resource.Id.poOffsetFaceLeftSlopeDistance);
			                
			// Angle panels take direction, angle type and angle decimals from the document's
			// LineStore. The two distance panels take distance type and distance decimals instead.
			// Unlike the offset page, no minimum value is set on any of them.
			firstAzimuthInput.EditComponent.AngleDirection = measureActivity.Document.LineStore.Units.Direction;
			firstAzimuthInput.EditComponent.AngleType = measureActivity.Document.LineStore.Units.AngleType;
			firstAzimuthInput.EditComponent.DecDigits = measureActivity.Document.LineStore.Precision.AngleDecimals;
			secondAzimuthInput.EditComponent.AngleDirection = measureActivity.Document.LineStore.Units.Direction;
			secondAzimuthInput.EditComponent.AngleType = measureActivity.Document.LineStore.Units.AngleType;
			secondAzimuthInput.EditComponent.DecDigits = measureActivity.Document.LineStore.Precision.AngleDecimals;
			firstDistanceInput.EditComponent.DistanceType = measureActivity.Document.LineStore.Units.DistanceType;
			firstDistanceInput.EditComponent.DecDigits = measureActivity.Document.LineStore.Precision.DistanceDecimals;
			thirdAzimuthInput.EditComponent.AngleDirection = measureActivity.Document.LineStore.Units.Direction;
			thirdAzimuthInput.EditComponent.AngleType = measureActivity.Document.LineStore.Units.AngleType;
			thirdAzimuthInput.EditComponent.DecDigits = measureActivity.Document.LineStore.Precision.AngleDecimals;
			fourthAzimuthInput.EditComponent.AngleDirection = measureActivity.Document.LineStore.Units.Direction;
			fourthAzimuthInput.EditComponent.AngleType = measureActivity.Document.LineStore.Units.AngleType;
			fourthAzimuthInput.EditComponent.DecDigits = measureActivity.Document.LineStore.Precision.AngleDecimals;
			secondDistanceInput.EditComponent.DistanceType = measureActivity.Document.LineStore.Units.DistanceType;
			secondDistanceInput.EditComponent.DecDigits = measureActivity.Document.LineStore.Precision.DistanceDecimals;
			
			((PanelInput)m_poStation).Caption = measureActivity.m_stations[0] + ":" + measureActivity.m_stationsDesc[0];
			((PanelInput)m_poBackSight).Caption = measureActivity.m_stations[2] + ":" + measureActivity.m_stationsDesc[2];
			((PanelInput)firstAzimuthInput).Caption = measureActivity.Resources.GetString (Resource.String.FieldBookTPS_HorizontalAngle);
			((PanelInput)secondAzimuthInput).Caption = measureActivity.Resources.GetString (Resource.String.FieldBookTPS_CollimationHorizontalAngle);
			((PanelInput)firstDistanceInput).Caption = measureActivity.Resources.GetString (Resource.String.FieldBookTPS_CollimationHorizontalDistance);
			((PanelInput)thirdAzimuthInput).Caption = measureActivity.Resources.GetString (Resource.String.FieldBookTPS_FaceLeftHorizontalAngle);
			((PanelInput)fourthAzimuthInput).Caption = measureActivity.Resources.GetString (Resource.String.FieldBookTPS_FaceLeftVerticalAngle);
			((PanelInput)secondDistanceInput).Caption = measureActivity.Resources.GetString (Resource.String.FieldBookTPS_FaceLeftSlopeDistance);
			// ReadOnly blocks editing on all six numeric panels while Enabled stays true on each,
			// so the page shows recorded data rather than acting as an input form.
			firstAzimuthInput.EditComponent.ReadOnly = true;
			secondAzimuthInput.EditComponent.ReadOnly = true;
			firstDistanceInput.EditComponent.ReadOnly = true;
			thirdAzimuthInput.EditComponent.ReadOnly = true;
			fourthAzimuthInput.EditComponent.ReadOnly = true;
			secondDistanceInput.EditComponent.ReadOnly = true;
			firstAzimuthInput.EditComponent.Enabled = true;
			secondAzimuthInput.EditComponent.Enabled = true;
			firstDistanceInput.EditComponent.Enabled = true;
			thirdAzimuthInput.EditComponent.Enabled = true;
			fourthAzimuthInput.EditComponent.Enabled = true;
			secondDistanceInput.EditComponent.Enabled = true;

			// Values are loaded only after units, decimals, captions and read-only state are
			// applied to every panel.
			LoadDataMeas ();

            return view;
        }

		/// <summary>
		/// Copies values straight across, with no Math.Abs and no sign toggle, so negative values
		/// display as stored. The first three panels get OffsetDistance, OffsetOffset and
		/// OffsetVertical, and the three face-left panels get HorizAngle2, VertAngle2 and
		/// SlopeDist2.
		/// </summary>
		void LoadDataMeas() 
		{
			firstAzimuthInput.EditComponent.Value = m_meas.OffsetDistance;
			secondAzimuthInput.EditComponent.Value = m_meas.OffsetOffset;
			firstDistanceInput.EditComponent.Value = m_meas.OffsetVertical;
			thirdAzimuthInput.EditComponent.Value = m_meas.HorizAngle2;
			fourthAzimuthInput.EditComponent.Value = m_meas.VertAngle2;
			secondDistanceInput.EditComponent.Value = m_meas.SlopeDist2;
		}

        
    }
}
