/*
 * A panel that shows one line of total station output in a single label: either the current angles
 * and distance or the coordinates of a given point, plus a refresh button that appears when the
 * instrument cannot be used. SetTPS must run before Update, Update(pos) or a label click, because
 * all of them use the instrument and the document's line store. Update() keeps the last readings
 * and status it displayed, so repeated calls with the same data leave the label alone. A label
 * click can start a reconnect in a waiting dialog. The reconnect stops polling first and restarts
 * it when the dialog finishes or is cancelled.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Views;
using MIRITIA;
using MIRITIA.Instruments;
using MIRITIA.Instruments.TPS;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using MIRITIA.Core;
using Surveying;

namespace XPAD.TPS
{
	public class TPSPanelCoords : RelativeLayout
	{
		TextView coordLabel;
		CommandLineInvoker document;
		TPSInstrument tps;
        /// <summary>
        /// Last readings written to the label; CurrentHD holds the instrument's LastSD.
        /// </summary>
        MIRITIA.Core.XDouble CurrentHA, CurrentVA, CurrentHD;
        /// <summary>
        /// Starts as MissingMeasure, so a first MissingMeasure from the instrument matches it and
        /// leaves the label unchanged.
        /// </summary>
        TPSMeasureResult CurrentStatus;        
		ImageButton refreshButton;
        /// <summary>
        /// Set in the background reconnect and read by the completion and cancel callbacks, so
        /// polling is restarted only if it was active before.
        /// </summary>
        bool reconnect;
        String[] tpsStr;



        #region Costruttori

        public TPSPanelCoords (Context context) : base(context)
		{
            InitializeLayout(context);
		}

		public TPSPanelCoords (Context context, IAttributeSet attrs) : base(context, attrs)
		{
            InitializeLayout(context);
		}

		public TPSPanelCoords (Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
            InitializeLayout(context);
        }

        #endregion

        private void InitializeLayout(Context context)
		{
			// Inflating with this panel as root attaches the children here, so the FindViewById
			// calls below can find them.
			View view = LayoutInflater.From (context).Inflate (Resource.Layout.TPSPanelCoords, (ViewGroup)this);

			coordLabel = FindViewById<TextView>(Resource.Id.TPSCoordLabel);

			refreshButton = FindViewById<ImageButton>(Resource.Id.TPSPanelCoordsRefresh);
			// Stays hidden until Update finds the instrument disconnected or in a failed state.
			refreshButton.Visibility = ViewStates.Invisible;

            CurrentHA = new MIRITIA.Core.XDouble();
            CurrentVA = new MIRITIA.Core.XDouble();
            CurrentHD = new MIRITIA.Core.XDouble();
            CurrentStatus = TPSMeasureResult.MissingMeasure;
            reconnect = false;
			coordLabel.Click += OnCoordLabelClick;

            tpsStr = LanguageManager.LoadStrings(Resource.Array.XPadWordTPSString);
        }

        public void SetTPS(TPSInstrument tps, CommandLineInvoker doc)
        {
            this.tps = tps;
            this.document = doc;
		}

        public void Update()
        {
			if (!tps.IsConnected)
            {
                coordLabel.Text = tpsStr[2];
				refreshButton.Visibility = ViewStates.Visible;
				return;
			}

			refreshButton.Visibility = ViewStates.Invisible;

            if (tps.CurrentStatus == TPSMeasureResult.OK)
            {
				// sono nel caso che viene fatto quando aggiorno il pannello con i valori già visti
				if (tps.CurrentHA.IsValue == CurrentHA.IsValue &&
					tps.CurrentHA.Value == CurrentHA.Value &&
					tps.CurrentVA.IsValue == CurrentVA.IsValue &&
					tps.CurrentVA.Value == CurrentVA.Value &&
					tps.LastSD.IsValue == CurrentHD.IsValue &&
					tps.LastSD.Value == CurrentHD.Value)
					return;
					
				// These fields change only after the equality check above, so the next call with
				// identical readings returns early.
				CurrentStatus = tps.CurrentStatus;
				CurrentHA = tps.CurrentHA;
				CurrentVA = tps.CurrentVA;
				CurrentHD = tps.LastSD;
				
				// Each present part is added on its own, and the second and third parts start with
				// three spaces. With only HA and HD set, the text is tpsStr[5]+HA+"
				// "+tpsStr[7]+HD.
				String coords = "";
				if (CurrentHA.IsValue)
					coords += tpsStr[5] + document.LineStore.FormatHorizontalAngle(CurrentHA.Value);

                if (CurrentVA.IsValue)
					coords += "   " + tpsStr[6] + document.LineStore.FormatVerticalAngle(CurrentVA.Value);

                if (CurrentHD.IsValue)
					coords += "   " + tpsStr [7] + document.LineStore.FormatName(CurrentHD.Value);

				coordLabel.Text = coords;
				return ;
			}

            //MissingMeasure
            if (tps.CurrentStatus == TPSMeasureResult.MissingMeasure)
            {
                // Writes the text only on the change into MissingMeasure, not on every poll.
                if (tps.CurrentStatus != CurrentStatus)
                {
                    CurrentStatus = tps.CurrentStatus;
                    coordLabel.Text = tpsStr[13];
                    return;
                }
            }
            
            // Other non-OK statuses also act only on a change. The label gets tpsStr[1] only on a
            // serial port, and that text is what OnCoordLabelClick looks for.
            if (tps.CurrentStatus != TPSMeasureResult.OK && tps.CurrentStatus != CurrentStatus)
			{
                CurrentStatus = tps.CurrentStatus;
                coordLabel.Text = "";

				if (tps.PortType == MIRITIA.Communication.PortType.Serial)
                    coordLabel.Text = tpsStr[1];

				refreshButton.Visibility = ViewStates.Visible;
			}
		}

		/// <summary>
		/// Shows a point in the user's coordinate order and does not touch the cached status or
		/// readings.
		/// </summary>
		public void Update(MIRITIA.Core.XYZPoint pos)
		{
			if (!tps.IsConnected)
			{
                coordLabel.Text = tpsStr[8];
				refreshButton.Visibility = ViewStates.Visible;
				return;
			}
			
			refreshButton.Visibility = ViewStates.Invisible;

			String coord;
			// When CoordOrderXY is set, east comes first; otherwise north comes first.
			if (document.LineStore.CoordinateOptions.CoordOrderXY)
				coord = document.LineStore.CoordinateOptions.EastName + "= " + document.LineStore.FormatDistanceAlt(pos.X) + " " 
					+ document.LineStore.CoordinateOptions.NorthName + "= " + document.LineStore.FormatDistanceAlt(pos.Y);
			else
				coord = document.LineStore.CoordinateOptions.NorthName + "= " + document.LineStore.FormatDistanceAlt(pos.Y) + " " 
					+ document.LineStore.CoordinateOptions.EastName + "= " + document.LineStore.FormatDistanceAlt(pos.X);

			// Elevation is added only when Z carries a value.
			if (pos.Z.IsValue)
				coord += " " + document.LineStore.CoordinateOptions.ElevName + "= " + document.LineStore.FormatHeight(pos.Z.Value);

			coordLabel.Text = coord;		
		}
		
		public void NoCoords()
		{
			coordLabel.Text = "";
		}
        
		private void OnCoordLabelClick (object sender, EventArgs e)
		{
			// Ok applico il riconetto solo se sono in un caso di disconnessione
			if (!tps.IsConnected)
			{
				RefreshConnection ();
				return;
			}
			
			if (tps.PortType == MIRITIA.Communication.PortType.Serial)
			{
                // On a serial port, a click reconnects only while the label contains the tpsStr[1]
                // text set by Update.
                if (coordLabel.Text.IndexOf(tpsStr[1]) >= 0)
					RefreshConnection ();
		    }
		}

        private void RefreshConnection ()
		{
			BaseActivity.CurrentActivity.RunOnUiThread(() =>
			{
                // The first delegate runs the reconnect in the background, the second runs when it
                // finishes, and the third runs on cancel.
                new WaitingDialogTask (BaseActivity.CurrentActivity,  tps.TPSProfile.Name, tpsStr[1], true,
                    delegate(WaitingDialogTaskUpdateMessage updateMessage, Java.Lang.String[] parms)
                    {
                        // Stays false if tps is null or the reconnect throws, because the catch
                        // swallows the exception.
                        bool retval = false;
                        try
                        {
                            if (tps != null)
                            {
                            reconnect = tps.PollingActive();
                            if (reconnect)
                            {
                                // This model has its busy flag cleared before polling stops.
                                if (tps is TPS_ZalnoLixZoom80)
                                    ((TPS_ZalnoLixZoom80)tps).IsTmBusy = false;
                                tps.StopPolling();
                            }
							
							retval = tps.Reconnect ();
                            }
                        }
                        catch { }
						
                        return retval;
                    },
                    delegate(bool b)
					{
						try
						{
                            // The alarm sound plays on the UI thread only when the reconnect left
                            // the instrument connected.
                            if (tps.IsConnected)
								BaseActivity.CurrentActivity.RunOnUiThread (delegate { MIRITIA.Core.Sound.PlaySound (MainActivity.AppActivity.PathSounds + "Alarm.ogg"); });
							
							if (reconnect)
								tps.StartPolling();
						}
						catch {	}
				    },
                    delegate
                    {
                        try
                        {
                            // Cancelling aborts the reconnect, but polling still resumes if it had
                            // been active.
                            tps.AbortReconnect();

                            if (reconnect)
                            {
                                tps.StartPolling();
                            }
                        }
                        catch { }
                }).Execute ("");
			});
		}
	}
}
