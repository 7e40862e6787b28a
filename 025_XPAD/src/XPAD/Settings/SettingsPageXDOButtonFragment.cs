/*
 * Shows the XDoButton entries from XDoButtonManager.Buttons in a ListView through a nested
 * adapter, and lets the user act on one entry through a popup menu. Tapping a row highlights it
 * and opens the menu; the row position is stored in popupMenu.Tag, and every later handler,
 * including the rename prompt's OK callback, reads the target from there. Discovery runs on a
 * WaitingDialogTask that starts a scan and waits until the volatile BREAK flag is cleared, either
 * by the manager's button-added event or by cancelling the dialog. The OnAddButton subscription is
 * made in the constructor or in OnCreateView and removed in OnDestroy, which also stops any
 * running scan.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Content;
using Android.Net;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V4;
using Android.Support.V4.App;
using Android.Util;
using IO.Telrivo.Poiclib;
using MIRITIA;
using MIRITIA.XDoButton;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Components.UI;
using Surveying;
using XPAD.Settings;

namespace XPAD.Settings
{	
	public	class	SettingsPageXDOButtonFragment : Android.Support.V4.App.Fragment, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
	{
		/// <summary>
		/// Keeps selection in a sparse boolean array keyed by row position; SetSelection clears it
		/// first, so at most one row is highlighted at a time.
		/// </summary>
		private	class	XDoButtonAdapter : BaseAdapter<XDoButton>
		{
			public delegate void SelectionChangedHandler(object sender, System.EventArgs e);
			public delegate void ButtonClickHandler(object sender,System.EventArgs e);
			
			Activity context;
			List<XDoButton> items;
			ImageView	ivControlXDoButton;
			Button		btControlMenu;

			Android.Util.SparseBooleanArray					selectedIDs			=null;		
		
			public XDoButtonAdapter(Activity context,Context alertContext,List<XDoButton> l) : base()
			{
				this.context	=	context;
				this.items		=	l;
				selectedIDs=new SparseBooleanArray();
			}

			public event SelectionChangedHandler SelectionChanged;
			public event ButtonClickHandler ButtonClick;
			
			/// <summary>
			/// The id is the position itself, so ids shift when an earlier entry is removed from
			/// the list.
			/// </summary>
			public override long GetItemId (int position)
			{
				return position;
			}
			
			public override XDoButton this	[int position]
			{
				get
				{
					return items[position];
				}
			}
			
			public override int Count
			{
				get
				{
					return items.Count;
				}
			}
			
			/// <summary>
			/// Reuses convertView when given. Only a freshly inflated row gets the control button
			/// text and click handler, so a recycled row keeps the handler attached at first
			/// inflation. That handler forwards the Button as sender, not the row position.
			/// </summary>
			public override View GetView (int position, View convertView, ViewGroup parent)
			{	
				View		view;
				if (convertView == null)
				{
					view		=	context.LayoutInflater.Inflate (Resource.Layout.xdobuttonitem_layout, parent, false) as LinearLayout;
				}
				else
				{
					view		=	convertView;
				}

				XDoButton	xb		=	items[position];			
				ImageView	iv		=	view.FindViewById<ImageView> (Resource.Id.settingsxdobuttonItem_Link);
				
				// Invisible rather than Gone keeps the icon's space, so rows stay aligned whether
				// or not the button is active.
				if (xb.Active)
				{
					iv.Visibility	=	ViewStates.Visible;
				}
				else
				{
					iv.Visibility	=	ViewStates.Invisible;
				}
				
				ImageView	ivIcon	=	view.FindViewById<ImageView>(Resource.Id.settingsxdobuttonItem_Icon);
				ivIcon.SetImageResource (Resource.Drawable.config_xdobutton);

				TextView tvNr			=	view.FindViewById<TextView> (Resource.Id.settingsxdobuttonItem_Nr);
				TextView	tvName		=	view.FindViewById<TextView> (Resource.Id.settingsxdobuttonItem_Name);
				TextView	tvAdr		=	view.FindViewById<TextView>	(Resource.Id.settingsxdobuttonItem_Adr);
				TextView	tvCommand	=	view.FindViewById<TextView>	(Resource.Id.settingsxdobuttonItem_Command);

				// Only name and address are shown; the number is blanked and the command line is
				// collapsed.
				tvNr.Text		=	string.Empty;
				tvName.Text		=	xb.Name;
				tvAdr.Text		=	xb.Address;
				tvCommand.Visibility = ViewStates.Gone;

				ivControlXDoButton		=	view.FindViewById<ImageView>(Resource.Id.settingsxdobuttonItem_ControlXDoButton);
				
				btControlMenu			=	view.FindViewById<Button> (Resource.Id.settingsxdobuttonItem_ControlMenu);

				if (convertView == null)
				{
					// Requires the hosting activity to be a SettingsActivity with
					// InstrumentsPageFragment set, otherwise the as-cast gives null and this line
					// throws.
					btControlMenu.Text	=	(context as SettingsActivity).InstrumentsPageFragment.uiStrings [(int)MlspLib.ID.Control];
					btControlMenu.Click+= OnBTControlItem_Click;
				}


				// The selected row gets the olive gradient; every other row gets the normal
				// gradient, which also resets recycled views.
				if (selectedIDs != null && selectedIDs.Get (position))
				{
					view.SetBackgroundResource(Resource.Drawable.gradient_oliveish);
				}
				else
				{
					view.SetBackgroundResource(Resource.Drawable.gradient_item);
				}
				
				return view;
			}

			/// <summary>
			/// For example, SetSelection(3, true) leaves only key 3 in the array. Passing false
			/// stores a false entry, which draws like no selection.
			/// </summary>
			public void SetSelection(int position,bool select)
			{
				selectedIDs.Clear ();
				selectedIDs.Put (position,select);
				NotifyDataSetChanged ();
			}

			public void ClearSelection()
			{
				selectedIDs.Clear ();
				NotifyDataSetChanged ();
			}

			private void OnBTControlItem_Click(object sender,EventArgs e)
			{
				if (ButtonClick != null)
				{
					ButtonClick (sender, e);
				}
			}
		}

		public View view;
		private	SettingsActivity					context						=		null;
		
		private	TextView							tvNoXDoButtonsAvailable		=	null;
		private	ListView							lvExtraParams				=	null;
		
		private	XDoButtonAdapter					xdobuttonArrayAdapter		=	null;
		
		/// <summary>
		/// Shared between the discovery worker and the UI thread; volatile so the worker's wait
		/// loop sees the UI thread clearing it.
		/// </summary>
		private volatile bool 						BREAK						=	false;
		
		/// <summary>
		/// Popup action ids, also used to find an item again when retitling it. POPUPCMDIDENT is
		/// added only for a connected button.
		/// </summary>
		private const short					POPUPCMDCONTROL				=	0;
		private const short					POPUPCMDRENAME				=	1;
		private const short					POPUPCMDDISCOVERY			=	2;
		private const short					POPUPCMDIDENT				=	3;
		private const short					POPUPCMDFORGET				=	4;
		
		MIRITIA.Components.UI.PopupMenu			popupMenu					=	null;

		public SettingsPageXDOButtonFragment()
		{
		}
		
		public SettingsPageXDOButtonFragment(SettingsActivity ma) : base()
		{
			context					=	ma;

			// Joins the external storage root, client id, app folder and data folder, each
			// followed by DIRSEP, so the path passed to Init ends with a separator.
			string XDoButtonPath	=	Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + MIRITIA.Core.Common.DIRSEP +
			CommandLineInvoker.CloudClientId + MIRITIA.Core.Common.DIRSEP +
			CommandLineInvoker.AppFolder + MIRITIA.Core.Common.DIRSEP +
			CommandLineInvoker.DataFolder + MIRITIA.Core.Common.DIRSEP;

			XDoButtonManager.Init (XDoButtonPath);
			// Subscribed here and removed in OnDestroy; a fragment made with the empty constructor
			// subscribes and takes its context in OnCreateView.
			XDoButtonManager.OnAddButton += OnXDobuttonAdded;
		}

		private void OnXDobuttonAdded(TelrivoButton fb)
		{
			// OnXDobuttonAddedUI changes views and the adapter, so the event is moved onto the UI
			// thread here.
			context.RunOnUiThread (OnXDobuttonAddedUI);
		}
		
		public override void OnDestroy ()
		{

			// Unsubscribing first stops button-added callbacks from reaching the fragment while
			// the scan is being stopped and the fragment torn down.
			XDoButtonManager.OnAddButton -= OnXDobuttonAdded;

			StopTelrivoScan ();

			base.OnDestroy ();
		}

		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			view				=	inflater.Inflate (Resource.Layout.settingsxdobuttonpage, container, false);
			// A null context means the empty constructor was used, so the activity and the event
			// subscription are taken here instead.
			if (context == null)
			{
				context			=	Activity as SettingsActivity;
				XDoButtonManager.OnAddButton += OnXDobuttonAdded;
			}
			
			tvNoXDoButtonsAvailable	=	view.FindViewById<TextView> (Resource.Id.settingsxdobuttonpage_AvailableLabel);
			tvNoXDoButtonsAvailable.Text=	context.Strings [(int)MlspLib.ID.NoXDoButtonsAvailable] + Common.CR +
											context.Strings [(int)MlspLib.ID.Discovery];
			
			lvExtraParams			=	view.FindViewById<ListView> (Resource.Id.settingsxdobuttonpage_XDOButtonList);
			// The adapter indexes this list by row position, and the popup handlers index
			// XDoButtonManager.Buttons with the same position, so both must refer to the same
			// entries in the same order.
			xdobuttonArrayAdapter	=	new XDoButtonAdapter (Activity,view.Context,XDoButtonManager.Buttons);
			lvExtraParams.Adapter	=	xdobuttonArrayAdapter;
			lvExtraParams.ItemClick +=OnXPadExtraParamsItemClick;

			ShowAvailableXDoButtons ();
			
			return view;
		}

		/// <summary>
		/// Highlights the tapped row, then anchors the action menu on the row's view.
		/// </summary>
		void OnXPadExtraParamsItemClick (object sender,AdapterView.ItemClickEventArgs e)
		{
			xdobuttonArrayAdapter.ClearSelection ();
			xdobuttonArrayAdapter.SetSelection (e.Position, true);

			ShowXDoButtonActionMenu (e.View, e.Position);
		}

		/// <summary>
		/// Called on create, after a forget and after a button is added; with zero entries it shows
		/// the discovery hint instead of the list.
		/// </summary>
		private void ShowAvailableXDoButtons()
		{
			if (xdobuttonArrayAdapter.Count == 0)
			{
				tvNoXDoButtonsAvailable.Visibility		=	ViewStates.Visible;
				lvExtraParams.Visibility				=	ViewStates.Gone;
			}
			else
			{
				tvNoXDoButtonsAvailable.Visibility		=	ViewStates.Gone;
				lvExtraParams.Visibility				=	ViewStates.Visible;
			}
		}

		internal void ScanForButtons()
		{
			// Without internet no task is started; the user only gets an information message.
			if (MIRITIA.Core.Utils.CheckInternet (context))
			{
				WaitingDialogTask		dsctask	=	new WaitingDialogTask (context,
				                                                          context.Strings [(int)MlspLib.ID.Discovery],
				                                                          context.Strings [(int)MlspLib.ID.SearchingXDoButtons],
				                                                          true,
				                                                          DiscoveryXDoButtonsTaskProc,
				                                                          null,
				                                                          DiscoveryXDoButtonsTaskCanceled);
				
				dsctask.Execute ("");
			}
			else
			{
				Messages.MessageInformationOK (context, 
				                               context.Strings [(int)MlspLib.ID.Internet], 
				                               context.Strings [(int)MlspLib.ID.Internet] + Common.CRCR + context.Strings [(int)MlspLib.ID.InternetNotAvaible]);
			}
		}

		/// <summary>
		/// Runs on the task's worker. BREAK is set before StartScan so that a button-added event
		/// fired during StartScan can still clear it; setting it afterwards could overwrite that
		/// and leave the loop waiting. Returns true once the flag is cleared, and false if
		/// StartScan throws.
		/// </summary>
		private bool DiscoveryXDoButtonsTaskProc(WaitingDialogTaskUpdateMessage UpdateMessage,params Java.Lang.String[] param)
		{
			try
			{
				BREAK						= true;

				XDoButtonManager.TelrivoManager.StartScan ();

				while (BREAK)
				{
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Clearing BREAK lets the worker's loop exit. The scan is then stopped only when the
		/// manager is available and has a TelrivoManager.
		/// </summary>
		private void DiscoveryXDoButtonsTaskCanceled()
		{
			BREAK							=	false;

			if (XDoButtonManager.Available)
			{
				if (XDoButtonManager.TelrivoManager != null)
				{
					XDoButtonManager.TelrivoManager.StopScan ();
				}
			}
		}
		
		/// <summary>
		/// Same stop logic as the cancel path but leaves BREAK untouched, so a running discovery
		/// task keeps waiting.
		/// </summary>
		internal void StopTelrivoScan()
		{
			if (XDoButtonManager.Available)
			{
				if (XDoButtonManager.TelrivoManager != null)
				{
					XDoButtonManager.TelrivoManager.StopScan ();
				}
			}
		}

		internal void SaveButtons()
		{

			XDoButtonManager.SaveXDoButtons ();

		}
		
		/// <summary>
		/// The menu is rebuilt on each tap. The discovery item reads Disable without an icon for an
		/// active button, and Enable with the discovery icon otherwise. An out-of-range position
		/// shows no menu, but the row stays highlighted.
		/// </summary>
		private void ShowXDoButtonActionMenu(object sender,int selpos)
		{

			popupMenu									=	new MIRITIA.Components.UI.PopupMenu (Activity,MIRITIA.Components.UI.PopupMenu.PopupAnchor.Center);

			popupMenu.AddPopupItem (new PopupItem (POPUPCMDCONTROL,     context.Strings [(int)MlspLib.ID.Control],		    Resources.GetDrawable (Resource.Drawable.popup_edit)));
			popupMenu.AddPopupItem (new PopupItem (POPUPCMDRENAME,      context.Strings [(int)MlspLib.ID.RenameRunway],      Resources.GetDrawable (Resource.Drawable.popup_edit)));
			popupMenu.AddPopupItem (new PopupItem (POPUPCMDDISCOVERY,   context.Strings [(int)MlspLib.ID.Discovery],		Resources.GetDrawable (Resource.Drawable.popup_discovery)));
			popupMenu.AddPopupItem (new PopupItem (POPUPCMDFORGET,		context.Strings [(int)MlspLib.ID.Forget],			Resources.GetDrawable (Resource.Drawable.popup_remove)));
			popupMenu.SetOnActionItemClickListener (this);
			popupMenu.SetOnDismissListener (this);

			// RenameXDoButton reads this only when the name prompt is confirmed, so it must still
			// hold this position at that time.
			popupMenu.Tag = selpos;
			
			if (selpos >= 0)
			{
				if (selpos < XDoButtonManager.Buttons.Count)
				{
					XDoButton		xb					=	XDoButtonManager.Buttons [selpos];
					
					if (xb.Active == true)
					{
						popupMenu.SetActionItemText (POPUPCMDDISCOVERY,		context.Strings [(int)MlspLib.ID.Disable]);
						popupMenu.SetActionItemIcon(POPUPCMDDISCOVERY,		null);
					}
					else
					{
						popupMenu.SetActionItemIcon (POPUPCMDDISCOVERY,		Resources.GetDrawable(Resource.Drawable.popup_discovery));
						popupMenu.SetActionItemText (POPUPCMDDISCOVERY,		context.Strings [(int)MlspLib.ID.Enable]);
					}
					
					
					// Ident is offered only when a device object exists and reports
					// StateConnected.
					if (xb.Button != null)
					{
						if (xb.Button.ConnectionState == TelrivoButton.StateConnected)
						{
							popupMenu.AddPopupItem(new PopupItem(POPUPCMDIDENT, context.Strings[(int)MlspLib.ID.Ident]));
						}
					}
					
					popupMenu.Show ((View)sender);
				}
			}
		}
		
		/// <summary>
		/// Dispatches on actionId; the pos argument is not used and the target row comes from
		/// popupMenu.Tag.
		/// </summary>
		public void OnPopUpMenuItemClick(PopupWindows source,int pos, int actionId) 
		{
			int		selpos		=	(int)popupMenu.Tag;

			if (actionId == POPUPCMDDISCOVERY)
			{
				XDoButton xb		=	XDoButtonManager.Buttons[selpos];
				
				// When Button is null only the flag flips; otherwise the device is connected or
				// disconnected to match the new state.
				xb.Active			=	!xb.Active;
				
				if (xb.Button != null)
				{
					if (xb.Active == true)
					{
						XDoButtonManager.ConnectButton (xb.Button);
					}
					else
					{
						XDoButtonManager.DisconnectButton (xb.Button);
					}
				}
				
				// ClearSelection also notifies the adapter, which redraws the link icon for the
				// new Active value.
				xdobuttonArrayAdapter.ClearSelection ();
			}
			else if (actionId == POPUPCMDFORGET)
			{
				XDoButton xb		=	XDoButtonManager.Buttons[selpos];
				
				if (xb.Button != null)
				{
					XDoButtonManager.ForgetButton (xb.Button);
				}
				
				// ShowAvailableXDoButtons runs before the notify in ClearSelection, so the list is
				// hidden first if this removed the last entry.
				bool r			=	XDoButtonManager.Buttons.Remove (xb);
				
				ShowAvailableXDoButtons ();

				xdobuttonArrayAdapter.ClearSelection ();
			}
			else if (actionId == POPUPCMDCONTROL)
			{
				OnShowXDoButtonControl(selpos);
			}
			else if (actionId == POPUPCMDRENAME)
			{
				RenameXDoButtonDialog (Messages.DialogButton.Ok);
			}
			else if (actionId == POPUPCMDIDENT)
			{
				XDoButton xb		=	XDoButtonManager.Buttons[selpos];
				
				xdobuttonArrayAdapter.ClearSelection ();

				if (xb.Button != null)
				{
					// Calls SetLED on the device; a button without a device object is skipped.
					xb.Button.SetLED (5000,2000,255,0);
				}
			}
		}

		public void OnPopupDismiss ()
		{
			xdobuttonArrayAdapter.ClearSelection ();
		}

		
		/// <summary>
		/// The button parameter is not read; this signature lets the method be passed as the retry
		/// callback in OnRenameXDoButtonDialogOKproc.
		/// </summary>
		private void	RenameXDoButtonDialog(Messages.DialogButton button)
		{
			Messages.MessagePrompt_Text (context, context.Strings [(int)MlspLib.ID.Name], context.Strings [(int)MlspLib.ID.Name],OnRenameXDoButtonDialogOKproc);
		}
		
		
		/// <summary>
		/// Only OK is handled. An invalid name gives a warning with no retry. A name that already
		/// exists gives a warning whose callback reopens the prompt. Anything else renames the
		/// entry.
		/// </summary>
		private void	OnRenameXDoButtonDialogOKproc(Messages.DialogButton button,string resultstring)
		{
			if (button == Messages.DialogButton.Ok)
			{
				if (Common.ValidName (resultstring))
				{
					if (XDoButtonManager.ButtonExists (resultstring))
					{
						Messages.MessageWarningOK (context, 
						                           context.Strings [(int)MlspLib.ID.NameExists], 
						                           context.Strings [(int)MlspLib.ID.ChooseAnotherName] + Common.CRCR + context.Strings [(int)MlspLib.ID.RenameAgain], 
						                           RenameXDoButtonDialog,
						                           true
						                          );
					}
					else
					{
						RenameXDoButton (resultstring);
					}
				}
				else
				{
					Messages.MessageWarningOK (context, 
					                           context.Strings [(int)MlspLib.ID.InvalidName], 
					                           context.Strings [(int)MlspLib.ID.ChooseAnotherName]
					                          );
				}
			}
		}
		
		private	void	RenameXDoButton(string newname)
		{
			// The target is the position stored when the menu opened, not the current selection,
			// which the dismiss handler may already have cleared.
			int			selpos		=	(int)popupMenu.Tag;

			XDoButton xb		=	XDoButtonManager.Buttons[selpos];
			xb.Name				=	newname;
			
			// The notify inside ClearSelection makes the row show the new name.
			xdobuttonArrayAdapter.ClearSelection ();
		}

		private void	OnShowXDoButtonControl(int selpos)
		{

			XDoButton		xb				=	XDoButtonManager.Buttons[selpos];

			if (xb != null)
			{
				xdobuttonArrayAdapter.ClearSelection ();

				// Passes only the index, so XDoSettings must resolve the same position in
				// XDoButtonManager.Buttons.
				Intent					xbctrlIntent			=	new Intent (context,typeof (XDoSettings));
				xbctrlIntent.PutExtra (XDoSettings.PARAM_BUTTON_INDEX,			selpos);
				context.StartActivity (xbctrlIntent);
			}
		}

		private void	OnXDobuttonAddedUI()
		{
			// Clearing the flag ends the discovery worker's wait loop, so the first added button
			// finishes discovery.
			BREAK							=	false;

			// The constructor subscribes before OnCreateView builds the adapter, so an early event
			// finds no adapter or views to update.
			if (xdobuttonArrayAdapter != null)
			{
				ShowAvailableXDoButtons ();
				xdobuttonArrayAdapter.NotifyDataSetChanged ();
			}
		}
	}
}
