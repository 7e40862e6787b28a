/*
 * Shows the free-station measures held in activity.Measures as a list and lets the user remove
 * them or change how each one takes part in the result. Tapping a row highlights it and opens a
 * popup with one delete item; choosing it asks for confirmation, then the measure is removed, the
 * list is refreshed and activity.ApplyFreeStationResult is called. The tapped row index travels
 * from the popup click to the confirmation callback in popupMenu.Tag. The nested adapter draws
 * each measure with H and V use toggles and with values for one of three display modes shared by
 * all rows. Tapping a toggle or the title panel changes the measure or the mode, then calls
 * ApplyFreeStationResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;

using Java.IO;

using PopupMenu = MIRITIA.Components.UI.PopupMenu;

namespace XPAD.TPS
{
	public class FragmentFreeStation : Android.Support.V4.App.Fragment, MIRITIA.Components.UI.PopupWindows.IActionItemClickListener, MIRITIA.Components.UI.PopupWindows.IPopupDismissListener
	{
		private const short COLUMN_ENABLE = 1;

		public View view;
		/// <summary>
		/// Host activity: it supplies labels, the measure list, the station point and the recompute
		/// call. It is set by the second constructor or, failing that, in OnCreateView.
		/// </summary>
		private TPSStationSetup activity;
		private ListView m_ListView;
		private TextView m_TextView;
		private TextView m_TextView2;
		
		internal StationListAdapter adapter;
		/// <summary>
		/// Replaced on every row tap; its Tag holds that row's index, which both
		/// OnPopUpMenuItemClick and callbackProcess read back.
		/// </summary>
		internal PopupMenu popupMenu;
		
		/// <summary>
		/// Leaves activity null; OnCreateView fills it from the hosting Activity.
		/// </summary>
		public FragmentFreeStation()
		{
		}

		public FragmentFreeStation (TPSStationSetup activity)
		{			
			this.activity = activity;
		}
		
		public override void OnPause()
		{
			base.OnPause();
		}
				
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Covers the parameterless constructor. If the host is not a TPSStationSetup the cast
			// gives null and the Labels lookup below fails.
			if (activity == null)
				activity = Activity as TPSStationSetup;
			view = inflater.Inflate(Resource.Layout.layout_free_station_options, container, (false));
			
			PanelLabelInput panel = view.FindViewById<PanelLabelInput>(Resource.Id.PanelLabelInput);	
			panel.Caption = activity.Labels[(int)STR.STR_FREE_STATION_SELECT];
			
			// -----------------------------------
			
			m_ListView = (ListView)view.FindViewById(Resource.Id.fsoListView);
			m_TextView = (TextView)view.FindViewById(Resource.Id.fsoMessage);
			m_TextView2 = (TextView)view.FindViewById(Resource.Id.fsoMessage2);
			
			// -----------------------------------
			
			adapter = new StationListAdapter(activity, view.Context, Resource.Layout.item_free_station_item, activity.Measures, m_ListView);
			
			m_ListView.Adapter = adapter;
			// Clearing first and then selecting keeps a single highlighted row before the delete
			// popup opens for it.
			m_ListView.ItemClick += delegate(object sender, AdapterView.ItemClickEventArgs e) {
				adapter.ClearSelection();
				adapter.SelectPosition(e.Position, (true));
				popUpMenuShow(e.View, e.Position);
			};
			adapter.NotifyDataSetChanged();
			
			// -----------------------------------
			
			popupMenu = new PopupMenu((MIRITIA.Components.UI.BaseActivity)Activity, PopupMenu.PopupAnchor.Bottom);			
			
			return view;		
		}
		
		public void StoreData ()
		{					
		}
		
		public void RestoreData ()
		{			
		}
		
		/// <summary>
		/// Writes caller-supplied text into the two message lines. EmptyListMessage and
		/// NoResultMessage fill the same two views from labels.
		/// </summary>
		public void OKResultMessage (string sResult1, string sResult2)
		{
			m_TextView.Text = sResult1;
			m_TextView2.Text = sResult2;
		}
		
		public void EmptyListMessage ()
		{
			m_TextView.Text = activity.Labels[(int)STR.STR_FREE_STATION_EMPTY_LIST];
			m_TextView2.Text = activity.Labels[(int)STR.STR_FREE_STATION_EMPTY_LIST2];
		}
		
		public void NoResultMessage ()
		{
			m_TextView.Text = activity.Labels[(int)STR.STR_FREE_STATION_ZERO_RESULT];
			m_TextView2.Text = activity.Labels[(int)STR.STR_FREE_STATION_ZERO_RESULT2];
		}
		
		/// <summary>
		/// Redraws every row from the current measures and display mode.
		/// </summary>
		public void Update()
		{
			adapter.NotifyDataSetChanged();
		}
		
		/*    private function    */
		private void popUpMenuShow(Java.Lang.Object anchor, int selectedRow)
		{
		    // A fresh popup is built on each tap, so listeners and Tag never carry over from an
		    // earlier row.
		    popupMenu = new PopupMenu((MIRITIA.Components.UI.BaseActivity)Activity, PopupMenu.PopupAnchor.Auto);
			popupMenu.AddPopupItem(new PopupItem(0, activity.Labels[(int)STR.STR_DELETE], Resources.GetDrawable(Resource.Drawable.Content_download)));
			
			popupMenu.SetOnActionItemClickListener(this);
			popupMenu.SetOnDismissListener(this);
			
			// Associate the Index (i.e. selectedRow) to the menu
			popupMenu.Tag = selectedRow;
			
			// Tag is already set; the popup opens only when the index is a valid position in
			// Measures.
			if ((selectedRow >= 0) && (selectedRow < activity.Measures.Count))
				popupMenu.Show((View)anchor);
		}
		
		/**
        * OnPopupMenuItemClick
        *
        * @param source
        * @param pos
        * @param actionId
        *
        * @return
        */
		public void OnPopUpMenuItemClick (PopupWindows source, int pos, int actionId)
		{
			int selectedRow;
			// The only item added is built with 0 as its first argument, so any other actionId is
			// ignored.
			if (actionId != 0)
				return;
			selectedRow = (int)popupMenu.Tag;
			deleteMeasure(selectedRow);
		}
		
		/**
        * OnPopupDismiss
        *
        * @param void
        *
        * @return
        */
		public void OnPopupDismiss ()
		{
			adapter.ClearSelection();
		}
		
		/// <summary>
		/// Opens a yes/no warning whose text is the delete label, Common.CRCR, then the point name
		/// in brackets followed by '?'. The answer arrives later in callbackProcess. An
		/// out-of-range index just drops the highlight.
		/// </summary>
		private void deleteMeasure(int selectedRow)
		{			
			if ( (selectedRow >= 0) && (selectedRow < activity.Measures.Count) )
			{
				FieldbookMeasureTPS measure = activity.Measures[selectedRow];
			
				MIRITIA.Messages.MessageWarningYesNo(activity, activity.AppBar.Title, activity.Labels[(int)STR.STR_DELETE] + Common.CRCR + '[' + measure.PointName + ']' + '?', callbackProcess);			
			}
			else
				adapter.ClearSelection();
		}
		
		/// <summary>
		/// Reads the index from Tag again and checks its bounds a second time, because the list may
		/// change while the dialog is open. Remove takes the measure object, not the index. The
		/// index then points at the item that followed, or past the end if the last row was
		/// deleted; that is the row EnsureVisible scrolls to.
		/// </summary>
		void callbackProcess(MIRITIA.Messages.DialogButton button)
		{
			if (button == MIRITIA.Messages.DialogButton.Yes)
			{ 
				int selectedRow;
				selectedRow = (int)popupMenu.Tag;
				
				if ( (selectedRow >= 0) && (selectedRow < activity.Measures.Count) )
				{	
					FieldbookMeasureTPS measure = activity.Measures[selectedRow];

                    activity.Measures.Remove(measure);
                    adapter.NotifyDataSetChanged();
						
					activity.ApplyFreeStationResult(true, true);
					
					MIRITIA.Components.UI.Utils.EnsureVisible(m_ListView, selectedRow);
				}
			}
		}
				
		//*******************************
		//  FRAGMENT ADAPTER
		//*******************************
		
		internal class StationListAdapter : BaseAdapter<FieldbookMeasureTPS>
		{
			private TPSStationSetup activity;
			private int mLayout;
			private List<FieldbookMeasureTPS> mItems;
			private ListView mListView;
			private ImageView m_PointElemH;
			private ImageView m_PointElemV;
			private ImageView m_PointElemOP;
			private LinearLayout m_LLtitle;
			/// <summary>
			/// Selection per list position. SelectPosition clears it before setting, so it holds at
			/// most one entry at a time.
			/// </summary>
			private SparseBooleanArray m_PopupMenuItemSelected;
			
			/// <summary>
			/// One mode for the whole adapter, so all rows switch together. It starts at
			/// Coordinates and is cycled by m_LLtitle_Click.
			/// </summary>
			private DisplayMode TypeOfRev;
			
			internal enum DisplayMode
			{
				Distance = 0,
				Coordinates = 1,
				Angle = 2
			}
			
			public StationListAdapter(TPSStationSetup activity, Android.Content.Context context, int ViewLayout, List<FieldbookMeasureTPS> Items, ListView listView) : base()
			{
				this.activity = activity;
				
				mLayout = ViewLayout;
				mItems = Items;
				mListView = listView;
				
				m_PopupMenuItemSelected = new SparseBooleanArray();
				
				TypeOfRev = DisplayMode.Coordinates;
			}
			
			/// <summary>
			/// Uses the position as the id, so ids change when a measure is removed.
			/// </summary>
			public override long GetItemId(int position)
			{
				return position;
			}
			
			public override FieldbookMeasureTPS this[int position]
			{
				get { return mItems[position]; }
			}
						
			public override int Count
			{
				get { return mItems.Count; }
			}
						
			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				FieldbookMeasureTPS mis = mItems[position];
				
				View view;
				// Inflates a row only when there is no recycled view to reuse.
				if (convertView == null)
				{
					view = ((Android.App.Activity)activity).LayoutInflater.Inflate(Resource.Layout.item_free_station_item, parent, (false));
				}
				else
					view = convertView;
				
				// These fields are overwritten on every call, so they only ever hold the views of
				// the row bound last.
				m_PointElemH = view.FindViewById<ImageView>(Resource.Id.fs_oi_point_elem_h);
				m_PointElemV = view.FindViewById<ImageView>(Resource.Id.fs_oi_point_elem_v);
				m_PointElemOP = view.FindViewById<ImageView>(Resource.Id.fs_oi_point_elem_op);
				m_LLtitle = view.FindViewById<LinearLayout>(Resource.Id.fsoi_title_panel);
				// Handlers are attached only to new rows, so recycled rows never get a second
				// subscription. The handlers find their row with GetPositionForView instead of
				// capturing position, because a recycled view can show a different position later.
				if (convertView == null)
				{
					m_PointElemH.Click += m_PointElemH_Click;
					m_PointElemV.Click += m_PointElemV_Click;
					m_LLtitle.Click += m_LLtitle_Click;
				}
				
				TextView m_TextViewFreeStationCodeLabel = (TextView)view.FindViewById(Resource.Id.fs_oi_point_name);
				m_TextViewFreeStationCodeLabel.Text = mis.PointName;
				
				LinearLayout.LayoutParams layoutParamsModelNumber;
				// In landscape the name column gets a fixed width of 300 pixels and no weight; in
				// portrait it fills the row with weight 1.
				if (MIRITIA.Core.Utils.IsLandscape((MIRITIA.Components.UI.BaseActivity)activity) )
				{
					layoutParamsModelNumber = new LinearLayout.LayoutParams(300, (LinearLayout.LayoutParams.WrapContent), 0.0f);
					m_TextViewFreeStationCodeLabel.LayoutParameters = layoutParamsModelNumber;
				}
				else
				{
					layoutParamsModelNumber = new LinearLayout.LayoutParams((LinearLayout.LayoutParams.MatchParent), (LinearLayout.LayoutParams.WrapContent), 1.0f);
					m_TextViewFreeStationCodeLabel.LayoutParameters = layoutParamsModelNumber;
				}
				
				TextView m_TextViewFreeStationH = (TextView)view.FindViewById(Resource.Id.fs_oi_point_elem_h_label);
				TextView m_TextViewFreeStationV = (TextView)view.FindViewById(Resource.Id.fs_oi_point_elem_v_label);
				// Each toggle icon shows whether this measure's H or V component is used; the
				// click handlers flip these flags.
				if (mis.FreeStationUseH)
					m_PointElemH.SetImageResource(Resource.Drawable.ic_added);
				else
					m_PointElemH.SetImageResource(Resource.Drawable.ic_not_added);
				if (mis.FreeStationUseV)
					m_PointElemV.SetImageResource(Resource.Drawable.ic_added);
				else
					m_PointElemV.SetImageResource(Resource.Drawable.ic_not_added);
				
				// The third icon depends only on the display mode, not on the measure.
				switch (TypeOfRev)
				{
					case DisplayMode.Distance:
						m_PointElemOP.SetImageResource(Resource.Drawable.blank);
						break;
						
					case DisplayMode.Coordinates:
						m_PointElemOP.SetImageResource(Resource.Drawable.arrow_back_azim);
						break;
						
					case DisplayMode.Angle:
						m_PointElemOP.SetImageResource(Resource.Drawable.arrow_point_direction);
						break;
				}
				
				if (mis.FreeStationError)
				{
					// When a point is in error, the rows show only the bracketed labels and no
					// values. In Angle mode only the H line has a label; the V line is emptied.
					switch (TypeOfRev)
					{
						case DisplayMode.Distance:
							m_TextViewFreeStationH.Text = MIRITIA.Core.Common.B_ARROW + activity.Labels[(int)STR.STR_ERROR] + MIRITIA.Core.Common.E_ARROW;
							m_TextViewFreeStationV.Text = MIRITIA.Core.Common.B_ARROW + activity.Labels[(int)STR.STR_ERROR] + MIRITIA.Core.Common.E_ARROW;
							break;
							
						case DisplayMode.Coordinates:
							// In Coordinates mode an erroneous row shows the east and north axis
							// names. CoordOrderXY decides which one goes on the H line.
							string szX = MIRITIA.Core.Common.B_ARROW + activity.StationContext.LineStore.CoordinateOptions.EastName + MIRITIA.Core.Common.E_ARROW;
							string szY = MIRITIA.Core.Common.B_ARROW + activity.StationContext.LineStore.CoordinateOptions.NorthName + MIRITIA.Core.Common.E_ARROW;
							if (activity.StationContext.LineStore.CoordinateOptions.CoordOrderXY)
							{
								m_TextViewFreeStationH.Text = szX;
								m_TextViewFreeStationV.Text = szY;
							}
							else
							{
								m_TextViewFreeStationH.Text = szY;
								m_TextViewFreeStationV.Text = szX;
							}
							break;
							
						case DisplayMode.Angle:
							m_TextViewFreeStationH.Text = MIRITIA.Core.Common.B_ARROW + activity.Labels[(int)STR.STR_ERROR] + MIRITIA.Core.Common.E_ARROW;
							m_TextViewFreeStationV.Text = "";
							break;
					}
				}
				else
				{
					switch (TypeOfRev)
					{
						case DisplayMode.Distance:
							// Only non-error rows set V visible; the error branch leaves
							// visibility as it was.
							m_TextViewFreeStationV.Visibility = ViewStates.Visible;
							// HD is the 2D distance from PointAux1 to PointPos. VD is the absolute
							// Z difference, shown only when both heights have values; otherwise
							// the line holds just the bracketed label.
							m_TextViewFreeStationH.Text = MIRITIA.Core.Common.B_ARROW + activity.Labels[(int)STR.STR_HD] + ' ' + activity.StationContext.LineStore.FormatDistance(MIRITIA.Core.Maths.Distance2D(mis.PointPos, mis.PointAux1));
							if (mis.PointPos.Z.IsValue && mis.PointAux1.Z.IsValue)
								m_TextViewFreeStationV.Text = MIRITIA.Core.Common.B_ARROW + activity.Labels[(int)STR.STR_VD] + ' ' + activity.StationContext.LineStore.FormatHeight(Math.Abs(mis.PointPos.Z.Value - mis.PointAux1.Z.Value));
							else
								m_TextViewFreeStationV.Text = MIRITIA.Core.Common.B_ARROW + activity.Labels[(int)STR.STR_VD] + MIRITIA.Core.Common.E_ARROW;
							break;
						
						case DisplayMode.Coordinates:
							m_TextViewFreeStationV.Visibility = ViewStates.Visible;
							// Shows per-axis differences, PointPos minus PointAux1. For example, X
							// 105.0 and 100.0 give 5.0 on the east line. With CoordOrderXY the
							// east line goes on top.
							string szX = MIRITIA.Core.Common.B_ARROW + activity.StationContext.LineStore.CoordinateOptions.EastName + ' ' + activity.StationContext.LineStore.FormatDistance(mis.PointPos.X - mis.PointAux1.X);
							string szY = MIRITIA.Core.Common.B_ARROW + activity.StationContext.LineStore.CoordinateOptions.NorthName + ' ' + activity.StationContext.LineStore.FormatDistance(mis.PointPos.Y - mis.PointAux1.Y);
							if (activity.StationContext.LineStore.CoordinateOptions.CoordOrderXY)
							{
								m_TextViewFreeStationH.Text = szX;
								m_TextViewFreeStationV.Text = szY;
							}
							else
							{
								m_TextViewFreeStationH.Text = szY;
								m_TextViewFreeStationV.Text = szX;
							}
							break;
							
						case DisplayMode.Angle:
							m_TextViewFreeStationV.Visibility = ViewStates.Visible;
							// Takes the azimuths from the station to PointAux1 and to PointPos and
							// their difference, adjusted in degrees. Values above 180 are folded
							// down; for example, an adjusted 350 is shown as -10.
							double messimAngle = MIRITIA.Core.Maths.SegmentAzimut(activity.StationPoint.X, activity.StationPoint.Y, mis.PointAux1.X, mis.PointAux1.Y);
							double pointAngle = MIRITIA.Core.Maths.SegmentAzimut(activity.StationPoint.X, activity.StationPoint.Y, mis.PointPos.X, mis.PointPos.Y);
							double alpha = MIRITIA.Core.Maths.AdjustAngle(messimAngle - pointAngle, MIRITIA.Core.AngleType.atDegree);
							if (alpha > 180)
								alpha -= 360;
							m_TextViewFreeStationH.Text = MIRITIA.Core.Common.B_ARROW + activity.Labels[(int)STR.STR_ANGLE_TO_MERIDIAN] + ' ' + activity.StationContext.LineStore.FormatAngle(alpha);
							m_TextViewFreeStationV.Text = "";
							break;
					}						
				}						

				// Highlights only the position stored by SelectPosition; every other row gets the
				// normal background, so recycled views lose an old highlight.
				if (m_PopupMenuItemSelected != null)
				{
					if (m_PopupMenuItemSelected.Get(position) == true)
						view.SetBackgroundResource(Resource.Drawable.selector_list_focus_state);
					else
						view.SetBackgroundResource(Resource.Drawable.selector_list_normal_state);
				}
				else
					view.SetBackgroundResource(Resource.Drawable.selector_list_normal_state);
				
				return view;
			}
			
			/// <summary>
			/// Flips whether this measure's H component is used, then has the activity recompute.
			/// The icon's parent view is taken as the row passed to GetPositionForView.
			/// </summary>
			void m_PointElemH_Click (object sender, EventArgs e)
			{				
				View anchor = ((View) sender).Parent as View;
				int clickedPosition = mListView.GetPositionForView(anchor);
				FieldbookMeasureTPS mis = mItems[clickedPosition];
				
				// Toggle value
				if (mis.FreeStationUseH)
					mis.FreeStationUseH = (false);
				else
					mis.FreeStationUseH = (true);
				
				activity.ApplyFreeStationResult((true), (true));
			}
			
			/// <summary>
			/// Same as the H toggle, but for the V component.
			/// </summary>
			void m_PointElemV_Click (object sender, EventArgs e)
			{
				View anchor = ((View) sender).Parent as View;
				int clickedPosition = mListView.GetPositionForView(anchor);
				FieldbookMeasureTPS mis = mItems[clickedPosition];
				
				// Toggle value
				if (mis.FreeStationUseV)
					mis.FreeStationUseV = (false);
				else
					mis.FreeStationUseV = (true);
				
				activity.ApplyFreeStationResult((true), (true));
			}
			
			/// <summary>
			/// Cycles Distance to Coordinates to Angle and back to Distance for all rows, then
			/// calls ApplyFreeStationResult.
			/// </summary>
			void m_LLtitle_Click (object sender, EventArgs e)
			{
				switch (TypeOfRev)
				{
					case DisplayMode.Distance:
						TypeOfRev = DisplayMode.Coordinates;
						break;
					case DisplayMode.Coordinates:
						TypeOfRev = DisplayMode.Angle;
						break;
					case DisplayMode.Angle:
						TypeOfRev = DisplayMode.Distance;
						break;
					}
				View anchor = ((View) sender).Parent as View;
				int clickedPosition = mListView.GetPositionForView(anchor);
				activity.ApplyFreeStationResult((true), (true));
			}
			
			/// <summary>
			/// Drops the highlight and redraws; used when the popup is dismissed and before a new
			/// row is selected.
			/// </summary>
			public void ClearSelection()
			{
				m_PopupMenuItemSelected.Clear();
				this.NotifyDataSetChanged();
			}
			
			/// <summary>
			/// Clears first, so selecting a row always removes any previous highlight.
			/// </summary>
			public void SelectPosition(int pos, bool set)
			{
				m_PopupMenuItemSelected.Clear();
				m_PopupMenuItemSelected.Put(pos, set);
				this.NotifyDataSetChanged();
			}
		}
			
	} // end of "FragmentFreeStation" class
	
} // end of "XPAD.TPS" NameSpace
