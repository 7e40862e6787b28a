/*
 * Two Android fragments form pages of a new-instrument-profile activity, one for the profile name
 * with brand and model choice, one for choosing a Bluetooth device. Both take their strings, tab
 * titles and profile data from the owning activity passed to their one-argument constructors.
 * OnCreateView binds the widgets and fills the combos, and OnPause copies the current selections
 * into fields so a recreated view can restore them. A firstLoad flag makes the first fill take its
 * values from the stored profile rather than from those fields. Public properties turn the current
 * combo positions back into an instrument id, brand, model, device name and address.
 */
using System;
using System.Collections;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views;
using Android.Util;

using Android.Graphics;

using Android.Bluetooth;

using Android.Support.V4.App;
using Android.Support.V4.View;

using MIRITIA;
using MIRITIA.Components.UI;

using XPAD.Instruments;

using MIRITIA.Instruments;

using Surveying;

namespace XPAD.Settings
{
/// <summary>
/// Profile page: a name field plus brand and model combos, where the model list depends on the
/// chosen brand.
/// </summary>
public class NewProfileDISTO_PageProfileFragment : Android.Support.V4.App.Fragment
{
	/// <summary>
	/// Owning activity that supplies Strings, TabTitles, Profile, InstrumentId and IsNewProfile;
	/// only the one-argument constructor sets it.
	/// </summary>
	NewInstrumentProfileDISTO profileActivity;
	public Android.Views.View view;
	
	MIRITIA.Components.UI.PanelLabelInput lblTitle;
	
	public MIRITIA.Components.UI.PanelTextInput edtProfileName;
	
	public MIRITIA.Components.UI.PanelComboInput cbType;
	public MIRITIA.Components.UI.PanelComboInput cbBrand;
	public MIRITIA.Components.UI.PanelComboInput cbModel;
	
 	/// <summary>
 	/// Backing lists for the combos; combo positions index straight into these, so each is refilled
 	/// before its SetSpinner call.
 	/// </summary>
 	System.Collections.ArrayList typesList;
 	System.Collections.ArrayList brandsList;
 	System.Collections.ArrayList modelsList;

	/// <summary>
	/// Gates the one-time fill from the stored profile in UpdateInterface, which resets it after
	/// use.
	/// </summary>
	bool firstLoad;

	/// <summary>
	/// Hold the values captured in OnPause so that a rebuilt view can show them again.
	/// </summary>
	string profileName;
 	int typeIndex;
 	int brandIndex;
 	int modelIndex;

	/// <summary>
	/// Android recreates fragments through a parameterless constructor; this one sets only
	/// firstLoad and the name, leaving the activity and lists unassigned.
	/// </summary>
	public NewProfileDISTO_PageProfileFragment()
	: base()
	{
		firstLoad = ResourceIds.GetInt(261517) != 0;

		profileName = "";
 	}

	public NewProfileDISTO_PageProfileFragment(NewInstrumentProfileDISTO ma) 
	: base()
	{
		firstLoad = ResourceIds.GetInt(261521) != 0;

		profileName = "";

		profileActivity = ma;

		typesList = new System.Collections.ArrayList();
	 	brandsList = new System.Collections.ArrayList();
	 	modelsList = new System.Collections.ArrayList();

		// The type list gets one entry from the activity's string table; it reaches a spinner only
		// in UpdateInterface's later-load branch.
		int index = typesList.Add(profileActivity.Strings[ResourceIds.GetInt(261525)]);
 	}

	public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
	{
		view = inflater.Inflate(ResourceIds.GetInt(261385), container, ResourceIds.GetInt(261389) != 0);
		
		lblTitle = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(ResourceIds.GetInt(261393));

		edtProfileName = view.FindViewById<MIRITIA.Components.UI.PanelTextInput>(ResourceIds.GetInt(261397));
		edtProfileName.Caption = profileActivity.Strings[ResourceIds.GetInt(261401)];

		cbType = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(ResourceIds.GetInt(261405));
		cbType.Caption = profileActivity.Strings[ResourceIds.GetInt(261409)];
		cbType.ComboComponent.SetDialogStyle(ResourceIds.GetInt(261413));

		// The type combo is hidden, and FillBrands always asks for brands of one fixed instrument
		// type.
		cbType.Visibility = ViewStates.Gone;

		cbBrand = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(ResourceIds.GetInt(261421));
		cbBrand.Caption = profileActivity.Strings[ResourceIds.GetInt(261425)];
		cbBrand.ComboComponent.SetDialogStyle(ResourceIds.GetInt(261429));
		// Handlers form a chain: a type change refills brands and a brand change refills models,
		// so the models always follow the brand on screen.
		cbBrand.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(Brand_ItemSelected);
		cbType.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(CbType_ItemSelected);

		cbModel = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(ResourceIds.GetInt(261433));
		cbModel.Caption = profileActivity.Strings[ResourceIds.GetInt(261437)];
		cbModel.ComboComponent.SetDialogStyle(ResourceIds.GetInt(261441));
		cbModel.ComboComponent.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(Model_ItemSelected);

		UpdateInterface();

      	// Type, brand and model can be changed only while creating a new profile; an existing
      	// profile keeps its instrument.
      	cbType.ComboComponent.SetEnabled(profileActivity.IsNewProfile);
       	cbBrand.ComboComponent.SetEnabled(profileActivity.IsNewProfile);
       	cbModel.ComboComponent.SetEnabled(profileActivity.IsNewProfile);

		return view;
	}


	public override void OnPause()
	{
		base.OnPause();

		// Captured here because the view may be destroyed after pausing; UpdateInterface writes
		// these back when the view is rebuilt.
		profileName = edtProfileName.EditComponent.Text;
		typeIndex = cbType.ComboComponent.SelectedItemPosition;
		brandIndex = cbBrand.ComboComponent.SelectedItemPosition;
		modelIndex = cbModel.ComboComponent.SelectedItemPosition;
	}

#region interfaccia
	void UpdateInterface()
	{
		if (firstLoad) 
		{
			// Reset so that the seeding from the profile runs once per fragment instance.
			firstLoad = ResourceIds.GetInt(261445) != 0;

			lblTitle.Caption = profileActivity.TabTitles[ResourceIds.GetInt(261449)];

			profileName = profileActivity.Profile.Name;
			typeIndex = ResourceIds.GetInt(261453);

			cbType.ComboComponent.SetSelection(brandIndex);

			string manifacturer = ""; 
			string model = "";

			// The profile's current instrument id is turned into brand and model names, which are
			// then mapped to positions in freshly filled lists.
			InstrumentsProfiles.GetBrandAndModel(profileActivity.InstrumentId, out manifacturer, out model);

			FillBrands();

			// IndexOf returns -1 for a name missing from the list; such a value falls under the
			// bound checked next and is replaced by a fallback position.
			brandIndex = brandsList.IndexOf(manifacturer);
			if (brandIndex < ResourceIds.GetInt(261457))
				brandIndex = ResourceIds.GetInt(261461);

			cbBrand.ComboComponent.SetSelection(brandIndex);

			// FillModels reads the brand combo's current position, so the brand selection has to
			// be set before this call.
			FillModels();

			modelIndex = modelsList.IndexOf(model);
			if (modelIndex < ResourceIds.GetInt(261465))
				modelIndex = ResourceIds.GetInt(261469);
		}
		else
		{
			// On later loads only the type spinner is rebuilt; brand and model rely on items
			// already in their spinners and on the saved positions.
			cbType.ComboComponent.SetSpinner(cbType.Caption, typesList, typeIndex);
		}
		
		// Both branches end by pushing the remembered name and positions back into the widgets.
		edtProfileName.EditComponent.Text = profileName;

		cbBrand.ComboComponent.SetSelection(brandIndex);
		cbModel.ComboComponent.SetSelection(modelIndex);

       	cbType.ComboComponent.SetEnabled(profileActivity.IsNewProfile);
       	cbBrand.ComboComponent.SetEnabled(profileActivity.IsNewProfile);
       	cbModel.ComboComponent.SetEnabled(profileActivity.IsNewProfile);
	}
#endregion

#region events

	void CbType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
	{
		FillBrands();
	}
	void Brand_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
	{
		FillModels();
	}
	void Model_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
	{
	}
#endregion

	/// <summary>
	/// Reloads brands for the fixed type and keeps brandIndex only while it still points inside the
	/// new list.
	/// </summary>
	void FillBrands()
	{
		// Cleared first because GetBrandsList fills the list it is given.
		brandsList.Clear();
		
		InstrumentsProfiles.GetBrandsList(InstrumentType.itLaserDisto, brandsList);

		// A stale position is replaced, e.g. a saved index 5 against a list of 3 brands fails the
		// upper check and falls back.
		if (brandIndex < ResourceIds.GetInt(261477) || brandIndex >= brandsList.Count) 
			brandIndex = ResourceIds.GetInt(261481);

		cbBrand.ComboComponent.SetSpinner(cbBrand.Caption, brandsList, brandIndex);
	}

	void FillModels()
	{
		modelsList.Clear();
		
		// Models are fetched for the brand shown in the combo, not for the brandIndex field.
		InstrumentsProfiles.GetModelsList(InstrumentType.itLaserDisto, (brandsList[cbBrand.ComboComponent.SelectedItemPosition] as string), modelsList);

		if (modelIndex < ResourceIds.GetInt(261489) || modelIndex >= modelsList.Count) 
			modelIndex = ResourceIds.GetInt(261493);

		cbModel.ComboComponent.SetSpinner(cbModel.Caption, modelsList, modelIndex);
	}

	/// <summary>
	/// Both combo positions must lie inside their lists; otherwise a fallback id is returned
	/// instead of a lookup.
	/// </summary>
	public int InstrumentID
	{
		get 
		{
			if (cbBrand.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(261497) && cbBrand.ComboComponent.SelectedItemPosition < brandsList.Count)
			{
				if (cbModel.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(261501) && cbModel.ComboComponent.SelectedItemPosition < modelsList.Count)
				{
					return XPAD.Instruments.InstrumentsProfiles.GetInstrumentID(profileActivity.Profile.IntrumentType, (brandsList[cbBrand.ComboComponent.SelectedItemPosition] as string), (modelsList[cbModel.ComboComponent.SelectedItemPosition] as string));
				}
			}

			return ResourceIds.GetInt(261505);
		}
	}

	/// <summary>
	/// Empty string when the brand combo has no position inside brandsList.
	/// </summary>
	public string Brand
	{
		get 
		{
			if (cbBrand.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(261509) && cbBrand.ComboComponent.SelectedItemPosition < brandsList.Count)
				return (brandsList[cbBrand.ComboComponent.SelectedItemPosition] as string);

			return "";
		}
	}

	/// <summary>
	/// Empty string when the model combo has no position inside modelsList.
	/// </summary>
	public string Model
	{
		get 
		{
			if (cbModel.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(261513) && cbModel.ComboComponent.SelectedItemPosition < modelsList.Count)
				return (modelsList[cbModel.ComboComponent.SelectedItemPosition] as string);

			return "";
		}
	}
}

/// <summary>
/// Device page: shows saved Bluetooth devices in a combo and opens a device manager screen to add
/// more.
/// </summary>
public class NewProfileDISTO_PageDeviceFragment : Android.Support.V4.App.Fragment
{
	public Android.Views.View view;
	
 	NewInstrumentProfileDISTO profileActivity;
 	/// <summary>
 	/// Entries from LoadBTDevicesList; FirstValue is shown as the name and FourthValue is returned
 	/// as the address.
 	/// </summary>
 	System.Collections.ArrayList btDevices;
 	System.Collections.ArrayList pairedDevices;
 	
	MIRITIA.Components.UI.PanelLabelInput lblTitle;
	MIRITIA.Components.UI.PanelComboInput cbBTDevice; 
	Android.Widget.LinearLayout scanButtonContainer;
	Android.Widget.TextView btnSearch;
	/// <summary>
	/// Combo position captured in OnPause; FillBTDevice recomputes it on the first load or after a
	/// device was chosen.
	/// </summary>
	int deviceIndex;
	
	bool firstLoad;
 	
	public NewProfileDISTO_PageDeviceFragment(): base()
	{
		firstLoad = ResourceIds.GetInt(261621) != 0;
	}
	
	public NewProfileDISTO_PageDeviceFragment(NewInstrumentProfileDISTO ma) : base()
	{
		firstLoad = ResourceIds.GetInt(261625) != 0;
		profileActivity = ma;
 		btDevices = new System.Collections.ArrayList();
 		pairedDevices = new System.Collections.ArrayList();
	}
	 
	public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
	{
 		view = inflater.Inflate(ResourceIds.GetInt(261529), container, ResourceIds.GetInt(261533) != 0);
 		
		lblTitle = view.FindViewById<MIRITIA.Components.UI.PanelLabelInput>(ResourceIds.GetInt(261537));
		lblTitle.Caption = profileActivity.TabTitles[ResourceIds.GetInt(261541)];
		
		cbBTDevice = view.FindViewById<MIRITIA.Components.UI.PanelComboInput>(ResourceIds.GetInt(261545));
		cbBTDevice.Caption = profileActivity.Strings[ResourceIds.GetInt(261549)];
		cbBTDevice.ComboComponent.SetDialogStyle(ResourceIds.GetInt(261553));

		scanButtonContainer = view.FindViewById<Android.Widget.LinearLayout>(ResourceIds.GetInt(261557));
		btnSearch = view.FindViewById<Android.Widget.TextView>(ResourceIds.GetInt(261561));
		btnSearch.Text = profileActivity.Strings[ResourceIds.GetInt(261565)];
		// Starts BTManagerActivity through the host activity with its request code, so the result
		// comes back to that activity rather than to this fragment.
		btnSearch.Click+= 
		(sender, e) => 
		{ 
			Android.Content.Intent intent = new Android.Content.Intent(Activity, typeof(BTManagerActivity));
			Activity.StartActivityForResult(intent,  profileActivity.BTManagerRequestCode);
		};			

		FillBTDevice();
		
 		return view;
 	}

	public override void OnPause()
	{
		base.OnPause();

		deviceIndex = cbBTDevice.ComboComponent.SelectedItemPosition;
	}

 	
	/// <summary>
	/// Public so the device list can be rebuilt after the manager screen returns; it reloads the
	/// devices, picks a position and shows or hides the combo.
	/// </summary>
	public void FillBTDevice()
	{
		btDevices.Clear();
		XPAD.Instruments.InstrumentsProfiles.LoadBTDevicesList(btDevices);

	    System.Collections.ArrayList deviceNames = 
	    new System.Collections.ArrayList();
	    // Names are collected in list order; DeviceName and Address index btDevices with the combo
	    // position, which relies on this order.
	    for(int i = ResourceIds.GetInt(261569); i < btDevices.Count; i += ResourceIds.GetInt(261573))
	    {
	  		int index = deviceNames.Add (
	  		((Surveying.SessionState)btDevices[i]).FirstValue);
	    }

		if (firstLoad) 
		{
			firstLoad = ResourceIds.GetInt(261577) != 0;

			// First load selects the device stored in the profile's communication settings;
			// IndexOf gives -1 if it is no longer saved.
			deviceIndex = deviceNames.IndexOf(profileActivity.Profile.ComSettings.BTDevice);
		}
		else if (profileActivity.BTDeviceSelected)
		{
			// When the activity reports a device was just chosen, the position is counted back
			// from the end of the name list.
			deviceIndex = deviceNames.Count - ResourceIds.GetInt(261581);
		}

		// A negative position, such as -1 from a missing name, is replaced by a fallback.
		if (deviceIndex < ResourceIds.GetInt(261585))
			deviceIndex = ResourceIds.GetInt(261589);

		// The combo and the scan container are shown only when the name count passes the looked-up
		// threshold, and both are hidden otherwise.
		if (deviceNames.Count > ResourceIds.GetInt(261593))
    	{
			scanButtonContainer.Visibility = ViewStates.Visible;
			
			cbBTDevice.ComboComponent.SetSpinner(cbBTDevice.Caption, deviceNames, deviceIndex);
			cbBTDevice.Visibility = ViewStates.Visible;
		}
		else
    	{
			scanButtonContainer.Visibility = ViewStates.Gone;
			cbBTDevice.Visibility = ViewStates.Gone;
		}
	}

	/// <summary>
	/// Empty string when the combo position is outside btDevices.
	/// </summary>
	public string DeviceName
	{
		get 
		{
   	 		if (cbBTDevice.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(261613) && cbBTDevice.ComboComponent.SelectedItemPosition < btDevices.Count)
    			return ((Surveying.SessionState)btDevices[cbBTDevice.ComboComponent.SelectedItemPosition]).FirstValue;

	   		return "";
		}
	}
	
	
	
	/// <summary>
	/// Same bounds check as DeviceName, returning the stored address field instead.
	/// </summary>
	public string Address
	{
		get 
		{
   	 		if (cbBTDevice.ComboComponent.SelectedItemPosition >= ResourceIds.GetInt(261617) && cbBTDevice.ComboComponent.SelectedItemPosition < btDevices.Count)
    			return ((Surveying.SessionState)btDevices[cbBTDevice.ComboComponent.SelectedItemPosition]).FourthValue;

	   		return "";
		}
	}


	/// <summary>
	/// List adapter that shows each saved device's name and address and highlights at most one
	/// checked row.
	/// </summary>
	class DeviceListAdapter : Android.Widget.BaseAdapter<Android.Bluetooth.BluetoothProfile>
	{
		Android.App.Activity activity;

		ArrayList items;
		
		Android.Widget.TextView tvPrimaryText;
		Android.Widget.TextView tvSecondaryText;
		
		Android.Util.SparseBooleanArray checkedStates;
		
		public DeviceListAdapter(Android.App.Activity activity, Android.Content.Context context, System.Collections.ArrayList list) 
		{
	    	this.activity = activity;
	    	items = list;
	    
			checkedStates = new Android.Util.SparseBooleanArray();
		}

	    public override long GetItemId(int position)
	    {
	      	return position;
	    }

		/// <summary>
		/// The indexer casts to BluetoothProfile, while GetView reads the same items as
		/// SessionState.
		/// </summary>
		public override Android.Bluetooth.BluetoothProfile this[int position] 
		{
	    	get { return items[position] as Android.Bluetooth.BluetoothProfile; }
	    }


	    public override int Count 
	    {
	      	get 
	      	{ 
	        	return items.Count; 
	      	}
	    }
	    
		public Android.Util.SparseBooleanArray GetCheckedStates() 
		{
	    	return checkedStates;
	    }


	    // This method below creates a view to display each item.
	    // It reuses the same view if possible.
	    public override Android.Views.View GetView(int position, 
	    Android.Views.View convertView, Android.Views.ViewGroup parent) 
	    {
	      	// Inflate the view to show in the list.
	      	Android.Views.View view;

	      	if (convertView == null) //convertView is a recycled view from scrap heap
	      view = activity.LayoutInflater.Inflate(
	       ResourceIds.GetInt(261629), parent, ResourceIds.GetInt(261633) != 0) as Android.Widget.LinearLayout;
	      	else
	      view = convertView;

	      	// The row views are looked up again on every call because a recycled row may be passed
	      	// in.
	      	tvPrimaryText = view.FindViewById<Android.Widget.TextView>(ResourceIds.GetInt(261637));
			tvSecondaryText = view.FindViewById<Android.Widget.TextView>(ResourceIds.GetInt(261641));

			Surveying.SessionState device = items[position] as Surveying.SessionState;

	      	tvPrimaryText.Text = device.FirstValue;
   	      	tvSecondaryText.Text = device.FourthValue;

	      	// The background is chosen per row from the checked state, so recycled rows do not
	      	// keep an old highlight.
	      	if (checkedStates != null && checkedStates.Get(position)) 
	      	{ 
	       		view.SetBackgroundResource(ResourceIds.GetInt(261645));
	      	} 
	      	else 
	      	{
	       		view.SetBackgroundResource(ResourceIds.GetInt(261649));
	      	}
			return view;
	    }

	    public void SetItemChecked(int position, bool value)
	    {
	    	// Clearing before Put keeps at most one position recorded; NotifyDataSetChanged then
	    	// redraws rows with the new backgrounds.
	    	checkedStates.Clear();
	    	checkedStates.Put(position, value);
	    	this.NotifyDataSetChanged();
	    }
	
  	}
}

}
