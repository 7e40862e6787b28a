/*
 * Shows cut and fill slope inputs for a SelectStakeoutObject host. When the view is created, the
 * fragment sets the captions, takes slope type and decimal digits from the document's LineStore
 * and loads starting values from ResourceIds. Any text change in either slope edit regenerates the
 * host's CAD view.
 */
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
    public class SideslopeFragment : Android.Support.V4.App.Fragment
    {
        public View view;
        /// <summary>
        /// Supplies the CadView that reCalculate regenerates; it is set by the constructor or taken
        /// from Activity in OnCreateView.
        /// </summary>
        internal SelectStakeoutObject StakeoutObject;
        Bundle savedInstanceState;
        public PanelUpDownSlopeInput CutInput;
        public PanelUpDownSlopeInput m_edtFill;
        private PanelLabelInput edtTitle;
        CommandLineInvoker doc;
		
        public SideslopeFragment()
        {
        }
		
        /// <summary>
        /// Stores the host activity and the document reference before any view is created.
        /// </summary>
        public SideslopeFragment(SelectStakeoutObject activity)
        {
            StakeoutObject = activity;
            doc = MainActivity.AppActivity.Document;
            savedInstanceState = new Bundle();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // With the parameterless constructor, the host is taken from the Activity this
            // fragment is attached to.
            if (StakeoutObject == null)
                StakeoutObject = Activity as SelectStakeoutObject;
            view = inflater.Inflate(Resource.Layout.SlopeFragment, container, false);

            CutInput = view.FindViewById<PanelUpDownSlopeInput>(Resource.Id.UpDownSlopeCut);
            m_edtFill = view.FindViewById<PanelUpDownSlopeInput>(Resource.Id.UpDownSlopeFill);
            edtTitle = view.FindViewById<PanelLabelInput>(Resource.Id.LabelTitle);

            ((PanelInput)CutInput).Caption = "CUT 1:";
            ((SlopeEdit)CutInput.EditComponent).SlopeType = MainActivity.AppActivity.Document.LineStore.Units.SlopeType;
            ((DoubleEdit)CutInput.EditComponent).DecDigits = (int)MainActivity.AppActivity.Document.LineStore.Precision.DecimalDigits;
            ((DoubleEdit)CutInput.EditComponent).Value = ResourceIds.GetDouble(241849);
            ((EditText)CutInput.EditComponent).TextChanged += reCalculate;

            ((PanelInput)m_edtFill).Caption = "FILL 1:";
            ((SlopeEdit)m_edtFill.EditComponent).SlopeType = MainActivity.AppActivity.Document.LineStore.Units.SlopeType;
            ((DoubleEdit)m_edtFill.EditComponent).DecDigits = (int)MainActivity.AppActivity.Document.LineStore.Precision.DecimalDigits;
            ((DoubleEdit)m_edtFill.EditComponent).Value = ResourceIds.GetDouble(241857);
            ((EditText)m_edtFill.EditComponent).TextChanged += reCalculate;

            ((PanelInput)edtTitle).Caption = "INPUT OBJECT SLOPE";
            
            return view;
        }
        /// <summary>
        /// Regenerates the CAD view on each cut or fill text change; no slope value is read here.
        /// </summary>
        private void reCalculate(object sendser, TextChangedEventArgs e)
        {
            StakeoutObject.CadView.Regen();
        }
		
    }

}
