/*
 * Reorders, transforms and resets the survey's topo points, and supplies the tab pages of the
 * survey data screen. Sorting, sign inversion, Z reset and flag clearing all work in place on
 * SurveyData.Survey.TopoPoints. The changing operations save each point to SurveyData.Database,
 * and most then refresh FirstPointsFragment and notify its adapter so the visible list matches.
 * The invert-sign dialog hands the chosen option value back to OnInvertSignMenuItemClick, which
 * tests it bit by bit. TabPageAdapter maps pager positions through MapPageIndex and creates page
 * fragments lazily, storing them on the host activity so later calls reuse them.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Core;
using Android.Locations;
using System.Text;
using Android.Util;
using System.Xml.Serialization;
using Android.Support.V4.App;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Survey
{
	public partial class JobSurveyDataActivity : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
	{
		/// <summary>
		/// Sorting runs only when the adapter holds more than one item, so with zero or one item
		/// the order, the button icon and ShouldSortTopoPoints all stay unchanged. Each case
		/// records the direction in ShouldSortTopoPoints, true for descending, and sets the action
		/// button's left drawable to an up or down arrow.
		/// </summary>
		private void SortTopoPoints(SortType sortType)
		{
			if(((BaseAdapter)this.FirstPointsFragment.PointsAdapter).Count > 1)
			{
				switch(sortType)
				{
				case SortType.DateAsc:
                    ShouldSortTopoPoints = false;
					TTopoPointsSortClassDate sortDate = new TTopoPointsSortClassDate();
					this.SurveyData.Survey.TopoPoints.Sort(sortDate);
					((TextView)FirstPointsFragment.ActionButton).SetCompoundDrawablesWithIntrinsicBounds(this.Resources.GetDrawable(Resource.Drawable.mnu_list_arrow_up), null, null, null);
					break;
					
				case SortType.DateDesc:
                    ShouldSortTopoPoints = true;
					TTopoPointsSortClassDate sortDateDesc = new TTopoPointsSortClassDate();
					sortDateDesc.bDesc = true;
					this.SurveyData.Survey.TopoPoints.Sort(sortDateDesc);
					((TextView)FirstPointsFragment.ActionButton).SetCompoundDrawablesWithIntrinsicBounds(this.Resources.GetDrawable(Resource.Drawable.mnu_list_arrow_down), null, null, null);
					break;
					
				case SortType.NameAsc:
                    ShouldSortTopoPoints = false;
					TTopoPointsSortClassName sortName = new TTopoPointsSortClassName();
					this.SurveyData.Survey.TopoPoints.Sort(sortName);
					((TextView)FirstPointsFragment.ActionButton).SetCompoundDrawablesWithIntrinsicBounds(this.Resources.GetDrawable(Resource.Drawable.mnu_list_arrow_up), null, null, null);
					break;
					
				case SortType.NameDesc:
                    ShouldSortTopoPoints = true; 
                    TTopoPointsSortClassName sortNameDesc = new TTopoPointsSortClassName();
					sortNameDesc.bDesc = true;
					this.SurveyData.Survey.TopoPoints.Sort(sortNameDesc);
					((TextView)FirstPointsFragment.ActionButton).SetCompoundDrawablesWithIntrinsicBounds(this.Resources.GetDrawable(Resource.Drawable.mnu_list_arrow_down), null, null, null);
					break;
					
				}
				// The list is sorted in place, so the fragment's list state is refreshed and its
				// adapter notified for the rows to redraw in the new order.
				FirstPointsFragment.RefreshListState();
				((BaseAdapter)FirstPointsFragment.PointsAdapter).NotifyDataSetChanged();
			}
		}
		
		/// <summary>
		/// Builds two entries from PageTitles[0] and PageTitles[1], carrying the Horizontal and
		/// Vertical option values, under the InvertCoordinate title, and routes clicks to
		/// OnQuickMenuItemClicked.
		/// </summary>
		private void ShowSortMenu()
		{
			List<QuickAction> DialogOptions = new List<QuickAction>();
			DialogOptions.Add(new QuickAction(PageTitles[0], (long)SearchOptions.Horizontal));
			DialogOptions.Add(new QuickAction(PageTitles[1], (long)SearchOptions.Vertical));
			MIRITIA.Components.UI.Dialogs.DialogMenuList(this, this.Resources.GetString(Resource.String.InvertCoordinate), DialogOptions,
													 false, false, this.Resources.GetDimensionPixelSize(Resource.Dimension.listview_item_height_small),
			                                         new Dialogs.DialogMenuListItemClick(OnQuickMenuItemClicked));
		}
		
		/// <summary>
		/// Each label joins a page title, the coordinate separator and the coordinate's name from
		/// the line store. The two page titles are also passed as the dialog's last arguments.
		/// </summary>
		public void ShowMenuInvertSignCoords_TopoPoint()
		{
			List<QuickAction> DialogOptions = new List<QuickAction>();
			// When the coordinate order is not XY, the northing label comes first; each label keeps
			// the option value of its own coordinate.
			if(SurveyData.LineStore.Coordinates.CoordOrderXY)
			{
				DialogOptions.Add(new QuickAction(PageTitles[0] + Sizes.coordinateSeparator + SurveyData.LineStore.Coordinates.EastName, (long)SearchOptions.Horizontal));
				DialogOptions.Add(new QuickAction(PageTitles[1] + Sizes.coordinateSeparator + SurveyData.LineStore.Coordinates.NorthName, (long)SearchOptions.Vertical));
			}
			else
			{
				DialogOptions.Add(new QuickAction(PageTitles[1] + Sizes.coordinateSeparator + SurveyData.LineStore.Coordinates.NorthName, (long)SearchOptions.Vertical));
				DialogOptions.Add(new QuickAction(PageTitles[0] + Sizes.coordinateSeparator + SurveyData.LineStore.Coordinates.EastName, (long)SearchOptions.Horizontal));
			}
			MIRITIA.Components.UI.OptionDialog.DialogOptionMenuList(this, this.Resources.GetString(Resource.String.InvertCoordinate), DialogOptions,
			                                                    Resource.Layout.action_list_item, false, false, (int)this.Resources.GetDimension(Resource.Dimension.actionitemwidth),
			                                                    new OptionDialog.DialogOptionMenuListItemClick(OnInvertSignMenuItemClick), PageTitles[0], PageTitles[1]);
		}

		/// <summary>
		/// The dialog's int value is cast back to SearchOptions. A value holding neither flag
		/// changes nothing and skips the refresh, while a value holding both flags negates X and Y
		/// together in one pass.
		/// </summary>
		private void OnInvertSignMenuItemClick(int iType)
		{
			SearchOptions options = (SearchOptions)iType;
			if(ChangesXCoordinate(options) || ChangesYCoordinate(options))
			{
				// Every point is saved right after its change, one database save per point, and
				// negating twice restores the original sign.
				for(int i = 0; i < this.SurveyData.Survey.TopoPoints.Count; i++)
				{
					if(ChangesXCoordinate(options))
					{
						((TTopoPoint)this.SurveyData.Survey.TopoPoints[i]).PointPosition.X *= -1;
					}
					if(ChangesYCoordinate(options))
					{
						((TTopoPoint)this.SurveyData.Survey.TopoPoints[i]).PointPosition.Y *= -1;
					}
					
					((TTopoPoint)this.SurveyData.Survey.TopoPoints[i]).Save(SurveyData.Database);
				}
				FirstPointsFragment.RefreshListState();
				((BaseAdapter)FirstPointsFragment.PointsAdapter).NotifyDataSetChanged();
			}
		}
		
		/// <summary>
		/// This is a mask test: it is true only when every bit of Horizontal is present, so a
		/// combined option value also passes.
		/// </summary>
		private bool ChangesXCoordinate(SearchOptions options)
		{
			return ((int)options & (int)SearchOptions.Horizontal) == (int)SearchOptions.Horizontal;
		}
		
		private bool ChangesYCoordinate(SearchOptions options)
		{
			return ((int)options & (int)SearchOptions.Vertical) == (int)SearchOptions.Vertical;
		}
		
		/// <summary>
		/// Sets the Z value of every point to zero, saves each point, and then redraws the list.
		/// </summary>
		private void ResetZCoordinates()
		{
			for(int i = 0; i < this.SurveyData.Survey.TopoPoints.Count; i++)
			{
				((TTopoPoint)this.SurveyData.Survey.TopoPoints[i]).PointPosition.Z.Value = 0;
				((TTopoPoint)this.SurveyData.Survey.TopoPoints[i]).Save(SurveyData.Database);
			}
			
			FirstPointsFragment.RefreshListState();
			((BaseAdapter)FirstPointsFragment.PointsAdapter).NotifyDataSetChanged();
		}
		
		/// <summary>
		/// ANDing with zero clears every flag bit. Each point is saved, but unlike the other point
		/// operations this one does not refresh the list.
		/// </summary>
		private void ClearPointFlags()
		{
			for(int i = 0; i < this.SurveyData.Survey.TopoPoints.Count; i++)
			{
				((TTopoPoint)this.SurveyData.Survey.TopoPoints[i]).PointFlags &= 0;
				
				((TTopoPoint)this.SurveyData.Survey.TopoPoints[i]).Save(SurveyData.Database);
			}
		}
		
		/// <summary>
		/// Holds the host activity so the fragments it creates are stored on, and shared with, that
		/// activity.
		/// </summary>
		public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
		{
			private JobSurveyDataActivity hostActivity;
			
			public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, JobSurveyDataActivity activity) : base(fm)
			{
				this.hostActivity = activity;
			}
			
			public override Android.Support.V4.App.Fragment GetItem(int position) {
				
				Android.Support.V4.App.Fragment frag = null;
				// The pager position is remapped before the switch, so the pager's tab order can
				// differ from the fixed case numbers below.
				position = hostActivity.MapPageIndex(position);
				
				switch (position) {
				case 0:
					// Cases 0 and 2 both build a TopoPointsFragment with the same arguments, but
					// they are separate instances kept in different fields.
					if(this.hostActivity.FirstPointsFragment == null)
					{
						this.hostActivity.FirstPointsFragment = new TopoPointsFragment(this.hostActivity, false);
						
					}
					frag = this.hostActivity.FirstPointsFragment;
					break;
				case 1:
					if(this.hostActivity.FieldBookPage == null) {
						this.hostActivity.FieldBookPage = new FieldBookFragment(this.hostActivity);
					}
					frag = this.hostActivity.FieldBookPage;
					break;
				case 2:
					if(this.hostActivity.SecondPointsFragment == null) {
						this.hostActivity.SecondPointsFragment = new TopoPointsFragment(this.hostActivity, false);
					}
					frag = this.hostActivity.SecondPointsFragment;
					break;
				case 3:
					if(this.hostActivity.CodesPage == null) {
						this.hostActivity.CodesPage = new CodesFragment(this.hostActivity);
					}
					frag = this.hostActivity.CodesPage;
					break;
				// Any other mapped index gets a new empty fragment that is not stored, so each
				// call creates a fresh one.
				default:
					frag = new Android.Support.V4.App.Fragment();
					break;
				}
				return frag;
			}
			
			/// <summary>
			/// The page count follows the length of Pages.
			/// </summary>
			public override int Count {
				
				get {
					return hostActivity.Pages.Length;
				}
			}
			
			/// <summary>
			/// Titles are indexed by the raw position, not the mapped one. The modulo keeps the
			/// index in range: with four pages, position 5 gives Pages[1] in upper case.
			/// </summary>
			public String GetTitle(int position) {				
				return hostActivity.Pages[position % hostActivity.Pages.Length].ToUpper();
			}
			
			/// <summary>
			/// Every tab is reported as visible.
			/// </summary>
			public bool IsVisible(int position) {
				return true;
			}
		}
	}
}
