/*
 * Shows the stored list of Bluetooth device profiles and lets the user add devices through a scan
 * screen, edit a device's name and PIN, or delete one after a confirmation. The list is loaded
 * into _BTList, and the adapter keeps that same ArrayList, so adding or removing entries and then
 * refreshing the adapter updates the screen. Tapping a row highlights it and opens a popup menu.
 * The row position is kept in actionMenu.Tag until the popup handlers and the delete confirmation
 * read it. Every change sets _BTManagerDataChanged, the list is saved only when Close is pressed,
 * and the flag is returned to the caller in the result intent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;

using MIRITIA.Components.UI;

namespace XPAD.Settings
{
	[Activity (Label = "BTManager")]			
	public class BTManagerActivity: BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
	{
		/// <summary>
		/// Key of the boolean extra in the result intent that tells the caller whether the device
		/// list changed.
		/// </summary>
		public const string PARAM_BTMANAGER_CHANGED = "_changed";
		/// <summary>
		/// Read from the launching intent, defaulting to true when absent, and forwarded unchanged
		/// to the scan activity.
		/// </summary>
		public const string PARAM_USE_BTLRSLOT = "_useBTLRSlot";
	
		public BTManagerActivity ()
			: base(AppBarOptions.None)
		{
		}
		

		private Android.Widget.ListView _BTListView;
		private DeviceListAdapter _BTAdapter;
		private ArrayList _BTList;
		/// <summary>
		/// Set by any edit, addition or deletion; cleared after saving on Close, or when the
		/// activity finishes with an empty list.
		/// </summary>
		private bool _BTManagerDataChanged = false;
		private bool _UseBtLrSlot = false;
		/// <summary>
		/// Its Tag holds the position of the last tapped row between the tap and the popup or
		/// dialog handlers.
		/// </summary>
		internal MIRITIA.Components.UI.PopupMenu actionMenu;
		/// <summary>
		/// Localized texts indexed by Resource.String ids.
		/// </summary>
		internal string[] strings;
		
	    protected override void OnCreate (Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.btmanager_layout);

			strings = MIRITIA.LanguageManager.LoadStrings("BTManagerActivity");
			
			Intent i = this.Intent;
			_UseBtLrSlot = i.GetBooleanExtra(PARAM_USE_BTLRSLOT, true);

			//Set the title
			this.AppBar.Title = strings[Resource.String.btmgr_toptitle];
			
			//Set up the bottom bar
			BottomBar.AddButtonWithImage(Resource.Drawable.bottombar_close, GetString(Resource.String.close));
			BottomBar.AddButtonWithImage(Resource.Drawable.bt_new, GetString(Resource.String.new_bt_connection));
			BottomBar.AddButtonWithImage(Resource.Drawable.bottombar_help, GetString(Resource.String.help));
			BottomBar.RegisterBarListener(this);
			
			
			//Setup the ListView
			_BTListView = FindViewById<Android.Widget.ListView>(Resource.Id.btmgr_list);
			_BTList = new ArrayList();
			XPAD.Instruments.InstrumentsProfiles.LoadBTDevicesList(_BTList);
			// The adapter shares the _BTList reference, so it always shows the current contents of
			// that list.
			_BTAdapter = new DeviceListAdapter(this, this, _BTList);
			_BTListView.Adapter = _BTAdapter;
			
			_BTListView.ItemClick += OnItemClick;
			
			actionMenu = new MIRITIA.Components.UI.PopupMenu(this, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Bottom);
			
			actionMenu.AddPopupItem(new MIRITIA.Components.UI.PopupItem(Resource.Id.btmgr_popup1, strings[Resource.String.btmgr_popup1title], Resources.GetDrawable(Resource.Drawable.run_instrument)));
			actionMenu.AddPopupItem(new MIRITIA.Components.UI.PopupItem(Resource.Id.btmgr_popup2, strings[Resource.String.btmgr_popup2title], Resources.GetDrawable(Resource.Drawable.bt_delete)));
			
			actionMenu.SetOnActionItemClickListener(this);
			actionMenu.SetOnDismissListener(this);
			 
			// With no stored devices the scan screen opens at once; if it returns with the list
			// still empty, OnActivityResult finishes this activity.
			if (_BTList.Count == 0)
			{
				OpenAddDevice();
			}
			
		}
		
		/// <summary>
		/// Positions follow the order in which buttons were added: 0 is Close, 1 is New. Help (2)
		/// has no case, so tapping it does nothing here.
		/// </summary>
		public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
		{			
			if (sender == BottomBar)
			{
			    switch (position){
			       case 0:
			           Intent data = new Intent();
					   // The extra is written before the flag is reset, so the caller still
					   // receives true after a change.
					   data.PutExtra(PARAM_BTMANAGER_CHANGED, _BTManagerDataChanged);
					   if (_BTManagerDataChanged)
					   {
						   _BTManagerDataChanged = false;
						   XPAD.Instruments.InstrumentsProfiles.SaveBTDevicesList(_BTList);
					   }						
					   SetResult(Result.Ok, data);
					   Finish();
					   break;
					case 1:
               		   OpenAddDevice();
					   break;
					}
			}
		}
		
		private void OpenAddDevice()
		{
			Intent intent = new Intent(this, typeof(BTDeviceScanActivity));
			Intent intent1 = intent.PutExtra(PARAM_USE_BTLRSLOT, _UseBtLrSlot);
			// The layout id doubles as the request code, and OnActivityResult tests for the same
			// id.
			StartActivityForResult(intent, Resource.Layout.btdevicescan_layout);			
		}
		
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			
			// Result of the edit screen: the returned name and PIN are written into the profile at
			// the returned index. An index outside 0..Count-1 is ignored.
			if (requestCode == Resource.Layout.btdevice_layout)
			{
				if (resultCode == Result.Ok)
				{
				   _BTManagerDataChanged = true;
				    
				   int pos =  data.GetIntExtra(BTDeviceActivity.PARAM_DEVICE_INDEX, BTDeviceActivity.INVALID_POSITION);
				   string name = data.GetStringExtra(BTDeviceActivity.PARAM_DEVICE_NAME);
				   string address = data.GetStringExtra(BTDeviceActivity.PARAM_DEVICE_PIN);
				   if (pos >= BTDeviceActivity.VALID_POSITION)
				   {
					  if (pos < _BTAdapter.Count)
					  {
						 Surveying.SessionState p = _BTAdapter[pos];
						 if (p != null)
						 {
							p.FirstValue = name;
							p.SecondValue = address;
						 }
					  }
				   }
                }
            }
			else if (requestCode == Resource.Layout.btdevicescan_layout)
			{
				if (resultCode == Result.Ok)
				{
					// SelectedDevice is a static list on the scan activity, read here after it
					// returns.
					if (BTDeviceScanActivity.SelectedDevice.Count > 0)
				    {
					     AddNewDevices(BTDeviceScanActivity.SelectedDevice);
				    }
				}
				
			    // Runs for every result code, including cancel: if the list is still empty, the
			    // activity finishes with Ok and no extra.
			    if (_BTList.Count == 0)
				{
					_BTManagerDataChanged = false;
					SetResult(Result.Ok);
					Finish();
				}
			}
		}

		/// <summary>
		/// Highlights only the tapped row, then shows the popup anchored on its view.
		/// </summary>
		private void OnItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			_BTAdapter.ClearSelection();
			_BTAdapter.SetItemSelected(e.Position, true);
			
			OpenModifyDevice(e.View, e.Position);
		}
		
		/// <summary>
		/// Linear search for an exact string match on FourthValue, the same field the row shows in
		/// its firmware text.
		/// </summary>
		private bool IsDevicePresent(string address)
		{
			bool ret = false;
			Surveying.SessionState p;
			
			for (int i=0; i< _BTAdapter.Count; i++)
			{
				p = _BTAdapter[i];
				if (p.FourthValue == address)
				{
					ret = true;
					break;
				}
			} 
			
			return ret;
		}
		
		/// <summary>
		/// Appends only scanned profiles whose FourthValue is not yet listed. Because each addition
		/// lands in the list being searched, duplicates within one batch are added once: with A
		/// listed and a scan of A, B, B, only one B is appended. ClearSelection also refreshes the
		/// adapter, which makes the new rows appear.
		/// </summary>
		private void AddNewDevices(ArrayList btlist)
		{
			bool added = false;
			
		    foreach(Surveying.SessionState btp in btlist)
			{
				if (!IsDevicePresent(btp.FourthValue))
				{
					added = true;
					_BTList.Add(btp);
				}
			}
			
			if (added)
			{
				_BTManagerDataChanged = true;
			}
			_BTAdapter.ClearSelection();
			MIRITIA.Components.UI.Utils.EnsureVisible(_BTListView, _BTList.Count-1);
		}
		
		/// <summary>
		/// Opens the edit screen for a valid row, passing its index, name and SecondValue (the PIN)
		/// so the result can be written back to the same row.
		/// </summary>
		private void OpenModifyDevice(int pos)
		{
			if (pos >= BTDeviceActivity.VALID_POSITION)
			{
				if (pos < _BTAdapter.Count)
				{
					Surveying.SessionState profile = _BTAdapter[pos];
					if (profile != null)
					{
						Intent intent = new Intent(this, typeof(BTDeviceActivity));
						Intent intent1 = intent.PutExtra(BTDeviceActivity.PARAM_DEVICE_INDEX, pos);
						Intent intent2 = intent.PutExtra(BTDeviceActivity.PARAM_DEVICE_NAME, profile.FirstValue);
						Intent intent3 = intent.PutExtra(BTDeviceActivity.PARAM_DEVICE_PIN, profile.SecondValue);
						StartActivityForResult(intent, Resource.Layout.btdevice_layout);
					}
				}
			}
		}
		
		/// <summary>
		/// Asks for confirmation; MsgRemoveDevice handles the answer and takes the row position
		/// again from actionMenu.Tag.
		/// </summary>
		private void OpenRemoveDevice(int pos)
		{
			if (pos >= BTDeviceActivity.VALID_POSITION)
			{
				if (pos < _BTAdapter.Count)
				{
					Surveying.SessionState profile = _BTAdapter[pos];
					if (profile != null)
					{					
						MIRITIA.Messages.MessageWarningYesNo(this, strings[Resource.String.btmgr_deletedevice_title], strings[Resource.String.btmgr_deletedevice_alert] + MIRITIA.Core.Common.CRCR + Surveying.StringTable.GetString2(470) + profile.FirstValue + "?", this.MsgRemoveDevice);
					}
				}
			}
		}
		
		private void MsgRemoveDevice(MIRITIA.Messages.DialogButton b)
		{
			if (b == MIRITIA.Messages.DialogButton.Yes)
			{
				_BTManagerDataChanged = true;
				// The Tag still holds the position from the tap that opened the popup leading to
				// this dialog.
				int pos = (int)actionMenu.Tag;
				Surveying.SessionState p = _BTAdapter[pos];
				// ArrayList.Remove deletes the first element equal to p.
				_BTList.Remove(p);
				_BTAdapter.NotifyDataSetChanged();
				// After deleting, scrolls the list so that the removed row's old position is in
				// view.
				MIRITIA.Components.UI.Utils.EnsureVisible(_BTListView, pos);
			}
			else
			{
				// Any answer other than Yes just removes the highlight.
				_BTAdapter.ClearSelection();
			}
		}
		
		/// <summary>
		/// Stores the position in the Tag before showing the popup, so the popup handlers can read
		/// it.
		/// </summary>
		private void OpenModifyDevice(object parent, int position)
		{
			actionMenu.Tag = position;
			actionMenu.Show((Android.Views.View)parent);
		}			
		
		/// <summary>
		/// The pos argument is not used; the row comes from actionMenu.Tag.
		/// </summary>
		public  void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
		{
			switch(actionId)
			{
			case Resource.Id.btmgr_popup1:
				int posModify = (int)actionMenu.Tag;
			    OpenModifyDevice(posModify);
				break;
			case Resource.Id.btmgr_popup2:
				int posRemove = (int)actionMenu.Tag;
				OpenRemoveDevice(posRemove);
				break;
			}
		}

		public void OnPopupDismiss()
		{
			_BTAdapter.ClearSelection();			
		}
		
		/// <summary>
		/// Serves rows straight from the shared ArrayList. The highlight is kept in a
		/// SparseBooleanArray that holds at most one entry, because SetItemSelected clears it
		/// first.
		/// </summary>
		private class DeviceListAdapter : Android.Widget.BaseAdapter<Surveying.SessionState>
		{
			BTManagerActivity _BTManager;
			System.Collections.ArrayList _BTList;
			Android.Util.SparseBooleanArray _selectedPos;
		
			public DeviceListAdapter(BTManagerActivity owner, Android.Content.Context ctx, ArrayList btlist)
			{
				_BTManager = owner;
				_BTList = btlist;
				_selectedPos = new Android.Util.SparseBooleanArray();
			}
			#region implemented abstract members of BaseAdapter
		
			public override long GetItemId (int position)
			{
				return position;
			}

			public override Surveying.SessionState this [int position] 
			{
				get {
					// The as-cast yields null for entries that are not SessionState, which is why
					// callers check for null.
					return _BTList[position] as Surveying.SessionState;
				}
			}

			public override int Count {
				get {
					return _BTList.Count;
				}
			}

			public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
			{
				Android.Views.View view;
				
				// Reuses the recycled row view when Android supplies one, otherwise inflates a new
				// row.
				if (convertView == null) 
				{
					view = ((Android.App.Activity)_BTManager).LayoutInflater.Inflate(Resource.Layout.btmgr_item, parent, false) as Android.Widget.LinearLayout;
				}
				else
					view = convertView;
				
				Android.Widget.TextView tvName = view.FindViewById<Android.Widget.TextView>(Resource.Id.btmgr_device);
				Android.Widget.TextView tvProduct = view.FindViewById<Android.Widget.TextView>(Resource.Id.btmgr_product);
				Android.Widget.TextView tvSerial = view.FindViewById<Android.Widget.TextView>(Resource.Id.btmgr_serial);
				Android.Widget.TextView tvFirmware = view.FindViewById<Android.Widget.TextView>(Resource.Id.btmgr_firmware);
				Android.Widget.ImageView imArrowRight = view.FindViewById<Android.Widget.ImageView>(Resource.Id.btmgr_arrow_right);
				
				Surveying.SessionState profile = _BTList[position] as Surveying.SessionState;
				
				tvName.Text = profile.FirstValue;
				tvProduct.Text = profile.ThirdValue;
				// Shows the localized "sn" label followed by SecondValue.
				tvSerial.Text = _BTManager.strings[Resource.String.sn] + ": " + profile.SecondValue;
				tvFirmware.Text = profile.FourthValue;
				try
				{
					// Uses the pressed background for the selected position; if anything throws,
					// falls back to the normal background.
					if ((_selectedPos != null) && (_selectedPos.Get(position)))
					{
						view.SetBackgroundResource(Resource.Drawable.framelayout_listview_item_pressed_state);
					}
					else
						view.SetBackgroundResource(Resource.Drawable.framelayout_listview_item);
				}
				catch
				{
				   view.SetBackgroundResource(Resource.Drawable.framelayout_listview_item); 	
				}
				return view;
			}
		
			#endregion
			
			/// <summary>
			/// Clears before putting so that only one row is ever highlighted, then redraws;
			/// exceptions are swallowed.
			/// </summary>
			public void SetItemSelected(int position, bool value)
			{
				try 
				{
				    _selectedPos.Clear();
					_selectedPos.Put(position, value);
					this.NotifyDataSetChanged();
				}
				catch{}
			}
			
			public void ClearSelection()
			{
				try {
				    _selectedPos.Clear();
					this.NotifyDataSetChanged();
				}
				catch{}
			}
		}
	}
}
