/*
 * Shows and edits a survey's stakeout point list, and points the user towards each point from the
 * current GPS position. The list object lives in the survey document and is handed to
 * PointListAdapter, so every add, remove, swap and clear here changes the list the adapter shows.
 * The constructor starts a GPS receiver, either the main activity's or one of its own, plus a 250
 * ms timer. On each tick the new position and compass azimuth are compared with gpsState, and the
 * rows are redrawn on the UI thread. Load and save read and write "name,flag" lines through a
 * WaitingDialogTask. listToSave is set by edits and cleared only by a successful save.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.IO;

using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Components.UI;
using MIRITIA.Communication;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;

using XPAD.Survey;
using XPAD.CAD;
using Surveying;
using Android.Locations;

namespace XPAD.Stakeout
{
	//========================================================================

	public class PageListFragment : Android.Support.V4.App.Fragment
	{
		//====================================================================

		public bool ListToSave { get { return listToSave; } }
		public void AskForSaveList()
		{
			// The Yes/No answer comes back through DoAskForSaveList.
			Messages.MessageInformationYesNo(activity, "", activity.Strings[7] + Common.CRCR + activity.Strings[8], DoAskForSaveList);
		}
		/// <summary>
		/// Yes goes to menu item 7, which opens the save file dialog. Any other answer sets a
		/// Canceled result and closes the activity, dropping unsaved list edits.
		/// </summary>
		public void DoAskForSaveList(Messages.DialogButton button)
		{
			if (button == Messages.DialogButton.Yes)
				LocalMenuClick(7);
			else
			{
				activity.SetResult(Result.Canceled);
				activity.Finish();
			}
		}
		public void SwapRow(bool up)
		{
			// Swaps the selected point with its neighbour and moves the selection with it, so
			// repeated calls keep moving the same point. For example, index 3 moving up swaps
			// slots 2 and 3 and selects 2. No selection (-1), up at index 0, or down at the last
			// index changes nothing.
			int index = adapter.SelectedItemIndex;
			if (up)
			{
				if (index > 0)
				{
					listToSave = true;
					// The point is held as object and cast back to TTopoPoint when it is written
					// into the neighbour's slot.
					object obj = activity.SurveyDocument.Survey.StakeoutPointsList[index];
					activity.SurveyDocument.Survey.StakeoutPointsList[index] = 
						activity.SurveyDocument.Survey.StakeoutPointsList[index - 1];
					activity.SurveyDocument.Survey.StakeoutPointsList[index - 1] = (TTopoPoint)obj;
					// Clearing before SetSelectedItem leaves exactly one selected row.
					adapter.ClearSelection();
					adapter.SetSelectedItem(index - 1, true);
				}
			}
			else{
				if (index >= 0 && index < activity.SurveyDocument.Survey.StakeoutPointsList.Count -1)
				{
					listToSave = true;
					object obj = activity.SurveyDocument.Survey.StakeoutPointsList[index];
					activity.SurveyDocument.Survey.StakeoutPointsList[index] = 
						activity.SurveyDocument.Survey.StakeoutPointsList[index + 1];
					activity.SurveyDocument.Survey.StakeoutPointsList[index + 1] = (TTopoPoint)obj;
					adapter.ClearSelection();
					adapter.SetSelectedItem(index + 1, true);
				}
			}
		}

		public bool IsMultiDeleteMode { get { return adapter.State == AdvanceListViewAdapter.AdapterState.MultiDelete;} }

		public void ClearSelection(){ adapter.ClearSelection();}
		
		public void DeleteSelectedPoints()
		{
			listToSave = true;
			// Walks the checked items from last to first and removes each by reference. Entries
			// that are not TTopoPoint are skipped. listToSave is set even when nothing was
			// checked.
			int count = adapter.CheckedItems.Count;
			for (int i = count - 1; i >= 0; i--)
			{
				TTopoPoint item = adapter.CheckedItems[i] as TTopoPoint;
				if(item != null)
					activity.SurveyDocument.Survey.StakeoutPointsList.Remove(item );
			}
			adapter.ClearSelection();
			
			MIRITIA.Components.UI.Utils.EnsureVisible(listView, 1);
		}

		public TTopoPoint GetSelectedPoint()
		{
			// Returns null when nothing is selected (-1) or when the stored index is past the end
			// of the list, for example after the list has shrunk.
			if (adapter.SelectedItemIndex >= 0)
				if (adapter.SelectedItemIndex < activity.SurveyDocument.Survey.StakeoutPointsList.Count)
					return activity.SurveyDocument.Survey.StakeoutPointsList[adapter.SelectedItemIndex];
			return null;
		}
		//====================================================================
		#region GpsState
		internal class GpsState
		{
			/// <summary>
			/// Last position accepted by the timer. Each new reading is compared with it, and it
			/// starts at 0,0,0.
			/// </summary>
			public MIRITIA.Core.GPSPosition Position;
			/// <summary>
			/// Filled by GetPosition on every tick that returns a position, even when that position
			/// is not accepted. Rows measure distance and direction from it.
			/// </summary>
			public XYZPoint ReferencePoint;
			/// <summary>
			/// Compass azimuth stored with the last accepted position. Rows subtract it so the
			/// arrow is relative to the device.
			/// </summary>
			public float Heading;
			/// <summary>
			/// Rows show distance and arrow only while this is true.
			/// </summary>
			public bool HasFix;
			public GpsState() 
			{
				ResetState();
			}
			/// <summary>
			/// Leaves ReferencePoint as it is; only position, heading and HasFix are reset.
			/// </summary>
			public void ResetState()
			{
				Position = new MIRITIA.Core.GPSPosition(0.0, 0.0, 0.0);
				Heading = 0.0f;
				HasFix = false;
			}
		}
		#endregion
		//====================================================================
		#region Variables
		public View view;
		//--------------------------------------------------------------------
		internal const short DefaultFlag = 1;
		internal const double PositionThreshold = 0.25;
		// The flag after a point's name in a saved list file: off (not to be staked) or on.
		const char ChTrue = '1', ChFalse = '0';
		ListView listView;
		private PointListAdapter adapter;
		/// <summary>
		/// True after any edit to the list, false after DoSavePoints finishes writing.
		/// </summary>
		bool listToSave;
		/// <summary>
		/// Owner activity. It supplies the survey document, strings, bottom bar and sensor azimuth.
		/// </summary>
		private SelectStakeoutPointActivity activity;
		/// <summary>
		/// Either the main activity's shared receiver or one created in StartGps.
		/// </summary>
		internal GPSReceiver gpsReceiver;
		private System.Timers.Timer myTimer;
		internal GpsState gpsState;
		/// <summary>
		/// True only when StartGps created the receiver itself, so StopGps disposes that one and
		/// leaves a shared one alone.
		/// </summary>
		private bool gpsStart;
		#endregion
		//====================================================================
		#region  Costructor
		public PageListFragment() { }
		public PageListFragment(SelectStakeoutPointActivity ma)
		{
			// The timer must exist before StartGps, because StartGps ends in StartPolling, which
			// starts myTimer.
			activity = ma;
			listToSave = false;

			gpsState = new GpsState();

			myTimer = new System.Timers.Timer();
			// 250 ms gives four position checks per second.
			myTimer.Interval = 250;
			// System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
			// OnTimedEvent posts its list refresh through RunOnUiThread.
			myTimer.Elapsed += OnTimedEvent;

			StartGps();
		}
		#endregion
		//====================================================================
		#region Events
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
									Bundle savedInstanceState)
		{

			view = inflater.Inflate(Resource.Layout.stakeoutSelectListLayout, container, false);

			// An empty list is created here so the adapter receives the same list object that
			// later edits change in place.
			if (activity.SurveyDocument.Survey.StakeoutPointsList == null)
				activity.SurveyDocument.Survey.StakeoutPointsList = new List<TTopoPoint>();

			listView = view.FindViewById<ListView>(Resource.Id.pointsListView);
			listView.FastScrollEnabled = true;
			//-----------------------------------------------------------------

			// Create an array adapter 
			adapter = new PointListAdapter(
				activity,this,	activity, listView, activity.SurveyDocument.Survey.StakeoutPointsList, Resource.Layout.surveySelectListRowLayout);
			adapter.DeleteWithSwipe = false;
			adapter.MultiDelete = false;
			// The row view is the delete button's parent. Its list position comes from
			// GetPositionForView, and RemovePointAt ignores positions outside the list.
			adapter.OnDeleteButtonClick += delegate(object sender, EventArgs e)
			{
				View sampleView = (sender as Button).Parent as View;
				int position = listView.GetPositionForView(sampleView);
				RemovePointAt(position);
			};

			//=====================================================================
			// Assign the event handler for item clicks
			adapter.OnItemClick += delegate(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
			{
				// Tapping the selected row deselects it, and tapping another row moves the
				// selection there. Both paths hide bottom bar buttons 0 to 2 and the spacer.
				if (adapter.SelectedItemIndex == e.Position)
				{
					//click on the same row, just unselect and close
					adapter.ClearSelection();
					activity.BottomBar.SetButtonVisibility(0,  ViewStates.Invisible);
					activity.BottomBar.SetButtonVisibility(1, ViewStates.Invisible);
					activity.BottomBar.SetSpaceVisibility(ViewStates.Invisible);
					activity.BottomBar.SetButtonVisibility(2, ViewStates.Invisible);
				}
				else
				{
					//click on a new row, close the opent toolbar
					adapter.ClearSelection();
					adapter.SetSelectedItem(e.Position, true);

					// After SetSelectedItem the count is at least one, so this branch runs
					// whenever the tapped row could be selected.
					if (adapter.SelectedItemsCount > 0)
					{
						activity.BottomBar.SetButtonVisibility(0,  ViewStates.Invisible);
						activity.BottomBar.SetButtonVisibility(1, ViewStates.Invisible);
						activity.BottomBar.SetSpaceVisibility(ViewStates.Invisible);
						activity.BottomBar.SetButtonVisibility(2, ViewStates.Invisible);
					}
				}
			};

			//=====================================================================
			// Assign the event handler for state changes
			adapter.OnStateChange += delegate(AdvanceListViewAdapter.AdapterState s)
			{
				// Normal mode hides bottom bar buttons 0 to 5 and the spacer; MultiDelete mode
				// shows all of them.
				if (s == AdvanceListViewAdapter.AdapterState.Normal)
				{
					activity.BottomBar.SetButtonVisibility(0, ViewStates.Invisible);
					activity.BottomBar.SetButtonVisibility(1, ViewStates.Invisible);
					activity.BottomBar.SetSpaceVisibility(ViewStates.Invisible);
					activity.BottomBar.SetButtonVisibility(2, ViewStates.Invisible);
					activity.BottomBar.SetButtonVisibility(3, ViewStates.Invisible);
					activity.BottomBar.SetButtonVisibility(4, ViewStates.Invisible);
					activity.BottomBar.SetButtonVisibility(5, ViewStates.Invisible);
				}
				else if (s == AdvanceListViewAdapter.AdapterState.MultiDelete)
				{
					activity.BottomBar.SetButtonVisibility(0, ViewStates.Visible);
					activity.BottomBar.SetButtonVisibility(1, ViewStates.Visible);
					activity.BottomBar.SetSpaceVisibility(ViewStates.Visible);
					activity.BottomBar.SetButtonVisibility(2, ViewStates.Visible);
					activity.BottomBar.SetButtonVisibility(3, ViewStates.Visible);
					activity.BottomBar.SetButtonVisibility(4, ViewStates.Visible);
					activity.BottomBar.SetButtonVisibility(5, ViewStates.Visible);
				}
			};
			
			// The adapter is attached only after all its handlers are wired.
			listView.Adapter = adapter;
			return view;

		}

		public override void OnDestroy()
		{
			// StopGps releases the receiver only if this fragment created it.
			if (adapter != null) adapter.Dispose();
			StopGps();
			base.OnDestroy();
		}
		public override void OnResume()
		{
			base.OnResume();
			// Polling and the timer run only while the fragment is resumed. OnPause stops both,
			// and OnResume restarts them.
			StartPolling();
		}
		public override void OnPause()
		{
			base.OnPause();
			StopPolling();
		}
		#endregion
		//====================================================================
		private void RemovePointAt(int position)
		{
			// Negative positions or positions past the end are ignored, and the list stays
			// unchanged.
			if (position >= 0)
			{
				if (position < activity.SurveyDocument.Survey.StakeoutPointsList.Count)
				{
					activity.SurveyDocument.Survey.StakeoutPointsList.RemoveAt(position);
					adapter.ClearSelection();
					listToSave = true;
				}
			}
		}
		//====================================================================
		public void GetValues()
		{
			// Only shows a warning message; no values are read.
			Messages.MessageWarningOK(activity, activity.AppBar.Title, activity.Strings[101]);
		}
		//====================================================================
		#region LocalsMenu
	   

		public void LocalMenuClick(int selectedItemIndex)
		{
			// Menu indices: 1 adds datum points, 2 adds topo points, 4 opens job survey data, 5
			// opens the CAD view in stakeout mode, 6 loads a list, 7 saves a list, 8 clears the
			// list, and 9 enters multi-delete. Any other index does nothing.
			if (selectedItemIndex == 1 || selectedItemIndex == 2)
				 AddPointsToList(selectedItemIndex == 1);

			else if (selectedItemIndex == 4)
			{
				//info
				Intent intentSurvey = new Intent(activity, typeof(XPAD.Survey.JobSurveyDataActivity));

				// In order to pass data between activities we can use the extended data  
				// feature of the Intent object to add one or more key-value-pairs to be 
				// shared between activities.

				// put "extras" into the bundle for access in the second activity
				intentSurvey.PutExtra(XPAD.Survey.JobSurveyDataActivity.PARAM_JOBSURVEYDATA_TYPE, (short)12);
				activity.StartActivityForResult(intentSurvey, 0);
			}
			else if (selectedItemIndex == 5)
			{
				//draw station
				Intent intentCad = new Intent(activity, typeof(XCad4DActivity));

				// In order to pass data between activities we can use the extended data  
				// feature of the Intent object to add one or more key-value-pairs to be 
				// shared between activities.

				// put "extras" into the bundle for access in the second activity
				intentCad.PutExtra(XCad4DActivity.TAG_DXFMODE,
												(short)XCad4DActivity.DXFMODE.Stakeout);
				activity.StartActivityForResult(intentCad, 0);
			}
			else if (selectedItemIndex == 6)
			{
				//load points list
				Intent intent = new Intent(activity, typeof(MIRITIA.FileDialogs.OpenFileActivity));
				// The open dialog starts at the survey document's file path and filters on *.txt.
				intent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE, activity.SurveyDocument.FilePath);
				intent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_FILTER,
							  activity.Strings[1] + ";*.txt");

				intent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_CLOUD_APPFOLDER,
							  CommandLineInvoker.CloudClientId + Common.DIRSEP + CommandLineInvoker.AppFolder);
				intent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_EXTENSIONS_DESCR, CommandLineInvoker.CloudClientId);

				// Loading and saving use different request codes (987, 988), so their results can
				// be told apart.
				activity.StartActivityForResult(intent, 987);
			}
			else if (selectedItemIndex == 7)
			{
				//save points list
				Intent intent = new Intent(activity, typeof(MIRITIA.FileDialogs.SaveFileActivity));
				intent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE,
					Path.ChangeExtension(activity.SurveyDocument.FilePath,".txt"));
				intent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_FILTER,
							  activity.Strings[1] + ";*.txt");


				intent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_CLOUD_APPFOLDER,
							  CommandLineInvoker.CloudClientId + Common.DIRSEP + CommandLineInvoker.AppFolder);
				intent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_EXTENSIONS_DESCR, CommandLineInvoker.CloudClientId);
				activity.StartActivityForResult(intent, 988);
			}
			else if (selectedItemIndex == 8)
			{
				// The remembered list file name is emptied and the config saved before the points
				// are cleared. listToSave is not changed.
				activity.SurveyDocument.SurveyConfig.ListStakedPoint = "";
				activity.SurveyDocument.SurveyConfig.Save(activity.SurveyDocument.ConfigFile);
				activity.SurveyDocument.Survey.StakeoutPointsList.Clear();
				adapter.NotifyDataSetChanged();
			}
			else if (selectedItemIndex == 9)
				adapter.SetMultiDeleteMode();
		}
		//====================================================================
		private void AddPointsToList(bool datumPoints)
		{
			// Walks the source from last to first and appends points not already in the list, so
			// new points end up in reverse source order. For example, datum points A, B, C with B
			// already listed append C, then A. listToSave is set even when nothing was added.
			if (datumPoints)
			{
				for (int i = activity.SurveyDocument.Survey.DatumPoints.Count - 1; i >= 0; i--)
				{
					TTopoPoint item = (TTopoPoint)activity.SurveyDocument.Survey.DatumPoints[i];
					if (activity.SurveyDocument.Survey.StakeoutPointsList.IndexOf(item) < 0)
						activity.SurveyDocument.Survey.StakeoutPointsList.Add(item);
				}
			}
			else
			{
				for (int i = activity.SurveyDocument.Survey.TopoPoints.Count - 1; i >= 0; i--)
				{
					TTopoPoint item = (TTopoPoint)activity.SurveyDocument.Survey.TopoPoints[i];
					if (activity.SurveyDocument.Survey.StakeoutPointsList.IndexOf(item) < 0)
						activity.SurveyDocument.Survey.StakeoutPointsList.Add(item);
				}
			}
			adapter.NotifyDataSetChanged();
			listToSave = true;
		}
		//-------------------------------------------------------------------
		public void UpdateListFromSelection()
		{
			// Merges TempPointsList the same way, skipping points already listed. It then clears
			// the temp list so a second call adds nothing. A null temp list does nothing.
			if (activity.SurveyDocument.Survey.TempPointsList != null)
			{
				for (int i = activity.SurveyDocument.Survey.TempPointsList.Count - 1; i >= 0; i--)
				{
					TTopoPoint item = activity.SurveyDocument.Survey.TempPointsList[i];
					if (activity.SurveyDocument.Survey.StakeoutPointsList.IndexOf(item) < 0)
						activity.SurveyDocument.Survey.StakeoutPointsList.Add(item);
				}
				adapter.NotifyDataSetChanged();
				listToSave = true;
				activity.SurveyDocument.Survey.TempPointsList.Clear();
			}
		}
		#endregion
		//====================================================================
		#region Load/Save
		public void LoadPoints(string sFileName)
		{
			// DoLoadPoints runs inside a waiting dialog task, and the file name is passed as a
			// Java string.
			WaitingDialogTask task = new WaitingDialogTask(activity,
				activity.Strings[11], activity.Strings[12],
				new WaitingDialogTaskMainProc(DoLoadPoints),null);
			task.Execute(new Java.Lang.String(sFileName));
		}

		private bool DoLoadPoints(WaitingDialogTaskUpdateMessage UpdateMessageProc,
					 params Java.Lang.String[] @params)
		{
			string sFileName = @params[0].ToString();
			// A missing file adds nothing and still returns true.
			if(File.Exists(sFileName))
			{
				StreamReader sr = new StreamReader(sFileName);
				try
				{
					String line = sr.ReadLine();
					while (line != null)
					{
						// The point name is everything before the first comma. Lines with no
						// comma, or with a comma first (pointPos 0), are skipped.
						int pointPos = line.IndexOf(Common.COMMA);
						if (pointPos > 0)
						{
							TTopoPoint point;
							if (activity.SurveyDocument.Survey.FindPointByName(line.Substring(0, pointPos),
								true, false, out point))
							{
								// Names not found in the survey, and points already in the list,
								// are skipped; the flag of a point already listed is left
								// unchanged. For example, "P12,1" adds P12 with tpOffSOPoint set,
								// while "P12,0" or "P12," adds it with the flag cleared.
								if (activity.SurveyDocument.Survey.StakeoutPointsList.IndexOf(point) < 0)
								{
									if (line.Length > pointPos + 1)
									{
										// The character after the comma says whether the point is
										// flagged off. A line ending at the comma clears the flag,
										// as does any character other than ChTrue.
										if (line[pointPos + 1] == ChTrue)
											point.PointFlags |= TTopoPointFlags.tpOffSOPoint;
										else
											point.PointFlags &= ~TTopoPointFlags.tpOffSOPoint;
									}
									else
										point.PointFlags &= ~TTopoPointFlags.tpOffSOPoint;
									activity.SurveyDocument.Survey.StakeoutPointsList.Add(point);
								}
							}
						}
						line = sr.ReadLine();
					}
					// Only the file name, without its folder, is stored in the config and saved,
					// even when no line matched a point.
					activity.SurveyDocument.SurveyConfig.ListStakedPoint = Path.GetFileName(sFileName);
					activity.SurveyDocument.SurveyConfig.Save(activity.SurveyDocument.ConfigFile);
					
					// The adapter can still be null when loading runs before OnCreateView.
					if (adapter != null) adapter.NotifyDataSetChanged();
				}
				catch (Exception e)
				{
					// Any read error shows a message; the reader is closed in finally either way.
					Messages.MessageError(activity, "The file could not be read:" + e.Message);
				}
				finally
				{
					sr.Close();
				}
			}
			return true;
		}
		//--------------------------------------------------------------------
		public void SavePoints(string sFileName)
		{
			WaitingDialogTask task = new WaitingDialogTask(activity,
				activity.Strings[11], activity.Strings[12]
				, new WaitingDialogTaskMainProc(DoSavePoints),null);
			task.Execute(new Java.Lang.String(sFileName));
		}

		public bool DoSavePoints(WaitingDialogTaskUpdateMessage UpdateMessageProc,
					 params Java.Lang.String[] @params)
		{
			string sFileName = @params[0].ToString();
			// Creates or overwrites the file.
			StreamWriter sw = new StreamWriter(sFileName);
			try
			{
				// Writes one line per point in list order: name, comma, ChTrue when tpOffSOPoint
				// is set and ChFalse otherwise, then Common.CR. This is the format DoLoadPoints
				// reads back.
				for (int i = 0; i < activity.SurveyDocument.Survey.StakeoutPointsList.Count; i++)
				{
					TTopoPoint item = activity.SurveyDocument.Survey.StakeoutPointsList[i];
					if ((item.PointFlags & TTopoPointFlags.tpOffSOPoint) == 
						TTopoPointFlags.tpOffSOPoint)
						sw.Write(item.PointName + Common.COMMA + ChTrue + Common.CR);
					else
						sw.Write(item.PointName + Common.COMMA + ChFalse + Common.CR);
				}
				activity.SurveyDocument.SurveyConfig.ListStakedPoint = Path.GetFileName(sFileName);
				activity.SurveyDocument.SurveyConfig.Save(activity.SurveyDocument.ConfigFile);
				// listToSave is cleared only when every line was written and the config saved.
				listToSave = false;
			}
			catch (Exception e)
			{
				Messages.MessageError(activity, "The file could not be read:" + e.Message);
			}
			finally
			{
				// Closing the writer in finally flushes what was written, even after an error.
				sw.Close();
			}
			return true;
		}
		#endregion
		//====================================================================
		#region GPSReceiver

		internal void StartGps()
		{
			// Uses the main activity's receiver when there is one. Otherwise it creates an NMEA
			// receiver on the GPS hardware, attaches the main activity's OnCalculateNEZ handler
			// and connects it.
			gpsState.ResetState();
			gpsReceiver = MainActivity.AppActivity.Gps;
			if (gpsReceiver == null)
			{
				gpsStart = true;
				InstrumentProfileGPS profile = new InstrumentProfileGPS(true);
				profile.ComSettings.PortType = PortType.GPSHardware;

				gpsReceiver = new GPS_Nmea(activity, profile, (BubblePosition)null, true);
				gpsReceiver.GPSData.OnCalculateNEZ += MainActivity.AppActivity.gpsOnCalculateNEZ;
				gpsReceiver.ConnectDevice(false);
			}
			StartPolling();
		}
		internal void StopGps()
		{
			// Acts only on a receiver this fragment created. It detaches the same handler before
			// disconnecting and disposing, then sets the field to null so a second call does
			// nothing.
			if (gpsStart)
			{
				if (gpsReceiver != null)
				{
					gpsReceiver.GPSData.OnCalculateNEZ -= MainActivity.AppActivity.gpsOnCalculateNEZ;
					gpsReceiver.DisconnectDevice(false);
					gpsReceiver.DisposeDevice(false);
					gpsReceiver = null;
				}
			}
		}
		internal void StartPolling()
		{
			// Polling is requested only from a connected receiver; the timer starts either way.
			if (gpsReceiver != null)
				if (gpsReceiver.IsConnected)
					gpsReceiver.StartPolling(GPSPollingRequest.prStandard);

			myTimer.Start();
		}
		internal void StopPolling()
		{
			// The timer stops first so no tick runs while polling is being stopped.
			myTimer.Stop();
			if (gpsReceiver != null)
				gpsReceiver.StopPolling();
		}
		//=====================================================================
		private void OnTimedEvent(System.Object source, ElapsedEventArgs e)
		{
			bool ok = false;
			double diffLat;
			double diffLon;
			MIRITIA.Core.GPSPosition currPos;
			bool diffOrientation;
			double distGpsStationDatum;

			bool accuracyOK = false;
			// GetPosition fills ReferencePoint on every call. When it fails, HasFix is cleared and
			// the list is refreshed on every tick.
			if (gpsReceiver.GPSData.GetPosition(out currPos, out accuracyOK, out gpsState.ReferencePoint))
			{
				diffLat = gpsState.Position.Latitude - currPos.Latitude;
				diffLon = gpsState.Position.Longitude - currPos.Longitude;
				// A heading change of more than 0.25 degrees counts as movement even when the
				// position is unchanged.
				diffOrientation = Math.Abs(Maths.RadiansToDegrees(gpsState.Heading) - 
					Maths.RadiansToDegrees(activity.SensorData.Azimuth)) > .25;
				// The first check works on raw coordinate differences: a change of at least
				// 0.00001 in either one lets the distance be computed.
				if ((Math.Abs(diffLat) >= .00001) || (Math.Abs(diffLon) >= .00001) || 
					diffOrientation)
				{
					// The longitude difference is scaled by the cosine of the mean latitude before
					// the distance is computed. For example, a latitude change of 0.00002 with no
					// longitude change gives 0.00002 * 40000000 / 360 ≈ 2.22, which is at least
					// 0.01, so the new position is accepted.
					diffLon *= Math.Cos((gpsState.Position.Latitude + currPos.Latitude) / 2);
					distGpsStationDatum = Math.Sqrt(diffLon * diffLon + diffLat * diffLat) * 40000000 / 360;

					if (Math.Abs(distGpsStationDatum) >= .01 || diffOrientation)
					{
						// Position and heading are stored together so the next tick compares
						// against both.
						ok = true;
						gpsState.HasFix = true;
						gpsState.Position = currPos;
						gpsState.Heading = activity.SensorData.Azimuth;
					}
				}
			}
			else
			{
				gpsState.HasFix = false;
				ok = true;
			}
			if (ok)
			{
				// The list can only be redrawn on the UI thread.
				activity.RunOnUiThread(() =>
				{
					if (adapter != null) adapter.NotifyDataSetChanged();
				});
			}
		}
		#endregion
		//====================================================================
		private class PointListAdapter : AdvanceListViewAdapter
		{
			#region Variables
			SelectStakeoutPointActivity context;
			ListView dispLV;
			private PageListFragment fragment;
			/// <summary>
			/// The same list object as the survey's StakeoutPointsList, so rows index it directly
			/// by position.
			/// </summary>
			private List<TTopoPoint> list;
			//------------------------------------------------------------------
			#endregion
			//==================================================================
			#region Constructor
			public PointListAdapter(SelectStakeoutPointActivity activity, PageListFragment fr,
					 Context context, ListView view, List<TTopoPoint> list, int textViewResourceId) :
				base((Activity)activity, context, view, list, textViewResourceId, Resource.Id.deleteButtonView)
			{
				this.context = activity; this.list = list;
				dispLV = view;
				fragment = fr;
			}
			//-----------------------------------------------------------------
			#endregion
			//==================================================================
			public override View GetView(int position, View convertView, ViewGroup parent)
			{
				// The base adapter builds or recycles the row; a null row is returned unchanged.
				View row = base.GetView(position, convertView, parent);

				if (row != null)
				{
					TTopoPoint f = (TTopoPoint)list[position];

					TextView lblFilter = (TextView)row.FindViewById(Resource.Id.pointNameLabel);
					lblFilter.Text = f.PointName;

					TextView lblSubFilter = (TextView)row.FindViewById(Resource.Id.pointCodeLabel);
					lblSubFilter.Text = f.PointCode;

					ImageView statusImageView = (ImageView)row.FindViewById(Resource.Id.statusImageView);

					// Shows the switch_off icon when tpOffSOPoint is set, and switch_on otherwise.
					if ((f.PointFlags & TTopoPointFlags.tpOffSOPoint) == TTopoPointFlags.tpOffSOPoint)
						statusImageView.SetImageResource(Resource.Drawable.switch_off);
					else
						statusImageView.SetImageResource(Resource.Drawable.switch_on);

					TextView gpsTextView = (TextView)row.FindViewById(Resource.Id.gpsTextView);
					CompassView arrowView = (CompassView)row.FindViewById(Resource.Id.arrowImageView);
					// Distance and arrow are cleared unless the fragment has a position and the
					// point has XYZData.
					if (!fragment.gpsState.HasFix || !f.XYZData)
					{
						gpsTextView.Text = "";
						arrowView.Visibility = ViewStates.Invisible;
					}
					else
					{
						double azimuth, radius, heigh, unused, distance;

						// Gets azimuth, radius and distance from the GPS reference point to the
						// point's X,Y.
						Maths.Versore(fragment.gpsState.ReferencePoint.X, fragment.gpsState.ReferencePoint.Y,
							f.PointPosition.X, f.PointPosition.Y,
							out azimuth, out radius, out heigh, out unused, out distance);
						double currGPSOrientation = Maths.RadiansToDegrees(fragment.gpsState.Heading);
						double azimutDatumStation = Maths.Versore2Azimut(azimuth, radius);
						// The azimuth is corrected by the GPS store's ZeroAzimut and converted to
						// degrees, then the device heading is subtracted. For example, a bearing
						// of 90 with a heading of 30 gives 60, and the arrow Direction is -60.
						azimutDatumStation = Maths.RadiansToDegrees(azimutDatumStation - context.SurveyDocument.GpsStore.ZeroAzimut);
						azimutDatumStation -= currGPSOrientation;
						gpsTextView.Text = Maths.GetDistance(context.SurveyDocument.LineStore.Units.Units, distance);

						arrowView.Visibility = ViewStates.Visible;
						arrowView.Direction = (float)(-azimutDatumStation); // deg
						// The arrow is marked in place when the point is closer than 0.01 in
						// distance units.
						arrowView.InPlace = Math.Abs(distance) < .01;
						arrowView.PostInvalidate();

					}
				}
				return row;
			}
		}
	}
}
