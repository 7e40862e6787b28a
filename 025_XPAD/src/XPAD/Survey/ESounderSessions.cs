/*
 * Lists the survey's echo sounder lines and, depending on flag bits in the launching intent's type
 * extra, lets the user view or delete them, or pick one or several to hand back to the caller.
 * OnCreate reads the type, loads the language strings and calls InitControls. InitControls adds
 * bottom-bar buttons for the first matching mode (info, then param, then get), binds a
 * SessionListAdapter over the survey's line collection and builds the row popup. The popup keeps
 * the tapped row position in its Tag, which the menu handler and the delete confirmation read
 * back. Chosen lines leave through the shared Document.ESounderLines list rather than the result
 * intent, and PutExtra is called only on the info-button path, for PARAM_CHANGED.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Util;

using MIRITIA;
using MIRITIA.Components.UI;

using Surveying;

namespace XPAD.Survey
{
	[Activity(Label = "ESounderSessions")]
	public class ESounderSessions : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
	{
		/// <summary>
		/// Intent extra key holding the session type as a short; its bits select the mode and
		/// multi-select behaviour.
		/// </summary>
		public const String PARAM_MODE_TYPE = "_type";
		/// <summary>
		/// Result extra key carrying mvLastChanged back to the caller when the info button closes
		/// the screen.
		/// </summary>
		public const String PARAM_CHANGED = "_changed";

		/// <summary>
		/// Bottom-bar positions; the same index is handled the same way whichever mode built the
		/// bar.
		/// </summary>
		private const Int16 BB_INFO = 0;
		private const Int16 BB_RIGHT_1 = 1;
		private const Int16 BB_RIGHT_2 = 2;

		/// <summary>
		/// Popup action ids, matched against actionId in OnPopUpMenuItemClick.
		/// </summary>
		private const Int16 AI_PLAY = 1;
		private const Int16 AI_DELETE = 2;

		private const Int16 IMAGE_SELECTED = 1;

		private TextView mvTextViewTitle;
		private ListView mvListView;
		private SessionListAdapter mvAdapter;
		private MIRITIA.Components.UI.PopupMenu mvPopupActions;

		/// <summary>
		/// Flag set read from the intent; each feature is enabled by a masked comparison such as
		/// (type &amp; MODE_GET) == MODE_GET, so several bits can be set at once.
		/// </summary>
		private dlgESounderSessionType mvESounderSessionType;
		private Boolean mvMultiSelectMode = false;
		// The request code of the echo view (dlgESounderView) that this screen opens.
		private const int ViewRequestCode = 1;

		/// <summary>
		/// Shared application document taken from MainActivity; its ESounderLines list is how
		/// selections reach other screens.
		/// </summary>
		internal CommandLineInvoker Document;
		/// <summary>
		/// Same collection object the adapter is built on, so removing a line here also removes it
		/// from the list the adapter shows.
		/// </summary>
		private EntityCollection mvESounderLines;
		/// <summary>
		/// Set true after a delete (or by the visibility toggle) and reset false in InitControls.
		/// </summary>
		private Boolean mvLastChanged = false;

		/// <summary>
		/// Localized strings indexed by position; the indexes used below (0 to 9) must exist in the
		/// loaded array.
		/// </summary>
		private String[] mvLanguageStrings;

		public ESounderSessions()
			:
			base((AppBarOptions)ResourceIds.GetInt(342673))
		{ }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			//
			// SET PARMAS
			//
			mvESounderSessionType = (dlgESounderSessionType)Intent.GetShortExtra(PARAM_MODE_TYPE, (Int16)dlgESounderSessionType.UNKOWN);
			// Example: if the type includes the MULTI_SELECT bit, masking leaves exactly that bit
			// and the comparison is true; any other bits do not affect it.
			mvMultiSelectMode = ((Int32)mvESounderSessionType & (Int32)dlgESounderSessionType.MULTI_SELECT) == (Int32)dlgESounderSessionType.MULTI_SELECT;

			// Loaded before InitControls, which indexes into this array for titles, toasts and
			// labels.
			mvLanguageStrings = LanguageManager.LoadStrings(Resource.Array.eSounderSessions);

			// The layout must be set before InitControls looks up views by id.
			SetContentView(Resource.Layout.eSounderSessions);

			InitControls();
		}


#region override

		public void OnBarItemClicked(ToolBar sender, Int32 position)
		{
			// Only the bottom bar is handled; other toolbars are ignored.
			if (sender == BottomBar)
			{
				Intent resultIntent;

				switch (position)
				{
					// Closes with Ok and reports whether anything was deleted or changed during
					// the visit.
					case BB_INFO:
						resultIntent = new Intent();
						resultIntent.PutExtra(PARAM_CHANGED, mvLastChanged);
						SetResult(Result.Ok, resultIntent);

						Finish();
						break;

					case BB_RIGHT_1:
						// Opens a menu that selects or deselects every row, not playback.
						CmdPlayAll();
						break;

					case BB_RIGHT_2:
						// Returns the checked rows to the caller, or Canceled when none are
						// checked.
						CmdApply();
						break;
				}
			}
		}

		protected override void OnActivityResult(Int32 requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// The viewer was fed through Document.ESounderLines, so the list is emptied on
			// return. Otherwise that session would still look selected to later users of the
			// shared document.
			if (requestCode == ViewRequestCode)
			{
				if (Document.ESounderLines != null)
				{
					Document.ESounderLines.Clear();
				}
			}
		}

#endregion

#region Private Methods

		private void InitControls()
		{
			Document = MainActivity.AppActivity.Document;
			mvESounderLines = Document.Survey.GetESounderLine();

			AppBar.Title = mvLanguageStrings[0];

			// The else-if chain means only one mode's buttons are added; info wins over param, and
			// param over get, if several bits are set.
			if (((Int32)mvESounderSessionType & (Int32)dlgESounderSessionType.MODE_INFO) == (Int32)dlgESounderSessionType.MODE_INFO)
			{
				BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(342381));
			}
			else if (((Int32)mvESounderSessionType & (Int32)dlgESounderSessionType.MODE_PARAM) == (Int32)dlgESounderSessionType.MODE_PARAM)
			{
				BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(342393));
				if (mvMultiSelectMode)
				{
					BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(342397));
					BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(342401));
				}
				else
				{
					BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(342405));
					BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(342409));
				}
			}
			else if (((Int32)mvESounderSessionType & (Int32)dlgESounderSessionType.MODE_GET) == (Int32)dlgESounderSessionType.MODE_GET)
			{
				BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(342421));
				BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(342425));
				BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(342429));
			}

			// Must follow the AddButton calls so clicks on these buttons reach OnBarItemClicked.
			BottomBar.RegisterBarListener(this);

			//
			// LIST
			//
			mvTextViewTitle = FindViewById<TextView>(Resource.Id.textView_placeholderTitle);
			mvTextViewTitle.Text = mvLanguageStrings[1];

			mvListView = FindViewById<ListView>(Resource.Id.listView);

			mvAdapter = new SessionListAdapter(this, this, mvListView, mvESounderLines, Resource.Layout.list_esession_item);

			// Swipe-to-delete is enabled only in get mode; info and param modes delete through the
			// popup with a confirmation instead.
			mvAdapter.DeleteWithSwipe = ((Int32)mvESounderSessionType & (Int32)dlgESounderSessionType.MODE_GET) == (Int32)dlgESounderSessionType.MODE_GET;
			mvAdapter.OnItemClick += CkListPosition;

			// Multi-select is switched on before the adapter is attached to the list view.
			if (mvMultiSelectMode)
				mvAdapter.SetMultiSelectMode();

			mvListView.Adapter = mvAdapter;

			CreatePopUpWindows();
			// Chooses between the empty placeholder and the list from the adapter's current count.
			CheckVisiblity();

			mvLastChanged = false;

			if (((Int32)mvESounderSessionType & (Int32)dlgESounderSessionType.MODE_GET) == (Int32)dlgESounderSessionType.MODE_GET)
				MIRITIA.Core.Toast.MakeText(this, mvLanguageStrings[2], ToastLength.Short).Show();
		}

		private void CheckVisiblity()
		{
			// With no lines the list is hidden and the placeholder title (language string 1) is
			// shown instead.
			if (mvAdapter.Count > 0)
			{
				mvTextViewTitle.Visibility = ViewStates.Gone;
				mvListView.Visibility = ViewStates.Visible;
			}
			else
			{
				mvTextViewTitle.Visibility = ViewStates.Visible;
				mvListView.Visibility = ViewStates.Gone;
			}
		}

		private void CkListPosition(Object sender, AdapterView.ItemClickEventArgs e)
		{
			// Taps are ignored unless the adapter is in its Normal state.
			if (mvAdapter.State == AdvanceListViewAdapter.AdapterState.Normal)
			{
				// Info and param modes highlight only the tapped row and open the action popup
				// anchored to the tapped view.
				if (((Int32)mvESounderSessionType & (Int32)dlgESounderSessionType.MODE_INFO) == (Int32)dlgESounderSessionType.MODE_INFO ||
					((Int32)mvESounderSessionType & (Int32)dlgESounderSessionType.MODE_PARAM) == (Int32)dlgESounderSessionType.MODE_PARAM)
				{
					mvAdapter.ClearSelection();
					mvAdapter.SetSelectedItem(e.Position, false);

					ShowActionMenu(sender, e.Position);
				}
				else if (((Int32)mvESounderSessionType & (Int32)dlgESounderSessionType.MODE_GET) == (Int32)dlgESounderSessionType.MODE_GET && !mvMultiSelectMode)
				{
					ESounderLine select = mvESounderLines[e.Position] as ESounderLine;

					if (select != null)
					{
						// Document.ESounderLines is created on demand and cleared before use,
						// so it only ever holds this screen's latest choice.
						if (Document.ESounderLines == null)
							Document.ESounderLines = new List<ESounderLine>();

						Document.ESounderLines.Clear();
						Document.ESounderLines.Add(select);

						SetResult(Result.Ok);
						Finish();
					}
				}
			}
		}

		private void CmdPlayAll()
		{
			List<QuickAction> listActions = new List<QuickAction>();

			listActions.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.sl_select_all_36), mvLanguageStrings[4], (Int64)ResourceIds.GetInt(342537)));
			listActions.Add(new QuickAction(Resources.GetDrawable(Resource.Drawable.sl_deselect_all_36), mvLanguageStrings[5], (Int64)ResourceIds.GetInt(342549)));

			Dialogs.DialogMenuList(this, mvLanguageStrings[3], listActions, true, false,
				Resources.GetDimensionPixelSize(Resource.Dimension.dlg_menu_w),
				delegate(Int32 selection)
				{
					// Selection is the index of the chosen action: 0 selects all rows, 1 deselects
					// all; any other value, such as a dismissal, changes nothing.
					if (selection == 0)
					{
						mvAdapter.SelectAll();
					}
					else if (selection == 1)
					{
						mvAdapter.DeselectAll();
					}
				}
			);
		}

		private void CmdApply()
		{
			if (mvAdapter != null)
			{
				// Non-ESounderLine items among the checked ones are skipped, so the result can be
				// Ok with an empty list.
				if (mvAdapter.CheckedItems.Count > 0)
				{
					if (Document.ESounderLines == null)
						Document.ESounderLines = new List<ESounderLine>();

					Document.ESounderLines.Clear();

					foreach (Object item in mvAdapter.CheckedItems)
					{
						ESounderLine select = item as ESounderLine;

						if (select != null)
							Document.ESounderLines.Add(select);
					}

					SetResult(Result.Ok);
					Finish();
					return;
				}
			}

			SetResult(Result.Canceled);
			Finish();
		}

		private void CreatePopUpWindows()
		{
			mvPopupActions = new MIRITIA.Components.UI.PopupMenu(this, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Top);

			// Play and delete items exist only in param and info modes; in get mode the popup has
			// no items.
			if (((Int32)mvESounderSessionType & (Int32)dlgESounderSessionType.MODE_PARAM) == (Int32)dlgESounderSessionType.MODE_PARAM ||
				((Int32)mvESounderSessionType & (Int32)dlgESounderSessionType.MODE_INFO) == (Int32)dlgESounderSessionType.MODE_INFO)
			{
				mvPopupActions.AddPopupItem(new PopupItem(AI_PLAY, mvLanguageStrings[6], Resources.GetDrawable(Resource.Drawable.popup_play)));
				mvPopupActions.AddPopupItem(new PopupItem(AI_DELETE, mvLanguageStrings[7], Resources.GetDrawable(Resource.Drawable.popup_delete)));
			}

			// This activity receives both item clicks and dismissals, so dismissing the popup
			// always clears the row highlight.
			mvPopupActions.SetOnActionItemClickListener(this);
			mvPopupActions.SetOnDismissListener(this);
		}

		private void ShowActionMenu(Object sender, Int32 position)
		{
			// The position is boxed into Tag here and unboxed as Int32 by the click handler and
			// the delete callback.
			mvPopupActions.Tag = position;

			mvPopupActions.Show((View)sender);
		}

		public void OnPopUpMenuItemClick(PopupWindows source, Int32 pos, Int32 actionId)
		{
			switch (actionId)
			{
				case AI_PLAY:
					Int32 posPlay = (Int32)mvPopupActions.Tag;
					Popup_CmdView(posPlay);
					break;

				case AI_DELETE:
					Int32 posDelete = (Int32)mvPopupActions.Tag;
					Popup_CmdDelete(posDelete);
					break;
			}
		}

		public void OnPopupDismiss()
		{
			mvAdapter.ClearSelection();
		}

		public void Popup_CmdView(Int32 position)
		{
			// Positions outside 0 to Count-1 skip the viewer but still clear the selection below.
			if (position >= 0)
			{
				if (position < mvESounderLines.Count)
				{
					ESounderLine voESounderLine = mvESounderLines[position] as ESounderLine;

					if (voESounderLine != null)
					{
						if (Document.ESounderLines == null)
							Document.ESounderLines = new List<ESounderLine>();

						Document.ESounderLines.Clear();
						Document.ESounderLines.Add(voESounderLine);

						// The viewer reads the line from Document.ESounderLines; OnActivityResult
						// empties that list when the matching request code returns.
						Intent viewIntent = new Intent(this, typeof(dlgESounderView));

						StartActivityForResult(viewIntent, ViewRequestCode);
					}
				}
			}

			mvAdapter.ClearSelection();
		}

		public void Popup_CmdDelete(Int32 position)
		{
			// Checks position against the line collection before asking for confirmation.
			if (position >= 0)
			{
				if (position < mvESounderLines.Count)
				{
					MIRITIA.Messages.MessageWarningYesNo(this, mvLanguageStrings[8], mvLanguageStrings[9], delegate(MIRITIA.Messages.DialogButton eDialogResult)
						{
							if (eDialogResult == MIRITIA.Messages.DialogButton.Yes)
							{
								// The callback reads the position again from the popup's Tag
								// rather than the method argument and rechecks it against the
								// adapter count.
								Int32 selected = (Int32)mvPopupActions.Tag;

								if (selected >= 0 && selected < mvAdapter.Count)
								{
									ESounderLine selectItem = mvAdapter.Lines[selected] as ESounderLine;

									//
									//DELETE
									//

									selectItem.Delete(Document.Database);

									// The line is removed from the database first, then from the
									// survey's drawing data and from the shared collection behind
									// the adapter.
									Boolean rMediaDrawingDataRemove = Document.Survey.SurveyDrawingData.Remove(selectItem);
									Boolean rESounderLinesRemove = mvESounderLines.Remove(selectItem);

									Utils.EnsureVisible(mvListView, selected);

									// Makes the info button report PARAM_CHANGED as true.
									mvLastChanged = true;
								}
							}

							// Runs whether or not the user confirmed, so a deleted last line
							// switches the screen to the empty placeholder.
							mvAdapter.ClearSelection();
							CheckVisiblity();
						}
					);
				}
			}
		}
#endregion

		/// <summary>
		/// Row adapter over the survey's lines; it reaches back into the activity for the session
		/// type, language strings, document and list view.
		/// </summary>
		private class SessionListAdapter : AdvanceListViewAdapter
		{
			private ESounderSessions mvActivity;
			/// <summary>
			/// Same collection passed to the base adapter, used here to fetch the row's line by
			/// position.
			/// </summary>
			public EntityCollection Lines;

			public SessionListAdapter(ESounderSessions activity, Context context, ListView listView, EntityCollection lines, Int32 layoutId)
				:
				base(activity, context, listView, (System.Collections.IList)lines, layoutId, ResourceIds.GetInt(342797))
			{
				mvActivity = activity;
				Lines = lines;
			}

			public override View GetView(Int32 position, View convertView, ViewGroup parent)
			{
				// The base adapter inflates or recycles the row; its fields are then filled below.
				View view = base.GetView(position, convertView, parent);

				if (view != null)
				{
					ESounderLine line = Lines[position] as ESounderLine;

					ImageView imageVisible = view.FindViewById<ImageView>(ResourceIds.GetInt(342677));
					ImageView imageType = view.FindViewById<ImageView>(ResourceIds.GetInt(342681));
					TextView textName = view.FindViewById<TextView>(ResourceIds.GetInt(342685));
					TextView textLabelStart = view.FindViewById<TextView>(ResourceIds.GetInt(342689));
					TextView textLabelEnd = view.FindViewById<TextView>(ResourceIds.GetInt(342693));
					TextView textStart = view.FindViewById<TextView>(ResourceIds.GetInt(342697));
					TextView textEnd = view.FindViewById<TextView>(ResourceIds.GetInt(342701));
					TextView textPoints = view.FindViewById<TextView>(ResourceIds.GetInt(342705));
					TextView textLength = view.FindViewById<TextView>(ResourceIds.GetInt(342709));
					ImageButton buttonMore = view.FindViewById<ImageButton>(ResourceIds.GetInt(342713));

					if (((Int32)mvActivity.mvESounderSessionType & ResourceIds.GetInt(342717)) == ResourceIds.GetInt(342721))
					{
						if (line.Visible)
							imageVisible.SetImageResource(ResourceIds.GetInt(342725));
						else
							imageVisible.SetImageResource(ResourceIds.GetInt(342729));

						imageVisible.SetMinimumWidth(MIRITIA.Core.Graphics.DPToPixel(mvActivity, ResourceIds.GetInt(342733)));
						imageVisible.Visibility = (ViewStates)ResourceIds.GetInt(342737);

						// The click handler is attached only when a new row view is created, so
						// recycled views do not collect duplicate handlers.
						if (convertView == null)
						{
							imageVisible.Clickable = ResourceIds.GetInt(342741) != 0;
							imageVisible.Click += ImageVisible_Click;
						}
					}

					imageType.SetImageResource(ResourceIds.GetInt(342745));

					if (line != null)
					{
						textName.Text = line.Name;
						textLabelStart.Text = mvActivity.mvLanguageStrings[ResourceIds.GetInt(342749)] + StringTable.GetString2(435);
						textLabelEnd.Text = mvActivity.mvLanguageStrings[ResourceIds.GetInt(342753)] + StringTable.GetString2(435);
						textPoints.Text = mvActivity.mvLanguageStrings[ResourceIds.GetInt(342757)] + StringTable.GetString2(435);
						textLength.Text = mvActivity.mvLanguageStrings[ResourceIds.GetInt(342761)] + StringTable.GetString2(435);

						// Start and end are converted to local time and shown as a short date plus
						// long time joined by the separator string.
						textStart.Text = MIRITIA.Core.Common.DateToStringShort(line.dtStart.ToLocalTime()) + StringTable.GetString2(435) + MIRITIA.Core.Common.TimeToStringLong(line.dtStart.ToLocalTime());
						textEnd.Text = MIRITIA.Core.Common.DateToStringShort(line.dtEnd.ToLocalTime()) + StringTable.GetString2(435) + MIRITIA.Core.Common.TimeToStringLong(line.dtEnd.ToLocalTime());

						// Point count and formatted length are appended to labels built just
						// above, so the label must be set first.
						textPoints.Text = textPoints.Text + line.Vertices.Count.ToString();
						textLength.Text = textLength.Text + mvActivity.Document.LineStore.FormatDistance(line.Length());
					}

					// The same masked comparison pattern as the activity decides whether the row's
					// more button is shown.
					if (((Int32)mvActivity.mvESounderSessionType & ResourceIds.GetInt(342765)) == ResourceIds.GetInt(342769) ||
						((Int32)mvActivity.mvESounderSessionType & ResourceIds.GetInt(342773)) == ResourceIds.GetInt(342777))
					{
						buttonMore.Visibility = (ViewStates)ResourceIds.GetInt(342781);
					}
					else
					{
						buttonMore.Visibility = (ViewStates)ResourceIds.GetInt(342785);
					}
				}

				return view;
			}

			private void ImageVisible_Click(Object sender, EventArgs e)
			{
				// The row is taken as the image's direct parent; GetPositionForView maps it back
				// to the list position.
				View row = ((View)sender).Parent as View;
				Int32 position = mvActivity.mvListView.GetPositionForView(row);

				ESounderLine line = Lines[position] as ESounderLine;

				if (line != null)
				{
					// The new Visible value comes from comparing the current state as 0 or 1 with
					// a resource-supplied integer; it is then saved to the database.
					line.Visible = (line.Visible ? 1 : 0) == ResourceIds.GetInt(342789);
					line.Save(mvActivity.Document.Database);

					// Redraws the rows so the visibility icon reflects the saved value.
					NotifyDataSetChanged();

					mvActivity.mvLastChanged = ResourceIds.GetInt(342793) != 0;
				}
			}
		}
	}
}
