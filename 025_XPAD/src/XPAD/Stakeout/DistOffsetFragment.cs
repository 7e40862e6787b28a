/*
 * Shows the stakeout offset panel: a distance along the object, a left or right offset, an up or
 * down offset and a step interval, all hosted by a SelectStakeoutObject activity. The fields hold
 * these values while no view exists: the constructor seeds them from ResourceIds, OnCreateView
 * configures the panels from the document's LineStore and copies the fields into the edits through
 * SetInitialValues, and OnPause copies the edits back. Edits and direction buttons refresh the
 * activity's CAD view, and showing the keyboard hides that view. The step button opens
 * dlgStakeoutInterval, and SetStepValue applies a chosen step. OffsetValue and DistanceValue
 * return edit values converted with GroundToGrid.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Util;
using Android.Content.PM;
using Android.Provider;

using MIRITIA.Components.UI;

using MIRITIA;
using Android.Text;
using Surveying;

namespace XPAD.Stakeout
{ 
	public class DistOffsetFragment : Android.Support.V4.App.Fragment
	{
		/// <summary>
		/// Holds the inflated layout; it is replaced on every OnCreateView call.
		/// </summary>
		public View view;
		SelectStakeoutObject parentActivity;
		CommandLineInvoker doc;
        PanelLabelInput edtTitle;
        internal PanelUpDownDistanceInput DistanceInput;
		internal PanelLeftRightDirectionInput LeftRightInput;
        internal PanelUpDownDirectionInput UpDownInput;
		internal PanelDistanceButtonInput DistanceButtonInput;
        /// <summary>
        /// These fields survive view recreation: they are seeded by the constructor, read by
        /// SetInitialValues and written by OnPause, and distStepValue is also written by
        /// das_AfterTextChanged and SetStepValue.
        /// </summary>
        double distOffsetValue, leftRightDistValue;
        bool leftDirection;
        double upDownDistValue;
        double distStepValue;

		/// <summary>
		/// Leaves parentActivity and doc null and all stored values at 0; OnCreateView fills the
		/// two references from the hosting Activity.
		/// </summary>
		public DistOffsetFragment()
		{
		}
		
		public DistOffsetFragment(SelectStakeoutObject activity)
		{
			parentActivity = activity;
            doc = MainActivity.AppActivity.Document;
            distOffsetValue = ResourceIds.GetDouble(241793);
            leftRightDistValue = ResourceIds.GetDouble(241801);
            leftDirection = ResourceIds.GetInt(241809) != 0;
            upDownDistValue = ResourceIds.GetDouble(241813);
            distStepValue = ResourceIds.GetDouble(241821);
		}
		
		public override void OnDestroy()
		{
			base.OnDestroy();
		}
		public override void OnResume()
		{
			base.OnResume();
		}
		public override void OnPause()
		{
			base.OnPause();
            // These values are saved from the edits after the base pause, so a view rebuilt by
            // OnCreateView shows them. The step interval is not saved here; it keeps whatever
            // das_AfterTextChanged or SetStepValue last stored.
            distOffsetValue = ((DoubleEdit)DistanceInput.EditComponent).Value;
            leftRightDistValue = ((DoubleEdit)LeftRightInput.EditComponent).Value;
            leftDirection = LeftRightInput.LeftRightButton.RightDirection;
            upDownDistValue = ((DoubleEdit)UpDownInput.EditComponent).Value;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view = inflater.Inflate(Resource.Layout.DistOffsetFragment, container, false);
			
			edtTitle = view.FindViewById<PanelLabelInput>(Resource.Id.LabelTitle);
			DistanceInput = view.FindViewById<PanelUpDownDistanceInput>(Resource.Id.DistanceOffset);
			LeftRightInput = view.FindViewById<PanelLeftRightDirectionInput>(Resource.Id.LeftRightOffset);
			UpDownInput = view.FindViewById<PanelUpDownDirectionInput>(Resource.Id.UpDownOffset);
            DistanceButtonInput = view.FindViewById<PanelDistanceButtonInput>(Resource.Id.StepIncrease);
		
            // Covers the parameterless constructor; the host Activity is expected to be a
            // SelectStakeoutObject.
            if (parentActivity == null)
            {
                parentActivity = Activity as SelectStakeoutObject;
                doc = MainActivity.AppActivity.Document;
            }

            // In reference-line mode only the left/right offset stays visible, and its separator
            // is hidden as well; the mode enum values are compared as ints.
            if ((int)parentActivity.StakeoutMode == (int)ObjectStakeoutMode.StakeoutRefLine)
            {
                DistanceInput.Visibility = ViewStates.Gone;
                UpDownInput.Visibility = ViewStates.Gone;
                LeftRightInput.Separator_Visibility = ViewStates.Gone;
                DistanceButtonInput.Visibility = ViewStates.Gone;
            }

            edtTitle.Caption = parentActivity.Strings[ResourceIds.GetInt(241693)];
            DistanceInput.Caption = parentActivity.Strings[ResourceIds.GetInt(241697)];
            LeftRightInput.Caption = parentActivity.Strings[ResourceIds.GetInt(241701)];
            UpDownInput.Caption = parentActivity.Strings[ResourceIds.GetInt(241705)];
            DistanceButtonInput.Caption = parentActivity.Strings[ResourceIds.GetInt(241709)];

            // StepIncrease starts at 0 here and is set to the stored step later by
            // SetInitialValues.
            DistanceInput.EditComponent.DistanceType = doc.LineStore.Units.DistanceType;
            DistanceInput.EditComponent.DecDigits = (int)doc.LineStore.Precision.DecimalDigits;
            DistanceInput.EditComponent.StepIncrease = 0;
			DistanceInput.EditComponent.AfterTextChanged += zoomAll;
			
			DistanceButtonInput.EditComponent.DistanceType = doc.LineStore.Units.DistanceType;
			DistanceButtonInput.EditComponent.DecDigits = (int)doc.LineStore.Precision.DecimalDigits;
			// MinValue 0 together with CheckMinValue keeps the step interval from going negative.
			DistanceButtonInput.EditComponent.MinValue = 0;
			DistanceButtonInput.EditComponent.CheckMinValue = true;
			DistanceButtonInput.EditComponent.OnEditButtonClick += StakeoutIntervalChanged;
			DistanceButtonInput.EditComponent.AfterTextChanged += das_AfterTextChanged;
			
			LeftRightInput.EditComponent.DistanceType = doc.LineStore.Units.DistanceType;
			LeftRightInput.EditComponent.DecDigits = (int)doc.LineStore.Precision.DecimalDigits;
			LeftRightInput.EditComponent.AfterTextChanged += zoomAll;
			// The left/right offset is entered as a non-negative magnitude; the side is carried by
			// LeftRightButton.RightDirection.
			LeftRightInput.EditComponent.MinValue = 0;
            LeftRightInput.EditComponent.CheckMinValue = true;
            
            UpDownInput.EditComponent.DistanceType = doc.LineStore.Units.DistanceType;
			UpDownInput.EditComponent.DecDigits = (int)doc.LineStore.Precision.DecimalDigits;
			UpDownInput.EditComponent.AfterTextChanged += zoomAll;
			UpDownInput.EditComponent.MinValue = 0;
            UpDownInput.EditComponent.CheckMinValue = true;
              
            // These handlers are attached to the new panel objects that each OnCreateView creates.
            LeftRightInput.LeftRightButton.OnChangedValue += LeftRightButton_OnChangedValue;
			UpDownInput.UpDownButton.OnChangedValue += UpDownButton_OnChangedValue;
			
			// Called after units, decimal digits and minimums are set, so the stored values are
			// loaded into fully configured edits.
			SetInitialValues();
			
			// Every input hides the CAD view while its keyboard is being shown and makes it
			// visible again afterwards.
			LeftRightInput.EditComponent.OnBeforeShowKeyboard += Panel_HideUpDown;
			LeftRightInput.EditComponent.OnAfterShowKeyboard += Panel_ShowUpDown;
			DistanceInput.EditComponent.OnBeforeShowKeyboard += Panel_HideUpDown;
			DistanceInput.EditComponent.OnAfterShowKeyboard += Panel_ShowUpDown;
			UpDownInput.EditComponent.OnBeforeShowKeyboard += Panel_HideUpDown;
			UpDownInput.EditComponent.OnAfterShowKeyboard += Panel_ShowUpDown;
			DistanceButtonInput.EditComponent.OnBeforeShowKeyboard += Panel_HideUpDown;
			DistanceButtonInput.EditComponent.OnAfterShowKeyboard += Panel_ShowUpDown;
			
			return view;
		}

		/// <summary>
		/// Stores the typed step and makes it the distance edit's StepIncrease, keeping
		/// distStepValue in step with both edits.
		/// </summary>
		void das_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
		{
            distStepValue = DistanceButtonInput.EditComponent.Value;
            DistanceInput.EditComponent.StepIncrease = DistanceButtonInput.EditComponent.Value;
        }
        /// <summary>
        /// Loads the stored fields into the edits; the step goes both to the step edit and to the
        /// distance edit's StepIncrease, matching das_AfterTextChanged.
        /// </summary>
        private void SetInitialValues()
		{
            ((DoubleEdit)DistanceInput.EditComponent).Value = distOffsetValue;
            ((DoubleEdit)LeftRightInput.EditComponent).Value = leftRightDistValue;
			LeftRightInput.LeftRightButton.RightDirection = leftDirection;
			((DoubleEdit)UpDownInput.EditComponent).Value = upDownDistValue;
            ((DoubleEdit)DistanceButtonInput.EditComponent).Value = distStepValue;
            ((DoubleEdit)DistanceInput.EditComponent).StepIncrease = distStepValue;
        }
        /// <summary>
        /// Handles text changes in the distance, left/right and up/down edits by calling ZoomAll on
        /// the CAD view, with a flag read from ResourceIds.
        /// </summary>
        void zoomAll(object sender, AfterTextChangedEventArgs e)
		{
			parentActivity.CadView.ZoomAll(ResourceIds.GetInt(241757) != 0);
		}
		
		/// <summary>
		/// Switches the left/right caption to match the chosen side, then refreshes the CAD view.
		/// </summary>
		void LeftRightButton_OnChangedValue(object sender, EventArgs e)
		{
			if (LeftRightInput.LeftRightButton.RightDirection == true)
				((PanelInput) LeftRightInput).Caption = parentActivity.Strings[ResourceIds.GetInt(241761)];
			else
				((PanelInput) LeftRightInput).Caption = parentActivity.Strings[ResourceIds.GetInt(241765)];
			
			parentActivity.CadView.ZoomAll(ResourceIds.GetInt(241769) != 0);
		}
		
		void UpDownButton_OnChangedValue(object sender, EventArgs e)
		{
			parentActivity.CadView.ZoomAll(ResourceIds.GetInt(241773) != 0);
		}

		/// <summary>
		/// Invisible rather than Gone, so the CAD view keeps its layout space while hidden.
		/// </summary>
		void Panel_HideUpDown(object sender, EventArgs e)
		{
            parentActivity.CadView.Visibility = ViewStates.Invisible;
		}
		
		void Panel_ShowUpDown(object sender, EventArgs e)
		{
			parentActivity.CadView.Visibility = ViewStates.Visible;
		}

		/// <summary>
		/// Opens the interval dialog with the object's length in the "distance" extra; the result
		/// is delivered to parentActivity under its RequestOffsetValue request code.
		/// </summary>
		void StakeoutIntervalChanged(object sender, EventArgs e)
		{
			Intent stakeoutIntervalDialog = new Intent(parentActivity, typeof(dlgStakeoutInterval));
			stakeoutIntervalDialog.PutExtra("distance", parentActivity.GetLength());
			parentActivity.StartActivityForResult(stakeoutIntervalDialog, (int)parentActivity.RequestOffsetValue);
		}

		/// <summary>
		/// Resets the distance to 0 and applies the new step everywhere; for example, a dist of 10
		/// sets the distance edit to 0, its StepIncrease to 10, the step edit to 10 and
		/// distStepValue to 10.
		/// </summary>
		internal void SetStepValue(double dist)
		{
			((DoubleEdit)DistanceInput.EditComponent).Value = 0;

            ((DoubleEdit)DistanceInput.EditComponent).StepIncrease = dist;
            ((DoubleEdit)DistanceButtonInput.EditComponent).Value = dist;
            distStepValue = dist;
        }
		
		/// <summary>
		/// Returns the left/right magnitude converted to grid; the direction is not applied to the
		/// sign here.
		/// </summary>
		public double OffsetValue
		{
			get {
				return doc.SurveyConfig.GroundToGrid(((DoubleEdit)LeftRightInput.EditComponent).Value);
			}
		}
		/// <summary>
		/// Returns the distance edit's value converted from ground to grid through the document's
		/// SurveyConfig.
		/// </summary>
		public double DistanceValue
		{
			get {
				return doc.SurveyConfig.GroundToGrid(((DoubleEdit)DistanceInput.EditComponent).Value);
			}
		}
	}
}
