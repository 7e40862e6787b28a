/*
 * Creates or edits an NTRIP server record on an Android screen and hands the result back to the
 * calling activity. OnCreate reads the intent extras, caches the panel views and captions them
 * from a localized string table, then calls LoadData, which builds the option lists and copies the
 * record into the panels. Choosing a network mode fires OnChanged_NetMode, which decides which
 * panels are shown. Save runs Done, which validates the visible fields, writes every panel back
 * into the record and returns it with its list index. The service provider field is filled from a
 * fixed server list shown in a menu dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Java.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;
using XPAD.Instruments;


namespace XPAD.Settings
{
  [Activity(Label = "NTRIP")]
  /// <summary>
  /// NTRIPServer params definition
  /// </summary>
  public class NewNTRIPServer: BaseActivity, ToolBar.IOnBarListener
  {
      /// <summary>
      /// Intent extra keys shared with the caller; PARAM_NTRIP_INDEX and PARAM_NTRIP_OBJ are read
      /// here and also written back into the result intent in Done.
      /// </summary>
      public const string PARAM_NTRIP_NEW = "_new";
      public const string PARAM_NTRIP_INDEX = "_index";
      public const string PARAM_PROFILE_ID = "_id";
      public const string PARAM_NTRIP_OBJ = "_ntrip";

      private PanelTextInput inputName;
      private PanelComboInput inputNetMode;
      private PanelTextInput inputIP;
      private PanelTextInput inputUser;
      private PanelTextInput inputKey;
      private PanelIntegerInput inputPort;
      private PanelPhoneInput inputPhone;
      private PanelComboInput inputProtocol;
      private PanelComboInput inputSpeed;
      private PanelComboInput inputConnection;
      private PanelTextButtonInput inputServiceProvider;
      private bool isNew;
      private int index;
      private int profile;
      /// <summary>
      /// Record being edited; in edit mode it is the deserialized copy taken from the intent, and
      /// Done fills it in and returns it.
      /// </summary>
      private NTRIPServer ntrip;
      /// <summary>
      /// Service provider names; a name's position in this list is the option id used by the
      /// selection dialog.
      /// </summary>
      private ArrayList serverList;
      /// <summary>
      /// Localized captions and messages from the "NTRIPServer" table, used by fixed index
      /// throughout, so the table must hold at least 29 entries.
      /// </summary>
      internal string[] strings;

      public NewNTRIPServer(): base(AppBarOptions.None)
      {
      }

      protected override void OnCreate(Bundle savedInstanceState)
      {
         base.OnCreate(savedInstanceState);
         
         SetContentView (Resource.Layout.NewNTRIP);

         strings = LanguageManager.LoadStrings("NTRIPServer");
         //
         // Read the parameters passed to the activity
         //
         isNew = Intent.GetBooleanExtra(PARAM_NTRIP_NEW, false);
         // Defaults to -1 when the caller passes no index; Done returns it unchanged so the caller
         // can tell which entry was edited.
         index = Intent.GetIntExtra(PARAM_NTRIP_INDEX, -1);
         // The profile decides whether the extra network mode is offered and whether the protocol,
         // speed and connection combos stay visible in CSD mode.
         profile = Intent.GetIntExtra(PARAM_PROFILE_ID, InstrumentsProfiles.ID_GPS_NMEA_GENERIC);
         BottomBar.AddButton (BottomBarButton.Back);
         BottomBar.AddButton (BottomBarButton.Space);
         BottomBar.AddButton (BottomBarButton.Save);
         BottomBar.RegisterBarListener(this);
         // The phone panel reuses the IP caption, since in CSD mode the number is stored in the
         // record's IP field.
         inputName           = FindViewById<PanelTextInput>(Resource.Id.input_server_name);	  inputName.Caption          = strings[0];
         inputNetMode        = FindViewById<PanelComboInput>(Resource.Id.input_server_netmode);	inputNetMode.Caption       = strings[1];
         inputNetMode.ComboComponent.SetDialogStyle(Surveying.ResourceIds.GetInt(129334));
         inputIP             = FindViewById<PanelTextInput>(Resource.Id.input_server_IP_input);	  inputIP.Caption            = strings[2];
         inputUser	         = FindViewById<PanelTextInput>(Resource.Id.input_server_User);	    inputUser.Caption          = strings[3];
         inputKey	           = FindViewById<PanelTextInput>(Resource.Id.input_server_Key);		  inputKey.Caption           = strings[4];
         inputPort	         = FindViewById<PanelIntegerInput>(Resource.Id.input_server_port);	  inputPort.Caption          = strings[5];
         inputPhone	         = FindViewById<PanelPhoneInput>(Resource.Id.input_server_IP_phone); inputPhone.Caption         = strings[2];
         // Hidden until CSD mode is selected; the service provider panel is likewise hidden until
         // NTRIP mode is selected, and OnChanged_NetMode controls both from then on.
         inputPhone.Visibility                                                                   = ViewStates.Gone;
         // Phone entry gets a numeric keyboard.
         inputPhone.EditComponent.InputType                                                      = Android.Text.InputTypes.ClassNumber;
         inputProtocol       = FindViewById<PanelComboInput>(Resource.Id.input_server_protocol); inputProtocol.Caption      = strings[6];
         inputSpeed          = FindViewById<PanelComboInput>(Resource.Id.input_server_speed); 	  inputSpeed.Caption         = strings[7];
         inputConnection     = FindViewById<PanelComboInput>(Resource.Id.input_server_connection); inputConnection.Caption  = strings[8];
         inputServiceProvider = FindViewById<PanelTextButtonInput>(Resource.Id.input_server_service_provider); 
                                                                                                 inputServiceProvider.Caption = strings[9];
         inputServiceProvider.Visibility                                                                 = ViewStates.Gone;
         bool b = inputName.RequestFocus();
         //
         // Get the passed NTRIPServer object
         // 
         LoadData();
      }
      private void LoadData() 
      {
         // Spinner positions are cast directly to NetworkMode both on selection and in Done, so
         // this list must follow the enum order. The fourth entry is added only for Zenith 3.5
         // series profiles.
         ArrayList netModes = new ArrayList();   
         int  i = netModes.Add(strings[10]);            netModes.Add(strings[11]); netModes.Add(strings[26]);
         if(InstrumentsProfiles.IsZenith35Series(profile)) {
            netModes.Add(strings[12]);
         }
         // Attached before any spinner is filled, so all panel visibility depends on this one
         // handler.
         inputNetMode.ComboComponent.ItemSelected += OnChanged_NetMode;
         ArrayList protocolList = new ArrayList();
         int p = protocolList.Add(NTRIPServer.PROTOCOL_AUTO);
         p     = protocolList.Add(NTRIPServer.PROTOCOL_NTRIP);
         // Speed and protocol are saved as the selected position (a short), so these lists' order
         // is what gives the stored numbers their meaning. For example, SPEED_MEDIUM is saved as 2
         // because a string-table entry sits at position 1.
         ArrayList speedList = new ArrayList();
         int s = speedList.Add(NTRIPServer.SPEED_SLOW); 
         s     = speedList.Add(Surveying.StringTable.GetString2(2550));
         speedList.Add(NTRIPServer.SPEED_MEDIUM);
         s     = speedList.Add(NTRIPServer.SPEED_FAST);
         speedList.Add(NTRIPServer.SPEED_TURBO);
         ArrayList connList = new ArrayList();
         int c = connList.Add(NTRIPServer.CONNECTION_TYPE_UMTS_HSDPA);
         c     = connList.Add(NTRIPServer.CONNECTION_TYPE_GPRS); 
         // Position 0 is a placeholder; the chosen text is copied into the field as it stands.
         serverList = new ArrayList();
         int n   = serverList.Add("<empty>");
         serverList.Add("AUSCORS");
         int vrsn= serverList.Add("AUSCORS_VRS_NetR9");
         serverList.Add("BKG_ETRS89");
         //
         // Load the spinners
         //

         if(isNew) {
            inputNetMode.ComboComponent.SetSpinner(inputNetMode.Caption, netModes, (int) NetworkMode.CSD);
            ntrip = new NTRIPServer();
         }
         else {
            // The `as` cast yields null when the extra is missing or is not an NTRIPServer, and
            // the check below then cancels the screen.
            ntrip = Intent.GetSerializableExtra(PARAM_NTRIP_OBJ) as NTRIPServer;
         }
         if(ntrip == null) {
             SetResult(Result.Canceled);			  
             Finish();
             return;
         }
         if(isNew) {
            AppBar.Title = strings[13];
         }
         else  {
            AppBar.Title = strings[14] +  " " + ntrip.Name;
         }
         inputName.EditComponent.Text       =  ntrip.Name;
         // The selection comes from the record's mode, including for a new record, so the spinner
         // matches the object regardless of the earlier default.
         inputNetMode.ComboComponent.SetSpinner(inputNetMode.Caption, netModes,  (int) ntrip.NetworkMode);
         inputIP.EditComponent.Text         = ntrip.IP;
         inputUser.EditComponent.Text       = ntrip.UserID;
         inputKey.EditComponent.Text        = ntrip.Password;
         // Port is kept in the record as a string and converted to an integer only for display.
         inputPort.EditComponent.Value      = MIRITIA.Core.Common.StringToInt(ntrip.Port);
         // Both the IP and phone panels receive the IP text; only the one matching the network
         // mode is read back in Done.
         inputPhone.EditComponent.Text      = ntrip.IP;
         inputProtocol.ComboComponent.SetSpinner(inputProtocol.Caption, protocolList, ntrip.Protocol);
         inputSpeed.ComboComponent.SetSpinner(inputSpeed.Caption, speedList, ntrip.Speed);
         inputConnection.ComboComponent.SetSpinner(inputConnection.Caption, connList, ntrip.Connection);
         inputServiceProvider.EditComponent.Text  = ntrip.ServiceProvider;	
         inputServiceProvider.EditComponent.OnEditButtonClick += OnEditServiceProvider;
         inputName.EditComponent.RequestFocus();
      }
      /// <summary>
      /// IOnBarListener handler
      /// </summary>
      public void OnBarItemClicked(ToolBar sender, int position)
      { 
         if(sender == BottomBar) {
            switch(position) {
            // Position 0 is Back and position 1 is Save, in the order they were added in
            // OnCreate; the space between them takes no position.
            case 0: 
                SetResult(Result.Canceled);
                this.Finish();
                break;
            case 1: 
				    // Done
                Done();
                break;
            }
         }
      }
      /// <summary>
      /// Spinner change event
      /// </summary>
      void OnChanged_NetMode(object sender, AdapterView.ItemSelectedEventArgs e)
      {
         // CSD uses a phone number in place of the caster address, login and port, so those panels
         // are hidden and only the phone panel is shown.
         if(e.Position == (int) NetworkMode.CSD) {
             inputIP.Caption             = strings[15];
             inputPhone.Visibility       = ViewStates.Visible;
             inputIP.Visibility          = ViewStates.Gone;
             inputUser.Visibility        = ViewStates.Gone;
             inputKey.Visibility         = ViewStates.Gone;
             inputPort.Visibility        = ViewStates.Gone;
             inputServiceProvider.Visibility  = ViewStates.Gone;
             // Only PREXISO GNSS and Zenith 3.5 series profiles keep protocol, speed and
             // connection visible in CSD mode; other profiles hide them with the phone separator.
             if( (profile == InstrumentsProfiles.ID_GPS_PREXISO_GNSS) ||  (InstrumentsProfiles.IsZenith35Series(profile))  ) {
                inputPhone.Separator_Visibility  = ViewStates.Visible; 
                inputProtocol.Visibility   = ViewStates.Visible;   
                inputSpeed.Visibility		   = ViewStates.Visible;   
                inputConnection.Visibility = ViewStates.Visible;   
             }
             else {
                inputPhone.Separator_Visibility  = ViewStates.Gone;
                inputProtocol.Visibility   = ViewStates.Gone;   
                inputSpeed.Visibility		   = ViewStates.Gone;   
                inputConnection.Visibility = ViewStates.Gone;   
             }
             // Returning here skips the shared non-CSD layout below.
             return;
         }
         // Restores the plain IP caption that the CSD and NTRIP branches replace.
         inputIP.Caption            = strings[2];
         inputPhone.Visibility      = ViewStates.Gone;
         inputIP.Visibility         = ViewStates.Visible;
         inputUser.Visibility       = ViewStates.Visible;
         inputKey.Visibility        = ViewStates.Visible;
         inputPort.Visibility       = ViewStates.Visible;
         inputProtocol.Visibility   = ViewStates.Visible;   
         inputSpeed.Visibility		  = ViewStates.Visible;   
         inputConnection.Visibility = ViewStates.Visible;   

         // Only NTRIP mode labels the address as the caster and offers the service provider
         // picker.
         if(e.Position == (int) NetworkMode.NTRIP) {
             inputIP.Caption                  = "NTRIP Caster";
             inputServiceProvider.Visibility  = ViewStates.Visible;
         }
         else {
             inputServiceProvider.Visibility	= ViewStates.Gone;									
         }
      }
      /// <summary>
      /// Done command   
      /// </summary> 
      private void Done()
      {
         // Checks run in order and stop at the first failure: name, service provider (NTRIP only),
         // address (any mode but CSD), phone (CSD only), then port if visible. A failure shows a
         // warning, focuses a field and saves nothing.
         if(inputName.EditComponent.Text.Trim().Length==0) {
             Messages.MessageWarningOK(this, strings[16], strings[17]);
             inputName.EditComponent.RequestFocus();
             return;
         }
         if(inputServiceProvider.EditComponent.Text.Trim().Length==0) {
             if(inputNetMode.ComboComponent.SelectedItemPosition == (int) NetworkMode.NTRIP) {
                 Messages.MessageWarningOK(this, strings[18], strings[19]);
                 inputIP.EditComponent.RequestFocus();
                 return;
             }
         }
         if(inputIP.EditComponent.Text.Trim().Length==0) {
             if(inputNetMode.ComboComponent.SelectedItemPosition != (int) NetworkMode.CSD) {
                // NTRIP and other IP modes use different message pairs for a missing address.
                if(inputNetMode.ComboComponent.SelectedItemPosition ==  (int) NetworkMode.NTRIP) {
                   Messages.MessageWarningOK(this, strings[20], strings[21]);
                }
                else {
                   Messages.MessageWarningOK(this, strings[22], strings[23]);
                }
                inputIP.EditComponent.RequestFocus();
                return;
             }
         }
         if(inputPhone.EditComponent.Text.Trim().Length==0) {
             if(inputNetMode.ComboComponent.SelectedItemPosition ==  (int) NetworkMode.CSD) {
                 Messages.MessageWarningOK(this, strings[24], strings[25]);
                 inputPhone.EditComponent.RequestFocus();
                 return;
             }
         }
         if(inputPort.EditComponent.Visibility== Android.Views.ViewStates.Visible) {
             if(inputPort.EditComponent.Text.Trim().Length==0) {
                 Messages.MessageWarningOK(this, strings[27], strings[28]);
                 inputPort.EditComponent.RequestFocus();
                 return;
             }
         }	
         ntrip.Name  		   = inputName.EditComponent.Text;
         // The mode is the spinner position cast to the enum, relying on the list order set in
         // LoadData.
         ntrip.NetworkMode = (NetworkMode) inputNetMode.ComboComponent.SelectedItemPosition;
         // CSD stores the phone number in IP, matching how LoadData fills the phone panel from IP.
         if(ntrip.NetworkMode == NetworkMode.CSD)  {
            ntrip.IP  		 = inputPhone.EditComponent.Text;
         }
         else {
            ntrip.IP  		 = inputIP.EditComponent.Text;
         }
         // All fields are copied, including hidden ones, so values loaded from the record are kept
         // even when the current mode does not show them.
         ntrip.Port		    = inputPort.EditComponent.Text;
         ntrip.UserID	    = inputUser.EditComponent.Text;
         ntrip.Password	 	 = inputKey.EditComponent.Text;
         ntrip.Protocol	 	 = (short) inputProtocol.ComboComponent.SelectedItemPosition;
         ntrip.Speed		    = (short) inputSpeed.ComboComponent.SelectedItemPosition;
         ntrip.Connection	 = (short) inputConnection.ComboComponent.SelectedItemPosition;
         ntrip.ServiceProvider	= inputServiceProvider.EditComponent.Text;
         Intent intent = new Intent ();
         Intent intent1 = intent.PutExtra(PARAM_NTRIP_INDEX, index);
         Intent intent2 = intent.PutExtra(PARAM_NTRIP_OBJ,   ntrip); 
         // The caller receives the updated record and its original index; in edit mode the object
         // is a deserialized copy, so the change reaches the caller only through this result.
         SetResult(Result.Ok, intent);			
         this.Finish();
      }
      /// <summary>
      /// OnEditServiceProvider
      /// </summary>
      void OnEditServiceProvider(object sender, EventArgs e) 
      {
         // Each QuickAction gets its list position as id, which SelectServer uses to index back
         // into serverList.
         List<QuickAction> options = new List<QuickAction>();	   					   
         // loop through the list and construst the QuickAction List
         for(int c=0; c < serverList.Count; c++) {			
             options.Add(new QuickAction((string) serverList[c], c));
         }
         // open the dialog list which uses the quick action
	      Dialogs.DialogMenuList(
		        this, inputServiceProvider.Caption, options, false, false, (int) Resources.GetDimension(Resource.Dimension.menu_item_padding_left),		
		        SelectServer 
	     );     
      }

      /// <summary>
      /// Receives the chosen option id from the menu dialog and puts the matching provider name in
      /// the field; it is used only as the dialog callback, so the id is always a position in
      /// serverList.
      /// </summary>
      void SelectServer(int option)
      {
         inputServiceProvider.EditComponent.Text= (string) serverList[option];
      }




  }
}
