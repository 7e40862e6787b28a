/*
 * Builds and refreshes the second page of a hidden-point survey screen, which takes a topo point
 * and up to three distances. OnCreateView inflates the layout and sets firstTime. The next Load
 * call then finds the panels, sets their captions, units and precision from the host activity's
 * document, and adds status icons. Every Load call then runs SetInterface, which shows or hides
 * the third distance and switches the icons according to the laser device's connection state.
 * Reset clears the point and the first two distances.
 */
using System;

using Android.Support.V4.App;
using Android.OS;
using Android.Views;
using Android.App;
using Android.Widget;
using Android.Content;
using Android.Content.PM;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Survey
{
    public class Page2Fragment : Android.Support.V4.App.Fragment
    {
        public Android.Views.View view;
		/// <summary>
		/// Stays false until a view is inflated. Load relies on OnCreateView having run, because
		/// the icon fields it uses stay null until then.
		/// </summary>
		private bool firstTime = false;
        internal HiddenPointsDistDist hostActivity;
		
		internal PanelTopoPointInput topoPointInput;
		internal PanelDistanceInput firstDistanceInput;
		internal PanelDistanceInput secondDistanceInput;
		internal PanelDistanceInput thirdDistanceInput;
		
		ImageView img_panel_topopointNoConn;
		ImageView img_panel_updistNoConn;
		ImageView img_panel_remdistNoConn;
		ImageView img_panel_remdist2NoConn;
		
		/// <summary>
		/// Leaves hostActivity null, and Load dereferences hostActivity throughout.
		/// </summary>
		public Page2Fragment()
		{
		}
		
		public Page2Fragment(HiddenPointsDistDist activity)
		{
			this.hostActivity = activity;
		}

        // Called to have the fragment instantiate its user interface view.
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflate the view for this fragment
            view = inflater.Inflate(Resource.Layout.frag_hiddenpoints_dist_dist_page2, container, false);
			// Each newly inflated view sets this flag, so a recreated view gets its panels set up
			// again on the next Load.
			firstTime = true;
            return view;
        }
		
		
		public void Load()
		{
			// Setup runs once per inflated view. Later Load calls only refresh the
			// connection-dependent state.
			if (firstTime) {
				
				PanelLabelInput panel_label = this.view.FindViewById<PanelLabelInput>(Resource.Id.panel_label);
				panel_label.Caption = hostActivity.Strings[81];
				
				topoPointInput = this.view.FindViewById<PanelTopoPointInput>(Resource.Id.panel_topopoint);
				topoPointInput.Caption = hostActivity.Strings[1];
				topoPointInput.OnSelectedPoint += new EventHandler(TopoPointSelected);
				topoPointInput.SelectDatumPoints = true;
				topoPointInput.EditComponent.Hint = hostActivity.Strings[6];
				
				// This extra flash icon is added only in landscape. It starts invisible, and
				// SetInterface never touches it.
				if (Utils.IsLandscape(hostActivity)) {
					this.img_panel_topopointNoConn = new ImageView(hostActivity);
			        this.img_panel_topopointNoConn.SetBackgroundResource(Resource.Drawable.FlashIcon);
					this.img_panel_topopointNoConn.Visibility = Android.Views.ViewStates.Invisible;
					this.topoPointInput.PanelView.AddView(this.img_panel_topopointNoConn);
				}

				this.firstDistanceInput = this.view.FindViewById<PanelDistanceInput>(Resource.Id.panel_updist);
				this.firstDistanceInput.Caption = hostActivity.Strings[64];
				this.firstDistanceInput.EditComponent.DistanceType = hostActivity.Document.LineStore.Units.Units;
				this.firstDistanceInput.EditComponent.DecDigits = (int)hostActivity.Document.LineStore.Precision.Distance;
				// The first distance rejects values below zero. The second and third have no
				// minimum and accept a blank field.
				this.firstDistanceInput.EditComponent.MinValue = 0;
				this.firstDistanceInput.EditComponent.CheckMinValue = true;
				
				this.secondDistanceInput = this.view.FindViewById<PanelDistanceInput>(Resource.Id.panel_remdist);
				this.secondDistanceInput.Caption = hostActivity.Strings[81];
				this.secondDistanceInput.EditComponent.DistanceType = hostActivity.Document.LineStore.Units.Units;
				this.secondDistanceInput.EditComponent.DecDigits = (int)hostActivity.Document.LineStore.Precision.Distance;
				this.secondDistanceInput.EditComponent.AcceptBlankField = true;
				this.secondDistanceInput.EditComponent.Text = "";
				
				this.thirdDistanceInput = this.view.FindViewById<PanelDistanceInput>(Resource.Id.panel_remdist2);
				this.thirdDistanceInput.Caption = hostActivity.Strings[82];
				this.thirdDistanceInput.EditComponent.DistanceType = hostActivity.Document.LineStore.Units.Units;
				this.thirdDistanceInput.EditComponent.DecDigits = (int)hostActivity.Document.LineStore.Precision.Distance;
				this.thirdDistanceInput.EditComponent.AcceptBlankField = true;
				// Copies the current value of page one's height panel. This happens only during
				// first setup, so later edits on page one are not picked up by later Load calls.
				this.thirdDistanceInput.EditComponent.Value = ((DoubleEdit)hostActivity.PageOne.heightDistancePanel.EditComponent).Value;
				
                // Icone para se mostrar quando não existe conexão bluetooth
                this.img_panel_updistNoConn = new ImageView(hostActivity);
                ((PanelInput)firstDistanceInput).PanelView.AddView(this.img_panel_updistNoConn);
				
                // These icons get their drawable only in SetInterface, which Load always runs
                // straight after setup.
                this.img_panel_remdistNoConn = new ImageView(hostActivity);
                ((PanelInput)secondDistanceInput).PanelView.AddView(this.img_panel_remdistNoConn);
				
                this.img_panel_remdist2NoConn = new ImageView(hostActivity);
                ((PanelInput)thirdDistanceInput).PanelView.AddView(this.img_panel_remdist2NoConn);				
				
                // Without clearing the flag, every Load would add another set of icons to the
                // panels.
                firstTime = false;
			}
			
			SetInterface();
		}
		
		
		void SetInterface()
		{
			// A missing LaserDisto counts as disconnected.
			bool isConnected = false;
			if (hostActivity.LaserDisto != null)
				isConnected = hostActivity.LaserDisto.IsConnected;
			
			// Invisible rather than Gone hides the third distance and the separator while keeping
			// their layout space.
			if (isConnected)
			{
                ((PanelInput)this.thirdDistanceInput).Visibility = Android.Views.ViewStates.Visible;
				((PanelInput)this.secondDistanceInput).Separator_Visibility = Android.Views.ViewStates.Visible;
				img_panel_updistNoConn.SetBackgroundResource(Resource.Drawable.FlashIcon);
				img_panel_remdistNoConn.SetBackgroundResource(Resource.Drawable.FlashIcon);
				img_panel_remdist2NoConn.SetBackgroundResource(Resource.Drawable.FlashIcon);
			}
			else
			{
                ((PanelInput)this.thirdDistanceInput).Visibility = Android.Views.ViewStates.Invisible;
				((PanelInput)this.secondDistanceInput).Separator_Visibility = Android.Views.ViewStates.Invisible;
				img_panel_updistNoConn.SetBackgroundResource(Resource.Drawable.NoFlashIcon);
				img_panel_remdistNoConn.SetBackgroundResource(Resource.Drawable.NoFlashIcon);
				img_panel_remdist2NoConn.SetBackgroundResource(Resource.Drawable.NoFlashIcon);
			}
		}
		
		
		/// <summary>
		/// Empty, so selecting a point triggers nothing on this page.
		/// </summary>
		void TopoPointSelected(object sender, EventArgs e) {
		}
		
		public void Reset()
		{
			// Uses panels assigned in Load, so Load must have run first. The label panel and the
			// third distance are left as they are.
			this.topoPointInput.PointSelected = null;
			((DoubleEdit)this.firstDistanceInput.EditComponent).Value = Double.NaN;
			((DoubleEdit)this.secondDistanceInput.EditComponent).Text = "";
		}
    }
}
