/*
 * Shows a locator status panel: a coordinates text line and a connection icon, built from an
 * inflated layout. Code that owns the panel attaches a Locator_Data through SetLocatorData, then
 * calls Update to pull that source's last reading into the text and set the icon. NoCoords resets
 * the text to the placeholder.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA.Instruments.Locator;

namespace XPAD.Locator
{
	public class LocatorPanelInfo : RelativeLayout
	{

		TextView m_CoordinatesText;
		ImageButton m_SetupButton;
		ImageButton m_ConnectionButton;

		Locator_Data m_Parent;




		public LocatorPanelInfo(Context context) : base (context)
		{
			CommonInitialization(context);
		}

		public LocatorPanelInfo(Context context, IAttributeSet attrs) : base (context, attrs)
		{
			CommonInitialization(context);
		}

		public LocatorPanelInfo(Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
			CommonInitialization(context);
		}


		/// <summary>
		/// All three constructors run this. Inflating into this panel lets FindViewById find the
		/// child views. The setup button starts hidden, and the first icon comes from
		/// LocatorGPS.IsConnected.
		/// </summary>
		void CommonInitialization(Context context)
		{
			LayoutInflater inflater = (LayoutInflater)context.GetSystemService (Context.LayoutInflaterService);
			View v = inflater.Inflate(Resource.Layout.LocatorPanelInfo, this);

			m_CoordinatesText = (TextView)this.FindViewById (Resource.Id.coordinatesTextViewId);
			m_CoordinatesText.Click += clickButton;
				
			m_SetupButton = (ImageButton)this.FindViewById (Resource.Id.locatorSetupButtonId);
			m_SetupButton.Click += clickButton;        

			m_ConnectionButton = (ImageButton)this.FindViewById (Resource.Id.locatorConnectionButtonId);
			m_ConnectionButton.Visibility = ViewStates.Visible;
			m_SetupButton.Visibility = ViewStates.Gone;

			m_CoordinatesText.Text = "---, ---";

			ConnectionActive = (LocatorGPS.IsConnected == true ? true : false);
		}


		public void SetLocatorData(Locator_Data data)
		{
			m_Parent = data;
		}

		/// <summary>
		/// With no Locator_Data attached, the text falls back to the placeholder. Otherwise it
		/// shows lastE, a space, and ip.Value formatted by the document's FormatDistance. The icon
		/// follows the caller's flag, not LocatorGPS.
		/// </summary>
		public void Update(bool IsConnected)
		{
			
			MIRITIA.Core.XDouble ip = new MIRITIA.Core.XDouble();
			string lastE, lastN;
			if (m_Parent != null )
			{
				bool ok = m_Parent.GetLastData (out ip, out lastE, out lastN);
				m_CoordinatesText.Text = lastE + " " + MainActivity.AppActivity.Document.DocumentSettings.FormatDistance (ip.Value);
			}
			else
			{
				m_CoordinatesText.Text = "---, ---";
			}				
			ConnectionActive = IsConnected;
		}

		public void NoCoords()
		{
			m_CoordinatesText.Text = "---, ---";
			ConnectionActive = (LocatorGPS.IsConnected == true ? true : false);
		}

		void clickButton (object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Write-only: it only swaps the icon drawable and keeps no state to read back.
		/// </summary>
		public bool ConnectionActive
		{
			set
			{
				if (value)
					m_ConnectionButton.SetImageResource (Resource.Drawable.gpsLocatorConnected);
				else
					m_ConnectionButton.SetImageResource (Resource.Drawable.gpsLocatorNotConnected);
			}
		}
	}
}
