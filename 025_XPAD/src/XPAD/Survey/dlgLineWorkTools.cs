/*
 * Shows a grid of linework drawing tools as an Android activity and returns the chosen drawing
 * chain type to the activity that started it. OnCreate sets the layout and calls Execute. Execute
 * reads the GNSS flag from the starting intent and marks as checked the tool buttons whose type
 * equals the current document's DrawingChain.Type. It also wires the grid and the bottom bar to
 * this class's handlers. A tap on a grid cell puts the type matched to its position into
 * PARAM_DRAWING_TYPE, sets Result.Ok and finishes. The bottom bar handler finishes either with
 * Result.Ok and no data, or with Result.Canceled and DC_UNDEFINED.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Cad;
using XPAD;
using Core = MIRITIA.Core;

namespace XPAD.Survey
{
	/// <summary>
	/// Every exit path calls SetResult before Finish, and implementing ToolBar.IOnBarListener lets
	/// the bottom bar call OnBarItemClicked.
	/// </summary>
	[Activity(Label = "")]
	public class dlgLineWorkTools : BaseActivity, ToolBar.IOnBarListener
	{
		/// <summary>
		/// Intent extra key for a boolean read in Execute; true puts the vertex tool into the grid,
		/// while false or an absent extra leaves a hidden empty cell in its place.
		/// </summary>
		public const string PARAM_DRAWING_IS_GPS = "_isgps";
		/// <summary>
		/// Result extra key whose value is a DrawingChainType cast to int, set by
		/// ToolsGrid_ItemClick and by the ConfirmBarPosition branch of OnBarItemClicked.
		/// </summary>
		public const string PARAM_DRAWING_TYPE = "_drwType";

		/// <summary>
		/// Never assigned in this class, so it keeps the default 0 and OnBarItemClicked treats bar
		/// position 0 as cancel.
		/// </summary>
		internal short CancelBarPosition;
		private GridButtonView _toolsGrid;
		/// <summary>
		/// Backing list for the grid; its order fixes the positions that ToolsGrid_ItemClick maps
		/// to chain types.
		/// </summary>
		private ButtonGridList data;
		private bool _isGps;
		/// <summary>
		/// Localized strings for this dialog, indexed by LanguageManager constants and filled at
		/// the start of Execute.
		/// </summary>
		private string[] CellLabels;
		/// <summary>
		/// Read from Surveying.ResourceIds when the activity is constructed and narrowed to short;
		/// OnBarItemClicked compares bar positions against it.
		/// </summary>
		internal short ConfirmBarPosition = (short)Surveying.ResourceIds.GetInt(9484);
		/// <summary>The id of the hidden close button, the bar's third after its two first buttons.</summary>
		const int IdCloseMenu = 2;

		public dlgLineWorkTools() : base(AppBarOptions.None)
		{
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// The layout must be set before Execute runs, since Execute looks up the grid with
			// FindViewById.
			SetContentView(Resource.Layout.activity_linework_tools);

			Execute();
		}

		/// <summary>
		/// Builds the title, bottom bar and tool grid. The order of data.Add calls below is the
		/// position contract used by ToolsGrid_ItemClick.
		/// </summary>
		private void Execute()
		{
			// Must run first, because the title and every button label below index this array.
			CellLabels = LanguageManager.LoadStrings(LanguageManager.language.DialogLineworkTools);
			AppBar.Title = CellLabels[LanguageManager.AppBar.Title];

			// Defaults to false when the caller does not pass the extra.
			_isGps = Intent.GetBooleanExtra(PARAM_DRAWING_IS_GPS, false);

			// Two plain buttons fill the bar's first two slots, so the close button added next
			// takes the third.
			BottomBar.AddButton(new BottomBarButton());
			BottomBar.AddButton(new BottomBarButton());
			// Bar taps reach OnBarItemClicked through the listener registered right after this
			// call.
			BottomBar.AddButtonWithImage(IdCloseMenu, CellLabels[LanguageManager.DialogLineworkTools.IdCloseMenu], ViewStates.Gone, Surveying.ResourceIds.GetInt(8936));
			((ToolBar)BottomBar).RegisterBarListener(this);

			_toolsGrid = FindViewById<GridButtonView>(Resource.Id.layout_toolbox_linework_tools);
			_toolsGrid.SetVerticalSpacing(1);
			_toolsGrid.SetHorizontalSpacing(1);
			_toolsGrid.StretchMode = StretchMode.StretchColumnWidth;
			// Landscape uses 9 columns and portrait 6. With the trailing empty cells, the grid
			// holds 16 cells in landscape (rows of 9 and 7) and 15 in portrait (rows of 6, 6 and
			// 3).
			if (Core.Utils.IsLandscape(this))
			{
				_toolsGrid.SetNumColumns(9);
			}
			else
			{
				_toolsGrid.SetNumColumns(6);
			}
			_toolsGrid.ItemClick += ToolsGrid_ItemClick;

			data = new ButtonGridList();
			data.Clear();

			// The free-line item is added first and hidden, but it still occupies position 0,
			// which ToolsGrid_ItemClick maps to DC_FREE.
			var item12 = new ButtonGridItem();
			item12.ButtonType = ButtonGridType.CheckedButton;
			item12.Text = CellLabels[LanguageManager.DialogLineworkTools.IdFreeLine];
			item12.Visible = false;
			item12.Image = Resource.Drawable.xpad_toolbox_linework_free_line;
			item12.ResourceColor = Resource.Color.tool_button_menu_free_line_checked_selector;
			// Each checked-type button compares its own type with the document's current
			// DrawingChain.Type, so the button for the chain type already in use starts checked.
			item12.Checked = MainActivity.AppActivity.Document.DrawingChain.Type == DrawingChainType.DC_FREE;
			data.Add(item12);

			var itemA = new ButtonGridItem();
			itemA.ButtonType = ButtonGridType.CheckedButton;
			itemA.Text = CellLabels[LanguageManager.DialogLineworkTools.IdOrthogonalLine];
			itemA.Image = Resource.Drawable.xpad_toolbox_linework_orthogonal_line;
			itemA.ResourceColor = Resource.Color.tool_button_menu_orthogonal_line_checked_selector;
			itemA.Checked = MainActivity.AppActivity.Document.DrawingChain.Type == DrawingChainType.DC_ORTHOGONAL;
			itemA.Visible = true;
			data.Add(itemA);

			var item10 = new ButtonGridItem();
			item10.ButtonType = ButtonGridType.CheckedButton;
			item10.Text = CellLabels[LanguageManager.DialogLineworkTools.IdAlignedLine];
			item10.Image = Resource.Drawable.xpad_toolbox_linework_aligned_line;
			item10.ResourceColor = Resource.Color.tool_button_menu_aligned_line_checked_selector;
			item10.Checked = MainActivity.AppActivity.Document.DrawingChain.Type == DrawingChainType.DC_PARALLEL;
			item10.Visible = true;
			data.Add(item10);

			var item11 = new ButtonGridItem();
			item11.ButtonType = ButtonGridType.CheckedButton;
			item11.Text = CellLabels[LanguageManager.DialogLineworkTools.IdPolylineByChainages];
			item11.Image = Resource.Drawable.xpad_toolbox_linework_chainages;
			item11.ResourceColor = Resource.Color.tool_button_menu_chaining_axis_checked_selector;
			item11.Checked = MainActivity.AppActivity.Document.DrawingChain.Type == DrawingChainType.DC_CHAINING;
			item11.Visible = true;
			data.Add(item11);

			var item13 = new ButtonGridItem();
			item13.ButtonType = ButtonGridType.CheckedButton;
			item13.Text = CellLabels[LanguageManager.DialogLineworkTools.IdPolylineByOffsets];
			item13.Image = Resource.Drawable.xpad_toolbox_linework_offsets;
			item13.ResourceColor = Resource.Color.tool_button_menu_offsets_axis_checked_selector;
			item13.Checked = MainActivity.AppActivity.Document.DrawingChain.Type == DrawingChainType.DC_OFFSET;
			item13.Visible = true;
			data.Add(item13);

			var item14 = new ButtonGridItem();
			item14.ButtonType = ButtonGridType.CheckedButton;
			item14.Text = CellLabels[LanguageManager.DialogLineworkTools.IdPolylineByDistances];
			item14.Image = Resource.Drawable.xpad_toolbox_linework_distances;
			item14.ResourceColor = Resource.Color.tool_button_menu_distances_axis_checked_selector;
			item14.Checked = MainActivity.AppActivity.Document.DrawingChain.Type == DrawingChainType.DC_DISTANCES;
			item14.Visible = true;
			data.Add(item14);

			var item15 = new ButtonGridItem();
			item15.ButtonType = ButtonGridType.CheckedButton;
			item15.Text = CellLabels[LanguageManager.DialogLineworkTools.IdPolylineByBearings];
			item15.Image = Resource.Drawable.xpad_toolbox_linework_bearings;
			item15.ResourceColor = Resource.Color.tool_button_menu_bearings_axis_checked_selector;
			item15.Checked = MainActivity.AppActivity.Document.DrawingChain.Type == DrawingChainType.DC_AZIMUTHS;
			item15.Visible = true;
			data.Add(item15);

			var item16 = new ButtonGridItem();
			item16.ButtonType = ButtonGridType.CheckedButton;
			item16.Text = CellLabels[LanguageManager.DialogLineworkTools.IdPolylineByCoordinates];
			item16.Image = Resource.Drawable.xpad_toolbox_linework_coords;
			item16.ResourceColor = Resource.Color.tool_button_menu_coords_axis_checked_selector;
			item16.Checked = MainActivity.AppActivity.Document.DrawingChain.Type == DrawingChainType.DC_COORDINATES;
			item16.Visible = true;
			data.Add(item16);

			var item17 = new ButtonGridItem();
			item17.ButtonType = ButtonGridType.CheckedButton;
			item17.Text = CellLabels[LanguageManager.DialogLineworkTools.IdRotatePolyline];
			item17.Image = Resource.Drawable.xpad_toolbox_polyline_rotate;
			item17.ResourceColor = Resource.Color.tool_button_menu_rotate_polyline_checked_selector;
			item17.Checked = MainActivity.AppActivity.Document.DrawingChain.Type == DrawingChainType.DC_ROTATION;
			item17.Visible = true;
			data.Add(item17);

			var item18 = new ButtonGridItem();
			item18.ButtonType = ButtonGridType.CheckedButton;
			item18.Text = CellLabels[LanguageManager.DialogLineworkTools.IdPolylineFromPhoto];
			item18.Image = Resource.Drawable.xpad_toolbox_polyline_image;
			item18.ResourceColor = Resource.Color.tool_button_menu_photo_checked_selector;
			// The photo, intersection, arc and inflection items set no Checked value from the
			// current chain type.
			item18.Visible = true;
			data.Add(item18);

			var item19 = new ButtonGridItem();
			item19.ButtonType = ButtonGridType.CheckedButton;
			item19.Text = CellLabels[LanguageManager.DialogLineworkTools.IdPolylineByIntersections];
			item19.Image = Resource.Drawable.xpad_toolbox_polyline_intersections;
			item19.ResourceColor = Resource.Color.tool_button_menu_intersections_checked_selector;
			item19.Visible = true;
			data.Add(item19);

			// This slot always gets an item so that arcs and inflection points stay at positions
			// 12 and 13 in ToolsGrid_ItemClick. In GNSS mode it is the vertex tool, otherwise an
			// invisible empty cell.
			if (_isGps)
			{
				var item1 = new ButtonGridItem();
				item1.ButtonType = ButtonGridType.CheckedButton;
				item1.Text = CellLabels[LanguageManager.DialogLineworkTools.IdVertices];
				item1.Image = Resource.Drawable.dlgcontrolpoints_vertex;
				item1.ResourceColor = Resource.Color.tool_button_menu_selector_coords;
				item1.Checked = MainActivity.AppActivity.Document.DrawingChain.Type == DrawingChainType.DC_VERTEX;
				item1.Visible = true;
				item1.Enabled = true;
				data.Add(item1);
			}
			else
			{
				var item1 = new ButtonGridItem();
				item1.ButtonType = ButtonGridType.Button;
				// Although empty, hidden and a plain button, this cell keeps position 11, and a
				// click that reaches it still returns DC_VERTEX.
				item1.Text = "";
				item1.Visible = false;
				item1.Enabled = true;
				data.Add(item1);
			}

			// Unlike the tools above, the arc and inflection items set no ResourceColor.
			var item2 = new ButtonGridItem();
			item2.ButtonType = ButtonGridType.CheckedButton;
			item2.Text = CellLabels[LanguageManager.DialogLineworkTools.IdArcs];
			item2.Image = Resource.Drawable.dlgcontrolpoints_arc;
			item2.Visible = true;
			item2.Enabled = true;
			data.Add(item2);

			var item3 = new ButtonGridItem();
			item3.ButtonType = ButtonGridType.CheckedButton;
			item3.Text = CellLabels[LanguageManager.DialogLineworkTools.IdInflectionPoints];
			item3.Image = Resource.Drawable.dlgcontrolpoints_inflection;
			item3.Visible = true;
			item3.Enabled = true;
			data.Add(item3);


			// Landscape appends two empty cells and portrait one, after the last mapped tool.
			// These cells add no position that ToolsGrid_ItemClick maps to a type.
			if (Core.Utils.IsLandscape(this))
			{
				var itemEmpty1 = new ButtonGridItem();
				itemEmpty1.ButtonType = ButtonGridType.Button;
				itemEmpty1.Text = "";
				itemEmpty1.Visible = false;
				itemEmpty1.Enabled = true;
				data.Add(itemEmpty1);

				var itemEmpty2 = new ButtonGridItem();
				itemEmpty2.ButtonType = ButtonGridType.Button;
				itemEmpty2.Text = "";
				itemEmpty2.Visible = false;
				itemEmpty2.Enabled = true;
				data.Add(itemEmpty2);
			}
			else
			{
				var itemEmpty1 = new ButtonGridItem();
				itemEmpty1.ButtonType = ButtonGridType.Button;
				itemEmpty1.Text = "";
				itemEmpty1.Visible = false;
				itemEmpty1.Enabled = true;
				data.Add(itemEmpty1);
			}

			// The adapter takes the grid, the item list and a value read from
			// Surveying.ResourceIds; the three backgrounds below cover normal, selected and
			// checked items.
			GridAdapter gridAdapter = new GridAdapter(this, _toolsGrid, data, Surveying.ResourceIds.GetInt(9336));
			gridAdapter.BackgroundItemSelection = Resource.Drawable.lsebutton_box_blackwhite;
			gridAdapter.BackgroundItem = Resource.Drawable.lsebutton_box_black;
			gridAdapter.BackgroundItemChecked = Resource.Drawable.lsebutton_box_blackwhite;

			_toolsGrid.Adapter = gridAdapter;
		}

		/// <summary>
		/// A position matching neither CancelBarPosition nor ConfirmBarPosition does nothing and
		/// leaves the activity open.
		/// </summary>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (position == CancelBarPosition)
			{
				// This branch returns Result.Ok with no intent, so the caller receives no
				// PARAM_DRAWING_TYPE extra.
				SetResult(Result.Ok);
				Finish();

			}
			else if (position == ConfirmBarPosition)
			{
				// This branch returns Result.Canceled, still carrying DC_UNDEFINED as the type.
				Intent resultIntent = new Intent();
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_UNDEFINED);
				SetResult(Result.Canceled, resultIntent);
				Finish();
			}
		}

		private void ToolsGrid_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// Only unchecked items change: each becomes checked if it is the clicked one, while an
			// item that was already checked stays checked. The activity finishes right after, so
			// this state lasts only until it closes.
			for (int i = 0; i < data.Count; i++)
			{
				if (!(data[i].Checked))
				{
					data[i].Checked = (i == e.Position);
				}
			}

			Intent resultIntent = new Intent();

			// Positions follow the order of data.Add in Execute; for example, tapping the fourth
			// cell gives position 3 and returns DC_CHAINING. Positions past 13, which are the
			// trailing empty cells, add no extra.
			if (e.Position == 0)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_FREE);
			}
			else if (e.Position == 1)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_ORTHOGONAL);
			}
			else if (e.Position == 2)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_PARALLEL);
			}
			else if (e.Position == 3)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_CHAINING);
			}
			else if (e.Position == 4)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_OFFSET);
			}
			else if (e.Position == 5)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_DISTANCES);
			}
			else if (e.Position == 6)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_AZIMUTHS);
			}
			else if (e.Position == 7)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_COORDINATES);
			}
			else if (e.Position == 8)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_ROTATION);
			}
			else if (e.Position == 9)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_PHOTO);
			}
			else if (e.Position == 10)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_INTERSECTION);
			}
			else if (e.Position == 11)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_VERTEX);
			}
			else if (e.Position == 12)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_ARCS);
			}
			else if (e.Position == 13)
			{
				resultIntent.PutExtra(PARAM_DRAWING_TYPE, (int)DrawingChainType.DC_INFLECTION);
			}

			// Every grid click ends the dialog with Result.Ok, even when no type was put into the
			// intent.
			SetResult(Result.Ok, resultIntent);
			Finish();
		}
	}
}
