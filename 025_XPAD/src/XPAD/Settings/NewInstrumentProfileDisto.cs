/*
 * Runs a three-page wizard that creates or edits a laser distance-meter instrument profile:
 * profile choice, Bluetooth device and parameters. OnCreate reads the intent extras to choose
 * between a fresh InstrumentProfileLaserDisto and one passed in serialized, then builds the bottom
 * bar and the tab pager. TabPageAdapter creates each page fragment on first request and stores it
 * in the activity's fields, which the navigation handlers and FillProfile then read. Before each
 * page change the current fragment's OnPause is called. On OK, FillProfile copies the fragments'
 * values into the profile, which is returned with its index as the activity result.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Support.V4.App;
using Android.Support.V4.View;

using MIRITIA.Components.UI;
using MIRITIA.Communication;
using MIRITIA.Instruments;
using MIRITIA.Instruments.Laser;
using MIRITIA;

namespace XPAD.Settings 
{
   [Activity(Label = "NewInstrumentProfileDISTO")]
   public class NewInstrumentProfileDISTO : BaseTabFormActivity, ToolBar.IOnBarListener
   {
      /// <summary>
      /// Intent extra keys: PARAM_PROFILE_NEW is only read, while PARAM_PROFILE_INDEX and
      /// PARAM_PROFILE_OBJ are read in OnCreate and written back into the result intent on OK.
      /// </summary>
      public const String PARAM_PROFILE_NEW = "_newprofile";
      public const String PARAM_PROFILE_INDEX = "_index";
      public const String PARAM_PROFILE_OBJ = "_profile";

      /// <summary>
      /// Page numbers serve as tab positions in TabPageAdapter.GetItem, as indexes into TabTitles
      /// and as the indicator's current page.
      /// </summary>
      internal const short PageProfile = 0;
      internal const short PageDevice = 1;
      internal const short PageParam = 2;

      /// <summary>
      /// Bottom-bar positions follow the order in which Prepare_View adds the buttons (Back,
      /// Bluetooth, Next, OK). OnBarItemClicked switches on the same values written as literals, so
      /// the add order and these constants must stay in step.
      /// </summary>
      private const short btnPREVID = 0;
      private const short btnBTID = 1;
      private const short btnNEXTID = 2;
      private const short btnACCEPTID = 3;

      /// <summary>
      /// Null until TabPageAdapter.GetItem first asks for the page; disposed in OnDestroy.
      /// </summary>
      internal NewProfileDISTO_PageProfileFragment ProfileFragment;
      internal NewProfileDISTO_PageDeviceFragment DeviceFragment;
      internal NewProfileDISTO_PageParamFragment ParamFragment;

      /// <summary>
      /// Entries 0-2 become the tab titles and 3 or 4 the app bar title, for a new or an edited
      /// profile.
      /// </summary>
      internal string[] Strings;
      /// <summary>
      /// Its length sets the adapter's Count, so it must be filled before LoadPagination runs.
      /// </summary>
      internal string[] TabTitles;

      internal bool IsNewProfile = false;

      // Classe di disto, contiene le impostazioni relative al laser
      internal InstrumentProfile Profile = null;
      /// <summary>
      /// Comes from the passed profile when editing, and is refreshed from
      /// ProfileFragment.InstrumentID when leaving the first page and in FillProfile.
      /// </summary>
      internal int InstrumentId;

      internal bool BTDeviceSelected;

      internal int BTManagerRequestCode = 1;
      /// <summary>
      /// Stays -1 unless the caller passes an index, and is handed back unchanged so the caller can
      /// tell which profile was edited.
      /// </summary>
      private Int32 _index = -1;

      public NewInstrumentProfileDISTO() : base(AppBarOptions.None)
      {
      }

      protected override void OnCreate(Bundle bundle)
      {
         base.OnCreate(bundle);
         Strings = LanguageManager.LoadStrings("NewInstrumentProfileDisto");

         this.SetContentView(Resource.Layout.templateInstrumentProfilePages);

         IsNewProfile = this.Intent.GetBooleanExtra(PARAM_PROFILE_NEW, false);
         _index = this.Intent.GetIntExtra(PARAM_PROFILE_INDEX, -1);

         // A new profile skips the intent object. When editing, the as cast yields null for a
         // missing extra or any other profile type, and the activity then ends with Canceled
         // without building its view.
         if (IsNewProfile)
         {
            Profile = new InstrumentProfileLaserDisto();
            Prepare_View();
         }
         else
         {
            Profile = this.Intent.GetSerializableExtra(PARAM_PROFILE_OBJ) as InstrumentProfileLaserDisto;
            if (Profile != null)
            {
               InstrumentId = Profile.IDInstrument;

               Prepare_View();
            }
            else
            {
               SetResult(Result.Canceled);
               this.Finish();
            }


         }
      }
      /// <summary>
      /// Fills the tab titles, adds the four buttons and hides Bluetooth and OK, so the first page
      /// shows only Back and Next. LoadPagination comes last because the adapter reads TabTitles.
      /// </summary>
      void Prepare_View()
      {
         TabTitles = new string[3];
         TabTitles[PageProfile] = Strings[0];
         TabTitles[PageDevice] = Strings[1];
         TabTitles[PageParam] = Strings[2];
         if (IsNewProfile)
            this.AppBar.Title = Strings[3];
         else
            this.AppBar.Title = Strings[4];
         BottomBar.AddButton(BottomBarButton.Back);
         BottomBar.AddButton(Resource.Drawable.Bluetooth);
         BottomBar.AddButton(BottomBarButton.Next);
         BottomBar.AddButton(BottomBarButton.OK);

         BottomBar.SetButtonVisibility(btnBTID, ViewStates.Gone);
         BottomBar.SetButtonVisibility(btnACCEPTID, ViewStates.Gone);
         BottomBar.RegisterBarListener(this);
         this.LoadPagination();
      }
      /// <summary>
      /// Each page fragment is checked for null because pages that were never shown are never
      /// created.
      /// </summary>
      protected override void OnDestroy()
      {
         base.OnDestroy();
         if (ProfileFragment != null)
            ProfileFragment.Dispose();
         if (DeviceFragment != null)
            DeviceFragment.Dispose();
         if (ParamFragment != null)
            ParamFragment.Dispose();
      }

      #region Events
      protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
      {
         base.OnActivityResult(requestCode, resultCode, data);
         // The pairing result counts only when the returned intent carries extras and
         // PARAM_BTMANAGER_CHANGED is true. A cancel leaves BTDeviceSelected unchanged.
         if (requestCode == BTManagerRequestCode)
         {
            // The pairing result counts only when the returned intent carries extras and
            // PARAM_BTMANAGER_CHANGED is true; a cancel leaves BTDeviceSelected unchanged.
            if (data != null && data.Extras != null)
            {
               BTDeviceSelected = data.GetBooleanExtra(BTManagerActivity.PARAM_BTMANAGER_CHANGED, false);
               if (BTDeviceSelected)
               {

                  // Assumes the device page exists. The Bluetooth button is visible only from that
                  // page onward, so it has been requested by then.
                  this.DeviceFragment.FillBTDevice();
               }
            }
         }
      }
      #endregion

      #region Funzioni di gestione dei Controlli
      /// <summary>
      /// Funzione di evento, elencata per tipologia (Widget, sender)
      /// </summary>
      /// <param name="position">
      /// A <see cref="int"/>
      /// </param>
      public void OnBarItemClicked(ToolBar sender, int position)
      {
         // Only clicks from this activity's own bottom bar are handled. Position 1 (Bluetooth) has
         // no handler of its own and opens BTManagerActivity.
         if (sender == this.BottomBar)
         {
            switch (position)
            {
               case 0:

                  // Tasto indietro
                  btnPreviousClick();
                  break;
               case 2:
                  // Tasto avanti
                  btnNEXTClick();
                  break;
               case 3:
                  // Tasto conferma
                  FillProfile(Profile);

                  Intent rs = new Intent();
                  rs.PutExtra(PARAM_PROFILE_INDEX, _index);
                  // The cast selects the PutExtra overload that takes a Java-serializable object.
                  Intent cpu = rs.PutExtra(PARAM_PROFILE_OBJ, (Java.IO.ISerializable)Profile);
                  SetResult(Result.Ok, rs);
                  this.Finish();
                  break;
               case 1:
                  // Tasto accoppia
                  Intent tmp = new Intent(this, typeof(BTManagerActivity));
                  StartActivityForResult(tmp, BTManagerRequestCode);
                  break;
            }


         }
      }
      #endregion
      #region Funzioni e Classi di supporto alla gestione dei Tabs    
      /// <summary>
      /// Prepara la vista per visualizzare i tabs
      /// </summary>
      private void LoadPagination()
      {

         // The pager, adapter and indicator are bound together. Page changes in this activity come
         // from Indicator.SetCurrentItem in the button handlers.
         this.PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
         PageControl = FindViewById<AdvanceViewPager>(Resource.Id.pagerPagesPages);
         PageControl.Adapter = PageAdapter;
         ((AdvanceViewPager)PageControl).PagerEnabled = false;
         ((AdvanceViewPager)PageControl).OffscreenPageLimit = 3;
         Indicator = FindViewById<TabPageIndicator>(Resource.Id.indPages);
         Indicator.SetViewPager(PageControl);
         ((TabPageIndicator)Indicator).Visibility = ViewStates.Visible;
      }

      /// <summary>
      /// Funzione di navigazionde fra i tabs, va in avanti
      /// </summary>
      private void btnNEXTClick()
      {
         // Worked steps: from page 0 the instrument id is taken and page 1 shows the Bluetooth
         // button. From page 1, page 2 hides Next and Bluetooth and shows OK. On page 2, index + 1
         // < 3 is false, so it stays at 2 and reapplies the same visibility.
         int index = ((TabPageIndicator)Indicator).CurrentPage;
         CheckValueFrmView(index);

         if (index == PageProfile)
         {
            InstrumentId = ProfileFragment.InstrumentID;
            index += 1;
         }
         else if (index == PageDevice)
         {
            index += 1;
         }            
         else if (index + 1 < PageAdapter.Count)
         {
            index += 1;
         }

         if (index == PageDevice)
         {
            BottomBar.SetButtonVisibility(btnBTID, Android.Views.ViewStates.Visible);
         }
         else if (index == PageParam)
         {
            BottomBar.SetButtonVisibility(btnNEXTID, Android.Views.ViewStates.Gone);
            BottomBar.SetButtonVisibility(btnBTID, Android.Views.ViewStates.Gone);
            BottomBar.SetButtonVisibility(btnACCEPTID, Android.Views.ViewStates.Visible);                        
         }

         Indicator.SetCurrentItem(index);
      }

      private void btnPreviousClick()
      {
         // From page 0, Back ends the activity with Canceled. From page 2 it goes to page 1 and
         // shows Bluetooth; from page 1 it goes to page 0 and hides it. Next is shown and OK
         // hidden on every step.
         int index = ((TabPageIndicator)Indicator).CurrentPage;
         CheckValueFrmView(index);

         if (index == PageProfile)
         {
            SetResult(Result.Canceled);
            this.Finish();
         }
         else if (index > PageProfile)
            index -= 1;


         if (index == PageProfile)
         {
            BottomBar.SetButtonVisibility(btnBTID, Android.Views.ViewStates.Gone);
         }
         else
         {
            BottomBar.SetButtonVisibility(btnBTID, Android.Views.ViewStates.Visible);
         }
         BottomBar.SetButtonVisibility(btnNEXTID, Android.Views.ViewStates.Visible);
         BottomBar.SetButtonVisibility(btnACCEPTID, Android.Views.ViewStates.Gone);
         Indicator.SetCurrentItem(index);
      }

      public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
      {
         private NewInstrumentProfileDISTO _activity;
         public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, NewInstrumentProfileDISTO activity)
            : base(fm)
         {
            _activity = activity;
         }

         /// <summary>
         /// Fragments are cached on the activity, so later requests for a position reuse the same
         /// instance. Positions past the three pages get an empty fragment.
         /// </summary>
         public override Android.Support.V4.App.Fragment GetItem(int position)
         {
            Android.Support.V4.App.Fragment fragment = null;

            switch (position)
            {
               case PageProfile:
                  if (_activity.ProfileFragment == null)
                  {
                     _activity.ProfileFragment = new NewProfileDISTO_PageProfileFragment(_activity);
                  }

                  fragment = _activity.ProfileFragment;
                  break;
               case PageDevice:
                  if (_activity.DeviceFragment == null)
                  {
                     _activity.DeviceFragment = new NewProfileDISTO_PageDeviceFragment(_activity);
                  }

                  fragment = _activity.DeviceFragment;
                  break;
                case PageParam:
                  if (_activity.ParamFragment == null)
                  {
                     _activity.ParamFragment = new NewProfileDISTO_PageParamFragment(_activity);
                  }

                  fragment = _activity.ParamFragment;
                  break;


               default:
                  return new Android.Support.V4.App.Fragment();
            }

            return fragment;
         }

         public override int Count
         {
            get
            {
               return _activity.TabTitles.Length;
            }
         }

         public String GetTitle(int position)
         {
            // The modulo keeps any position inside the array, e.g. position 4 with three titles
            // gives TabTitles[1], shown in upper case.
            return _activity.TabTitles[position % _activity.TabTitles.Length].ToUpper();
         }

         public bool IsVisible(int position)
         {
            // Every tab is reported as visible.
            return true;
         }
      }
      #endregion
      #region Funzioni Personalizzate
      /// <summary>
      /// Calls OnPause directly on the fragment for the current page before the page changes. It
      /// relies on that fragment having already been created by GetItem.
      /// </summary>
      private void CheckValueFrmView(int index)
      {

         switch (index)
         {
            case PageProfile:
               ProfileFragment.OnPause();
               break;
            case PageDevice:
               DeviceFragment.OnPause();
               break;
            case PageParam:
               ParamFragment.OnPause();
               break;
         }
      }

      /// <summary>
      /// Funzione di conversione del profilo da parte della vista
      /// </summary>
      /// <param name="profile">
      /// A <see cref="InstrumentProfile"/>
      /// </param>
      internal void FillProfile(InstrumentProfile profile)
      {
         // Copies values in order. If any step throws, the exception is discarded and the later
         // fields keep their previous values.
         try
         {
            InstrumentId = ProfileFragment.InstrumentID;
            profile.IDInstrument = InstrumentId;
            profile.IntrumentType = InstrumentType.itLaserDisto;
            profile.Name = ProfileFragment.edtProfileName.EditComponent.Text;
            // A blank or whitespace-only name is replaced by brand and model joined by one space,
            // e.g. brand "A" and model "B" give "A B".
            if (profile.Name.Trim().Length == 0)
               profile.Name = ProfileFragment.Brand + " " + ProfileFragment.Model;
            // Only the ID_LASERDISTO_ALRINOR_DISTO_BLE instrument uses Bluetooth LE; every other
            // id gets classic Bluetooth.
            if (InstrumentId == XPAD.Instruments.InstrumentsProfiles.ID_LASERDISTO_ALRINOR_DISTO_BLE)
               profile.ComSettings.PortType = PortType.BlueToothLE;
            else
               profile.ComSettings.PortType = PortType.BlueTooth;
            profile.ComSettings.BTDevice = DeviceFragment.DeviceName;
            profile.ComSettings.BTAddress = DeviceFragment.Address;
            ((InstrumentProfileLaserDisto)profile).LaserDistoSettings.Height = ((DoubleEdit)this.ParamFragment.edtHLaser.EditComponent).Value;           
         }
         catch
         {
         }
      }


      #endregion
   }
}
