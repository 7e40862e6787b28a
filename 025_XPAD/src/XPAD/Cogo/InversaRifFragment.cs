/*
 * Reference tab of the inverse GPS form. It inflates a point-name input, a radio menu of five
 * input sources, a second label input, an antenna-height input and a total-station panel. The
 * selected source index lives in mCurrInversaId: the constructor seeds it, OnPause saves it from
 * the menu, and PopulateMenu reapplies it whenever the view is rebuilt. In landscape the extra
 * panels are switched to one set of visibility values and in portrait to another. rgMenuItemIndex
 * lets callers read the current choice whether or not the view exists yet.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using XPAD.Survey;
using MIRITIA.Instruments;
using Android.Util;
using MIRITIA.Dialogs;
using Android.Text;
using PubNubMessaging.Core;
using MIRITIA.Collaborative;
using MIRITIA.Cad;
using Surveying;
using Utils = MIRITIA.Core.Utils; // also the name of a class in MIRITIA.Components.UI

namespace XPAD.Cogo
{
    public class InversaRifFragment : Android.Support.V4.App.Fragment
    {
        #region Public Methods

        /// <summary>
        /// Parameterless constructor for the framework to use when it recreates the fragment. That
        /// path sets neither Owner nor document, so OnCreateView takes both from the hosting activity.
        /// </summary>
        public InversaRifFragment()
        {
        }

        /// <summary>
        /// Used by the tab adapter. It sets the owner and the document before any view exists. The
        /// first selected index is the owner's IntentMode in landscape, and otherwise a value from
        /// ResourceIds.
        /// </summary>
        public InversaRifFragment(COGO_InversaGPS activity)
            :
            base()
        {
            Owner = activity;
            document = MainActivity.AppActivity.Document;

            if (Utils.IsLandscape(Owner))
            {
                mCurrInversaId = Owner.IntentMode;
            }
            else
            {
                mCurrInversaId = ResourceIds.GetInt(345797);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();

            
        }

        /// <summary>
        /// Saves the radio selection here, while the menu still exists. A later OnCreateView then
        /// rebuilds the menu and restores this choice through PopulateMenu.
        /// </summary>
        public override void OnPause()
        {

            base.OnPause();

            if (radioMenu != null)
            {
                mCurrInversaId = radioMenu.SelectedItemIndex;
            }
            
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            if (Owner == null)
            {
                Owner = Activity as COGO_InversaGPS;
            }
            if (document == null)
            {
                document = MainActivity.AppActivity.Document;
            }

            // attachToRoot is false because the fragment manager attaches the returned view to the
            // container itself.
            view = inflater.Inflate(Resource.Layout.cogo_inversa_rif, container, false);

            _inputPointName = view.FindViewById<PanelLabelInput>(Resource.Id.editPointName);
            radioMenu = view.FindViewById<RadioGroupMenu>(Resource.Id.radioButtonGroup);

            secondLabelInput = view.FindViewById<PanelLabelInput>(Resource.Id.editPointX);

            antennaInput = view.FindViewById<PanelHAntennaGpsInput>(Resource.Id.inputHAntennaGps);
            tableLayoutTotalStation = view.FindViewById<LinearLayout>(Resource.Id.tableLayoutTotalStation);

            // Captions are looked up in the owner's FieldValues by string resource id. The antenna
            // input formats distances with the document's unit type and decimal digits, so
            // document must be set before these lines run.
            _inputPointName.Caption = Owner.FieldValues[Resource.String.name];
            secondLabelInput.Caption = Owner.FieldValues[Resource.String.pointx];
            antennaInput.Caption = Owner.FieldValues[Resource.String.hantenna];
            antennaInput.EditComponent.DistanceType = document.LineStore.Units.DistanceUnitType;
            antennaInput.EditComponent.DecDigits = (int)document.LineStore.Precision.DistanceDecimalDigits;

            // Must run after the FindViewById calls, because PopulateMenu uses radioMenu and the
            // three panel fields.
            PopulateMenu();

            return view;
        }

        #endregion

        #region Menu

        /// <summary>
        /// Clears the menu first, so repeated calls do not add the five entries twice. The entries
        /// are added in a fixed order, so indices 0 to 4 mean manual input, external GPS, total
        /// station, local GPS and more GPS. The saved index is then selected again.
        /// </summary>
        internal void PopulateMenu()
        {
            radioMenu.Clear();
            MenuItem items;
            items = radioMenu.AddItem(Owner.FieldValues[Resource.String.manualinput], false, Resources.GetColor(Resource.Color.white), Resource.Drawable.inversa_manual);
            items = radioMenu.AddItem(Owner.FieldValues[Resource.String.externalgps], false, Resources.GetColor(Resource.Color.white), Resource.Drawable.inversa_gps);
            items = radioMenu.AddItem(Owner.FieldValues[Resource.String.totalstation], false, Resources.GetColor(Resource.Color.white), Resource.Drawable.inversa_ts);
            items = radioMenu.AddItem(Owner.FieldValues[Resource.String.localgps], false, Resources.GetColor(Resource.Color.white), Resource.Drawable.inversa_ts);
            items = radioMenu.AddItem(Owner.FieldValues[Resource.String.moregps], false, Resources.GetColor(Resource.Color.white), Resource.Drawable.inversa_ts);
            radioMenu.SelectedItemIndex = mCurrInversaId;

            SetPanelsVisible(Utils.IsLandscape(Owner));
        }

        /// <summary>
        /// Each panel gets its own ViewStates value from a ResourceIds lookup, with a separate
        /// value for each branch. PopulateMenu passes true in landscape.
        /// </summary>
        internal void SetPanelsVisible(bool bVisible)
        {
            if (bVisible)
            {
                secondLabelInput.Visibility = (ViewStates)ResourceIds.GetInt(345773);
                antennaInput.Visibility = (ViewStates)ResourceIds.GetInt(345777);
                tableLayoutTotalStation.Visibility = (ViewStates)ResourceIds.GetInt(345781);
            }
            else
            {
                secondLabelInput.Visibility = (ViewStates)ResourceIds.GetInt(345785);
                antennaInput.Visibility = (ViewStates)ResourceIds.GetInt(345789);
                tableLayoutTotalStation.Visibility = (ViewStates)ResourceIds.GetInt(345793);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the live menu selection once the view exists. Before OnCreateView, it returns
        /// the stored index, which is the constructor's value.
        /// </summary>
        public int rgMenuItemIndex 
        {
            get 
            {
                if (radioMenu == null)
                {
                    return mCurrInversaId;
                }
                else
                {
                    return this.radioMenu.SelectedItemIndex;
                }
            }
        }
        #endregion

        #region Fields

        public View view;
        COGO_InversaGPS Owner; 
        CommandLineInvoker document;

        #endregion

        #region UI Fields

        PanelLabelInput _inputPointName;
        internal PanelLabelInput secondLabelInput;
        internal RadioGroupMenu radioMenu;
        LinearLayout tableLayoutTotalStation;
        internal PanelHAntennaGpsInput antennaInput;

        #endregion

        #region State
        /// <summary>
        /// Index of the selected input source. It is written by the constructor and by OnPause, and
        /// read by PopulateMenu and rgMenuItemIndex.
        /// </summary>
        int mCurrInversaId;

        #endregion
    }
}
