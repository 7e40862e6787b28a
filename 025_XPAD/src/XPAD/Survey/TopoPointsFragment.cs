/*
 * Lists a survey's topographic points, or its reference (datum) points, in an Android fragment and
 * runs the point operations offered from that list. The constructor reads settings and the
 * activity's survey document. OnCreateView builds a TopoPointsAdapter over one of the survey's
 * collections and routes its click and state events back here. A row click either opens a
 * per-point popup menu or hands the point back to the calling activity. Bulk operations on checked
 * rows run inside dialog tasks, and their completion handlers clear the selection and refresh the
 * list. A GPS receiver and a poll timer keep GpsStatus current, and the adapter reads it to draw
 * each row's distance and compass.
 */
using System;
using System.Collections.Generic;
using J = Java;
using static MIRITIA.Components.UI.PopupWindows;
using Surveying;

namespace XPAD.Survey
{
    using A = Android;
	/// <summary>
	/// Fragment for topographic points.
	/// </summary>
	public class TopoPointsFragment : A.Support.V4.App.Fragment, IActionItemClickListener, IPopupDismissListener
	{
		private const short ADD_POINT_CODE = 1;
		private const short COPY_POINT_CODE = 2;
		private const short DELETE_POINT_CODE = 3;
		private const short STAKEOUT_POINT_CODE = 4;
		private const short OVERLAP_CODE = 5;
		private const short TPS_SET_TARGET_HEIGHT_CODE = 6;
		internal const short DefaultItemFlag = 1;

		internal const double DefaultScaleFactor = 0.25;
		/// <summary>
		/// Root view inflated by OnCreateView and returned to the framework.
		/// </summary>
		public A.Views.View view;

		internal JobSurveyDataActivity SurveyActivity;
		/// <summary>
		/// Created in OnCreateView. Almost every other method reads it without a null check, so
		/// those methods need OnCreateView to have run first.
		/// </summary>
		internal TopoPointsFragment.TopoPointsAdapter PointsAdapter;
		internal A.Widget.ListView PointsList;
		internal A.Widget.TextView TitleLabel;
		internal A.Widget.TextView CountLabel;
		internal MIRITIA.Components.UI.IconButton ActionButton;
		private MIRITIA.Components.UI.PopupMenu popMenu;
		internal bool ReferencePointsMode;
		/// <summary>
		/// Survey document taken from activity.SurveyData in the constructor. Saves, collection
		/// edits and LineStore updates go through it; the single-point delete callback uses
		/// MainActivity.AppActivity.Document instead.
		/// </summary>
		private CommandLineInvoker document;
		/// <summary>
		/// Decides whether OnCreateView calls RefreshListState straight away.
		/// </summary>
		private bool bAutoRefresh;
		/// <summary>
		/// Passed to StakeoutPoint on each stake out, then overwritten with a ResourceIds value
		/// afterwards. Only the first stake out after construction sees the value read in the
		/// constructor.
		/// </summary>
		private bool bTpsStaking;
		/// <summary>
		/// Name and position of the point opened for editing, captured in OnPointMenuAddPoint.
		/// ReplacePointAt compares the edited point with them.
		/// </summary>
		private string sOldPointName;
		private MIRITIA.Core.XYZPoint pointPosition;
		internal bool GpsActive;
		/// <summary>
		/// Either the app-wide receiver or one that StartGps creates itself; bIsMyGPS records
		/// which, so ShutdownGps disposes only its own.
		/// </summary>
		internal MIRITIA.Instruments.GPS.GPSReceiver GpsReceiver;
		/// <summary>
		/// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why its handler
		/// hands adapter refreshes to the UI thread.
		/// </summary>
		private System.Timers.Timer m_gpsPollTimer;
		/// <summary>
		/// Written by the timer handler and read by the adapter's GetView on the UI thread.
		/// </summary>
		internal TopoPointsFragment.GpsState GpsStatus;
		private bool bIsMyGPS;
		/// <summary>
		/// Adapter position of the point waiting for a measured elevation;
		/// OnPointMenuToTpsSetTargetHeight sets it and UpdateElevation uses and resets it.
		/// </summary>
		private int tempIndex;
		/// <summary>
		/// Search cursor for PromptPointName. The next search resumes after this point, and
		/// lastSearchText pre-fills the prompt.
		/// </summary>
		private TTopoPoint lastFoundPoint;
		private string lastSearchText;

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="XPAD.Survey.TopoPointsFragment"/> class.
		/// </summary>
		public TopoPointsFragment()
		{
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="XPAD.Survey.TopoPointsFragment"/> class.
		/// </summary>
		/// <param name="activity">Activity.</param>
		/// <param name="bRefPoints">If set to <c>true</c> the reference points are shown.</param>
		public TopoPointsFragment(JobSurveyDataActivity activity, bool bRefPoints)
		{
			// Every setting is read here, so the fragment must be built with the activity whose
			// SurveyData it shows. The parameterless constructor leaves document, GpsStatus and
			// the poll timer null.
			bAutoRefresh = ResourceIds.GetInt(169471) != 0;

			SurveyActivity = activity;
			ReferencePointsMode = bRefPoints;

			document = activity.SurveyData;

			bTpsStaking = ResourceIds.GetInt(169475) != 0;
			tempIndex = ResourceIds.GetInt(169479);

			lastSearchText = "";
			lastFoundPoint = null;

			GpsStatus = new TopoPointsFragment.GpsState();

			// The timer is created stopped and its Elapsed handler is attached only once, here.
			// StartGps and RefreshListState are what turn it on.
			m_gpsPollTimer = new System.Timers.Timer();
			m_gpsPollTimer.Interval = ResourceIds.GetDouble(169483);
			m_gpsPollTimer.Elapsed += new System.Timers.ElapsedEventHandler(m_gpsPollTimer_Elapsed);
		}

		/// <summary>
		/// Disposes the adapter only if OnCreateView created one.
		/// </summary>
		public override void OnDestroy()
		{
			if (PointsAdapter != null)
			{
				PointsAdapter.Dispose();
			}

			base.OnDestroy();
		}

		/// <summary>
		/// Stops GPS polling whenever the fragment pauses. The force flag from ResourceIds decides
		/// whether GpsActive is cleared and a receiver owned by this fragment is torn down.
		/// </summary>
		public override void OnPause()
		{
			base.OnPause();

			ShutdownGps(ResourceIds.GetInt(168227) != 0);
		}

		public override A.Views.View OnCreateView(A.Views.LayoutInflater inflater, A.Views.ViewGroup container, A.OS.Bundle savedInstanceState)
		{
			view = inflater.Inflate(ResourceIds.GetInt(168231), container, ResourceIds.GetInt(168235) != 0);
			PointsList = view.FindViewById<A.Widget.ListView>(ResourceIds.GetInt(168239));

			// Reference mode binds the adapter to DatumPoints, otherwise to TopoPoints. Depending
			// on SurveyDataFlags, the adapter may still swap in a filtered copy.
			if (ReferencePointsMode)
			{
				PointsAdapter = new TopoPointsFragment.TopoPointsAdapter(SurveyActivity, this, document.Survey.DatumPoints, PointsList, ReferencePointsMode);
			}
			else
			{
				PointsAdapter = new TopoPointsFragment.TopoPointsAdapter(SurveyActivity, this, document.Survey.TopoPoints, PointsList, ReferencePointsMode);
			}
			PointsAdapter.MultiDelete = ResourceIds.GetInt(168243) != 0;
			// A view-only activity puts the adapter into multi-select mode from the start.
			if (SurveyActivity.IsViewOnly)
			{
				PointsAdapter.SetMultiSelectMode();
			}
			PointsList.Adapter = PointsAdapter;
			PointsList.FastScrollEnabled = ResourceIds.GetInt(168247) != 0;
			// The handlers are attached to the adapter just created, so each OnCreateView wires a
			// fresh adapter.
			PointsAdapter.OnItemClick += new MIRITIA.Components.UI.AdvanceListViewAdapter.EventHandler_ItemClick(adapter_ItemClick);
			PointsAdapter.OnStateChange += new MIRITIA.Components.UI.AdvanceListViewAdapter.EventHandler_StateChange(adapter_StateChange);

			TitleLabel = view.FindViewById<A.Widget.TextView>(ResourceIds.GetInt(168251));

			// A match on the SurveyDataFlags mask takes precedence over reference mode when
			// choosing the title. RefreshListState uses the same three-way choice for the count
			// label.
			if (((int)SurveyActivity.SurveyDataFlags & ResourceIds.GetInt(168255)) == ResourceIds.GetInt(168259))
			{
				TitleLabel.Text = SurveyActivity.PageTitles[ResourceIds.GetInt(168263)];
			}
			else if (ReferencePointsMode)
			{
				TitleLabel.Text = SurveyActivity.PageTitles[ResourceIds.GetInt(168267)];
			}
			else
			{
				TitleLabel.Text = SurveyActivity.PageTitles[ResourceIds.GetInt(168271)];
			}

			CountLabel = view.FindViewById<A.Widget.TextView>(ResourceIds.GetInt(168275));
			// Only topo mode gets the action button, which opens the activity's topo-point
			// ordering menu. In reference mode ActionButton stays null.
			if (!ReferencePointsMode)
			{
				ActionButton = view.FindViewById<MIRITIA.Components.UI.IconButton>(ResourceIds.GetInt(168279));
				ActionButton.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(168283);
				ActionButton.SetCompoundDrawablesWithIntrinsicBounds(Resources.GetDrawable(ResourceIds.GetInt(168287)), null, null, null);
				ActionButton.Click += new EventHandler(btnReference_Click);
			}

			// && binds tighter than ||. The list refreshes when auto refresh is on and either the
			// fragment is in topo mode or the flags mask matches.
			if (bAutoRefresh && !ReferencePointsMode || bAutoRefresh && ((int)SurveyActivity.SurveyDataFlags & ResourceIds.GetInt(168291)) == ResourceIds.GetInt(168295))
			{
				RefreshListState();
			}

			// ShowMenuAndPerformOperation replaces this popup with a new one every time a point
			// menu opens.
			popMenu = new MIRITIA.Components.UI.PopupMenu(base.Activity, (MIRITIA.Components.UI.PopupMenu.PopupAnchor)ResourceIds.GetInt(168299));

			return view;
		}

		void btnReference_Click(object sender, EventArgs e)
		{
			SurveyActivity.ShowMenuOrder_TopoPoint();
		}

		/// <summary>
		/// Runs after edits and every bulk operation. A count above a ResourceIds threshold
		/// notifies the adapter and sets the list, title and one bottom-bar button to one set of
		/// visibilities; otherwise only the title and that button change. It then rewrites the
		/// count label and resumes GPS polling.
		/// </summary>
		internal void RefreshListState()
		{
			if (PointsAdapter.Count > ResourceIds.GetInt(168303))
			{
				PointsAdapter.NotifyDataSetChanged();
				PointsList.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(168307);
				TitleLabel.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(168311);

				SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168315), (A.Views.ViewStates)ResourceIds.GetInt(168319));
			}
			else
			{
				TitleLabel.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(168323);

				SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168327), (A.Views.ViewStates)ResourceIds.GetInt(168331));
			}

			if (((int)SurveyActivity.SurveyDataFlags & ResourceIds.GetInt(168335)) == ResourceIds.GetInt(168339))
			{
				// The label is a page title, a StringTable separator and the adapter count, so 42
				// rows end the text with "42".
				CountLabel.Text = string.Concat(SurveyActivity.PageTitles[ResourceIds.GetInt(168343)], StringTable.GetString2(10143), PointsAdapter.Count.ToString());
			}
			else if (ReferencePointsMode)
			{
				CountLabel.Text = string.Concat(SurveyActivity.PageTitles[ResourceIds.GetInt(168347)], StringTable.GetString2(10143), PointsAdapter.Count.ToString());
			}
			else
			{
				CountLabel.Text = string.Concat(SurveyActivity.PageTitles[ResourceIds.GetInt(168351)], StringTable.GetString2(10143), PointsAdapter.Count.ToString());
			}

			// While GPS is active, every refresh sets the poll timer's Enabled from a ResourceIds
			// flag and restarts polling. This brings distance updates back after a non-forced
			// ShutdownGps.
			if (GpsActive && GpsReceiver != null)
			{
				m_gpsPollTimer.Enabled = ResourceIds.GetInt(168355) != 0;
				GpsReceiver.StartPolling((MIRITIA.Instruments.GPS.GPSPollingRequest)ResourceIds.GetInt(168359));
			}
		}

		// item click
		private void adapter_ItemClick(object sender, A.Widget.AdapterView.ItemClickEventArgs e)
		{
			// Clicks act only in the Normal adapter state; in any other state this handler does
			// nothing.
			if (PointsAdapter.State == MIRITIA.Components.UI.AdvanceListViewAdapter.AdapterState.Normal)
			{
				// When the flags mask matches, the row is selected alone and its popup menu opens.
				// Otherwise the point becomes the only entry of the survey's temporary list, and
				// the activity finishes with a result.
				if (((int)SurveyActivity.SurveyDataFlags & ResourceIds.GetInt(168363)) == ResourceIds.GetInt(168367))
				{
					PointsAdapter.ClearSelection();
					PointsAdapter.SetSelectedItem(e.Position, ResourceIds.GetInt(168371) != 0);
					ShowMenuAndPerformOperation(sender, e.Position);
					return;
				}

				var i = new A.Content.Intent();

				// The temporary list is cleared first, so it holds exactly the clicked point when
				// the activity finishes.
				document.Survey.ClearTmpTopoPointList();
				document.Survey.AddTmpTopoPointObj((TTopoPoint)PointsAdapter.Items[e.Position]);
				SurveyActivity.SetResult((A.App.Result)ResourceIds.GetInt(168375), i);
				SurveyActivity.Finish();
			}
		}

		/// <summary>
		/// One bottom-bar button is set on every state change. The new state then picks which other
		/// buttons to set. The third branch also compares SurveyDataFlags as a whole value, not
		/// through a mask.
		/// </summary>
		private void adapter_StateChange(MIRITIA.Components.UI.AdvanceListViewAdapter.AdapterState state)
		{
			SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168379), (A.Views.ViewStates)ResourceIds.GetInt(168383));

			if (state == MIRITIA.Components.UI.AdvanceListViewAdapter.AdapterState.Normal)
			{
				SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168387), (A.Views.ViewStates)ResourceIds.GetInt(168391));
				SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168395), (A.Views.ViewStates)ResourceIds.GetInt(168399));
			}
			else if ((int)state == ResourceIds.GetInt(168403))
			{
				SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168407), (A.Views.ViewStates)ResourceIds.GetInt(168411));
				SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168415), (A.Views.ViewStates)ResourceIds.GetInt(168419));
			}
			else if ((int)state == ResourceIds.GetInt(168423))
			{
				if ((int)SurveyActivity.SurveyDataFlags == ResourceIds.GetInt(168427))
				{
					SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168431), (A.Views.ViewStates)ResourceIds.GetInt(168435));
					SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168439), (A.Views.ViewStates)ResourceIds.GetInt(168443));
					SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168447), (A.Views.ViewStates)ResourceIds.GetInt(168451));
				}
				else
				{
					SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168455), (A.Views.ViewStates)ResourceIds.GetInt(168459));
					SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168463), (A.Views.ViewStates)ResourceIds.GetInt(168467));
					SurveyActivity.BottomBar.SetButtonVisibility(ResourceIds.GetInt(168471), (A.Views.ViewStates)ResourceIds.GetInt(168475));
				}
			}
		}

		/// <summary>
		/// Opens the bulk copy/move menu only when more checked items exist than a ResourceIds
		/// threshold. The index of the chosen action goes to OnMultiSelectMenuClick.
		/// </summary>
		internal void ShowMultiSelectMenu()
		{
			int checkedCount = PointsAdapter.CheckedItems.Count;
			if (checkedCount > ResourceIds.GetInt(168479))
			{
				var actions = new List<MIRITIA.Components.UI.QuickAction>();
				actions.Add(new MIRITIA.Components.UI.QuickAction(SurveyActivity.PageTitles[ResourceIds.GetInt(168483)], (long)ResourceIds.GetInt(168487)));
				actions.Add(new MIRITIA.Components.UI.QuickAction(SurveyActivity.PageTitles[ResourceIds.GetInt(168491)], (long)ResourceIds.GetInt(168495)));
				MIRITIA.Components.UI.Dialogs.DialogMenuList(SurveyActivity, SurveyActivity.PageTitles[ResourceIds.GetInt(168499)], actions, ResourceIds.GetInt(168503) != 0, ResourceIds.GetInt(168507) != 0, Resources.GetDimensionPixelSize(ResourceIds.GetInt(168511)), new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnMultiSelectMenuClick));
			}
		}

		/// <summary>
		/// The title depends on the mode and the message on the chosen index. The index is passed
		/// to the worker as a string, and CopyMoveCheckedPointsProc compares it with a StringTable
		/// string to decide between move and copy.
		/// </summary>
		private void OnMultiSelectMenuClick(int itemIndex)
		{
			SurveyActivity.ActiveSelectionMode = (MultiSelectCommand)ResourceIds.GetInt(168515);

			string sTitle = SurveyActivity.PageTitles[ResourceIds.GetInt(168519)];
			if (ReferencePointsMode)
			{
				sTitle = SurveyActivity.PageTitles[ResourceIds.GetInt(168523)];
			}
			string sMessage = SurveyActivity.PageTitles[ResourceIds.GetInt(168527)];
			if (itemIndex == ResourceIds.GetInt(168531))
			{
				sMessage = SurveyActivity.PageTitles[ResourceIds.GetInt(168535)];
			}

			// The worker reads the index back through another ResourceIds slot, so the ids used
			// here and in CopyMoveCheckedPointsProc must name the same array position.
			var args = new J.Lang.String[ResourceIds.GetInt(168539)];
			args[ResourceIds.GetInt(168543)] = new J.Lang.String(itemIndex.ToString());
			new MIRITIA.Dialogs.ProgressDialogTask(SurveyActivity, sTitle, string.Concat(sMessage, StringTable.GetString2(438)), new MIRITIA.Dialogs.ProgressDialogTaskMainProc(CopyMoveCheckedPointsProc), new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(CopyMoveCheckedPointsCompleted), ResourceIds.GetInt(168547) != 0, (MIRITIA.Dialogs.ProgressDialogTaskCancelProc)null).Execute(args);
		}

		/// <summary>
		/// Runs as the dialog task's worker. Each checked point gets a uniquely named copy in the
		/// other collection: reference points go to TopoPoints, topo points to DatumPoints. It
		/// returns ResourceIds flag values, one when the loop finishes and one when an exception is
		/// caught.
		/// </summary>
		private bool CopyMoveCheckedPointsProc(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc updateProgress, params J.Lang.String[] args)
		{
			try
			{
				bool bMove = args[ResourceIds.GetInt(168551)].ToString() == StringTable.GetString2(540);
				// The count is read once, so CheckedItems must stay unchanged while the loop runs.
				int count = PointsAdapter.CheckedItems.Count;
				int done = ResourceIds.GetInt(168555);

				// The busy flag is raised for the whole loop and lowered only after it. If an
				// exception leaves the loop, the catch returns without lowering it again.
				document.IsImporting = ResourceIds.GetInt(168559) != 0;
				// Index start, bound and step all come from ResourceIds. The loop indexes
				// CheckedItems directly.
				for (int i = count - ResourceIds.GetInt(168563); i >= ResourceIds.GetInt(168611); i -= ResourceIds.GetInt(168607))
				{
					done += ResourceIds.GetInt(168567);
					// A checked item that is not a TTopoPoint is skipped, but it still advances
					// done for the progress figure.
					TTopoPoint point = PointsAdapter.CheckedItems[i] as TTopoPoint;
					if (point != null)
					{
						TTopoPoint existing;
						int suffix = ResourceIds.GetInt(168571);
						string sName = point.PointName;
						// The suffix is raised until FindPointByName finds no match. Each
						// candidate is built from the original PointName plus separator and
						// current suffix, so suffixes never pile up on one another.
						while (document.Survey.FindPointByName(sName, ReferencePointsMode, (ReferencePointsMode ? 1 : 0) == ResourceIds.GetInt(168579), out existing))
						{
							suffix += ResourceIds.GetInt(168575);
							sName = string.Concat(point.PointName, StringTable.GetString2(557), suffix.ToString());
						}

						// CopyTo fills a fresh object. The point type is then set for the target
						// collection and the final name assigned before Save, so the stored row
						// already carries the unique name.
						TTopoPoint newPoint = new TTopoPoint();
						point.CopyTo(newPoint);
						if (ReferencePointsMode)
						{
							newPoint.PointType = (TPointType)ResourceIds.GetInt(168583);
						}
						else
						{
							newPoint.PointType = (TPointType)ResourceIds.GetInt(168587);
						}
						newPoint.PointName = sName;
						newPoint.Save(document.Database);

						if (ReferencePointsMode)
						{
							document.Survey.TopoPoints.Insert(ResourceIds.GetInt(168591), newPoint);
						}
						else
						{
							document.Survey.DatumPoints.Insert(ResourceIds.GetInt(168595), newPoint);
						}

						// A move deletes and removes the original only after its copy has been
						// saved and inserted. An exception before this step leaves the original in
						// place.
						if (bMove)
						{
							point.Delete(document.Database);
							if (ReferencePointsMode)
							{
								document.Survey.DatumPoints.Remove(point);
							}
							else
							{
								document.Survey.TopoPoints.Remove(point);
							}
						}

						// LineStore's last name is updated for the collection that received the
						// copy: PointName when copying into topo, LastDatumPointName when copying
						// into datum.
						if (ReferencePointsMode)
						{
							document.LineStore.LastPoint.PointName = newPoint.PointName;
						}
						else
						{
							document.LineStore.LastPoint.LastDatumPointName = newPoint.PointName;
						}
					}
					// Progress is done/count times a ResourceIds factor, computed in double and
					// truncated by the int cast. With factor f, 3 of 4 items gives (int)(0.75·f).
					// Count is at least one whenever the loop body runs.
					updateProgress((int)(ResourceIds.GetDouble(168599) * done / count));
				}
				document.IsImporting = ResourceIds.GetInt(168615) != 0;
				// LineStore is saved once after the loop. The catch path returns before this save.
				document.LineStore.Save(document.Database);
				return ResourceIds.GetInt(168619) != 0;
			}
			catch
			{
				return ResourceIds.GetInt(168623) != 0;
			}
		}

		/// <summary>
		/// Ignores success: the selection is cleared and the list refreshed either way.
		/// </summary>
		private void CopyMoveCheckedPointsCompleted(bool success)
		{
			PointsAdapter.ClearSelection();
			RefreshListState();
		}

		/// <summary>
		/// If the configured cloud server type equals a ResourceIds value, a warning is shown and
		/// nothing is exported. Otherwise, when logged out or logged into another server type, the
		/// service is initialised for the configured type. If no access token is available, Connect
		/// is started and the method returns without exporting.
		/// </summary>
		internal void StartCloudShare()
		{
			if ((int)MIRITIA.Cloud.CloudService.GetCloudServerType(MainActivity.AppActivity.XLiveManager.Settings.CloudServer) != ResourceIds.GetInt(168627))
			{
				MIRITIA.Cloud.CloudServerType serverType = MIRITIA.Cloud.CloudService.GetCloudServerType(MainActivity.AppActivity.XLiveManager.Settings.CloudServer);
				if (!MIRITIA.Cloud.CloudService.IsLogged || MIRITIA.Cloud.CloudService.Server != serverType)
				{
					// Each branch maps the configured type to a ResourceIds server type. A type
					// matching none of them skips initialisation and goes straight to the token
					// check.
					if (serverType == default(MIRITIA.Cloud.CloudServerType))
					{
						MIRITIA.Cloud.CloudService.InitCloudService((MIRITIA.Cloud.CloudServerType)ResourceIds.GetInt(168631), SurveyActivity, CommandLineInvoker.CloudClientId, (MIRITIA.Cloud.EventHandler_AuthComplete)null);
					}
					else if ((int)serverType == ResourceIds.GetInt(168635))
					{
						MIRITIA.Cloud.CloudService.InitCloudService((MIRITIA.Cloud.CloudServerType)ResourceIds.GetInt(168639), SurveyActivity, CommandLineInvoker.CloudClientId, (MIRITIA.Cloud.EventHandler_AuthComplete)null);
					}
					else if ((int)serverType == ResourceIds.GetInt(168643))
					{
						MIRITIA.Cloud.CloudService.InitCloudService((MIRITIA.Cloud.CloudServerType)ResourceIds.GetInt(168647), SurveyActivity, CommandLineInvoker.CloudClientId, (MIRITIA.Cloud.EventHandler_AuthComplete)null);
					}

					if (!MIRITIA.Cloud.CloudService.IsAvailableAccessToken())
					{
						MIRITIA.Cloud.CloudService.Connect((int)SurveyActivity.CloudConnectRequest);
						return;
					}
					ExportCheckedPointsForShare();
					return;
				}
				ExportCheckedPointsForShare();
				return;
			}
			MIRITIA.Messages.MessageWarningOK(SurveyActivity, SurveyActivity.PageTitles[ResourceIds.GetInt(168651)], SurveyActivity.PageTitles[ResourceIds.GetInt(168655)] + MIRITIA.Core.Common.CRCR + SurveyActivity.PageTitles[ResourceIds.GetInt(168659)]);
		}

		/// <summary>
		/// Starts the export in a progress dialog task. The single empty string argument is not
		/// read by ExportCheckedPointsProc.
		/// </summary>
		private void ExportCheckedPointsForShare()
		{
			var task = new MIRITIA.Dialogs.ProgressDialogTask(SurveyActivity, SurveyActivity.PageTitles[ResourceIds.GetInt(168671)], SurveyActivity.PageTitles[ResourceIds.GetInt(168675)], new MIRITIA.Dialogs.ProgressDialogTaskMainProc(ExportCheckedPointsProc), new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(ExportCheckedPointsCompleted), ResourceIds.GetInt(168679) != 0, (MIRITIA.Dialogs.ProgressDialogTaskCancelProc)null);
			var args = new J.Lang.Object[ResourceIds.GetInt(168683)];
			args[ResourceIds.GetInt(168687)] = new J.Lang.String("");
			((A.OS.AsyncTask)task).Execute(args);
		}

		/// <summary>
		/// Writes one ASCII line per checked point into the share file in AppDataFolder.
		/// TImpExpASCII builds each line from nine ResourceIds column ids, plus units and decimal
		/// counts from LineStore.
		/// </summary>
		private bool ExportCheckedPointsProc(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc updateProgress, params J.Lang.String[] args)
		{
			try
			{
				string sFileName = System.IO.Path.Combine(MainActivity.AppDataFolder, CommandLineInvoker.ShareFileName);
				// Any share file left from an earlier export is deleted before a new one is
				// written.
				if (System.IO.File.Exists(sFileName))
				{
					System.IO.File.Delete(sFileName);
				}

				var columns = new System.Collections.ArrayList();
				columns.Add(ResourceIds.GetInt(168691));
				columns.Add(ResourceIds.GetInt(168695));
				columns.Add(ResourceIds.GetInt(168699));
				columns.Add(ResourceIds.GetInt(168703));
				columns.Add(ResourceIds.GetInt(168707));
				columns.Add(ResourceIds.GetInt(168711));
				columns.Add(ResourceIds.GetInt(168715));
				columns.Add(ResourceIds.GetInt(168719));
				columns.Add(ResourceIds.GetInt(168723));

				var impExp = new MIRITIA.ImportExport.TImpExpASCII(SurveyActivity, MainActivity.AppDataFolder);
				var writer = new System.IO.StreamWriter(sFileName);
				string sLine = "";
				int done = ResourceIds.GetInt(168727);
				int count = PointsAdapter.CheckedItems.Count;
				for (int i = count - ResourceIds.GetInt(168731); i >= ResourceIds.GetInt(168759); i -= ResourceIds.GetInt(168755))
				{
					done += ResourceIds.GetInt(168735);
					TTopoPoint point = PointsAdapter.CheckedItems[i] as TTopoPoint;
					if (point != null)
					{
						sLine = impExp.FillStringPointData(point.PointName, point.PointCode, point.PointDesc, point.PointPosition, point.PointGPSPosition, "", point.XYZData, point.GPSData, point.PointDateTime,
							document.LineStore.DistanceUnits2.Units, document.LineStore.DistanceUnits2.AngleUnit,
							(int)document.LineStore.Precision.CoordDecimals, (int)document.LineStore.Precision.AngleDecimals, (int)document.LineStore.Precision.HeightDecimals,
							(char)ResourceIds.GetInt(168739), columns, ResourceIds.GetInt(168743) != 0);
					}
					// Each line ends with Common.CR.
					writer.Write(string.Concat(sLine, MIRITIA.Core.Common.CR));
					updateProgress((int)(ResourceIds.GetDouble(168747) * done / count));
				}
				// The writer is flushed and closed before the task reports success, so the
				// completion handler sees the finished file.
				writer.Flush();
				writer.Close();
				return ResourceIds.GetInt(168763) != 0;
			}
			catch
			{
				return ResourceIds.GetInt(168767) != 0;
			}
		}

		/// <summary>
		/// The selection is cleared and the list refreshed in every case. Only on success is
		/// ShareFileActivity2 opened, with the share file path in a one-element array and extras
		/// keyed by StringTable strings; its result arrives under ShareFileRequest.
		/// </summary>
		private void ExportCheckedPointsCompleted(bool success)
		{
			PointsAdapter.ClearSelection();
			RefreshListState();
			if (success)
			{
				string sFileName = System.IO.Path.Combine(MainActivity.AppDataFolder, CommandLineInvoker.ShareFileName);
				var intent = new A.Content.Intent(SurveyActivity, typeof(XPAD.ImportExport.ShareFileActivity2));
				var files = new string[ResourceIds.GetInt(168771)];
				files[ResourceIds.GetInt(168775)] = sFileName;
				intent.PutExtra(StringTable.GetString2(1503), files);
				intent.PutExtra(StringTable.GetString2(1520), StringTable.GetString2(33023));
				intent.PutExtra(StringTable.GetString2(3958), ResourceIds.GetInt(168779) != 0);
				intent.PutExtra(StringTable.GetString2(3810), SurveyActivity.PageTitles[ResourceIds.GetInt(168783)]);
				SurveyActivity.StartActivityForResult(intent, (int)SurveyActivity.ShareFileRequest);
			}
		}

		/// <summary>
		/// Packs folder, description and file path into string arguments for a waiting dialog task.
		/// CloudUploadProc reads them back through its own ResourceIds slots, which must match
		/// these.
		/// </summary>
		internal void StartCloudUpload(string sFolder, string sDescription, string sFilePath)
		{
			var args = new J.Lang.String[ResourceIds.GetInt(168787)];
			args[ResourceIds.GetInt(168791)] = new J.Lang.String(sFolder);
			args[ResourceIds.GetInt(168795)] = new J.Lang.String(sDescription);
			args[ResourceIds.GetInt(168799)] = new J.Lang.String(sFilePath);
			new MIRITIA.Dialogs.WaitingDialogTask(SurveyActivity, SurveyActivity.PageTitles[ResourceIds.GetInt(168803)], SurveyActivity.PageTitles[ResourceIds.GetInt(168807)], new MIRITIA.Dialogs.WaitingDialogTaskMainProc(CloudUploadProc), new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(CloudUploadCompleted)).Execute(args);
		}

		/// <summary>
		/// Reads the server type again at upload time and hands the work to
		/// XLiveManager.ShareFileToCloud. That call's bool becomes the task result.
		/// </summary>
		private bool CloudUploadProc(MIRITIA.Dialogs.WaitingDialogTaskUpdateMessage updateMessage, params J.Lang.String[] args)
		{
			string sFolder = args[ResourceIds.GetInt(168811)].ToString();
			string sDescription = args[ResourceIds.GetInt(168815)].ToString();
			string sFilePath = args[ResourceIds.GetInt(168819)].ToString();
			MIRITIA.Cloud.CloudServerType serverType = MIRITIA.Cloud.CloudService.GetCloudServerType(MainActivity.AppActivity.XLiveManager.Settings.CloudServer);
			return MainActivity.AppActivity.XLiveManager.ShareFileToCloud(SurveyActivity, sFilePath, serverType, sFolder, sDescription, (MIRITIA.Collaborative.Collaborative_MessageAttachType)ResourceIds.GetInt(168823));
		}

		/// <summary>
		/// Reports success or failure, then deletes the share file in AppDataFolder either way. The
		/// deleted path is rebuilt from ShareFileName and does not come from the uploaded path.
		/// </summary>
		private void CloudUploadCompleted(bool success)
		{
			if (success)
			{
				MIRITIA.Messages.MessageInformationOK(SurveyActivity, SurveyActivity.PageTitles[ResourceIds.GetInt(168827)], SurveyActivity.PageTitles[ResourceIds.GetInt(168831)]);
			}
			else
			{
				MIRITIA.Messages.MessageInformationOK(SurveyActivity, SurveyActivity.PageTitles[ResourceIds.GetInt(168835)], SurveyActivity.PageTitles[ResourceIds.GetInt(168839)]);
			}

			string sFileName = System.IO.Path.Combine(MainActivity.AppDataFolder, CommandLineInvoker.ShareFileName);
			if (System.IO.File.Exists(sFileName))
			{
				System.IO.File.Delete(sFileName);
			}
		}

		/// <summary>
		/// Compares paths after ToUpper, so "/data/Job.gfd" and "/data/JOB.GFD" count as the same
		/// file. In that case a warning is shown and the selection cleared.
		/// </summary>
		internal void CopyCheckedPointsTo(string sTargetPath)
		{
			if (sTargetPath.ToUpper() == document.FilePath.ToUpper())
			{
				MIRITIA.Messages.MessageWarningOK(SurveyActivity, SurveyActivity.PageTitles[ResourceIds.GetInt(168843)], string.Concat(SurveyActivity.PageTitles[ResourceIds.GetInt(168847)], MIRITIA.Core.Common.CR, SurveyActivity.PageTitles[ResourceIds.GetInt(168851)]));
				PointsAdapter.ClearSelection();
				return;
			}

			string sTitle = SurveyActivity.PageTitles[ResourceIds.GetInt(168855)];
			if (ReferencePointsMode)
			{
				sTitle = SurveyActivity.PageTitles[ResourceIds.GetInt(168859)];
			}
			string sMessage = SurveyActivity.PageTitles[ResourceIds.GetInt(168863)];

			var args = new J.Lang.String[ResourceIds.GetInt(168867)];
			args[ResourceIds.GetInt(168871)] = new J.Lang.String(sTargetPath);
			new MIRITIA.Dialogs.ProgressDialogTask(SurveyActivity, sTitle, string.Concat(sMessage, StringTable.GetString2(438)), new MIRITIA.Dialogs.ProgressDialogTaskMainProc(CopyCheckedPointsToProc), new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(CopyCheckedPointsToCompleted), ResourceIds.GetInt(168875) != 0, (MIRITIA.Dialogs.ProgressDialogTaskCancelProc)null).Execute(args);
		}

		/// <summary>
		/// Opens the target file in its own CommandLineInvoker and copies each checked point, under
		/// a unique name, into the collection matching this fragment's mode. It then saves the
		/// target's LineStore and closes the document. Unlike the in-file copy, it keeps the point
		/// type and never deletes the source.
		/// </summary>
		private bool CopyCheckedPointsToProc(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc updateProgress, params J.Lang.String[] args)
		{
			try
			{
				string sTargetPath = args[ResourceIds.GetInt(168879)].ToString();
				bool bOpenFlag = ResourceIds.GetInt(168883) != 0;

				var target = new CommandLineInvoker();
				target.Invoke(sTargetPath, bOpenFlag, "", "", "", "", "", ResourceIds.GetDouble(168887), ResourceIds.GetDouble(168895), "", "");
				target.IsImporting = ResourceIds.GetInt(168903) != 0;

				int count = PointsAdapter.CheckedItems.Count;
				int done = ResourceIds.GetInt(168907);
				for (int i = count - ResourceIds.GetInt(168911); i >= ResourceIds.GetInt(168951); i -= ResourceIds.GetInt(168947))
				{
					done += ResourceIds.GetInt(168915);
					TTopoPoint point = PointsAdapter.CheckedItems[i] as TTopoPoint;
					if (point != null)
					{
						TTopoPoint existing;
						int suffix = ResourceIds.GetInt(168919);
						string sName = point.PointName;
						while (target.Survey.FindPointByName(sName, (ReferencePointsMode ? 1 : 0) == ResourceIds.GetInt(168927), ReferencePointsMode, out existing))
						{
							suffix += ResourceIds.GetInt(168923);
							sName = string.Concat(point.PointName, StringTable.GetString2(557), suffix.ToString());
						}

						TTopoPoint newPoint = new TTopoPoint();
						point.CopyTo(newPoint);
						newPoint.PointName = sName;
						newPoint.Save(target.Database);

						if (ReferencePointsMode)
						{
							target.Survey.DatumPoints.Insert(ResourceIds.GetInt(168931), newPoint);
						}
						else
						{
							target.Survey.TopoPoints.Insert(ResourceIds.GetInt(168935), newPoint);
						}

						// In the target, reference mode records the last datum name and topo mode
						// the last point name.
						if (ReferencePointsMode)
						{
							target.LineStore.LastPoint.LastDatumPointName = newPoint.PointName;
						}
						else
						{
							target.LineStore.LastPoint.PointName = newPoint.PointName;
						}
					}
					updateProgress((int)(ResourceIds.GetDouble(168939) * done / count));
				}
				target.LineStore.Save(target.Database);
				target.IsImporting = ResourceIds.GetInt(168955) != 0;
				target.CloseDocument(ResourceIds.GetInt(168959) != 0);
				return ResourceIds.GetInt(168963) != 0;
			}
			catch
			{
				return ResourceIds.GetInt(168967) != 0;
			}
		}

		/// <summary>
		/// Only the selection is cleared; this document's list is unchanged, so it is not
		/// refreshed.
		/// </summary>
		private void CopyCheckedPointsToCompleted(bool success)
		{
			PointsAdapter.ClearSelection();
		}

		/// <summary>
		/// Importing from the file that is already open is refused with a warning. Otherwise
		/// dlgImpPointsGFD opens with the source path and mode, and answers under GfdImportRequest.
		/// </summary>
		internal void ImportPointsFromGfd(string sSourcePath)
		{
			if (sSourcePath.ToUpper() == document.FilePath.ToUpper())
			{
				MIRITIA.Messages.MessageWarningOK(SurveyActivity, MainActivity.APP_NAME, SurveyActivity.PageTitles[ResourceIds.GetInt(168971)] + MIRITIA.Core.Common.CR + SurveyActivity.PageTitles[ResourceIds.GetInt(168975)]);
				return;
			}

			var intent = new A.Content.Intent(SurveyActivity, typeof(XPAD.Document.dlgImpPointsGFD));
			intent.PutExtra(StringTable.GetString2(4341), sSourcePath);
			intent.PutExtra(StringTable.GetString2(33032), ReferencePointsMode);
			SurveyActivity.StartActivityForResult(intent, (int)SurveyActivity.GfdImportRequest);
		}

		/// <summary>
		/// Builds a new popup for every menu. The first two items and the last one are always
		/// present. One item needs XYZ data, another XYZ or GPS data. The target-height item needs
		/// reference mode, XYZ data without a valid Z, and a connected TPS whose session setup is
		/// done.
		/// </summary>
		private void ShowMenuAndPerformOperation(object sender, int iPointIndex)
		{
			var po = PointsAdapter.Items[iPointIndex] as TTopoPoint;
			if (po != null)
			{
				popMenu = new MIRITIA.Components.UI.PopupMenu(base.Activity, (MIRITIA.Components.UI.PopupMenu.PopupAnchor)ResourceIds.GetInt(168979));
				popMenu.AddPopupItem(new MIRITIA.Components.UI.PopupItem(ResourceIds.GetInt(168983), SurveyActivity.PageTitles[ResourceIds.GetInt(168987)], Resources.GetDrawable(ResourceIds.GetInt(168991))));
				popMenu.AddPopupItem(new MIRITIA.Components.UI.PopupItem(ResourceIds.GetInt(168995), SurveyActivity.PageTitles[ResourceIds.GetInt(168999)], Resources.GetDrawable(ResourceIds.GetInt(169003))));
				if (po.XYZData)
				{
					popMenu.AddPopupItem(new MIRITIA.Components.UI.PopupItem(ResourceIds.GetInt(169007), SurveyActivity.PageTitles[ResourceIds.GetInt(169011)], Resources.GetDrawable(ResourceIds.GetInt(169015))));
				}
				if (po.XYZData || po.GPSData)
				{
					popMenu.AddPopupItem(new MIRITIA.Components.UI.PopupItem(ResourceIds.GetInt(169019), SurveyActivity.PageTitles[ResourceIds.GetInt(169023)], Resources.GetDrawable(ResourceIds.GetInt(169027))));
				}
				if (ReferencePointsMode && po.XYZData && (!po.PointPosition.Z.IsValue) && (MainActivity.AppActivity.TpsInstrument != null))
				{
					if (MainActivity.AppActivity.TpsInstrument.IsConnected && document.TpsConfig.SessionSetupDone)
					{
						popMenu.AddPopupItem(new MIRITIA.Components.UI.PopupItem(ResourceIds.GetInt(169031), SurveyActivity.PageTitles[ResourceIds.GetInt(169035)], Resources.GetDrawable(ResourceIds.GetInt(169039))));
					}
				}
				popMenu.AddPopupItem(new MIRITIA.Components.UI.PopupItem(ResourceIds.GetInt(169043), SurveyActivity.PageTitles[ResourceIds.GetInt(169047)], Resources.GetDrawable(ResourceIds.GetInt(169051))));

				popMenu.SetOnActionItemClickListener(this);
				popMenu.SetOnDismissListener(this);
				// The boxed position is read back with (int) by the click handler and by the
				// delete confirmation.
				popMenu.Tag = iPointIndex;
				popMenu.Show((A.Views.View)sender);
			}
		}

		/// <summary>
		/// The action id minus a ResourceIds base picks the handler: 0 edit, 1 delete, 2 CAD, 3
		/// stake out, 4 share, 5 target height. So base+3 stakes out; any other offset does
		/// nothing.
		/// </summary>
		public void OnPopUpMenuItemClick(MIRITIA.Components.UI.PopupWindows source, int pos, int actionId)
		{
			switch (actionId - ResourceIds.GetInt(169055))
			{
				case 0:
					PointsAdapter.ClearSelection();
					OnPointMenuAddPoint((int)popMenu.Tag);
					break;
				case 5:
					OnPointMenuToTpsSetTargetHeight((int)popMenu.Tag);
					break;
				case 1:
					OnPointMenuDeletePoint((int)popMenu.Tag);
					break;
				case 4:
					OnPointMenuSharePoint((int)popMenu.Tag);
					break;
				case 3:
					OnPointMenuStakeOutPoint((int)popMenu.Tag);
					break;
				case 2:
					OnPointMenuShowPointInCad((int)popMenu.Tag);
					break;
			}
		}

		/// <summary>
		/// Closing the popup by any route clears the row highlighted when it opened.
		/// </summary>
		public void OnPopupDismiss()
		{
			PointsAdapter.ClearSelection();
		}

		/// <summary>
		/// A null point is ignored. The point is saved before being inserted at a ResourceIds
		/// position of the shown collection. Its name and code become LineStore's last values,
		/// which are saved at once before the list is scrolled and refreshed.
		/// </summary>
		internal void AddNewPoint(TTopoPoint point)
		{
			if (point != null)
			{
				point.Save(document.Database);
				if (ReferencePointsMode)
				{
					document.Survey.DatumPoints.Insert(ResourceIds.GetInt(169059), point);
					document.LineStore.LastPoint.LastDatumPointName = point.PointName;
					document.LineStore.LastPoint.PointCode = point.PointCode;
				}
				else
				{
					document.Survey.TopoPoints.Insert(ResourceIds.GetInt(169063), point);
					document.LineStore.LastPoint.PointName = point.PointName;
					document.LineStore.LastPoint.PointCode = point.PointCode;
				}
				document.LineStore.Save(document.Database);

				PointsAdapter.ClearSelection();
				MIRITIA.Components.UI.Utils.EnsureVisible(PointsList, ResourceIds.GetInt(169067));
				RefreshListState();
			}
		}

		/// <summary>
		/// Replaces and saves the entry at iPointIndex, with the bound checked against the adapter
		/// count. A position that moved beyond a ResourceIds tolerance from the one captured before
		/// the edit is passed to AddTopoPoint. A changed name updates the field book. Both
		/// comparisons rely on OnPointMenuAddPoint having captured the old values.
		/// </summary>
		internal void ReplacePointAt(int iPointIndex, TTopoPoint point)
		{
			if (point != null)
			{
				if (iPointIndex >= ResourceIds.GetInt(169071))
				{
					if (iPointIndex < PointsAdapter.Count)
					{
						if (ReferencePointsMode)
						{
							document.Survey.DatumPoints[iPointIndex] = point;
							((TTopoPoint)document.Survey.DatumPoints[iPointIndex]).Save(document.Database);
						}
						else
						{
							document.Survey.TopoPoints[iPointIndex] = point;
							((TTopoPoint)document.Survey.TopoPoints[iPointIndex]).Save(document.Database);
						}

						PointsAdapter.ClearSelection();
						MIRITIA.Components.UI.Utils.EnsureVisible(PointsList, iPointIndex);

						if (!MIRITIA.Core.Maths.SamePoint(pointPosition, point.PointPosition, ResourceIds.GetDouble(169075)))
						{
							document.AddTopoPoint(point.DataFlags, point.PointPosition);
						}

						if (sOldPointName != point.PointName)
						{
							document.Survey.UpdateFieldBookPointName(point.DataFlags, point.PointName);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only the confirming button starts the delete task; any other answer just clears the
		/// selection.
		/// </summary>
		internal void OnDeleteCheckedResult(MIRITIA.Messages.DialogButton dlgResult)
		{
			if ((int)dlgResult == ResourceIds.GetInt(169083))
			{
				string sTitle = SurveyActivity.PageTitles[ResourceIds.GetInt(169087)];
				string sMessage = SurveyActivity.PageTitles[ResourceIds.GetInt(169091)];
				if (ReferencePointsMode)
				{
					sTitle = SurveyActivity.PageTitles[ResourceIds.GetInt(169095)];
					sMessage = SurveyActivity.PageTitles[ResourceIds.GetInt(169099)];
				}
				new MIRITIA.Dialogs.ProgressDialogTask(SurveyActivity, sTitle, string.Concat(sMessage, StringTable.GetString2(438)), new MIRITIA.Dialogs.ProgressDialogTaskMainProc(DeleteCheckedPointsProc), new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(DeleteCheckedPointsCompleted), ResourceIds.GetInt(169103) != 0, (MIRITIA.Dialogs.ProgressDialogTaskCancelProc)null).Execute(new J.Lang.String[ResourceIds.GetInt(169107)]);
				return;
			}
			PointsAdapter.ClearSelection();
		}

		/// <summary>
		/// Each checked point is deleted from the database and its DataFlags recorded through
		/// AddDeletedTopoId before it leaves the shown collection. The busy flag is raised around
		/// the loop, and LineStore is not touched.
		/// </summary>
		private bool DeleteCheckedPointsProc(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc updateProgress, params J.Lang.String[] args)
		{
			try
			{
				document.IsImporting = ResourceIds.GetInt(169111) != 0;
				int count = PointsAdapter.CheckedItems.Count;
				int done = ResourceIds.GetInt(169115);
				for (int i = count - ResourceIds.GetInt(169119); i >= ResourceIds.GetInt(169139); i -= ResourceIds.GetInt(169135))
				{
					done += ResourceIds.GetInt(169123);
					TTopoPoint point = PointsAdapter.CheckedItems[i] as TTopoPoint;
					if (point != null)
					{
						point.Delete(document.Database);
						document.AddDeletedTopoId(point.DataFlags);
						if (ReferencePointsMode)
						{
							document.Survey.DatumPoints.Remove(point);
						}
						else
						{
							document.Survey.TopoPoints.Remove(point);
						}
					}
					updateProgress((int)(ResourceIds.GetDouble(169127) * done / count));
				}
				document.IsImporting = ResourceIds.GetInt(169143) != 0;
				return ResourceIds.GetInt(169147) != 0;
			}
			catch
			{
				return ResourceIds.GetInt(169151) != 0;
			}
		}

		/// <summary>
		/// Scrolls to a ResourceIds position and refreshes, because the deleted rows may have held
		/// the visible ones.
		/// </summary>
		private void DeleteCheckedPointsCompleted(bool success)
		{
			PointsAdapter.ClearSelection();
			MIRITIA.Components.UI.Utils.EnsureVisible(PointsList, ResourceIds.GetInt(169155));
			RefreshListState();
		}

		/// <summary>
		/// Overlap removal is left to the survey for the current mode. A refusal leaves the list
		/// and selection as they are.
		/// </summary>
		internal void OnDeleteOverlappedResult(MIRITIA.Messages.DialogButton dlgResult)
		{
			if ((int)dlgResult == ResourceIds.GetInt(169159))
			{
				document.Survey.DeleteOverlappedPoints(ReferencePointsMode);

				PointsAdapter.ClearSelection();
				MIRITIA.Components.UI.Utils.EnsureVisible(PointsList, ResourceIds.GetInt(169163));
				RefreshListState();
			}
		}

		/// <summary>
		/// The prompt starts with the previous search text, so pressing OK again moves on to the
		/// next match.
		/// </summary>
		internal void PromptPointName()
		{
			MIRITIA.Messages.MessagePrompt_Text(SurveyActivity, SurveyActivity.PageTitles[ResourceIds.GetInt(169167)], SurveyActivity.PageTitles[ResourceIds.GetInt(169171)], lastSearchText, new MIRITIA.Messages.MessagePromptTextProc(dlgMessagePrompt_Text_Done));
		}

		/// <summary>
		/// The search resumes after lastFoundPoint, so a changed prefix still continues from the
		/// previous hit. A hit that is last in its collection resets the cursor, and the next
		/// search starts from the top.
		/// </summary>
		private void dlgMessagePrompt_Text_Done(MIRITIA.Messages.DialogButton btnDlg, string sInputText)
		{
			if ((int)btnDlg == ResourceIds.GetInt(169175))
			{
				lastSearchText = sInputText;
				bool bFound = ResourceIds.GetInt(169179) != 0;
				TTopoPoint foundPoint;
				bool bIsLast;
				if (FindNextPointByPrefix(sInputText, (ReferencePointsMode ? 1 : 0) == ResourceIds.GetInt(169187), ReferencePointsMode, lastFoundPoint, out foundPoint, out bIsLast))
				{
					lastFoundPoint = foundPoint;
					if (foundPoint != null)
					{
						int index;
						if (ReferencePointsMode)
						{
							index = document.Survey.DatumPoints.IndexOf(foundPoint);
						}
						else
						{
							index = document.Survey.TopoPoints.IndexOf(foundPoint);
						}

						// The index comes from the survey collection but is used as an adapter
						// position. A negative IndexOf result skips selection, and the not-found
						// message is shown.
						if (index >= ResourceIds.GetInt(169195))
						{
							PointsAdapter.SetSelectedItem(index, ResourceIds.GetInt(169199) != 0);
							MIRITIA.Components.UI.Utils.EnsureVisible(PointsList, index);
							bFound = ResourceIds.GetInt(169203) != 0;
						}
					}
					if (bIsLast)
					{
						lastFoundPoint = null;
					}
				}
				else
				{
					lastFoundPoint = null;
					PointsAdapter.ClearSelection();
				}

				if (!bFound)
				{
					MIRITIA.Messages.MessageInformationOK(SurveyActivity, SurveyActivity.PageTitles[ResourceIds.GetInt(169207)], SurveyActivity.PageTitles[ResourceIds.GetInt(169211)]);
				}
			}
		}

		/// <summary>
		/// Scans DatumPoints and then TopoPoints, as the two flags allow. bStarted carries over
		/// from the datum loop to the topo loop, so a cursor in the datum list continues into the
		/// topo list. A match must not be startAfter itself, must not be Deleted, and its name must
		/// begin with the prefix: "P1" matches "P10" but not "AP1".
		/// </summary>
		private bool FindNextPointByPrefix(string sPrefix, bool bSearchTopo, bool bSearchDatum, TTopoPoint startAfter, out TTopoPoint found, out bool bIsLast)
		{
			found = null;
			bIsLast = ResourceIds.GetInt(169215) != 0;
			TTopoPoint point;
			bool bStarted = ResourceIds.GetInt(169219) != 0;

			if (bSearchDatum)
			{
				for (int i = ResourceIds.GetInt(169223); i < document.Survey.DatumPoints.Count; i += ResourceIds.GetInt(169235))
				{
					point = (TTopoPoint)document.Survey.DatumPoints[i];
					if (!bStarted)
					{
						// Reaching startAfter sets bStarted from a ResourceIds value. For any
						// other point, bStarted turns true only when there is no startAfter.
						bStarted = (ReferenceEquals(point, startAfter) ? ResourceIds.GetInt(169227) : (startAfter == null ? 1 : 0)) != 0;
					}
					if (bStarted && !ReferenceEquals(point, startAfter) && !point.Deleted && point.PointName.IndexOf(sPrefix) == 0)
					{
						found = point;
						// bIsLast is true when the match is the final element of its collection,
						// which tells the caller to restart next time.
						bIsLast = ReferenceEquals(point, document.Survey.DatumPoints[document.Survey.DatumPoints.Count - ResourceIds.GetInt(169231)]);
						break;
					}
				}
			}

			if (bSearchTopo && found == null)
			{
				for (int i = ResourceIds.GetInt(169239); i < document.Survey.TopoPoints.Count; i += ResourceIds.GetInt(169251))
				{
					point = (TTopoPoint)document.Survey.TopoPoints[i];
					if (!bStarted)
					{
						bStarted = (ReferenceEquals(point, startAfter) ? ResourceIds.GetInt(169243) : (startAfter == null ? 1 : 0)) != 0;
					}
					if (bStarted && !ReferenceEquals(point, startAfter) && !point.Deleted && point.PointName.IndexOf(sPrefix) == 0)
					{
						found = point;
						bIsLast = ReferenceEquals(point, document.Survey.TopoPoints[document.Survey.TopoPoints.Count - ResourceIds.GetInt(169247)]);
						break;
					}
				}
			}

			// The result compares whether found is null with a ResourceIds value.
			return (found == null ? 1 : 0) == ResourceIds.GetInt(169255);
		}

		/// <summary>
		/// Opens TopoPointActivity to edit the point at this position. The point goes into the
		/// temporary list, its name and position are captured for ReplacePointAt, and the request
		/// code depends on the mode.
		/// </summary>
		private void OnPointMenuAddPoint(int iPointIndex)
		{
			if (iPointIndex >= ResourceIds.GetInt(169259))
			{
				if (iPointIndex < PointsAdapter.Count)
				{
					var po = PointsAdapter.Items[iPointIndex] as TTopoPoint;

					var i = new A.Content.Intent(base.Activity, typeof(TopoPointActivity));
					i.PutExtra(StringTable.GetString2(25646), ResourceIds.GetInt(169263) != 0);
					i.PutExtra(StringTable.GetString2(14007), iPointIndex);

					document.Survey.ClearTmpTopoPointList();
					document.Survey.AddTmpTopoPointObj(po);
					sOldPointName = po.PointName;
					pointPosition = po.PointPosition;

					if (ReferencePointsMode)
					{
						i.PutExtra(StringTable.GetString2(26604), ResourceIds.GetInt(169267) != 0);
						base.Activity.StartActivityForResult(i, (int)SurveyActivity.EditReferencePointRequest);
						return;
					}

					i.PutExtra(StringTable.GetString2(26604), ResourceIds.GetInt(169271) != 0);
					base.Activity.StartActivityForResult(i, (int)SurveyActivity.EditPointRequest);
				}
			}
		}

		/// <summary>
		/// Raises the point menu delete event.
		/// </summary>
		/// <param name="iPointIndex">Point index.</param>
		private void OnPointMenuDeletePoint(int iPointIndex)
		{
			// The confirmation text wraps the point name in two StringTable strings. The index
			// itself is not passed on; the callback reads popMenu.Tag again.
			if (iPointIndex >= ResourceIds.GetInt(169275))
			{
				if (iPointIndex < PointsAdapter.Count)
				{
					var po = PointsAdapter.Items[iPointIndex] as TTopoPoint;
					string sTitle;
					string sMessage;
					if (ReferencePointsMode)
					{
						sTitle = SurveyActivity.PageTitles[ResourceIds.GetInt(169279)];
						sMessage = SurveyActivity.PageTitles[ResourceIds.GetInt(169283)] + StringTable.GetString2(33057) + po.PointName + StringTable.GetString2(9393);
					}
					else
					{
						sTitle = SurveyActivity.PageTitles[ResourceIds.GetInt(169287)];
						sMessage = SurveyActivity.PageTitles[ResourceIds.GetInt(169291)] + StringTable.GetString2(33057) + po.PointName + StringTable.GetString2(9393);
					}
					MIRITIA.Messages.MessageWarningYesNo(base.Activity, sTitle, sMessage, new MIRITIA.Messages.MessageProc(dlgMessageDeletePoint_OnClick));
				}
			}
		}

		/// <summary>
		/// Dialogs the message delete point on click.
		/// </summary>
		/// <param name="dlgResult">Dlg result.</param>
		private void dlgMessageDeletePoint_OnClick(MIRITIA.Messages.DialogButton dlgResult)
		{
			// On confirmation the point is deleted through the app's document and removed by index
			// with RemoveAt. The list refreshes after any confirmation, even when the index is out
			// of range.
			if ((int)dlgResult == ResourceIds.GetInt(169295))
			{
				int iPointIndex = (int)popMenu.Tag;
				if (iPointIndex >= ResourceIds.GetInt(169299))
				{
					if (iPointIndex < PointsAdapter.Count)
					{
						var po = PointsAdapter.Items[iPointIndex] as TTopoPoint;
						po.Delete(MainActivity.AppActivity.Document.Database);
						document.AddDeletedTopoId(po.DataFlags);
						if (ReferencePointsMode)
						{
							MainActivity.AppActivity.Document.Survey.DatumPoints.RemoveAt(iPointIndex);
						}
						else
						{
							MainActivity.AppActivity.Document.Survey.TopoPoints.RemoveAt(iPointIndex);
						}
						PointsAdapter.ClearSelection();
						MIRITIA.Components.UI.Utils.EnsureVisible(PointsList, iPointIndex);
					}
				}
				RefreshListState();
			}
		}

		/// <summary>
		/// Sharing is left to TTopoPoint.SharePoint, and the selection is cleared afterwards.
		/// </summary>
		private void OnPointMenuSharePoint(int iPointIndex)
		{
			if (iPointIndex >= ResourceIds.GetInt(169303))
			{
				if (iPointIndex < PointsAdapter.Count)
				{
					var po = PointsAdapter.Items[iPointIndex] as TTopoPoint;
					if (po != null)
					{
						po.SharePoint(base.Activity, document);
						PointsAdapter.ClearSelection();
					}
				}
			}
		}

		/// <summary>
		/// Raises the point menu stake out event.
		/// </summary>
		/// <param name="iPointIndex">Point index.</param>
		private void OnPointMenuStakeOutPoint(int iPointIndex)
		{
			// The selection is cleared even when the index is out of range or the row is not a
			// TTopoPoint.
			if (iPointIndex >= ResourceIds.GetInt(169307) && iPointIndex < PointsAdapter.Count)
			{
				var po = PointsAdapter.Items[iPointIndex] as TTopoPoint;

				if (po != null)
				{
					MainActivity.AppActivity.StakeoutPoint(base.Activity, po.PointPosition, po.PointName, po, bTpsStaking);
					bTpsStaking = ResourceIds.GetInt(169311) != 0;
				}
			}
			PointsAdapter.ClearSelection();
		}

		/// <summary>
		/// Raises the point menu to tps set target height event.
		/// </summary>
		/// <param name="iPointIndex">Point index.</param>
		private void OnPointMenuToTpsSetTargetHeight(int iPointIndex)
		{
			// tempIndex is reset first and set to the position only after the measure activity
			// starts. Without a connected TPS, UpdateElevation sees the reset value.
			tempIndex = ResourceIds.GetInt(169315);
			if (iPointIndex >= ResourceIds.GetInt(169319))
			{
				if (iPointIndex < PointsAdapter.Count)
				{
					var po = PointsAdapter.Items[iPointIndex] as TTopoPoint;
					if ((MainActivity.AppActivity.TpsInstrument != null) && MainActivity.AppActivity.TpsInstrument.IsConnected)
					{
						// TPSSurveyPos gets the point name and a set of ResourceIds flags as
						// extras. Its answer arrives under MeasureElevationRequest.
						var i = new A.Content.Intent(SurveyActivity, typeof(TPSSurveyPos));
						i.PutExtra(StringTable.GetString2(10184), StringTable.GetString2(33062));
						i.PutExtra(StringTable.GetString2(6337), ResourceIds.GetInt(169323) != 0);
						i.PutExtra(StringTable.GetString2(6301), po.PointName);
						i.PutExtra(StringTable.GetString2(10195), ResourceIds.GetInt(169327) != 0);
						i.PutExtra(StringTable.GetString2(6282), ResourceIds.GetInt(169331) != 0);
						i.PutExtra(StringTable.GetString2(6354), ResourceIds.GetInt(169335) != 0);
						i.PutExtra(StringTable.GetString2(6371), ResourceIds.GetInt(169339) != 0);
						i.PutExtra(StringTable.GetString2(10208), ResourceIds.GetInt(169343) != 0);
						i.PutExtra(StringTable.GetString2(5823), ResourceIds.GetInt(169347) != 0);
						SurveyActivity.StartActivityForResult(i, (int)SurveyActivity.MeasureElevationRequest);
						tempIndex = iPointIndex;
					}
				}
			}
		}

		/// <summary>
		/// Writes the measured Z into the point at tempIndex, saves it and redraws the rows.
		/// tempIndex is reset in every case, so a second call does not overwrite the point again.
		/// </summary>
		public void UpdateElevation(MIRITIA.Core.XDouble elev)
		{
			if (tempIndex >= ResourceIds.GetInt(169351))
			{
				if (tempIndex < PointsAdapter.Count)
				{
					var po = PointsAdapter.Items[tempIndex] as TTopoPoint;

					po.PointPosition.Z = elev;
					po.Save(document.Database);

					PointsAdapter.NotifyDataSetChanged();
				}
			}

			tempIndex = ResourceIds.GetInt(169355);
		}

		/// <summary>
		/// Shows the point in the CAD view.
		/// </summary>
		/// <param name="iPointIndex">Point index.</param>
		private void OnPointMenuShowPointInCad(int iPointIndex)
		{
			// Lines are processed before the CAD activity opens, and the chosen point is the only
			// entry of the temporary list. The activity is started without waiting for a result.
			if (iPointIndex >= ResourceIds.GetInt(169359))
			{
				if (iPointIndex < PointsAdapter.Count)
				{
					var po = PointsAdapter.Items[iPointIndex] as TTopoPoint;

					if (po != null && po.XYZData)
					{
						document.Survey.ProcessLines();

						var i = new A.Content.Intent(SurveyActivity, typeof(XPAD.CAD.XCad4DActivity));
						document.Survey.ClearTmpTopoPointList();
						document.Survey.AddTmpTopoPointObj(po);
						StartActivity(i);
					}
				}
			}
			PointsAdapter.ClearSelection();
		}

		internal void OpenAltimetricProfile()
		{
			var intent = new A.Content.Intent(SurveyActivity, typeof(dlgAltimetricProfile));
			SurveyActivity.StartActivity(intent);
		}

		/// <summary>
		/// Marks GPS active and resets GpsStatus, so rows show the no-fix text until a position
		/// arrives. It uses the app's receiver, or creates, hooks up and connects an NMEA receiver
		/// of its own. Timer and polling start only if the receiver is already connected. The
		/// adapter is notified so rows switch to the distance panel at once.
		/// </summary>
		internal void StartGps()
		{
			GpsActive = ResourceIds.GetInt(169363) != 0;
			GpsStatus.ResetGpsState();

			GpsReceiver = MainActivity.AppActivity.Gps;
			if (GpsReceiver == null)
			{
				bIsMyGPS = ResourceIds.GetInt(169367) != 0;

				var ip = new MIRITIA.Instruments.GPS.InstrumentProfileGPS(ResourceIds.GetInt(169371) != 0);
				ip.ComSettings.PortType = (MIRITIA.Communication.PortType)ResourceIds.GetInt(169375);

				GpsReceiver = new MIRITIA.Instruments.GPS.GPS_Nmea(SurveyActivity, ip, (MIRITIA.Instruments.GPS.BubblePosition)null, ResourceIds.GetInt(169379) != 0);
				GpsReceiver.GPSData.OnCalculateNEZ += new MIRITIA.Instruments.GPS.OnCalculateNEZEventHandler(MainActivity.AppActivity.gpsOnCalculateNEZ);
				GpsReceiver.ConnectDevice(ResourceIds.GetInt(169383) != 0);
			}

			if (GpsReceiver != null)
			{
				if (GpsReceiver.IsConnected)
				{
					m_gpsPollTimer.Start();
					GpsReceiver.StartPolling((MIRITIA.Instruments.GPS.GPSPollingRequest)ResourceIds.GetInt(169387));
				}
			}

			PointsAdapter.NotifyDataSetChanged();
		}

		/// <summary>
		/// The timer and polling always stop. A forced shutdown also clears GpsActive and releases
		/// a receiver this fragment created. The app-wide receiver is never disposed here.
		/// </summary>
		internal void ShutdownGps(bool force)
		{
			if (force)
			{
				GpsActive = ResourceIds.GetInt(169391) != 0;
			}

			m_gpsPollTimer.Stop();

			if (GpsReceiver != null)
			{
				GpsReceiver.StopPolling();
			}

			if (force && bIsMyGPS && GpsReceiver != null)
			{
				// Removing a new delegate for the same target and method detaches the one added in
				// StartGps, because delegates with equal target and method compare equal.
				GpsReceiver.GPSData.OnCalculateNEZ -= new MIRITIA.Instruments.GPS.OnCalculateNEZEventHandler(MainActivity.AppActivity.gpsOnCalculateNEZ);
				GpsReceiver.DisconnectDevice(ResourceIds.GetInt(169395) != 0);
				GpsReceiver.DisposeDevice(ResourceIds.GetInt(169399) != 0);
				GpsReceiver = null;
			}
		}

		/// <summary>
		/// Runs on a thread-pool thread. GetPosition writes ReferenceXyz straight into GpsStatus
		/// through its out argument. LastPosition and LastAzimuth change only when a refresh is
		/// triggered, so small moves add up against the last stored fix instead of being lost.
		/// </summary>
		private void m_gpsPollTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			bool bRefresh = ResourceIds.GetInt(169403) != 0;
			MIRITIA.Core.GPSPosition pos;
			bool bCoords;

			if (GpsReceiver != null && GpsReceiver.GPSData.GetPosition(out pos, out bCoords, out GpsStatus.ReferenceXyz))
			{
				double dDeltaLat = GpsStatus.LastPosition.Latitude - pos.Latitude;
				double dDeltaLon = GpsStatus.LastPosition.Longitude - pos.Longitude;
				double dAzimut = MainActivity.AppActivity.GetAzimuth();
				// The azimuth change is compared in degrees against a ResourceIds threshold; on
				// its own it is enough to trigger a refresh.
				bool bAzimutChanged = Math.Abs(MIRITIA.Core.Maths.RadiansToDegrees(GpsStatus.LastAzimuth) - MIRITIA.Core.Maths.RadiansToDegrees(dAzimut)) > ResourceIds.GetDouble(169407);

				if (Math.Abs(dDeltaLat) >= ResourceIds.GetDouble(169415) || Math.Abs(dDeltaLon) >= ResourceIds.GetDouble(169423) || bAzimutChanged)
				{
					// The longitude difference is scaled by the cosine of the two latitudes' sum
					// divided by a ResourceIds value. The planar length is then multiplied by a
					// ResourceIds factor before the threshold test.
					dDeltaLon *= Math.Cos((GpsStatus.LastPosition.Latitude + pos.Latitude) / ResourceIds.GetDouble(169431));
					double dMod = Math.Sqrt(dDeltaLon * dDeltaLon + dDeltaLat * dDeltaLat) * ResourceIds.GetDouble(169439);

					if (Math.Abs(dMod) >= ResourceIds.GetDouble(169447) || bAzimutChanged)
					{
						bRefresh = ResourceIds.GetInt(169455) != 0;
						GpsStatus.HasValidFix = ResourceIds.GetInt(169459) != 0;
						GpsStatus.LastPosition = pos;
						GpsStatus.LastAzimuth = (float)dAzimut;
					}
				}
			}
			else
			{
				// With no receiver or no position, the fix is marked invalid, and a ResourceIds
				// flag decides whether rows redraw.
				GpsStatus.HasValidFix = ResourceIds.GetInt(169463) != 0;
				bRefresh = ResourceIds.GetInt(169467) != 0;
			}

			if (bRefresh)
			{
				// The adapter is notified on the UI thread, since this handler runs off it.
				SurveyActivity.RunOnUiThread(new Action(NotifyPointsChanged));
			}
		}

		private void NotifyPointsChanged()
		{
			PointsAdapter.NotifyDataSetChanged();
		}

		/// <summary>
		/// Last GPS fix shared by the timer handler and the adapter. The adapter measures distance
		/// from ReferenceXyz and rotates the compass by LastAzimuth, in radians.
		/// </summary>
		internal class GpsState
		{
			public MIRITIA.Core.GPSPosition LastPosition;

			public MIRITIA.Core.XYZPoint ReferenceXyz;

			public float LastAzimuth;

			public bool HasValidFix;

			public GpsState()
			{
				ResetGpsState();
			}

			/// <summary>
			/// Starting values come from ResourceIds. StartGps calls this, so a restarted GPS does
			/// not reuse an old fix.
			/// </summary>
			public void ResetGpsState()
			{
				LastPosition = new MIRITIA.Core.GPSPosition(ResourceIds.GetDouble(169491), ResourceIds.GetDouble(169499), ResourceIds.GetDouble(169507));
				LastAzimuth = ResourceIds.GetSingle(169515);
				HasValidFix = ResourceIds.GetInt(169519) != 0;
			}
		}

		/// <summary>
		/// List adapter over an EntityCollection that may be a filtered copy. Items exposes the
		/// list that row positions refer to.
		/// </summary>
		public class TopoPointsAdapter : MIRITIA.Components.UI.AdvanceListViewAdapter
		{
			private JobSurveyDataActivity surveyActivity;
			private EntityCollection items;
			private CommandLineInvoker document;
			private bool bRefPoints;
			private TopoPointsFragment fragment;

			public TopoPointsAdapter(JobSurveyDataActivity activity, TopoPointsFragment fragment, EntityCollection objects, A.Widget.ListView listView, bool bRefPoints)
				: base(activity, activity, listView, (System.Collections.IList)objects, ResourceIds.GetInt(169835), ResourceIds.GetInt(169839))
			{
				surveyActivity = activity;
				// The adapter reads the app-wide document, not the activity's SurveyData.
				document = MainActivity.AppActivity.Document;
				this.bRefPoints = bRefPoints;
				this.fragment = fragment;
				FilterItems(objects);
			}

			/// <summary>
			/// The first mask rebuilds from the survey's TopoPoints and ignores source, keeping one
			/// point type. The second keeps only the Used points of source. Otherwise source itself
			/// is shown. Filtered results are new collections, so later inserts into survey
			/// collections reach them only through a fresh Items assignment.
			/// </summary>
			private void FilterItems(EntityCollection source)
			{
				if (((int)surveyActivity.SurveyDataFlags & ResourceIds.GetInt(169523)) == ResourceIds.GetInt(169527))
				{
					var filtered = new EntityCollection();
					for (int i = ResourceIds.GetInt(169531); i < document.Survey.TopoPoints.Count; i += ResourceIds.GetInt(169539))
					{
						TTopoPoint point = document.Survey.TopoPoints[i] as TTopoPoint;
						if ((int)point.PointType == ResourceIds.GetInt(169535))
						{
							filtered.Add(point);
						}
					}
					items = filtered;
				}
				else if (((int)surveyActivity.SurveyDataFlags & ResourceIds.GetInt(169543)) == ResourceIds.GetInt(169547))
				{
					var filtered = new EntityCollection();
					for (int i = ResourceIds.GetInt(169551); i < source.Count; i += ResourceIds.GetInt(169555))
					{
						TTopoPoint point = source[i] as TTopoPoint;
						if (point.Used)
						{
							filtered.Add(point);
						}
					}
					items = filtered;
				}
				else
				{
					items = source;
				}
				base.Update((System.Collections.IList)items);
			}

			public override A.Views.View GetView(int position, A.Views.View convertView, A.Views.ViewGroup parent)
			{
				// The base call still runs, but its result is replaced in both branches below.
				A.Views.View row = base.GetView(position, convertView, parent);
				ViewHolder holder = null;

				if (convertView == null)
				{
					row = surveyActivity.LayoutInflater.Inflate(ResourceIds.GetInt(169559), (A.Views.ViewGroup)null);
					holder = new ViewHolder();
					holder.ico = row.FindViewById<A.Widget.ImageView>(ResourceIds.GetInt(169563));
					holder.icoFlag = row.FindViewById<A.Widget.ImageView>(ResourceIds.GetInt(169567));
					holder.lbPointName = row.FindViewById<A.Widget.TextView>(ResourceIds.GetInt(169571));
					holder.lbPointCode = row.FindViewById<A.Widget.TextView>(ResourceIds.GetInt(169575));
					holder.lbCoordE = row.FindViewById<A.Widget.TextView>(ResourceIds.GetInt(169579));
					holder.lbCoordN = row.FindViewById<A.Widget.TextView>(ResourceIds.GetInt(169583));
					holder.lbCoordZ = row.FindViewById<A.Widget.TextView>(ResourceIds.GetInt(169587));
					holder.lbPointE = row.FindViewById<A.Widget.TextView>(ResourceIds.GetInt(169591));
					holder.lbPointN = row.FindViewById<A.Widget.TextView>(ResourceIds.GetInt(169595));
					holder.lbPointZ = row.FindViewById<A.Widget.TextView>(ResourceIds.GetInt(169599));
					holder.chDelete = row.FindViewById<A.Widget.CheckBox>(ResourceIds.GetInt(169603));
					holder.pnlCoord = row.FindViewById<A.Widget.LinearLayout>(ResourceIds.GetInt(169607));
					holder.pnlDist = row.FindViewById<A.Widget.LinearLayout>(ResourceIds.GetInt(169611));
					holder.lbDist = row.FindViewById<A.Widget.TextView>(ResourceIds.GetInt(169615));
					holder.Compass = row.FindViewById<MIRITIA.Components.UI.CompassView>(ResourceIds.GetInt(169619));

					// The checkbox visibility is set only when a row is created. Recycled rows
					// keep the visibility they were created with.
					if ((int)State == ResourceIds.GetInt(169623))
					{
						holder.chDelete.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(169627);
					}
					row.Tag = holder;
				}
				else
				{
					row = convertView;
					holder = (ViewHolder)row.Tag;
				}

				// A row whose item is not a TTopoPoint keeps whatever a recycled view last showed.
				TTopoPoint point = items[position] as TTopoPoint;
				if (point != null)
				{
					int pointType = (int)point.PointType;
					int baseType = ResourceIds.GetInt(169639);

					// The first three types are compared against a base plus offsets 0, 1 and 3;
					// the rest against ResourceIds values. An unmatched type leaves the icon from
					// the recycled row, and a deleted point always gets the deleted icon.
					if (pointType == baseType)
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169723));
					}
					else if (pointType == baseType + 1)
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169719));
					}
					else if (pointType == baseType + 3)
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169731));
					}
					else if (pointType == ResourceIds.GetInt(169643))
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169727));
					}
					else if (pointType == ResourceIds.GetInt(169647))
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169759));
					}
					else if (pointType == ResourceIds.GetInt(169655))
					{
						if (point.ReflectorLess)
						{
							holder.ico.SetImageResource(ResourceIds.GetInt(169747));
						}
						else
						{
							holder.ico.SetImageResource(ResourceIds.GetInt(169751));
						}
					}
					else if (pointType == ResourceIds.GetInt(169659))
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169707));
					}
					else if (pointType == ResourceIds.GetInt(169663))
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169755));
					}
					else if (pointType == ResourceIds.GetInt(169667))
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169735));
					}
					else if (pointType == ResourceIds.GetInt(169675))
					{
						if (point.ExternalReferencePoint)
						{
							holder.ico.SetImageResource(ResourceIds.GetInt(169711));
						}
						else
						{
							holder.ico.SetImageResource(ResourceIds.GetInt(169715));
						}
					}
					else if (pointType == ResourceIds.GetInt(169679))
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169763));
					}
					else if (pointType == ResourceIds.GetInt(169683))
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169739));
					}
					else if (pointType == ResourceIds.GetInt(169691))
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169743));
					}
					else if (pointType == ResourceIds.GetInt(169695))
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169767));
					}
					else if (pointType == ResourceIds.GetInt(169699))
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169771));
					}
					else if (pointType == ResourceIds.GetInt(169703))
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169775));
					}

					if (point.Deleted)
					{
						holder.ico.SetImageResource(ResourceIds.GetInt(169779));
					}

					// The flag icon is reset on every bind and shown only when the point has a
					// sketch, so recycled rows lose old flags.
					holder.icoFlag.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(169783);
					if (point.SketchExists(document))
					{
						holder.icoFlag.SetImageResource(ResourceIds.GetInt(169787));
						holder.icoFlag.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(169791);
					}

					holder.lbPointName.Text = point.PointName;
					holder.lbPointCode.Text = point.PointCode;

					// With GPS active the coordinate panel gives way to the distance panel. Rows
					// without a valid fix or XYZ data show StringTable text and hide the compass.
					if (fragment != null && fragment.GpsActive)
					{
						holder.pnlCoord.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(169795);
						holder.pnlDist.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(169799);

						if (!fragment.GpsStatus.HasValidFix || !point.XYZData)
						{
							holder.lbDist.Text = StringTable.GetString2(6750);
							holder.Compass.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(169803);
						}
						else
						{
							double dVx, dVy, dVz, dHorizontal, dDistance;
							// Versore runs from the receiver's reference XY to the point's XY. The
							// bearing is the vector's azimuth minus GpsStore.ComputedValue, in
							// degrees, minus the heading. For a 90° bearing and 30° heading the
							// result is 60, and the compass gets -60.
							MIRITIA.Core.Maths.Versore(fragment.GpsStatus.ReferenceXyz.X, fragment.GpsStatus.ReferenceXyz.Y, point.PointPosition.X, point.PointPosition.Y, out dVx, out dVy, out dVz, out dHorizontal, out dDistance);

							double dHeading = MIRITIA.Core.Maths.RadiansToDegrees(fragment.GpsStatus.LastAzimuth);
							double dBearing = MIRITIA.Core.Maths.Versore2Azimut(dVx, dVy);
							dBearing = MIRITIA.Core.Maths.RadiansToDegrees(dBearing - surveyActivity.SurveyData.GpsStore.ComputedValue);
							dBearing -= dHeading;

							holder.lbDist.Text = MIRITIA.Core.Maths.GetDistance(surveyActivity.SurveyData.LineStore.DistanceUnits2.Units, dDistance);
							holder.Compass.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(169807);
							holder.Compass.Direction = (float)(-dBearing);
							// InPlace is set when the distance is below a ResourceIds threshold.
							holder.Compass.InPlace = Math.Abs(dDistance) < ResourceIds.GetDouble(169811);
							holder.Compass.PostInvalidate();
						}
					}
					else
					{
						holder.pnlCoord.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(169819);
						holder.pnlDist.Visibility = (A.Views.ViewStates)ResourceIds.GetInt(169823);

						// In lat/long mode, latitude goes into the E slot and longitude into the N
						// slot. The labels come from StringTable, and points without GPS data show
						// empty values.
						if (document.SurveyConfig.ShowGPSLatLong)
						{
							string sLat = "";
							string sLon = "";
							string sHeight = "";
							if (point.GPSData)
							{
								sLat = document.LineStore.FormatCoordinate(point.PointGPSPosition.Latitude, ResourceIds.GetInt(169827) != 0);
								sLon = document.LineStore.FormatCoordinate(point.PointGPSPosition.Longitude, ResourceIds.GetInt(169831) != 0);
								sHeight = document.LineStore.FormatHeight(point.PointGPSPosition.Height);
							}
							holder.lbCoordE.Text = StringTable.GetString2(33173);
							holder.lbCoordN.Text = StringTable.GetString2(33173);
							holder.lbCoordZ.Text = StringTable.GetString2(33176);
							holder.lbPointE.Text = sLat;
							holder.lbPointN.Text = sLon;
							holder.lbPointZ.Text = sHeight;
						}
						else
						{
							string sX = "";
							string sY = "";
							string sZ = "";
							if (point.XYZData)
							{
								sX = document.LineStore.FormatAngle(point.PointPosition.X);
								sY = document.LineStore.FormatAngle(point.PointPosition.Y);
								// Z is shown only when it holds a value, so a point without height
								// leaves the field blank.
								if (point.PointPosition.Z.IsValue)
								{
									sZ = document.LineStore.FormatHeight(point.PointPosition.Z.Value);
								}
							}

							// CoordOrderXY swaps the label names and the X/Y values between the
							// two slots.
							if (document.LineStore.CoordinateOptions.CoordOrderXY)
							{
								holder.lbCoordE.Text = document.LineStore.CoordinateOptions.EastName;
								holder.lbCoordN.Text = document.LineStore.CoordinateOptions.NorthName;
								holder.lbPointE.Text = sX;
								holder.lbPointN.Text = sY;
							}
							else
							{
								holder.lbCoordE.Text = document.LineStore.CoordinateOptions.NorthName;
								holder.lbCoordN.Text = document.LineStore.CoordinateOptions.EastName;
								holder.lbPointE.Text = sY;
								holder.lbPointN.Text = sX;
							}
							holder.lbCoordZ.Text = document.LineStore.CoordinateOptions.ElevName;
							holder.lbPointZ.Text = sZ;
						}
					}
				}

				return row;
			}

			/// <summary>
			/// Counts the possibly filtered items, the same list that GetView and Items index into.
			/// </summary>
			public override int Count
			{
				get
				{
					return items.Count;
				}
			}

			public EntityCollection Items
			{
				get
				{
					return items;
				}
				// Replacing Items also passes the new list to the base adapter, so its positions
				// stay in step with this class.
				set
				{
					items = value;
					base.Update((System.Collections.IList)value);
				}
			}

			/// <summary>
			/// Derives from Java.Lang.Object so that an instance can be kept in the row's Tag and
			/// handed back when the row is recycled.
			/// </summary>
			public class ViewHolder : J.Lang.Object
			{
				public A.Widget.ImageView ico;
				public A.Widget.ImageView icoFlag;
				public A.Widget.TextView lbPointName;
				public A.Widget.TextView lbPointCode;
				public A.Widget.TextView lbCoordN;
				public A.Widget.TextView lbCoordE;
				public A.Widget.TextView lbCoordZ;
				public A.Widget.TextView lbPointN;
				public A.Widget.TextView lbPointE;
				public A.Widget.TextView lbPointZ;
				public A.Widget.CheckBox chDelete;
				public A.Widget.LinearLayout pnlCoord;
				public A.Widget.LinearLayout pnlDist;
				public A.Widget.TextView lbDist;
				public MIRITIA.Components.UI.CompassView Compass;

				public ViewHolder()
				{
				}
			}
		}
	}
}
