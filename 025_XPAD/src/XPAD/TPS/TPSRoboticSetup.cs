/*
 * Drives the robotic total station setup screen. It shows three tabbed pages (beacon/lock, rotate,
 * joystick) in a view pager, runs a bottom toolbar, and keeps a refresh timer going while the
 * screen is resumed. OnCreate takes the shared instrument and document from MainActivity and reads
 * the intent extras, then builds the UI and the timer. OnResume subscribes to the prism-search
 * event and starts the timer and instrument polling, and OnPause undoes all three. The nested
 * adapter creates the tab fragments lazily and stores them back on the activity, where the timer,
 * toolbar and activity-result routing reach them. Results from child activities are routed by
 * request code in OnActivityResult.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Instruments.TPS;
using MIRITIA.Core;
using MIRITIA.Components.UI;

using XPAD.Document;

using Surveying;

namespace XPAD.TPS
{
	[Activity (Label = "TPSRoboticSetup")]			
	public class TPSRoboticSetup : BaseTabFormActivity, ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener
	{
		/// <summary>
		/// Intent extra key for the initial target value, read in OnCreate with
		/// Constant.DOUBLE_DEFVALUE as the fallback when absent.
		/// </summary>
		public const string PARAM_HTARGET = "_hTarget";
		/// <summary>
		/// Intent extra key for continuous measuring, which defaults to true when absent.
		/// </summary>
		public const string PARAM_MEASURE_CONTINUOS = "_measContinuos";
		/// <summary>
		/// Bottom bar positions, matching the order in which BuildUserInterface adds its three
		/// buttons.
		/// </summary>
		const short CMD_SHOWTPSSELECTTARGET = 0;
		const short CMD_LOCKONOFF = 1;
		const short CMD_LOCKPREDICT = 2;
		/// <summary>
		/// Pager positions, also used as indexes into m_TabTitles, so they must stay within 0..2.
		/// </summary>
		const short PAGE_BEACON = 0;
		const short PAGE_ROTATE = 1;
		const short PAGE_JOYSTICK = 2;

		/// <summary>
		/// Stay null until the adapter creates or restores the matching fragment.
		/// </summary>
		internal RoboticFragment RoboticTab;
		internal RotateFragment RotateTab; 
		internal JoystickFragment JoystickTab;


		private System.Timers.Timer m_UpdateTimer;

		internal AngleEdit AngleInput;
		internal TPSInstrument TpsInstrument;
		internal CommandLineInvoker Document;

		/// <summary>
		/// Last lock status pushed to the beacon tab; TimerElapsed compares the instrument's
		/// current status against it to detect changes.
		/// </summary>
		internal TPSLockStatus LockStatus;
		internal bool ContinuousMeasureEnabled;
		internal string[] Strings;
		internal double InitialAngle;

		/// <summary>
		/// Request codes that tell child-activity results apart in OnActivityResult, so each must
		/// be unique.
		/// </summary>
		internal int RotateRequestCode = 17001;
		internal int FineRotateRequestCode = 17002;
		internal int AngleRequestCode = 17003;
		internal int FinishRequestCode = 17004;
		internal int SmartLocalizationRequestCode = 17005;

		/// <summary>
		/// Its length is the pager page count; BuildUserInterfacePageControl replaces it with the
		/// localized titles.
		/// </summary>
		private string[] m_TabTitles = new string[3];

		#region TabPageAdapter

		public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
		{
			TPSRoboticSetup m_TPSRoboticSetup;
			public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, TPSRoboticSetup activity)
				: base(fm)
			{
				m_TPSRoboticSetup = activity;
			}

			/// <summary>
			/// Returns the cached fragment for a position or creates it once. Positions outside
			/// 0..2 get an empty plain Fragment.
			/// </summary>
			public override Android.Support.V4.App.Fragment GetItem(int position)
			{
				Android.Support.V4.App.Fragment fr = null;
				switch (position)
				{
					case PAGE_BEACON:
						if (m_TPSRoboticSetup.RoboticTab == null)
							m_TPSRoboticSetup.RoboticTab = new RoboticFragment(m_TPSRoboticSetup);
						fr = m_TPSRoboticSetup.RoboticTab;
						break;
					case PAGE_ROTATE:
						if (m_TPSRoboticSetup.RotateTab == null)
							m_TPSRoboticSetup.RotateTab = new RotateFragment(m_TPSRoboticSetup);
						fr = m_TPSRoboticSetup.RotateTab;
						break;
					case PAGE_JOYSTICK:
						if (m_TPSRoboticSetup.JoystickTab == null)
							m_TPSRoboticSetup.JoystickTab = new JoystickFragment(m_TPSRoboticSetup);
						fr = m_TPSRoboticSetup.JoystickTab;
						break;
					default:
						{
							fr = new Android.Support.V4.App.Fragment();
							break;
						}
				}
				return fr;
			}

			// After recreation the pager reuses the restored fragments without calling GetItem.
			public override Java.Lang.Object InstantiateItem(Android.Views.ViewGroup container, int position)
			{
				// The base call returns either a restored fragment or one from GetItem; copying it
				// back keeps the activity fields pointing at live fragments.
				Java.Lang.Object item = base.InstantiateItem(container, position);
				if (item is RoboticFragment) m_TPSRoboticSetup.RoboticTab = (RoboticFragment)item;
				else if (item is RotateFragment) m_TPSRoboticSetup.RotateTab = (RotateFragment)item;
				else if (item is JoystickFragment) m_TPSRoboticSetup.JoystickTab = (JoystickFragment)item;
				return item;
			}

			public override int Count
			{
				get
				{
					return m_TPSRoboticSetup.m_TabTitles.Length;
				}
			}
			public string GetTitle(int position)
			{
				// The modulo wraps the position, e.g. position 4 with 3 titles gives the
				// uppercased title at index 1.
				return m_TPSRoboticSetup.m_TabTitles[position % (m_TPSRoboticSetup.m_TabTitles.Length)].ToUpper();
			}

			public bool IsVisible(int position)
			{
				return true;
			}
		}

		#endregion TabPageAdapter

		public TPSRoboticSetup() : base(AppBarOptions.None) 
		{

		}


		#region Activity members

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);


			// Later code reads the loaded strings by fixed index: title, buttons, tab titles, menu
			// labels and messages.
			Strings = MIRITIA.LanguageManager.LoadStrings("!TPSROBOTICSETUP_");

			SetContentView(Resource.Layout.TPSRoboticSetup);

			// Both are taken from MainActivity, so it must already hold them before this screen
			// starts.
			TpsInstrument = MainActivity.AppActivity.TpsInstrument;
			Document = MainActivity.AppActivity.Document;
			// Seeding from the instrument means the timer updates the lock images only on a real
			// change.
			LockStatus = TpsInstrument.CurrentLockStatus;
			ContinuousMeasureEnabled = Intent.GetBooleanExtra (PARAM_MEASURE_CONTINUOS, true);
			InitialAngle = Intent.GetDoubleExtra (PARAM_HTARGET, Constant.DOUBLE_DEFVALUE);
			AngleInput = null;
			BuildUserInterface();
		}

		protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
		{ 
			base.OnActivityResult(requestCode, resultCode, data);

			// On Ok, the point values are read with default fallbacks, and the target value counts
			// only if its flag is true. The method then returns so no later branch runs.
			if (requestCode == AngleRequestCode) {
				if (resultCode == Android.App.Result.Ok) {
					double hAngle = data.GetDoubleExtra ("_PointHDblValue", Constant.DOUBLE_DEFVALUE);
					double hInstrument = data.GetDoubleExtra ("_PointHInstrument", Constant.DOUBLE_DEFVALUE);
					XDouble hTarget;
					hTarget.Value = data.GetDoubleExtra ("_PointH", Constant.DOUBLE_DEFVALUE);
					hTarget.IsValue = data.GetBooleanExtra ("_PointHValue", false);

					XYZPoint instrumentPoint = new XYZPoint (hAngle, hInstrument, hTarget.Value, hTarget.IsValue);
					RotateTab.StartTargetPositioning (instrumentPoint);
					return;
				}
			}
			// Both codes go to RotateAngle, which receives the code and so can tell them apart.
			if (requestCode == RotateRequestCode || requestCode == FineRotateRequestCode){
				if (resultCode == Android.App.Result.Ok) {
					RotateTab.RotateAngle (requestCode);
				}
			}
			if(requestCode == FinishRequestCode)
			{
				if (resultCode == Android.App.Result.Ok) {
					//Salir de TPSRobotic
					Finish ();
				}
			}
			// Refreshes the lock images whatever the result code, because the localization screen
			// may have changed the lock state.
			if(requestCode == SmartLocalizationRequestCode)
			{
				RoboticTab.UpdateLockStatusImages (TpsInstrument.CurrentLockStatus);
			}

			if(requestCode == MainActivity.RC_SMARLOCALIZATION_GPSHARDWARE)
			{
				bool activo = CheckGpsHardware ();
			}
		
		}

		/// <summary>
		/// Callback handed to SmartPoleManager; when it is invoked, this screen closes.
		/// </summary>
		public void NotActivateGPSHardware()
		{
			Finish ();
		}

		internal bool CheckGpsHardware()
		{
			// The callback is registered before the check so that it is already in place if the
			// check uses it.
			MainActivity.AppActivity.SmartPoleManager.NotActivateLocalizationButton = NotActivateGPSHardware;

			return MainActivity.AppActivity.SmartPoleManager.ChkConnectGPSHardware (true, this);
		}

		// BE AWARE!!!! There is no guarantee that OnDestroy() will be called.
		// The OS can (and does) kill the activity's process without calling this method (or any others).
		// https://developer.xamarin.com/guides/android/application_fundamentals/activity_lifecycle/
		protected override void OnDestroy()
		{
			// Removing a handler that OnPause already removed has no effect on a C# event.
			TpsInstrument.OnTPSSearchingPrism -= tps_OnTPSSearchingPrism;

			if (AngleInput != null)
			{
				AngleInput.Dispose();
				AngleInput = null;
			}
			base.OnDestroy();
		}

		protected override void OnPause()
		{
			base.OnPause();
			// Unsubscribes first, then stops the timer and polling, then clears the joystick
			// selection.
			TpsInstrument.OnTPSSearchingPrism -= tps_OnTPSSearchingPrism;
			StopRefresh(); 
			UpdateUserInterface();
		}

		protected override void OnResume()
		{
			base.OnResume();
			// Pairs with OnPause. The timer was created in BuildUserInterface during OnCreate, so
			// it exists here.
			TpsInstrument.OnTPSSearchingPrism += tps_OnTPSSearchingPrism;
			StartRefresh();
		}

		#endregion Activity members


		#region Toolstrip events

		public void OnBarItemClicked(ToolBar sender, int position)
		{
			// Only clicks from the bottom bar are handled; the position maps to the CMD_
			// constants.
			if (sender == BottomBar)
			{
				switch (position)
				{
					case CMD_SHOWTPSSELECTTARGET:
						{
							// Returns Ok to the caller that started this activity.
							SetResult(Android.App.Result.Ok);
							Finish();
							break;
						}
					case CMD_LOCKONOFF:
						{
							ShowMenuClick();
							break;
						}
					case CMD_LOCKPREDICT:
						{
						  RoboticTab.OnOpenSearchWindowConfirmed (Messages.DialogButton.Ok | Messages.DialogButton.Cancel);
						  break;
						}
					default:
						break;
				}
			}
		}

		#endregion Toolstrip events

		#region Constuir Interface
		private void BuildUserInterface()
		{
			//Vincular Elementos de codigo a layout

			AppBar.Title = Strings [0];

			// The order of these calls fixes the button positions 0, 1 and 2 that OnBarItemClicked
			// and OnPageSelected use.
			BottomBar.AddButton (BottomBarButton.TPSTargets, Strings [2]);
			BottomBar.AddButton (BottomBarButton.TargetInfo, Strings [1]);
			BottomBar.AddButton(BottomBarButton.TargetContinuouLock, Strings [15], Android.Views.ViewStates.Visible);
			BottomBar.RegisterBarListener (this);

			BuildUserInterfacePageControl ();

			//Crear Timer de actualizacion
			m_UpdateTimer = new System.Timers.Timer();
			// The interval is in milliseconds; a setting of zero or less falls back to 1000 ms.
			if (TpsInstrument.TPSProfile.TPSSettings.UpdateFrequency > 0 )
				m_UpdateTimer.Interval = TpsInstrument.TPSProfile.TPSSettings.UpdateFrequency;
			else
				m_UpdateTimer.Interval = 1000;

			// The timer is only created here; StartRefresh starts it from OnResume.
			m_UpdateTimer.Elapsed += TimerElapsed;
		}

		private void BuildUserInterfacePageControl()
		{
			// The titles are filled before the adapter is created because Count reads their
			// length.
			m_TabTitles = new string[3];

			m_TabTitles[PAGE_BEACON] = this.Strings[3];
			m_TabTitles[PAGE_ROTATE] = this.Strings[4];
			m_TabTitles[PAGE_JOYSTICK] = this.Strings[5];

			PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);

			PageControl = (Android.Support.V4.View.ViewPager) FindViewById<AdvanceViewPager>(Resource.Id.viewPager);
			// With an offscreen limit of 3, all three pages are kept once the pager lays them out.
			PageControl.Adapter = PageAdapter;
			((AdvanceViewPager)PageControl).OffscreenPageLimit = 3;

			// Create our Indicator... this is very similar to a TabHost
			Indicator = (PageIndicator)FindViewById<TabPageIndicator> (Resource.Id.indicator);
			// Binds the indicator to the pager; this activity receives its page-change callbacks,
			// and TimerElapsed reads the current page from it.
			Indicator.SetViewPager(PageControl);
			((TabPageIndicator)Indicator).SetOnPageChangeListener (this);
		}

		#endregion Construir interface

		#region Start / Stop / Timer

		private void StartRefresh()
		{
			// The timer ticks and instrument polling always start and stop together.
			m_UpdateTimer.Start();	
			TpsInstrument.StartPolling();
		}

		//OnPause()
		private void StopRefresh()
		{
			m_UpdateTimer.Stop();
			TpsInstrument.StopPolling();
		}

		// Este metodo se lanza cada vez que se dispara el timer
		private void TimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{

			int page;

			// System.Timers.Timer raises Elapsed on a thread-pool thread, so this lock check and
			// the page read below run off the UI thread; UpdateLockStatusImages and the joystick
			// refresh marshal their view work back with RunOnUiThread.
			if (TpsInstrument.CurrentLockStatus!=LockStatus && RoboticTab != null)
			{
				LockStatus = TpsInstrument.CurrentLockStatus;
				// RoboticTab is created lazily by the adapter; with OffscreenPageLimit 3 all three
				// tabs are built once the pager lays out. A tick before that is skipped above and
				// leaves LockStatus unchanged, so the change is shown on a later tick.
				RoboticTab.UpdateLockStatusImages (LockStatus);
			}

			// Only the joystick page needs the periodic coordinate refresh.
			page = ((TabPageIndicator)Indicator).CurrentPage;

			if (page == PAGE_JOYSTICK)
			{
				Action updateAction = delegate
				{
					// Runs on the UI thread because it touches the joystick panel's views.
					JoystickTab.PanelCoords.Update();
				};

				RunOnUiThread(updateAction);
			}

		}
		#endregion Start / Stop / Timer

		/// <summary>
		/// Write-only; it sets the same flag that the intent extra seeds in OnCreate.
		/// </summary>
		public bool AllowContinuousMeasure
		{
			set
			{
				ContinuousMeasureEnabled = value;
			}
		}

		private void UpdateUserInterface()
		{
			// Null-checked because the joystick fragment may not exist yet.
			if (JoystickTab != null)
				JoystickTab.ResetSelection();
		}
			

		private void ReturnToMainScreen()
		{
			// Opens the atmospheric coefficient screen on top of this one, without finishing it.
			Intent intent = new Intent(this, typeof(TpsAtmoCoeffActivity));
			StartActivity(intent);
		}

		private void ShowMenuClick()
		{
			// The show-on-map entry is always first. Clearing fixed targets appears only when the
			// count is above zero, and its label adds the count between two constants.
			List<QuickAction> menuItems = new List<QuickAction>();
			QuickAction qa = new QuickAction(Strings[9], QuickAction.SHOWONMAP_ID);
			menuItems.Add(qa);

			int fixedTargetsCount = Document.TpsConfig.FixedTargetsCount();

			if (fixedTargetsCount > 0)
			{
				qa = new QuickAction(Strings[10] + Constant.STR_DOSPUNTOS + fixedTargetsCount.ToString() + Constant.STR_PARENTESIS_CIRCULAR_CI, QuickAction.CLEAR_FIXED_TARGET);
				menuItems.Add(qa);
			}

			qa = new QuickAction(Strings[6], QuickAction.IMPORTPOINTS_ID);
			menuItems.Add(qa);

			// The schematic entry needs both active logging and smart localization points, while
			// the localization entry needs only the points.
			if (MIRITIA.LogManager.Active)
			{
				if (MainActivity.AppActivity.SmartPoleManager.SmartLocalizationHavePoints)
				{
					qa = new QuickAction(Strings[17], QuickAction.SHOW_SCHEMATIC);
					menuItems.Add(qa);
				}
			}

			if (MainActivity.AppActivity.SmartPoleManager.SmartLocalizationHavePoints)
			{
				qa = new QuickAction(Strings[18], QuickAction.SMART_LOCALIZATION);
				menuItems.Add(qa);
			}

			// The dialog passes the chosen item's id to OnMenuListAction.
			Dialogs.DialogMenuList(this, Strings[21], menuItems, false, false, Resources.GetDimensionPixelSize(Resource.Dimension.menu_list_item_height), OnMenuListAction);

		}

		private void OnMenuListAction(int itemClicked)
		{
			if (itemClicked == 0)
			{
				// An item id of 0 starts a fieldbook measurement using the current document and
				// instrument.
				FieldbookTpsMeasurer measurer = new FieldbookTpsMeasurer (this, Document, TpsInstrument);
				measurer.BeginMeasuring ();
			}
			else if (itemClicked == QuickAction.CLEAR_FIXED_TARGET)
			{
				// The fixed targets are cleared and saved to the database before the user is told.
				Document.TpsConfig.ClearFixedTargets();
				Document.TpsConfig.Save(Document.Database);

				Messages.MessageInformationOK(this, Strings[12], Strings[13]);
			}
			else if (itemClicked == QuickAction.IMPORTPOINTS_ID)
			{
				ReturnToMainScreen();
			}
			else if (itemClicked == QuickAction.SHOW_SCHEMATIC)
			{
				ShowSchematic ();
			}
			else if (itemClicked == QuickAction.SMART_LOCALIZATION)
			{
				// Asks for confirmation; MsgResult acts on the answer.
				Messages.MessageWarningYesNo(this, Strings[19], Strings[20], MsgResult);
			}
		} 

		private void ShowSchematic()
		{
			Intent intent = new Intent (this, typeof(XPAD.SmartPole.SmartLocalizationActivity));
			// Started for a result so that OnActivityResult refreshes the lock images on return.
			StartActivityForResult (intent, SmartLocalizationRequestCode);
		}


		private void MsgResult(Messages.DialogButton result)
		{
			// Only a Yes answer clears the points and refreshes the lock images.
			if (result == Messages.DialogButton.Yes)
			{
				MainActivity.AppActivity.SmartPoleManager.ClearPointsSmartLocalization();
				RoboticTab.UpdateLockStatusImages (TpsInstrument.CurrentLockStatus);
			}
		}

		/// <summary>
		/// Empty handler, kept only for the subscribe and unsubscribe pairing in OnResume, OnPause
		/// and OnDestroy.
		/// </summary>
		private void tps_OnTPSSearchingPrism()
		{
		}


		#region PageListenet

		public void OnPageSelected (int iPage)
		{  
			// Restarts the timer and polling around the joystick selection reset.
			StopRefresh();

			//actualizar interfaz
			UpdateUserInterface();

			StartRefresh ();

			//Configurar botones
			if (iPage==0)
				BottomBar.SetButtonVisibility(02, ViewStates.Visible);

				else
				BottomBar.SetButtonVisibility(02, ViewStates.Invisible);
			} 

		/// <summary>
		/// Empty members required by the page-change listener interface.
		/// </summary>
		public void OnPageScrolled (int p0, float p1, int p2)
		{
		}

		public void OnPageScrollStateChanged (int p0)
		{
		} 

		#endregion PageListenet

	}
}
