/*
 * A fragment for choosing the position used by the inverse computation. It holds a switch and a
 * topo point picker that report to the host COGO_InversaGPS activity. Picking a point passes its
 * X, Y and Z to ComputeInversePoint and then redraws the map. The switch state and the chosen
 * point are copied into fields in OnPause, and RestoreState writes them back into the panels when
 * OnCreateView rebuilds the view.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using System;
using Java.IO;
using XPAD;
using MIRITIA.Components;
using MIRITIA.Core;
using MIRITIA.Collaborative;
using XPAD.Survey;
using MIRITIA.GMaps;
using XPAD.Cogo;
using Surveying;

namespace XPAD.Cogo
{
	/// <summary>
	/// Fragment for selecting the point used as position in the inverse computation
	/// </summary>
	public class InversaPosFragment : Android.Support.V4.App.Fragment
	{
		public View view = null;
		
		#region Vars

      COGO_InversaGPS inversaGps= null;

      CommandLineInvoker document= null;
      MIRITIA.Components.UI.PanelLabelInput panelLabelName= null;
      internal MIRITIA.Components.UI.PanelSwitchInput panelSwitchInput= null;
      internal PanelTopoPointInput panelTopoPointInput= null;
      bool positionSwitchChecked= false;
      TTopoPoint selectedPoint= null;      
		
		#endregion

		#region Constructor
			
		/// <summary>
		/// Fragments are re-created by the platform through this constructor, so document stays
		/// null on that path; OnCreateView takes inversaGps from the host activity.
		/// </summary>
		public InversaPosFragment ()
		{
			
		}

      /// <summary>
      /// Used when the host activity builds the fragment itself. The starting switch state and the
      /// preselected survey point are read from values in ResourceIds.
      /// </summary>
      public InversaPosFragment (COGO_InversaGPS activity)
      {
         inversaGps= activity;
         document= MainActivity.AppActivity.Document;
         
         positionSwitchChecked= ResourceIds.GetInt(346258) != 0;
         
         // A point is preselected only when the survey holds more topo points than the threshold
         // read here. Otherwise selectedPoint stays null and the picker starts empty.
         if (document.Survey.TopoPoints.Count>ResourceIds.GetInt(346262))
            {
               selectedPoint= document.Survey.TopoPoints[ResourceIds.GetInt(346266)] as TTopoPoint;
            }
      }

		#endregion

		#region Eventos

		public override void OnDestroy ()
		{
			base.OnDestroy ();
		}
			
		public override void OnResume ()
		{
			base.OnResume ();
		}

		public override void OnPause ()
		{
			base.OnPause();
         
         // Saves the panel state so that a later OnCreateView can restore it through RestoreState.
         // This needs the panels that OnCreateView created.
         positionSwitchChecked= panelSwitchInput.SwitchComponent.Checked;
         selectedPoint= panelTopoPointInput.PointSelected;  
		}
			
		#endregion
		
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Fills in the host activity when the platform re-created the fragment through the
			// parameterless constructor.
			inversaGps ??= (COGO_InversaGPS)Activity;
			// Registers this instance with the host only if no position fragment is registered
			// yet.
			inversaGps.PosFragment ??= this;
			view= inflater.Inflate (ResourceIds.GetInt(346210), container, ResourceIds.GetInt(346214) != 0);

         panelLabelName= view.FindViewById<MIRITIA.Components.UI.PanelLabelInput> (ResourceIds.GetInt(346218));
         panelSwitchInput= view.FindViewById<MIRITIA.Components.UI.PanelSwitchInput> (ResourceIds.GetInt(346222));
         panelTopoPointInput= view.FindViewById<PanelTopoPointInput> (ResourceIds.GetInt(346226));
         
         panelLabelName.Caption= inversaGps.FieldValues[ResourceIds.GetInt(346230)];
         panelSwitchInput.Caption = inversaGps.FieldValues[ResourceIds.GetInt(346234)];
         panelTopoPointInput.Caption = inversaGps.FieldValues[ResourceIds.GetInt(346238)];
         
         panelSwitchInput.SwitchComponent.OnChangedValue+= position_SwitchComponent_OnChangedValue;
         // Runs before the point handler is attached, so restoring the saved point does not reach
         // ComputeInversePoint through that handler.
         RestoreState();
         
         panelTopoPointInput.OnSelectedPoint+= CtrInversaPosPoint_OnSelectedPoint;
         
			return view;
		}
		
      /// <summary>
      /// Each branch sets the separator and point panel visibility from ResourceIds.
      /// </summary>
      void position_SwitchComponent_OnChangedValue (object sender, EventArgs e)
      {
         if (panelSwitchInput.SwitchComponent.Checked)
            {
               panelSwitchInput.Separator_Visibility = (ViewStates)ResourceIds.GetInt(346242);

               panelTopoPointInput.Visibility = (ViewStates)ResourceIds.GetInt(346246);
            }
         else
            {
               panelSwitchInput.Separator_Visibility = (ViewStates)ResourceIds.GetInt(346250);
               
               panelTopoPointInput.Visibility = (ViewStates)ResourceIds.GetInt(346254);
               
               // With the switch off, the inverse point is recomputed from whatever point is still
               // selected.
               CtrInversaPosPoint_OnSelectedPoint(panelTopoPointInput, null);
            }
      }

      void CtrInversaPosPoint_OnSelectedPoint (object sender, EventArgs e)
      {
         // No computation happens while no point is selected.
         if (panelTopoPointInput.PointSelected!=null)
            {
               inversaGps.ComputeInversePoint(panelTopoPointInput.PointSelected.PointPosition.X, panelTopoPointInput.PointSelected.PointPosition.Y, panelTopoPointInput.PointSelected.PointPosition.Z);
               inversaGps.RefreshMapView();
            }
      }

      /// <summary>
      /// Pushes the stored fields into the panels and redraws the map. The panels must already
      /// exist, so this only works after OnCreateView has looked them up.
      /// </summary>
      internal void RestoreState ()
      {
         panelSwitchInput.SwitchComponent.Checked = positionSwitchChecked;
         
         panelTopoPointInput.PointSelected = selectedPoint;
         
         inversaGps.RefreshMapView();
      }
	}
}
