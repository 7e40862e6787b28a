/*
 * Lets the user build a correction coefficient from two optional inputs, an average elevation and
 * a scale factor, each turned on by its own switch. The constructor copies the starting switch
 * states and values from the parent activity's survey config into private fields. OnCreateView
 * then inflates the layout, binds captions and handlers, and calls RestoreInputs to push those
 * stored values into the controls. After that, each switch toggle or text edit sets valueChanged
 * and recomputes the read-only coefficient through SetUpNormalEllipsoidRadius. The scale-factor
 * edit button moves the parent's pager to the grid-scale page, or shows a warning.
 */
using System;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.App;
using Android.Graphics;
using Android.Views.InputMethods;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.CoordTransf;
using MIRITIA.Collaborative;
using MIRITIA.Components.UI;

using Android.Support.V4.App;

using Surveying;

namespace XPAD.CoordSystems
{
    //----------------------------------------------------------------------------
    //
    //                      TPSCoeffActivity_Page1Fragment
    //
    //---------------------------------------------------------------------------- 
    public class TPSCoeffActivity_Page1Fragment : Android.Support.V4.App.Fragment
    {
        //
        // Fields
        //
        public View view;
        /// <summary>
        /// Owning activity that supplies Document, LocalizedStrings and Indicator. Only the
        /// constructor taking the activity sets it, and every method below dereferences it.
        /// </summary>
        private TPSCoeffActivity parent;
        private PanelLabelInput jobAdapterInput_Description;
        internal PanelSwitchInput enableSwitchInput;
        internal PanelDistanceInput distanceInput;
        internal PanelSwitchInput scaleSwitchInput;
        internal PanelDoubleButtonInput doubleButtonInput;
        internal PanelDoubleInput averageElevationInput;
        internal PanelDoubleInput derivedInput;
        /// <summary>
        /// Starts false and becomes true on any switch toggle or text edit handled below, so the
        /// parent can tell whether the page was touched.
        /// </summary>
        internal bool valueChanged;

        /// <summary>
        /// IsValue of the configured average elevation, used as the starting state of the elevation
        /// switch.
        /// </summary>
        private bool m_CorrectCoordinateTPS;
        private double m_AverageElevation;

        /// <summary>
        /// IsValue of the configured scale factor, used as the starting state of the scale switch.
        /// </summary>
        private bool m_UseScaleFactor;
        private double m_ScaleFactor;

        //
        // Constructors
        //
        public TPSCoeffActivity_Page1Fragment()
        {
        }

        public TPSCoeffActivity_Page1Fragment(TPSCoeffActivity activity)
        {
            parent = activity;
            // Comparing the integer constant with 0 yields the bool stored here; the same pattern
            // is used for every true/false literal in this class.
            valueChanged = (Common.FALSE != 0);

            // These four fields are read once, here, and only read again by RestoreInputs.
            m_CorrectCoordinateTPS = parent.Document.SurveyConfig.AverageElevation.IsValue;
            m_AverageElevation = parent.Document.SurveyConfig.AverageElevation.Value;
            m_UseScaleFactor = parent.Document.SurveyConfig.ScaleFactor.IsValue;
            m_ScaleFactor = parent.Document.SurveyConfig.ScaleFactor.Value;
        }

        //
        // Events handling
        //
        public override void OnPause()
        {
            base.OnPause();
        }

        //
        ///<summary>
        ///    [Fragment override]
        ///
        ///<remarks>
        ///Personalizza l'esecuzione di: CreateView
        ///</remarks>
        ///</summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passing false as attachToRoot leaves attaching the inflated view to the fragment
            // host.
            view = inflater.Inflate(Resource.Layout.TPSCoeffActivity_Page1, container, (Common.FALSE != 0));

            jobAdapterInput_Description = view.FindViewById<PanelLabelInput>(Resource.Id.label_description);

            enableSwitchInput = view.FindViewById<PanelSwitchInput>(Resource.Id.switch_CorrectCoordinateTPS);
            distanceInput = view.FindViewById<PanelDistanceInput>(Resource.Id.distance_AverageElevation);
            scaleSwitchInput = view.FindViewById<PanelSwitchInput>(Resource.Id.switch_UseScaleFactor);
            doubleButtonInput = view.FindViewById<PanelDoubleButtonInput>(Resource.Id.doublebutton_ScaleFactor);
            averageElevationInput = view.FindViewById<PanelDoubleInput>(Resource.Id.double_CorrectionCoefficient);
            derivedInput = view.FindViewById<PanelDoubleInput>(Resource.Id.double_NormalEllipsoidRadius);

            jobAdapterInput_Description.Caption = parent.LocalizedStrings[String_ID.str_jaDescriptionNotes];
            enableSwitchInput.Caption = parent.LocalizedStrings[String_ID.str_CorrectCoordinateTPS];
            distanceInput.Caption = parent.LocalizedStrings[String_ID.str_AverageElevation];
            scaleSwitchInput.Caption = parent.LocalizedStrings[String_ID.str_UseScaleFactor];
            doubleButtonInput.Caption = parent.LocalizedStrings[String_ID.str_ScaleFactor];
            // Switch handlers are wired before RestoreInputs, so the switches can raise them
            // during the restore.
            enableSwitchInput.SwitchComponent.OnChangedValue += SwitchTopoPath_OnChanged;
            scaleSwitchInput.SwitchComponent.OnChangedValue += SwitchUseScaleFactor_OnChanged;
            // Scale-factor edits show CorrTpsCoeff.ScaleDecdigits decimals; the button on this
            // control is handled by DoubleButtonInput_ScaleFactor_OnEdit.
            doubleButtonInput.EditComponent.DecDigits = CorrTpsCoeff.ScaleDecdigits;
            doubleButtonInput.EditComponent.OnEditButtonClick += DoubleButtonInput_ScaleFactor_OnEdit;

            // Must run after the controls are found above, because it writes straight into them.
            RestoreInputs();

            // The text handlers are attached after RestoreInputs, so writing the restored values
            // into the edit fields does not reach TextControl_AfterTextChanged.
            distanceInput.EditComponent.AfterTextChanged += TextControl_AfterTextChanged;
            doubleButtonInput.EditComponent.AfterTextChanged += TextControl_AfterTextChanged;

            // The computed coefficient is shown here and only SetUpNormalEllipsoidRadius writes
            // it.
            averageElevationInput.EditComponent.ReadOnly = true;
            averageElevationInput.EditComponent.DecDigits = CorrTpsCoeff.CorrCoeffDecDigit;
            averageElevationInput.Caption = parent.LocalizedStrings[String_ID.str_TpsCoeffCorr];

            derivedInput.EditComponent.ReadOnly = true;
            derivedInput.Caption = StringTable.GetString2(60925);
            // This row is found and captioned but kept hidden, so it takes no layout space.
            derivedInput.Visibility = ViewStates.Gone;

            TextView textView = view.FindViewById<TextView>(Resource.Id.text_string);

            // The four help paragraphs are joined with Common.CR between them into one text view.
            textView.Text =
                                             parent.LocalizedStrings[String_ID.str_HelpTPSCoeffActivity_0] + Common.CR +
                                             parent.LocalizedStrings[String_ID.str_HelpTPSCoeffActivity_1] + Common.CR +
                                             parent.LocalizedStrings[String_ID.str_HelpTPSCoeffActivity_2] + Common.CR +
                                             parent.LocalizedStrings[String_ID.str_HelpTPSCoeffActivity_3];

            return view;
        }

        //
        //-- Methods --
        //
        internal void RestoreInputs()
        {
            // The separator under each switch is visible only while the switch is on.
            enableSwitchInput.SwitchComponent.Checked = m_CorrectCoordinateTPS;

            if (enableSwitchInput.SwitchComponent.Checked)
                enableSwitchInput.Separator_Visibility = ViewStates.Visible;
            else
                enableSwitchInput.Separator_Visibility = ViewStates.Invisible;

            distanceInput.EditComponent.Value = m_AverageElevation;

            scaleSwitchInput.SwitchComponent.Checked = m_UseScaleFactor;

            if (scaleSwitchInput.SwitchComponent.Checked)
                scaleSwitchInput.Separator_Visibility = ViewStates.Visible;
            else
                scaleSwitchInput.Separator_Visibility = ViewStates.Invisible;

            doubleButtonInput.EditComponent.Value = m_ScaleFactor;

            // Recomputing here makes the displayed coefficient match the restored switches and
            // values.
            SetUpNormalEllipsoidRadius();
        }

        private void SwitchTopoPath_OnChanged(object sender, EventArgs e)
        {
            valueChanged = (Common.TRUE != 0);

            if (enableSwitchInput.SwitchComponent.Checked)
            {
                enableSwitchInput.Separator_Visibility = ViewStates.Visible;
                // Switching on shows the elevation row; switching off makes it invisible but keeps
                // its layout space.
                distanceInput.Visibility = ViewStates.Visible;
            }
            else
            {
                enableSwitchInput.Separator_Visibility = ViewStates.Invisible;
                distanceInput.Visibility = ViewStates.Invisible;
            }
            // The coefficient depends on this switch, so it is recomputed at once.
            SetUpNormalEllipsoidRadius();
        }

        private void TextControl_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            // Each text change in either edit field recomputes the coefficient immediately.
            valueChanged = (Common.TRUE != 0);

            SetUpNormalEllipsoidRadius();
        }

        private void SwitchUseScaleFactor_OnChanged(object sender, EventArgs e)
        {
            valueChanged = (Common.TRUE != 0);

            if (scaleSwitchInput.SwitchComponent.Checked)
            {
                scaleSwitchInput.Separator_Visibility = ViewStates.Visible;
                // Same show or hide rule as the elevation switch, applied to the scale-factor row.
                doubleButtonInput.Visibility = ViewStates.Visible;
            }
            else
            {
                scaleSwitchInput.Separator_Visibility = ViewStates.Invisible;
                doubleButtonInput.Visibility = ViewStates.Invisible;
            }
            SetUpNormalEllipsoidRadius();
        }

        private void DoubleButtonInput_ScaleFactor_OnEdit(object sender, EventArgs e)
        {
            // The grid-scale page is reachable only when the job's coordinate system has both a
            // name and a projection code; either one empty shows the warning instead.
            if (parent.Document.GpsStore.Project.Name.Length > 0 &&
                parent.Document.GpsStore.Project.ProjectionCodex.Length > 0)
            {
                // Moves the parent's pager to the grid-scale page instead of editing the value
                // here.
                parent.Indicator.SetCurrentItem(TPSCoeffActivity_Pager.GRID_SCALE_PAGE);
            }
            else
            {
                // With no usable target system, a warning joins the two localized messages with a
                // blank line.
                MIRITIA.Messages.MessageWarningOK(parent, MainActivity.APP_NAME, parent.LocalizedStrings[String_ID.str_NoHasTargetSystem] + Common.CRCR +
                                                                              parent.LocalizedStrings[String_ID.str_CorrectParameter]);
            }
        }

        private void SetUpNormalEllipsoidRadius()
        {
            // Starts from the constant and multiplies in each enabled factor. With both switches
            // off the result is the constant itself; with only the scale switch on and a scale
            // factor of 0.9996, the result is the constant times 0.9996.
            double ElissChange = Constants.PCT_RN_SALOTE_1955;

            if (enableSwitchInput.SwitchComponent.Checked)
            {
                // The elevation is wrapped in an XDouble with a false flag and passed to
                // ComputeDeflection, whose result becomes a multiplier. It is read only while the
                // switch is on.
                ElissChange *= TraverseCalculator.ComputeDeflection(new XDouble(distanceInput.EditComponent.Value, Common.FALSE != 0));
            }

            if (scaleSwitchInput.SwitchComponent.Checked)
            {
                // The scale factor is multiplied in as entered, so a value of 1 leaves the product
                // unchanged.
                ElissChange *= doubleButtonInput.EditComponent.Value;
            }

            // The product is written to the read-only coefficient row captioned with the
            // correction-coefficient string.
            averageElevationInput.EditComponent.Value = ElissChange;
        }
    }
}
