/*
 * Android screen for editing one Bluetooth device's name and PIN. The caller passes an index, name
 * and PIN as intent extras, which are shown in two text inputs. Pressing the bottom bar's OK
 * position returns the unchanged index with the edited texts in a result intent, and the close
 * position finishes with no data.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using Android.Content;
using Android.App;
using Surveying;

namespace XPAD.Settings {
	[Android.App.Activity (Label = "BTDevice")]
    public class BTDeviceActivity : BaseActivity, ToolBar.IOnBarListener {

		/// <summary>
		/// Bar positions matched in OnBarItemClicked; the bottom bar gets three buttons, and any
		/// position other than these two does nothing.
		/// </summary>
		const int BAR_BUTTON_CLOSE = 0;

		const int BAR_BUTTON_OK = 1;

		
		/// <summary>
		/// These keys are used both for the extras read in OnCreate and for the result intent.
		/// </summary>
		public const string PARAM_DEVICE_NAME = "_name";

		public const string PARAM_DEVICE_PIN = "_pin";

		public const string PARAM_DEVICE_INDEX = "_index";

		/// <summary>The first position of the Bluetooth manager's device list, and the index it reads when none comes back.</summary>
		public const int VALID_POSITION = 0;
		public const int INVALID_POSITION = -1;
        

        PanelTextInput txtDevName, txtPIN;

        /// <summary>
        /// Overwritten in OnCreate by the incoming extra.
        /// </summary>
        int deviceIndex = ResourceIds.GetInt(130270);

        string devName = "", devPIN = "";



        internal string[] labels;

		public BTDeviceActivity() : base((AppBarOptions)ResourceIds.GetInt(130274))
		{
		}
        
	    protected override void OnCreate(Bundle bundle)
        {



			base.OnCreate (bundle);

            SetContentView(ResourceIds.GetInt(130218));
            
            labels = MIRITIA.LanguageManager.LoadStrings(ResourceIds.GetInt(130222));



            // The ResourceIds value is the fallback when the caller sent no index.
            this.deviceIndex = this.Intent.GetIntExtra(BTDeviceActivity.PARAM_DEVICE_INDEX, ResourceIds.GetInt(130226));

            // GetStringExtra gives null when the extra is absent, and C# concatenation then adds
            // nothing to the title.
            this.devName = this.Intent.GetStringExtra(BTDeviceActivity.PARAM_DEVICE_NAME);

            this.devPIN = this.Intent.GetStringExtra(BTDeviceActivity.PARAM_DEVICE_PIN);



            this.AppBar.Title = this.labels[ResourceIds.GetInt(130230)] + " - " + this.devName;
            
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(130234));
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(130238));
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(130242));

            // Routes this bar's clicks to OnBarItemClicked.
            this.BottomBar.RegisterBarListener(this);


            this.txtDevName = FindViewById<PanelTextInput>(ResourceIds.GetInt(130246));
            this.txtDevName.Caption = this.labels[ResourceIds.GetInt(130250)];

            this.txtPIN = FindViewById<PanelTextInput>(ResourceIds.GetInt(130254));
            this.txtPIN.Caption = this.labels[ResourceIds.GetInt(130258)];
            
            // Prefills the inputs, so OK with no edits returns the values passed in.
            txtDevName.EditComponent.Text = this.devName;
            txtPIN.EditComponent.Text = this.devPIN;          
            }

        

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if(sender == this.BottomBar)
                switch(position)
                {
                    case BAR_BUTTON_OK:
                        {
                            // The texts are read at click time, so the user's edits are returned
                            // alongside the original index.
                            Intent Result = new Intent();
                            Result.PutExtra(BTDeviceActivity.PARAM_DEVICE_INDEX, this.deviceIndex);
                            Result.PutExtra(BTDeviceActivity.PARAM_DEVICE_NAME, this.txtDevName.EditComponent.Text);
                            Result.PutExtra(BTDeviceActivity.PARAM_DEVICE_PIN, this.txtPIN.EditComponent.Text);
                            SetResult((Android.App.Result)ResourceIds.GetInt(130266), Result);
                            this.Finish();
                        }
                        break;

                    case BAR_BUTTON_CLOSE:
                        {
                          // Result code only, without extras.
                          SetResult((Android.App.Result)ResourceIds.GetInt(130262));
                          this.Finish();
                        }
                        break;

                }
        }
    }
}
