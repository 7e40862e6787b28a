/*
 * Lets the user build a line-work template from attribute-only copies of the active line works and
 * save it as a .tpl file. GetMembers, called from OnCreate, fills _TempActiveLineworks and hands
 * that same list to LineWorkAdapter, so each add, duplicate, remove, reorder or clear the activity
 * makes shows up once the adapter is notified. Bottom-bar buttons drive these edits. Picking a
 * survey code and choosing the output file each go through a child activity, and their answers
 * come back in OnActivityResult. The adapter's check state marks the single highlighted row that
 * the move buttons act on, and a successful save returns the file path to the caller and closes.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.FileDialogs;
using Java.IO;
using Surveying;
using static Android.Widget.AdapterView;


namespace XPAD.Survey
{
	[Activity(Label = "")]
	public partial class dlgLineWorkSaveTemplate : BaseTabFormActivity, ToolBar.IOnBarListener
	{
		/// <summary>
		/// Bar positions follow the order of the AddButton calls in GetMembers: close, checklist,
		/// up, down, save. Adding or reordering buttons there means renumbering these.
		/// </summary>
		private const short IDM_CLOSE		= 0;	// Close
		private const short IDM_SELECT		= 1;	// Click to Choose
		private const short IDM_MOVEUP		= 2;	// Move up
		private const short IDM_MOVEDOWN	= 3;	// Move down
		private const short IDM_SAVE		= 4;	// Save


		/// <summary>
		/// OnCodeAction compares the index it receives against these two values; ICON_SAVE leads to
		/// code selection and ICON_SELECTALL empties the list.
		/// </summary>
		private const short ICON_SAVE		= 1;
		private const short ICON_SELECTALL	= 2;

		private const short ATTR_TYPELINE	= 1;
		private const short ATTR_TYPEPNT	= 2;

		/// <summary>
		/// Filled in GetMembers from the main activity; every later method reaches the line-work
		/// manager through it.
		/// </summary>
		internal CommandLineInvoker	document;
		/// <summary>
		/// Compared by reference in the adapter to pick the ic_sel_on icon. It starts as the
		/// manager's current line work, which is never one of the copies in _TempActiveLineworks,
		/// so no row shows as current until one is clicked, duplicated or left first after a
		/// removal.
		/// </summary>
		internal TLinework			SelectedLineWork;

		/// <summary>
		/// The working list. The adapter holds this same instance, so it must be changed in place
		/// and never reassigned, or the adapter would keep showing the old list.
		/// </summary>
		List<TLinework>		_TempActiveLineworks;

		ListView				_pList;
		LineWorkAdapter			_pAdapter;
		TextView				_vAdviw;

		/// <summary>
		/// Indices 0, 5, 6, 7, 8, 12 and 13 are read here, so the string array resource must hold
		/// at least 14 entries.
		/// </summary>
		string[]				_Strings;



		//
		//  Constructor.
		//
		public dlgLineWorkSaveTemplate()
			:base(AppBarOptions.None)
		{
		}

		//
		//  OnCreate()
		//
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// set view and templates
			SetContentView(Resource.Layout.dlgLineworkSaveTemplate);

			// Must follow SetContentView, because GetMembers looks up views in that layout.
			GetMembers();
		}
		/// <summary>
		///		Get the members for this dialog and setup the Bar and list.
		/// </summary>
		void GetMembers()
		{
			//  Get access to the document.
			document			= MainActivity.AppActivity.Document;
			SelectedLineWork	= document.LineWorkManager.CurrentLineWork;

			//  Load the strings used on this form.
			_Strings	=	MIRITIA.LanguageManager.LoadStrings(Resource.Array.dicDlgLineworkSaveTemplate);


			//  Set the appbar title
			AppBar.Title		=	_Strings[0];

			//  Set up the toolbar.
			BottomBar.AddButton( Resource.Drawable.ic_close );
			// Position 1, IDM_SELECT, which opens the quick-action menu.
			BottomBar.AddButton( Resource.Drawable.ic_cheklist );
			BottomBar.AddButton( Resource.Drawable.ic_arrow_up );
			BottomBar.AddButton( Resource.Drawable.ic_arrow_down );
			BottomBar.AddButton( Resource.Drawable.save );
			BottomBar.RegisterBarListener( this );

			//  Find the list.
			_pList			= FindViewById<ListView>(Resource.Id.lineworksTemplateList);

			_vAdviw			= FindViewById<TextView>(Resource.Id.vIdAdivew);

			//  Load the list of line works.
			GetList();

			//  Create the adapter for the list.
			_pAdapter = new LineWorkAdapter( this, this, _TempActiveLineworks);

			//  Set the list adapter.
			_pList.Adapter			=	_pAdapter;
			_pList.FastScrollEnabled = false;

			// A tap both sets SelectedLineWork and moves the check highlight to that row.
			_pList.ItemClick+=_pList_ItemClick;
			_vAdviw.Text =_Strings[5];

			// Called after the adapter is set, so an empty list shows the advice text instead of a
			// blank list.
			ShowAdiv();
		}

		/// <summary>
		/// Raises the bar item clicked event.
		/// </summary>
		/// <param name="sender">Sender.</param>
		/// <param name="position">Position.</param>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			// Close leaves the template unsaved and reports Canceled to the caller.
			if (position == IDM_CLOSE)
			{
				SetResult( Result.Canceled );
				Finish();
			}
			else if(position == IDM_SELECT)
				OnSelectAttribute();
			else if(position == IDM_MOVEUP)
				OnMoveUp();
			else if(position == IDM_MOVEDOWN)
				OnMoveDown();
			else if( position == IDM_SAVE)
				OnSaveTemplate();
		}

		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Only a successful answer from SelectSurveyCode adds a row, and only for codes of
			// type DEFAULT; other types, a null extra or a cancel leave the list unchanged.
			if (requestCode == RequestCodes.SurveyCodeCode && resultCode == Result.Ok)
			{
				if (data != null)
				{
					SurveyCode code = data.GetSerializableExtra(SelectSurveyCode.PARAM_SELECTED_SURVCODE) as SurveyCode;

					if (code != null && code.Type == SurveyCodeType.DEFAULT)
					{
						// add a line work for the chosen code
						SetNewCode(code);
					}
				}
			}
			else if(requestCode == RequestCodes.RequestSaveFileCode && resultCode == Result.Ok)
			{
				// Reached when the save-file chooser returns Ok, carrying the path the user
				// picked.
				string fileLineTemplate= data.GetStringExtra(SaveFileActivity.PARAM_SELECTED_FILE);
				SaveLineTemplate(fileLineTemplate);
			}
		}

		private void _pList_ItemClick(object sender, ItemClickEventArgs e)
		{
			TLinework lineData = _TempActiveLineworks[e.Position];

			if (SelectedLineWork != lineData)
			{
				SelectedLineWork = lineData;
			}
			_pAdapter.SetItemSelected(e.Position, true);
			_pAdapter.NotifyDataSetChanged();
		}
		/// <summary>
		///		Read in the active line workds.
		/// </summary>
		void GetList()
		{
			// Rebuilt from scratch, so any earlier working list is discarded.
			_TempActiveLineworks = new List<TLinework>();

			for (int i = 0; i < document.LineWorkManager.ActiveLineworks.Count; i += 1)
			{
				// Keeps only entries that are both Active and have a Polyline. Each one is copied
				// into a fresh TLinework with a new PolylineEntity holding layer, colour, label
				// and ExtraValue but no vertices, so editing the template never touches the
				// document's own line works.
				if (document.LineWorkManager.ActiveLineworks[i].Active)
				{
					if (document.LineWorkManager.ActiveLineworks[i].Polyline != null)
					{
						TLinework lnwData = new TLinework();

						PolylineEntity lne = new PolylineEntity();

						// The same flag value and spline-fit setting are used in DuplicateLineWork
						// and SetNewCode, so every row in the template is built alike.
						lne.SecondaryFlags = (uint)(1 + 2 + 0x3000);

						lne.SavesVerticesSeparately = true;
						lne.LayerIndex = document.LineWorkManager.ActiveLineworks[i].Polyline.LayerIndex;
						lne.ColorIndex = document.LineWorkManager.ActiveLineworks[i].Polyline.ColorIndex;
						lne.Label = document.LineWorkManager.ActiveLineworks[i].Polyline.Label;

						lne.IsSplineFit = true;
						lne.ExtraValue = document.LineWorkManager.ActiveLineworks[i].Polyline.ExtraValue;

						lnwData.Polyline = lne;

						_TempActiveLineworks.Add(lnwData);
					}
				}
			}
		}
		/// <summary>
		///		Select a menu item
		/// </summary>
		void OnSelectAttribute()
		{
			List<QuickAction>	actions = new List<QuickAction>();

			actions.Add( new QuickAction( _Strings[6], ICON_SELECTALL ) );
			actions.Add( new QuickAction( _Strings[7], ICON_SAVE ) );

			// OnCodeAction receives the chosen item's index once the user picks an entry.
			Dialogs.DialogMenuList(	this, 
				_Strings[8], 
				actions,
				false,
				true,
				(int)Resources.GetDimension(Resource.Dimension.quickActionWidth),
				new Dialogs.DialogMenuListItemClick(OnCodeAction) );
		}
		/// <summary>
		///		Menu
		/// </summary>
		/// <param name="index"></param>
		void OnCodeAction(int index)
		{
			if (index == ICON_SAVE )
			{
				Intent intent = new Intent(this, typeof(SelectSurveyCode));
				StartActivityForResult(intent, RequestCodes.SurveyCodeCode);
				return;
			}

			if (index == ICON_SELECTALL )
			{
				// Empties the whole working list; ShowAdiv then swaps the list view for the advice
				// text.
				_TempActiveLineworks.Clear();
				_pAdapter.NotifyDataSetChanged();
				ShowAdiv();
			}
		}
		/// <summary>
		///		Duplicate the line work at the given position.
		/// </summary>
		/// <param name="position"></param>
		internal void DuplicateLineWork(int position)
		{               
			TLinework		lineData;
			TLinework		lineDataTemp;

			// Reached from a row's duplicate icon.
			lineData = _TempActiveLineworks[ position ];

			if (lineData != null) 
			{
				lineDataTemp = new TLinework();

				PolylineEntity lne = new PolylineEntity();

				lne.SecondaryFlags = (uint)(1 + 2 + 0x3000);

				lne.SavesVerticesSeparately = true;
				lne.LayerIndex = lineData.Polyline.LayerIndex;
				lne.ColorIndex = lineData.Polyline.ColorIndex;
				lne.Label = lineData.Polyline.Label;

				lne.IsSplineFit = true;
				// Unlike GetList, the copy does not reuse the source's ExtraValue. It gets a
				// number that the manager computes from the current working list and the label, so
				// two rows sharing a code can be numbered apart.
				lne.ExtraValue = document.LineWorkManager.GetLineWorkNumber( _TempActiveLineworks, lne.Label );

				lineDataTemp.Polyline = lne;

				// The copy goes to the top and becomes both SelectedLineWork and the checked row.
				// For example, duplicating row 3 of 5 gives 6 rows, with the new row at 0 and the
				// source moved to row 4.
				_TempActiveLineworks.Insert( 0, lineDataTemp );

				SelectedLineWork = lineDataTemp;

				_pAdapter.SetItemSelected(0, true);
				_pAdapter.NotifyDataSetChanged();
				ShowAdiv();
			}
		}
		/// <summary>
		///		Add a new line work for the given code.
		/// </summary>
		/// <param name="pCode"></param>
		void SetNewCode(SurveyCode pCode)
		{
			//  Create a new Lnw procedure.
			TLinework		lineData = new TLinework();

			PolylineEntity lne = new PolylineEntity();

			lne.SecondaryFlags = (uint)(1 + 2 + 0x3000);
			lne.SavesVerticesSeparately = true;

			lne.LayerIndex = pCode.LayerID;

			// Code colours below 1 fall back to the layer default. For example, a code with Color
			// 0 gets EntityLayer.DefaultColor, while Color 5 is kept as 5.
			if (pCode.Color < 1)
			{
				lne.ColorIndex = EntityLayer.DefaultColor;
			}
			else
			{
				lne.ColorIndex = pCode.Color;
			}
			lne.Label = pCode.Code;

			lne.IsSplineFit = true;
			// Numbered the same way as a duplicate, against the rows already in the working list.
			lne.ExtraValue = document.LineWorkManager.GetLineWorkNumber( _TempActiveLineworks, lne.Label );

			lineData.Polyline = lne;

			// New codes go to the top and take the check highlight; SelectedLineWork is left as it
			// was.
			_TempActiveLineworks.Insert(0, lineData);
			_pAdapter.SetItemSelected(0, true);
			_pAdapter.NotifyDataSetChanged();
			ShowAdiv();
		}
		/// <summary>
		///		Remove the line work at the given position.
		/// </summary>
		/// <param name="position"></param>
		internal void RemoveLineWork(int position)
		{
			TLinework		lineData;

			lineData = _TempActiveLineworks[position];

			if (lineData != null)
			{
				if (lineData.Polyline != null)
				{
					// Removes by reference, then hands both the selection and the highlight to the
					// new first row. When the list becomes empty, SelectedLineWork is cleared and
					// the advice text shows.
					_TempActiveLineworks.Remove(lineData);
					if (_TempActiveLineworks.Count > 0)
					{
						SelectedLineWork = _TempActiveLineworks[0];
						_pAdapter.SetItemSelected(0, true);
					}
					else
						SelectedLineWork = null;
					_pAdapter.NotifyDataSetChanged();
					ShowAdiv();
				}
			}
		}
		/// <summary>
		///		Move up the selected item.
		/// </summary>
		void OnMoveUp()
		{       
			MoveUpDown( true );
		}
		/// <summary>
		///		Move down the selected item.
		/// </summary>
		void OnMoveDown()
		{       
			MoveUpDown( false );
		}
		/// <summary>
		///		Move the item up or down
		/// </summary>
		/// <param name="bUp"></param>
		void MoveUpDown(bool bUp)
		{
			// This is the only checked row, because SetItemSelected always keeps at most one. With
			// nothing checked the property returns 0, so the move acts on the first row.
			int	pos	= _pAdapter.FirstCheckedPosition;

			if (bUp) 
			{      //  Move Up.
				// Example: with 4 rows and row 2 checked, rows 2 and 1 swap places and the
				// highlight follows to row 1. When row 0 is checked, nothing moves.
				if (pos > 0) 
				{
					TLinework tempData = _TempActiveLineworks[pos];

					_TempActiveLineworks[pos] = _TempActiveLineworks[pos - 1];
					_TempActiveLineworks[pos - 1] = tempData;

					_pAdapter.ClearSelection();
					_pAdapter.SetItemSelected(pos - 1, true);
				}
			} 
			else 
			{     //  Move down.
				// The last row cannot move down; with 4 rows, a checked row 3 fails the test 3 <
				// 3.
				if (pos < _TempActiveLineworks.Count - 1)
				{
					TLinework tempData = _TempActiveLineworks[pos];

					_TempActiveLineworks[pos] = _TempActiveLineworks[pos + 1];
					_TempActiveLineworks[pos + 1] = tempData;

					// ClearSelection and SetItemSelected each call NotifyDataSetChanged, which
					// redraws the swapped rows, so no separate refresh is needed here.
					_pAdapter.ClearSelection();
					_pAdapter.SetItemSelected(pos + 1, true);
				}
			}
		}
		
		void OnSaveTemplate()
		{
			Intent saveFile				= new Intent(this, typeof(SaveFileActivity));
			// Suggests the document's own path with a .tpl extension; Path.ChangeExtension turns
			// "/jobs/site.dat" into "/jobs/site.tpl".
			saveFile.PutExtra(SaveFileActivity.PARAM_SELECTED_FILE, Path.ChangeExtension( document.FilePath, ".tpl") );
			saveFile.PutExtra(SaveFileActivity.PARAM_FILTER, "tpl|*.tpl");
			saveFile.PutExtra(SaveFileActivity.PARAM_CLOUD_APPFOLDER, CommandLineInvoker.CloudClientId + "/" + CommandLineInvoker.AppFolder);
			saveFile.PutExtra(SaveFileActivity.PARAM_EXTENSIONS_DESCR, CommandLineInvoker.CloudClientId);

			// An existing template file is not overwritten without asking.
			saveFile.PutExtra(SaveFileActivity.PARAM_CONFIRM_OVERWRITE, true);

			// The chosen path comes back through OnActivityResult to SaveLineTemplate.
			StartActivityForResult(saveFile,RequestCodes.RequestSaveFileCode);
		}

		void SaveLineTemplate( string pFileName )
		{
			// The rows are saved in their current list order. On failure a warning shows and the
			// dialog stays open, so the user can try another file.
			if( document.LineWorkManager.SaveLineworksTemplate( _TempActiveLineworks, pFileName ) )
			{
				MIRITIA.Core.Toast.MakeText(this, _Strings[12], ToastLength.Short).Show();

				// The saved file goes back under the file chooser's key: the caller loads it as the template.
				SetResult( Result.Ok, new Intent().PutExtra( OpenFileActivity.PARAM_SELECTED_FILE, pFileName ) );

				Finish();
			}
			else
			{
				Messages.MessageWarningOK(this, AppBar.Title, _Strings[13] );
			}

		}
		/// <summary>
		///		Show the list, or the advice text when the list is empty.
		/// </summary>
		void ShowAdiv()
		{
			if (_TempActiveLineworks.Count > 0)
			{
				// The empty-list branch makes the list Invisible rather than Gone, so it keeps its
				// space in the layout.
				_vAdviw.Visibility = ViewStates.Gone;
				_pList.Visibility = ViewStates.Visible;
			}
			else
			{
				_vAdviw.Visibility = ViewStates.Visible;
				_pList.Visibility = ViewStates.Invisible;
			}
		}

		private class LineWorkAdapter : BaseAdapter<TLinework>
		{
			dlgLineWorkSaveTemplate		_pParent;
			List<TLinework>				_Cells;

			public LineWorkAdapter(dlgLineWorkSaveTemplate activity, Context context, List<TLinework> cells)
				: base()
			{
				_pParent			= activity;
				_Cells    = cells;

				// One check state per position. SparseBooleanArray.Get returns false for positions
				// never set, so every row starts unchecked.
				mCheckStates = new SparseBooleanArray();
			}

			public override long GetItemId(int position)
			{
				// Ids are plain positions, so a row's id changes whenever rows are inserted,
				// removed or swapped.
				return position;
			}

			public override TLinework this[int position]
			{
				get { return _Cells[position]; }
			}

			public override int Count
			{
				get { return _Cells.Count; }
			}

			private SparseBooleanArray mCheckStates;

			/// <summary>
			///		Position of the first checked item, used for the highlight.
			/// </summary>
			/// <value>The check position.</value>
			public int FirstCheckedPosition 
			{
				get
				{
					// Starts at 0, so when no row is checked the result is 0 rather than a "none"
					// marker.
					int position=0;

					bool checkState = false;

					for (int x = 0; x < Count; x++)
					{
						checkState = mCheckStates.Get(x);
						if (checkState)
						{
							position = x;
							break;
						}
					}
					return position;
				}
			}

			internal void UpdateLineWorks( List<TLinework> cells)
			{
				// Swaps in another list and redraws. The activity's own methods keep editing
				// _TempActiveLineworks, so after this call those edits would no longer appear
				// here.
				_Cells = cells;
				NotifyDataSetChanged();
			}

			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				View	view;
				LineWorkViewHolder viewHolder = null;

				// Rows are built once and then recycled. The holder stored in Tag avoids repeated
				// view lookups, and the hidden widgets and click handlers are set up only at
				// inflation, so each handler is attached once per row view.
				if (convertView == null)
				{
					// Inflate the layout linworks at this (ListView) position.
					view = _pParent.LayoutInflater.Inflate(Resource.Layout.dlgLineworkSaveTemplate_linework_item, parent, false) as LinearLayout;
					viewHolder = new LineWorkViewHolder();

					viewHolder.CurrentIcon   = view.FindViewById<ImageView>(Resource.Id.imgLnRight);
					viewHolder.ShapeIcon     = view.FindViewById<ImageView>(Resource.Id.imgLnType);
					viewHolder.ExtraIcon     = view.FindViewById<ImageView>(Resource.Id.imgSel);
					viewHolder.DeleteIcon    = view.FindViewById<ImageView>(Resource.Id.imgEdit);
					viewHolder.DuplicateIcon = view.FindViewById<ImageView>(Resource.Id.imgDel);

					viewHolder.NumberText    = view.FindViewById<TextView>(Resource.Id.txtLn);
					viewHolder.CodeText      = view.FindViewById<TextView>(Resource.Id.txtLnCode);
					viewHolder.DetailText    = view.FindViewById<TextView>(Resource.Id.txtLineDesc);

					viewHolder.MenuButton    = view.FindViewById<ImageButton>(Resource.Id.btnFlDwnListLineFieldWork);

					viewHolder.DeleteIcon.Visibility 				= ViewStates.Gone;
					viewHolder.DuplicateIcon.Visibility 			= ViewStates.Gone;
					viewHolder.MenuButton.Visibility 				= ViewStates.Gone;
					viewHolder.DetailText.Visibility 				= ViewStates.Gone;
					viewHolder.ShapeIcon.Visibility 				= ViewStates.Gone;
					viewHolder.ExtraIcon.Visibility 				= ViewStates.Gone;
					viewHolder.DeleteIcon.Clickable 				= false;
					viewHolder.DuplicateIcon.Clickable 				= false;
					viewHolder.DeleteIcon.Click 					+= OnDeleteClick;
					viewHolder.DuplicateIcon.Click 					+= OnDuplicateClick;

					view.Tag = viewHolder;
				}
				else
				{
					// Recycle an existing view.
					view		= convertView;
					viewHolder	= view.Tag as LineWorkViewHolder;
				}

				TLinework ln = _Cells[position];

				if (viewHolder != null)
				{

					// The shape icon is chosen from PointCount, but ShapeIcon is hidden at
					// inflation, so the choice does not show.
					if( ln.PointCount == 0)
					{
						viewHolder.ShapeIcon.SetImageResource(Resource.Drawable.ic_lnwbyresticon);
					}
					else
					{
						viewHolder.ShapeIcon.SetImageResource(Resource.Drawable.ic_lnwbydisticon);
					}
					// The row label is the fixed prefix followed by the line-work number; the code
					// text sits beside it.
					viewHolder.NumberText.Text 			=	ConstantsXPAD.CSTOPO.number + ln.Number.ToString();
					viewHolder.CodeText.Text  			= ln.Code;

					if (_pParent.SelectedLineWork == ln)
					{
						viewHolder.CurrentIcon.SetImageResource(Resource.Drawable.ic_sel_on);
					}
					else
					{
						viewHolder.CurrentIcon.SetImageResource(Resource.Drawable.ic_sel_off);
					}

					// The checked row, the one the move buttons act on, is drawn in blue_5 and
					// every other row in light_blue_1. This is separate from the current-line icon
					// above.
					if (mCheckStates != null && mCheckStates.Get(position))
					{
						view.SetBackgroundResource(Resource.Color.blue_5);
					}
					else
					{
						view.SetBackgroundResource(Resource.Color.light_blue_1);
					}
				}
				return view;
			}

			/// <summary>
			///		Event handler for the delete click.
			/// </summary>
			void OnDeleteClick(object sender, EventArgs args)
			{
				// Takes the icon's parent as the row view and asks the list for that row's
				// position, which is then passed to the activity.
				View content = (sender as View).Parent as View;
				int position = _pParent._pList.GetPositionForView( content );
				_pParent.RemoveLineWork( position );
			}
			/// <summary>
			///		Event handler for the duplicate click.
			/// </summary>
			void OnDuplicateClick(object sender, EventArgs args)
			{
				View content = (sender as View).Parent as View;
				int position = _pParent._pList.GetPositionForView( content );
				_pParent.DuplicateLineWork( position );
			}
			/// <summary>
			///		Select no lines as checked.
			/// </summary>
			internal void ClearSelection()
			{
				mCheckStates.Clear();
				this.NotifyDataSetChanged();
			}

			/// <summary>
			///		Select Cells.
			/// </summary>
			/// <param name="position"></param>
			/// <param name="value"></param>
			public void SetItemSelected(int position, bool value)
			{
				// Clearing first keeps a single selection: after SetItemSelected(2, true), only
				// position 2 reads as checked.
				mCheckStates.Clear();
				mCheckStates.Put(position, value);
				NotifyDataSetChanged();
			}

			/// <summary>
			/// Extends Java.Lang.Object so that it can be stored in View.Tag.
			/// </summary>
			public class LineWorkViewHolder : Java.Lang.Object
			{
				public ImageView CurrentIcon;
				public ImageView ShapeIcon;
				public ImageView ExtraIcon;
				public ImageView DeleteIcon;
				public ImageView DuplicateIcon;

				public TextView NumberText;
				public TextView CodeText;
				public TextView DetailText;

				public ImageButton MenuButton;
			}
		}
	}
}
