/*
 * Builds a settings page where the survey and stakeout click, double-click and hold gestures each
 * get a combo box for choosing an action. The constructor that takes the host activity stores it
 * along with a GPS flag, and also saves the flag in the fragment's argument bundle. Android
 * re-creates fragments through the public parameterless constructor, and in that case OnCreateView
 * recovers the host from Activity and the flag from Arguments. OnCreateView then inflates the
 * layout, captions two label panels and six combos from the host's labels, and fills one survey
 * list and one stakeout list with either the GPS or the TPS action set. Finally it preselects each
 * combo from the action the host's button currently holds for that gesture.
 */
using System.Collections;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using MIRITIA.Components.UI;
using Surveying;
namespace XPAD.Settings
{
    public class XDoSettings_Fragment : Android.Support.V4.App.Fragment
    {

        /// <summary>
        /// Root view returned by OnCreateView and replaced on each call to it.
        /// </summary>
        public View view;
        /// <summary>
        /// Host activity that supplies labels, the button's current actions and the action-code
        /// mappings; every caption and list entry in OnCreateView is read through it.
        /// </summary>
        XDoSettings currentContext;

        /// <summary>
        /// Selects which action set OnCreateView loads: GPS when true, TPS when false.
        /// </summary>
        private bool isGps;

        PanelLabelInput panel_Instrument;
        /// <summary>
        /// These combos are internal, so code elsewhere in the assembly can reach the selected
        /// values.
        /// </summary>
        internal PanelComboInput surveyClickInput;
        internal PanelComboInput surveyDoubleClickInput;
        internal PanelComboInput surveyHoldInput;

        PanelLabelInput panel_Instrument2;
        internal PanelComboInput stakeoutClickInput;
        internal PanelComboInput stakeoutDoubleClickInput;
        internal PanelComboInput stakeoutHoldInput;
        /// <summary>
        /// Option list shared by the three survey combos; ActionsArrStakeout plays the same role
        /// for the three stakeout combos.
        /// </summary>
        ArrayList ActionsArr;
        ArrayList ActionsArrStakeout;


        /// <summary>
        /// Leaves currentContext null and isGps false, so OnCreateView must fill both in from
        /// Activity and Arguments.
        /// </summary>
        public XDoSettings_Fragment()
        {
            ActionsArr = new ArrayList();
            ActionsArrStakeout = new ArrayList();
        }
        public XDoSettings_Fragment(XDoSettings activity, bool bIsGPS)
        {
            this.currentContext = activity;
            this.isGps = bIsGPS;
            // The bundle keeps the flag across re-creation, when only the parameterless
            // constructor runs.
            Bundle args = new Bundle();
            args.PutBoolean("isGps", bIsGPS);
            Arguments = args;
            ActionsArr = new ArrayList();
            ActionsArrStakeout = new ArrayList();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // A null host means the fragment came through the parameterless constructor. If
            // Arguments is missing too, isGps stays false and the TPS lists are loaded.
            if (currentContext == null)
            {
                currentContext = Activity as XDoSettings;
                isGps = Arguments != null && Arguments.GetBoolean("isGps");
            }

            // The attach-to-root argument is true only when the integer looked up here is
            // non-zero.
            view = inflater.Inflate(ResourceIds.GetInt(17040), container, ResourceIds.GetInt(17044) != 0);

            panel_Instrument = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(17048));
            surveyClickInput = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(17052));
            surveyDoubleClickInput = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(17056));
            surveyHoldInput = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(17060));

            panel_Instrument2 = view.FindViewById<PanelLabelInput>(ResourceIds.GetInt(17064));
            stakeoutClickInput = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(17068));
            stakeoutDoubleClickInput = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(17072));
            stakeoutHoldInput = view.FindViewById<PanelComboInput>(ResourceIds.GetInt(17076));

            // Captions come from the host's labels, indexed by keys looked up through ResourceIds.
            panel_Instrument.Caption = currentContext.labels[ResourceIds.GetInt(17080)];
            panel_Instrument2.Caption = currentContext.labels[ResourceIds.GetInt(17084)];

            surveyClickInput.Caption = currentContext.labels[ResourceIds.GetInt(17088)];
            surveyDoubleClickInput.Caption = currentContext.labels[ResourceIds.GetInt(17092)];
            surveyHoldInput.Caption = currentContext.labels[ResourceIds.GetInt(17096)];


            stakeoutClickInput.Caption = currentContext.labels[ResourceIds.GetInt(17100)];
            stakeoutDoubleClickInput.Caption = currentContext.labels[ResourceIds.GetInt(17104)];
            stakeoutHoldInput.Caption = currentContext.labels[ResourceIds.GetInt(17108)];

            

            // The order of the Add calls fixes each label's position in its spinner, because
            // ArrayList.Add appends and returns the new index (i1 is 0, i2 is 1 and so on).
            if (isGps)
            {
                int i1 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17112)]);
                int i2 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17116)]);
                int i3 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17120)]);
                int i4 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17124)]);
                int i5 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17128)]);
                // The licence check appends one last survey entry. With it, the GPS survey list
                // holds 6 entries at indices 0 to 5; without it, 5 entries.
                if (LicenseManager.IsFeatureSeventeen())
                {
                    int i6 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17132)]);
                }

                // The GPS stakeout list always holds 4 entries at indices 0 to 3.
                int stk1 = ActionsArrStakeout.Add(currentContext.labels[ResourceIds.GetInt(17136)]);
                int stk2 = ActionsArrStakeout.Add(currentContext.labels[ResourceIds.GetInt(17140)]);
                int stk3 = ActionsArrStakeout.Add(currentContext.labels[ResourceIds.GetInt(17144)]);
                int stk4 = ActionsArrStakeout.Add(currentContext.labels[ResourceIds.GetInt(17148)]);


                // SetSpinner receives the combo's caption, the shared list and an initial value.
                // The host computes that value from the button's current GPS survey action for
                // this gesture, cast to XDoAction.
                this.surveyClickInput.ComboComponent.SetSpinner(this.surveyClickInput.Caption, ActionsArr,
                    currentContext.GpsSurveyActionCode((XDoAction)currentContext.button.GPS_SurveyActions.Click));
                this.surveyDoubleClickInput.ComboComponent.SetSpinner(this.surveyDoubleClickInput.Caption, ActionsArr,
                    currentContext.GpsSurveyActionCode((XDoAction)currentContext.button.GPS_SurveyActions.DoubleClick));
                this.surveyHoldInput.ComboComponent.SetSpinner(this.surveyHoldInput.Caption, ActionsArr,
                    currentContext.GpsSurveyActionCode((XDoAction)currentContext.button.GPS_SurveyActions.Hold));

                // The stakeout combos share ActionsArrStakeout and take their initial values
                // through GpsStakeoutActionCode instead.
                this.stakeoutClickInput.ComboComponent.SetSpinner(this.stakeoutClickInput.Caption, ActionsArrStakeout,
                    currentContext.GpsStakeoutActionCode((XDoAction)currentContext.button.GPS_StakeoutActions.Click));
                this.stakeoutDoubleClickInput.ComboComponent.SetSpinner(this.stakeoutDoubleClickInput.Caption, ActionsArrStakeout,
                    currentContext.GpsStakeoutActionCode((XDoAction)currentContext.button.GPS_StakeoutActions.DoubleClick));
                this.stakeoutHoldInput.ComboComponent.SetSpinner(this.stakeoutHoldInput.Caption, ActionsArrStakeout,
                    currentContext.GpsStakeoutActionCode((XDoAction)currentContext.button.GPS_StakeoutActions.Hold));
            }
            else
            {
                // The TPS survey list has 8 fixed entries at indices 0 to 7. t16 is added last, so
                // it sits at index 7 despite its name.
                int t1 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17152)]);
                int t2 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17156)]);
                int t3 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17160)]);
                int t4 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17164)]);
                int t5 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17168)]);
                int t6 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17172)]);
                int t7 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17176)]);
                int t16 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17180)]);
                // With the licence check passing, the TPS survey list grows to 9 entries and this
                // label takes index 8.
                if (LicenseManager.IsFeatureSeventeen())
                {
                    int t8 = ActionsArr.Add(currentContext.labels[ResourceIds.GetInt(17184)]);
                }

                // The TPS stakeout list always holds 7 entries at indices 0 to 6.
                int t9 = ActionsArrStakeout.Add(currentContext.labels[ResourceIds.GetInt(17188)]);
                int t10 = ActionsArrStakeout.Add(currentContext.labels[ResourceIds.GetInt(17192)]);
                int t11 = ActionsArrStakeout.Add(currentContext.labels[ResourceIds.GetInt(17196)]);
                int t12 = ActionsArrStakeout.Add(currentContext.labels[ResourceIds.GetInt(17200)]);
                int t13 = ActionsArrStakeout.Add(currentContext.labels[ResourceIds.GetInt(17204)]);
                int t14 = ActionsArrStakeout.Add(currentContext.labels[ResourceIds.GetInt(17208)]);
                int t15 = ActionsArrStakeout.Add(currentContext.labels[ResourceIds.GetInt(17212)]);

                // This branch mirrors the GPS one but reads the button's TPS action fields and
                // maps them through the TPS code methods.
                this.surveyClickInput.ComboComponent.SetSpinner(this.surveyClickInput.Caption, ActionsArr,
                    currentContext.TpsSurveyActionCode((XDoAction)currentContext.button.TPS_SurveyActions.Click));
                this.surveyDoubleClickInput.ComboComponent.SetSpinner(this.surveyDoubleClickInput.Caption, ActionsArr,
                    currentContext.TpsSurveyActionCode((XDoAction)currentContext.button.TPS_SurveyActions.DoubleClick));
                this.surveyHoldInput.ComboComponent.SetSpinner(this.surveyHoldInput.Caption, ActionsArr,
                    currentContext.TpsSurveyActionCode((XDoAction)currentContext.button.TPS_SurveyActions.Hold));

                this.stakeoutClickInput.ComboComponent.SetSpinner(this.stakeoutClickInput.Caption, ActionsArrStakeout,
                    currentContext.TpsStakeoutActionCode((XDoAction)currentContext.button.TPS_StakeoutActions.Click));
                this.stakeoutDoubleClickInput.ComboComponent.SetSpinner(this.stakeoutDoubleClickInput.Caption, ActionsArrStakeout,
                    currentContext.TpsStakeoutActionCode((XDoAction)currentContext.button.TPS_StakeoutActions.DoubleClick));
                this.stakeoutHoldInput.ComboComponent.SetSpinner(this.stakeoutHoldInput.Caption, ActionsArrStakeout,
                    currentContext.TpsStakeoutActionCode((XDoAction)currentContext.button.TPS_StakeoutActions.Hold));
            }

            // The returned view carries the captions and preselected values the host set up above.
            return view;
        }
    }
}
