/*
 * Shows an electronic level bubble for the total station held by the main activity and lets the
 * user change laser plummet intensity and compensator mode on some instrument models. OnCreate
 * builds the views and the refresh timer, and turns the laser plummet on. OnResume starts
 * instrument polling and the timer. Each timer tick copies the instrument's current bubble X and Y
 * onto the bubble view and the two read-only text fields. OnPause stops the timer and polling and
 * turns the plummet off. Spinner selections are sent straight to the instrument.
 */
using System;
using System.Collections;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using MIRITIA.Components.UI;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;

using XPAD.Instruments;
using MIRITIA.Core;
using Surveying;



namespace XPAD.TPS
{
	/// <summary>
	/// Android activity screen; its only exits are the Cancel button or the system closing it.
	/// </summary>
	[Activity(Label = "TPSEBubble")]
	public class TPSEBubble : BaseActivity, ToolBar.IOnBarListener
	{
		private TextView			m_horzTitle;
		private TextView			m_vertTitle;
		private PanelComboInput		m_comboIntensity;
		private PanelComboInput		m_comboCompensator;
		/// <summary>
		/// Custom view that draws the bubble; it is moved on each refresh tick and reset when no
		/// reading is present.
		/// </summary>
		private TPSBubble			m_bubble;
		/// <summary>
		/// Read-only field that shows a bubble angle as text; it is disabled in OnCreate, so only
		/// the timer writes to it.
		/// </summary>
		private PanelTextInput		m_bubbleX;
		private PanelTextInput		m_bubbleY;

		/// <summary>
		/// Shared instrument taken from the main activity in OnCreate; every lifecycle method and
		/// handler reads it.
		/// </summary>
		TPSInstrument				TpsInstrument		= null;

		System.Timers.Timer			m_timerRefresh;			// Timer for refresh data

		/// <summary>
		/// Spinner items for plummet intensity, where an item's index is also the level sent to the
		/// instrument (0 for OFF, up to 3).
		/// </summary>
		private ArrayList			m_intensVal		= null;
		private ArrayList			m_compenVal		= null;

		/// <summary>
		/// Localised strings for the TPS_BF group; indices 0 to 3 and 21 are read here.
		/// </summary>
		private	string[]			CellLabels;

		internal CommandLineInvoker	Document;

		#region Activity Overrides

		public TPSEBubble() : base(AppBarOptions.None)
		{
			Document = MainActivity.AppActivity.Document;
		}

		/// <summary>
		/// On create override
		/// </summary>
		/// <param name="bundle">Bundle</param>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.TPS_BF_EBubble_Layout);

			// Must run before the title and the compensator items are set, because both index into
			// these strings.
			CellLabels		= MIRITIA.LanguageManager.LoadStrings("TPS_BF");

			AppBar.Title	= CellLabels[21];

			// The button positions given here are the ones OnBarItemClicked switches on.
			BottomBar.AddButton(BottomBarButton.Cancel, 0);
			BottomBar.AddButton(BottomBarButton.OK, 1);
			BottomBar.AddButton(BottomBarButton.Edit, 2);
			BottomBar.RegisterBarListener(this);

			m_horzTitle		= FindViewById<TextView>(Resource.Id.lblHorz);
			m_vertTitle		= FindViewById<TextView>(Resource.Id.lblVert);
			m_bubble		= FindViewById<TPSBubble>(Resource.Id.imgBubble);

			m_horzTitle.Visibility	= ViewStates.Visible;
			m_vertTitle.Visibility	= ViewStates.Visible;

			m_bubbleX		= FindViewById<PanelTextInput>(Resource.Id.inputHorz);
			m_bubbleY		= FindViewById<PanelTextInput>(Resource.Id.inputVert);

			m_bubbleX.Caption		= MIRITIALang.MsgX01_Caption;
			m_bubbleY.Caption		= MIRITIALang.MsgY01_Caption;
			
			m_bubbleX.Enabled		= false;
			m_bubbleY.Enabled		= false;

			m_bubbleY.EditComponent.Gravity = Android.Views.GravityFlags.Center;
			m_bubbleX.EditComponent.Gravity = Android.Views.GravityFlags.Center;
						

			//------------------------------------------------------------------
			// Retrieve Laser Plummet Data
			//------------------------------------------------------------------
			TpsInstrument = MainActivity.AppActivity.TpsInstrument;

			if (TpsInstrument != null)
			{
				// Enable laser plummet
				TpsInstrument.SetLaserPlummet(true);
			}

			InitComboSpinners();

			// The timer is created here but is only started in OnResume, so no tick runs before
			// polling begins.
			m_timerRefresh = new System.Timers.Timer();

			// Create an event handler
			if(TpsInstrument.TPSProfile.TPSSettings.UpdateFrequency == 0)
				m_timerRefresh.Interval = 500;
			else
				m_timerRefresh.Interval = TpsInstrument.TPSProfile.TPSSettings.UpdateFrequency;

			// Elapsed is raised on a thread-pool thread rather than the UI thread, which is why
			// the handler marshals its work with RunOnUiThread.
			m_timerRefresh.Elapsed     += TimerRefresh_Elapsed;
		}

		/// <summary>
		/// On destroy override
		/// </summary>
		protected override void OnDestroy()
		{
			// Disable laser plummet
			if (TpsInstrument != null)
				TpsInstrument.SetLaserPlummet(false);

			base.OnDestroy();
		}

		/// <summary>
		/// On resume override
		/// </summary>
		protected override void OnResume()
		{
			// Setting PollingEBubble marks the polling as started by this screen, and OnPause
			// checks that flag before switching the plummet off.
			base.OnResume();

			TpsInstrument.PollingEBubble		= true;
			TpsInstrument.SetLaserPlummet(true);

			TpsInstrument.StartPolling();

			// Start timer
			m_timerRefresh.Start();
		}

		/// <summary>
		/// On pause override
		/// </summary>
		protected override void OnPause()
		{
			// Stop timer
			m_timerRefresh.Stop();

			// The timer is stopped first so that no tick reads the bubble after polling has ended.
			TpsInstrument.StopPolling();

			// Disable laser plummet
			if (TpsInstrument.PollingEBubble)
			{
				TpsInstrument.SetLaserPlummet(false);
				TpsInstrument.PollingEBubble		= false;
			}

			base.OnPause();
		}


		#endregion Activity Overrides

		#region IOnBarListener interface

		/// <summary>
		/// Only presses on the bottom bar are handled; position 0 is the Cancel button added in
		/// OnCreate.
		/// </summary>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (sender == BottomBar)
			{
				// Handle tool bar item click
				switch (position)
				{
					case 0:	// cancel button
						SetResult(Result.Canceled);
						Finish();
						break;
				}
			}
		}

		#endregion IOnBarListener interface

		#region Private Methods

		/// <summary>
		/// Initializer for combo spinners
		/// </summary>
		private void InitComboSpinners()
		{
			#region Create Intensity Values

			m_intensVal = new ArrayList();

			m_intensVal.Add("OFF");

			m_intensVal.Add("1");
			m_intensVal.Add("2");
			m_intensVal.Add("3");

			#endregion Create Intensity Values

			#region Create Compensator Values

			m_compenVal = new ArrayList();

			m_compenVal.Add(CellLabels[0]);
			m_compenVal.Add(CellLabels[1]);

			#endregion Create Compensator Values

			m_comboIntensity				= FindViewById<PanelComboInput>(Resource.Id.laserPlummetIntensity);
			m_comboCompensator				= FindViewById<PanelComboInput>(Resource.Id.compensator);

			// The intensity and compensator spinners are shown only for the listed instrument IDs;
			// for any other ID both controls are hidden and no handlers are attached.
			if (TpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90	||
				TpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZIPP20	||
				TpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80	||
				TpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM40	||
				TpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM80_BTLR	||
				TpsInstrument.TPSProfile.IDInstrument == InstrumentsProfiles.ID_TPS_ZALNOLIX_ZOOM90_BTLR)
			{

				m_comboIntensity.Caption		= CellLabels[2];
				m_comboCompensator.Caption		= CellLabels[3];

				// Set controls to current values (+ plummet intensity and compensator)
				int defCompenSelection			= 1;

				// A stored compensator value of 0 selects item 0; any other value, such as 2,
				// selects item 1.
				if (TpsInstrument.TPSProfile.TPSSettings.Compensator == 0)
					defCompenSelection = 0;
				else
					defCompenSelection = 1;

				int defIntensSelection			= 3;

				// Any stored intensity from 0 to 3 selects that item directly; a value outside
				// that range, for example 5 or -1, falls back to item 3.
				if (TpsInstrument.TPSProfile.TPSSettings.LaserPlummetIntensity >= 0 &&
					TpsInstrument.TPSProfile.TPSSettings.LaserPlummetIntensity < m_intensVal.Count)
					defIntensSelection			= TpsInstrument.TPSProfile.TPSSettings.LaserPlummetIntensity;

				m_comboIntensity.ComboComponent.SetSpinner(m_comboIntensity.Caption, m_intensVal, defIntensSelection);

				// The handler is attached after SetSpinner, so it responds to selections made
				// after the initial default is set.
				m_comboIntensity.ComboComponent.ItemSelected += new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(CompoInten_ItemSelected);

				m_comboCompensator.ComboComponent.SetSpinner(m_comboCompensator.Caption, m_compenVal, defCompenSelection);

				m_comboCompensator.ComboComponent.ItemSelected += new EventHandler<Android.Widget.AdapterView.ItemSelectedEventArgs>(CompoCompen_ItemSelected);
			}
			else
			{
				// Objects set as not visible by default
				m_comboIntensity.Visibility		= ViewStates.Gone;
				m_comboCompensator.Visibility	= ViewStates.Gone;
			}

		}

		/// <summary>
		/// Event handler for Spinner combo for plummet intensity
		/// </summary>
		void CompoInten_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
		{
			// Positions 0, 1 and 2 send that same level, and any other position sends 3; for
			// example, position 2 sends SetLaserPlummetIntensity(2).
			if (m_comboIntensity.ComboComponent.SelectedItemPosition == 0)
			{
				// Disable
				TpsInstrument.SetLaserPlummetIntensity(0);
			}
			else if (m_comboIntensity.ComboComponent.SelectedItemPosition == 1)
			{
				// 1
				TpsInstrument.SetLaserPlummetIntensity(1);
			}
			else if (m_comboIntensity.ComboComponent.SelectedItemPosition == 2) 
			{
				// 2
				TpsInstrument.SetLaserPlummetIntensity(2);
			}
			else
			{
				// 3
				TpsInstrument.SetLaserPlummetIntensity(3);
			}
		}

		/// <summary>
		/// Event handler for Spinner combo for compensator
		/// </summary>
		void CompoCompen_ItemSelected(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
		{
			// A position other than 0 or 1 sends nothing to the instrument.
			if (m_comboCompensator.ComboComponent.SelectedItemPosition == 0)
			{
				// Single compensator
				TpsInstrument.SetCompensator(0);
			}
			else if (m_comboCompensator.ComboComponent.SelectedItemPosition == 1)
			{
				// Dual compensator
				TpsInstrument.SetCompensator(1);
			}
		}


		/// <summary>
		/// Event handler for Elapsed event of TimerRefresh
		/// </summary>
		void TimerRefresh_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// View updates must run on the UI thread; the whole tick body is queued there.
			RunOnUiThread(() =>
				{
					// Update Bubble values (only done when values are present)
					if (TpsInstrument.CurrentBubbleX.IsValue && TpsInstrument.CurrentBubbleY.IsValue)
					{
						// The bubble view is moved only when both axes hold a value; if either is
						// missing, the bubble is reset instead.
						m_bubble.UpdateBubblePosition( TpsInstrument.CurrentBubbleX.Value, TpsInstrument.CurrentBubbleY.Value);

						// When the unit code is 3, the angles are formatted with
						// AngleDirection.NONE, and any other unit uses DEG_LZ; both cases use the
						// document's current angle unit.
						if ((int)Document.LineStore.DistanceUnits2.Unit == 3)
						{
							// Selected value on panel is 'Radians'
							m_bubbleX.EditComponent.Text = MIRITIA.Core.Maths.AngleToString(TpsInstrument.CurrentBubbleY.Value, Document.LineStore.DistanceUnits2.AngleUnit, AngleDirection.NONE, 0, true, true);
							m_bubbleY.EditComponent.Text = MIRITIA.Core.Maths.AngleToString(TpsInstrument.CurrentBubbleX.Value, Document.LineStore.DistanceUnits2.AngleUnit, AngleDirection.NONE, 0, true, true);

						}
						else
						{
							m_bubbleX.EditComponent.Text = MIRITIA.Core.Maths.AngleToString(TpsInstrument.CurrentBubbleY.Value, Document.LineStore.DistanceUnits2.AngleUnit, AngleDirection.DEG_LZ, 0, true, true);
							m_bubbleY.EditComponent.Text = MIRITIA.Core.Maths.AngleToString(TpsInstrument.CurrentBubbleX.Value, Document.LineStore.DistanceUnits2.AngleUnit, AngleDirection.DEG_LZ, 0, true, true);						

						}
					}
					else
					{
						// Clears the drawn bubble when a reading is missing, so a stale position
						// is not left on screen.
						m_bubble.ResetBubblePosition();
					}
				});
		}
		#endregion Private Methods
	}
}
