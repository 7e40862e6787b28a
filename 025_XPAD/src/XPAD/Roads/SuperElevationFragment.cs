/*
 * Shows an axis's superelevation entries in a list, with a label that takes the list's place when
 * there are none. The list adapter is bound directly to the host activity's Superelevations
 * collection, so any change to that collection needs NotifyDataSetChanged and UpdateViewVisibility
 * afterwards. Tapping the same row twice opens a popup menu whose Tag holds the row index. The
 * Properties action opens an editing activity, and Delete asks for confirmation before removing
 * the entry from the database and the list. SortSuperelevations reorders the entries by station
 * and saves every swap.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;
using XPAD;
namespace XPAD.Roads
{
    using A = Android; // inside the namespace: the global namespace also holds a namespace A (CryptoLicensing)
	public class SuperElevationFragment : Android.Support.V4.App.Fragment, MIRITIA.Components.UI.PopupWindows.IActionItemClickListener, MIRITIA.Components.UI.PopupWindows.IPopupDismissListener
	{
		private const short Cmnd_Properties = 0;
		private const short Cmnd_Delete = 1;
		
		public Android.Views.View view;

		/// <summary>
		/// Set by the constructor, or taken from Activity in OnCreateView when the fragment is
		/// recreated through the parameterless constructor; every other member reads the axis,
		/// strings and drawing through it.
		/// </summary>
		internal AxisActivity HostActivity;
		private Android.OS.Bundle m_savedInstanceState;
		internal Android.Widget.TextView TitleLabel;
		internal Android.Widget.ListView SuperElevationList;
		internal Surveying.ValueByStationAdapter ElevationAdapter;
		internal MIRITIA.Components.UI.PopupMenu ActionMenu;
		/// <summary>
		/// Position of the last tapped row; it starts at 0, so a first tap on row 0 opens the menu
		/// at once.
		/// </summary>
		private int m_iCurrentChoice;
		
		public SuperElevationFragment()
		{
		}
	
		/// <summary>
		/// The host activity is set through this constructor, or taken from the attached activity
		/// when the fragment is recreated; OnCreateView relies on
		/// HostActivity for the axis data, strings and drawing.
		/// </summary>
		public SuperElevationFragment(AxisActivity activity)
		{
			this.HostActivity = activity;
			this.m_savedInstanceState = new A.OS.Bundle();
		}
		
		/// <summary>
		/// HostActivity must be resolved before anything below, since the adapter, the title and
		/// the zoom all read from it.
		/// </summary>
		public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			if (this.HostActivity == null)
				this.HostActivity = this.Activity as AxisActivity;
			view = inflater.Inflate(Resource.Layout.superelevations, container, false);
			
			SuperElevationList = (Android.Widget.ListView)view.FindViewById(Resource.Id.listView1);
			
			ElevationAdapter = new Surveying.ValueByStationAdapter(this.HostActivity, this.HostActivity, Resource.Layout.super_elevation_item, this.HostActivity.m_Axis.Superelevations);
			SuperElevationList.Adapter = ElevationAdapter;
			SuperElevationList.ItemClick += m_lstView_OnItemClick;
			
			TitleLabel = (Android.Widget.TextView)view.FindViewById(Resource.Id.textView1);
			TitleLabel.Text = this.HostActivity.strList[690];
			
			// The title label and the list are switched here so that exactly one of them shows,
			// based on the current entry count.
			UpdateViewVisibility();
			
			ElevationAdapter.SetItemChecked(-1, false);
			this.HostActivity.Drawing.ZoomAll(false);
			return view;
		}
		
		internal void UpdateViewVisibility()
		{
			if (this.HostActivity.m_Axis.Superelevations.Count > 0)
			{
				TitleLabel.Visibility=ViewStates.Gone;
				SuperElevationList.Visibility=ViewStates.Visible;
			}
			else
			{
				TitleLabel.Visibility=ViewStates.Visible;
				SuperElevationList.Visibility=ViewStates.Gone;
			}
		}
		
		internal void SortSuperelevations(ref int values)
		{
			// Scratch holder used only to swap field values; the entries themselves stay where
			// they are in the collection.
			TValueByStation temp = new TValueByStation((uint)Surveying.ResourceIds.GetInt(37068));
			// The station of the tracked entry is remembered so that its new index can be reported
			// back through values after the swaps.
			double Key = HostActivity.m_Axis.Superelevations[values].Station;

			// Exchange sort: slot i is compared with every later slot, and the Station, ValueLeft
			// and ValueRight values are swapped whenever i holds the larger station. For example,
			// stations [30,10,20] with values=1 become [10,30,20] with values=0, and then
			// [10,20,30] with values still 0.
			for (int i = 0; i < this.HostActivity.m_Axis.Superelevations.Count - 1; ++i)
			{
				TValueByStation firstPair = HostActivity.m_Axis.Superelevations[i];
				for (int j = i + 1; j < this.HostActivity.m_Axis.Superelevations.Count; ++j)
				{
					TValueByStation secondPair = HostActivity.m_Axis.Superelevations[j];
					if (firstPair.Station > secondPair.Station)
					{
						temp.Station = firstPair.Station;
						temp.ValueLeft = firstPair.ValueLeft;
						temp.ValueRight = firstPair.ValueRight;

						firstPair.Station = secondPair.Station;
						firstPair.ValueLeft = secondPair.ValueLeft;
						firstPair.ValueRight = secondPair.ValueRight;

						secondPair.Station = temp.Station;
						secondPair.ValueLeft = temp.ValueLeft;
						secondPair.ValueRight = temp.ValueRight;
						
						// Both swapped entries are saved right away, so the database order of
						// values matches the list after each exchange.
						firstPair.Save(HostActivity.m_doc.m_LiteDatabaseXPad);
						secondPair.Save(HostActivity.m_doc.m_LiteDatabaseXPad);

						if (Key == secondPair.Station) values = this.HostActivity.m_Axis.Superelevations.IndexOf(secondPair);
						else if (Key == firstPair.Station) values = this.HostActivity.m_Axis.Superelevations.IndexOf(firstPair);
					}
				}
			}
		}
		
		#region ListView events
		/// <summary>
		/// The first tap on a row only selects it; a second tap on the same row opens the menu.
		/// </summary>
		private void m_lstView_OnItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			if (m_iCurrentChoice == e.Position)
			{
				// Show pop up
				PopUp(e.View, e.Position);
			}
			else
			{
				m_iCurrentChoice = e.Position;
			}

			ElevationAdapter.SetItemChecked(e.Position, false);
			ZoomToFit();
		}
		
		internal void ZoomToFit()
		{
			this.HostActivity.Drawing.ZoomAll(false);
		}
		
		public void UpdateList()
		{
			ElevationAdapter.NotifyDataSetChanged();
		}
		#endregion
		#region PopUp
		/// <summary>
		/// Events listener to selecting PopUp menu items
		/// </summary>
		/// <param name="source"></param>
		/// <param name="pos"></param>
		/// <param name="actionId"></param>
		public void OnPopUpMenuItemClick(MIRITIA.Components.UI.PopupWindows source, int pos, int actionId)
		{
			int iIndex;
		
			switch (actionId)
			{
				case Cmnd_Properties:
					// The Tag set in PopUp carries the row position, because the action id alone
					// does not say which entry the action is for.
					iIndex = (int)ActionMenu.Tag;
					Properties(iIndex);
					break;
					
				case Cmnd_Delete:
					iIndex = (int)ActionMenu.Tag;
					Delete(iIndex);
					break;
					
			}
		}

		public void OnPopupDismiss()
		{			
		}
		
		
		/// <summary>
		/// Displays the PopUp menu
		/// </summary>
		/// <param name="srcView"></param>
		/// <param name="pos"></param>
		private void PopUp(Android.Views.View srcView, int pos)
		{
			// If building or showing the menu throws, the tap ends quietly with no menu.
			try
			{
				ActionMenu = new MIRITIA.Components.UI.PopupMenu(this.HostActivity, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Bottom);
				ActionMenu.AddPopupItem(new MIRITIA.Components.UI.PopupItem(Cmnd_Properties, this.HostActivity.strList[691], this.Resources.GetDrawable(Surveying.ResourceIds.GetInt(37112))));
				ActionMenu.AddPopupItem(new MIRITIA.Components.UI.PopupItem(Cmnd_Delete, this.HostActivity.strList[115], this.Resources.GetDrawable(Surveying.ResourceIds.GetInt(37124))));
				
				ActionMenu.SetOnActionItemClickListener(this);
				ActionMenu.SetOnDismissListener(this);
				// The row position is stored on the menu and is read back by both actions and by
				// the delete confirmation.
				ActionMenu.Tag = pos;
				ActionMenu.Show(srcView);
			}
			catch{}
		}
		
		/// <summary>
		/// Call DataSuperElevation Activity to view the details of a given item (by index)
		/// </summary>
		/// <param name="iIndex"></param>
		private void Properties(int iIndex)
		{
			// The extras pass the entry index, a false flag and the axis index; the result comes
			// back to the host activity under RequestCodeSuperElevation.
			A.Content.Intent it = new A.Content.Intent(this.HostActivity, typeof(dlgSuperElevation));
			it.PutExtra(Surveying.StringTable.GetString2(8272), iIndex);
			it.PutExtra(Surveying.StringTable.GetString2(8313), false);
			it.PutExtra(Surveying.StringTable.GetString2(8358), this.HostActivity.AxisIndex);
			this.HostActivity.StartActivityForResult(it, AxisActivity.RequestCodeSuperElevation);
		}
		
		/// <summary>
		/// Invokes a confirmation dialog to remove an item (by index) from SuperElevations list
		/// </summary>
		/// <param name="iIndex"></param>
		private void Delete(int iIndex)
		{
			// Only asks for confirmation; the removal itself happens in OnResultDelete, which
			// reads the index again from ActionMenu.Tag.
			if (iIndex >=0 && iIndex < this.HostActivity.m_Axis.Superelevations.Count)
			{
				TValueByStation item = this.HostActivity.m_Axis.Superelevations[iIndex];
				// Ask a confirm before delete
				MIRITIA.Messages.MessageWarningYesNo(this.HostActivity, this.HostActivity.strList[684], this.HostActivity.strList[683], 
					new MIRITIA.Messages.MessageProc(OnResultDelete));
			}
		}
		
		/// <summary>
		/// Reponse to a deletion confirmation dialog
		/// </summary>
		/// <param name="iButton"></param>
		private void OnResultDelete(MIRITIA.Messages.DialogButton iButton)
		{
			switch ((short)iButton)
			{
				case (short)MIRITIA.Messages.DialogButton.Yes:
					// The dialog callback receives only the button, so the index comes from the
					// menu Tag, and the range is checked again.
					int iIndex = (int)ActionMenu.Tag;
					if (iIndex >= 0 && iIndex < this.HostActivity.m_Axis.Superelevations.Count)
					{
						// Erase from Axis in DB
						TValueByStation item = this.HostActivity.m_Axis.Superelevations[iIndex];
						// The entry is removed from the database before it is removed from the
						// in-memory list bound to the adapter.
						item.Delete(this.HostActivity.m_doc.m_LiteDatabaseXPad);
						this.HostActivity.m_Axis.Superelevations.Remove(item);
						
						// Update view
						if (iIndex == this.HostActivity.m_Axis.Superelevations.Count)
							iIndex -=1; // The last item was removed
						
						ElevationAdapter.SetItemChecked(iIndex, false); // Refresh Superelevations list
						ActionMenu.Tag = iIndex; // Set PopUp menu Tag
						
						this.HostActivity.Drawing.ZoomAll(false);
						this.ElevationAdapter.NotifyDataSetChanged();
						UpdateViewVisibility();
					}
					break;
			}
		}
		
		#endregion  PopUp 
		
	}

}
