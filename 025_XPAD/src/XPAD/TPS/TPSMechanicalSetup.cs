/*
 * Builds a grid of setup buttons for the shared total-station instrument and reacts to taps on
 * them. OnCreate loads the labels, takes the instrument from the main activity and then calls
 * InitializeComponents. That method reads the current EDM mode, nav light and remote control state
 * into a ButtonGridList, which the GridAdapter displays. OnGridItemClick works out the action from
 * the tapped grid position. It either changes a setting on the instrument and closes the activity,
 * or opens the e-bubble or atmospheric-coefficient screen.
 */
using System.Collections.Generic;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.TPS;
using Surveying;

using Android.OS;
using Android.Views;
using Android.Widget;


using Android.App;
using Android.Content;

/// <summary>
/// This activity contains the mechanical setup of the TPS.
/// It sets the EDM mode, the nav light and the remote control, and opens the e-bubble and the atmospheric coefficients.
/// </summary>

namespace XPAD.TPS
{
	/// <summary>
	/// Activity whose screen is driven by grid positions, so the order in which
	/// InitializeComponents adds items must match the position checks in OnGridItemClick.
	/// </summary>
	[Activity (Label = "TPSMechanicalSetup")]			
	public class TPSMechanicalSetup : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
	{
		#region PRIVATE FIELDS
		
		/// <summary>
		/// Grid view found in the layout; its adapter is replaced once in InitializeComponents and
		/// cast back to GridAdapter in the click handler.
		/// </summary>
		private GridButtonView mGridView;
		/// <summary>
		/// The instrument object held by MainActivity; every setting read or written here goes to
		/// that shared object.
		/// </summary>
		private TPSInstrument TpsInstrument;
		/// <summary>
		/// Backing list handed to the adapter; the click handler edits its items in place and then
		/// notifies the adapter.
		/// </summary>
		private ButtonGridList mListButton;
		/// <summary>
		/// Localized labels indexed by looked-up positions; they must be loaded before
		/// InitializeComponents reads them.
		/// </summary>
		private string[] CellLabels;
		#endregion
		
		#region PUBLIC CONSTRUCTOR
		
		/// <summary>
		/// Initializes a new instance of the <see cref="XPAD.TPS.TPSMechanicalSetup"/> class.
		/// </summary>
		public TPSMechanicalSetup() : base((AppBarOptions)ResourceIds.GetInt(229759)) {}
		#endregion
		
		#region PROTECTED OVERRIDE METHODS
		
		/// <summary>
		/// Handles the create event of the activity
		/// </summary>
		/// <param name="bundle">Bundle</param>
		protected override void OnCreate(Bundle bundle)
		{
			// Base creation runs first so that the inherited AppBar and BottomBar are usable later
			// in InitializeComponents.
			base.OnCreate(bundle);
				
			// The layout must be set before FindViewById in InitializeComponents, or the grid
			// lookup finds nothing.
			SetContentView(ResourceIds.GetInt(229303));
		
			// Must come before InitializeComponents, which reads TPSProfile settings and support
			// flags from this instrument.
			this.TpsInstrument = MainActivity.AppActivity.TpsInstrument;
			this.CellLabels = LanguageManager.LoadStrings(ResourceIds.GetInt(229307));
			
			this.InitializeComponents();
		}
		#endregion
		
		#region LISTENER IMPLEMENTATION
		
		/// <summary>
		/// Handles a bar item clicked.
		/// </summary>
		/// <param name='sender'>Sender.</param>
		/// <param name='position'>Position.</param>
		public void OnBarItemClicked (MIRITIA.Components.UI.ToolBar sender, int position)
		{
			// Only clicks from the inherited bottom bar are handled; events from any other toolbar
			// fall through silently.
			if (sender == base.BottomBar)
			{
				if (position == ResourceIds.GetInt(229311))
				{
					// This is the only path that sets a result before closing; the grid actions
					// call Finish without one.
					this.SetResult((Result)ResourceIds.GetInt(229315));
					this.Finish ();
				}
			}
		}
		#endregion
		
		#region PRIVATE METHODS

		/// <summary>
		/// Initializes the components.
		/// </summary>
		private void InitializeComponents()
		{
		
			//Set the strings in the appbar
			base.AppBar.Title = this.CellLabels[ResourceIds.GetInt(229319)];
			
			//Add all the buttons in the bottombar
			base.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(229323), ResourceIds.GetInt(229327));
			// Bottom bar buttons are added in this order, and OnBarItemClicked compares against a
			// position in the same sequence.
			base.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(229331), ResourceIds.GetInt(229335));
			base.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(229339), ResourceIds.GetInt(229343));
			
			//Register for event
			base.BottomBar.RegisterBarListener (this);
			
			//Gridview
			this.mGridView = FindViewById<GridButtonView>(ResourceIds.GetInt(229347));
			// Spacing, padding, stretch mode and column count all come from looked-up values, so
			// the grid layout is fixed here, not in the XML.
			this.mGridView.SetVerticalSpacing (ResourceIds.GetInt(229351));
			this.mGridView.SetHorizontalSpacing (ResourceIds.GetInt(229355));
			this.mGridView.SetPadding (ResourceIds.GetInt(229359), ResourceIds.GetInt(229363), ResourceIds.GetInt(229367), ResourceIds.GetInt(229371));
			this.mGridView.StretchMode = (StretchMode)ResourceIds.GetInt(229375);
			this.mGridView.SetNumColumns (ResourceIds.GetInt(229379));
			// The handler is attached before the adapter is assigned; clicks are only delivered
			// once items exist.
			this.mGridView.ItemClick += OnGridItemClick;
			
			//List of button
			this.mListButton = new ButtonGridList();
			
			// The three EDM items each set Checked by comparing the profile's current EDMMode, as
			// an int, with a looked-up value. So the current mode decides which of them shows as
			// checked.
			ButtonGridItem item = new ButtonGridItem { ButtonType = (ButtonGridType)ResourceIds.GetInt(229383), Text = this.CellLabels[ResourceIds.GetInt(229387)], Image = ResourceIds.GetInt(229391), Checked = ((int)this.TpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(229395)) };
			// Enabled is derived from Checked, not set on its own, so an EDM item's enabled state
			// always follows whether it is the current mode.
			item.Enabled = (item.Checked ? 1 : 0) == ResourceIds.GetInt(229399);
			item.ResourceColor = ResourceIds.GetInt(229403);
			this.mListButton.Add (item);
			
			item = new ButtonGridItem { ButtonType = (ButtonGridType)ResourceIds.GetInt(229407), Text = this.CellLabels[ResourceIds.GetInt(229411)], Enabled = ResourceIds.GetInt(229415) != 0, Image = ResourceIds.GetInt(229419), Checked = ((int)this.TpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(229423)) };
			item.Enabled = (item.Checked ? 1 : 0) == ResourceIds.GetInt(229427);
			item.ResourceColor = ResourceIds.GetInt(229431);
			this.mListButton.Add (item);
			
			item = new ButtonGridItem { ButtonType = (ButtonGridType)ResourceIds.GetInt(229435), Text = this.CellLabels[ResourceIds.GetInt(229439)], Image = ResourceIds.GetInt(229443), Checked = ((int)this.TpsInstrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(229447)) };
			item.Enabled = (item.Checked ? 1 : 0) == ResourceIds.GetInt(229451);
			item.ResourceColor = ResourceIds.GetInt(229455);
			this.mListButton.Add (item);
			
			this.mListButton.Add (new ButtonGridItem { ButtonType = (ButtonGridType)ResourceIds.GetInt(229459), Text = this.CellLabels[ResourceIds.GetInt(229463)], Image = ResourceIds.GetInt(229467), Enabled = ResourceIds.GetInt(229471) != 0});
				
			// Both branches add exactly one item, so the items after it keep the same grid
			// positions whether or not the nav light is supported.
			if (this.TpsInstrument.SupportNavLight)
			{
				this.mListButton.Add (new ButtonGridItem { ButtonType = (ButtonGridType)ResourceIds.GetInt(229475), Text = this.CellLabels[ResourceIds.GetInt(229479)], Image = ResourceIds.GetInt(229483), Checked = this.TpsInstrument.TPSProfile.TPSSettings.NavLight, ResourceColor = ResourceIds.GetInt(229487)});
			}
		
			else
			{
				// Placeholder with no text or image, kept only to hold the slot.
				this.mListButton.Add (new ButtonGridItem { ButtonType = (ButtonGridType)ResourceIds.GetInt(229491), Enabled = ResourceIds.GetInt(229495) != 0});
			}
			// Two filler items with no label, which keep the later items at the positions the
			// click handler expects.
			this.mListButton.Add (new ButtonGridItem { ButtonType = (ButtonGridType)ResourceIds.GetInt(229499), Enabled = ResourceIds.GetInt(229503) != 0});
			this.mListButton.Add (new ButtonGridItem { ButtonType = (ButtonGridType)ResourceIds.GetInt(229507), Enabled = ResourceIds.GetInt(229511) != 0});
			
			// As with the nav light, each branch adds one item so that the remote control button
			// keeps its position.
			if (this.TpsInstrument.SupportEBubble)
			{
				this.mListButton.Add (new ButtonGridItem { ButtonType = (ButtonGridType)ResourceIds.GetInt(229515), Text = this.CellLabels[ResourceIds.GetInt(229519)], Image = ResourceIds.GetInt(229523)});
			}
			else
			{
				this.mListButton.Add (new ButtonGridItem { ButtonType = (ButtonGridType)ResourceIds.GetInt(229527), Enabled = ResourceIds.GetInt(229531) != 0});
			}

			this.mListButton.Add (new ButtonGridItem { ButtonType = (ButtonGridType)ResourceIds.GetInt(229535), Text = this.CellLabels[ResourceIds.GetInt(229539)], Image = ResourceIds.GetInt(229543), Checked = this.TpsInstrument.TPSProfile.TPSSettings.RemoteControl, ResourceColor = ResourceIds.GetInt(229547)});
						
			// The adapter keeps a reference to mListButton, which is why in-place edits in
			// OnGridItemClick appear after NotifyDataSetChanged.
			var adapter = new GridAdapter(this, mGridView, mListButton, ResourceIds.GetInt(229551)); 
			adapter.BackgroundItemSelection = ResourceIds.GetInt(229555);
			adapter.BackgroundItem = ResourceIds.GetInt(229559);
			adapter.BackgroundItemChecked = ResourceIds.GetInt(229563);
			this.mGridView.Adapter = adapter;

		}
			
		/// <summary>
		/// Handles the item click event of the gridview.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="e">E.</param>
		private void OnGridItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			//Change the EDM mode
			if (e.Position == 0)
			{
				// Each EDM branch rewrites Checked and Enabled on items at looked-up indices. It
				// then refreshes the grid before sending the new mode to the instrument.
				this.mListButton[ResourceIds.GetInt(229567)].Checked = ResourceIds.GetInt(229571) != 0;
				this.mListButton[ResourceIds.GetInt(229575)].Enabled = ResourceIds.GetInt(229579) != 0;
				this.mListButton[ResourceIds.GetInt(229583)].Checked = ResourceIds.GetInt(229587) != 0;
				this.mListButton[ResourceIds.GetInt(229591)].Enabled = ResourceIds.GetInt(229595) != 0;
				this.mListButton[ResourceIds.GetInt(229599)].Checked = ResourceIds.GetInt(229603) != 0;
				this.mListButton[ResourceIds.GetInt(229607)].Enabled = ResourceIds.GetInt(229611) != 0;
				((GridAdapter)this.mGridView.Adapter).NotifyDataSetChanged ();

				// The mode goes to the instrument through SetEDMMode, and Finish then closes the
				// screen straight away.
				this.TpsInstrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(229615));
				this.Finish();
			}
				
			//Change the EDM mode
			else if (e.Position == ResourceIds.GetInt(229619))
			{
				this.mListButton[ResourceIds.GetInt(229623)].Checked = ResourceIds.GetInt(229627) != 0;
				this.mListButton[ResourceIds.GetInt(229631)].Enabled = ResourceIds.GetInt(229635) != 0;
				this.mListButton[ResourceIds.GetInt(229639)].Checked = ResourceIds.GetInt(229643) != 0;
				this.mListButton[ResourceIds.GetInt(229647)].Enabled = ResourceIds.GetInt(229651) != 0;
				this.mListButton[ResourceIds.GetInt(229655)].Checked = ResourceIds.GetInt(229659) != 0;
				this.mListButton[ResourceIds.GetInt(229663)].Enabled = ResourceIds.GetInt(229667) != 0;
				((GridAdapter)this.mGridView.Adapter).NotifyDataSetChanged ();

				this.TpsInstrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(229671));
				this.Finish();
			}
			
			//Change the EDM mode
			else if (e.Position == ResourceIds.GetInt(229675))
			{
				this.mListButton[ResourceIds.GetInt(229679)].Checked = ResourceIds.GetInt(229683) != 0;
				this.mListButton[ResourceIds.GetInt(229687)].Enabled = ResourceIds.GetInt(229691) != 0;
				this.mListButton[ResourceIds.GetInt(229695)].Checked = ResourceIds.GetInt(229699) != 0;
				this.mListButton[ResourceIds.GetInt(229703)].Enabled = ResourceIds.GetInt(229707) != 0;
				this.mListButton[ResourceIds.GetInt(229711)].Checked = ResourceIds.GetInt(229715) != 0;
				this.mListButton[ResourceIds.GetInt(229719)].Enabled = ResourceIds.GetInt(229723) != 0;
				((GridAdapter)this.mGridView.Adapter).NotifyDataSetChanged ();

				this.TpsInstrument.SetEDMMode((TPSEDMMode)ResourceIds.GetInt(229727));
				this.Finish();
			}
			
			//Setup the atmospheric coefficients
			else if (e.Position == ResourceIds.GetInt(229731))
			{
				// Opens the coefficient screen without closing this one, so returning from it
				// lands back on this grid.
				this.LaunchAtmoCoeffActivity();
			}

			//Setup the nav light
			else if (e.Position == ResourceIds.GetInt(229735))
			{
				// The value sent depends only on the stored NavLight flag: it is mapped to 0 or 1
				// and compared with a looked-up value.
				this.TpsInstrument.SetNavLight ((this.TpsInstrument.TPSProfile.TPSSettings.NavLight ? 1 : 0) == ResourceIds.GetInt(229739));
				this.Finish();
			}
			
			//unused
			else if (e.Position == ResourceIds.GetInt(229743))
			{}
			
			//Open the e-bubble
			else if (e.Position == ResourceIds.GetInt(229747))
			{
				// Checked again because the placeholder in this slot can still receive a click
				// when the e-bubble is unsupported.
				if  (this.TpsInstrument.SupportEBubble)
				{
					Intent intent = new Intent(this, typeof(TPSEBubble));
					StartActivity(intent);
				}
			}

			//Setup the remote control
			else if (e.Position == ResourceIds.GetInt(229751))
			{
				// Unlike the nav light and EDM mode, the remote control flag is written straight
				// into the profile settings, with no instrument method call.
				this.TpsInstrument.TPSProfile.TPSSettings.RemoteControl = (this.TpsInstrument.TPSProfile.TPSSettings.RemoteControl ? 1 : 0) == ResourceIds.GetInt(229755);
				this.Finish();
			}
		}
			
		/// <summary>
		/// Launches the TPS atmospheric coefficients activity.
		/// </summary>
		private void LaunchAtmoCoeffActivity()
		{
			// Explicit intent aimed at the coefficient activity inside this app.
			Intent intent = new Intent(this, typeof(TpsAtmoCoeffActivity));
			this.StartActivity(intent);
		}

		
		#endregion
	}
}
